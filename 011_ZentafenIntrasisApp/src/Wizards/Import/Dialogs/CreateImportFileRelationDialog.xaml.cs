/*
 * Code-behind for a dialog window that only loads its XAML markup when constructed.
 */
using System.Windows;

namespace Zentafen.IntrasisApp.Wizards.Import.Dialogs
{
    public partial class CreateImportFileRelationDialog : Window
    {
        public CreateImportFileRelationDialog()
        {
            InitializeComponent();
        }
    }
}
