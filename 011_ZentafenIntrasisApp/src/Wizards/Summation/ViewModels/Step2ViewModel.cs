/*
 * Backs a wizard step that picks the data to summarise: either an object class (with an optional
 * subclass) from the open database, or a table file that has an IntrasisId column, together with a
 * relation type and a relation. The selection setters are chained: a class choice rebuilds the
 * subclass list, the relation types and the relations, and a subclass or relation-type choice
 * rebuilds only the relations. `Class` and `FileData` are shared state that `UpdateRelations`
 * reads to decide which relations to list. Most setters end by calling `EvaluateIsComplete`, which
 * sets `IsComplete` from the current mode and selections. `ReadFileData` is static and picks a
 * table reader from the file extension.
 */
#region Namespaces

using Zentafen.Db.Common;
using Zentafen.Import.FileImport;
using Zentafen.Import.Utils;
using Zentafen.Project.Tables;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Components;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;
using MapWinGIS;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

#endregion

namespace Zentafen.IntrasisApp.Wizards.Summation.ViewModels
{
    public class Step2ViewModel : WizardStepBaseViewModel
    {
        #region Private members

        private readonly IDbSession _dbSession;
        /// <summary>
        /// Path chosen through `BrowseAction`; cleared again when the file cannot be used or when
        /// object mode rebuilds the relation types.
        /// </summary>
        private string _selectedFile;
        private DefViewModel _selectedClass;
        private DefViewModel _selectedSubclass;
        private DefViewModel _selectedRelationType;
        private DefViewModel _selectedRelation;
        /// <summary>
        /// `_fromFile` and `_fromObject` are separate flags and nothing here keeps them exclusive;
        /// `EvaluateIsComplete` checks `FromObject` last, so its rule wins when both are set.
        /// </summary>
        private bool _fromFile;
        private bool _fromObject;

        #endregion

        #region Public properties

        /// <summary>
        /// These names are passed to `OnPropertyChanged`, so each string must match the property it
        /// reports on.
        /// </summary>
        public static string SelectedFileProperty { get { return "SelectedFile"; } }
        public static string SelectedClassProperty { get { return "SelectedClass"; } }
        public static string SelectedSubclassProperty { get { return "SelectedSubclass"; } }
        public static string SelectedRelationTypeProperty { get { return "SelectedRelationType"; } }
        public static string SelectedRelationProperty { get { return "SelectedRelation"; } }
        public static string HasSubclassesProperty { get { return "HasSubclasses"; } }
        public static string HasRelationsProperty { get { return "HasRelations"; } }
        public static string FromFileProperty { get { return "FromFile"; } }
        public static string FromObjectProperty { get { return "FromObject"; } }

        #endregion

        public ObservableCollection<DefViewModel> Classes { get; }
        public ObservableCollection<DefViewModel> Subclasses { get; }
        public ObservableCollection<DefViewModel> RelationTypes { get; }
        public ObservableCollection<DefViewModel> Relations { get; }
        /// <summary>
        /// Table loaded by `BrowseAction`. While it is non-null, `UpdateRelations` lists every
        /// relation of the chosen type without class filtering.
        /// </summary>
        public DataTable FileData { get; set; }
        /// <summary>
        /// Column index of the IntrasisId field in `FileData`; written only after a successful
        /// read, so a failed read leaves the earlier index in place.
        /// </summary>
        public int IdxIntrasisId { get; private set; }
        /// <summary>
        /// Class used to filter relations. It is copied from `SelectedClass` in object mode and set
        /// to null in file mode, which turns the class filter off.
        /// </summary>
        public DefViewModel Class { get; set; }
        /// <summary>
        /// Set once in the constructor; it is a plain auto-property with no change notification.
        /// </summary>
        public bool IsSelectRelationTypeEnabled { get; set; }

        public string SelectedFile
        {
            get { return _selectedFile; }
            set
            {
                // Equality guards like this one stop repeated notifications and, in the setters
                // below, needless rebuilding of the dependent lists.
                if (_selectedFile == value)
                    return;

                _selectedFile = value;
                OnPropertyChanged(SelectedFileProperty);
            }
        }

