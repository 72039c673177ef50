/*
 * Builds and maintains the metadata tree: a root node for the open database with fixed folders for
 * info groups, classes, relations, attributes, geo objects and version references, each filled
 * from the session's DbFacade and sorted by name. Every node is hooked to Node_PropertyChanged,
 * which turns IsSelected changes into SelectedTreeItem and lets OnPreviewSelectionChange veto
 * them. Context-menu commands act on SelectedTreeItem. New and NewAttribute add placeholder nodes
 * held in UnsavedNodes until RefreshFromSave swaps them for nodes built from saved entities, or
 * DiscardUnsavedNodes drops them. Delete, clone and disconnect run guarded DB transactions and
 * then patch the tree, and removed or replaced nodes are unhooked and disposed through DetachNode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using Zentafen.Common;
using Zentafen.DatabaseAdmin.Dialogs;
using Zentafen.DatabaseAdmin.Dialogs.ViewModels;
using Zentafen.DbModel.Entities;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Menus;
using Zentafen.UIComponents;
using Zentafen.UIComponents.Dialogs;
using Zentafen.SystemUtils;
using AttributeDef = Zentafen.DbModel.Entities.AttributeDef;
using AttributeMember = Zentafen.DbModel.Entities.AttributeMember;
using ClassDef = Zentafen.DbModel.Entities.ClassDef;
using GeoObjectDef = Zentafen.DbModel.Entities.GeoObjectDef;
using IDbTransaction = Zentafen.Db.Common.IDbTransaction;
using InfoGroupDef = Zentafen.DbModel.Entities.InfoGroupDef;
using RelationDef = Zentafen.DbModel.Entities.RelationDef;
using SubClassDef = Zentafen.DbModel.Entities.SubClassDef;
using SymbolDef = Zentafen.DbModel.Entities.SymbolDef;
using VersionReference = Zentafen.DbModel.Entities.VersionReference;

namespace Zentafen.DatabaseAdmin.ViewModels
{
    /// <summary>
    /// Holds one session at a time. SetDbSession rebuilds the whole tree, and the populate and
    /// refresh methods hang top-level entity nodes under the folder fields of the current tree.
    /// </summary>
    public class MetaTreeViewModel : BaseViewModel
    {
        #region Private fields

        /// <summary>
        /// Session the tree is read from and written to. It is null until SetDbSession is called,
        /// and IsAdminLogin treats null as no admin rights.
        /// </summary>
        private DbSession _dbSession;
        /// <summary>
        /// Backing field for SelectedTreeItem. The menu actions read it directly and dereference
        /// it, so they expect a selection to exist when they run.
        /// </summary>
        private TreeItemViewModel _selectedTreeItem;
        /// <summary>
        /// Root node of the current tree, followed by its fixed folder children. PopulateMetaTree
        /// recreates all of them on each call, and the Refresh methods use these fields as parents
        /// for top-level entity nodes.
        /// </summary>
        private TreeItemViewModel _dbNode;
        private TreeItemViewModel _infoGroupNode;
        private TreeItemViewModel _classesNode;
        private TreeItemViewModel _attributesNode;
        private TreeItemViewModel _relationsNode;
        private TreeItemViewModel _geoObjectsNode;
        private TreeItemViewModel _versionRefsNode;
        /// <summary>
        /// Items bound as the tree's top level. It holds only the root database node, or nothing
        /// when no session is set.
        /// </summary>
        private readonly ObservableCollection<TreeItemViewModel> _metaDataTreeItems = new ObservableCollection<TreeItemViewModel>();
        /// <summary>
        /// While true, Node_PropertyChanged accepts a new selection without raising
        /// OnPreviewSelectionChange. RefreshFromSave and CloneAction set it around their own
        /// programmatic selections.
        /// </summary>
        private bool _forceSelections;
        private bool _changeOrder;

        #endregion Private fields

        #region Construnctor

        /// <summary>
        /// Subscribes to the static DbTransactionCompleted event, so the link status of every node
        /// in whatever tree is current gets refreshed after each completed transaction.
        /// </summary>
        public MetaTreeViewModel()
        {
            UnsavedNodes = new List<TreeItemViewModel>();

            DbEventDispatchBase.DbTransactionCompleted += DbEventDispatcher_DbTransactionCompleted;
        }

        #endregion Construnctor

        /// <summary>
        /// Raised before a selection change made through a node's IsSelected is accepted. A handler
        /// that sets Cancel makes Node_PropertyChanged restore the previous selection. It is not
        /// raised while _forceSelections is true.
        /// </summary>
        public event EventHandler<PreviewSelectionChangeEventArgs> OnPreviewSelectionChange;

        /// <summary>
        /// True only while ConnectAction rebuilds a class's geo object folder and selects the first
        /// symbol of the newly connected geo object, so selection listeners can tell that case
        /// apart.
        /// </summary>
        public bool IsConnectingNewGeObject { get; private set; }

        #region Public methods

        /// <summary>
        /// Property names passed to OnPropertyChanged. They must match the property names exactly
        /// for bindings to update.
        /// </summary>
        public static string SelectedTreeItemProperty { get { return "SelectedTreeItem"; } }

        public static string MetaDataTreeItemsProperty { get { return "MetaDataTreeItems"; } }

        public static string ChangeOrderProperty { get { return "ChangeOrder"; } }

        public ICollection<TreeItemViewModel> MetaDataTreeItems
        {
            get { return _metaDataTreeItems; }
        }

        /// <summary>
        /// Swaps in a session and rebuilds the whole tree. Setting IsSelected on the root goes
        /// through Node_PropertyChanged, so the preview event can still veto it. With a null
        /// session the tree is empty and the selection is cleared through the private setter.
        /// </summary>
        public void SetDbSession(DbSession dbSession)
        {
            _dbSession = dbSession;
            PopulateMetaTree();

            if (_dbNode != null)
                _dbNode.IsSelected = true;
            else
                SelectedTreeItem = null;
        }

        /// <summary>
        /// Type of the node that was selected before the current one. The SelectedTreeItem setter
        /// writes it just before changing the selection, and leaves it unchanged when the old
        /// selection was null.
        /// </summary>
        public TreeItemNodeType LastSelectedNodeType { get; set; }

        public TreeItemViewModel SelectedTreeItem
        {
            get { return _selectedTreeItem; }
            private set
            {
                // Assigning the same node does nothing, so no change notification fires and
                // LastSelectedNodeType keeps its value.
                if (_selectedTreeItem == value)
                    return;

                if (_selectedTreeItem != null)
                    LastSelectedNodeType = _selectedTreeItem.NodeType;

                _selectedTreeItem = value;
                OnPropertyChanged(SelectedTreeItemProperty);
            }
        }

        /// <summary>
        /// Placeholder nodes added by NewAction and NewAttributeAction that have no saved entity
        /// yet. RefreshFromSave replaces them with refreshed nodes and DiscardUnsavedNodes removes
        /// them; both then clear the list.
        /// </summary>
        private IList<TreeItemViewModel> UnsavedNodes { get; }

        /// <summary>
        /// Cancels a new node creation
        /// </summary>
        public void DiscardUnsavedNodes()
        {
            if (!UnsavedNodes.Any())
                return;

            // A placeholder is removed from its parent and unhooked only if it is still in the
            // parent's Children. If it was selected, the selection moves to its parent through the
            // private setter, which neither touches IsSelected flags nor raises the preview event.
            // Every placeholder is disposed either way.
            foreach (TreeItemViewModel tn in UnsavedNodes)
            {
                if (tn.Parent.Children.Contains(tn))
                {
                    tn.Parent.Children.Remove(tn);
                    tn.PropertyChanged -= Node_PropertyChanged;
                }
                if (_selectedTreeItem == tn)
                    SelectedTreeItem = tn.Parent;

                tn.Dispose();
            }
            UnsavedNodes.Clear();
        }

        /// <summary>
        /// Flag a view can bind to. ChangeOrderAction sets it to true, and only a caller outside
        /// this class resets it. Setting the current value raises nothing.
        /// </summary>
        public bool ChangeOrder
        {
            get { return _changeOrder; }
            set
            {
                if (_changeOrder == value)
                    return;

                _changeOrder = value;
                OnPropertyChanged(ChangeOrderProperty);
            }
        }

        public void RefreshFromSave()
        {
            // Called once the selected node's entity has been saved. Selections made during the
            // refresh, such as ReplaceOrInsertNode selecting a renamed node, skip the preview
            // event. The selected node is added to UnsavedNodes so that a saved existing node is
            // refreshed the same way as a new one. SelectedTreeItem must be non-null here because
            // it is dereferenced.
            _forceSelections = true;
            TreeItemViewModel refreshedSelectedNode = null;
            if (!UnsavedNodes.Contains(SelectedTreeItem))
                UnsavedNodes.Add(SelectedTreeItem);
            foreach (TreeItemViewModel tn in UnsavedNodes)
            {
                // NewAttributeAction creates an Attribute placeholder alongside the selected
                // ClassAttribute placeholder. When the class attribute is saved, its
                // AttributeMember points at the new AttributeDef, so the definition node takes
                // that entity before it is refreshed. This relies on the selected node's Entity
                // being an AttributeMember.
                if (tn.Entity == null &&
                    tn.NodeType == TreeItemNodeType.Attribute &&
                    SelectedTreeItem.NodeType == TreeItemNodeType.ClassAttribute)
                {
                    tn.Entity = ((AttributeMember) SelectedTreeItem.Entity).AttributeDef; //set the attributedef to the node representing the newly created definition
                }

                TreeItemViewModel n = RefreshNode(tn); //refresh the node to persist it and with the newly created db entity (if the node didn't had one)
                // Only the replacement for the selected node is remembered. RefreshNode returns
                // null for root and folder types, so such a selection is kept as it is.
                if (n != null && tn == SelectedTreeItem)
                {
                    refreshedSelectedNode = n;
                }
            }

            UnsavedNodes.Clear(); //clear since the node are persisted now

            // In the same-name case ReplaceOrInsertNode does not select the new node, so the
            // selection is moved here through the private setter. For a renamed node, its
            // IsSelected change has already done this, and the assignment changes nothing.
            if (refreshedSelectedNode != null)
                SelectedTreeItem = refreshedSelectedNode;
            _forceSelections = false;
        }

        /// <summary>
        /// Opens the metadata export dialog for the current session. The database node's menu
        /// enables it for Administrator users only.
        /// </summary>
        public void ExportMetaAction(object param)
        {
            var exportMetadataViewModel = new ExportMetadataDialogViewModel(_dbSession);
            DialogService.Instance.ShowDialog<ExportMetadataDialog>(this, exportMetadataViewModel);
        }

        /// <summary>
        /// Looks up the top-level class node whose ClassDef has the same MetaId and rebuilds it
        /// with its attributes, subclasses and geo object folder. Matching is by MetaId, so any
        /// ClassDef instance with that id finds the node. If no node matches, nothing happens.
        /// </summary>
        public void RefreshClassNode(ClassDef classDef)
        {
            TreeItemViewModel refreshedSelectedNode = _classesNode.Children.FirstOrDefault(n =>
            {
                var cd = n.Entity as ClassDef;
                return cd != null && cd.MetaId == classDef.MetaId;
            });

            if (refreshedSelectedNode != null)
                RefreshClassNode(refreshedSelectedNode);
        }

        /// <summary>
        /// Searches two levels. It first finds the class node with the subclass's Class MetaId,
        /// then, among that node's children, the SubClassDef node with the same MetaId. The
        /// null-conditional ends the search when the class node is missing. The as-casts skip
        /// attribute nodes and the geo folder.
        /// </summary>
        public void RefreshSubClassNode(SubClassDef subClassDef)
        {
            TreeItemViewModel refreshedSelectedNode = _classesNode.Children.FirstOrDefault(n =>
            {
                var cd = n.Entity as ClassDef;
                return cd != null && cd.MetaId == subClassDef.Class.MetaId;
            })?.Children.FirstOrDefault(n =>
            {
                var cd = n.Entity as SubClassDef;
                return cd != null && cd.MetaId == subClassDef.MetaId;
            });

            if (refreshedSelectedNode != null)
                RefreshSubclassNode(refreshedSelectedNode);
        }

        #endregion Public methods

        #region Internal methods

        /// <summary>
        /// Recursively unhooks Node_PropertyChanged from a subtree and disposes its nodes, children
        /// before their parent. With onlyChildren, the given node stays hooked and alive; the
        /// populate methods use this to empty a node before clearing and refilling its Children. It
        /// removes nothing from any Children list itself. A null node is ignored, as on the first
        /// populate when no root exists yet.
        /// </summary>
        private void DetachNode(TreeItemViewModel node, bool onlyChildren)
        {
            if (node == null)
                return;

            if (!onlyChildren)
                node.PropertyChanged -= Node_PropertyChanged;

            foreach (TreeItemViewModel child in node.Children)
            {
                DetachNode(child, false);
            }

            if (!onlyChildren)
                node.Dispose();
        }

        #region Populate tree Create nodes

        private void PopulateMetaTree()
        {
            // The previous tree is unhooked and disposed before the bound collection is cleared.
            DetachNode(_dbNode, false);
            _metaDataTreeItems.Clear();
            _dbNode = null;

            // Without a session the tree stays empty and no database reads happen.
            if (_dbSession == null)
                return;

            // The root label joins the IdfFile's Id and Name with a space; for example, Id 12 and
            // Name Site give "12 Site".
            string sessionName = $"{_dbSession.IdfFile.Id} {_dbSession.IdfFile.Name}";

            // The root starts expanded so the folders show at once. The folders below are added in
            // a fixed order, which is also their display order.
            _dbNode = new TreeItemViewModel(TreeItemNodeType.Database, sessionName, null, ContextMenuBuilder) { IsExpanded = true };
            _dbNode.PropertyChanged += Node_PropertyChanged;

            // create the info groups node

            _infoGroupNode = new TreeItemViewModel(TreeItemNodeType.InfoGroupsFolder, Strings.InfoGroups, _dbNode, ContextMenuBuilder);
            _infoGroupNode.PropertyChanged += Node_PropertyChanged;
            _dbNode.Children.Add(_infoGroupNode);

            // create the classes/subclasses node
            _classesNode = new TreeItemViewModel(TreeItemNodeType.ClassesFolder, Strings.Classes, _dbNode, ContextMenuBuilder);
            _classesNode.PropertyChanged += Node_PropertyChanged;
            _dbNode.Children.Add(_classesNode);

            // create the relations node

            _relationsNode = new TreeItemViewModel(TreeItemNodeType.RelationsFolder, Strings.Relations, _dbNode, ContextMenuBuilder);
            _relationsNode.PropertyChanged += Node_PropertyChanged;
            _dbNode.Children.Add(_relationsNode);

            // create the attributes node

            _attributesNode = new TreeItemViewModel(TreeItemNodeType.AttributesFolder, Strings.Attributes, _dbNode, ContextMenuBuilder);
            _attributesNode.PropertyChanged += Node_PropertyChanged;
            _dbNode.Children.Add(_attributesNode);

            // create the geo objects node

            _geoObjectsNode = new TreeItemViewModel(TreeItemNodeType.GeoObjectsFolder, Strings.GeoObjects, _dbNode, ContextMenuBuilder);
            _geoObjectsNode.PropertyChanged += Node_PropertyChanged;
            _dbNode.Children.Add(_geoObjectsNode);

            // create the version references node

            _versionRefsNode = new TreeItemViewModel(TreeItemNodeType.VersionRefsFolder, Strings.VersionReferences, _dbNode, ContextMenuBuilder);
            _versionRefsNode.PropertyChanged += Node_PropertyChanged;
            _dbNode.Children.Add(_versionRefsNode);

            // Any exception while reading entities is only logged. The root is still added, with
            // the folders filled before the failure and the remaining folders left empty.
            try
            {
                PopulateInfoGroupsNode();
                PopulateClassesNode();
                PopulateRelationsNode();
                PopulateAttributesNode();
                PopulateGeoObjectsNode();
                PopulateVersionRefsNode();
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }

            // The root is added to the bound collection only after its folders are built.
            _metaDataTreeItems.Add(_dbNode);
        }

        /// <summary>
        /// Dispatches by node type to the matching Refresh method; each one builds a new node for
        /// the same entity and swaps it into the tree. Root and most folder types have nothing to
        /// refresh and return null. ClassGeoObjectsFolder, RelationsFolder and VersionRefsFolder
        /// throw NotImplementedException, and unlisted types return null.
        /// </summary>
        private TreeItemViewModel RefreshNode(TreeItemViewModel node)
        {
            switch (node.NodeType)
            {
                case TreeItemNodeType.None:
                case TreeItemNodeType.Database:
                case TreeItemNodeType.InfoGroupsFolder:
                case TreeItemNodeType.ClassesFolder:
                case TreeItemNodeType.AttributesFolder:
                case TreeItemNodeType.GeoObjectsFolder:
                    return null;
                case TreeItemNodeType.ClassGeoObjectsFolder:
                case TreeItemNodeType.RelationsFolder:
                case TreeItemNodeType.VersionRefsFolder:
                    throw new NotImplementedException();
                case TreeItemNodeType.Attribute:
                    return RefreshAttributeNode(node);
                case TreeItemNodeType.Class:
                    return RefreshClassNode(node);
                case TreeItemNodeType.ClassAttribute:
                    return RefreshClassAttributeNode(node);
                case TreeItemNodeType.ClassGeoObject:
                    return RefreshClassGeoObjectNode(node);
                case TreeItemNodeType.ClassSymbol:
                    return RefreshClassSymbolNode(node);
                case TreeItemNodeType.GeoObject:
                    return RefreshGeoObjectNode(node);
                case TreeItemNodeType.InfoGroup:
                    return RefreshInfoGroupNode(node);
                case TreeItemNodeType.Relation:
                    return RefreshRelationNode(node);
                case TreeItemNodeType.RelationType:
                    return RefreshRelationTypeNode(node);
                case TreeItemNodeType.SubClass:
                    return RefreshSubclassNode(node);
                case TreeItemNodeType.VersionRef:
                    return RefreshVersionRefNode(node);
            }

            return null;
        }

        #region InfoGroup

        /// <summary>
        /// Reloads every InfoGroupDef from the facade and lists them under the info groups folder,
        /// sorted by definition name. The old children are unhooked and disposed before the list is
        /// cleared, and each new node is hooked before it is added.
        /// </summary>
        private void PopulateInfoGroupsNode()
        {
            DetachNode(_infoGroupNode, true);

            _infoGroupNode.Children.Clear();

            foreach (InfoGroupDef infoGroup in
                _dbSession.DbFacade.ListEntitiesOfType<InfoGroupDef>().OrderBy((ig => ig.Definition.Name)))
            {
                var tn = new TreeItemViewModel(infoGroup, _infoGroupNode, ContextMenuBuilder);
                tn.PropertyChanged += Node_PropertyChanged;
                _infoGroupNode.Children.Add(tn);
            }
        }

        /// <summary>
        /// Builds a fresh node from the same InfoGroupDef under the info groups folder, so a
        /// changed name shows up. ReplaceOrInsertNode hooks it and either swaps it in place or
        /// re-sorts it. A null node gives null.
        /// </summary>
        private TreeItemViewModel RefreshInfoGroupNode(TreeItemViewModel node)
        {
            if (node == null)
                return null;
            var newNode = new TreeItemViewModel((InfoGroupDef)node.Entity, _infoGroupNode, ContextMenuBuilder);
            ReplaceOrInsertNode(newNode, node);

            return newNode;
        }

        #endregion InfoGroup

        #region Classes

        /// <summary>
        /// Lists all ClassDefs sorted by name and fills each class node at once. The whole class
        /// subtree is therefore built when the tree is populated, not when a node is expanded.
        /// </summary>
        private void PopulateClassesNode()
        {
            DetachNode(_classesNode, true);

            _classesNode.Children.Clear();

            foreach (ClassDef classDef in
                _dbSession.DbFacade.ListEntitiesOfType<ClassDef>().OrderBy((cd => cd.Name)))
            {
                var tn = new TreeItemViewModel(classDef, _classesNode, ContextMenuBuilder);
                tn.PropertyChanged += Node_PropertyChanged;
                _classesNode.Children.Add(tn);
                PopulateClassNode(tn, classDef);
            }
        }

        /// <summary>
        /// Rebuilds the class node with all its children from the ClassDef. The new node is filled
        /// before it is swapped in, so it appears complete. ReplaceOrInsertNode hooks the new node,
        /// and the populate calls hook its children.
        /// </summary>
        private TreeItemViewModel RefreshClassNode(TreeItemViewModel node)
        {
            if (node == null)
                return null;
            var classDef = (ClassDef)node.Entity;

            var newNode = new TreeItemViewModel(classDef, _classesNode, ContextMenuBuilder);
            PopulateClassNode(newNode, classDef);
            ReplaceOrInsertNode(newNode, node);

            return newNode;
        }

        /// <summary>
        /// Fills a class node in this order: attribute members by AttributeOrder, then subclasses
        /// by name with their own attribute members, then one geo objects and symbols folder. The
        /// folder is added even when the class has no geo object definitions, so the Connect geo
        /// object type menu has a node to act on. It is filled only when definitions exist.
        /// </summary>
        private void PopulateClassNode(TreeItemViewModel classNode, ClassDef classDef)
        {
            DetachNode(classNode, true);

            classNode.Children.Clear();
            PopulateClassAttributes(classDef.ObjectDef.AttributeMembers, classNode);

            foreach (SubClassDef subCLass in
                classDef.SubClassDefs.OrderBy((sc => sc.Name)))
            {
                var tn = new TreeItemViewModel(subCLass, classNode, ContextMenuBuilder);
                tn.PropertyChanged += Node_PropertyChanged;
                classNode.Children.Add(tn);
                PopulateSubclassNode(tn, subCLass);
            }

            var geoObjectsNode = new TreeItemViewModel(TreeItemNodeType.ClassGeoObjectsFolder, Strings.GeoObjectsAndSymbols,
                classNode, ContextMenuBuilder);
            geoObjectsNode.PropertyChanged += Node_PropertyChanged;
            classNode.Children.Add(geoObjectsNode);

            if (classDef.ObjectDef.GeoObjectDefs.Any())
                PopulateClassGeoObjectsNode(geoObjectsNode, classDef);
        }

        /// <summary>
        /// Logs the class and subclass names, then replaces the subclass node's children with its
        /// attribute members. Subclass nodes get no geo object folder.
        /// </summary>
        private void PopulateSubclassNode(TreeItemViewModel subclassNode, SubClassDef subclassDef)
        {
            Kernel32.DebugLog($"PopulateSubclassNode({subclassDef.Class.Name}, {subclassDef.Name})");
            DetachNode(subclassNode, true);
            subclassNode.Children.Clear();
            PopulateClassAttributes(subclassDef.ObjectDef.AttributeMembers, subclassNode);
        }

        /// <summary>
        /// Replaces the folder's children with one node per GeoObjectDef of the class, sorted by
        /// definition name. Each of these nodes gets its symbol definitions as children.
        /// </summary>
        private void PopulateClassGeoObjectsNode(TreeItemViewModel geoObjectsNode, ClassDef classDef)
        {
            DetachNode(geoObjectsNode, true);

            geoObjectsNode.Children.Clear();

            foreach (GeoObjectDef geoObjectDef in classDef.ObjectDef.GeoObjectDefs.OrderBy((god => god.Definition.Name)))
            {
                var tn = new TreeItemViewModel(geoObjectDef, geoObjectsNode, ContextMenuBuilder);
                tn.PropertyChanged += Node_PropertyChanged;
                geoObjectsNode.Children.Add(tn);

                // Only symbol definitions whose Class is this ClassDef, compared by reference, are
                // listed under the geo object. Other entries in SymbolDefs are left out.
                IList<SymbolDef> symbolDefsOfCurrentClass = geoObjectDef.SymbolDefs.Where(z => z.Class == classDef).ToList();

                PopulateClassSymbolsNode(tn, symbolDefsOfCurrentClass);
            }
        }

        #region Attributes

        /// <summary>
        /// Builds a new node for the same AttributeMember under the same parent and swaps it in,
        /// keeping or re-sorting its position by name.
        /// </summary>
        private TreeItemViewModel RefreshClassAttributeNode(TreeItemViewModel node)
        {
            if (node == null)
                return null;
            TreeItemViewModel parentNode = node.Parent;
            var newNode = new TreeItemViewModel((AttributeMember)node.Entity, parentNode, ContextMenuBuilder);
            newNode.PropertyChanged += Node_PropertyChanged;
            ReplaceOrInsertNode(newNode, node);

            return newNode;
        }

        /// <summary>
        /// Rebuilds a subclass node under its current parent, adding its attribute members before
        /// the swap so the node appears with its children.
        /// </summary>
        private TreeItemViewModel RefreshSubclassNode(TreeItemViewModel node)
        {
            if (node == null)
                return null;
            var subClassDef = (SubClassDef)node.Entity;

            var newNode = new TreeItemViewModel(subClassDef, node.Parent, ContextMenuBuilder);
            PopulateClassAttributes(subClassDef.ObjectDef.AttributeMembers, newNode);
            ReplaceOrInsertNode(newNode, node);

            return newNode;
        }

        #endregion Attributes

        #region GeoObjectDef

        /// <summary>
        /// A class geo object node sits under the class's geo objects folder, so the ClassDef comes
        /// from the node two levels up, which is the class node itself. The refreshed node keeps
        /// its old parent folder.
        /// </summary>
        private TreeItemViewModel RefreshClassGeoObjectNode(TreeItemViewModel node)
        {
            if (node == null)
                return null;
            TreeItemViewModel geoObjectsFolderNode = node.Parent.Parent;
            var geoObjectDef = (GeoObjectDef)node.Entity;
            var classDef = (ClassDef)geoObjectsFolderNode.Entity;

            var newNode = new TreeItemViewModel(geoObjectDef, node.Parent, ContextMenuBuilder);
            // This fills in the geo object's SymbolDefs of this class, as PopulateClassGeoObjectsNode
            // does.
            PopulateClassSymbolsNode(newNode, geoObjectDef.SymbolDefs.Where(z => z.Class == classDef).ToList());
            ReplaceOrInsertNode(newNode, node);

            return newNode;
        }

        /// <summary>
        /// Appends one node per SymbolDef, sorted by definition name. It does not clear existing
        /// children, so callers pass a geo object node that has just been created.
        /// </summary>
        private void PopulateClassSymbolsNode(TreeItemViewModel geoObjectNode, IList<SymbolDef> symbolDefs)
        {
            foreach (SymbolDef symbolDef in symbolDefs.OrderBy((sd => sd.Definition.Name)))
            {
                var tn = new TreeItemViewModel(symbolDef, geoObjectNode, ContextMenuBuilder);
                tn.PropertyChanged += Node_PropertyChanged;
                geoObjectNode.Children.Add(tn);
            }
        }

        /// <summary>
        /// Rebuilds a symbol node under its current geo object node.
        /// </summary>
        private TreeItemViewModel RefreshClassSymbolNode(TreeItemViewModel node)
        {
            if (node == null)
                return null;
            var newNode = new TreeItemViewModel((SymbolDef)node.Entity, node.Parent, ContextMenuBuilder);
            ReplaceOrInsertNode(newNode, node);

            return newNode;
        }

        #endregion GeoObjectDef

        #endregion Classes

        #region GeoObject

        /// <summary>
        /// Top-level list of every GeoObjectDef, independent of classes. Unlike the per-class geo
        /// object nodes, these nodes get no symbol children.
        /// </summary>
        private void PopulateGeoObjectsNode()
        {
            DetachNode(_geoObjectsNode, true);

            _geoObjectsNode.Children.Clear();

            foreach (GeoObjectDef geoObjectDef in
                _dbSession.DbFacade.ListEntitiesOfType<GeoObjectDef>().OrderBy((gd => gd.Definition.Name)))
            {
                var tn = new TreeItemViewModel(geoObjectDef, _geoObjectsNode, ContextMenuBuilder);
                tn.PropertyChanged += Node_PropertyChanged;
                _geoObjectsNode.Children.Add(tn);
            }
        }

        private TreeItemViewModel RefreshGeoObjectNode(TreeItemViewModel node)
        {
            if (node == null)
                return null;
            var newNode = new TreeItemViewModel((GeoObjectDef)node.Entity, _geoObjectsNode, ContextMenuBuilder);
            ReplaceOrInsertNode(newNode, node);

            return newNode;
        }

        #endregion GeoObject

        #region VersionRef

        /// <summary>
        /// Version reference nodes use the constructor that also takes the session, and are sorted
        /// by Name.
        /// </summary>
        private void PopulateVersionRefsNode()
        {
            DetachNode(_versionRefsNode, true);

            _versionRefsNode.Children.Clear();

            foreach (VersionReference versionRef in
                _dbSession.DbFacade.ListEntitiesOfType<VersionReference>().OrderBy((vr => vr.Name)))
            {
                var tn = new TreeItemViewModel(_dbSession, versionRef, _versionRefsNode, ContextMenuBuilder);
                tn.PropertyChanged += Node_PropertyChanged;
                _versionRefsNode.Children.Add(tn);
            }
        }

        /// <summary>
        /// Rebuilds a version reference node under the version references folder, again passing the
        /// session.
        /// </summary>
        private TreeItemViewModel RefreshVersionRefNode(TreeItemViewModel node)
        {
            if (node == null)
                return null;
            var versionRef = (VersionReference)node.Entity;

            var newNode = new TreeItemViewModel(_dbSession, versionRef, _versionRefsNode, ContextMenuBuilder);
            ReplaceOrInsertNode(newNode, node);

            return newNode;
        }

        #endregion VersionRef

        #region RelationDef

        /// <summary>
        /// Builds two levels: relation types sorted by Label, each filled with its RelationDefs
        /// sorted by definition name.
        /// </summary>
        private void PopulateRelationsNode()
        {
            DetachNode(_relationsNode, true);

            _relationsNode.Children.Clear();

            foreach (RelationTypeDef relationType in
                _dbSession.DbFacade.ListEntitiesOfType<RelationTypeDef>().OrderBy((rt => rt.Label)))
            {
                var tn = new TreeItemViewModel(relationType, _relationsNode, ContextMenuBuilder);
                tn.PropertyChanged += Node_PropertyChanged;
                _relationsNode.Children.Add(tn);
                PopulateRelationTypeNode(tn, relationType);
            }
        }

        /// <summary>
        /// Refills the relation type's children before the swap, so relation definitions added
        /// under it appear in the new node.
        /// </summary>
        private TreeItemViewModel RefreshRelationTypeNode(TreeItemViewModel node)
        {
            if (node == null)
                return null;
            var relationType = (RelationTypeDef)node.Entity;

            var relationTypeNode = new TreeItemViewModel(relationType, _relationsNode, ContextMenuBuilder);
            PopulateRelationTypeNode(relationTypeNode, relationType);
            ReplaceOrInsertNode(relationTypeNode, node);

            return relationTypeNode;
        }

        private void PopulateRelationTypeNode(TreeItemViewModel relationTypeNode, RelationTypeDef relationType)
        {
            DetachNode(relationTypeNode, true);

            relationTypeNode.Children.Clear();

            foreach (RelationDef relation in
                relationType.RelationDefs.OrderBy((r => r.Definition.Name)))
            {
                var tn = new TreeItemViewModel(relation, relationTypeNode, ContextMenuBuilder);
                tn.PropertyChanged += Node_PropertyChanged;
                relationTypeNode.Children.Add(tn);
            }
        }

        /// <summary>
        /// Rebuilds a relation node under its current relation type node.
        /// </summary>
        private TreeItemViewModel RefreshRelationNode(TreeItemViewModel node)
        {
            if (node == null)
                return null;
            var newNode = new TreeItemViewModel((RelationDef)node.Entity, node.Parent, ContextMenuBuilder);
            ReplaceOrInsertNode(newNode, node);

            return newNode;
        }

        #endregion RelationDef

        #region AttributeDef

        /// <summary>
        /// Lists every AttributeDef, whether or not a class uses it, sorted by Label.
        /// </summary>
        private void PopulateAttributesNode()
        {
            DetachNode(_attributesNode, true);

            _attributesNode.Children.Clear();

            foreach (AttributeDef attributeDef in
                _dbSession.DbFacade.ListEntitiesOfType<AttributeDef>().OrderBy((ad => ad.Label)))
            {
                var tn = new TreeItemViewModel(attributeDef, _attributesNode, ContextMenuBuilder);
                tn.PropertyChanged += Node_PropertyChanged;
                _attributesNode.Children.Add(tn);
            }
        }

        private TreeItemViewModel RefreshAttributeNode(TreeItemViewModel node)
        {
            if (node == null)
                return null;
            var newNode = new TreeItemViewModel((AttributeDef)node.Entity, _attributesNode, ContextMenuBuilder);
            ReplaceOrInsertNode(newNode, node);

            return newNode;
        }

        /// <summary>
        /// Appends one node per AttributeMember in AttributeOrder; for example, members with orders
        /// 3, 1, 2 appear as 1, 2, 3. An empty list adds nothing. In PopulateClassNode these come
        /// first, before subclasses and the geo folder.
        /// </summary>
        private void PopulateClassAttributes(IList<AttributeMember> attributeMembers, TreeItemViewModel classNode)
        {
            if (!attributeMembers.Any())
                return;

            foreach (AttributeMember attributeMember in
                attributeMembers.OrderBy((am => am.AttributeOrder)))
            {
                var tn = new TreeItemViewModel(attributeMember, classNode, ContextMenuBuilder);
                tn.PropertyChanged += Node_PropertyChanged;
                classNode.Children.Add(tn);
            }
        }

        #endregion AttributeDef

        #region General node methods

        /// <summary>
        /// Puts newChild where oldChild was. With the same Name, it takes the old node's index, so
        /// the order is kept. With a different Name, the new node is inserted at its sorted place,
        /// selected, and the old node removed. Example: for children Area, Depth and Width,
        /// renaming Width to Color inserts Color at index 1. Either way, the old subtree is
        /// unhooked and disposed and its expansion state carried over.
        /// </summary>
        private void ReplaceOrInsertNode(TreeItemViewModel newChild, TreeItemViewModel oldChild)
        {
            var parent = oldChild.Parent;
            // The same-name branch requires oldChild to still be in its parent's Children; an
            // index of -1 would make the assignment throw.
            if (oldChild.Name == newChild.Name)
            {
                //replace node
                int oldIndex = parent.Children.IndexOf(oldChild);
                parent.Children[oldIndex] = newChild;
            }
            else
            {
                //pos has changed since the name was changed, force a new position
                InsertChildNode(newChild, parent);
                // The new node is selected while the old one is still in the tree.
                // Node_PropertyChanged clears the old node's IsSelected before the old node is
                // removed and disposed.
                newChild.IsSelected = true;
                parent.Children.Remove(oldChild);
            }
            DetachNode(oldChild, false);
            newChild.PropertyChanged += Node_PropertyChanged;
            newChild.IsExpanded = oldChild.IsExpanded;
        }

        /// <summary>
        /// Finds the insert index in two passes. The first skips children with a lower NodeType
        /// value. The second skips same-type children whose Name sorts before the new one by
        /// ordinal comparison. The child therefore lands after all lower types and before the first
        /// same-type child that is not smaller. Ordinal order puts uppercase before lowercase, so
        /// "Zone" comes before "area". The child is also hooked here.
        /// </summary>
        private void InsertChildNode(TreeItemViewModel child, TreeItemViewModel parent)
        {
            int index = 0;
            while (index < parent.Children.Count && parent.Children[index].NodeType < child.NodeType)
                index++;

            while (index < parent.Children.Count &&
                parent.Children[index].NodeType == child.NodeType &&
                string.Compare(parent.Children[index].Name, child.Name, StringComparison.Ordinal) < 0)
                index++;

            parent.Children.Insert(index, child);
            child.PropertyChanged += Node_PropertyChanged;
        }

        #endregion General node methods

        #endregion Populate tree Create nodes

        #region Context menu builder

        /// <summary>
        /// True only when a session exists and its user has the Administrator type. A missing user
        /// compares as null, which gives false.
        /// </summary>
        private bool IsAdminLogin => _dbSession != null && _dbSession.DbUser?.UserType == ZentafenUserType.Administrator;

        /// <summary>
        /// Menu for placeholder nodes created by NewAction and NewAttributeAction. It has only
        /// Cancel, which discards every unsaved node.
        /// </summary>
        private List<MenuItem> CancellationContextMenuBuilder(TreeItemViewModel treeItem)
        {
            if (treeItem == null)
                return null;

            return new List<MenuItem> { new MenuItemCommand(Strings.Cancel, new RelayCommand(CancelAction)) };
        }

        /// <summary>
        /// Builds each node's menu from its NodeType. The CanExecute predicates read
        /// SelectedTreeItem, not the menu's own node, so the commands act on the selected item.
        /// Delete needs an unlocked selected node and an admin user. Types without entries, such as
        /// GeoObject and GeoObjectsFolder, get null instead of an empty list.
        /// </summary>
        private List<MenuItem> ContextMenuBuilder(TreeItemViewModel treeItem)
        {
            if (treeItem == null)
                return null;

            var items = new List<MenuItem>();

            switch (treeItem.NodeType)
            {
                case TreeItemNodeType.Attribute:
                    items.Add(new MenuItemCommand(Strings.Clone, new RelayCommand(CloneAction, _ => IsAdminLogin)));
                    items.Add(new MenuItemCommand(Strings.Delete, ImageCacheMgr.GetImage("Cross"), new RelayCommand(DeleteAction, _ => !SelectedTreeItem.IsLocked && IsAdminLogin)));
                    break;
                case TreeItemNodeType.Class:
                    items.Add(new MenuItemCommand(Strings.NewAttribute, new RelayCommand(NewAttributeAction, _ => IsAdminLogin)));
                    items.Add(new MenuItemCommand(Strings.ConnectAttribute, new RelayCommand(ConnectAction, _ => IsAdminLogin)));
                    // New subclass and subclass import are enabled only when the selected entity
                    // is a ClassDef that reports CanAddSubclass.
                    items.Add(new MenuItemCommand(Strings.NewSubclass, new RelayCommand(NewAction, _ => SelectedTreeItem.Entity is ClassDef && ((ClassDef)SelectedTreeItem.Entity).CanAddSubclass && IsAdminLogin)));
                    items.Add(new MenuItemCommand(Strings.ImportSubclassDefinition, new RelayCommand(ImportSubclassDefinitionAction, _ => SelectedTreeItem.Entity is ClassDef && ((ClassDef)SelectedTreeItem.Entity).CanAddSubclass && IsAdminLogin)));
                    items.Add(new MenuItemCommand(Strings.Delete, ImageCacheMgr.GetImage("Cross"), new RelayCommand(DeleteAction, _ => !SelectedTreeItem.IsLocked && IsAdminLogin)));
                    break;
                case TreeItemNodeType.ClassAttribute:
                    items.Add(new MenuItemCommand(Strings.RemoveDisconnect, new RelayCommand(DisconnectAction, _ => IsAdminLogin)));
                    items.Add(new MenuItemCommand(Strings.Delete, ImageCacheMgr.GetImage("Cross"), new RelayCommand(DeleteAction, _ => !SelectedTreeItem.IsLocked && IsAdminLogin)));
                    break;
                case TreeItemNodeType.ClassesFolder:
                    items.Add(new MenuItemCommand(Strings.New, new RelayCommand(NewAction, _ => IsAdminLogin)));
                    items.Add(new MenuItemCommand(Strings.ImportClassDefinition, new RelayCommand(ImportClassDefinitionAction, _ => IsAdminLogin)));
                    items.Add(new MenuItemCommand(Strings.ImportSubclassDefinition, new RelayCommand(ImportSubclassDefinitionAction, _ => IsAdminLogin)));
                    break;
                case TreeItemNodeType.AttributesFolder:
                case TreeItemNodeType.VersionRefsFolder:
                    items.Add(new MenuItemCommand(Strings.New, new RelayCommand(NewAction, _ => IsAdminLogin)));
                    break;
                case TreeItemNodeType.ClassGeoObject:
                    items.Add(new MenuItemCommand(Strings.NewSymbol, new RelayCommand(NewAction, _ => IsAdminLogin)));
                    items.Add(new MenuItemCommand(Strings.Disconnect, new RelayCommand(DisconnectAction, _ => IsAdminLogin)));
                    break;
                case TreeItemNodeType.ClassGeoObjectsFolder:
                    items.Add(new MenuItemCommand(Strings.ConnectGeoObjectType, new RelayCommand(ConnectAction, _ => IsAdminLogin)));
                    break;
                case TreeItemNodeType.InfoGroup:
                case TreeItemNodeType.ClassSymbol:
                case TreeItemNodeType.Relation:
                case TreeItemNodeType.VersionRef:
                    items.Add(new MenuItemCommand(Strings.Delete, ImageCacheMgr.GetImage("Cross"), new RelayCommand(DeleteAction, _ => !SelectedTreeItem.IsLocked && IsAdminLogin)));
                    break;

                case TreeItemNodeType.Database:
                    // Backup is open to Administrator and Meta users, metadata export to
                    // Administrator only. Null-conditional access makes a missing session or user
                    // disable both.
                    items.Add(new MenuItemCommand(Strings.Backup, new RelayCommand(BackupDatabaseAction, _ => _dbSession?.DbUser?.UserType == ZentafenUserType.Administrator || _dbSession?.DbUser?.UserType == ZentafenUserType.Meta)));
                    items.Add(new MenuItemCommand(Strings.ExportMetaMenuCommand, new RelayCommand(ExportMetaAction, _ => _dbSession?.DbUser?.UserType == ZentafenUserType.Administrator)));
                    break;

                case TreeItemNodeType.InfoGroupsFolder:
                    items.Add(new MenuItemCommand(Strings.New, new RelayCommand(NewAction, _ => IsAdminLogin)));
                    items.Add(new MenuItemCommand(Strings.ChangeOrder, new RelayCommand(ChangeOrderAction, _ => IsAdminLogin)));
                    break;
                case TreeItemNodeType.RelationsFolder:
                    items.Add(new MenuItemCommand(Strings.NewRelationType, new RelayCommand(NewAction, _ => IsAdminLogin)));
                    break;
                case TreeItemNodeType.RelationType:
                    items.Add(new MenuItemCommand(Strings.NewRelationDefinition, new RelayCommand(NewAction, _ => IsAdminLogin)));
                    items.Add(new MenuItemCommand(Strings.Delete, ImageCacheMgr.GetImage("Cross"), new RelayCommand(DeleteAction, _ => !SelectedTreeItem.IsLocked && IsAdminLogin)));
                    break;
                case TreeItemNodeType.SubClass:
                    items.Add(new MenuItemCommand(Strings.Clone, new RelayCommand(CloneAction, _ => IsAdminLogin)));
                    items.Add(new MenuItemCommand(Strings.Delete, ImageCacheMgr.GetImage("Cross"), new RelayCommand(DeleteAction, _ => !SelectedTreeItem.IsLocked && IsAdminLogin)));
                    items.Add(new MenuItemCommand(Strings.NewAttribute, new RelayCommand(NewAttributeAction, _ => IsAdminLogin)));
                    items.Add(new MenuItemCommand(Strings.ConnectAttribute, new RelayCommand(ConnectAction, _ => IsAdminLogin)));
                    break;
            }

            return items.Any() ? items : null;
        }

        #endregion Context menu builder

        #region TreeItem Change events

        /// <summary>
        /// Central selection handler for every hooked node. It acts only when IsSelected turns true
        /// on a node other than the current selection, and ignores deselection events.
        /// </summary>
        private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == TreeItemViewModel.IsSelectedProperty)
            {
                var ti = (TreeItemViewModel)sender;
                if (ti.IsSelected && ti != _selectedTreeItem)
                {
                    // Unless selections are forced, listeners may veto the change. On a veto, the
                    // node is unselected again and the previous selection is marked again, which
                    // needs a previous selection to exist.
                    if (!_forceSelections && OnPreviewSelectionChange != null)
                    {
                        var args = new PreviewSelectionChangeEventArgs();
                        OnPreviewSelectionChange(this, args);

                        if (args.Cancel)
                        {
                            //restore the selected item
                            ti.IsSelected = false;
                            _selectedTreeItem.IsSelected = true;
                            return;
                        }
                    }

                    // The old node's IsSelected is cleared before SelectedTreeItem is updated, so
                    // only the new node keeps the flag. The event raised by clearing it is ignored
                    // here because its value is false.
                    if (SelectedTreeItem != null)
                        SelectedTreeItem.IsSelected = false;

                    SelectedTreeItem = ti;
                }
            }
        }

        #endregion TreeItem Change events

        #region DbSession Change Events

        /// <summary>
        /// Runs after each completed DB transaction and asks every node in the tree, depth-first,
        /// to update its link status.
        /// </summary>
        private void DbEventDispatcher_DbTransactionCompleted(object sender, EventArgs e)
        {
            UpdateChildrenLinkStatus(_metaDataTreeItems);
        }

        private void UpdateChildrenLinkStatus(IList<TreeItemViewModel> list)
        {
            foreach (TreeItemViewModel item in list)
            {
                item.UpdateLinkStatus();
                UpdateChildrenLinkStatus(item.Children);
            }
        }

        #endregion DbSession Change Events

        #region Menu actions

        /// <summary>
        /// Adds a placeholder node without an entity under the selected node. The child type
        /// follows the selected type: classes folder to class, class to subclass, attributes folder
        /// to attribute, class geo object to symbol, relation type to relation, relations folder to
        /// relation type, version refs folder to version reference, info groups folder to info
        /// group. Other types throw NotImplementedException.
        /// </summary>
        private void NewAction(object parameter)
        {
            if (_selectedTreeItem.NodeType == TreeItemNodeType.ClassesFolder)
            {
                var tiClass = new TreeItemViewModel(TreeItemNodeType.Class, _selectedTreeItem, CancellationContextMenuBuilder);
                tiClass.PropertyChanged += Node_PropertyChanged;
                InsertChildNode(tiClass, _selectedTreeItem);
                _selectedTreeItem.IsExpanded = true;
                // Each placeholder is sorted in, its parent expanded and the placeholder selected
                // through the preview event, then recorded in UnsavedNodes whether or not the
                // selection was accepted.
                tiClass.IsSelected = true;
                UnsavedNodes.Add(tiClass);
            }
            else if (_selectedTreeItem.NodeType == TreeItemNodeType.Class)
            {
                var tiSubClass = new TreeItemViewModel(TreeItemNodeType.SubClass, _selectedTreeItem, CancellationContextMenuBuilder);
                tiSubClass.PropertyChanged += Node_PropertyChanged;
                InsertChildNode(tiSubClass, _selectedTreeItem);
                _selectedTreeItem.IsExpanded = true;
                tiSubClass.IsSelected = true;
                UnsavedNodes.Add(tiSubClass);
            }
            else if (_selectedTreeItem.NodeType == TreeItemNodeType.AttributesFolder)
            {
                var tiAttribute = new TreeItemViewModel(TreeItemNodeType.Attribute, _selectedTreeItem, CancellationContextMenuBuilder);
                tiAttribute.PropertyChanged += Node_PropertyChanged;
                InsertChildNode(tiAttribute, _selectedTreeItem);
                _selectedTreeItem.IsExpanded = true;
                tiAttribute.IsSelected = true;
                UnsavedNodes.Add(tiAttribute);
            }
            else if (_selectedTreeItem.NodeType == TreeItemNodeType.ClassGeoObject)
            {
                var tiSymbol = new TreeItemViewModel(TreeItemNodeType.ClassSymbol, _selectedTreeItem, CancellationContextMenuBuilder);
                tiSymbol.PropertyChanged += Node_PropertyChanged;
                InsertChildNode(tiSymbol, _selectedTreeItem);
                _selectedTreeItem.IsExpanded = true;
                tiSymbol.IsSelected = true;
                UnsavedNodes.Add(tiSymbol);
            }
            else if (_selectedTreeItem.NodeType == TreeItemNodeType.RelationType)
            {
                var tiSymbol = new TreeItemViewModel(TreeItemNodeType.Relation, _selectedTreeItem, CancellationContextMenuBuilder);
                tiSymbol.PropertyChanged += Node_PropertyChanged;
                InsertChildNode(tiSymbol, _selectedTreeItem);
                _selectedTreeItem.IsExpanded = true;
                tiSymbol.IsSelected = true;
                UnsavedNodes.Add(tiSymbol);
            }
            else if (_selectedTreeItem.NodeType == TreeItemNodeType.RelationsFolder)
            {
                var tiSymbol = new TreeItemViewModel(TreeItemNodeType.RelationType, _selectedTreeItem, CancellationContextMenuBuilder);
                tiSymbol.PropertyChanged += Node_PropertyChanged;
                InsertChildNode(tiSymbol, _selectedTreeItem);
                _selectedTreeItem.IsExpanded = true;
                tiSymbol.IsSelected = true;
                UnsavedNodes.Add(tiSymbol);
            }
            else if (_selectedTreeItem.NodeType == TreeItemNodeType.VersionRefsFolder)
            {
                var tiSymbol = new TreeItemViewModel(TreeItemNodeType.VersionRef, _selectedTreeItem, CancellationContextMenuBuilder);
                tiSymbol.PropertyChanged += Node_PropertyChanged;
                InsertChildNode(tiSymbol, _selectedTreeItem);
                _selectedTreeItem.IsExpanded = true;
                tiSymbol.IsSelected = true;
                UnsavedNodes.Add(tiSymbol);
            }
            else if (_selectedTreeItem.NodeType == TreeItemNodeType.InfoGroupsFolder)
            {
                var tiInfoGroup = new TreeItemViewModel(TreeItemNodeType.InfoGroup, _selectedTreeItem, CancellationContextMenuBuilder);
                tiInfoGroup.PropertyChanged += Node_PropertyChanged;
                InsertChildNode(tiInfoGroup, _selectedTreeItem);
                _selectedTreeItem.IsExpanded = true;
                tiInfoGroup.IsSelected = true;
                UnsavedNodes.Add(tiInfoGroup);
            }
            else
                throw new NotImplementedException();
        }

        /// <summary>
        /// Deletes the selected node's entity and removes its node. Each branch first checks for
        /// references that block deletion; if any exist, it shows an information box and stops.
        /// Otherwise it writes the delete in one ReadCommitted transaction that rolls back, is
        /// handled and rethrows on failure, so the tree is changed only after a commit.
        /// </summary>
        private void DeleteAction(object parameter)
        {
            // Deleting a class attribute deletes the AttributeDef itself, not just the link. This
            // needs no control attribute members, exactly one member (this one) and no stored
            // attribute values. A placeholder without an entity skips the database part and only
            // loses its node.
            if (_selectedTreeItem.NodeType == TreeItemNodeType.ClassAttribute)
            {
                AttributeDef attributeDef = null;
                if (_selectedTreeItem.Entity != null)
                {
                    var attributeMember = (AttributeMember)_selectedTreeItem.Entity;
                    attributeDef = attributeMember.AttributeDef;
                    ObjectDef objectDef = attributeMember.ObjectDef;

                    if (attributeMember.AttributeDef.ControlAttributeMembers.Any())
                    {
                        DialogService.Instance.ShowMessageBox(this,
                            Strings.ThisAttributeControlsVisibilityOfAlternatives,
                            Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    // A count other than 1 means another class or subclass also uses this
                    // definition; for example, 2 members block deletion.
                    if (attributeDef.AttributeMembers.Count() != 1)
                    {
                        DialogService.Instance.ShowMessageBox(this,
                            Strings.ThereIsClassOrSubclassUsingThisAttributeDef,
                            Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    if (_dbSession.DbFacade.AttributeCountForAttributeDef(attributeDef.MetaId) != 0)
                    {
                        DialogService.Instance.ShowMessageBox(this,
                            Strings.ThereAreAttributesUsingThisAttributeDefinition,
                            Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    IDbTransaction transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
                    try
                    {
                        /* create metadata event, connect with object and type definition */
                        Definition definition = objectDef.Definition;
                        string des = string.Format(Strings._0_1_wasEditedAttribute_2_wasDisconnected, definition.GetTypeName(),
                            definition.Name, attributeDef.Definition.Name);
                        // Two events are written before the disconnect and delete: an edit event
                        // on the owning class or subclass definition, and a delete event on the
                        // attribute definition.
                        _dbSession.DbFacade.MetaDAO.CreateMetadataEvent(des, definition, EventType.MetadataEdited);
                        _dbSession.DbFacade.MetaDAO.CreateDeleteMetadataEvent(attributeDef.Definition);

                        objectDef.DisconnectAttributeDef(attributeDef);
                        _dbSession.DbFacade.MetaDAO.DeleteAttributeDef(attributeDef);
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        transaction.Rollback();
                        this.HandleDbTransactionException(ex, _dbSession);
                        throw;
                    }
                }

                // The parent is selected before the node is detached and removed, so the selection
                // leaves the node before it is disposed. The parent is then selected again.
                TreeItemViewModel parentTreeItem = _selectedTreeItem.Parent;
                TreeItemViewModel tiToRemove = _selectedTreeItem;
                parentTreeItem.IsSelected = true;
                DetachNode(tiToRemove, false);
                parentTreeItem.Children.Remove(tiToRemove);
                parentTreeItem.IsSelected = true;

                // The matching node in the attributes folder is removed too. Single requires
                // exactly one node there with this AttributeDef and throws otherwise.
                if (attributeDef != null)
                {
                    TreeItemViewModel attributeNode = _attributesNode.Children.Single(node => node.Entity == attributeDef);
                    DetachNode(attributeNode, false);
                    _attributesNode.Children.Remove(attributeNode);
                }
            }
            else if (_selectedTreeItem.NodeType == TreeItemNodeType.Attribute)
            {
                var attributeDef = (AttributeDef)_selectedTreeItem.Entity;

                // A definition still used by any class or subclass member cannot be deleted.
                if (attributeDef.AttributeMembers.Any())
                {
                    DialogService.Instance.ShowMessageBox(this,
                        Strings.ThereIsClassOrSubclassUsingThisAttributeDef, Strings.Intrasis,
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                IDbTransaction transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    _dbSession.DbFacade.MetaDAO.CreateDeleteMetadataEvent(attributeDef.Definition);
                    _dbSession.DbFacade.MetaDAO.DeleteAttributeDef(attributeDef);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    this.HandleDbTransactionException(ex, _dbSession);
                    throw;
                }

                // Once the parent's selection is accepted, Node_PropertyChanged has made it
                // _selectedTreeItem, so removing from _selectedTreeItem.Children takes the node
                // out of its parent. The branches below use the same sequence.
                TreeItemViewModel tiToRemove = _selectedTreeItem;
                _selectedTreeItem.Parent.IsSelected = true;
                DetachNode(tiToRemove, false);
                _selectedTreeItem.Children.Remove(tiToRemove);
            }
            else if (_selectedTreeItem.NodeType == TreeItemNodeType.Class)
            {
                var classDef = (ClassDef)_selectedTreeItem.Entity;

                // A class that still has object instances in the database cannot be deleted.
                if (_dbSession.DbFacade.ClassHasObjects(classDef.MetaId))
                {
                    DialogService.Instance.ShowMessageBox(this,
                        Strings.TheDatabaseContainsObjectInstancesOfClass, Strings.Intrasis,
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                IDbTransaction transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    _dbSession.DbFacade.MetaDAO.CreateDeleteMetadataEvent(classDef.ObjectDef.Definition);
                    _dbSession.DbFacade.MetaDAO.DeleteClassDef(classDef);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    Kernel32.DebugLog(ex.ToString());
                    transaction.Rollback();
                    this.HandleDbTransactionException(ex, _dbSession);
                    throw;
                }

                TreeItemViewModel tiToRemove = _selectedTreeItem;
                _selectedTreeItem.Parent.IsSelected = true;
                DetachNode(tiToRemove, false);
                _selectedTreeItem.Children.Remove(tiToRemove);
            }
            else if (_selectedTreeItem.NodeType == TreeItemNodeType.SubClass)
            {
                var subClassDef = (SubClassDef)_selectedTreeItem.Entity;

                // A subclass that still has object instances in the database cannot be deleted.
                if (subClassDef != null && _dbSession.DbFacade.SubClassHasObjects(subClassDef.MetaId))
                {
                    DialogService.Instance.ShowMessageBox(this,
                        Strings.TheDatabaseContainsObjectInstancesOfSubClass, Strings.Intrasis,
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                IDbTransaction transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    _dbSession.DbFacade.MetaDAO.CreateDeleteMetadataEvent(subClassDef.ObjectDef.Definition);
                    _dbSession.DbFacade.MetaDAO.DeleteSubClassDef(subClassDef);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    this.HandleDbTransactionException(ex, _dbSession);
                    throw;
                }

                TreeItemViewModel tiToRemove = _selectedTreeItem;
                _selectedTreeItem.Parent.IsSelected = true;
                DetachNode(tiToRemove, false);
                _selectedTreeItem.Children.Remove(tiToRemove);
            }
            else if (_selectedTreeItem.NodeType == TreeItemNodeType.ClassSymbol)
            {
                var symbolDef = (SymbolDef)_selectedTreeItem.Entity;
                // The ClassDef is three levels up: the symbol node sits under the geo object node,
                // which sits under the geo objects folder of the class node.
                var classDef = (ClassDef)_selectedTreeItem.Parent.Parent.Parent.Entity;

                // A symbol used by any geo object, or listed among the class's default symbols,
                // cannot be deleted.
                if (_dbSession.DbFacade.GeoObjectCountForSymbolDef(symbolDef.SymbolId) > 0)
                {
                    DialogService.Instance.ShowMessageBox(this,
                        Strings.ThereIsAtLeastOneGeoObjectUsingThisSymbolDef, Strings.Intrasis,
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                if (classDef.DefaultSymbolDefs.Contains(symbolDef))
                {
                    DialogService.Instance.ShowMessageBox(this,
                        Strings.DefaultSymbolsCannotBeDeleted, Strings.Intrasis,
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                IDbTransaction transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    _dbSession.DbFacade.MetaDAO.CreateDeleteMetadataEvent(symbolDef.Definition);
                    _dbSession.DbFacade.MetaDAO.DeleteSymbolDef(symbolDef);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    this.HandleDbTransactionException(ex, _dbSession);
                    throw;
                }

                TreeItemViewModel tiToRemove = _selectedTreeItem;
                _selectedTreeItem.Parent.IsSelected = true;
                DetachNode(tiToRemove, false);
                _selectedTreeItem.Children.Remove(tiToRemove);
            }
            else if (_selectedTreeItem.NodeType == TreeItemNodeType.VersionRef)
            {
                var versionReference = (VersionReference)_selectedTreeItem.Entity;

                // A version reference still referenced by definitions is kept. Unlike the other
                // branches, this branch writes no metadata event, only the delete.
                if (_dbSession.DbFacade.DefinitionCountForVersionReference(versionReference.VersionReferenceId) != 0)
                {
                    DialogService.Instance.ShowMessageBox(this,
                        Strings.ThereAreDefinitionsConnectedToThisVersionReference, Strings.Intrasis,
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                IDbTransaction transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    _dbSession.DbFacade.MetaDAO.DeleteVersionReference(versionReference);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    this.HandleDbTransactionException(ex, _dbSession);
                    throw;
                }

                TreeItemViewModel tiToRemove = _selectedTreeItem;
                _selectedTreeItem.Parent.IsSelected = true;
                DetachNode(tiToRemove, false);
                _selectedTreeItem.Children.Remove(tiToRemove);
            }
            else if (_selectedTreeItem.NodeType == TreeItemNodeType.InfoGroup)
            {
                var infoGroupDef = (InfoGroupDef)_selectedTreeItem.Entity;

                // An info group with classes connected to it cannot be deleted.
                if (infoGroupDef.ClassDefs.Any())
                {
                    DialogService.Instance.ShowMessageBox(this,
                        Strings.ThereAreClassesConnectedToThisInfoGroup, Strings.Intrasis,
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                IDbTransaction transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    _dbSession.DbFacade.MetaDAO.CreateDeleteMetadataEvent(infoGroupDef.Definition);
                    _dbSession.DbFacade.MetaDAO.DeleteInfoGroupDef(infoGroupDef);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    this.HandleDbTransactionException(ex, _dbSession);
                    throw;
                }

                TreeItemViewModel tiToRemove = _selectedTreeItem;
                _selectedTreeItem.Parent.IsSelected = true;
                DetachNode(tiToRemove, false);
                _selectedTreeItem.Children.Remove(tiToRemove);
            }
            else if (_selectedTreeItem.NodeType == TreeItemNodeType.Relation)
            {
                var relationDef = (RelationDef)_selectedTreeItem.Entity;

                // Use by object relations or by relation rules blocks deletion. When both exist,
                // the object-relation message is shown.
                if (relationDef.ObjectRels.Any() || relationDef.RelationRules.Any())
                {
                    string msgConst = relationDef.ObjectRels.Any() ? 
                        Strings.ThereAreRelationsUsingThisRelationDef : Strings.ThereAreRelationRulesUsingThisRelationDef;

                    DialogService.Instance.ShowMessageBox(this,
                        msgConst, Strings.Intrasis,
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                IDbTransaction transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    _dbSession.DbFacade.MetaDAO.CreateDeleteMetadataEvent(relationDef.Definition);
                    _dbSession.DbFacade.MetaDAO.DeleteRelationDef(relationDef);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    this.HandleDbTransactionException(ex, _dbSession);
                    throw;
                }

                TreeItemViewModel tiToRemove = _selectedTreeItem;
                _selectedTreeItem.Parent.IsSelected = true;
                DetachNode(tiToRemove, false);
                _selectedTreeItem.Children.Remove(tiToRemove);
            }
            else if (_selectedTreeItem.NodeType == TreeItemNodeType.RelationType)
            {
                var relationTypeDef = (RelationTypeDef)_selectedTreeItem.Entity;

                // A relation type that still has relation definitions cannot be deleted.
                if (relationTypeDef.RelationDefs.Any())
                {
                    DialogService.Instance.ShowMessageBox(this,
                        Strings.ThereAreRelationsOfRelationType, Strings.Intrasis,
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                IDbTransaction transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    _dbSession.DbFacade.MetaDAO.CreateDeleteMetadataEvent(relationTypeDef.Definition);
                    _dbSession.DbFacade.MetaDAO.DeleteRelationTypeDef(relationTypeDef);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    this.HandleDbTransactionException(ex, _dbSession);
                    throw;
                }

                TreeItemViewModel tiToRemove = _selectedTreeItem;
                _selectedTreeItem.Parent.IsSelected = true;
                DetachNode(tiToRemove, false);
                _selectedTreeItem.Children.Remove(tiToRemove);
            }
            else
                throw new NotImplementedException();
        }

        /// <summary>
        /// The parent is captured before DiscardUnsavedNodes disposes the placeholders, then
        /// selected through IsSelected so the tree highlight follows. Every unsaved node is
        /// discarded, not just the selected one.
        /// </summary>
        private void CancelAction(object param)
        {
            if (_selectedTreeItem == null)
                return;

            TreeItemViewModel treeItemToSelect = _selectedTreeItem.Parent;
            DiscardUnsavedNodes();
            treeItemToSelect.IsSelected = true;
        }

        /// <summary>
        /// Clones the selected attribute definition or subclass in the database and adds a node for
        /// the copy under the same parent, sorted by name. Because _forceSelections is set, the
        /// copy is selected without the preview event.
        /// </summary>
        private void CloneAction(object param)
        {
            _forceSelections = true;
            if (_selectedTreeItem.NodeType == TreeItemNodeType.Attribute)
            {
                //This defintion was selected, so use it as a template
                AttributeDef clonedDef;
                IDbTransaction transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    var originalDef = (AttributeDef)_selectedTreeItem.Entity;
                    // Saving the clone and writing its created-by-cloning event happen in the same
                    // transaction, so a failure rolls back both.
                    clonedDef = _dbSession.DbFacade.MetaDAO.CloneAttributeDef(originalDef) as AttributeDef;
                    _dbSession.DbFacade.SaveNewEntity(clonedDef);

                    Definition definition = clonedDef.Definition;
                    string des = string.Format(Strings._0_1_wasCreatedByCloning, definition.GetTypeName(), definition.Name);
                    _dbSession.DbFacade.MetaDAO.CreateMetadataEvent(des, definition, EventType.MetadataCreated);

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    this.HandleDbTransactionException(ex, _dbSession);
                    throw;
                }

                var tiClone = new TreeItemViewModel(clonedDef, _selectedTreeItem.Parent, ContextMenuBuilder);
                InsertChildNode(tiClone, _selectedTreeItem.Parent);
                tiClone.IsSelected = true;
            }
            else if (_selectedTreeItem.NodeType == TreeItemNodeType.SubClass)
            {
                SubClassDef clonedDef;
                IDbTransaction transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    var originalDef = (SubClassDef)_selectedTreeItem.Entity;
                    clonedDef = _dbSession.DbFacade.MetaDAO.CloneSubClassDef(originalDef) as SubClassDef;
                    _dbSession.DbFacade.SaveNewEntity(clonedDef);

                    Definition definition = clonedDef.ObjectDef.Definition;
                    string des = string.Format(Strings._0_1_wasCreatedByCloning, definition.GetTypeName(), definition.Name);
                    // The subclass clone's event is linked to both the clone's definition and the
                    // definition of the original subclass's class.
                    _dbSession.DbFacade.MetaDAO.CreateMetadataEvent(des, new List<IDefinition> { definition, 
                        originalDef.Class.ObjectDef.Definition}, EventType.MetadataCreated);

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    this.HandleDbTransactionException(ex, _dbSession);
                    throw;
                }

                var tiClone = new TreeItemViewModel(clonedDef, _selectedTreeItem.Parent, ContextMenuBuilder);
                // Attribute members are added before the clone node is inserted, so it appears
                // with its children. PopulateClassAttributes hooks the member nodes, and
                // InsertChildNode hooks the clone itself.
                PopulateClassAttributes(clonedDef.ObjectDef.AttributeMembers, tiClone);
                InsertChildNode(tiClone, _selectedTreeItem.Parent);
                tiClone.IsSelected = true;
            }
            else
                throw new NotImplementedException();
            _forceSelections = false;
        }

        /// <summary>
        /// Starts a new attribute on a class or subclass by adding two placeholders: an Attribute
        /// node in the attributes folder, and a selected ClassAttribute node under the selected
        /// node. The definition node goes into UnsavedNodes first, so RefreshFromSave can give it
        /// the AttributeDef of the saved member. Cancel removes both.
        /// </summary>
        private void NewAttributeAction(object parameter)
        {
            if (_selectedTreeItem.NodeType == TreeItemNodeType.Class ||
                _selectedTreeItem.NodeType == TreeItemNodeType.SubClass)
            {
                var tiAttributeDef = new TreeItemViewModel(TreeItemNodeType.Attribute, _attributesNode, CancellationContextMenuBuilder);
                InsertChildNode(tiAttributeDef, _attributesNode);
                tiAttributeDef.PropertyChanged += Node_PropertyChanged;

                var tiClassAttribute = new TreeItemViewModel(TreeItemNodeType.ClassAttribute, _selectedTreeItem, CancellationContextMenuBuilder);
                InsertChildNode(tiClassAttribute, _selectedTreeItem);
                tiClassAttribute.PropertyChanged += Node_PropertyChanged;

                tiClassAttribute.Parent.IsExpanded = true;
                tiClassAttribute.IsSelected = true;
                UnsavedNodes.Add(tiAttributeDef);
                UnsavedNodes.Add(tiClassAttribute);
            }
            else
                throw new NotImplementedException();
        }

        /// <summary>
        /// For a class or subclass, the handler is attached only while the modal dialog is shown,
        /// so each connection made in it rebuilds the selected node at once.
        /// </summary>
        private void ConnectAction(object parameter)
        {
            if (_selectedTreeItem.NodeType == TreeItemNodeType.Class)
            {
                var classDef = (ClassDef)_selectedTreeItem.Entity;
                var vm = new ConnectAttributeViewModel(_dbSession, classDef.ObjectDef);
                vm.OnAttributeConnected += ConnectAttribute_OnAttributeConnected;
                DialogService.Instance.ShowDialog<ConnectAttributeDialog>(this, vm);
                vm.OnAttributeConnected -= ConnectAttribute_OnAttributeConnected;
            }
            else if (_selectedTreeItem.NodeType == TreeItemNodeType.SubClass)
            {
                var subclassDef = (SubClassDef)_selectedTreeItem.Entity;
                var vm = new ConnectAttributeViewModel(_dbSession, subclassDef.ObjectDef);
                vm.OnAttributeConnected += ConnectAttribute_OnAttributeConnected;
                DialogService.Instance.ShowDialog<ConnectAttributeDialog>(this, vm);
                vm.OnAttributeConnected -= ConnectAttribute_OnAttributeConnected;
            }
            else if (_selectedTreeItem.NodeType == TreeItemNodeType.ClassGeoObjectsFolder)
            {
                var classDef = (ClassDef)_selectedTreeItem.Parent.Entity;
                var vm = new ConnectGeoObjectTypeViewModel(_dbSession, classDef.ObjectDef);
                // Connecting a geo object type rebuilds the folder only when the dialog returns
                // true; a false or null result ends here.
                bool? res = DialogService.Instance.ShowDialog<ConnectGeoObjectType>(this, vm);

                if (res.GetValueOrDefault() == false)
                    return;

                IsConnectingNewGeObject = true;

                PopulateClassGeoObjectsNode(_selectedTreeItem, classDef);
                _selectedTreeItem.IsExpanded = true;

                // The new geo object node is found by name, and its first child, a symbol, is
                // selected. First throws if no child has that name or the node has no symbols.
                TreeItemViewModel newNode = _selectedTreeItem.Children.First(ti => ti.Name == vm.SelectedGeoObjectDef.Name);
                newNode.IsExpanded = true;
                newNode.Children.First().IsSelected = true;

                IsConnectingNewGeObject = false;
            }
            else
                throw new NotImplementedException();
        }

        /// <summary>
        /// IsForSubClass on the dialog view model decides whether the selected node's entity is
        /// cast to SubClassDef or ClassDef. That node's children are then rebuilt in place.
        /// </summary>
        private void ConnectAttribute_OnAttributeConnected(object sender, EventArgs e)
        {
            if (((ConnectAttributeViewModel)sender).IsForSubClass)
            {
                var subclassDef = (SubClassDef)_selectedTreeItem.Entity;
                PopulateSubclassNode(_selectedTreeItem, subclassDef);
            }
            else
            {
                var classDef = (ClassDef)_selectedTreeItem.Entity;
                PopulateClassNode(_selectedTreeItem, classDef);
            }
        }

        /// <summary>
        /// Removes the link between the selected class attribute or class geo object and its owner,
        /// after checking that no object instance uses it, then rebuilds the affected part of the
        /// tree.
        /// </summary>
        private void DisconnectAction(object parameter)
        {
            if (_selectedTreeItem.NodeType == TreeItemNodeType.ClassAttribute)
            {
                var attributeMember = (AttributeMember)_selectedTreeItem.Entity;
                ObjectDef objectDef = attributeMember.ObjectDef;

                if (attributeMember.AttributeDef.ControlAttributeMembers.Any())
                {
                    DialogService.Instance.ShowMessageBox(this,
                        Strings.ThisAttributeControlsVisibilityOfAlternatives,
                        Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                int attributeId = attributeMember.AttributeDef.MetaId;
                // An ObjectDef here belongs to a class or a subclass. Objects are listed by its
                // first ClassDef when it has one, otherwise by its first SubClassDef. Any object
                // holding an attribute with this definition's MetaId blocks the disconnect.
                IList<IObject> objects = objectDef.ClassDefs.Any()
                    ? _dbSession.DbFacade.ListObjectsByClass(objectDef.ClassDefs.First().MetaId)
                    : _dbSession.DbFacade.ListObjectsBySubClass(objectDef.SubClassDefs.First().MetaId);
                foreach (IObject obj in objects)
                {
                    if (obj.Attributes.Any(a => a.MetaId == attributeId))
                    {
                        DialogService.Instance.ShowMessageBox(this,
                            Strings.ThereAreAttributesUsingThisAttributeDefinition,
                            Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }
                IDbTransaction transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    objectDef.DisconnectAttributeDef(attributeMember.AttributeDef);

                    /* create metadata event, connect with object and type definition */
                    Definition definition = objectDef.Definition;
                    string des = string.Format(Strings._0_1_wasEditedAttribute_2_wasDisconnected, definition.GetTypeName(),
                        definition.Name, attributeMember.AttributeDef.Definition.Name);
                    _dbSession.DbFacade.MetaDAO.CreateMetadataEvent(des, definition, EventType.MetadataEdited);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    this.HandleDbTransactionException(ex, _dbSession);
                    throw;
                }

                // The parent class or subclass node is rebuilt from the ObjectDef, which drops the
                // selected node; the parent is then selected.
                if (_selectedTreeItem.Parent.Entity is ClassDef)
                    PopulateClassNode(_selectedTreeItem.Parent, objectDef.ClassDefs.First());
                else
                    PopulateSubclassNode(_selectedTreeItem.Parent, objectDef.SubClassDefs.First());

                _selectedTreeItem.Parent.IsSelected = true;
            }
            else if (_selectedTreeItem.NodeType == TreeItemNodeType.ClassGeoObject)
            {
                var classDef = (ClassDef)_selectedTreeItem.Parent.Parent.Entity;
                var geoObjectDef = (GeoObjectDef)_selectedTreeItem.Entity;
                // Any object of the class with a geo relation to a geo object of this type blocks
                // the disconnect. The message names the selected node.
                foreach (IObject obj in _dbSession.DbFacade.ListObjectsByClass(classDef.MetaId))
                {
                    if (obj.GeoRels.Any(geoRel => geoRel.GeoObject.Meta.MetaId == geoObjectDef.MetaId))
                    {
                        DialogService.Instance.ShowMessageBox(this,
                            string.Format(Strings.ObjectsInTheClassHasConnectedGeoObjects,
                                _selectedTreeItem.Name),
                            Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }

                IDbTransaction transaction = _dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
                try
                {
                    _dbSession.DbFacade.MetaDAO.DisconnectGeoObjectDef(classDef.ObjectDef, geoObjectDef);

                    /* create metadata event, connect with object and type definition */
                    Definition definition = classDef.ObjectDef.Definition;
                    string des = string.Format(Strings._0_1_wasEditedGeoObject_2_wasDisconnected, definition.GetTypeName(),
                        definition.Name, geoObjectDef.Definition.Name);
                    _dbSession.DbFacade.MetaDAO.CreateMetadataEvent(des, definition, EventType.MetadataEdited);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    this.HandleDbTransactionException(ex, _dbSession);
                    throw;
                }

                // Selecting the parent folder first makes it _selectedTreeItem once the change is
                // accepted, so the next call rebuilds that folder without the disconnected geo
                // object.
                _selectedTreeItem.Parent.IsSelected = true;
                PopulateClassGeoObjectsNode(_selectedTreeItem, classDef);
            }
            else
                throw new NotImplementedException();
        }

        /// <summary>
        /// After a confirmed import, the facade cache is cleared and the whole tree is rebuilt
        /// through SetDbSession, which selects the root again.
        /// </summary>
        private void ImportClassDefinitionAction(object parameter)
        {
            var importCdf = new ImportMetadataDialogViewModel(_dbSession, null, ImportMetadataDialogViewModel.ImportType.ClassDefImport);
            bool? res = DialogService.Instance.ShowDialog<ImportMetadataDialog>(this, importCdf);

            if (res.HasValue && res.Value)
            {
                _dbSession.DbFacade.ClearCache();
                SetDbSession(_dbSession);
            }
        }

        private void ImportSubclassDefinitionAction(object parameter)
        {
            // From the classes folder menu the selection is not a ClassDef, so cd is null and is
            // passed to the dialog that way.
            ClassDef cd = SelectedTreeItem?.Entity as ClassDef;

            var importCdf = new ImportMetadataDialogViewModel(_dbSession, cd, ImportMetadataDialogViewModel.ImportType.SubClassDefImport);
            bool? res = DialogService.Instance.ShowDialog<ImportMetadataDialog>(this, importCdf);

            if (res.HasValue && res.Value)
            {
                _dbSession.DbFacade.ClearCache();
                SetDbSession(_dbSession);
            }
        }

        /// <summary>
        /// Only sets the ChangeOrder flag; the reordering itself is left to whatever observes the
        /// property.
        /// </summary>
        private void ChangeOrderAction(object parameter)
        {
            ChangeOrder = true;
        }

        /// <summary>
        /// Opens the backup dialog with the IdfFile's site path and the current session.
        /// </summary>
        private void BackupDatabaseAction(object parameter)
        {
            var vm = new BackUpDbViewModel(_dbSession.IdfFile.SitePath, _dbSession);
            DialogService.Instance.ShowDialog<BackUpDbDialog>(this, vm);
        }

        #endregion Menu actions

        #endregion Internal methods
    }
}
