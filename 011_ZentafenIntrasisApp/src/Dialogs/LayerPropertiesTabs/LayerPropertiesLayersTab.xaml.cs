/*
 * Grid-based tab whose layout comes wholly from its XAML; the code adds no behaviour.
 */
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Dialogs.LayerPropertiesTabs
{
    public partial class LayerPropertiesLayersTab : Grid
    {
        public LayerPropertiesLayersTab()
        {
            InitializeComponent();
        }
    }
}
