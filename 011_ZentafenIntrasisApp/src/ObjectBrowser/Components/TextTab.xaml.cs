using System.Windows.Controls;

namespace Zentafen.IntrasisApp.ObjectBrowser.Components
{
    /// <summary>
    /// Interaction logic for TextTab.xaml
    /// </summary>
    public partial class TextTab : UserControl
    {
        /// <summary>
        /// Text tab. The code-behind only loads its XAML.
        /// </summary>
        public TextTab()
        {
            InitializeComponent();
        }
    }
}
