/*
 * A ToolBarTray whose code-behind only loads its XAML markup.
 */
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Components
{
    public partial class Scene3DToolbarTray : ToolBarTray
    {
        public Scene3DToolbarTray()
        {
            InitializeComponent();
        }
    }
}
