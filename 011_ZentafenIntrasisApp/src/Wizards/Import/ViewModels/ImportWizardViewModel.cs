using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Zentafen.DataAccess;
using Zentafen.DataAccess.Entities;
using Zentafen.Db.Common;
using Zentafen.Import.FileImport;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase.Components;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels
{
    /// <summary>
    /// The import wizard: choose files (step 1), file information (step 2), the field mapping of an
    /// object file (step 3), the objects to edit (step 4, or step 4 for objects), and the result
    /// (step 5), whose Finish saves the objects without errors to the database.
    /// </summary>
    public class ImportWizardViewModel : WizardBaseViewModel
    {
        private readonly SessionBase _dbSession;
        private readonly DatabaseViewViewModel _databaseViewViewModel;
        private readonly ICommand _addToSelectionCommand;
        private readonly ImportData _importData;
        private readonly Step1ViewModel _step1ViewModel;
        private Step2ViewModel _step2ViewModel;
        private Step3ViewModel _step3ViewModel;
        private Step4ViewModel _step4ViewModel;
        private Step4ObjectViewModel _step4ObjectViewModel;
        private Step5ViewModel _step5ViewModel;

        public ImportWizardViewModel(SessionBase dbSession, DatabaseViewViewModel databaseViewViewModel, ICommand addToSelectionCommand)
            : base(Strings.ImportWizard, Zentafen.Imaging.ImageCacheMgr.GetImage("Wizard"))
        {
            _dbSession = dbSession;
            _databaseViewViewModel = databaseViewViewModel;
            _addToSelectionCommand = addToSelectionCommand;
            _importData = new ImportData();
            _step1ViewModel = new Step1ViewModel(dbSession, _importData);
            // New files drop the objects already drawn from the earlier ones.
            _step1ViewModel.OnClearMapRequired += (sender, e) => _step4ViewModel?.ClearMap();
            CurrentStep = _step1ViewModel;
        }

        public ImportData ImportData => _importData;

        private bool IsObjectImport => _importData.ImportFileType == ImportFileType.Object;

        protected override bool GetHasMoreSteps()
        {
            return CurrentStep != _step5ViewModel;
        }

        protected override int GetCurrentHelpSection()
        {
            if (CurrentStep == _step1ViewModel) return 1100;
            if (CurrentStep == _step2ViewModel) return 1101;
            if (CurrentStep == _step3ViewModel) return 1102;
            if (CurrentStep == _step4ViewModel || CurrentStep == _step4ObjectViewModel) return 1103;
            if (CurrentStep == _step5ViewModel) return 1104;
            return 0;
        }

        protected override WizardStepBaseViewModel GetNextStep()
        {
            if (CurrentStep == _step1ViewModel)
            {
                _step2ViewModel = new Step2ViewModel(_dbSession, _importData);
                return _step2ViewModel;
            }

            if (CurrentStep == _step2ViewModel)
            {
                // Only an object file has columns to map to attributes.
                if (IsObjectImport)
                {
                    _step3ViewModel = new Step3ViewModel(_importData);
                    return _step3ViewModel;
                }
                _step4ViewModel = new Step4ViewModel(_dbSession, _importData, this, _step1ViewModel.BrowseCommand, _addToSelectionCommand);
                return _step4ViewModel;
            }

            if (CurrentStep == _step3ViewModel)
            {
                _step3ViewModel.CloseImportSource();
                _step4ObjectViewModel = new Step4ObjectViewModel(_dbSession, _importData);
                return _step4ObjectViewModel;
            }

            if (CurrentStep == _step4ViewModel || CurrentStep == _step4ObjectViewModel)
            {
                var objectTable = IsObjectImport ? ((IObjectImportFile)_importData.ImportFiles[0]).ValidDataTable?.DefaultView : null;
                _step5ViewModel = new Step5ViewModel(_importData, _dbSession.IdfFile, objectTable);
                return _step5ViewModel;
            }

            return null;
        }

        protected override WizardStepBaseViewModel GetPreviousStep(bool isBacking = false)
        {
            if (CurrentStep == _step2ViewModel) return _step1ViewModel;
            if (CurrentStep == _step3ViewModel) return _step2ViewModel;
            if (CurrentStep == _step4ViewModel) return _step2ViewModel;
            if (CurrentStep == _step4ObjectViewModel) return _step3ViewModel;
            if (CurrentStep == _step5ViewModel) return IsObjectImport ? _step4ObjectViewModel : _step4ViewModel;
            return null;
        }

        /// <summary>
        /// Saves the imported objects that have no errors with the import file object, then writes
        /// the error log of the import.
        /// </summary>
        protected override bool Finish()
        {
            try
            {
                var objects = GetObjectsToSave();
                if (_importData.ImportFileObject != null && objects.Count > 0)
                    objects.Insert(0, _importData.ImportFileObject);
                var entities = objects.OfType<Base>().Distinct().ToList();
                if (entities.Count > 0)
                    ((DbaFacade)_dbSession.DbFacade).SaveOrUpdate(entities);
                _step5ViewModel?.WriteErrorsToFile();
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return false;
            }
            _databaseViewViewModel?.RefreshMap();
            return true;
        }

        /// <summary>
        /// The objects of the files that passed: the coded objects of a survey file, and the object
        /// of each document or raster file.
        /// </summary>
        internal List<IObject> GetObjectsToSave()
        {
            var objects = new List<IObject>();
            foreach (var importFile in _importData.ImportFiles)
            {
                switch (importFile)
                {
                    case ISurveyImportFile surveyFile:
                        objects.AddRange(surveyFile.ImportObjects
                            .Where(o => o?.Object != null && !surveyFile.ErrorList.ObjectHasErrors(o))
                            .Select(o => o.Object));
                        break;
                    case DocumentImportFile documentFile when HasNoFileErrors(documentFile) && documentFile.CodedObject?.Object != null:
                        objects.Add(documentFile.CodedObject.Object);
                        break;
                    case IRasterImportFile rasterFile when HasNoFileErrors(rasterFile) && rasterFile.CodedObject?.Object != null:
                        objects.Add(rasterFile.CodedObject.Object);
                        break;
                }
            }
            return objects;
        }

        private static bool HasNoFileErrors(IImportFile importFile)
        {
            return !importFile.ErrorList.ContainsKey(0) || !importFile.ErrorList[0].ContainsErrors;
        }
    }
}
