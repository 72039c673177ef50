/*
 * Wraps the import map view model in a dockable document: the constructor gives the base document
 * the translated map title, the close command and the cached "Map" image, and passes the session,
 * session id, edit-view document and browse and add-to-selection commands on to a new
 * ImportEditViewMapViewModel.
 */
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.UIBase.Commands;
using Strings = Zentafen.Translations.Strings;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels.EditView
{
    public class ImportEditViewMapDocumentViewModel : DocumentViewModel
    {
        #region Ctor

        public ImportEditViewMapDocumentViewModel(
            SessionBase dbSession, 
            string sessionId,
            IEditViewMapDocumentViewModel editViewMapDocumentViewModel,
            ICommand closeCommand,
            ICommand browseCommand,
            ICommand addToSelectionCommand)
            : base(Strings.Map, closeCommand, ImageCacheMgr.GetImage("Map"))
        {
            // Created once here and exposed read-only, so the view binds to the same map view
            // model for the document's whole life.
            ImportEditViewMapViewModel = new ImportEditViewMapViewModel(dbSession, sessionId,
                editViewMapDocumentViewModel, browseCommand, addToSelectionCommand);
        }

        #endregion Ctor

        #region Public Properties

        public ImportEditViewMapViewModel ImportEditViewMapViewModel { get; }

        #endregion Public Properties
    }
}
