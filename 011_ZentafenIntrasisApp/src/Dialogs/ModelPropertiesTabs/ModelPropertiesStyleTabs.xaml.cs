using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Dialogs.ModelPropertiesTabs
{
    public partial class ModelPropertiesStyleTabs : UserControl
    {
        public ModelPropertiesStyleTabs()
        {
            // Loads this control's markup, which declares no children, so the control stays empty.
            InitializeComponent();
        }
    }
}
