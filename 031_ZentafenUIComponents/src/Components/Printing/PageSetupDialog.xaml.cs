using System.Windows;

namespace Zentafen.UIComponents.Components.Printing
{
    /// <summary>
    /// Interaction logic for PageSetupDialog.xaml
    /// </summary>
    public partial class PageSetupDialog : Window
    {
        /// <summary>
        /// The window has no content or logic beyond its empty grid.
        /// </summary>
        public PageSetupDialog()
        {
            InitializeComponent();
        }
    }
}
