using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs
{
    /// <summary>
    /// Interaction logic for ExportLayoutDialog.xaml
    /// </summary>
    public partial class ExportLayoutDialog : Window
    {
        public ExportLayoutDialog()
        {
            InitializeComponent();
        }
    }
}
