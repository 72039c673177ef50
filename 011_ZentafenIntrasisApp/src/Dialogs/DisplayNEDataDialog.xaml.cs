using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs
{
    /// <summary>
    /// Interaction logic for DisplayNEDataDialog.xaml
    /// </summary>
    public partial class DisplayNEDataDialog : Window
    {
        public DisplayNEDataDialog()
        {
            InitializeComponent();
        }
    }
}