        public DefViewModel SelectedClass
        {
            get { return _selectedClass; }
            set
            {
                if (_selectedClass == value)
                    return;

                _selectedClass = value;
                OnPropertyChanged(SelectedClassProperty);

                // The subclass is reset before its list is cleared, so no subclass of the previous
                // class stays selected; that setter also refreshes the relations.
                SelectedSubclass = null;
                Subclasses.Clear();
                // With no class, `Subclasses` stays empty, and the relation-type and relation
                // rebuilds below are skipped.
                if (_selectedClass == null)
                    return;

                // Only visible subclasses that have objects in the database are offered, sorted by
                // name.
                foreach (ISubClassDef subClassDef in _selectedClass.Definition.ObjectDef.ClassDef.SubClassDefs
                                                                   .Where(scd => scd.ObjectDef.IsVisible && _dbSession.DbFacade.SubClassHasObjects(scd.MetaId))
                                                                   .OrderBy(scd => scd.Name))
                    Subclasses.Add(new DefViewModel(subClassDef.ObjectDef.Definition, subClassDef.Name));

                // Index 0 always holds a placeholder with a null definition: "all" when real
                // subclasses exist, otherwise "none". For example, subclasses B and A give [All,
                // A, B]. The list therefore always has an item at index 0 here.
                if (Subclasses.Any())
                    Subclasses.Insert(0, new DefViewModel(null, Strings.AllSubclasses_bracketed));
                else
                    Subclasses.Add(new DefViewModel(null, Strings.None_Bracketed));

                SelectedSubclass = Subclasses[0];
                // `Class` is updated only after `SelectedSubclass`. The subclass setter has
                // already run `UpdateRelations` with the old `Class`, so the call below filters
                // again with the new one.
                Class = _selectedClass;

                OnPropertyChanged(HasSubclassesProperty);

                // `UpdateRelationTypes` does nothing outside object mode. When it does run, it can
                // also rebuild the relations through the `SelectedRelationType` setter, before the
                // explicit `UpdateRelations` call.
                UpdateRelationTypes();
                UpdateRelations();

                EvaluateIsComplete();
            }
        }

        public DefViewModel SelectedSubclass
        {
            get { return _selectedSubclass; }
            set
            {
                if (_selectedSubclass == value)
                    return;

                _selectedSubclass = value;
                OnPropertyChanged(SelectedSubclassProperty);

                // A subclass change only refilters the relations; the relation types depend on the
                // class alone.
                UpdateRelations();

                EvaluateIsComplete();
            }
        }

        public DefViewModel SelectedRelationType
        {
            get { return _selectedRelationType; }
            set
            {
                if (_selectedRelationType == value)
                    return;

                _selectedRelationType = value;
                OnPropertyChanged(SelectedRelationTypeProperty);

                // The old relation is dropped before the list is cleared. A null type leaves
                // `Relations` empty without raising `HasRelations`.
                SelectedRelation = null;
                Relations.Clear();
                if (_selectedRelationType == null)
                    return;

                // The rebuild selects the first entry, which in turn runs `EvaluateIsComplete`
                // through the `SelectedRelation` setter.
                UpdateRelations();
            }
        }

        public DefViewModel SelectedRelation
        {
            get { return _selectedRelation; }
            set
            {
                if (_selectedRelation == value)
                    return;

                _selectedRelation = value;
                OnPropertyChanged(SelectedRelationProperty);

                EvaluateIsComplete();
            }
        }

        public ICommand BrowseCommand { get; }
        public bool HasSubclasses { get { return Subclasses.Any(); } }
        public bool HasRelations { get { return Relations.Any(); } }

        public bool FromFile
        {
            get { return _fromFile; }
            set
            {
                if (_fromFile == value)
                    return;

                _fromFile = value;

                // File mode drops the class filter, so `UpdateRelations` lists every relation of
                // the chosen type.
                if (_fromFile)
                    Class = null;

                if (_fromFile)
                {
                    // File mode offers every relation type in the database, sorted by name, not
                    // only those tied to a class. Switching file mode off leaves this list as it
                    // is.
                    RelationTypes.Clear();
                    foreach (IRelationTypeDef relationTypeDef in _dbSession.DbFacade.ListEntitiesOfIType<IRelationTypeDef>().OrderBy(rtd => rtd.Definition.Name))
                        RelationTypes.Add(new DefViewModel(relationTypeDef.Definition));
                    SelectedRelationType = RelationTypes.Any() ? RelationTypes[0] : null;
                }

                OnPropertyChanged(FromFileProperty);

                EvaluateIsComplete();
            }
        }

