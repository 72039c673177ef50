/*
 * Wraps a schema entity, or a structural folder with no entity, as a node of the workspace tree,
 * holding its display name, icon, lock and hidden flags, children, parent link and context menu.
 * Entity-specific constructors pass a definition and visibility flag to a private constructor that
 * derives the name, which calls the public name-based constructor. That constructor sets name,
 * icon, children, parent and menu, and the outer bodies then assign IsLocked, IsHidden and Entity.
 * Some entity kinds also install a rule that decides whether the node is unlinked, evaluated at
 * construction and again on each UpdateLinkStatus call. Disposal walks the subtree and drops
 * references.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Imaging;
using Zentafen.Common;
using Zentafen.DbModel.Entities;
using Zentafen.Imaging;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Menus;

namespace Zentafen.DatabaseAdmin.ViewModels
{
    /// <summary>
    /// Represents an item in the workspace tree view.
    /// </summary>
    public class TreeItemViewModel : BaseViewModel
    {
        #region private fields
        private bool _isSelected;
        private bool _isExpanded;
        private bool _isUnlinked;
        /// <summary>
        /// Null for node kinds that have no link rule, which keeps IsUnlinked false for them.
        /// </summary>
        private readonly IsUnlinkedDelegate _isUnlinkedDelegate;
        #endregion

        #region public properties
        public object Entity { get; internal set; }
        public TreeItemNodeType NodeType { get; }
        public string Name { get; }

        public BitmapImage Icon { get; private set; }
        public ObservableCollection<TreeItemViewModel> Children { get; private set; }
        public TreeItemViewModel Parent { get; private set; }
        public List<MenuItem> ContextMenu { get; private set; }

        public bool IsLocked { get; }
        public bool IsHidden { get; }
        public bool IsUnlinked
        {
            get { return _isUnlinked; }
            private set
            {
                // Notifies only on an actual change, so repeated UpdateLinkStatus calls with the
                // same result stay silent.
                if (_isUnlinked == value) return;
                _isUnlinked = value;
                OnPropertyChanged(IsUnlinkedProperty);
            }
        }

        public void UpdateLinkStatus()
        {
            // Nodes built without a link rule never change their unlinked state here.
            if (_isUnlinkedDelegate == null) return;

            // Re-runs the rule against the current Entity, so callers can refresh the flag after
            // related data changes without rebuilding the node.
            IsUnlinked = _isUnlinkedDelegate();
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded == value) return;

                _isExpanded = value;
                OnPropertyChanged(IsExpandedProperty);
            }
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value) return;

                _isSelected = value;
                OnPropertyChanged(IsSelectedProperty);
            }
        }
        public static string IsExpandedProperty { get { return "IsExpanded"; } }
        public static string IsSelectedProperty { get { return "IsSelected"; } }
        public static string IsUnlinkedProperty { get { return "IsUnlinked"; } }

        #endregion

        #region constructors

        /// <summary>
        /// Called once per node to produce its menu items; a null builder leaves ContextMenu null.
        /// </summary>
        public delegate List<MenuItem> ContextMenuBuilder(TreeItemViewModel sender);

        /// <summary>
        /// Passing a null definition resolves to the private definition-based overload, so the node
        /// is named with the New_Bracketed placeholder, is not locked and is visible.
        /// </summary>
        public TreeItemViewModel(TreeItemNodeType treeItemNodeType, TreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : this(treeItemNodeType, null, true, parent, contextMenuBuilder)
        {
            Entity = null;
        }

        public TreeItemViewModel(InfoGroupDef infoGroupDef, TreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : this(TreeItemNodeType.InfoGroup, infoGroupDef.Definition, infoGroupDef.IsVisible, parent, contextMenuBuilder)
        {
            Entity = infoGroupDef;

            // An info group counts as unlinked when it has no class definitions.
            _isUnlinkedDelegate = () => Entity == null || !((InfoGroupDef)Entity).ClassDefs.Any();
            UpdateLinkStatus();
        }

        /// <summary>
        /// Goes straight to the name-based constructor, so IsLocked and IsHidden keep their default
        /// false.
        /// </summary>
        public TreeItemViewModel(DbSession session, VersionReference versionRef, TreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : this(TreeItemNodeType.VersionRef, versionRef.Name, parent, contextMenuBuilder)
        {
            Entity = versionRef;

            // Each evaluation asks the database for a definition count, so every UpdateLinkStatus
            // on this node costs a query.
            _isUnlinkedDelegate = () => Entity == null
                || session.DbFacade.DefinitionCountForVersionReference(((VersionReference)Entity).VersionReferenceId) == 0;
            UpdateLinkStatus();
        }

        /// <summary>
        /// The node type depends on the parent: under a ClassGeoObjectsFolder it becomes
        /// ClassGeoObject, otherwise GeoObject, so parent must be non-null here.
        /// </summary>
        public TreeItemViewModel(GeoObjectDef geoObjectDef, TreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : this(parent.NodeType == TreeItemNodeType.ClassGeoObjectsFolder
                ? TreeItemNodeType.ClassGeoObject
                : TreeItemNodeType.GeoObject, geoObjectDef.Definition, geoObjectDef.IsVisible, parent,contextMenuBuilder)
        {
            Entity = geoObjectDef;

            // A geo object counts as unlinked when it has no object definitions.
            _isUnlinkedDelegate = () => Entity == null || !((GeoObjectDef)Entity).ObjectDefs.Any();
            UpdateLinkStatus();
        }

        /// <summary>
        /// The name is passed explicitly from the attribute definition, and visibility comes from
        /// the member rather than the definition; no link rule is set.
        /// </summary>
        public TreeItemViewModel(AttributeMember attributeMember, TreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : this(TreeItemNodeType.ClassAttribute, attributeMember.AttributeDef.Definition
                , attributeMember.AttributeDef.Definition.Name, attributeMember.IsVisible, parent, contextMenuBuilder)
        {
            Entity = attributeMember;
        }

        public TreeItemViewModel(AttributeDef attributeDef, TreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : this(TreeItemNodeType.Attribute, attributeDef.Definition, attributeDef.Definition.Name, true
            , parent, contextMenuBuilder)
        {
            Entity = attributeDef;

            // An attribute definition counts as unlinked when it has no attribute members.
            _isUnlinkedDelegate = () => Entity == null || !((AttributeDef)Entity).AttributeMembers.Any();
            UpdateLinkStatus();
        }

        /// <summary>
        /// Lock state and visibility come from the class's ObjectDef, not from the ClassDef itself.
        /// </summary>
        public TreeItemViewModel(ClassDef classDef, TreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : this(TreeItemNodeType.Class, classDef.ObjectDef.Definition, classDef.ObjectDef.IsVisible,
                    parent, contextMenuBuilder)
        {
            Entity = classDef;
        }

        public TreeItemViewModel(SubClassDef subclassDef, TreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : this(TreeItemNodeType.SubClass, subclassDef.ObjectDef.Definition, subclassDef.ObjectDef.IsVisible, parent, contextMenuBuilder)
        {
            Entity = subclassDef;
        }

        public TreeItemViewModel(RelationDef relationDef, TreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : this(TreeItemNodeType.Relation, relationDef.Definition, true, parent, contextMenuBuilder)
        {
            Entity = relationDef;

            // A relation counts as unlinked when it has no relation rules.
            _isUnlinkedDelegate = () => Entity == null || !((RelationDef)Entity).RelationRules.Any();
            UpdateLinkStatus();
        }

        public TreeItemViewModel(RelationTypeDef relationTypeDef, TreeItemViewModel parent
                                 , ContextMenuBuilder contextMenuBuilder)
            : this(TreeItemNodeType.RelationType, relationTypeDef.Definition, relationTypeDef.Label
                , true, parent, contextMenuBuilder)
        {
            Entity = relationTypeDef;
        }

        public TreeItemViewModel(SymbolDef symbolDef, TreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : this(TreeItemNodeType.ClassSymbol, symbolDef.Definition, true, parent, contextMenuBuilder)
        {
            Entity = symbolDef;
        }

        private TreeItemViewModel(TreeItemNodeType nodeType, Definition definition, bool isVisible, TreeItemViewModel parent
            , ContextMenuBuilder contextMenuBuilder)

            : this(nodeType, definition, definition?.Name ?? Strings.New_Bracketed, isVisible, parent, contextMenuBuilder)
        {
        }

        private TreeItemViewModel(TreeItemNodeType nodeType, Definition definition, string name, bool isVisible
                                 , TreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
            : this(nodeType, name, parent, contextMenuBuilder)
        {
            // Only system definitions lock the node; a null definition leaves it unlocked.
            IsLocked = definition != null && definition.IsSystemDefinition;

            // Hidden is the inverse of visibility, e.g. isVisible false gives IsHidden true.
            IsHidden = !isVisible;
        }

        public TreeItemViewModel(TreeItemNodeType nodeType, string name, TreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
        {
            // Emptiness is checked before trimming, so a name of only spaces such as "  " is not
            // replaced and becomes an empty string.
            var isEmpty = string.IsNullOrEmpty(name);
            NodeType = nodeType;
            // Only trailing spaces are removed: "Road  " becomes "Road", while a null or "" name
            // becomes the placeholder.
            Name = isEmpty ? Strings.New_Bracketed : name.TrimEnd(' ');

            Icon = GetItemImage(nodeType);

            Children = new ObservableCollection<TreeItemViewModel>();

            Parent = parent;

            // Runs inside the innermost constructor, before the outer bodies assign IsLocked,
            // IsHidden and Entity, so the builder sees those still at their defaults and can rely
            // only on NodeType, Name, Icon, Children and Parent.
            if (contextMenuBuilder != null) ContextMenu = contextMenuBuilder(this);
        }

        /// <summary>
        /// Maps each node type to a cached image key; any type not listed falls through to
        /// "NoIcon".
        /// </summary>
        private BitmapImage GetItemImage(TreeItemNodeType nodeType)
        {
            switch (nodeType)
            {
                case TreeItemNodeType.ClassAttribute:
                case TreeItemNodeType.Attribute:
                    return ImageCacheMgr.GetImage("Attribute");

                case TreeItemNodeType.InfoGroupsFolder:
                case TreeItemNodeType.ClassesFolder:
                case TreeItemNodeType.ClassGeoObjectsFolder:
                case TreeItemNodeType.RelationsFolder:
                case TreeItemNodeType.AttributesFolder:
                case TreeItemNodeType.GeoObjectsFolder:
                case TreeItemNodeType.VersionRefsFolder:
                    return ImageCacheMgr.GetImage("Folder");

                case TreeItemNodeType.Class:
                    return ImageCacheMgr.GetImage("Class");

                case TreeItemNodeType.ClassGeoObject:
                case TreeItemNodeType.GeoObject:
                    return ImageCacheMgr.GetImage("World");

                case TreeItemNodeType.ClassSymbol:
                    return ImageCacheMgr.GetImage("Symbol");

                case TreeItemNodeType.Database:
                    return ImageCacheMgr.GetImage("ZentafenDatabase");

                case TreeItemNodeType.InfoGroup:
                    return ImageCacheMgr.GetImage("InfoGroup");

                case TreeItemNodeType.Relation:
                    return ImageCacheMgr.GetImage("Relation");

                case TreeItemNodeType.RelationType:
                    return ImageCacheMgr.GetImage("RelationType");

                case TreeItemNodeType.SubClass:
                    return ImageCacheMgr.GetImage("SubClass");

                case TreeItemNodeType.VersionRef:
                    return ImageCacheMgr.GetImage("Version");

                default:
                    return ImageCacheMgr.GetImage("NoIcon");
            }
        }

        #endregion

        /// <summary>
        /// Evaluated lazily through UpdateLinkStatus so that the check reads Entity at call time.
        /// </summary>
        private delegate bool IsUnlinkedDelegate();

        protected override void DisposeAndCleanUp()
        {
            base.DisposeAndCleanUp();

            // Breaks the upward reference first so the node no longer points into its parent's
            // tree.
            Parent = null;

            if (Children != null)
            {
                // Disposes each child, which recurses through the whole subtree before the
                // collection is emptied.
                foreach (var child in Children)
                    child.Dispose();
                Children.Clear();
                Children = null;
            }

            if (ContextMenu != null)
            {
                ContextMenu.Clear();
                ContextMenu = null;
            }

            Icon = null;
            Entity = null;
        }
    }
}
