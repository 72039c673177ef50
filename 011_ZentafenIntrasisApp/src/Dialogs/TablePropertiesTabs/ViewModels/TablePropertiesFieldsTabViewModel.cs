/*
 * Builds the tree of field descriptors that a table-properties tab shows for one GIS table, and
 * lets the user add, edit, delete or import the fields of editable external tables. The
 * constructor groups read-only descriptors into header nodes, choosing which nodes to add from the
 * table's id columns, layer and type. It then collects external and joined fields under a separate
 * Fields folder. The command handlers change the table first and then mirror the change in that
 * folder, so tree and table stay in step. `SelectedField` and `_fieldsParentItem` are the shared
 * state that decides which commands are enabled.
 */
using Zentafen.Imaging;
using Zentafen.Map;
using Zentafen.Project.Tables;
using Zentafen.Translations;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Menus;
using Zentafen.UIBase;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using MapWinGIS;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.Dialogs.ViewModels;

namespace Zentafen.IntrasisApp.Dialogs.TablePropertiesTabs.ViewModels
{
    public class TablePropertiesFieldsTabViewModel : BaseViewModel
    {
        #region Private fields
        /// <summary>
        /// May be null; every later use is guarded either by the constructor's null check or by
        /// command conditions that need a non-null `ExternalTable`.
        /// </summary>
        readonly GISTable _table;
        /// <summary>
        /// Header node holding the editable fields. It is null when the table is null, and it can
        /// exist without being in `FieldsTree` until fields are added to it.
        /// </summary>
        TreeItemViewModel _fieldsParentItem;
        TreeItemViewModel _selectedField;
        #endregion

