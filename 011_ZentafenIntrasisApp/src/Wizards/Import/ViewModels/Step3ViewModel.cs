/*
 * Lets the user map columns of an object import file to the fields of the objects being imported,
 * and writes each choice into that file's ObjectFileMapping. The constructor takes the first
 * import file, clears its mapping and gathers the attributes that can be edited. Init then builds
 * one connection row per target field and hooks Field_PropertyChanged to each row. It also
 * preselects any column whose name matches a row's name. From then on, each selection change
 * updates the matching part of the mapping and rechecks whether the step is complete. A separate
 * command opens a viewer of the raw imported table, and only one viewer can be open at a time.
 */
using GongSolutions.Wpf.DragDrop;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.Import.FileImport;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Components;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.Translations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels {
    public class Step3ViewModel: WizardStepBaseViewModel {
        #region Fields
        /// <summary>
        /// The first import file of the wizard data; its ObjectFileMapping is the shared output of
        /// this step.
        /// </summary>
        private readonly IObjectImportFile _importFile;
        /// <summary>
        /// Only created in update mode; while it is null, the step needs no Id column to count as
        /// complete.
        /// </summary>
        private ConnectionItemViewModel _idField;
        private ConnectionItemViewModel _nameField;
        private ConnectionItemViewModel _designatorField;
        /// <summary>
        /// Created together with _relationField and only when the file has a class; otherwise both
        /// stay null and never match a sender.
        /// </summary>
        private ConnectionItemViewModel _relationObjectField;
        private RelationConnectionItemViewModel _relationField;
        private ImportSourceViewModel _importSourceViewModel;
        #endregion

        #region Lifecycle
        public Step3ViewModel(ImportData importData)
            : base(Strings.ConnectFields, Strings.MapFieldsFromImportfile) {
            // The command can run only while no source viewer is open; ViewImportSource and
            // OnCloseHandler toggle this through _importSourceViewModel.
            ViewImportSourceCommand = new RelayCommand(ViewImportSource, p => this._importSourceViewModel == null);
            ShowInFullWidth = true;

            _importFile = (IObjectImportFile)importData.ImportFiles.First();
            // The mapping is cleared so that only selections made in this step, including the
            // automatic matches from Init, end up in it.
            _importFile.ObjectFileMapping.Clear();

            IClassDef classDef = this._importFile.Class;
            ISubClassDef subClassDef = this._importFile.SubClass;
            // The subclass designator row is only offered when the file names no subclass.
            bool addSubclassField = subClassDef == null;

            List<IAttributeMember> classAttributes 
                = new List<IAttributeMember>();
            List<IAttributeMember> subClassAttributes 
                = new List<IAttributeMember>();

            // Subclass attributes are listed only when a subclass is set and its class has
            // SpecialRegIsActive. Visible attributes are kept unless their data type is Text or
            // BLOB, in AttributeOrder.
            if (subClassDef != null && subClassDef.Class.SpecialRegIsActive) {
                // Only show editable attributes
                subClassAttributes = subClassDef.ObjectDef.AttributeMembers
                    .Where(am => am.IsVisible && am.AttributeDef.ZentafenDataType != ZentafenDataType.Text && am.AttributeDef.ZentafenDataType != ZentafenDataType.BLOB)
                    .OrderBy(am => am.AttributeOrder)
                    .ToList();
            }
            if (classDef != null) {
                // Only show editable attributes
                classAttributes = classDef.ObjectDef.AttributeMembers
                    .Where(am => am.IsVisible && am.AttributeDef.ZentafenDataType != ZentafenDataType.Text && am.AttributeDef.ZentafenDataType != ZentafenDataType.BLOB)
                    .OrderBy(am => am.AttributeOrder)
                    .ToList();
            }

            Init(classAttributes, subClassAttributes, classDef, addSubclassField, importData.UpdateOnly);
            UpdateIsCompleteStatus();
        }
        #endregion

        #region Properties
        public IList<ConnectionItemViewModel> FieldConnections { get; private set; }
        #endregion

        #region Commands
        public ICommand ViewImportSourceCommand { get; }
        #endregion

        #region Methods
        public void CloseImportSource() {
            if (this._importSourceViewModel != null) {
                _importSourceViewModel.DialogResult = false;
            }
        }

        /// <summary>
        /// The viewer reads the imported DataTable directly. InvalidateRequerySuggested makes WPF
        /// re-query CanExecute, so the open command turns disabled right after the field is set.
        /// </summary>
        private void ViewImportSource(object param) {
            _importSourceViewModel = new ImportSourceViewModel(_importFile.ImportedDataTable);
            _importSourceViewModel.OnCloseHandler = OnCloseHandler;

            DialogService.Instance.Show<Dialogs.ImportSourceDialog>(null, _importSourceViewModel);
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Detaches itself and clears the field, so the command can open a new viewer again.
        /// </summary>
        void OnCloseHandler(Object sender, EventArgs eventArgs) {
            _importSourceViewModel.OnCloseHandler = null;
            _importSourceViewModel = null;
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Only the Id row can make the step incomplete. It needs a selection with a non-empty
        /// ValueName, so with no _idField the step is always complete.
        /// </summary>
        private void UpdateIsCompleteStatus() {
            if (_idField != null) {
                if (_idField.SelectedField == null || String.IsNullOrEmpty(_idField.SelectedField.ValueName)) {
                    base.IsComplete = false;
                    return;
                }
            }

            base.IsComplete = true;
        }

        private void Init(List<IAttributeMember> classAttributes, List<IAttributeMember> subClassAttributes, IClassDef classDef, bool addSubclassDesignator, bool updateExistingObjects) {
            FieldConnections = new List<ConnectionItemViewModel>();

            IList<Field> dataTableFields = new List<Field>();
            // The "(None)" entry is always at index 0, ahead of one Field per data table column,
            // in column order.
            dataTableFields.Add(new Field(Strings.None_Bracketed, isNone: true));
            foreach (DataColumn column in this._importFile.ImportedDataTable.Columns) {
                dataTableFields.Add(new Field(column.ColumnName));
            }

            if (updateExistingObjects) {
                // ToList gives the Id row its own copy without the None entry, so an Id row can
                // only select a real column; the shared list keeps its None entry.
                IList<Field> idFields = dataTableFields.ToList();
                idFields.RemoveAt(0);
                _idField = new ConnectionItemViewModel(Strings.Id, idFields, true);
                FieldConnections.Add(_idField);
            }

            _nameField = new ConnectionItemViewModel(Strings.Name, dataTableFields);
            FieldConnections.Add(_nameField);

            if (classDef != null) {
                _relationField = new RelationConnectionItemViewModel(classDef);
                FieldConnections.Add(_relationField);

                _relationObjectField = new ConnectionItemViewModel(Strings.RelationObject, dataTableFields);
                FieldConnections.Add(_relationObjectField);
            }

            foreach (IAttributeMember classAttribute in classAttributes) {
                // The true argument marks class attributes. Field_PropertyChanged uses that flag
                // to choose between the class and subclass mapping dictionaries.
                FieldConnections.Add(new AttributeConnectionItemViewModel(classAttribute, dataTableFields, true));
            }
            foreach (IAttributeMember subClassAttribute in subClassAttributes) {
                FieldConnections.Add(new AttributeConnectionItemViewModel(subClassAttribute, dataTableFields));
            }

            if (addSubclassDesignator && subClassAttributes.Any() == false && classDef != null) {
                string designatorName = classDef.SubClassDesignator != null ? classDef.SubClassDesignator.Name : Strings.Subclass;
                _designatorField = new ConnectionItemViewModel(designatorName, dataTableFields);
                FieldConnections.Add(_designatorField);
            }

            // Handlers are attached before the auto-match loop, so change notifications raised by
            // those preselections reach Field_PropertyChanged and fill the mapping straight away.
            foreach (ConnectionItemViewModel connection in FieldConnections) {
                connection.PropertyChanged += Field_PropertyChanged;
            }
            foreach (ConnectionItemViewModel conItem in FieldConnections) {
                // Each row picks the first field whose name equals its own, ignoring case in the
                // current culture; for example, a row named "Name" selects a column "NAME". With
                // no match the selection is set to null.
                conItem.SelectedField = conItem.Fields.FirstOrDefault(fld => String.Compare(conItem.Name, fld.Name, StringComparison.CurrentCultureIgnoreCase) == 0);
            }
        }

        private void Field_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Notifications for other properties and null selections are ignored, so the mapping
            // is only ever written with a selected field.
            if (e.PropertyName != ConnectionItemViewModel.SelectedFieldProperty || ((ConnectionItemViewModel)sender).SelectedField == null) {
                return;
            }

            if (sender == _idField) {
                _importFile.ObjectFileMapping.IdField = _idField.SelectedField.ValueName;
            }
            else if (sender == _nameField) {
                _importFile.ObjectFileMapping.NameField = _nameField.SelectedField.ValueName;
            }
            else if (sender == _relationField) {
                // Only a RelationField selection becomes a RelationSelection, always in the Parent
                // direction; any other selected field stores null.
                _importFile.ObjectFileMapping.RelationSelection = _relationField.SelectedField is RelationField relationField ? new RelationSelection(relationField.RelationRule, relationField.Name, RelationDirection.Parent) : null;
            }
            else if (sender == _relationObjectField) {
                _importFile.ObjectFileMapping.RelationObjectField = _relationObjectField.SelectedField.ValueName;
            }
            else if (sender == _designatorField) {
                _importFile.ObjectFileMapping.DesignatorField = _designatorField.SelectedField.ValueName;
            }
            else if (sender is AttributeConnectionItemViewModel attributeConnectionItemViewModel) {
                if (attributeConnectionItemViewModel.IsClassAttribute) {
                    // The whole class dictionary is rebuilt from every class attribute row rather
                    // than patched. A changed or emptied selection therefore leaves no old entry
                    // behind. Rows whose ValueName is null or whitespace are skipped, and each
                    // entry maps the attribute's MetaId to its row name and column name.
                    _importFile.ObjectFileMapping.ClassAttributeFieldMappings.Clear();
                    foreach (var classAttributeFieldMapping in FieldConnections
                        .Where(fc => fc.SelectedField != null && fc is AttributeConnectionItemViewModel a && !string.IsNullOrWhiteSpace(a.SelectedField.ValueName) && a.IsClassAttribute == true)
                        .OfType<AttributeConnectionItemViewModel>()) {
                        _importFile.ObjectFileMapping.ClassAttributeFieldMappings.Add(classAttributeFieldMapping.AttributeMember.AttributeDef.MetaId, new Tuple<string, string>(classAttributeFieldMapping.Name, classAttributeFieldMapping.SelectedField.ValueName));
                    }
                }
                else {
                    // Same rebuild as the class branch, applied to the subclass attribute rows
                    // only.
                    _importFile.ObjectFileMapping.SubClassAttributeFieldMappings.Clear();
                    foreach (var subClassAttributeMapping in FieldConnections.Where(fc => fc.SelectedField != null && fc is AttributeConnectionItemViewModel a && !string.IsNullOrWhiteSpace(a.SelectedField.ValueName) && a.IsClassAttribute == false)
                        .Select(s => s as AttributeConnectionItemViewModel)) {
                        _importFile.ObjectFileMapping.SubClassAttributeFieldMappings.Add(subClassAttributeMapping.AttributeMember.AttributeDef.MetaId, new Tuple<string, string>(subClassAttributeMapping.Name, subClassAttributeMapping.SelectedField.ValueName));
                    }
                }

            }

            UpdateIsCompleteStatus();
        }
        #endregion
    }
}
