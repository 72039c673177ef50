/*
 * Wraps an ObjectBrowserWindowViewModel for a dialog. One constructor builds it from a database
 * view, passing true and no selection command. The other builds it from a map parent view with an
 * add-to-selection command, passing false.
 */
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.UIBase.Dialogs;

namespace Zentafen.IntrasisApp.ObjectBrowser.ViewModels
{
    public class ObjectBrowserDialogViewModel : BaseDialogViewModel
    {
        public ObjectBrowserDialogViewModel(SessionBase dbSession, DatabaseViewViewModel databaseViewViewModel, object param)
        {
            ObjectBrowserWindowViewModel = new ObjectBrowserWindowViewModel(dbSession, databaseViewViewModel, null, null, null, true, param);
        }
        public ObjectBrowserDialogViewModel(SessionBase dbSession, IObjectParentView editViewMapDocumentViewModel, object param, ICommand addToSelectionCommand)
        {
            ObjectBrowserWindowViewModel = new ObjectBrowserWindowViewModel(dbSession, editViewMapDocumentViewModel, addToSelectionCommand , null, null, false, param);
        }

        public ObjectBrowserWindowViewModel ObjectBrowserWindowViewModel { get; }
        /// <summary>
        /// Forwards the dialog's closing to the wrapped window view model, if one exists.
        /// </summary>
        public void Closing()
        {
            ObjectBrowserWindowViewModel?.Closing();
        }
    }
}
