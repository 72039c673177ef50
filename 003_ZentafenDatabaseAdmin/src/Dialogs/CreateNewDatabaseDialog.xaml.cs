namespace Zentafen.DatabaseAdmin.Dialogs
{
    /// <summary>
    /// Interaction logic for CreateNewDatabaseDialog.xaml
    /// </summary>
    public partial class CreateNewDatabaseDialog
    {
        public CreateNewDatabaseDialog()
        {
            // The base class is taken from the XAML root element.
            InitializeComponent();
        }
    
        // The password boxes cannot be bound; each passes its text to the view model property its Tag names.
        private void PasswordBox_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            var box = (System.Windows.Controls.PasswordBox)sender;
            var vm = (ViewModels.CreateNewDatabaseViewModel)DataContext;
            switch ((string)box.Tag)
            {
                case "ServerPassword": vm.ServerPassword = box.Password; break;
                case "ZentafenPassword1": vm.ZentafenPassword1 = box.Password; break;
                case "ZentafenPassword2": vm.ZentafenPassword2 = box.Password; break;
            }
        }
}
}
