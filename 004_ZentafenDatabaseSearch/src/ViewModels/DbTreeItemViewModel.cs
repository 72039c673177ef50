/*
 * Represents one node of a database tree for binding, such as the fixed root, a database node or
 * any other typed node. Each node holds a name, an icon, an optional payload, a child collection
 * and a context menu that is built once, in the constructor. The check, expand and select flags
 * raise change notifications only on real changes, and an owning tree listens to these to cascade
 * checks and track selection. SetNodeType moves a node between plain and template database,
 * updating IsTemplate and the icon together.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Media.Imaging;
using Zentafen.Db.Common.Data;
using Zentafen.Imaging;
using Zentafen.UIBase;
using Zentafen.UIBase.Menus;

namespace Zentafen.DatabaseSearch.ViewModels;

public class DbTreeItemViewModel : BaseViewModel
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly object _nodeData;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _isChecked;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _isExpanded;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _isSelected;

    private bool _isTemplate;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BitmapImage _icon;

    /// <summary>
    /// Permanent root node, like the databases node holding a collection of databases.
    /// </summary>
    public DbTreeItemViewModel(DbTreeItemNodeType nodeType, string name, BitmapImage icon, ContextMenuBuilder contextMenuBuilder)
    {
        Children = new ObservableCollection<DbTreeItemViewModel>();
        NodeType = nodeType;
        Parent = null;
        Name = name;
        Icon = icon;
        IsCheckable = true;
        if (contextMenuBuilder != null)
        {
            // Invoked last so the builder sees the final NodeType and Name. The menu is not
            // rebuilt when SetNodeType later changes the type.
            ContextMenu = contextMenuBuilder.Invoke(this);
        }
    }

    /// <summary>
    /// Generic node creator 
    /// </summary>
    public DbTreeItemViewModel(DbTreeItemNodeType nodeType, DbTreeItemViewModel parent, string name, object nodeData, BitmapImage icon, ContextMenuBuilder contextMenuBuilder)
    {
        Children = new ObservableCollection<DbTreeItemViewModel>();
        NodeType = nodeType;
        Parent = parent;
        Name = name;
        _nodeData = nodeData;
        Icon = icon;
        IsCheckable = true;
        if (contextMenuBuilder != null)
        {
            ContextMenu = contextMenuBuilder.Invoke(this);
        }
    }
    /// <summary>
    /// Database node, added to the databases root node.
    /// </summary>
    public DbTreeItemViewModel(DbTreeItemViewModel parent, PgDatabase database, ContextMenuBuilder contextMenuBuilder)
    {
        Children = new ObservableCollection<DbTreeItemViewModel>();
        Parent = parent;
        Name = database.Name;
        _nodeData = database;
        // Sets NodeType, IsTemplate and the Database icon in one step, before the menu builder
        // reads NodeType.
        SetNodeType(DbTreeItemNodeType.DatabaseNode);
        IsCheckable = true;
        if (contextMenuBuilder != null)
        {
            ContextMenu = contextMenuBuilder.Invoke(this);
        }
    }

    /// <summary>
    /// Listeners compare PropertyChangedEventArgs.PropertyName against these names to tell which
    /// flag changed.
    /// </summary>
    public static string IsCheckedProperty
    {
        get { return "IsChecked"; }
    }

    public static string IsExpandedProperty
    {
        get { return "IsExpanded"; }
    }

    public static string IsSelectedProperty
    {
        get { return "IsSelected"; }
    }

    public static string IsTemplateProperty
    {
        get { return "IsTemplate"; }
    }

    public static string IconProperty
    {
        get { return "Icon"; }
    }


    public DbTreeItemNodeType NodeType { get; private set; }
    public bool IsChecked
    {
        get => _isChecked;
        set
        {
            // Skipping equal values means a tree-wide cascade raises no events for nodes already
            // in the target state.
            if (_isChecked == value)
            {
                return;
            }

            _isChecked = value;
            OnPropertyChanged(IsCheckedProperty);
        }
    }

    public bool IsExpanded
    {
        get => _isExpanded;
        set
        {
            if (_isExpanded == value)
            {
                return;
            }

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
            {
                return;
            }

            _isSelected = value;
            OnPropertyChanged(IsSelectedProperty);
        }
    }

    public bool IsTemplate
    {
        get => _isTemplate;
        // Unlike the other flags, this raises a notification even when the value is unchanged.
        set
        {
            _isTemplate = value;
            OnPropertyChanged(IsTemplateProperty);
        }
    }

    public bool IsCheckable { get; }
    public string Name { get; }

    public BitmapImage Icon
    {
        get { return _icon; }
        private set
        {
            _icon = value;
            OnPropertyChanged(IconProperty);
        }
    }

    public ObservableCollection<DbTreeItemViewModel> Children { get; }

    public DbTreeItemViewModel Parent { get; }
    public List<MenuItem> ContextMenu { get; }
    public PgDatabase PgDatabase { get => _nodeData as PgDatabase; }

    public delegate List<MenuItem> ContextMenuBuilder(DbTreeItemViewModel sender);

    /// <summary>
    /// Reaches at most two levels. With children A (holding A1 and A2) and B (holding B1), the
    /// default call returns A and B, and the deep call returns A, B, A1, A2 and B1. Deeper
    /// descendants are never included.
    /// </summary>
    public IEnumerable<DbTreeItemViewModel> GetAllChildren(bool firstLevelOnly = true)
    {
        if (Children.Count == 0)
            return new List<DbTreeItemViewModel>();

        // Copies Children, so the result is a snapshot rather than the live collection.
        IEnumerable<DbTreeItemViewModel> currentChildren = new List<DbTreeItemViewModel>(Children);

        if (firstLevelOnly)
            // Return only the current children
            return currentChildren;

        // Fetch and flatten grandchildren
        return Children
            .Select(child => child.GetAllChildren(true))          // Fetch grandchildren
            .Where(grandChildren => grandChildren != null)         // Ensure no nulls
            .Aggregate(currentChildren, (current, grandChildren) =>
                current.Concat(grandChildren)                      // Flatten grandchildren into one collection
            );
    }

    public void SetIsCheckedOnAllChildren(bool isChecked)
    {
        // Depth-first over every descendant, and each setter notifies only if that child's value
        // changes.
        foreach (DbTreeItemViewModel child in Children)
        {
            child.IsChecked = isChecked;
            child.SetIsCheckedOnAllChildren(isChecked);
        }
    }

    public bool AllChildrenChecked(bool firstLevelOnly = true)
    {
        var children = GetAllChildren(firstLevelOnly);

        // All returns true on an empty sequence, so a childless node counts as fully checked.
        return children.All(node => node.IsChecked);
    }

    public void SetNodeType(DbTreeItemNodeType nodeType)
    {
        NodeType = nodeType;
        // True only for TemplateDatabaseNode, so demoting a node back to DatabaseNode clears the
        // flag.
        IsTemplate = NodeType == DbTreeItemNodeType.TemplateDatabaseNode;

        // Any other node type keeps the icon it already has.
        if (nodeType == DbTreeItemNodeType.DatabaseNode)
        {
            Icon = ImageCacheMgr.GetImage("Database");
        }
        else if (nodeType == DbTreeItemNodeType.TemplateDatabaseNode)
        {
            Icon = ImageCacheMgr.GetImage("DatabaseGreen");
        }

    }
}
