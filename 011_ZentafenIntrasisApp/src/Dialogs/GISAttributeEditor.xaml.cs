using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs
{
    /// <summary>
    /// Interaction logic for GISAttributeEditor.xaml
    /// </summary>
    public partial class GISAttributeEditor : Window
    {
        public GISAttributeEditor()
        {
            InitializeComponent();
        }
    }
}
