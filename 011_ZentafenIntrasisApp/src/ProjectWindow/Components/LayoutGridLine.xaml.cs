using System.Windows.Controls;

namespace Zentafen.IntrasisApp.ProjectWindow.Components
{
    /// <summary>
    /// Interaction logic for LayoutGridLine.xaml
    /// </summary>
    public partial class LayoutGridLine : UserControl
    {
        public LayoutGridLine()
        {
            // Loads the XAML; StartLabel and EndLabel stay null until this call, so set their text
            // only afterwards.
            InitializeComponent();
        }
    }
}
