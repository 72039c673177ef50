using System;
using System.Windows;
using Zentafen.IntrasisApp.Dialogs.ViewModels;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// Identify window of the database objects and GIS features under the map click; its
/// IdentifyViewModel hears of load, close and the first render.
/// </summary>
public partial class IdentifyDialog : Window
{
    public IdentifyDialog() => InitializeComponent();

    private void Window_Loaded(object sender, RoutedEventArgs e) => (DataContext as IdentifyViewModel)?.Loaded(sender, e, Dispatcher);

    private void Window_Unloaded(object sender, RoutedEventArgs e) => (DataContext as IdentifyViewModel)?.Unloaded(sender, e);

    private void Window_ContentRendered(object sender, EventArgs e) => (DataContext as IdentifyViewModel)?.DoAnyDelayedFlash();
}
