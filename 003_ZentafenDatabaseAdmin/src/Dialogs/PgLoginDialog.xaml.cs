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
    }
}
