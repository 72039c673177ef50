/*
 * Holds an editable copy of a table's name for a rename dialog. OK and Cancel only set
 * DialogResult, so the caller reads TableName afterwards and applies it.
 */
using Zentafen.Project.Tables;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;

using System.Windows.Input;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public class RenameTableDialogViewModel : BaseDialogViewModel
    {
        public RenameTableDialogViewModel(GISTable table)
        {
            // Only the name is copied; the table itself is neither kept nor changed here.
            TableName = table.TableName;

            CancelCommand = new RelayCommand(Cancel);
            OKCommand = new RelayCommand(OK);
        }

        public string TableName { get; set; }

        public ICommand OKCommand { get; }
        public ICommand CancelCommand { get; }

        private void Cancel(object obj)
        {
            DialogResult = false;
        }

        private void OK(object obj)
        {
            DialogResult = true;
        }
    }
}
