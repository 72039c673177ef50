/*
 * Code-behind for a Grid-based tab whose controls are all declared in its XAML.
 */
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Dialogs.LayerPropertiesTabs
{
    public partial class LayerDynamicVisibilityTab : Grid
    {
        public LayerDynamicVisibilityTab()
        {
            InitializeComponent();
        }
    }
}
