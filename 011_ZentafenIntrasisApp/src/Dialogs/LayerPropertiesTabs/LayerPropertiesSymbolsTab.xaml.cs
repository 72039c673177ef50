/*
 * Grid-based tab whose content is built solely from its XAML markup.
 */
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Dialogs.LayerPropertiesTabs
{
    public partial class LayerPropertiesSymbolsTab : Grid
    {
        public LayerPropertiesSymbolsTab()
        {
            InitializeComponent();
        }
    }
}
