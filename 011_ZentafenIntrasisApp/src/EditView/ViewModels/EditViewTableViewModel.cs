using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.TableWindow.ViewModels;
using Zentafen.Project.Tables;

namespace Zentafen.IntrasisApp.EditView.ViewModels
{
    /// <summary>
    /// A table docked in the edit view: a table window whose cells can be edited.
    /// </summary>
    public class EditViewTableViewModel : TableWindowViewModel
    {
        public EditViewTableViewModel(IDbSession dbSession, Table table, ICommand closeCommand, ICommand addToSelectionCommand, ICommand browseCommand, ICommand printPreviewCommand)
            : base(dbSession, table, true, closeCommand, addToSelectionCommand, browseCommand, null, null, null, null, printPreviewCommand, null, null, null)
        {
            CloseCommand = closeCommand;
        }
    }
}
