/*
 * View model for one node in a database object tree: the database root, groups, the objects
 * folder, info groups, classes, single objects, selection folders, or a Loading placeholder child.
 * Each node keeps only its type and an integer id (meta id or public id) and fetches the backing
 * definition or object from the session's DbFacade when asked, so names and sources follow current
 * data. Children sit in an observable collection that SortedInsertChildNode keeps ordered by
 * binary search, and the expansion and selection setters raise change notifications only when the
 * value changes.
 */
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.Map;
using Zentafen.Project;
using Zentafen.UIBase;
using Zentafen.UIBase.Menus;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Zentafen.IntrasisApp.Components.ViewModels
{
    
    [DebuggerDisplay(" Name={Name}, NodeType={NodeType}, NodeDataId={NodeDataId}")]
    public class ObjectTreeItemViewModel : BaseViewModel
    {
        #region PrivateFields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isSelected;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isExpanded;
        /// <summary>
        /// Session whose DbFacade turns _nodeDataId back into objects and definitions in every
        /// lookup below.
        /// </summary>
        private readonly IDbSession _dbSession;
        #endregion //PrivateFields

        #region PublicFields
        /// <summary>
        /// Property-name strings passed to OnPropertyChanged; the selection folder subclass uses
        /// NameProperty to refresh its computed Name.
        /// </summary>
        public static string NameProperty { get { return nameof(Name); } }
        public static string IsExpandedProperty { get { return nameof(IsExpanded); } }
        public static string IsSelectedProperty { get { return nameof(IsSelected); } }
        #endregion //PublicFields

        #region Private Constructor(s)
        /// <summary>
        /// Meta id for class, info group and group nodes, public id for object nodes; stays -1 when
        /// a node has no backing item, which GetSourceSubClass reads as no subclass.
        /// </summary>
        private readonly int _nodeDataId = -1;

        /// <summary>
        /// Shared by every public constructor: creates the empty child list and, when a builder is
        /// given, builds the context menu at once with this node as sender, before the calling
        /// constructor has set Name, Icon or the id, so the builder sees them unset.
        /// </summary>
        private ObjectTreeItemViewModel(IDbSession dbSession, ObjectTreeItemViewModel parent, TreeItemNodeType nodeType, ContextMenuBuilder contextMenuBuilder)
        {
            _dbSession = dbSession;
            this.Children = new ObservableCollection<ObjectTreeItemViewModel>();
            this.Parent = parent;
            this.NodeType = nodeType;
            if (contextMenuBuilder != null)
                this.ContextMenu = contextMenuBuilder(this);
        }

        /// <summary>
        /// Used to create placeholder children nodes to cause a Loading... typed ObjectTreeItem which when expanded will call the
        /// Children Collection Change code back in Main window of the MVVM to deliver the real results in lazy fashion.
        /// If you take this away the Loading... child object when the parent node is expanded will never be displayed.
        /// </summary>
        /// <param name="parent"></param>
        public ObjectTreeItemViewModel(IDbSession dbSession, ObjectTreeItemViewModel parent)
            : this(dbSession, parent, TreeItemNodeType.DummyChildObjectNode, null)
        {
            Name = Translations.Strings.LoadingDots;
        }
        #endregion //PrivateConstructor(s)

        #region public CClassNode Constructor(s)
        /// <summary>
        /// Accepts only DatabaseNode, GroupNode and SelectionNode; any other type throws
        /// ApplicationException after the base constructor has already run the menu builder.
        /// </summary>
        public ObjectTreeItemViewModel(IDbSession dbSession, TreeItemNodeType nodeType, string name, ObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : this(dbSession, parent, nodeType, contextMenuBuilder)
        {
            Name = name;
            if (nodeType == TreeItemNodeType.DatabaseNode)
            {
                Icon = ImageCacheMgr.GetImage("Database");
                //Always sets this Database Root note expanded
                // else a Loading... node would appear and you would have to click that
                // after the Database objects have been loaded !
                IsExpanded = true;
            }
            else if (nodeType == TreeItemNodeType.GroupNode)
            {
                Icon = ImageCacheMgr.GetImage("GroupNode");
            }
            else if (nodeType == TreeItemNodeType.SelectionNode)
            {
                Icon = ImageCacheMgr.GetImage("SelectionsFolder");
            }
            else
            {
                throw new ApplicationException("Invalid NodeType: " + nodeType.ToString());
            }
        }

        //For Grouped nodes
        public ObjectTreeItemViewModel(IDbSession dbSession, int subClassId, string name, ObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : this(dbSession, parent, TreeItemNodeType.GroupNode, contextMenuBuilder)
        {
            // The id may be -1, as passed by the ISubClassDef overload for a null subclass.
            _nodeDataId = subClassId;
            Name = name;
            Icon = ImageCacheMgr.GetImage("GroupNode");
            // Ordinal match against the translated label marks the catch-all group;
            // SortedInsertChildNode appends it and the group search ranks it above any name, so it
            // stays last.
            IsGroupForNotGroupedObjects = string.CompareOrdinal(name, Translations.Strings.NotGroupedObjects) == 0;
        }

        /// <summary>
        /// For Grouped nodes
        /// </summary>
        /// <param name="dbSession"></param>
        /// <param name="subClass"></param>
        /// <param name="name"></param>
        /// <param name="parent"></param>
        /// <param name="contextMenuBuilder"></param>
        public ObjectTreeItemViewModel(IDbSession dbSession, ISubClassDef subClass, string name, ObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : this(dbSession, subClass == null ? -1 : subClass.MetaId, name, parent, contextMenuBuilder)
        {
        }

        /// <summary>
        /// For Grouped nodes
        /// </summary>
        /// <param name="dbSession"></param>
        /// <param name="subClassId"></param>
        /// <param name="name"></param>
        /// <param name="groupSelectionQuery"></param>
        /// <param name="parent"></param>
        /// <param name="contextMenuBuilder"></param>
        public ObjectTreeItemViewModel(IDbSession dbSession, int subClassId, string name, string groupSelectionQuery, ObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : this(dbSession, parent, TreeItemNodeType.GroupNode, contextMenuBuilder)
        {
            _nodeDataId = subClassId;
            Name = name;
            Icon = ImageCacheMgr.GetImage("GroupNode");
            // Only this overload sets GroupSelectionQuery; the other group constructors leave it
            // null.
            GroupSelectionQuery = groupSelectionQuery;
            IsGroupForNotGroupedObjects = string.CompareOrdinal(name, Translations.Strings.NotGroupedObjects) == 0;
        }
        #endregion //CClassNode Constructor(s)
        
        #region public CItemTypeNode Constructor
        public ObjectTreeItemViewModel(IDbSession dbSession, TreeItemNodeType nodeType, ObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : this(dbSession, parent, nodeType, contextMenuBuilder)
        {
            // Only ObjectsNode is accepted here, and the folder gets a fixed translated name.
            if (nodeType == TreeItemNodeType.ObjectsNode)
            {
                Name = Translations.Strings.Objects;
                Icon = ImageCacheMgr.GetImage("ObjectsFolder");
            }
            else
            {
                throw new ApplicationException("Invalid NodeType: " + nodeType.ToString());
            }
        }
        #endregion //CItemTypeNode Constructor

        #region public CClassNode Constructor
        public ObjectTreeItemViewModel(IDbSession dbSession, IInfoGroupDef infoGroupDef, ObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : this(dbSession, parent, TreeItemNodeType.InfoGroupNode, contextMenuBuilder)
        {
            // The id has to be set before UpdateName, which looks the definition up by
            // _nodeDataId.
            _nodeDataId = infoGroupDef.MetaId;
            this.UpdateName();
            Icon = ImageCacheMgr.GetImage("Folder");
        }
        #endregion //CClassNode Constructor

        #region public CItemNode Constructor
        public ObjectTreeItemViewModel(IDbSession dbSession, IClassDef classDef, ObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : this(dbSession, parent, TreeItemNodeType.ClassNode, contextMenuBuilder)
        {
            _nodeDataId = classDef.MetaId;
            this.UpdateName();
            // Icon colour comes from the class's object definition, medium-sized for class nodes
            // against small for object nodes.
            Icon = ImageCacheMgr.GetObjectColorImage(classDef.ObjectDef.Color, ImgUtils.ObjectColorImageType.Medium);
        }
        #endregion //CItemNode Constructor

        #region public CObjectNode Constructor
        public ObjectTreeItemViewModel(IDbSession dbSession, int publicId, ObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : this(dbSession, parent, TreeItemNodeType.ObjectNode, contextMenuBuilder)
        {
            // The public id must resolve to a class, because its ObjectDef colour is read without
            // a null check.
            IClassDef classDef = this._dbSession.DbFacade.GetObjectClassByPublicId(publicId);
            _nodeDataId = publicId;
            this.UpdateName();
            Icon = ImageCacheMgr.GetObjectColorImage(classDef.ObjectDef.Color, ImgUtils.ObjectColorImageType.Small);
        }
        #endregion //CObjectNode Constructor

        #region public Properties
        #region public TreeItemNodeType NodeType { get; protected set; }
        public TreeItemNodeType NodeType { get; protected set; }
        #endregion //NodeType

        #region public string Name { get; private set; }
        /// <summary>
        /// Virtual so subclasses can compute the label; the private setter is used only by
        /// constructors and UpdateName.
        /// </summary>
        public virtual string Name { get; private set; }

        #endregion //public string Name { get; private set; }

        #region public BitmapImage Icon { get; protected set; }
        public BitmapImage Icon { get; protected set; }
        #endregion //Icon

        public ObservableCollection<ObjectTreeItemViewModel> Children { get; }
        public ObjectTreeItemViewModel Parent { get; }
        /// <summary>
        /// Built once at construction; ReleaseContextMenu sets it to null and nothing here rebuilds
        /// it.
        /// </summary>
        public List<MenuItem> ContextMenu { get; protected set; }
        public string GroupSelectionQuery { get; }
        public bool IsGroupForNotGroupedObjects { get; }

        /// <summary>
        /// Assigning the current value returns early without a notification; the database root sets
        /// this to true in its constructor.
        /// </summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (this._isExpanded == value)
                    return;

                _isExpanded = value;
                this.OnPropertyChanged(IsExpandedProperty);
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (this._isSelected == value)
                    return;

                _isSelected = value;
                this.OnPropertyChanged(IsSelectedProperty);
            }

        }

        public int NodeDataId
        {
            get { return _nodeDataId; }
        }

        /// <summary>
        /// Each call queries the DbFacade again, with no caching; nodes that are not object nodes
        /// return null without a query.
        /// </summary>
        public IObject GetSourceObject()
        {
            return NodeType != TreeItemNodeType.ObjectNode
                ? null
                : _dbSession.DbFacade.GetObjectByPublicId(_nodeDataId);
        }

        public IClassDef GetSourceClass()
        {
            return NodeType != TreeItemNodeType.ClassNode
                ? null
                : _dbSession.DbFacade.Get<IClassDef>(_nodeDataId);
        }

        /// <summary>
        /// Null for nodes that are not groups and for groups whose id is -1, such as those built
        /// from a null subclass.
        /// </summary>
        public ISubClassDef GetSourceSubClass()
        {
            return NodeType != TreeItemNodeType.GroupNode || _nodeDataId < 0
                ? null
                : _dbSession.DbFacade.Get<ISubClassDef>(_nodeDataId);
        }

        public IInfoGroupDef GetSourceInfoGroup()
        {
            return NodeType != TreeItemNodeType.InfoGroupNode
                ? null
                : _dbSession.DbFacade.Get<IInfoGroupDef>(_nodeDataId);
        }

        /// <summary>
        /// Checks only the direct parent, not further ancestors.
        /// </summary>
        public bool IsInSelectionNode
        {
            get { return (Parent != null) && (Parent.NodeType == TreeItemNodeType.SelectionNode); }
        }

        /// <summary>
        /// Re-reads the label from the database for object, class and info-group nodes; other types
        /// keep their name. A class named "Pit" with code "A1" becomes "Pit (A1)", a blank code
        /// gives just "Pit", and an object that no longer resolves gets an empty name.
        /// </summary>
        public void UpdateName()
        {

            if (NodeType == TreeItemNodeType.ObjectNode)
            {
                IObject obj = _dbSession.DbFacade.GetObjectByPublicId(_nodeDataId);
                Name = obj != null ? obj.DisplayName() : "";
            }
            else if (NodeType == TreeItemNodeType.ClassNode)
            {
                IClassDef classDef = _dbSession.DbFacade.Get<IClassDef>(_nodeDataId);
                Name = string.IsNullOrWhiteSpace(classDef.ObjectDef.Code) ? classDef.Name : $"{classDef.Name} ({classDef.ObjectDef.Code})";
            }
            else if (NodeType == TreeItemNodeType.InfoGroupNode)
            {
                // The info group is fetched through the general IDefinition interface, and only
                // its Name is read.
                IDefinition subClass = _dbSession.DbFacade.Get<IDefinition>(_nodeDataId);
                Name = subClass.Name;
            }
        }
        #endregion //public Properties

        #region public Methods
        public void ReleaseContextMenu()
        {
            ContextMenu = null;
        }

        /// <summary>
        /// Builds the menu items for a node; the private constructor calls it once per node.
        /// </summary>
        public delegate List<MenuItem> ContextMenuBuilder(ObjectTreeItemViewModel sender);
        #endregion // public Methods

        /// <summary>
        /// Returns the direct children first, followed by each child's descendants in child order,
        /// built by recursion; a node without children returns null rather than an empty sequence,
        /// so callers must test for null. Each level copies its Children into a new list, so later
        /// changes to the collections do not alter the returned sequence.
        /// </summary>
        public IEnumerable<ObjectTreeItemViewModel> GetAllChildren()
        {
            if (!Children.Any())
                return null;

            IEnumerable<ObjectTreeItemViewModel> treeObjects = new List<ObjectTreeItemViewModel>(Children);
            foreach (ObjectTreeItemViewModel child in Children)
            {
                IEnumerable<ObjectTreeItemViewModel> childList = child.GetAllChildren();
                if (childList != null)
                    treeObjects = treeObjects.Concat(childList);
            }
            return treeObjects;
        }

        /// <summary>
        /// Inserts node at correct position, with correct sort order. Group nodes are sorted by name, Object nodes by Id. NotGroupedObjects are always sorted to the
        /// end.
        /// </summary>
        /// <param name="newNode"></param>
        /// handles sortedness of child nodes. If child are not sorted has no effect
        public void SortedInsertChildNode(ObjectTreeItemViewModel newNode)
        {
            // The catch-all group is always appended, and while the Loading placeholder is the
            // first child the list is not treated as sorted, so new nodes are appended too.
            if (newNode.IsGroupForNotGroupedObjects || (Children.Any() && Children[0].NodeType == TreeItemNodeType.DummyChildObjectNode))
            {
                Children.Add(newNode);
                return;
            }

            if (newNode.NodeType != TreeItemNodeType.ObjectNode)// For Group Node, sort by name
            {
                // Group nodes are placed by ordinal name; an equal name lands at the index of the
                // existing match, so the new node goes before it.
                int indexOfNode = GetBinarySearchIndexForGroupNode(newNode, 0, Children.Count - 1);
                if (indexOfNode < 0)
                    indexOfNode = ~indexOfNode;

                Children.Insert(indexOfNode, newNode);
                return;
            }
            else
            {
                // For Object Node, sort by Id
                int indexOfNode = GetBinarySearchIndexForObjectNode(newNode, 0, Children.Count - 1);
                if (indexOfNode < 0)
                    indexOfNode = ~indexOfNode;

                // Object nodes are placed by NodeDataId: with ids 3, 7, 12 and a new id 9 the
                // search sees 7 (smaller), then 12 (larger), and ends at low 2, so 9 is inserted
                // between 7 and 12.
                Children.Insert(indexOfNode, newNode);
                return;
            }
        }

        /// <summary>
        /// Recursive binary search over Children[low..high] that assumes ascending ids; it returns
        /// the index of an equal id, or else the insertion index.
        /// </summary>
        private int GetBinarySearchIndexForObjectNode(ObjectTreeItemViewModel item, int low, int high)
        {
            if (high < low)
                return low;

            int mid = low + (high - low) / 2;
            if (Children[mid].NodeDataId > item.NodeDataId)
                return GetBinarySearchIndexForObjectNode(item, low, mid - 1);
            else if (Children[mid].NodeDataId < item.NodeDataId)
                return GetBinarySearchIndexForObjectNode(item, mid + 1, high);
            else
                return mid;
        }

        /// <summary>
        /// The same search by ordinal name. A catch-all group at mid always counts as larger, so
        /// new groups land before it, and ordinal order puts uppercase before lowercase, so "Zone"
        /// sorts ahead of "ash".
        /// </summary>
        private int GetBinarySearchIndexForGroupNode(ObjectTreeItemViewModel item, int low, int high)
        {
            if (high < low)
                return low;

            int mid = low + (high - low) / 2;
            ObjectTreeItemViewModel tryNode = Children[mid];
            
            //Just to make sure
            if (tryNode.IsGroupForNotGroupedObjects || string.CompareOrdinal(tryNode.Name, item.Name) > 0)
                return GetBinarySearchIndexForGroupNode(item, low, mid - 1);
            else if (string.CompareOrdinal(tryNode.Name, item.Name) < 0)
                return GetBinarySearchIndexForGroupNode(item, mid + 1, high);
            else
                return mid;
        }

        /// <summary>
        /// returns the parent node, when this node is not of type nodeType
        /// </summary>
        /// <param name="nodeType"></param>
        /// <returns></returns>
        public ObjectTreeItemViewModel GetParentNodeNotOfType(TreeItemNodeType nodeType)
        {
            // Walks up from this node and returns the first node, this one included, whose type
            // differs from nodeType. The root returns null even if its own type differs, because
            // the Parent check comes first.
            if (Parent == null)
                return Parent;

            if (this.NodeType != nodeType)
                return this;


            return Parent.GetParentNodeNotOfType(nodeType);
        }

        internal ObjectTreeItemViewModel MakeSelectionCopy(ObjectTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
        {
            // Only object nodes can be copied. The copy resolves its class and name again from the
            // public id and takes the new parent and menu builder; children, expansion and
            // selection are not carried over.
            if (NodeType != TreeItemNodeType.ObjectNode)
                throw new NotSupportedException("Can only move Object nodes to selection.");

            return new ObjectTreeItemViewModel(_dbSession, _nodeDataId, parent, contextMenuBuilder);
        }
    }
}
