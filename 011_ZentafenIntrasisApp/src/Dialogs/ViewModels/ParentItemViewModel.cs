/*
 * Node in a tree of relation parents. It is either a base-class node with a given name and the
 * table icon, or a parent-class node that wraps a RelationClassDefViewModel and shows the class
 * icon. Links run both ways, because AddChild also sets the child's Parent, and CollapseRemoveNode
 * splices a node out by moving its children up to its parent. An optional builder callback creates
 * each node's context menu from the finished node. IsChecked changes only while IsCheckable is
 * true, and both constructors set it false.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Media.Imaging;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.UIBase;
using Zentafen.UIBase.Menus;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    [DebuggerDisplay("Class: {ClassDef?.Name} Id: {ClassDef?.MetaId ?? -1}")]
    public class ParentItemViewModel : BaseViewModel
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _showIcon;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isSelected;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isExpanded;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isCheckable;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isChecked;

        /// <summary>
        /// Holds null for base-class nodes and the RelationClassDefViewModel for parent-class
        /// nodes. ClassDef and RelationRules read it by its type.
        /// </summary>
        private readonly object _nodeData;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BitmapSource _icon;

        public ParentItemViewModel(string name, IRelationTypeDef relationTypeDef, ContextMenuBuilder contextMenuBuilder, string? id = null)
        {
            // Without a caller-supplied id, each node gets a fresh GUID string, so ids collide
            // only if a caller passes the same value twice.
            Id = id ?? Guid.NewGuid().ToString();
            NodeType = ParentItemNodeType.BaseClass;
            RelationTypeDef = relationTypeDef;
            Name = name;
            Icon = ImageCacheMgr.GetImage("Table");
            Children = [];
            IsCheckable = false;

            // The builder runs last, so it receives a fully initialised node.
            if (contextMenuBuilder != null)
                ContextMenu = contextMenuBuilder(this);
        }

        public ParentItemViewModel(RelationClassDefViewModel relationClassDef, IRelationTypeDef relationTypeDef, ContextMenuBuilder? contextMenuBuilder, string? id = null)
        {
            Id = id ?? Guid.NewGuid().ToString();
            _nodeData = relationClassDef;
            RelationTypeDef = relationTypeDef;
            NodeType = ParentItemNodeType.ParentClass;
            Name = relationClassDef.Name;
            Icon = ImageCacheMgr.GetImage("Class");
            Children = [];
            IsCheckable = false;
            if (contextMenuBuilder != null)
                ContextMenu = contextMenuBuilder(this);
        }

        public static string NameProperty => "Name";

        public static string IconProperty => "Icon";

        public static string IconWidthProperty => "IconWidth";

        public static string IconHeightProperty => "IconHeight";

        public static string ChildrenProperty => "Children";

        public static string ShowIconProperty => "ShowIcon";

        public static string IsCheckableProperty => "IsCheckable";

        public static string IsExpandedProperty => "IsExpanded";

        public static string IsSelectedProperty => "IsSelected";

        public static string IsCheckedProperty => "IsChecked";

        public ParentItemNodeType NodeType { get; protected set; }

        public IRelationTypeDef RelationTypeDef { get; private set; }

        public string Id { get; }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged(NameProperty);
            }
        }

        public BitmapSource? Icon
        {
            get => _icon;
            protected set
            {
                _icon = value;
                // ShowIcon follows the icon, so a null icon hides the image. Width and height are
                // re-notified because they are derived from the icon.
                ShowIcon = _icon != null;
                OnPropertyChanged(IconProperty);
                OnPropertyChanged(IconWidthProperty);
                OnPropertyChanged(IconHeightProperty);
            }
        }

        /// <summary>
        /// Falls back to 16 when there is no icon, so a null icon gives a 16 x 16 slot.
        /// </summary>
        public double IconWidth => Icon?.Width ?? 16.0;

        public double IconHeight => Icon?.Height ?? 16.0;

        public ObservableCollection<ParentItemViewModel> Children { get; }

        public ParentItemViewModel? Parent { get; internal set; }

        public List<MenuItem> ContextMenu { get; protected set; }

        public bool ShowIcon
        {
            get => _showIcon;
            private set
            {
                _showIcon = value; OnPropertyChanged(ShowIconProperty);
            }
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                if (_isExpanded == value)
                    return;

                _isExpanded = value;
                OnPropertyChanged(IsExpandedProperty);
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                    return;

                _isSelected = value;
                OnPropertyChanged(IsSelectedProperty);
            }
        }

        public bool IsCheckable
        {
            get => _isCheckable;
            private set
            {
                if (_isCheckable == value)
                    return;

                _isCheckable = value;
                OnPropertyChanged(IsCheckableProperty);
            }
        }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // Assignments are ignored while IsCheckable is false.
                if ((_isChecked == value) || !IsCheckable)
                    return;

                _isChecked = value;
                OnPropertyChanged(IsCheckedProperty);
            }
        }

        /// <summary>
        /// Base-class nodes return null because their _nodeData is unset. Parent-class nodes return
        /// the wrapped class definition.
        /// </summary>
        public IClassDef? ClassDef => _nodeData switch
        {
            IClassDef cd => cd,
            RelationClassDefViewModel cdClass => cdClass.ClassDef,
            _ => null,
        };

        /// <summary>
        /// Returns a new empty list when the node wraps no RelationClassDefViewModel, so callers
        /// can iterate without a null check. For parent-class nodes this is the wrapper's own list
        /// instance.
        /// </summary>
        public List<Db.Common.IRelationRule> RelationRules => (_nodeData as RelationClassDefViewModel)?.RelationRules ?? [];

        public void AddChild(ParentItemViewModel child)
        {
            Children.Add(child);
            // Parent is set here; a child added straight to Children would have a null Parent, and
            // CollapseRemoveNode would then leave it in place.
            child.Parent = this;
        }

        public delegate List<MenuItem> ContextMenuBuilder(ParentItemViewModel sender);

        /// <summary>
        /// Children are copied first because they are re-added to another collection. A node with
        /// no Parent is left unchanged. The moved children are appended after the parent's existing
        /// children, not at this node's position, and this node's own Children list is not cleared.
        /// </summary>
        public void CollapseRemoveNode()
        {
            var save = Children.ToList();
            if (Parent == null)
                return;
            Parent.Children.Remove(this);
            foreach (var child in save)
            {
                child.Parent = Parent;
                Parent.Children.Add(child);
            }
        }

        public void UpdateRelationType(IRelationTypeDef relationType)
        {
            // Only the stored reference is replaced, and no change notification is raised.
            RelationTypeDef = relationType;
        }
    }
}
