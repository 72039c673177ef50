namespace Zentafen.UIComponents.Dialogs {
    using System.Windows;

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
    }
}
