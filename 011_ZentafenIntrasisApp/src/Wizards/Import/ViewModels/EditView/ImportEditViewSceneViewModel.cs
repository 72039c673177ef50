/*
 * Scene view for the import wizard: adds nothing to EditViewSceneViewModel and only passes the
 * session, the map document, and the close, browse-object and add-to-selection commands to its
 * constructor.
 */
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.EditView.ViewModels;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels.EditView
{
    public class ImportEditViewSceneViewModel : EditViewSceneViewModel
    {
        public ImportEditViewSceneViewModel(SessionBase session, 
            IEditViewMapDocumentViewModel importEditViewMapDocumentViewModel,
            ICommand closeCommand, 
            ICommand browseObjectCommand, 
            ICommand addToSelectionCommand)
            : base(session, importEditViewMapDocumentViewModel,
                closeCommand, browseObjectCommand, addToSelectionCommand)
        {
        }


    }
}
