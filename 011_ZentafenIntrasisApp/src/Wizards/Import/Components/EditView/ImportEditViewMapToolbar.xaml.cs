using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Import.Components.EditView
{
    public partial class ImportEditViewMapToolbar : ToolBarTray
    {
        /// <summary>
        /// Tray with no toolbars of its own; InitializeComponent loads the XAML markup, which
        /// declares no children.
        /// </summary>
        public ImportEditViewMapToolbar() {
            InitializeComponent();
        }
    }
}
