using System;
using System.Windows;
using Zentafen.IntrasisApp.Dialogs.ViewModels;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// Identify window of the map features under the click; its
/// MapIdentifyViewModel hears of load, close and the first render.
/// </summary>
public partial class MapIdentifyDialog : Window
{
    public MapIdentifyDialog() => InitializeComponent();

    private void Window_Loaded(object sender, RoutedEventArgs e) => (DataContext as MapIdentifyViewModel)?.Loaded(sender, e);

    private void Window_Unloaded(object sender, RoutedEventArgs e) => (DataContext as MapIdentifyViewModel)?.Unloaded(sender, e);

    private void Window_ContentRendered(object sender, EventArgs e) => (DataContext as MapIdentifyViewModel)?.DoAnyDelayedFlash();
}
