/*
 * UserControl whose layout is defined in XAML, unlike the sibling tabs, which derive from Grid.
 */
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Dialogs.ModelPropertiesTabs
{
    public partial class ModelPropertiesStyleTabs : UserControl
    {
        public ModelPropertiesStyleTabs()
        {
            // Loads the markup-defined layout.
            InitializeComponent();
        }
    }
}