        public bool FromObject
        {
            get { return _fromObject; }
            set
            {
                if (_fromObject == value)
                    return;

                _fromObject = value;

                // Switching object mode on clears any file selection and rebuilds the types for
                // `SelectedClass`. Switching it off returns at once, so the current lists stay.
                UpdateRelationTypes();

                OnPropertyChanged(FromObjectProperty);

                EvaluateIsComplete();
            }
        }

        public Step2ViewModel(IDbSession dbSession)
            : base(Strings.SelectData, Strings.SelectFileOrObjectTypeAndTypeOfRelation)
        {
            _dbSession = dbSession;
            BrowseCommand = new RelayCommand(BrowseAction);
            Classes = new ObservableCollection<DefViewModel>();
            Subclasses = new ObservableCollection<DefViewModel>();
            RelationTypes = new ObservableCollection<DefViewModel>();
            Relations = new ObservableCollection<DefViewModel>();

            CanResize = false;

            // Only visible classes that have objects in the database are listed, sorted by name.
            foreach (IClassDef classDef in _dbSession.DbFacade.ListEntitiesOfIType<IClassDef>().Where(cd => cd.ObjectDef.IsVisible && _dbSession.DbFacade.ClassHasObjects(cd.MetaId))
                                                                                               .OrderBy(cd => cd.Name))
                Classes.Add(new DefViewModel(classDef.ObjectDef.Definition));
            // This runs the whole `SelectedClass` chain. The subclasses get filled, but
            // `UpdateRelationTypes` returns early here because `_fromObject` is still false.
            SelectedClass = Classes.Any() ? Classes[0] : null;

            // FromObject is set after SelectedClass, so UpdateRelationTypes sees a class. With no
            // listed classes that method offers no relation types.
            FromObject = true;
            IsSelectRelationTypeEnabled = true;

            EvaluateIsComplete();
        }

