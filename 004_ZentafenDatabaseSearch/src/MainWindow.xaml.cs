/*
 * Passes the window's closing and key events to MainWindowViewModel when it is the DataContext,
 * with keys converted to Win32 virtual-key codes.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Zentafen.DatabaseSearch.ViewModels;

namespace Zentafen.DatabaseSearch;

/// <summary>
/// The main window over MainWindowViewModel: database tree, query, result grid.
/// </summary>
public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
        (DataContext as MainWindowViewModel)?.WindowClosing();
    }

    /// <summary>
    /// Preview fires before the focused control handles the key, whichever control has focus.
    /// </summary>
    private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        (DataContext as MainWindowViewModel)?.ProcessGlobalKeyEvent(KeyInterop.VirtualKeyFromKey(e.Key));
    }
}
