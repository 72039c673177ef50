using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs
{
    /// <summary>
    /// Interaction logic for CreateShapeFileDialog.xaml
    /// </summary>
    public partial class CreateShapeFileDialog : Window
    {
        public CreateShapeFileDialog()
        {
            InitializeComponent();
        }
    }
}
