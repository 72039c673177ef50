using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs
{
    /// <summary>
    /// Interaction logic for FieldPropertiesDialog.xaml
    /// </summary>
    public partial class FieldPropertiesDialog : Window
    {
        public FieldPropertiesDialog()
        {
            InitializeComponent();
        }
    }
}
