using System.Windows.Controls;

namespace Zentafen.IntrasisApp.ObjectBrowser.Components
{
    /// <summary>
    /// Interaction logic for GeoObjectTab.xaml
    /// </summary>
    public partial class GeoObjectTab : UserControl
    {
        /// <summary>
        /// Geometry tab. The code-behind only loads its XAML.
        /// </summary>
        public GeoObjectTab()
        {
            InitializeComponent();
        }
    }
}
