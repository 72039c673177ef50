using System.Windows.Controls;
using AvalonDock;

namespace Zentafen.IntrasisApp.EditView.Components
{
    /// <summary>
    /// Interaction logic for EditView.xaml
    /// </summary>
    public partial class EditView : UserControl
    {
        public EditView()
        {
            InitializeComponent();
        }
    }
}
