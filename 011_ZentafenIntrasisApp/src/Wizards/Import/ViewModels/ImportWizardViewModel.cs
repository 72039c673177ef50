using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Zentafen.DataAccess;
using Zentafen.DataAccess.Entities;
using Zentafen.Db.Common;
using Zentafen.Import;
using Zentafen.Import.FileImport;
using Zentafen.Map.Utils;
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
                // A shapefile survey shows its rows in step 4's table, checked as an object file's are.
                if (_importData.ImportFiles[0] is ShpImportFile shpFile)
                    ImportUtils.ValidateObjectFile(_dbSession, shpFile, _importData.UpdateOnly);
                _step4ViewModel = new Step4ViewModel(_dbSession, _importData, this, _step1ViewModel.BrowseCommand, _addToSelectionCommand);
                return _step4ViewModel;
            }

            if (CurrentStep == _step3ViewModel)
            {
                _step3ViewModel.CloseImportSource();
                // The rows are checked against the class with the mapping just made.
                ImportUtils.ValidateObjectFile(_dbSession, (IObjectImportFile)_importData.ImportFiles[0], _importData.UpdateOnly);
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
        /// Saves the imported objects that have no errors with the import file object (made in an
        /// import session, so the new objects carry it as their origin) and its relations, then
        /// writes the error log of the import.
        /// </summary>
        protected override bool Finish()
        {
            var dataDao = _dbSession.DbFacade.DataDAO;
            try
            {
                dataDao.StartImportSession(_importData.ImportFileObject);
                var relations = new List<IObjectRel>();
                var objects = GetObjectsToSave(relations);
                foreach (var relation in _importData.ImportFileRelations)
                {
                    foreach (var relatedObject in relation.Value)
                        ImportUtils.AddRelation(relations, dataDao.CreateObjectRelation(_importData.ImportFileObject, relatedObject, relation.Key, Strings.ImportWizard));
                }
                if (_importData.ImportFileObject != null && objects.Count > 0)
                {
                    // Step 2 made it as a template; saved, it takes a public id of its own.
                    dataDao.CreateObjectFromTemplate(_importData.ImportFileObject);
                    objects.Insert(0, _importData.ImportFileObject);
                }
                var entities = objects.OfType<Base>().Concat(relations.OfType<Base>()).Distinct().ToList();
                if (entities.Count > 0)
                    ((DbaFacade)_dbSession.DbFacade).SaveOrUpdate(entities);
                _step5ViewModel?.WriteErrorsToFile();
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return false;
            }
            finally
            {
                dataDao.EndCurrentSession();
            }
            _databaseViewViewModel?.RefreshMap();
            return true;
        }

        /// <summary>
        /// The objects of the files that passed: the coded objects of a survey file, the object of
        /// each valid row of an object file, and the object each document or raster file is
        /// imported to (as step 5 lists them); the relations made for them are added to relations.
        /// </summary>
        internal List<IObject> GetObjectsToSave(ICollection<IObjectRel> relations)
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
                    case IObjectImportFile objectFile:
                        objects.AddRange(objectFile.ValidDataTable.Rows.Cast<DataRow>()
                            .Select(row => ImportUtils.ObjectFromRow(_dbSession, objectFile, row, _importData.UpdateOnly, relations)));
                        break;
                    case DocumentImportFile documentFile when HasNoFileErrors(documentFile) && (!_importData.UpdateOnly || !documentFile.CodedObject.Errors.ContainsErrors):
                        objects.Add(ImportUtils.ObjectFromDocument(_dbSession, documentFile, _importData.UpdateOnly, relations));
                        break;
                    case IRasterImportFile rasterFile when HasNoFileErrors(rasterFile):
                        // The raster geo object made for the file in step 4 is its node's child.
                        var rasterNode = _step4ViewModel.ImportEditViewTocViewModel.ImportObjectTreeViewModel.RasterTreeNodes.First(node => node.RasterImportFile == rasterFile);
                        // A raster without a system of its own (no .prj) takes the one chosen in step 2.
                        var srid = rasterFile.CoordinateSystem?.Srid ?? _importData.ImportFileObject?.GetIntAttributeValue(_dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeCoordinateSystemMetaId));
                        var wkb = ImportUtils.RasterFileToWkbBytes(srid, rasterFile.FullPath, MapUtils.WorldFileNames(rasterFile.FullPath).FirstOrDefault(File.Exists));
                        objects.Add(ImportUtils.ObjectFromRaster(_dbSession, rasterFile, rasterNode.Children[0].GeoObject, wkb, relations));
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
