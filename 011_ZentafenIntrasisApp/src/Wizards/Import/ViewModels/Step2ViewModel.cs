/*
 * Drives the second step of an import wizard: it creates a template object that represents the
 * import itself, offers import actions, class, subclass and table choices, and builds an attribute
 * grid for the template object. Each choice is written back onto the shared ImportData and its
 * import files. The constructor's order matters: CreateImportFile must run before
 * PopulateAttributeList, because the attribute list is read from the template object's class and
 * subclass. UpdateCompleteStatus recomputes IsComplete whenever the action, the class or an
 * attribute value changes. For raster imports, coordinate-system conflicts found during
 * construction can hold the step incomplete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.Import.FileImport;
using Zentafen.IntrasisApp.Components.Attributes;
using Zentafen.IntrasisApp.Wizards.Import.Dialogs;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Components;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;

using AttributeBaseItemViewModel = Zentafen.IntrasisApp.Components.Attributes.AttributeBaseItemViewModel;
using ControlAttributeEventArgs = Zentafen.IntrasisApp.Components.Attributes.ControlAttributeEventArgs;
using IClassDef = Zentafen.Db.Common.IClassDef;
using IObject = Zentafen.Db.Common.IObject;


namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels
{
    /// <summary>
    /// Also acts as the attribute grid's clone controller; IsCloneEnabled is fixed to false, so the
    /// grid is never offered cloning.
    /// </summary>
    public sealed class Step2ViewModel : WizardStepBaseViewModel, IAttributeGridCloneController
    {
        /// <summary>
        /// These names are passed to OnPropertyChanged so bindings refresh, so each must match its
        /// property name exactly.
        /// </summary>
        public static string ImportFileRelationStatusProperty { get { return "ImportFileRelationStatus"; } }
        public static string SelectedImportActionProperty { get { return "SelectedImportAction"; } }
        public static string IsCreateObjectSelectedProperty { get { return "IsCreateObjectSelected"; } }
        public static string IsClassSelectionActiveProperty { get { return "IsClassSelectionActive"; } }
        public static string IsClassSelectedProperty { get { return "IsClassSelected"; } }
        public static string SelectedClassProperty { get { return "SelectedClass"; } }
        public static string SelectedSubClassProperty { get { return "SelectedSubClass"; } }
        public static string SelectedTableProperty { get { return "SelectedTable"; } }
        public static string SubClassesProperty { get { return "SubClasses"; } }

        /// <summary>
        /// Session used to look up system definitions, list creatable classes, create the template
        /// object and open the relation dialog.
        /// </summary>
        private readonly SessionBase _dbSession;


        /// <summary>
        /// Shared wizard state. This view model writes UpdateOnly, ImportFileObject, and each
        /// file's Class, SubClass, StoreDocumentInDatabase and raster coordinate system.
        /// </summary>
        private readonly ImportData _importData;
        #region "Fields"

        private ClassSelectionItem _selectedClass;
        private SubClassSelectionItem _selectedSubClass;
        private string _selectedTable;
        private string _selectedImportAction;
        /// <summary>
        /// Set by the raster branch of PopulateAttributeList when coordinate systems conflict or
        /// the user declines to unify them. While it is true, UpdateCompleteStatus keeps IsComplete
        /// false.
        /// </summary>
        private bool _coordinateSystemMismatch;
        #endregion

        public Step2ViewModel(SessionBase dbSession, ImportData importData)
            : base(Strings.ImportFileInformation, Strings.CompleteImportFileInformation)
        {
            _dbSession = dbSession;
            _importData = importData;

            // The command opens the relation dialog and then refreshes the relation status text.
            CreateImportFileRelationCommand = new RelayCommand(CreateImportFileRelation);

            // Must come before PopulateAttributeList, which reads ImportFileObject.Class and
            // ImportFileObject.SubClass.
            CreateImportFile();

            // For both document and object imports, index 0 is the "create new objects" action,
            // and IsCreateObjectSelected relies on that position. Raster and survey imports leave
            // the list empty.
            ImportActions = new List<string>();
            if (_importData.ImportFileType == ImportFileType.Document)
            {
                ImportActions.Add(Strings.CreateNewObjects);
                ImportActions.Add(Strings.ConnectToExistingObjects);
            }

            else if (_importData.ImportFileType == ImportFileType.Object)
            {
                ImportActions.Add(Strings.CreateNewObjects);
                ImportActions.Add(Strings.UpdateAttributesforAlreadyExistingObjects);
            }

            PopulateAttributeList();

            Classes = new List<ClassSelectionItem>();



            IEnumerable<IClassDef> allCreatableClasses = _dbSession.DbFacade.ListCreatableClasses(_dbSession.DbUser, true);

            if (_importData.ImportFileType == ImportFileType.Document)
            {
                // Document imports are limited to classes that can store blobs.
                foreach (IClassDef cd in allCreatableClasses.Where(cd => cd.CanSaveBlobs))
                    Classes.Add(new ClassSelectionItem(cd));
            }
            else
            {
                foreach (IClassDef cd in allCreatableClasses)
                {
                    Classes.Add(new ClassSelectionItem(cd));
                }

                // Object imports start with no class selected. A lone shapefile instead gets a
                // leading entry with a null ClassDef, which is preselected, so IsClassSelected
                // stays false until the user picks a real class.
                if (IsSingleShapeFileImport) // If single shapefile import then add empty item
                {
                    Classes.Insert(0, new ClassSelectionItem(null));

                    // Running the setter writes a null Class onto the files and leaves SubClasses
                    // empty.
                    SelectedClass = Classes[0];
                }
            }

            // Only the first file's extension decides this. The cast below assumes such a file is
            // an MdbImportFile, and the first table name becomes the default selection.
            if (IsDbFile)
            {
                Tables = new List<string>();
                foreach (string t in ((MdbImportFile)_importData.ImportFiles[0]).TableNames)
                {
                    Tables.Add(t);
                }

                SelectedTable = Tables[0];
            }


            // Computes the initial IsComplete from the action, class and attribute state set
            // above.
            UpdateCompleteStatus();
        }

        public IList<string> ImportActions { get; }
        /// <summary>
        /// Stays null unless IsDbFile was true during construction.
        /// </summary>
        public IList<string> Tables { get; }

        public bool IsDbFile
        {
            get
            {
                // The comparison ignores case, so both "survey.MDB" and "survey.accdb" count as
                // database files.
                return (string.Compare(Path.GetExtension(_importData.ImportFiles[0].FullPath), ".mdb", StringComparison.OrdinalIgnoreCase) == 0) ||
                    string.Compare(Path.GetExtension(_importData.ImportFiles[0].FullPath), ".accdb", StringComparison.OrdinalIgnoreCase) == 0;
            }
        }

        public bool IsDocumentImport
        {
            get { return _importData.ImportFileType == ImportFileType.Document; }
        }

        public bool IsDocumentOrObjectImport
        {
            get { return IsDocumentImport || _importData.ImportFileType == ImportFileType.Object; }
        }

        public bool IsSingleShapeFileImport
        {
            get
            {
                // True only when there is exactly one file and it is a ShpImportFile; two
                // shapefiles give false.
                return _importData.ImportFiles.Count == 1 &&
                       _importData.ImportFiles[0] is ShpImportFile;
            }
        }

        public bool IsClassSelectable
        {
            get { return IsDocumentOrObjectImport || IsSingleShapeFileImport; }
        }

        /// <summary>
        /// The class picker is active for object imports and for a single shapefile. For document
        /// imports it is active only while "create new objects" is chosen, not for connecting to
        /// existing objects.
        /// </summary>
        public bool IsClassSelectionActive
        {
            get { return _importData.ImportFileType == ImportFileType.Object || IsSingleShapeFileImport || IsCreateObjectSelected; }
        }

        public bool IsCreateObjectSelected
        {
            get
            {
                // Uses an ordinal match against the first action. An empty action list, as in
                // raster and survey imports, gives false.
                return ImportActions.Count == 0 ? false : string.CompareOrdinal(SelectedImportAction, ImportActions[0]) == 0;
            }
        }

        public bool IsClassSelected
        {
            // Both conditions are needed: an active picker and a real class. The empty placeholder
            // entry has a null ClassDef and so does not count.
            get { return IsClassSelectionActive && SelectedClass?.ClassDef != null; }
        }

        public bool IsCloneEnabled => false;


        public ICommand CreateImportFileRelationCommand { get; }

        public IList<AttributeBaseItemViewModel> AttributeItems { get; private set; }

        public string SelectedImportAction
        {
            get { return _selectedImportAction; }
            set
            {
                // Re-selecting the same action does nothing: no notifications and no status
                // update.
                if (string.CompareOrdinal(_selectedImportAction, value) == 0)
                {
                    return;
                }
                _selectedImportAction = value;
                // The derived flags depend on the action, so their bindings are notified too
                // before completeness is recomputed.
                OnPropertyChanged(SelectedImportActionProperty);
                OnPropertyChanged(IsCreateObjectSelectedProperty);
                OnPropertyChanged(IsClassSelectedProperty);
                OnPropertyChanged(IsClassSelectionActiveProperty);
                UpdateCompleteStatus();
                // UpdateOnly becomes true for either "update existing" or "connect to existing".
                // Any other value, including null, sets it false.
                if (string.CompareOrdinal(_selectedImportAction, Strings.UpdateAttributesforAlreadyExistingObjects) == 0 ||
                    (string.CompareOrdinal(_selectedImportAction, Strings.ConnectToExistingObjects) == 0))
                {
                    _importData.UpdateOnly = true;
                }
                else
                {
                    _importData.UpdateOnly = false;
                }
            }
        }

        public bool StoreDocumentsInDatabase
        {
            // The getter reads only the first file's flag. The setter copies the new value to
            // every file, so all files share one setting.
            get { return _importData.ImportFileType == ImportFileType.Document && ((DocumentImportFile)_importData.ImportFiles[0]).StoreDocumentInDatabase; }
            set
            {
                if (_importData.ImportFileType != ImportFileType.Document)
                {
                    return;
                }

                if (value)
                {
                    // The warning is shown only when storage is switched on. Its result is not
                    // checked, so the value is applied in any case.
                    DialogService.Instance.ShowMessageBox(null,
                                                          Strings.YouHaveSelectedToStoreDocumentsInDatabase,
                                                          Strings.Warning,
                                                          Strings.IUnderstand,
                                                          MessageBoxImage.Warning);
                }

                foreach (DocumentImportFile df in _importData.ImportFiles.Cast<DocumentImportFile>())
                    df.StoreDocumentInDatabase = value;
            }
        }

        public IList<ClassSelectionItem> Classes { get; }

        public IList<SubClassSelectionItem> SubClasses { get; private set; }

        public ClassSelectionItem SelectedClass
        {
            get { return _selectedClass; }
            set
            {
                // The comparison is by reference. Setting the same item again skips clearing the
                // subclass and rebuilding the list.
                if (_selectedClass == value)
                {
                    return;
                }
                _selectedClass = value;

                // Clearing the subclass first also clears SubClass on document and object files,
                // before the new Class is written.
                SelectedSubClass = null;

                if (_importData.ImportFileType == ImportFileType.Document)
                {
                    foreach (DocumentImportFile file in _importData.ImportFiles)
                        file.Class = _selectedClass?.ClassDef;
                }
                else if (_importData.ImportFileType == ImportFileType.Object ||
                         (_importData.ImportFiles.Count == 1 && _importData.ImportFiles[0] is ShpImportFile))
                {
                    foreach (IObjectImportFile file in _importData.ImportFiles)
                        file.Class = _selectedClass?.ClassDef;
                }

                // A new list is built each time. Bindings pick it up through the
                // SubClassesProperty notification below, not through collection change events.
                SubClasses = new List<SubClassSelectionItem>();
                if (_selectedClass != null && _selectedClass.ClassDef != null)
                {
                    // A leading null entry stands for "no subclass" and becomes the default. For
                    // example, a class with two subclass definitions yields three entries, and
                    // entry 0 is selected.
                    SubClasses.Add(new SubClassSelectionItem(null));
                    foreach (ISubClassDef subClassDef in _selectedClass.ClassDef.SubClassDefs)
                        SubClasses.Add(new SubClassSelectionItem(subClassDef));
                    SelectedSubClass = SubClasses[0];
                }
                else
                {
                    SelectedSubClass = null;
                }

                OnPropertyChanged(SubClassesProperty);
                OnPropertyChanged(SelectedClassProperty);
                OnPropertyChanged(IsClassSelectedProperty);
                UpdateCompleteStatus();
            }
        }

        public SubClassSelectionItem SelectedSubClass
        {
            get { return _selectedSubClass; }
            set
            {
                // Selecting the same item again does nothing, so the files are not rewritten.
                if (_selectedSubClass == value)
                {
                    return;
                }
                _selectedSubClass = value;
                OnPropertyChanged(SelectedSubClassProperty);

                // Only document and object imports receive the subclass. A single shapefile in a
                // survey import gets a Class from SelectedClass but never a SubClass from here.
                if (_importData.ImportFileType == ImportFileType.Document)
                {
                    foreach (DocumentImportFile file in _importData.ImportFiles)
                        file.SubClass = _selectedSubClass?.SubClassDef;
                }
                else if (_importData.ImportFileType == ImportFileType.Object)
                {
                    foreach (IObjectImportFile file in _importData.ImportFiles)
                        file.SubClass = _selectedSubClass?.SubClassDef;
                }
            }
        }

        public string SelectedTable
        {
            get { return _selectedTable; }
            set
            {
                // The table choice is only stored and announced here. Nothing in this class copies
                // it into ImportData.
                if (_selectedTable == value)
                {
                    return;
                }
                _selectedTable = value;
                OnPropertyChanged(SelectedTableProperty);
            }
        }

        public string ImportFileRelationStatus
        {
            get
            {
                IObject relatedObject = null;
                int relatedObjectsCount = 0;
                // Relation lists that are empty are skipped. The counts of the others are added
                // up, and relatedObject ends up as the first object of the last non-empty list.
                foreach (KeyValuePair<RelationSelection, IList<IObject>> impFileRel in _importData.ImportFileRelations.Where(impFileRel => impFileRel.Value.Any()))
                {
                    relatedObject = impFileRel.Value.First();
                    relatedObjectsCount += impFileRel.Value.Count;
                }

                if (relatedObjectsCount == 0)
                {
                    return Strings.ImportFileHasNoRelation;
                }

                // Exactly one related object names it by class and public id. For example, lists
                // of 1 and 2 objects give a total of 3 and the "related to 3 objects" text.
                if (relatedObjectsCount == 1 && relatedObject != null)
                {
                    return string.Format(Strings.ImportFileWillBeRelatedTo_0_1, relatedObject.Class.Name, relatedObject.PublicId);
                }

                return string.Format(Strings.ImportFileWillBeRelatedTo_0_Objects, relatedObjectsCount);
            }
        }

        public string ImportFileSummary
        {
            get
            {
                switch (_importData.ImportFileType)
                {
                    case ImportFileType.Document:
                    case ImportFileType.Raster:
                        {
                            // Sums the Size of all files as a double and reports it together with
                            // the file count.
                            double size = _importData.ImportFiles.Sum(file => file.Size);
                            return string.Format(Strings.Selected_0_files_with_size_1_for_import, _importData.ImportFiles.Count, size);
                        }

                    case ImportFileType.Object:
                        {
                            // Object imports report the rows and columns of the first file's data
                            // table only.
                            IObjectImportFile selectedFile = (IObjectImportFile)_importData.ImportFiles.First();
                            return string.Format(Strings.Read_0_Rows_1_ColumnsFromFile, selectedFile.ImportedDataTable.Rows.Count, selectedFile.ImportedDataTable.Columns.Count);
                        }

                    case ImportFileType.Survey:
                        {
                            IImportFile selectedFile = _importData.ImportFiles.First();
                            switch (selectedFile)
                            {
                                case ShpImportFile shpFile:
                                    return string.Format(Strings.Read_0_Rows_1_ColumnsFromFile, shpFile.ImportedDataTable.Rows.Count, shpFile.ImportedDataTable.Columns.Count);
                                case GsiImportFile gsiSurveyFile:
                                {
                                    int measCount = gsiSurveyFile.Measurements.Count;
                                    int pointCount = gsiSurveyFile.Measurements.Sum(measurement => measurement.Points.Count);
                                    return string.Format(Strings.Read_0_PointsIn_1_MeasurementsFromFile, pointCount, measCount);
                                }

                                case IsdImportFile isdSurveyFile:
                                {
                                    int measCount = isdSurveyFile.Measurements.Count;
                                    int pointCount = isdSurveyFile.Measurements.Sum(measurement => measurement.Points.Count);
                                    return string.Format(Strings.Read_0_PointsIn_1_MeasurementsFromFile, pointCount, measCount);
                                }

                                case XyzImportFile xyzSurvey:
                                {
                                    int rowCount = 0;
                                    int groupCount = 0;
                                    if (xyzSurvey.ImportedDataTable != null)
                                    {
                                        rowCount = xyzSurvey.ImportedDataTable.Rows.Count;
                                        // Rows are grouped by their "code" column, and each
                                        // distinct code counts as one measurement. For example,
                                        // codes A, A and B give 3 points in 2 measurements. A null
                                        // table reports 0 and 0.
                                        groupCount = xyzSurvey.ImportedDataTable.AsEnumerable().GroupBy(r => r.Field<string>("code")).Count();
                                    }

                                    return string.Format(Strings.Read_0_PointsIn_1_MeasurementsFromFile, rowCount, groupCount);
                                }

                                default:
                                    // Should not happen
                                    return string.Empty;
                            }
                        }

                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// After the dialog returns, the status property is raised so its text is rebuilt from
        /// ImportFileRelations, which the dialog's view model was given to work on.
        /// </summary>
        private void CreateImportFileRelation(object param)
        {
            CreateImportFileRelationViewModel viewModel = new CreateImportFileRelationViewModel(_dbSession, _importData);
            DialogService.Instance.ShowDialog<CreateImportFileRelationDialog>(this, viewModel);

            OnPropertyChanged(ImportFileRelationStatusProperty);
        }
        #region "Private methods"

        /// <summary>
        /// Names and creates the template object that represents the import. Multi-file document
        /// and raster imports get a name built from the session start time. All other cases take
        /// the first file's name, trimmed to the database's maximum object name length.
        /// </summary>
        private void CreateImportFile()
        {
            string fileName = string.Empty;

            // The class comes from the import-file system definition for every import type. The
            // subclass depends on the type, and a type not listed in the switch leaves it null.
            IClassDef classDef = _dbSession.DbFacade.Get<IClassDef>(_dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassImportFileMetaId));

            ISubClassDef subClassDef = null;
            switch (_importData.ImportFileType)
            {
                case ImportFileType.Document:
                    subClassDef = _dbSession.DbFacade.Get<ISubClassDef>(_dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.SubClassDocumentMetaId));

                    if (_importData.ImportFiles.Count != 1)
                    {
                        // For example, a session started at 14:05:09 gives a name ending in
                        // "<14.05.09>". Dots are used instead of colons in the time.
                        fileName = $"DocumentFileImport <{_importData.SessionStartTime:yyyy-MM-dd}><{_importData.SessionStartTime:HH.mm.ss}>";
                    }
                    break;

                case ImportFileType.Object:
                    subClassDef = _dbSession.DbFacade.Get<ISubClassDef>(_dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.SubClassObjectMetaId));
                    break;

                case ImportFileType.Raster:
                    if (_importData.ImportFiles.Count != 1)
                    {
                        fileName = $"RasterFileImport <{_importData.SessionStartTime:yyyy-MM-dd}><{_importData.SessionStartTime:HH.mm.ss}>";
                    }

                    subClassDef = _dbSession.DbFacade.Get<ISubClassDef>(_dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.SubClassRasterMetaId));
                    break;
                case ImportFileType.Survey:
                    subClassDef = _dbSession.DbFacade.Get<ISubClassDef>(_dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.SubClassSurveyMetaId));
                    break;
            }

            // An empty name here means a single file, or an object or survey import. Only the file
            // part of FullPath is used, without its folder.
            if (string.IsNullOrEmpty(fileName))
            {
                string filename = Path.GetFileName(_importData.ImportFiles[0].FullPath);
                fileName = filename.TrimFileName(_dbSession.DbFacade.DataDAO.ObjectNameMaxLength, true);
            }

            _importData.ImportFileObject = _dbSession.DbFacade.DataDAO.CreateTemplateObject(classDef, subClassDef, true, false);
            _importData.ImportFileObject.Name = fileName;
        }

        private void PopulateAttributeList()
        {
            // Both lists are read from the template object, so CreateImportFile must already have
            // set ImportFileObject.
            IList<IAttributeMember> classDefAttributeMembers = _importData.ImportFileObject.Class.ObjectDef.AttributeMembers;
            IList<IAttributeMember> subClassDefAttributeMembers = _importData.ImportFileObject.SubClass.ObjectDef.AttributeMembers;

            // Each list is sorted by AttributeOrder on its own. Union then puts the class members
            // first, followed by subclass members that are not already present, so duplicates
            // appear once.
            var s1 = classDefAttributeMembers.OrderBy(y => y.AttributeOrder);
            var s2 = subClassDefAttributeMembers.OrderBy(y => y.AttributeOrder);

            AttributeItems = new List<AttributeBaseItemViewModel>();
            // The two handlers let a change in a selection alternative or a control attribute
            // update the other items in AttributeItems.
            AttributeUtils.AddAttributes(_dbSession, _importData.ImportFileObject, s1.Union(s2), AttributeItems,
                                            SelectionAlternativeChangedEventHandler, ControlAttributeChangedEventHandler, null, true, false, false, false);


            // Pre set default values
            switch (_importData.ImportFileType)
            {
                case ImportFileType.Raster:
                    {
                        int? srid = null;
                        // Reset at the start so that only the checks below decide whether the
                        // import is blocked.
                        _coordinateSystemMismatch = false;

                        // Missing systems are counted only among raster files. The next two
                        // queries use an as-cast, so non-raster files turn into nulls and are
                        // skipped.
                        bool hasFilesWithMissingCoordinateSystem = _importData.ImportFiles.OfType<IRasterImportFile>().Any(rif => rif.CoordinateSystem == null);

                        bool hasFilesWithCoordinateSystem =
                            _importData.ImportFiles.Select(iFile => iFile as IRasterImportFile).Any(rif => rif?.CoordinateSystem != null);

                        // Distinct relies on SpatialSystem equality. Two files with equal systems
                        // therefore count once.
                        List<SpatialSystem> coordinateSystemsToUse =
                            _importData.ImportFiles.Select(iFile => iFile as IRasterImportFile).Where(rif => rif?.CoordinateSystem != null).Select(rif => rif.CoordinateSystem).Distinct().ToList();

                        // When some files lack a system and all the others share one, the user is
                        // asked whether to apply it to every file.
                        if (hasFilesWithMissingCoordinateSystem && hasFilesWithCoordinateSystem && coordinateSystemsToUse.Count == 1)
                        {
                            SpatialSystem ss = coordinateSystemsToUse[0];

                            MessageBoxResult messageBoxResult = DialogService.Instance.ShowMessageBox(null, $"Some import files are missing Coordinate System while other have \"{ss.Name}\", should we assume that all have the same coordinate system ?", Strings.CoordinateSystemMissmatch,
                                                                                                      MessageBoxButton.YesNo, MessageBoxImage.Question);
                            // Declining blocks completion and returns early. The early return
                            // skips the default branch, so attribute edits are never wired to
                            // UpdateCompleteStatus in this case.
                            if (messageBoxResult != MessageBoxResult.Yes)
                            {
                                _coordinateSystemMismatch = true;
                                return;
                            }

                            foreach (IRasterImportFile fc in _importData.ImportFiles.OfType<IRasterImportFile>().Where(rif => rif.CoordinateSystem == null))
                                fc.CoordinateSystem = ss;

                            srid = ss.Srid;
                        }
                        else if (coordinateSystemsToUse.Count > 1)
                        {
                            DialogService.Instance.ShowMessageBox(null, Strings.RasterFilesWithDifferrentCoordinateSystemsCantBeImported, Strings.CoordinateSystemMissmatch, MessageBoxButton.OK, MessageBoxImage.Error);
                            _coordinateSystemMismatch = true;
                            return;
                        }
                        else if (coordinateSystemsToUse.Count == 1)
                        {
                            srid = coordinateSystemsToUse[0].Srid;
                        }

                        if (srid != null)
                        {
                            int coordinateSystemMetaId = _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeCoordinateSystemMetaId);
                            // The coordinate system attribute is fixed to the alternative whose
                            // Srid matches, committed, and disabled so the user cannot change it.
                            if (AttributeItems.FirstOrDefault(attrItem => attrItem.AttributeDef.MetaId == coordinateSystemMetaId) is CoordinateAlternativeAttributeItemViewModel csItem)
                            {
                                csItem.IsEnabled = false;
                                csItem.Value = csItem.AlternativeValues.First(a => ((CoordinateAlternativeViewModel)a).SpatialSystem.Srid == srid.Value).Value;
                                csItem.CommitValue(csItem.Value);
                            }
                        }

                        // Falls through to the default branch so the preset items also get their
                        // change handlers.
                        goto default;
                    }

                case ImportFileType.Survey:
                    {
                        // Survey presets come from the first file only.
                        ISurveyImportFile surveyImport = (ISurveyImportFile)_importData.ImportFiles[0];

                        foreach (AttributeBaseItemViewModel attr in AttributeItems)
                        {
                            // Each attribute is matched against the system meta ids, and the
                            // lookup is repeated for every item.
                            if (attr.AttributeDef.MetaId == _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeCoordinateSystemMetaId))
                            {
                                // Without a coordinate system in the file, the attribute keeps the
                                // value AttributeUtils gave it.
                                if (surveyImport.CoordinateSystem != null)
                                {
                                    CoordinateAlternativeAttributeItemViewModel csItem = (CoordinateAlternativeAttributeItemViewModel)attr;
                                    csItem.Value = csItem.AlternativeValues.First(a => ((CoordinateAlternativeViewModel)a).SpatialSystem.Srid == surveyImport.CoordinateSystem.Srid).Value;
                                    csItem.CommitValue(csItem.Value);
                                }
                            }
                            else if (attr.AttributeDef.MetaId == _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeRMSErrorMetaId))
                            {
                                if (surveyImport.RMSError != null)
                                {
                                    StringAttributeItemViewModel rmsErrorItemViewModel = (StringAttributeItemViewModel)attr;
                                    // The RMS error is written as its string form, and only when
                                    // the file provides one.
                                    rmsErrorItemViewModel.Value = surveyImport.RMSError.ToString();
                                    rmsErrorItemViewModel.CommitValue(rmsErrorItemViewModel.Value);
                                }
                            }
                            else if (attr.AttributeDef.MetaId == _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeSurveyDateMetaId))
                            {
                                DateAttributeItemViewModel surveyDateItem = (DateAttributeItemViewModel)attr;
                                // The survey date is written without a null check, unlike the
                                // coordinate system and RMS error.
                                surveyDateItem.Value = surveyImport.SurveyDate;
                                surveyDateItem.CommitValue(surveyDateItem.Value);
                            }
                            else if (attr.AttributeDef.MetaId == _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeSurveyTimeMetaId))
                            {
                                StringAttributeItemViewModel surveyTimeItem = (StringAttributeItemViewModel)attr;
                                // Uses a 24-hour format, so 2:05 PM becomes "14:05".
                                surveyTimeItem.Value = surveyImport.SurveyTime.ToString("HH:mm");
                                surveyTimeItem.CommitValue(surveyTimeItem.Value);
                            }
                        }

                        goto default;
                    }

                default:
                    // Every attribute change then reruns UpdateCompleteStatus. The handlers are
                    // attached after the presets above are committed.
                    foreach (AttributeBaseItemViewModel attrItem in AttributeItems)
                        attrItem.PropertyChanged += AttributeBaseItemViewModel_PropertyChanged;
                    break;
            }
        }

        private void AttributeBaseItemViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateCompleteStatus();
        }

        private void SelectionAlternativeChangedEventHandler(object sender, EventArgs e)
        {
            // The sender is cast to AlternativeAttributeItemViewModel, so only alternative items
            // should raise this event.
            AttributeUtils.SelectionAlternativeChangedEventHandler((AlternativeAttributeItemViewModel)sender, AttributeItems);
        }

        private void ControlAttributeChangedEventHandler(object sender, ControlAttributeEventArgs e)
        {
            AttributeUtils.UpdateControlAttributes((AttributeBaseItemViewModel)sender, e.WasSetToValue, AttributeItems);
        }

        /// <summary>
        /// Recomputes IsComplete. Document and object imports first need an action, and a real
        /// class when the picker is active. After that, every import type needs all attributes
        /// valid and no coordinate-system mismatch.
        /// </summary>
        private void UpdateCompleteStatus()
        {
            switch (_importData.ImportFileType)
            {
                case ImportFileType.Document:
                case ImportFileType.Object:
                    if (string.IsNullOrEmpty(SelectedImportAction))
                    {
                        IsComplete = false;
                        break;
                    }
                    // This test is the same as IsClassSelectionActive. For example, an object
                    // import with an action chosen but only the empty class entry selected stays
                    // incomplete.
                    if ((_importData.ImportFileType == ImportFileType.Object || IsSingleShapeFileImport || IsCreateObjectSelected) && !IsClassSelected)
                    {
                        IsComplete = false;
                        break;
                    }
                    // Passing the action and class checks is not enough; the attribute validity
                    // checks below must also pass.
                    goto default;

                case ImportFileType.Raster:
                case ImportFileType.Survey:
                default:
                    if (AttributeItems.Any(attribute => !attribute.IsValid))
                    {
                        IsComplete = false;
                        break;
                    }
                    // Even when all attributes are valid, a coordinate-system mismatch recorded
                    // during construction keeps the step incomplete.
                    IsComplete = !_coordinateSystemMismatch;
                    break;
            }
        }

        #endregion
    }
}
