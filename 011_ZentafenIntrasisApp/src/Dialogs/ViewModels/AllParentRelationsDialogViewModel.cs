/*
 * Lets the user build a chain of parent classes above the classes of a GIS table's rows, pick
 * which fields of each parent to show, and write the result back to the table's field properties.
 * The parent tree always has a single root: adding a parent makes it the new root, with the old
 * root as its only child, and the "Initial table objects" node stays at the bottom. Field trees
 * are built per parent node only when first needed, then cached by node Id, and the checked count
 * across that cache drives SelectionInfo and enables OK. The chosen relation type filters both the
 * Relations list and the candidate parent classes. Init replays any saved parent relations, and
 * OnOkCommand walks the chain upward to rebuild them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.Dialogs.TablePropertiesTabs.ViewModels;
using Zentafen.IntrasisApp.GraphWindow.ViewModels;
using Zentafen.Project.Tables;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Menus;
using Strings = Zentafen.Translations.Strings;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    // The field tree of the table properties, not the identify tree of this namespace.
    using FieldTreeItemViewModel = Zentafen.IntrasisApp.Dialogs.TablePropertiesTabs.ViewModels.TreeItemViewModel;
    /// <summary>
    /// View model behind the dialog for editing a table's parent relations; every path ends by
    /// setting DialogResult from OkCommand or CancelCommand.
    /// </summary>
    public class AllParentRelationsDialogViewModel : BaseDialogViewModel
    {
        private readonly IDbSession _dbSession;
        private readonly GISTable _gisTable;
        /// <summary>
        /// Cache of built field trees keyed by parent node Id. Every tree in it is summed when
        /// counting checked fields, and the entries of removed nodes are deleted in DeleteAction.
        /// </summary>
        private readonly SortedList<string, ObservableCollection<FieldTreeItemViewModel>>
            _slClassFieldsTree;
        [SuppressMessage("Style", "IDE0032:Use auto property", Justification = "<Pending>")]
        private List<RelationClassDefViewModel>? _parentClasses;
        [SuppressMessage("Style", "IDE0032:Use auto property", Justification = "<Pending>")]
        private ObservableCollection<ParentItemViewModel>? _parentTreeItems;
        [SuppressMessage("Style", "IDE0032:Use auto property", Justification = "<Pending>")]
        private RelationClassDefViewModel? _selectedParentClass;
        /// <summary>
        /// Classes whose parents are offered in ParentClasses: either the distinct classes of the
        /// table rows or the class of the current root parent node.
        /// </summary>
        private List<IClassDef>? _currentClassDefs;
        /// <summary>
        /// Bottom node of the chain, created once in Init and reused after a reset; selecting it
        /// shows an empty field tree.
        /// </summary>
        private ParentItemViewModel? _initialTableObjectsNode;
        [SuppressMessage("Style", "IDE0032:Use auto property", Justification = "<Pending>")]
        private ParentItemViewModel? _selectedParentTreeItem;
        [SuppressMessage("Style", "IDE0032:Use auto property", Justification = "<Pending>")]
        private ObservableCollection<FieldTreeItemViewModel>? _fieldsTree;
        [SuppressMessage("Style", "IDE0032:Use auto property", Justification = "<Pending>")]
        private bool _okButtonEnabled;
        [SuppressMessage("Style", "IDE0032:Use auto property", Justification = "<Pending>")]
        private string? _selectionInfo;
        [SuppressMessage("Style", "IDE0032:Use auto property", Justification = "<Pending>")]
        private string? _validationError;
        [SuppressMessage("Style", "IDE0032:Use auto property", Justification = "<Pending>")]
        private RelationViewModel _selectedRelationType;
        /// <summary>
        /// Pseudo entry with Id -1 standing for every relation type. Once a real type is chosen it
        /// is removed from RelationTypes.
        /// </summary>
        private readonly RelationViewModel _allRelationTypesViewModel;
        [SuppressMessage("Style", "IDE0032:Use auto property", Justification = "<Pending>")]
        private bool _enableRelationSelection;
        [SuppressMessage("Style", "IDE0032:Use auto property", Justification = "<Pending>")]
        private double _splitterWidth;

        public AllParentRelationsDialogViewModel(IDbSession dbSession, GISTable gisTable)
        {
            _dbSession = dbSession;
            _gisTable = gisTable;
            // Default width of the left pane, in pixels.
            _splitterWidth = 380;

            ParentTreeItems = new ObservableCollection<ParentItemViewModel>();
            _slClassFieldsTree = new SortedList<string, ObservableCollection<FieldTreeItemViewModel>>();
            FieldsTree = new ObservableCollection<FieldTreeItemViewModel>();
            RelationTypes = new ObservableCollection<RelationViewModel>();
            Relations = new ObservableCollection<RelationViewModel>();
            _enableRelationSelection = true;

            var relationTypeDefs = _dbSession.DbFacade
                .ListEntitiesOfIType<IRelationTypeDef>().OrderBy(x =>
                    x.Label).ToList();
            // The all-types entry is added first, so it heads the list ahead of the real types,
            // which are sorted by label.
            _allRelationTypesViewModel =
                new RelationViewModel(Strings.AllRelationTypes_bracketed, -1);
            RelationTypes.Add(_allRelationTypesViewModel);
            foreach (IRelationTypeDef item in relationTypeDefs)
            {
                RelationTypes.Add(new RelationViewModel(item.Label, item.MetaId));
            }

            // Goes through the setter, which fills Relations with every relation def and sets
            // ValidationError because the Id is not positive.
            SelectedRelationType = _allRelationTypesViewModel;

            // Only parent class nodes can be removed; the base node cannot.
            RemoveParentClassCommand = new RelayCommand(
                DeleteAction,
                _ => SelectedParentTreeItem?.NodeType == ParentItemNodeType.ParentClass);
            AddParentClassCommand = new RelayCommand(
                OnAddParentClassAction,
                _ => SelectedParentClass != null);
            // Enabled only once at least one parent has been added, that is, when the root is a
            // parent class node.
            ResetAllParentsCommand = new RelayCommand(
                ResetAllParentsAction,
                _ => ParentTreeItems!.Any() && ParentTreeItems!.FirstOrDefault()?.NodeType == ParentItemNodeType.ParentClass);
            // OkButtonEnabled is switched on by TreeItemVM_PropertyChanged, so OK stays disabled
            // until a field changes or a recount is forced.
            OkCommand = new RelayCommand(OnOkCommand, _ => OkButtonEnabled);
            CancelCommand = new RelayCommand(OnCancelCommand);

            // Must run after RelationTypes is filled, because Init looks up the saved relation
            // type in that list.
            Init();
        }

        #region Properties

        /// <summary>
        /// Property names passed to OnPropertyChanged, exposed so other code can match change
        /// notifications.
        /// </summary>
        public static string GridSplitterWidthProperty => nameof(GridSplitterWidth);

        public static string ParentClassesProperty => nameof(ParentClasses);

        public static string SelectedParentClassProperty => nameof(SelectedParentClass);

        public static string ParentTreeItemsProperty => nameof(ParentTreeItems);

        public static string SelectedParentTreeItemProperty => nameof(SelectedParentTreeItem);

        public static string FieldsTreeProperty => nameof(FieldsTree);

        public static string OkButtonEnabledProperty => nameof(OkButtonEnabled);

        public static string SelectionInfoProperty => nameof(SelectionInfo);

        public static string SelectedRelationTypeProperty => nameof(SelectedRelationType);

        public static string RelationsProperty => nameof(Relations);

        public static string SelectedRelationProperty => "SelectedRelation";

        public static string EnableRelationSelectionProperty => nameof(EnableRelationSelection);

        public static string IsValidProperty => nameof(IsValid);

        public static string ValidationErrorProperty => nameof(ValidationError);

        /// <summary>
        /// Stores only the pixel value of the length; its unit type is dropped and always read back
        /// as Pixel.
        /// </summary>
        public GridLength GridSplitterWidth
        {
            get => new(_splitterWidth, GridUnitType.Pixel);
            set
            {
                _splitterWidth = value.Value;
                OnPropertyChanged(GridSplitterWidthProperty);
            }
        }

        public List<RelationClassDefViewModel>? ParentClasses
        {
            get => _parentClasses;
            set
            {
                _parentClasses = value;
                OnPropertyChanged(ParentClassesProperty);
            }
        }

        /// <summary>
        /// Changing the candidate class clears the tree selection, which in turn empties the field
        /// tree.
        /// </summary>
        public RelationClassDefViewModel? SelectedParentClass
        {
            get => _selectedParentClass;
            set
            {
                _selectedParentClass = value;
                OnPropertyChanged(SelectedParentClassProperty);
                SelectedParentTreeItem = null;
            }
        }

        public ObservableCollection<ParentItemViewModel>? ParentTreeItems
        {
            get => _parentTreeItems;
            set
            {
                _parentTreeItems = value;
                OnPropertyChanged(ParentTreeItemsProperty);
            }
        }

        /// <summary>
        /// Keeps the node's IsSelected flag in step with this property, moves the relation type
        /// combo to the node's type, and shows the node's field tree.
        /// </summary>
        public ParentItemViewModel? SelectedParentTreeItem
        {
            get => _selectedParentTreeItem;
            set
            {
                if (_selectedParentTreeItem == value)
                {
                    return;
                }

                // The old node is cleared only when the selection is cleared; when switching
                // nodes, ParentItemViewModel_PropertyChanged has already deselected it.
                if (_selectedParentTreeItem != null && value == null)
                {
                    _selectedParentTreeItem.IsSelected = false;
                }

                _selectedParentTreeItem = value;
                OnPropertyChanged(SelectedParentTreeItemProperty);

                if (_selectedParentTreeItem != null)
                {
                    _selectedParentTreeItem.IsSelected = true;
                }

                // A node with a relation type drives the combo, which reloads Relations through
                // the SelectedRelationType setter.
                if (_selectedParentTreeItem?.RelationTypeDef != null)
                {
                    SelectedRelationType = RelationTypes.First(r => r.Id == _selectedParentTreeItem
                        .RelationTypeDef.MetaId);
                }

                UpdateFieldsTree();
            }
        }

        public ObservableCollection<FieldTreeItemViewModel>? FieldsTree
        {
            get => _fieldsTree;
            set
            {
                _fieldsTree = value;
                OnPropertyChanged(FieldsTreeProperty);
            }
        }

        public bool OkButtonEnabled
        {
            get => _okButtonEnabled;
            set
            {
                _okButtonEnabled = value;
                OnPropertyChanged(OkButtonEnabledProperty);
            }
        }

        public string? SelectionInfo
        {
            get => _selectionInfo;
            set
            {
                _selectionInfo = value;
                OnPropertyChanged(SelectionInfoProperty);
            }
        }

        public bool HasRelations => Relations.Any();

        public ObservableCollection<RelationViewModel> RelationTypes { get; }

        public ObservableCollection<RelationViewModel> Relations { get; }

        /// <summary>
        /// Reloads Relations for the chosen type, passes the type to a selected parent node, and
        /// updates the validation message.
        /// </summary>
        public RelationViewModel SelectedRelationType
        {
            get => _selectedRelationType;
            set
            {
                if (_selectedRelationType == value)
                {
                    return;
                }

                _selectedRelationType = value;
                OnPropertyChanged(SelectedRelationTypeProperty);

                List<IRelationDef> lstRelationDefs;
                IRelationTypeDef? relationType = null;
                // Id -1 is the all-types entry. A real type lists its relation defs sorted by
                // definition name, while all types lists every relation def unsorted.
                if (SelectedRelationType.Id != -1)
                {
                    relationType = _dbSession.DbFacade
                        .Get<IRelationTypeDef>(SelectedRelationType.Id);
                    lstRelationDefs = relationType.RelationDefs.OrderBy(x => x.Definition.Name)
                        .ToList();
                }
                else
                {
                    lstRelationDefs = _dbSession.DbFacade.ListEntitiesOfIType<IRelationDef>()
                        .ToList();
                }

                Relations.Clear();
                foreach (IRelationDef item in lstRelationDefs)
                {
                    Relations.Add(new RelationViewModel(item.Definition.Name, item.MetaId));
                }

                // For the all-types entry, relationType stays null, so the node is given a null
                // type.
                if (SelectedParentTreeItem?.NodeType == ParentItemNodeType.ParentClass)
                {
                    SelectedParentTreeItem.UpdateRelationType(relationType);
                }

                // Picking the all-types entry (Id -1) sets the error. Picking a type with a
                // positive Id clears it and drops the all-types entry from the list, so it can no
                // longer be chosen there.
                if (SelectedRelationType == null || SelectedRelationType.Id <= 0)
                {
                    ValidationError =
                        Strings.NeedToSelectRelationTypeBeforeAddingParentClass;
                }
                else
                {
                    ValidationError = null;
                    RelationTypes.Remove(_allRelationTypesViewModel);
                }
            }
        }

        public bool EnableRelationSelection
        {
            get => _enableRelationSelection;
            set
            {
                if (_enableRelationSelection == value)
                {
                    return;
                }

                _enableRelationSelection = value;
                OnPropertyChanged(EnableRelationSelectionProperty);
            }
        }

        /// <summary>
        /// Derived from ValidationError, whose setter raises notifications for both properties.
        /// </summary>
        public bool IsValid => string.IsNullOrEmpty(_validationError);

        public string? ValidationError
        {
            get => _validationError;
            set
            {
                // Ordinal comparison treats two nulls as equal, so re-setting the same message
                // raises no notifications.
                if (string.CompareOrdinal(_validationError, value) == 0)
                {
                    return;
                }

                _validationError = value;
                OnPropertyChanged(IsValidProperty);
                OnPropertyChanged(ValidationErrorProperty);
            }
        }

        #endregion

        #region Commands

        public ICommand RemoveParentClassCommand { get; }

        public ICommand AddParentClassCommand { get; }

        public ICommand ResetAllParentsCommand { get; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Always resets the tree first, so no selection or the base node leaves the pane empty.
        /// </summary>
        private void UpdateFieldsTree()
        {
            FieldsTree = new ObservableCollection<FieldTreeItemViewModel>();
            if (SelectedParentTreeItem == null || SelectedParentTreeItem == _initialTableObjectsNode)
            {
                return;
            }

            // Reusing the cached tree keeps its check states and avoids subscribing handlers to
            // the same nodes twice.
            if (!_slClassFieldsTree.TryGetValue(SelectedParentTreeItem.Id, out ObservableCollection<FieldTreeItemViewModel>? treeNodes))
            {
                treeNodes = BuildFieldTree(SelectedParentTreeItem);
                _slClassFieldsTree.Add(SelectedParentTreeItem.Id, treeNodes);
            }

            FieldsTree = treeNodes;
        }

        /// <summary>
        /// Returns either an empty collection or a one-element collection whose element is the
        /// parent's root field node.
        /// </summary>
        private ObservableCollection<FieldTreeItemViewModel> BuildFieldTree(ParentItemViewModel parentItemViewModel)
        {
            var treeItemVMs = new ObservableCollection<FieldTreeItemViewModel>();
            FieldTreeItemViewModel rootNode =
                PopulateRelationLinkNode(parentItemViewModel, _gisTable.TableFieldProperties);
            rootNode.IsExpanded = true;

            // A root with no child fields is not shown; the caller still caches the empty
            // collection under the node Id.
            if (!(rootNode.Items?.Any() == true))
            {
                return treeItemVMs;
            }

            // Only the direct children are watched; the fields built by PopulateRelationLinkNode
            // all sit one level under the root.
            foreach (FieldTreeItemViewModel childItem in rootNode.Items!)
            {
                childItem.PropertyChanged += TreeItemVM_PropertyChanged!;
            }

            treeItemVMs.Add(rootNode);
            return treeItemVMs;
        }

        /// <summary>
        /// Runs for any property change on a watched field and is also called directly with nulls
        /// after structural changes. It enables OK even when the count is zero.
        /// </summary>
        private void TreeItemVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Counts across every cached tree, so checks on parent nodes that are not currently
            // shown still count.
            int countChecked = _slClassFieldsTree.Values.Sum(CountChecked);

            OkButtonEnabled = true;
            SelectionInfo = string.Format(Strings._0_FieldsSelected, countChecked);
        }

        /// <summary>
        /// Depth-first count of nodes whose IsChecked is exactly true; null (indeterminate) is not
        /// counted. Example: an unchecked root with three children, two of them checked, gives 2.
        /// </summary>
        private static int CountChecked(IList<FieldTreeItemViewModel> fieldsTree)
        {
            var count = 0;
            foreach (FieldTreeItemViewModel fieldNode in fieldsTree)
            {
                if (fieldNode.IsChecked == true)
                {
                    count++;
                }

                count += CountChecked(fieldNode.Items);
            }

            return count;
        }

        /// <summary>
        /// Builds the root field node for a parent: three fixed fields (parent id, name and
        /// subclass), then one field per visible attribute that is not geometry or IdLabeled. Each
        /// field takes the saved name of a matching stored field when one exists, so stored check
        /// states can be restored.
        /// </summary>
        private static FieldTreeItemViewModel PopulateRelationLinkNode(ParentItemViewModel parentItem,
            TableFieldProperties tableFieldProps)
        {
            FieldTreeItemViewModel? rootNode = null;
            // A NullReferenceException anywhere inside ends the build early, and the node is
            // returned with whatever children it had by then.
            try
            {
                rootNode = new FieldTreeItemViewModel(parentItem.RelationRules.Count > 0 ? $"{parentItem.ClassDef.Name} ({parentItem.RelationRules.First().RelationDef.ChildText})" : parentItem.ClassDef.Name);

                int parentClassMetaId = parentItem.ClassDef.MetaId;
                // A node without a relation type uses 0 as the type part of its keys.
                int relationTypeMetaId = parentItem.RelationTypeDef?.MetaId ?? 0;

                ParentRelation? parentRelation =
                    tableFieldProps.ParentRelations.FirstOrDefault(pr => pr.Id == parentItem.Id);
                string key = TableFieldKeys.GetRelIdKey(relationTypeMetaId, parentClassMetaId);
                var relIdField = new TableField(Strings.ParentIdS, key, TableFieldDataType.DbInt);
                // Looks for a saved field whose name starts with the key and, if found, takes its
                // full name, so the exact-name match at the end finds it.
                TableField? f = parentRelation?.Fields.FirstOrDefault(f => f.Name.StartsWith(key));
                if (f != null)
                {
                    relIdField.Name = f.Name;
                }

                key = TableFieldKeys.GetRelNameKey(relationTypeMetaId, parentClassMetaId);
                var relNameField = new TableField(Strings.Name, key, TableFieldDataType.DbInt);
                f = parentRelation?.Fields.FirstOrDefault(f => f.Name.StartsWith(key));
                if (f != null)
                {
                    relNameField.Name = f.Name;
                }

                key = TableFieldKeys.GetRelSubclassKey(relationTypeMetaId, parentClassMetaId);
                var relSubClassField = new TableField(Strings.Subclass, key, TableFieldDataType.DbInt);
                f = parentRelation?.Fields.FirstOrDefault(f => f.Name.StartsWith(key));
                if (f != null)
                {
                    relSubClassField.Name = f.Name;
                }

                rootNode.Items!.Add(new FieldTreeItemViewModel(relIdField, false));
                rootNode.Items.Add(new FieldTreeItemViewModel(relNameField, false));
                rootNode.Items.Add(new FieldTreeItemViewModel(relSubClassField, false));

                // Only visible members are offered, and geometry and IdLabeled attributes are
                // excluded.
                List<IAttributeMember> visibleAttributeMembers = parentItem.ClassDef.ObjectDef.AttributeMembers.Where(am => am.IsVisible && am.AttributeDef.ZentafenDataType != ZentafenDataType.Geometry && am.AttributeDef.ZentafenDataType != ZentafenDataType.IdLabeled).ToList();
                foreach (IAttributeMember attributeMember in visibleAttributeMembers)
                {
                    int attributeMemberMetaId = attributeMember.AttributeDef.MetaId;
                    TableFieldDataType tableFieldDataType = attributeMember.AttributeDef.ZentafenDataType.FromIntrasisDataType();
                    // Attribute keys are built from the MetaId of the node's first relation rule,
                    // the parent class and the attribute, rather than from the relation type.
                    key = TableFieldKeys.GetRelClassAttributeKey(parentItem.RelationRules.First().MetaId,
                        parentItem.ClassDef.MetaId, attributeMemberMetaId);
                    var attrField = new TableField(attributeMember.AttributeDef.Label, key,
                        tableFieldDataType)
                    {
                        IsLongText = attributeMember.AttributeDef.ZentafenDataType == ZentafenDataType.Text
                    };
                    f = parentRelation?.Fields.FirstOrDefault(f => f.Name.StartsWith(key));
                    if (f != null)
                    {
                        attrField.Name = f.Name;
                    }

                    rootNode.Items.Add(new FieldTreeItemViewModel(attrField, false));
                }

                // With a saved relation, a field is checked only if a saved field with the same
                // name exists and is visible. Without one, every field keeps the unchecked state
                // it was built with.
                if (parentRelation != null)
                {
                    foreach (FieldTreeItemViewModel item in rootNode.Items)
                    {
                        TableField? field = parentRelation.Fields.FirstOrDefault(f =>
                            f.Name == item.SourceTableField.Name);
                        item.IsChecked = field != null && field.IsVisible;
                    }
                }
            }
            catch (NullReferenceException)
            {
            }

            return rootNode;
        }

        /// <summary>
        /// Walks from the base node up through Parent links and turns each parent node into a
        /// ParentRelation. Example: with the chain A → B → initial, it yields (B over the row
        /// class) and then (A over B), the second linked to the first through GuidParent.
        /// </summary>
        private void OnOkCommand(object param)
        {
            var parentRelations = new List<ParentRelation>();

            IClassDef initialClassDef = _initialTableObjectsNode.ClassDef;

            // The walk starts at the base node's parent, so the base node itself produces no
            // relation.
            ParentItemViewModel? objectNode = _initialTableObjectsNode.Parent;
            ParentRelation? childRelation = null;
            while (objectNode != null)
            {
                var parentRelation = new ParentRelation(objectNode.ClassDef,
                    initialClassDef, objectNode.RelationTypeDef);

                // A node whose fields were never shown has no cached tree and is saved with no
                // fields.
                if (_slClassFieldsTree.TryGetValue(objectNode.Id,
                    out ObservableCollection<FieldTreeItemViewModel>? treeItemViewModels))
                {
                    // Index 0 is the single root field node; only its checked direct children are
                    // copied.
                    foreach (FieldTreeItemViewModel fieldNodeItem in treeItemViewModels[0].Items.Where(vm =>
                        vm.IsChecked == true))
                    {
                        var field = (TableField)fieldNodeItem.SourceTableField.Clone();
                        // Each copied field is a clone, so editing its alias and type does not
                        // change the field in the tree.
                        field.Alias = field.Alias + " (Parent relation: " + objectNode.ClassDef.Name + ")";
                        field.DataType = TableFieldDataType.DbInt;
                        parentRelation.Fields.Add(field);
                    }
                }

                // GuidParent points to the relation just below, which is on the child side.
                if (childRelation != null)
                {
                    parentRelation.GuidParent = childRelation.Id;
                }

                parentRelations.Add(parentRelation);

                initialClassDef = objectNode.ClassDef;
                objectNode = objectNode.Parent;
                childRelation = parentRelation;
            }

            // The relation list is ordered nearest parent first, which is the same order Init
            // replays it in.
            _gisTable.TableFieldProperties.ParentRelations = parentRelations;
            _gisTable.Refresh();

            DialogResult = true;
        }

        /// <summary>
        /// Passed to each ParentItemViewModel to build its right-click menu: none for null, an
        /// empty list for the base class and other node types, and Delete for parent classes.
        /// </summary>
        private List<MenuItem>? ContextMenuBuilder(ParentItemViewModel? treeItem)
        {
            if (treeItem == null)
            {
                return null;
            }

            var menuItems = new List<MenuItem>();
            switch (treeItem.NodeType)
            {
                case ParentItemNodeType.BaseClass:
                    return new List<MenuItem>();
                case ParentItemNodeType.ParentClass:
                    menuItems.Add(new MenuItemCommand(Strings.Delete,
                        ImageCacheMgr.GetImage("Delete"),
                        new RelayCommand(DeleteAction, _ =>
                            SelectedParentTreeItem?.NodeType == ParentItemNodeType.ParentClass)));
                    break;
            }

            return menuItems;
        }

        /// <summary>
        /// Removes the selected parent node. When it is the root, its child becomes the root;
        /// otherwise it either collapses the node in place or drops it together with every node
        /// above it.
        /// </summary>
        private void DeleteAction(object param)
        {
            if (SelectedParentTreeItem == null)
            {
                return;
            }

            ParentItemViewModel oldViewModel = SelectedParentTreeItem;
            ParentItemViewModel child = SelectedParentTreeItem.Children.First();

            // When the root is deleted, its only relevant child takes over and is detached from
            // it.
            if (ParentTreeItems![0] == oldViewModel)
            {
                ParentTreeItems = new ObservableCollection<ParentItemViewModel> {child};
                _currentClassDefs = child.ClassDef == null
                    ? new List<IClassDef>()
                    : new List<IClassDef> {child.ClassDef};

                oldViewModel.Children.Clear();
                child.Parent = null;
            }
            else
            {
                // Parent classes reachable from the deleted node's class, filtered by the current
                // relation type.
                var relationClassDefViewModels = GetParentClasses(new List<IClassDef> { oldViewModel!.ClassDef! }).Select(rcd => rcd.ClassDef).ToArray();

                // If there is no node above, or the node above has a class in that set, the node
                // removes itself through CollapseRemoveNode. The method then returns without the
                // refresh steps below.
                if (oldViewModel.Parent == null || relationClassDefViewModels.Contains(oldViewModel.Parent.ClassDef))
                {
                    oldViewModel.CollapseRemoveNode();
                    return;
                }

                // Otherwise the child becomes the root, and the cached field trees of the deleted
                // node and each ancestor are discarded.
                ParentTreeItems = new ObservableCollection<ParentItemViewModel> {child};
                child.Parent = null;
                while (oldViewModel != null)
                {
                    if (_slClassFieldsTree.ContainsKey(oldViewModel.Id))
                    {
                        _slClassFieldsTree.Remove(oldViewModel.Id);
                    }

                    oldViewModel = oldViewModel.Parent;
                }
            }

            // Both branches then rebuild the candidates and the field pane from the new root.
            ParentItemViewModel newViewModel = ParentTreeItems.First();
            if (newViewModel.NodeType == ParentItemNodeType.ParentClass)
            {
                _currentClassDefs = new List<IClassDef> {newViewModel.ClassDef!};
                FieldsTree = _slClassFieldsTree[newViewModel.Id];
            }
            else
            {
                _currentClassDefs = _gisTable.Rows.UnwrappedItems
                    .Select(r => r.ZentafenObject?.Class!).Distinct().ToList();
                FieldsTree = new ObservableCollection<FieldTreeItemViewModel>();
            }

            // Recount after the structure change; this also enables OK.
            TreeItemVM_PropertyChanged(this, null);

            ParentClasses = GetParentClasses(_currentClassDefs);

            SelectedParentTreeItem = ParentTreeItems.FirstOrDefault();
            if (SelectedParentTreeItem?.NodeType == ParentItemNodeType.BaseClass)
            {
                SelectedParentTreeItem.Parent = null;
            }

            // When the base node is root again, the candidates are recomputed and the base node is
            // detached from any old parent.
            if (ParentTreeItems[0].Children.Count == 0)
            {
                ParentClasses = GetParentClasses(_currentClassDefs);
                if (_initialTableObjectsNode != null)
                {
                    _initialTableObjectsNode.Parent = null;
                }
            }
        }

        /// <summary>
        /// Returns the dialog to its starting state: no parents, no cached fields, and row classes
        /// as the base for candidates.
        /// </summary>
        private void ResetAllParentsAction(object param)
        {
            _slClassFieldsTree.Clear();

            SelectedParentTreeItem = null;
            ParentTreeItems = new ObservableCollection<ParentItemViewModel> { _initialTableObjectsNode };
            _currentClassDefs = _gisTable.Rows.UnwrappedItems
                .Select(r => r.ZentafenObject?.Class!).Distinct().ToList();
            FieldsTree = new ObservableCollection<FieldTreeItemViewModel>();

            // Recount gives "0 fields selected" and enables OK, so an empty set of parent
            // relations can be saved.
            TreeItemVM_PropertyChanged(this, null);

            // Computed before the relation type is reset below, so these candidates are still
            // filtered by the type chosen at this point.
            ParentClasses = GetParentClasses(_currentClassDefs);

            if (_initialTableObjectsNode != null)
            {
                _initialTableObjectsNode.Parent = null;
            }

            // Through the setter, so Relations and the validation message are refreshed as well.
            SelectedRelationType = _allRelationTypesViewModel;
            EnableRelationSelection = true;
        }

        private void OnCancelCommand(object param)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Adds the selected candidate class as the new root above the current chain.
        /// </summary>
        private void OnAddParentClassAction(object param)
        {
            // A real relation type is required, because the new node's keys and filtering depend
            // on it.
            if (SelectedRelationType == null || SelectedRelationType.Id <= 0)
            {
                DialogService.Instance.ShowMessageBox(this,
                    Strings.NeedToSelectRelationTypeBeforeAddingParentClass,
                    Strings.SelectRelationType, MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return;
            }

            // Clearing the selection first deselects the old node before the tree is rebuilt.
            SelectedParentTreeItem = null;

            IRelationTypeDef? relationType = SelectedRelationType.Id == -1
                ? null
                : _dbSession.DbFacade.Get<IRelationTypeDef>(SelectedRelationType.Id);

            var newViewModel = new ParentItemViewModel(SelectedParentClass!,
                relationType, ContextMenuBuilder);

            newViewModel.PropertyChanged += ParentItemViewModel_PropertyChanged;

            // The old root becomes the only child of the new node, which keeps the tree as a
            // single chain.
            ParentItemViewModel oldViewModel = ParentTreeItems!.First();

            newViewModel.AddChild(oldViewModel);

            newViewModel.IsExpanded = true;

            ParentTreeItems = new ObservableCollection<ParentItemViewModel> { newViewModel };
            // The next candidates are parents of the class just added.
            _currentClassDefs = new List<IClassDef> { SelectedParentClass!.ClassDef };
            ParentClasses = GetParentClasses(_currentClassDefs);
            SelectedParentTreeItem = newViewModel;
        }

        /// <summary>
        /// Turns a node's IsSelected going true (for example, a click in the tree) into a change of
        /// SelectedParentTreeItem, deselecting the previous node first.
        /// </summary>
        private void ParentItemViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ParentItemViewModel.IsSelectedProperty)
            {
                var parentItemVM = (ParentItemViewModel)sender!;
                if (!parentItemVM.IsSelected)
                {
                    return;
                }

                // Ignored when the node is already selected, which also stops the setter's own
                // IsSelected write from re-entering.
                if (parentItemVM == _selectedParentTreeItem)
                {
                    return;
                }

                if (SelectedParentTreeItem != null)
                {
                    SelectedParentTreeItem.IsSelected = false;
                }

                SelectedParentTreeItem = parentItemVM;
            }
        }

        /// <summary>
        /// Sets up the base node and, when asked, rebuilds the chain from saved parent relations,
        /// then fills the candidate list.
        /// </summary>
        private void Init(bool populateFromProperties = true)
        {
            var lstRow = _gisTable.Rows.UnwrappedItems.Select(r => r.ZentafenObject?.Class!)
                .Distinct().ToList();
            // The base node is created only once, so handlers are not attached again on later
            // calls.
            if (_initialTableObjectsNode == null)
            {
                _initialTableObjectsNode =
                    new ParentItemViewModel("Initial table objects", null, ContextMenuBuilder);
                _initialTableObjectsNode.PropertyChanged += ParentItemViewModel_PropertyChanged;
            }

            ParentTreeItems = new ObservableCollection<ParentItemViewModel>
                {_initialTableObjectsNode};
            _currentClassDefs = lstRow;

            // Both conditions are evaluated: there must be saved relations and the caller must ask
            // for repopulation.
            if (_gisTable.TableFieldProperties.ParentRelations.Count > 0 & populateFromProperties)
            {
                // The last saved relation is the one nearest the root. Its type is set on the
                // field directly, so Relations and the validation message are not recomputed.
                int? relationTypeId =
                    _gisTable.TableFieldProperties.ParentRelations.Last().RelationTypeId;
                if (relationTypeId != null)
                {
                    _selectedRelationType = RelationTypes.FirstOrDefault(r => r.Id == relationTypeId.Value)!;
                    OnPropertyChanged(SelectedRelationTypeProperty);
                }

                // Replay starts from the first row class and moves up one saved relation at a
                // time.
                IClassDef? childClassDef = _currentClassDefs.First();
                foreach (ParentRelation parentRelation in _gisTable.TableFieldProperties
                    .ParentRelations)
                {
                    IRelationTypeDef? relationType = parentRelation.RelationTypeId == null
                        ? null
                        : _dbSession.DbFacade.Get<IRelationTypeDef>(parentRelation.RelationTypeId.Value!);

                    // Groups the child class's rules, filtered by type, under each class reachable
                    // above the rule's parent.
                    var slClassRules = new SortedList<string, List<IRelationRule>>();
                    foreach (IRelationRule relationRule in childClassDef.RelationRulesByChild.Where(rr =>
                        relationType == null || rr.RelationDef.RelationTypeDef.MetaId == relationType.MetaId))
                    {
                        // Classes up to five tiers above the rule's parent (the parent included),
                        // so a saved parent several tiers up still finds its rule.
                        foreach (IClassDef parentClassDef in GetParentClasses(relationRule.Parent, 5, relationType?.MetaId))
                        {
                            // Key joins the saved relation Id and the parent class MetaId; for Id
                            // X and MetaId 42 it is "X_42".
                            string key = $"{parentRelation.Id}_{parentClassDef.MetaId}";
                            if (!slClassRules.ContainsKey(key))
                            {
                                slClassRules[key] = new List<IRelationRule>();
                            }

                            slClassRules[key].Add(relationRule);
                        }
                    }

                    IClassDef relClassDef = _dbSession.DbFacade.Get<IClassDef>(parentRelation.ParentId);

                    // Selects the rules recorded for the saved parent class of this relation.
                    string keyToUse = $"{parentRelation.Id}_{parentRelation.ParentId}";
                    var parentItemViewModel = new ParentItemViewModel(
                        new RelationClassDefViewModel(relClassDef, slClassRules[keyToUse]),
                        relationType,
                        ContextMenuBuilder, parentRelation.Id);

                    parentItemViewModel.PropertyChanged += ParentItemViewModel_PropertyChanged!;

                    // The next saved relation is looked up from this parent class.
                    childClassDef = relClassDef;

                    // As in OnAddParentClassAction, the new node wraps the previous root and
                    // becomes the root.
                    ParentItemViewModel previousRoot = ParentTreeItems!.First();
                    parentItemViewModel.AddChild(previousRoot);
                    parentItemViewModel.IsExpanded = true;

                    ParentTreeItems =
                        new ObservableCollection<ParentItemViewModel> { parentItemViewModel };

                    ObservableCollection<FieldTreeItemViewModel> watchedFields = BuildFieldTree(parentItemViewModel);

                    // Restores visibility by matching InternalName; fields with no saved match
                    // keep the state set while building.
                    foreach (FieldTreeItemViewModel treeItem in watchedFields[0].Items!)
                    {
                        TableField? field = parentRelation.Fields.FirstOrDefault(f =>
                            f.Name == treeItem.InternalName);

                        if (field != null)
                        {
                            treeItem.IsChecked = field.IsVisible;
                        }
                    }

                    // TryAdd keeps an existing entry if two nodes share an Id.
                    _slClassFieldsTree.TryAdd(parentItemViewModel.Id, watchedFields);
                }

                TreeItemVM_PropertyChanged(this, null);

                OnPropertyChanged(SelectedParentTreeItemProperty);

                // Candidates for the next parent are parents of the current root's class.
                _currentClassDefs = new List<IClassDef> {ParentTreeItems.First().ClassDef!};
            }

            ParentClasses = GetParentClasses(_currentClassDefs);
        }

        /// <summary>
        /// Lists candidate parent classes for the given classes. Each candidate carries the
        /// relation rules that lead to it, and the list is sorted by name.
        /// </summary>
        private List<RelationClassDefViewModel> GetParentClasses(List<IClassDef> classDefs)
        {
            var slClassToRelationRule = new SortedList<IClassDef, List<IRelationRule>>();

            IList<IRelationRule> allRelationRules = _dbSession.DbFacade.ListEntitiesOfIType<IRelationRule>();
            // Keeps only rules of the selected type, compared against the selected entry's Id.
            if (SelectedRelationType != null)
            {
                allRelationRules = allRelationRules.Where(rr => rr.RelationDef.RelationTypeDef.MetaId == SelectedRelationType.Id).ToList();
            }

            // Groups rules by child class so each class below finds its own rules.
            var relationRulesGBChildId = allRelationRules.GroupBy(rr => rr.ChildId).ToList();

            foreach (IClassDef classDef in classDefs)
            {
                IList<IRelationRule>? relationRules = relationRulesGBChildId.FirstOrDefault(g => g.Key == classDef.MetaId)?.ToList();
                // A class with no group among the filtered rules falls back to its own
                // RelationRulesByChild, unfiltered.
                foreach (IRelationRule relationRule in relationRules ?? classDef.RelationRulesByChild)
                {
                    // The ancestor walk is filtered by type only for a positive Id; the all-types
                    // entry passes null.
                    IEnumerable<IClassDef> parentClasses = GetParentClasses(relationRule.Parent, 5,
                        SelectedRelationType != null && SelectedRelationType.Id > 0 ? SelectedRelationType.Id : null);
                    foreach (IClassDef parentClass in parentClasses)
                    {
                        if (!slClassToRelationRule.ContainsKey(parentClass))
                        {
                            slClassToRelationRule[parentClass] = new List<IRelationRule>();
                        }

                        slClassToRelationRule[parentClass].Add(relationRule);
                    }
                }
            }

            // Each class maps to the list of rules through which it was reached; the result is
            // ordered by Name.
            return slClassToRelationRule.Keys.Select(classDef => new RelationClassDefViewModel(classDef,
                    slClassToRelationRule[classDef].ToList())).ToList().OrderBy(rcd =>
                rcd.Name)
                .ToList();
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Collects a class plus its parents up to the given number of tiers, optionally for one
        /// relation type only. Example: with A under B under C and levels 5, starting from A gives
        /// {A, B, C}.
        /// </summary>
        private static List<IClassDef> GetParentClasses(IClassDef classDef, int levels, int? relationTypeId = null)
        {
            // The start class is always included, and the set merges ancestors reached by more
            // than one path.
            HashSet<IClassDef> thisTier = new HashSet<IClassDef> { classDef };
            foreach (IRelationRule rr in classDef.RelationRulesByChild.Where(rr => relationTypeId == null || rr.RelationDef.RelationTypeDef.MetaId == relationTypeId.Value))
            {
                thisTier.Add(rr.Parent);
                // The tier count bounds the recursion, so even cyclic rules stop.
                if (levels > 1)
                {
                    foreach (IClassDef c in GetParentClasses(rr.Parent, levels - 1, relationTypeId))
                    {
                        thisTier.Add(c);
                    }
                }
            }

            return thisTier.ToList();
        }

        #endregion
    }
}
