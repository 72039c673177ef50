/*
 * Builds and maintains the object tree of one database session: the database node, an objects
 * folder of visible info groups and their classes, and a selection folder of chosen public ids.
 * SetDbSession rebuilds all of it. Class and subclass-group nodes start with a placeholder child
 * and read from DbFacade on first expansion, through LazyNode_PropertyChanged and LoadChildren.
 * Database events reach DbEventUpdateHandler through a DbEventListener; the handler prunes deleted
 * objects, renames edited ones and reloads or rebuilds. Each node's context menu comes from
 * BuildContextMenu, which routes actions to the commands passed in.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Menus;
using Zentafen.UIComponents.Dialogs;

namespace Zentafen.IntrasisApp.Components.ViewModels
{
    /// <summary>
    /// The database view's object tree: the database node holds the objects folder (info groups,
    /// then their classes) and the selection folder. A class node loads its objects when first
    /// expanded, grouped by subclass when the class has subclassed objects.
    /// </summary>
    public class ObjectTreeViewModel : BaseViewModel
    {
        private readonly DatabaseViewViewModel _databaseViewViewModel;
        private readonly DatabaseViewContent _databaseViewContent;
        /// <summary>
        /// Supplied by the owner; this class only executes them from context menus, with arguments
        /// chosen by node kind.
        /// </summary>
        private readonly ICommand _openThumbnailCommand;
        private readonly ICommand _openTableViewCommand;
        private readonly ICommand _queryDialogCommand;
        private readonly ICommand _dbAdminCommand;
        private readonly ICommand _newObjectCommand;
        /// <summary>
        /// Made in the constructor with DbEventUpdateHandler as its callback; DisposeAndCleanUp
        /// unregisters it.
        /// </summary>
        private readonly DbEventListener _dbEventListener;
        private IDbSession _dbSession;

        public ObjectTreeViewModel(DatabaseViewViewModel databaseViewViewModel, DatabaseViewContent databaseViewContent,
            ICommand browseObjectCommand, ICommand openThumbnailCommand, ICommand openTableViewCommand,
            ICommand queryDialogCommand, ICommand dbAdminCommand, ICommand newObjectCommand)
        {
            _databaseViewViewModel = databaseViewViewModel;
            _databaseViewContent = databaseViewContent;
            BrowseObjectCommand = browseObjectCommand;
            _openThumbnailCommand = openThumbnailCommand;
            _openTableViewCommand = openTableViewCommand;
            _queryDialogCommand = queryDialogCommand;
            _dbAdminCommand = dbAdminCommand;
            _newObjectCommand = newObjectCommand;
            ObjectTreeItems = new ObservableCollection<ObjectTreeItemViewModel>();
            _dbEventListener = new DbEventListener(DbEventUpdateHandler);
        }

        public ObservableCollection<ObjectTreeItemViewModel> ObjectTreeItems { get; }

        public SelectionNodeTreeItemViewModel SelectionNode { get; private set; }

        public ICommand BrowseObjectCommand { get; }

        public void SetDbSession(IDbSession dbSession)
        {
            _dbSession = dbSession;
            // Every call starts over: all nodes, loaded objects and the selection folder are
            // replaced. This is why DbEventUpdateHandler restores the selection after calling it.
            ObjectTreeItems.Clear();
            // The database node shows the .idf file name, or the view content's name when there is
            // no file.
            var dbNode = new ObjectTreeItemViewModel(dbSession, TreeItemNodeType.DatabaseNode, _databaseViewContent.IdfFile?.Name ?? _databaseViewContent.Name, null, BuildContextMenu);
            var objectsNode = new ObjectTreeItemViewModel(dbSession, TreeItemNodeType.ObjectsNode, dbNode, BuildContextMenu) { IsExpanded = true };
            // Class ids that have objects, kept in a set for lookup. A class without objects gets
            // no node, so its first new object forces a rebuild in DbEventUpdateHandler.
            var classesWithObjects = new HashSet<int>(dbSession.DbFacade.ListClassesWithObjects().Select(c => c.MetaId));
            // Hidden info groups are skipped; the rest come in InfoGroupOrder, and their classes
            // in ClassOrder.
            foreach (var infoGroup in dbSession.DbFacade.ListEntitiesOfIType<IInfoGroupDef>().Where(g => g.IsVisible).OrderBy(g => g.InfoGroupOrder))
            {
                var infoGroupNode = new ObjectTreeItemViewModel(dbSession, infoGroup, objectsNode, BuildContextMenu);
                foreach (var classDef in infoGroup.ClassDefs.Where(c => c.ObjectDef.IsVisible && classesWithObjects.Contains(c.MetaId)).OrderBy(c => c.ClassOrder))
                {
                    infoGroupNode.Children.Add(NewLazyNode(new ObjectTreeItemViewModel(dbSession, classDef, infoGroupNode, BuildContextMenu)));
                }
                // An info group whose classes are all hidden or empty is left out.
                if (infoGroupNode.Children.Any())
                    objectsNode.Children.Add(infoGroupNode);
            }
            SelectionNode = new SelectionNodeTreeItemViewModel(dbSession, dbNode, BuildContextMenu);
            dbNode.Children.Add(objectsNode);
            dbNode.Children.Add(SelectionNode);
            ObjectTreeItems.Add(dbNode);
        }

        /// <summary>
        /// Takes a public id or a sequence of them; ids already in the selection folder are skipped.
        /// </summary>
        public void AddToSelectionAction(object param)
        {
            // The int case must come before the sequence case. A node matches only when it is an
            // object node, and any other argument adds nothing.
            IEnumerable<int> publicIds = param switch
            {
                int publicId => new[] { publicId },
                IEnumerable<int> ids => ids,
                ObjectTreeItemViewModel { NodeType: TreeItemNodeType.ObjectNode } node => new[] { node.NodeDataId },
                _ => Enumerable.Empty<int>(),
            };
            // Needs SetDbSession first, since SelectionNode is null until then. present.Add both
            // tests and records an id, so ids repeated within the input are added once too: with 5
            // in the folder, the input 5, 7, 7 adds only 7.
            var present = new HashSet<int>(SelectionNode.Children.Select(c => c.NodeDataId));
            foreach (int publicId in publicIds.Where(present.Add).ToList())
            {
                SelectionNode.Children.Add(new ObjectTreeItemViewModel(_dbSession, publicId, SelectionNode, BuildContextMenu));
            }
        }

        public void ShowSelectionNodeObjects()
        {
            SelectionNode.IsExpanded = true;
            SelectionNode.IsSelected = true;
        }

        public void Activate() => _dbEventListener.Activate();

        public void Deactivate() => _dbEventListener.Deactivate();

        protected override void DisposeAndCleanUp()
        {
            _dbEventListener.Unregister();
            base.DisposeAndCleanUp();
        }

        /// <summary>
        /// A class or group node gets the Loading... placeholder; its objects are read when it is
        /// first expanded.
        /// </summary>
        private ObjectTreeItemViewModel NewLazyNode(ObjectTreeItemViewModel node)
        {
            // The placeholder child marks the node as unloaded. LazyNode_PropertyChanged loads
            // only while the placeholder is the first child, so later expansions do not read
            // again.
            node.Children.Add(new ObjectTreeItemViewModel(_dbSession, node));
            node.PropertyChanged += LazyNode_PropertyChanged;
            return node;
        }

        private void LazyNode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var node = (ObjectTreeItemViewModel)sender;
            // A node that loaded no objects has no first child, so it is not read again either.
            if (e.PropertyName != ObjectTreeItemViewModel.IsExpandedProperty || !node.IsExpanded
                || node.Children.FirstOrDefault()?.NodeType != TreeItemNodeType.DummyChildObjectNode)
                return;
            // Busy for the whole load; the using ends the section even when reading throws.
            using (new BusySection())
            {
                LoadChildren(node);
            }
        }

        private void LoadChildren(ObjectTreeItemViewModel node)
        {
            // Removes the placeholder, or on a reload the old children.
            node.Children.Clear();
            if (node.NodeType == TreeItemNodeType.ClassNode)
            {
                // Only subclasses that have objects become group nodes; with none, the objects
                // hang straight under the class.
                var subClasses = _dbSession.DbFacade.ListSubClassesWithObjects(node.NodeDataId);
                if (subClasses.Count == 0)
                {
                    AddObjectNodes(node, _dbSession.DbFacade.ListObjectsByClass(node.NodeDataId));
                    return;
                }
                foreach (var subClass in subClasses.OrderBy(s => s.Name))
                {
                    // Each subclass group is itself lazy and loads through GetObjects with its own
                    // id.
                    node.SortedInsertChildNode(NewLazyNode(new ObjectTreeItemViewModel(_dbSession, subClass, subClass.Name, node, BuildContextMenu)));
                }
                // Objects without a subclass get a last group with id -1, appended after the
                // sorted subclass groups. It is made only when such objects exist, which costs a
                // listing of the class's objects now.
                if (GetObjects(node, -1).Any())
                {
                    node.Children.Add(NewLazyNode(new ObjectTreeItemViewModel(_dbSession, -1, Strings.NotGroupedObjects, node, BuildContextMenu)));
                }
            }
            else
            {
                // A group node reads with its parent class node and its own id, so id -1 picks the
                // class's ungrouped objects.
                AddObjectNodes(node, GetObjects(node.Parent, node.NodeDataId));
            }
        }

        /// <summary>
        /// The objects of a class node, of one of its subclasses, or (subClassId -1) those with no
        /// subclass.
        /// </summary>
        private IList<IObject> GetObjects(ObjectTreeItemViewModel classNode, int subClassId)
        {
            // Id -1, as the ungrouped node uses, or any negative id filters the class's objects to
            // those whose SubClassId is null.
            return subClassId >= 0
                ? _dbSession.DbFacade.ListObjectsBySubClass(subClassId)
                : _dbSession.DbFacade.ListObjectsByClass(classNode.NodeDataId).Where(o => o.SubClassId == null).ToList();
        }

        private void AddObjectNodes(ObjectTreeItemViewModel parent, IEnumerable<IObject> objects)
        {
            // Object nodes are keyed and ordered by public id, ascending.
            foreach (var obj in objects.OrderBy(o => o.PublicId))
            {
                parent.Children.Add(new ObjectTreeItemViewModel(_dbSession, obj.PublicId, parent, BuildContextMenu));
            }
        }

        private IEnumerable<ObjectTreeItemViewModel> AllNodes()
        {
            // Roots plus all descendants, with a null child list counted as empty. It is walked
            // afresh on each call, so the handler sees removals made earlier in the same call.
            return ObjectTreeItems.SelectMany(n => new[] { n }.Concat(n.GetAllChildren() ?? Enumerable.Empty<ObjectTreeItemViewModel>()));
        }

        /// <summary>
        /// Deleted objects leave the tree; edited objects are renamed; a created object or a new
        /// subclass reloads the class node it belongs to, when that node is loaded. A class not
        /// shown yet rebuilds the tree.
        /// </summary>
        private void DbEventUpdateHandler(IList<DispatchedEvent> events)
        {
            // Events that come before SetDbSession, or on an empty tree, are ignored.
            if (_dbSession == null || ObjectTreeItems.Count == 0)
                return;
            var deleted = new HashSet<int>(events.Where(e => e.DeletedObject != null).Select(e => e.DeletedObject.PublicId));
            // Every node of a deleted public id is removed, in the objects folder and the
            // selection folder alike. ToList ends the walk before any removal.
            foreach (var node in AllNodes().Where(n => n.NodeType == TreeItemNodeType.ObjectNode && deleted.Contains(n.NodeDataId)).ToList())
            {
                node.Parent.Children.Remove(node);
            }
            var classesToReload = new HashSet<int>();
            // Edited ids are object ids, not public ids. Each is paired with its event's type, and
            // events that carry a deleted object are left out.
            var edited = events.Where(e => e.DeletedObject == null && e.EditedObjectIds != null).SelectMany(e => e.EditedObjectIds.Select(id => (e.TypeOfEvent, id)));
            foreach (var (type, objectId) in edited)
            {
                var obj = _dbSession.DbFacade.GetObjectByObjectId(objectId);
                // An object that can no longer be found is skipped.
                if (obj == null)
                    continue;
                // Only creation and a subclass change alter the nodes a class shows, so only they
                // mark the class for reload; every kind of edit renames.
                if (type == EventType.ObjectCreated || type == EventType.ObjectChangeSubClass)
                    classesToReload.Add(obj.ClassId);
                foreach (var node in AllNodes().Where(n => n.NodeType == TreeItemNodeType.ObjectNode && n.NodeDataId == obj.PublicId).ToList())
                {
                    node.UpdateName();
                    node.TriggerProperty(ObjectTreeItemViewModel.NameProperty);
                }
            }
            // Class nodes count here whether they are loaded or not.
            var classNodes = AllNodes().Where(n => n.NodeType == TreeItemNodeType.ClassNode).ToList();
            // A reload for a class with no node means the class had no objects when the tree was
            // built. For example, creating an object of class 7, absent so far, rebuilds the tree
            // so class 7 appears, then puts back the selection without the deleted ids.
            if (classesToReload.Any(id => classNodes.All(n => n.NodeDataId != id)))
            {
                var selected = SelectionNode.Children.Select(c => c.NodeDataId).Where(id => !deleted.Contains(id)).ToList();
                SetDbSession(_dbSession);
                AddToSelectionAction(selected);
                return;
            }
            // Otherwise only loaded class nodes reload; a node still holding its placeholder reads
            // fresh data when it is expanded.
            foreach (var classNode in classNodes.Where(n => classesToReload.Contains(n.NodeDataId)
                         && n.Children.FirstOrDefault()?.NodeType != TreeItemNodeType.DummyChildObjectNode))
            {
                LoadChildren(classNode);
            }
        }

        /// <summary>
        /// The commands of a node, by its kind; the table command gets what the main window opens a
        /// table of (nothing for the database, the class, the subclass, or the group's or the
        /// selection's object list).
        /// </summary>
        private List<MenuItem> BuildContextMenu(ObjectTreeItemViewModel node)
        {
            // Built for each node through the callback every node receives. Kinds not listed, such
            // as the objects folder, get an empty menu.
            var menu = new List<MenuItem>();
            switch (node.NodeType)
            {
                case TreeItemNodeType.DatabaseNode:
                    menu.Add(new MenuItemCommand(Strings.OpenAttributeTable, new RelayCommand(_ => _openTableViewCommand.Execute(null))));
                    menu.Add(new MenuItemCommand(Strings.Query, new RelayCommand(_ => _queryDialogCommand.Execute(node))));
                    // Enabled only while the shared new-object command can run.
                    menu.Add(new MenuItemCommand(Strings.CreateNewObjects, new RelayCommand(_ => _newObjectCommand.Execute(null), _ => _newObjectCommand.CanExecute(null))));
                    menu.Add(new MenuItemCommand(Strings.DatabaseAdmin, new RelayCommand(_ => _dbAdminCommand.Execute(null))));
                    break;
                case TreeItemNodeType.ClassNode:
                    menu.Add(new MenuItemCommand(Strings.OpenAttributeTable, new RelayCommand(_ => _openTableViewCommand.Execute(node.GetSourceClass()))));
                    menu.Add(new MenuItemCommand(Strings.Query, new RelayCommand(_ => _queryDialogCommand.Execute(node))));
                    menu.Add(new MenuItemCommand(Strings.Thumbnails, new RelayCommand(_ => _openThumbnailCommand.Execute(node))));
                    break;
                // A subclass group passes its subclass. When GetSourceSubClass gives null, the
                // command gets the group kind paired with the group's name and a delegate that
                // reads the objects through GetObjects.
                case TreeItemNodeType.GroupNode:
                    // Built before the group's id and name are set, so both are read when it runs.
                    menu.Add(new MenuItemCommand(Strings.OpenAttributeTable, new RelayCommand(_ => _openTableViewCommand.Execute(
                        node.GetSourceSubClass() ?? (object)new KeyValuePair<TreeItemNodeType, Tuple<string, GetTableObjectsDelegate>>(TreeItemNodeType.GroupNode,
                            Tuple.Create<string, GetTableObjectsDelegate>(node.Name, _ => GetObjects(node.Parent, node.NodeDataId)))))));
                    menu.Add(new MenuItemCommand(Strings.Thumbnails, new RelayCommand(_ => _openThumbnailCommand.Execute(node))));
                    break;
                case TreeItemNodeType.SelectionNode:
                    // The selection's table lists its objects only when it is opened. This command
                    // and every other selection command are disabled while the folder is empty.
                    menu.Add(new MenuItemCommand(Strings.OpenAttributeTable, new RelayCommand(_ => _openTableViewCommand.Execute(
                        new KeyValuePair<TreeItemNodeType, Tuple<string, GetTableObjectsDelegate>>(TreeItemNodeType.SelectionNode,
                            Tuple.Create<string, GetTableObjectsDelegate>(Strings.Selection, _ => SelectionNode.GetAllObjects()))), _ => SelectionNode.Children.Any())));
                    menu.Add(new MenuItemCommand(Strings.Browse, new RelayCommand(_ => BrowseObjectCommand.Execute(SelectionNode.GetAllObjects()), _ => SelectionNode.Children.Any())));
                    menu.Add(new MenuItemCommand(Strings.SelectInMap, new RelayCommand(_ => _databaseViewViewModel.SelectInMapByPublicId(new HashSet<int>(SelectionNode.Children.Select(c => c.NodeDataId))), _ => SelectionNode.Children.Any())));
                    // Delete empties the folder only; no object is deleted from the database.
                    menu.Add(new MenuItemCommand(Strings.Delete, new RelayCommand(_ => SelectionNode.Children.Clear(), _ => SelectionNode.Children.Any())));
                    break;
                case TreeItemNodeType.ObjectNode:
                    menu.Add(new MenuItemCommand(Strings.Browse, ImageCacheMgr.GetImage("TableBrowse"), new RelayCommand(_ => BrowseObjectCommand.Execute(node.GetSourceObject()))));
                    menu.Add(new MenuItemCommand(Strings.SelectInMap, new RelayCommand(_ => _databaseViewViewModel.SelectInMapByPublicId(new HashSet<int> { node.NodeDataId }))));
                    // Inside the selection folder, Delete removes just that node. Elsewhere the
                    // object is added by public id, which does nothing when it is already there.
                    if (node.IsInSelectionNode)
                        menu.Add(new MenuItemCommand(Strings.Delete, new RelayCommand(_ => SelectionNode.Children.Remove(node))));
                    else
                        menu.Add(new MenuItemCommand(Strings.AddToSelectionFolder, ImageCacheMgr.GetImage("AddToSelectionsFolder"), new RelayCommand(_ => AddToSelectionAction(node.NodeDataId))));
                    break;
            }
            return menu;
        }
    }
}
