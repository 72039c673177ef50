using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs
{
    /// <summary>
    /// Interaction logic for CreateSquareDialog.xaml
    /// </summary>
    public partial class CreateSquareDialog : Window
    {
        public CreateSquareDialog()
        {
            InitializeComponent();
        }
    }
}
