using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs
{
    /// <summary>
    /// Interaction logic for GpsConnectionSetupDialog.xaml
    /// </summary>
    public partial class GpsConnectionSetupDialog : Window
    {
        public GpsConnectionSetupDialog()
        {
            InitializeComponent();
        }
    }
}
