using System.Windows;

namespace Zentafen.UIComponents.Dialogs;

/// <summary>
/// The window ProgressDialogManager shows: title, message, progress (0-100) and the image the
/// progress type picks; CloseProgress stops it through StopThread.
/// </summary>
public partial class ProgressDialogWindow : Window
{
    public ProgressDialogWindow()
    {
        InitializeComponent();
    }

    private void ProgressDialogWindow_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        (e.NewValue as ProgressDialogViewModel)?.SetProgressDialogWindow(this);
    }

    /// <summary>Closes the window on its own dispatcher, if it is still open.</summary>
    public void StopThread()
    {
        Dispatcher.BeginInvoke(() => { if (IsLoaded) Close(); });
    }
}
