/*
 * Code-behind for a window that only loads its XAML layout, with no logic of its own.
 */
using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs
{
    /// <summary>
    /// Interaction logic for EditObjectPropertiesDialog.xaml
    /// </summary>
    public partial class EditObjectPropertiesDialog : Window
    {
        public EditObjectPropertiesDialog()
        {
            InitializeComponent();
        }
    }
}
