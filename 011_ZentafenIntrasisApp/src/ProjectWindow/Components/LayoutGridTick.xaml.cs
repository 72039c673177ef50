using System.Windows.Controls;

namespace Zentafen.IntrasisApp.ProjectWindow.Components
{
    /// <summary>
    /// Interaction logic for LayoutGridTick.xaml
    /// </summary>
    public partial class LayoutGridTick : UserControl
    {
        public LayoutGridTick()
        {
            // Loads the XAML. Both lines have zero-length coordinates and draw nothing until their
            // endpoints are set.
            InitializeComponent();
        }
    }
}
