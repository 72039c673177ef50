/*
 * Sets up the wizard step where the imported objects can be reviewed and edited in a table before
 * they are saved. The step is complete from the start, because editing is optional. The grid's
 * work is handed to an ImportEditViewTableViewModel built over the first import file.
 */
using Zentafen.Db.Common;
using Zentafen.Import.FileImport;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Components;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.Translations;
using Zentafen.IntrasisApp.Wizards.Import.ViewModels.EditView;
using System.Linq;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels {
    public class Step4ObjectViewModel: WizardStepBaseViewModel {
        #region Fields
        protected IDbSession _dbSession;
        protected ImportData _importData;
        #endregion

        #region Lifecycle
        public Step4ObjectViewModel(IDbSession dbSession, ImportData importData)
            : base(Strings.EditImportObjects, Strings.TheImportedObjectsMightContainErrors) {
            _dbSession = dbSession;
            _importData = importData;

            base.ShowInFullWidth = true;
            base.IsComplete = true;
            base.CanResize = true;

            // First throws if ImportFiles is empty, and the cast throws if the first file is not
            // an object import file.
            IObjectImportFile file = (IObjectImportFile)_importData.ImportFiles.First();
            ImportEditViewTableViewModel = new ImportEditViewTableViewModel(file, CloseCommand);
        }
        #endregion

        #region Properties
        public ICommand CloseCommand { get; private set; }
        public ImportEditViewTableViewModel ImportEditViewTableViewModel { get; }
        #endregion
    }
}
