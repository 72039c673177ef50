namespace Zentafen.UIComponents.Dialogs {
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// LoginDialog
    /// </summary>
    public partial class LoginDialog : Window {

        /// <summary>
        /// Fields named in the XAML exist only after InitializeComponent runs.
        /// </summary>
        public LoginDialog() {
            InitializeComponent();
        }

        // A PasswordBox does not bind its password, so it is handed to the view model here.
        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e) {
            ((LoginViewModel)DataContext).PassWord = ((PasswordBox)sender).Password;
        }
    }
}
