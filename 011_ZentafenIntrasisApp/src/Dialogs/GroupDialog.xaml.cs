using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs
{
    /// <summary>
    /// Interaction logic for GroupDialog.xaml
    /// </summary>
    public partial class GroupDialog : Window
    {
        public GroupDialog()
        {
            InitializeComponent();
        }
    }
}
