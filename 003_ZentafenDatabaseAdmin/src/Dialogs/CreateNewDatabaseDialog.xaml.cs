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
    }
}
