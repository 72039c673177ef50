namespace Zentafen.IntrasisApp.ProjectWindow.Components;

using System.Windows;
using System.Windows.Controls;

/// <summary>
/// Interaction logic for LayoutToolbar.xaml
/// </summary>
public partial class LayoutToolbar : UserControl
{
    /// <summary>
    /// LayoutToolbarTray is null until InitializeComponent runs, so any tray setup must come after
    /// it.
    /// </summary>
    public LayoutToolbar()
    {
        InitializeComponent();
    }
}
