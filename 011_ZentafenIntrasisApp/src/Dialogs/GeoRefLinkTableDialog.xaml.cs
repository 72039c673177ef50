using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs
{
    /// <summary>
    /// Interaction logic for GeoRefLinkTableDialog.xaml
    /// </summary>
    public partial class GeoRefLinkTableDialog : Window
    {
        public GeoRefLinkTableDialog()
        {
            InitializeComponent();
        }
    }
}