        /// <summary>
        /// Reads the first table found in the file, choosing the reader from the extension. It
        /// returns the table only when a column named IntrasisId exists (matched
        /// case-insensitively), and passes back that column's index; for example, columns [Name,
        /// intrasisid] give index 1. Any other outcome returns null.
        /// </summary>
        public static DataTable ReadFileData(IDbSession dbSession, string fileName, out int idxIntrasisId)
        {
            // -1 remains whenever no table is returned.
            idxIntrasisId = -1;
            string ext = Path.GetExtension(fileName);

            // The extension checks run in order: Excel, dbf, text, mdb and then accdb. An
            // extension accepted by an earlier check never reaches a later branch.
            if (XlsImportFile.IsValidExtension(ext, false))
            {
                // Excel file

                DataTable dt = TableIO.FileToDataTable(fileName);
                // A null table here, or the lack of an IntrasisId column, falls through to the
                // final null return.
                if (dt != null)
                {
                    for (int iCol = 0; iCol < dt.Columns.Count; iCol++)
                    {
                        if (string.Compare(dt.Columns[iCol].ColumnName, "IntrasisId", StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            idxIntrasisId = iCol;
                            return dt;
                        }
                    }
                }
            }
            else if (DbfImportFile.IsValidExtension(ext))
            {
                // dbf file

                DataTable dt = TableIO.DbfToDataTable(fileName);
                for (int iCol = 0; iCol < dt.Columns.Count; iCol++)
                {
                    if (string.Compare(dt.Columns[iCol].ColumnName, "IntrasisId", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        idxIntrasisId = iCol;
                        return dt;
                    }
                }
            }
            else if (TxtImportFile.IsValidExtension(ext))
            {
                // CSV or TXT file

                DataTable dt = TableIO.FileToDataTable(fileName);
                for (int iCol = 0; dt != null && iCol < dt.Columns.Count; iCol++)
                {
                    if (string.Compare(dt.Columns[iCol].ColumnName, "IntrasisId", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        idxIntrasisId = iCol;
                        return dt;
                    }
                }
            }
            else if (MdbImportFile.IsValidExtension(ext))
            {
                // mdb file

                DataTable dt;
                // Inside this branch, exactly ".mdb" is read with `MdbToITables`; any other
                // extension this check accepts goes through `AccDbToITables`. In both cases only
                // the first table is used, named after the file without its extension.
                if (string.Compare(Path.GetExtension(fileName), ".mdb", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    List<ITable> tables = TableIO.MdbToITables(fileName, false);
                    // An empty database shows an error box and returns null. `BrowseAction` then
                    // shows its own message as well.
                    if (tables.Count == 0)
                    {
                        DialogService.Instance.ShowMessageBox(null, Strings.TheSelectedAccessFileDoesNotContainAnyTables, Strings.AddTable, MessageBoxButton.OK, MessageBoxImage.Error);
                        return null;
                    }

                    dt = TableIO.ConvertITableToDataTable(tables[0], Path.GetFileNameWithoutExtension(fileName), false, false);
                }
                else
                {
                    List<ITable> tables = TableIO.AccDbToITables(fileName);
                    if (tables.Count == 0)
                    {
                        DialogService.Instance.ShowMessageBox(null, Strings.TheSelectedAccessFileDoesNotContainAnyTables, Strings.AddTable, MessageBoxButton.OK, MessageBoxImage.Error);
                        return null;
                    }

                    dt = TableIO.ConvertITableToDataTable(tables[0], Path.GetFileNameWithoutExtension(fileName), false, false);
                }
                for (int iCol = 0; iCol < dt.Columns.Count; iCol++)
                {
                    if (string.Compare(dt.Columns[iCol].ColumnName, "IntrasisId", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        idxIntrasisId = iCol;
                        return dt;
                    }
                }
            }
            else if (AccDbImportFile.IsValidExtension(ext))
            {
                // accdb file

                List<string> tables = TableIO.AccdbListTables(fileName, null);
                if (tables.Count == 0)
                {
                    DialogService.Instance.ShowMessageBox(null, Strings.TheSelectedAccessFileDoesNotContainAnyTables, Strings.AddTable, MessageBoxButton.OK, MessageBoxImage.Error);
                    return null;
                }

                DataTable dt = TableIO.AccdbToDataTable(fileName, tables[0], null);
                for (int iCol = 0; iCol < dt.Columns.Count; iCol++)
                {
                    if (string.Compare(dt.Columns[iCol].ColumnName, "IntrasisId", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        idxIntrasisId = iCol;
                        return dt;
                    }
                }
            }

            // Reached for an unrecognised extension, or when no IntrasisId column was found.
            return null;
        }

        /// <summary>
        /// Rebuilds the relation types for the selected class, in object mode only. It takes
        /// visible relation rules where the class is the child first, then where it is the parent,
        /// and keeps one entry per label. A type seen on both sides therefore appears once, at its
        /// child-side position.
        /// </summary>
        private void UpdateRelationTypes()
        {
            if (!_fromObject)
                return;

            // Choosing object data discards any file that was loaded earlier.
            SelectedFile = null;
            FileData = null;

            Class = SelectedClass;

            RelationTypes.Clear();
            if (_selectedClass == null)
            {
                SelectedRelationType = null;
                return;
            }
            // Labels are the de-duplication key, so two relation types with the same label
            // collapse into the first one found.
            ObservableCollection<string> relTypeLabels = new ObservableCollection<string>();
            foreach (IRelationRule relRule in _selectedClass.Definition.ObjectDef.ClassDef.RelationRulesByChild.Where(relRule => relRule.IsVisible))
            {
                if (!relTypeLabels.Contains(relRule.RelationDef.RelationTypeDef.Label))
                {
                    RelationTypes.Add(new DefViewModel(relRule.RelationDef.RelationTypeDef.Definition, relRule.RelationDef.RelationTypeDef.Label));
                    relTypeLabels.Add(relRule.RelationDef.RelationTypeDef.Label);
                }
            }
            foreach (IRelationRule relRule in _selectedClass.Definition.ObjectDef.ClassDef.RelationRulesByParent.Where(relRule => relRule.IsVisible))
            {
                if (!relTypeLabels.Contains(relRule.RelationDef.RelationTypeDef.Label))
                {
                    RelationTypes.Add(new DefViewModel(relRule.RelationDef.RelationTypeDef.Definition, relRule.RelationDef.RelationTypeDef.Label));
                    relTypeLabels.Add(relRule.RelationDef.RelationTypeDef.Label);
                }
            }

            // Selecting the first type rebuilds the relations through the setter whenever the
            // selection changes.
            SelectedRelationType = RelationTypes.Any() ? RelationTypes[0] : null;
        }

        private void UpdateRelations()
        {
            Relations.Clear();
            if (_selectedRelationType == null)
            {
                OnPropertyChanged(HasRelationsProperty);
                return;
            }

            // A subclass with a MetaId of zero or below counts as no subclass filter.
            int? subClassId = (SelectedSubclass != null && SelectedSubclass.MetaId > 0) ? SelectedSubclass.MetaId : null;

            // show relations in which this object type has a role
            foreach (IRelationDef relDef in _selectedRelationType.Definition.RelationTypeDef.RelationDefs)
            {
                // A relation matches the class if any of its object relations has the class on the
                // parent side or the child side; with no `Class`, this is false.
                bool matchesClass = Class != null ? relDef.ObjectRels.Any(objRel => objRel.Parent.ClassId == Class.MetaId ||
                                                                                    objRel.Child.ClassId == Class.MetaId)
                                                  : false;
                bool matchesSubclass = subClassId != null ? relDef.ObjectRels.Any(objRel => objRel.Parent.SubClassId == subClassId ||
                                                                                            objRel.Child.SubClassId == subClassId)
                                                          : false;

                // show relation when
                // - from file
                // - no class has been selected
                // - a class but no subclass has been selected and the class is on either side of the relation
                // - the selected class and subclass are on either side of the relation
                if (FileData != null ||
                    Class == null ||
                    (subClassId == null && matchesClass) ||
                    (matchesClass && matchesSubclass))
                {
                    Relations.Add(new DefViewModel(relDef.Definition, relDef.Definition.Name));
                }
            }
            // Index 0 always gets a placeholder. It reads "all relations" when something matched,
            // otherwise the "no objects" text that `EvaluateIsComplete` checks by name. For
            // example, matches R1 and R2 give [All, R1, R2]. After any rebuild with a relation
            // type, `Relations[0]` therefore exists.
            Relations.Insert(0, new DefViewModel(null, Relations.Any() ? Strings.AllRelations_bracketed : Strings.NoObjectsWithAnyRelationFound));

            SelectedRelation = Relations[0];

            OnPropertyChanged(HasRelationsProperty);

            EvaluateIsComplete();
        }

        private void BrowseAction(object param)
        {
            OpenFileDialogViewModel openFileDialogVm = new OpenFileDialogViewModel();
            {
                openFileDialogVm.InitialDirectory = _dbSession.IdfFile.ImportPath;
            }

            bool? dialogResult = DialogService.Instance.ShowOpenFileDialog(this, openFileDialogVm);
            // Only an explicit false result cancels. A null result falls through and uses whatever
            // file name the dialog view model holds.
            if (dialogResult.HasValue && !dialogResult.Value)
                return;

            // The path is shown before reading and is reset below if the read fails.
            SelectedFile = openFileDialogVm.FileName;

            DataTable dt = ReadFileData(_dbSession, SelectedFile, out int idxIntrasisId);
            // A file that cannot be read, or has no IntrasisId column, clears the selection and
            // the previous FileData.
            if (dt == null || dt.Columns.Count == 0)
            {
                SelectedFile = null;
                FileData = null;
                DialogService.Instance.ShowMessageBox(this, Strings.TheFileCannotBeReadEitherTheFormatIsNotSupportedOrTheFileIsMissingAnIntrasisIdField, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                FileData = dt;
                // The IntrasisId column index is stored together with the table it belongs to.
                IdxIntrasisId = idxIntrasisId;
            }

            EvaluateIsComplete();
        }

        /// <summary>
        /// In file mode, the step needs a table with at least one row and a relation type. In
        /// object mode, it needs a class with a definition, a relation type, and a relation that is
        /// not the "no objects" placeholder; a null relation is accepted. With neither flag set,
        /// `IsComplete` keeps its previous value.
        /// </summary>
        internal void EvaluateIsComplete()
        {
            if (FromFile)
                IsComplete = FileData != null && FileData.Rows.Count > 0 && _selectedRelationType != null;
            if (FromObject)
            {
                DefViewModel cls = SelectedClass;
                IsComplete = cls != null && cls.Definition != null && _selectedRelationType != null && (SelectedRelation == null || SelectedRelation.Name != Strings.NoObjectsWithAnyRelationFound);
            }
        }
    }
}