        public TablePropertiesFieldsTabViewModel(GISTable table)
        {
            _table = table;

            // With a null table this stays null, and the whole tree-building block below is
            // skipped, leaving `FieldsTree` empty.
            TableFieldProperties = _table?.TableFieldProperties;

            // CanExecute is true only when the table is an `ExternalTable` marked editable; any
            // other `GISTable` keeps all three field commands disabled.
            NewFieldCommand = new RelayCommand(NewField, (_) => ExternalTable?.IsEditable == true);
            // The `Contains` test accepts only direct children of the Fields folder. Header nodes
            // and the read-only descriptor items elsewhere in the tree therefore never enable Edit
            // or Delete.
            EditFieldCommand = new RelayCommand(EditField, (_) => ExternalTable?.IsEditable == true && SelectedField != null && (_fieldsParentItem?.Items?.Contains(SelectedField) ?? false));
            DeleteFieldCommand = new RelayCommand(DeleteField, (_) => ExternalTable?.IsEditable == true && SelectedField != null && (_fieldsParentItem?.Items?.Contains(SelectedField) ?? false));
            // Enablement is recomputed on every CanExecute query, so it reflects the current
            // external field names each time.
            IntrasisImportFieldsCommand = new RelayCommand(IntrasisImportFieldsAction, (_) => (IntrasisImportFieldsEnabled));

            // Make sure nonparented items exist first in collection
            FieldsTree = new ObservableCollection<TreeItemViewModel>();

            if (table != null)
            {
                #region Parentless - GeoInfo
                // Create non parented items
                var geoInfoNode = new TreeItemViewModel(Strings.GeoInformation, ContextMenuBuilder);
                // The geo-info node is built before the branches because, depending on the table,
                // it is added at different positions in the tree or not at all.
                geoInfoNode.Items.Add(new TreeItemViewModel(TableFieldProperties.NCoordinate, false));
                geoInfoNode.Items.Add(new TreeItemViewModel(TableFieldProperties.ECoordinate, false));
                geoInfoNode.Items.Add(new TreeItemViewModel(TableFieldProperties.MaxHeight, false));
                geoInfoNode.Items.Add(new TreeItemViewModel(TableFieldProperties.MinHeight, false));
                geoInfoNode.Items.Add(new TreeItemViewModel(TableFieldProperties.Area, false));
                geoInfoNode.Items.Add(new TreeItemViewModel(TableFieldProperties.LengthPerimeter, false));
                // The derived-from descriptor is listed only for tables with the id column, the
                // same condition that adds the Root, Class and Events nodes below.
                if (table.HasZentafenIdColumn)
                    geoInfoNode.Items.Add(new TreeItemViewModel(TableFieldProperties.GeoInfoDerivedFrom, false));
                #endregion

                #region Parentless - Root, Class & SubClass
                // The order of the `Add` calls fixes the display order: Root, Class, Subclass,
                // Statistics, geo info, Intrasis geo info, Events, and then the Fields folder
                // added later.
                if (table.HasZentafenIdColumn)
                {
                    var rootNode = new TreeItemViewModel(Strings.Root, ContextMenuBuilder);
                    // The Id descriptor is left out when the table carries an external Intrasis id
                    // column.
                    if (!table.HasExternalIntrasisIdColumn)
                        rootNode.Items.Add(new TreeItemViewModel(TableFieldProperties.Id, false));
                    rootNode.Items.Add(new TreeItemViewModel(TableFieldProperties.Name, false));
                    rootNode.Items.Add(new TreeItemViewModel(TableFieldProperties.Class, false));
                    rootNode.Items.Add(new TreeItemViewModel(TableFieldProperties.SubClass, false));
                    FieldsTree.Add(rootNode);

                    var classNode = new TreeItemViewModel(Strings.Class, ContextMenuBuilder);
                    var subclassNode = new TreeItemViewModel(Strings.Subclass, ContextMenuBuilder);
                    // The populate helpers fill the node they are given and return that same
                    // instance, so the reassignment keeps the same object.
                    classNode = PopulateClassAttributesNode(TableFieldProperties, classNode);
                    subclassNode = PopulateSubclassAttributesNode(TableFieldProperties, subclassNode);
                    FieldsTree.Add(classNode);
                    FieldsTree.Add(subclassNode);

                    // Create non parented items (Statistics)
                    var statistics = new TreeItemViewModel(Strings.Statistics, ContextMenuBuilder);
                    statistics.Items.Add(new TreeItemViewModel(TableFieldProperties.CountOfGeoObjects, false));
                    statistics.Items.Add(new TreeItemViewModel(TableFieldProperties.HasBinaryAttribute, false));
                    statistics.Items.Add(new TreeItemViewModel(TableFieldProperties.HasText, false));
                    // Parent and child relation counts are appended after the three fixed
                    // statistics items.
                    statistics = PopulateStatisticsNode(TableFieldProperties, statistics);
                    FieldsTree.Add(statistics);

                    FieldsTree.Add(geoInfoNode);
                    // The Intrasis geo-information group appears only for layer tables and scene
                    // tables.
                    if (table is ZentafenGISLayerTable || table is Zentafen.Project.Scene.SceneTable)
                    {
                        var igeoInfoNode = new TreeItemViewModel(Strings.IntrasisGeoInformation, ContextMenuBuilder);
                        igeoInfoNode.Items.Add(new TreeItemViewModel(TableFieldProperties.GeoObjectId, false));
                        igeoInfoNode.Items.Add(new TreeItemViewModel(TableFieldProperties.GeoObjectName, false));
                        igeoInfoNode.Items.Add(new TreeItemViewModel(TableFieldProperties.GeoObjectTypeName, false));
                        igeoInfoNode.Items.Add(new TreeItemViewModel(TableFieldProperties.SymbolName, false));
                        igeoInfoNode.Items.Add(new TreeItemViewModel(TableFieldProperties.SymbolId, false));
                        igeoInfoNode.Items.Add(new TreeItemViewModel(TableFieldProperties.GeoObjectOrigin, false));
                        igeoInfoNode.Items.Add(new TreeItemViewModel(TableFieldProperties.GeoObjectCreated, false));
                        igeoInfoNode.Items.Add(new TreeItemViewModel(TableFieldProperties.GeoObjectCreatedBy, false));
                        FieldsTree.Add(igeoInfoNode);
                    }

                    var eventNode = new TreeItemViewModel(Strings.Events, ContextMenuBuilder);
                    eventNode.Items.Add(new TreeItemViewModel(TableFieldProperties.Created, false));
                    eventNode.Items.Add(new TreeItemViewModel(TableFieldProperties.Creator, false));
                    eventNode.Items.Add(new TreeItemViewModel(TableFieldProperties.Origin, false));
                    eventNode.Items.Add(new TreeItemViewModel(TableFieldProperties.LastEdited, false));
                    eventNode.Items.Add(new TreeItemViewModel(TableFieldProperties.LastEditedBy, false));
                    FieldsTree.Add(eventNode);
                }
                else if (table.HasLayer)
                {
                    // Without the id column, geo info is shown here only when the table has a
                    // layer. The shapefile branch below may still add it.
                    FieldsTree.Add(geoInfoNode);
                }
                #endregion

                #region Fields
                // Create the field node, add table's external fields, then add it to the collection of fields
                _fieldsParentItem = new TreeItemViewModel(Strings.Fields, ContextMenuBuilder);
                // External fields are added first, then joined fields, so joined fields always
                // follow external ones inside the folder.
                if (TableFieldProperties.ExternalFields != null && TableFieldProperties.ExternalFields.Any())
                {
                    foreach (var field in TableFieldProperties.ExternalFields)
                    {
                        _fieldsParentItem.Items.Add(new TreeItemViewModel(field, true));
                    }
                }
                if (TableFieldProperties.JoinedFields != null && TableFieldProperties.JoinedFields.Any())
                {
                    foreach (var joinedField in TableFieldProperties.JoinedFields)
                    {
                        _fieldsParentItem.Items.Add(new TreeItemViewModel(joinedField, false));
                    }
                }

                // When the table has neither external nor joined fields, the folder stays out of
                // the tree. NewField and the import add it once they add fields.
                if (_fieldsParentItem.Items.Any()) // Don't show an empty fields folder
                {
                    FieldsTree.Add(_fieldsParentItem);
                }
                #endregion

                // Adjust viewer when table is a shapefile
                if (table.Type == TableType.Shapefile)
                {
                    // This guard prevents a second copy of the node. For example, a shapefile with
                    // a layer but no id column already got it in the branch above. A shapefile
                    // with neither gets it appended after the Fields folder.
                    if (!FieldsTree.Contains(geoInfoNode))
                        FieldsTree.Add(geoInfoNode);

                    // This is the only place the getter-only property becomes true, so the buttons
                    // show for shapefile tables alone.
                    ButtonsVisible = true;
                }

                // Always expand first node
                if (FieldsTree.Any())
                    FieldsTree[0].IsExpanded = true;
            }
        }

