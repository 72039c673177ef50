using System.Windows.Controls;

namespace Zentafen.IntrasisApp.ObjectBrowser.Components
{
    /// <summary>
    /// Interaction logic for EventTab.xaml
    /// </summary>
    public partial class EventTab : UserControl
    {
        /// <summary>
        /// Event tab. The code-behind only loads its XAML.
        /// </summary>
        public EventTab()
        {
            InitializeComponent();
        }
    }
}
