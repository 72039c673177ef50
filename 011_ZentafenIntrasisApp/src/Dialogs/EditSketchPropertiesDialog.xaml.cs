/*
 * Code-behind for a window that only loads its XAML layout, with no logic of its own.
 */
using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs
{
    /// <summary>
    /// Interaction logic for EditSketchPropertiesDialog.xaml
    /// </summary>
    public partial class EditSketchPropertiesDialog : Window
    {
        public EditSketchPropertiesDialog()
        {
            InitializeComponent();
        }
    }
}
