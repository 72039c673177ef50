using System.Windows;
using System.Windows.Controls;

namespace Zentafen.UIComponents.Dialogs;

/// <summary>
/// Asks for the backup file, the target folder and the server login of RestoreDbViewModel.
/// </summary>
public partial class RestoreDbDialog : Window
{
    public RestoreDbDialog() => InitializeComponent();

    // A PasswordBox does not bind its password, so it is handed to the view model here.
    private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e) =>
        ((RestoreDbViewModel)DataContext).PwdDBMS = ((PasswordBox)sender).Password;
}
