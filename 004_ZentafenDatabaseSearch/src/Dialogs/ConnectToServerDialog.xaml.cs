using System.Windows;

namespace Zentafen.DatabaseSearch.Dialogs;

/// <summary>
/// Server, user and password for ConnectToServerDialogViewModel; a PasswordBox does not bind, so
/// its text is handed over here.
/// </summary>
public partial class ConnectToServerDialog : Window
{
    public ConnectToServerDialog()
    {
        InitializeComponent();
    }

    private void Password_PasswordChanged(object sender, RoutedEventArgs e)
    {
        if (DataContext is ConnectToServerDialogViewModel viewModel)
        {
            viewModel.Password = _password.Password;
        }
    }
}
