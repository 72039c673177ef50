using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Import.Components.EditView
{
    public partial class ImportEditViewMapToolbar : ToolBarTray
    {
        /// <summary>
        /// The map tools of the import wizard's edit view, bound to its map view model.
        /// </summary>
        public ImportEditViewMapToolbar() {
            InitializeComponent();
        }
    }
}