        #region Private fields

        /// <summary>
        /// Null whenever the table is not an `ExternalTable`; the commands rely on this to stay
        /// disabled.
        /// </summary>
        ExternalTable ExternalTable => _table as ExternalTable;

        #endregion

        #region Public properties

        /// <summary>
        /// Root collection bound to the tree. It is empty when the constructor received a null
        /// table.
        /// </summary>
        public ObservableCollection<TreeItemViewModel> FieldsTree { get; set; }
        public TreeItemViewModel SelectedField 
        { 
            get { return _selectedField; } 
            set 
            {
                _selectedField = value;
                // Forcing WPF to re-query CanExecute makes Edit, Delete and the context-menu
                // commands follow the new selection at once.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public bool IntrasisImportFieldsEnabled
        {
            get
            {
                var eTable = ExternalTable;
                // Import is offered only for editable external shapefiles.
                if (eTable == null || !eTable.IsEditable || !eTable.IsShapefile)
                    return false;

                // Return false if all fields exist.
                var allExpectedFields = new List<string> { "Id", "GeoCode", "ObjectCode", "Z", "ObjectRef" };
                var extFieldNames = ExternalTable.TableFieldProperties.ExternalFields.Select(fld => fld.Name).ToList();
                // Returns true when at least one expected name is missing. With fields Id,
                // GeoCode, ObjectCode and Z, the name ObjectRef is absent, so this yields true;
                // with all five present it yields false. Names are compared with case-sensitive
                // string equality.
                return allExpectedFields.Any(name => !extFieldNames.Contains(name));
            }
        }

        /// <summary>
        /// Null when the table is null; otherwise the table's own properties object, which the
        /// handlers read after changing the table.
        /// </summary>
        internal TableFieldProperties TableFieldProperties { get; }
        #endregion

        #region Commands

        public ICommand NewFieldCommand { get; }
        public ICommand EditFieldCommand { get; }
        public ICommand DeleteFieldCommand { get; }
        public ICommand IntrasisImportFieldsCommand { get; }

        #endregion

        #region Method
        /// <summary>
        /// Assigned only in the constructor, for shapefile tables.
        /// </summary>
        public bool ButtonsVisible { get; }
        public void NewField(object p)
        {
            // Passing null opens the dialog with no existing field; the entered field is then read
            // from `fpdvm.Field`.
            var fpdvm = new FieldPropertiesDialogViewModel(null);
            // `ShowDialog` returns a nullable bool; both null and false count as cancel, and
            // nothing is changed.
            if (!(DialogService.Instance.ShowDialog<FieldPropertiesDialog>(this, fpdvm) ?? false))
                return;

            // New Name must not already exist
            var existingField = TableFieldProperties.ExternalFields.FirstOrDefault(ff => ff.Name == fpdvm.Field.Name);
            if (existingField != null)
            {
                DialogService.Instance.ShowMessageBox(this, Strings.AFieldWithTheSpecifiedNameAlreadyExist, Strings.NewField, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                return;
            }

            if (TableFieldProperties.ExternalFields.Count(ff => ff.Alias == fpdvm.Field.Alias) > 1)
            {
                DialogService.Instance.ShowMessageBox(this, Strings.AFieldWithTheSpecifiedAliasAlreadyExist, Strings.NewField, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                return;
            }

            // Add to table
            ((ExternalTable)_table).AddField(fpdvm.Field);

            // Add to list
            _fieldsParentItem.Items.Add(new TreeItemViewModel(fpdvm.Field, false));
            if (!FieldsTree.Contains(_fieldsParentItem))
                FieldsTree.Add(_fieldsParentItem);
        }
        public void EditField(object p)
        {
            // The dialog edits this field object. The name is captured first so `UpdateField` can
            // find the column by its old name after a rename.
            var field = (TableField)_selectedField.SourceTableField;
            var originalFieldName = field.Name;

            var fpdvm = new FieldPropertiesDialogViewModel(field);
            if (!(DialogService.Instance.ShowDialog<FieldPropertiesDialog>(this, fpdvm) ?? false))
            {
                // Each exit path calls `Reset`: with true when the edit is abandoned or rejected,
                // and with false once the table has been updated.
                field.Reset(true);
                return;
            }

            // New Name must not already exist
            if (TableFieldProperties.ExternalFields.Count(ff => ff.Name == fpdvm.Field.Name) > 1)
            {
                DialogService.Instance.ShowMessageBox(this, Strings.AFieldWithTheSpecifiedNameAlreadyExist, Strings.EditField, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                field.Reset(true);
                return;
            }

            // New Alias must not already exist
            if (TableFieldProperties.ExternalFields.Count(ff => ff.Alias == fpdvm.Field.Alias) > 1)
            {
                DialogService.Instance.ShowMessageBox(this, Strings.AFieldWithTheSpecifiedAliasAlreadyExist, Strings.EditField, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                field.Reset(true);
                return;
            }

            // Update on table
            ((ExternalTable)_table).UpdateField(fpdvm.Field, originalFieldName);

            // Refresh items on list
            _selectedField.UpdateFromSource();

            // Updates complete
            field.Reset(false);
        }
        public void DeleteField(object p)
        {
            // Any answer other than Yes, including closing the box, aborts without touching the
            // table.
            var msg = string.Format(Strings.AreYouSureDeleteField_0_AndAllContent, _selectedField.Name);
            if (DialogService.Instance.ShowMessageBox(this, msg, Strings.DeleteField, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) != System.Windows.MessageBoxResult.Yes)
                return;

            // The table is changed first; the tree item is removed only afterwards.
            TableField field = _selectedField.SourceTableField as TableField;
            ((ExternalTable)_table).DeleteField(field);

            // Remove from list
            var item = _fieldsParentItem.Items.First(i => i.SourceTableField == _selectedField.SourceTableField);
            _fieldsParentItem.Items.Remove(item);
        }
        public void IntrasisImportFieldsAction(object p)
        {
            // Guards direct calls; through the command, CanExecute already needs an editable
            // external shapefile.
            if (ExternalTable == null)
                return;

            // Delete existing fields and add file fields
            ExternalTable.AddImportFileFields();

            if (TableFieldProperties.ExternalFields == null || !TableFieldProperties.ExternalFields.Any())
                return; // Something went wrong, existing fields were deleted and no file fields were read

            // Update the fieldsfolder - recreate all fields for now.
            _fieldsParentItem.Items.Clear();

            // Read fields into fields node
            foreach (var field in TableFieldProperties.ExternalFields)
            {
                // Imported fields are added with the same flag the constructor gives external
                // fields.
                _fieldsParentItem.Items.Add(new TreeItemViewModel(field, true));
            }
            // The folder is added if the table had no fields when the tab was built.
            if (!FieldsTree.Contains(_fieldsParentItem))
                FieldsTree.Add(_fieldsParentItem);
        }
        /// <summary>
        /// Passed to every header node as its menu source. Leaf items and null get no menu. Both
        /// menu actions work on the children of `SelectedField`, not on the `treeItem` argument.
        /// </summary>
        private List<MenuItem> ContextMenuBuilder(TreeItemViewModel treeItem)
        {
            if (treeItem == null || !treeItem.IsHeader)
                return null;

            var menuItems = new List<MenuItem>();

            // SelectAll
            menuItems.Add(new MenuItemCommand(Strings.SelectAll, ImageCacheMgr.GetImage("SelectAll"),
                new RelayCommand(SelectAllAction, it => SelectedField?.Items?.Any(it=> !it.IsChecked) == true)));

            // UnselectAll
            menuItems.Add(new MenuItemCommand(Strings.UnselectAll, ImageCacheMgr.GetImage("UnselectAll"),
                new RelayCommand(UnselectAllAction, it => SelectedField?.Items?.Any(it => it.IsChecked) == true)));

            if (menuItems.Count == 0)
                return null;

            return menuItems;
        }
        private void SelectAllAction(object param)
        {
            if (SelectedField == null)
                return;

            // Only direct children of the selected node are checked; deeper levels are untouched.
            foreach (var item in SelectedField.Items)
            {
                item.IsChecked = true;
            }
        }
        private void UnselectAllAction(object param)
        {
            if (SelectedField == null)
                return;

            foreach (var item in SelectedField.Items)
            {
                item.IsChecked = false;
            }
        }
        /// <summary>
        /// Adds one item per class-attribute field in dictionary enumeration order, ignoring the
        /// integer keys. A null dictionary raises `NullReferenceException`, which is swallowed, so
        /// the node comes back empty.
        /// </summary>
        private TreeItemViewModel PopulateClassAttributesNode(TableFieldProperties tableFieldProps, TreeItemViewModel classAttributesNode)
        {
            try
            {
                foreach (KeyValuePair<int, TableField> classAtt in tableFieldProps.ClassAttributes)
                {
                    var classTextNode = new TreeItemViewModel(classAtt.Value, false);
                    classAttributesNode.Items.Add(classTextNode);
                }
            }
            catch (System.NullReferenceException) { }

            return classAttributesNode;
        }
        /// <summary>
        /// Works like the class version, over subclass attributes; a null dictionary leaves the
        /// node empty.
        /// </summary>
        private TreeItemViewModel PopulateSubclassAttributesNode(TableFieldProperties tableFieldProps, TreeItemViewModel subclassAttributesNode)
        {
            try
            {
                foreach (KeyValuePair<int, TableField> sublcassAtt in tableFieldProps.SubClassAttributes)
                {
                    var classTextNode = new TreeItemViewModel(sublcassAtt.Value, false);
                    subclassAttributesNode.Items.Add(classTextNode);
                }
            }
            catch (System.NullReferenceException) { /* No sub class attributes yet*/ }

            return subclassAttributesNode;
        }
        /// <summary>
        /// Appends parent-relation counts, then child-relation counts, inside one try block. A null
        /// parent dictionary therefore skips both loops, while a null child dictionary keeps the
        /// parent items already added.
        /// </summary>
        private TreeItemViewModel PopulateStatisticsNode(TableFieldProperties tableFieldProps, TreeItemViewModel statistics)
        {
            try
            {
                foreach (KeyValuePair<int, TableField> attribute in tableFieldProps.CountOfParentRel)
                {
                    var attributetNode = new TreeItemViewModel(attribute.Value, false);
                    statistics.Items.Add(attributetNode);
                }
                foreach (KeyValuePair<int, TableField> attribute in tableFieldProps.CountOfChildRel)
                {
                    var attributetNode = new TreeItemViewModel(attribute.Value, false);
                    statistics.Items.Add(attributetNode);
                }

            }
            catch (System.NullReferenceException) { }

            return statistics;

        }

        #endregion
    }
}
