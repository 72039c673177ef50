namespace Zentafen.DatabaseAdmin.Dialogs
{
    /// <summary>
    /// Interaction logic for PgLoginDialog.xaml
    /// </summary>
    public partial class PgLoginDialog
    {
        public PgLoginDialog()
        {
            // The base class is taken from the XAML root element.
            InitializeComponent();
        }
    
        // The password box cannot be bound; it passes its text to the view model.
        private void PasswordBox_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            ((ViewModels.PgLoginViewModel)DataContext).PwdDBMS = ((System.Windows.Controls.PasswordBox)sender).Password;
        }
}
}
