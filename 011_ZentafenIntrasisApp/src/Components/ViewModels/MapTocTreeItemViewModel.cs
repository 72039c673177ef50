/*
 * Represents one node of a map layer tree for binding: a category node (database layers,
 * background layers, objects, selection), a geometry or raster node, or a node wrapping a domain
 * object. The node-type constructor picks a translated name and a cached icon for each type. It
 * flags geometry nodes whose parent is the background layers node, then hands the finished item to
 * an optional builder for its context menu. Checked, expanded and selected state raise change
 * notifications, and checking also sets the visibility of an attached layer.
 * SetIsCheckedOnAllChildren pushes one checked state down the whole subtree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Media.Imaging;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.Map.Interfaces;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Menus;
using MenuItem = Zentafen.UIBase.Menus.MenuItem;

namespace Zentafen.IntrasisApp.Components.ViewModels;

public sealed class MapTocTreeItemViewModel : BaseViewModel
{
    /// <summary>
    /// Called once per item at the end of the node-type constructor. The bool is true only for
    /// geometry or raster nodes whose direct parent is the background layers node, so the builder
    /// can offer different entries for those.
    /// </summary>
    public delegate List<MenuItem> ContextMenuBuilder(MapTocTreeItemViewModel sender, bool isBackgroundLayer);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _isChecked;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _isSelected;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _isExpanded;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly object? _nodeData;

    /// <summary>
    /// Names passed to OnPropertyChanged, exposed so listeners can match change events without
    /// string literals.
    /// </summary>
    public static string IsCheckedProperty => nameof(IsChecked);
    public static string IsExpandedProperty => nameof(IsExpanded);
    public static string IsSelectedProperty => nameof(IsSelected);

    public MapTocTreeItemViewModel(MapTocTreeItemNodeType nodeType, bool isVisible, MapTocTreeItemViewModel? parent, ContextMenuBuilder? contextMenuBuilder)
    {
        Children = [];
        Parent = parent;

        var isBackgroundLayer = false;

        if (nodeType == MapTocTreeItemNodeType.DatabaseLayersNode)
        {
            Name = Strings.DatabaseLayers;
            Icon = ImageCacheMgr.GetImage("Database");
        }
        else if (nodeType == MapTocTreeItemNodeType.BackgroundLayersNode)
        {
            Name = Strings.BackgroundLayers;
            Icon = ImageCacheMgr.GetImage("BackgroundLayers");
        }
        else if (nodeType == MapTocTreeItemNodeType.ObjectsNode)
        {
            Name = Strings.Objects;
            Icon = ImageCacheMgr.GetImage("ObjectsFolder");
            // Only the objects category starts expanded.
            IsExpanded = true;
        }
        else if (nodeType == MapTocTreeItemNodeType.SelectionNode)
        {
            Name = Strings.Selection;
            Icon = ImageCacheMgr.GetImage("SelectionsFolder");
        }
        else if (nodeType == MapTocTreeItemNodeType.PointNode)
        {
            Icon = ImageCacheMgr.GetImage("Point");
            Name = Strings.Point;

            // Geometry and raster nodes require a non-null parent; the null-forgiving access
            // throws if none is given.
            if (Parent!.NodeType == MapTocTreeItemNodeType.BackgroundLayersNode)
                isBackgroundLayer = true;
        }
        else if (nodeType == MapTocTreeItemNodeType.MultipointNode)
        {
            Icon = ImageCacheMgr.GetImage("Multipoint");
            Name = Strings.Multipoint;

            if (Parent!.NodeType == MapTocTreeItemNodeType.BackgroundLayersNode)
                isBackgroundLayer = true;
        }
        else if (nodeType == MapTocTreeItemNodeType.LineNode)
        {
            Icon = ImageCacheMgr.GetImage("Polyline");
            Name = Strings.Line;

            if (Parent!.NodeType == MapTocTreeItemNodeType.BackgroundLayersNode)
                isBackgroundLayer = true;
        }
        else if (nodeType == MapTocTreeItemNodeType.PolygonNode)
        {
            Icon = ImageCacheMgr.GetImage("Polygon");
            Name = Strings.Polygon;

            if (Parent!.NodeType == MapTocTreeItemNodeType.BackgroundLayersNode)
                isBackgroundLayer = true;
        }
        else if (nodeType == MapTocTreeItemNodeType.SquareNode)
        {
            Icon = ImageCacheMgr.GetImage("Square");
            Name = Strings.Square;

            if (Parent!.NodeType == MapTocTreeItemNodeType.BackgroundLayersNode)
                isBackgroundLayer = true;
        }
        else if (nodeType == MapTocTreeItemNodeType.RasterNode)
        {
            Icon = ImageCacheMgr.GetImage("Raster");
            Name = Strings.Raster;

            if (Parent!.NodeType == MapTocTreeItemNodeType.BackgroundLayersNode)
                isBackgroundLayer = true;
        }
        else
            throw new ApplicationException("Invalid NodeType: " + nodeType);

        // Any node type not handled above, ClassNode included, has already thrown before reaching
        // here.
        _nodeData = null;
        NodeType = nodeType;
        // Layer is still null at this point, so this only stores the value and raises the
        // notification.
        IsChecked = isVisible;

        // The builder runs last, so it sees this item with Name, Icon, NodeType and IsChecked
        // already set.
        if (contextMenuBuilder != null)
            ContextMenu = contextMenuBuilder(this, isBackgroundLayer);
    }

    
    /// <summary>
    /// Wraps a domain object; ClassDef returns it when it is an IClassDef, otherwise null.
    /// </summary>
    public MapTocTreeItemViewModel(IObject obj, MapTocTreeItemViewModel? parent, ContextMenuBuilder? contextMenuBuilder)
    {
        _nodeData = obj;
        Init(MapTocTreeItemNodeType.ClassNode, parent, contextMenuBuilder);
    }

    public MapTocTreeItemNodeType NodeType { get; private set; }

    public int NodeTypeInt
    {
        get => (int)NodeType;
    }

    public bool IsChecked
    {
        get => _isChecked;
        set
        {
            // Unlike IsExpanded and IsSelected there is no equality check: every assignment raises
            // the notification and, when a layer is attached, rewrites Layer.Visible.
            _isChecked = value;
            if (Layer != null)
                Layer.Visible = _isChecked;

            OnPropertyChanged(IsCheckedProperty);
        }
    }

    public bool IsExpanded
    {
        get => _isExpanded;
        set
        {
            // Skips the notification when the value is unchanged.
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
    public string Name { get; }
    
    public BitmapImage Icon { get; }

    public ILayer? Layer { get; private set; }

    public ObservableCollection<MapTocTreeItemViewModel> Children { get; }

    public MapTocTreeItemViewModel? Parent { get; }

    public List<MenuItem>? ContextMenu { get; }

    public IClassDef? ClassDef => _nodeData as IClassDef;

    /// <summary>
    /// Recurses depth first through every descendant but leaves this node's own state alone; for a
    /// node with child A holding grandchild B, A is set first, then B.
    /// </summary>
    public void SetIsCheckedOnAllChildren(bool isChecked)
    {
        foreach (var item in Children)
        {
            item.IsChecked = isChecked;
            item.SetIsCheckedOnAllChildren(isChecked);
        }
    }

    private void Init(MapTocTreeItemNodeType nodeType, 
        MapTocTreeItemViewModel? parent,  
        ContextMenuBuilder? contextMenuBuilder)
    {
    }

}
