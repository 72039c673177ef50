using System.Windows;

namespace Zentafen.UIComponents.Components.DynamicDataGrid
{
    /// <summary>
    /// The cell and editing template selectors of the dynamic data grid, which the grid merges into
    /// its resources and the multi-edit dialog into its own.
    /// </summary>
    public partial class DynamicDataGridResources : ResourceDictionary
    {
        public DynamicDataGridResources()
        {
            InitializeComponent();
        }
    }
}
