/*
 * WPF user control code-behind whose constructor only loads its markup-defined content, adding no
 * state or logic.
 */
using Zentafen.UIComponents;

namespace Zentafen.IntrasisApp.ProjectWindow.Components {
    /// <summary>
    /// Interaction logic for CircleElement.xaml
    /// </summary>
    public partial class CircleElement : System.Windows.Controls.UserControl {
        public CircleElement() {
            // Builds the children declared in the markup; named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
