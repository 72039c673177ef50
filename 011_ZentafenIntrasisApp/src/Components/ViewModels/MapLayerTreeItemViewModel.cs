/*
 * Models one node of a map layer tree: a folder, a geometry group, a class, a map layer, a
 * background layer entry or a WMS capability layer. Each constructor picks a name and icon from
 * the node type, the parent's type and the data it is given, stores that data in the read-only
 * payload or in Layer, and only then sets IsChecked, because the IsChecked setter writes
 * visibility through to whatever layer is already attached. The context menu callback runs last,
 * so it sees the finished node. The tree helpers flatten, insert in order, reorder and search
 * nodes through the shared Children collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using Zentafen.DataAccess.Entities;
using ClassDef = Zentafen.DataAccess.Entities.ClassDef;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Imaging;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Menus;

namespace Zentafen.IntrasisApp.Components.ViewModels
{
  //*****************************************************************************************************
  //*****************************************************************************************************
  [DebuggerDisplay("MapLayerTreeItemViewModel: {Name}, NodeType: {NodeType}, IsChecked: {IsChecked}")]
  public class MapLayerTreeItemViewModel : BaseViewModel
  {
    #region Fields

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _isChecked;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _isSelected;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _isExpanded;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _toolTipText;
    /// <summary>
    /// Holds the node's payload: a group layer, class definition, background layer entry or WMS
    /// capability layer. It stays null for folder and plain layer nodes. The typed accessors near
    /// the end cast it with 'as', so asking for the wrong kind gives null rather than throwing.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly object _nodeData;

    #endregion Fields

    #region Methods

    /// <summary>
    /// These names are passed to OnPropertyChanged, so each must match the spelling of the property
    /// it announces or bindings will not refresh.
    /// </summary>
    public static string IsCheckedProperty              { get; } = "IsChecked";
    public static string IsExpandedProperty             { get; } = "IsExpanded";
    public static string IsSelectedProperty             { get; } = "IsSelected";
    public static string ToolTipTextProperty            { get; } = "ToolTipText";
    public static string IconProperty                   { get; } = "Icon";
    public static string NodeTypeProperty               { get; } = "NodeType";
    public static string DataSourceBrokenProperty       { get; } = "DataSourceBroken";

    //*******************************************************************************************************
    public MapLayerTreeItemViewModel(MapLayerTreeItemNodeType nodeType, bool isVisible, MapLayerTreeItemViewModel parent, ContextMenuBuilder? contextMenuBuilder)
    {
      // Builds folder and geometry group nodes that have no layer attached. For the geometry types
      // Parent is dereferenced, so parent must be non-null for them. Any node type not handled
      // here throws ApplicationException.
      Children      = new();
      Parent = parent;
      var isBackgroundLayer = false;

      if      (nodeType == MapLayerTreeItemNodeType.DatabaseLayersNode)
      {
        Name          = Strings.DatabaseLayers;
        Icon          = ImageCacheMgr.GetImage("Database");
      }
      else if (nodeType == MapLayerTreeItemNodeType.BackgroundLayersNode)
      {
        Name          = Strings.BackgroundLayers;
        Icon          = ImageCacheMgr.GetImage("BackgroundLayers");
      }
      else if (nodeType == MapLayerTreeItemNodeType.ObjectsNode)
      {
        Name          = Strings.Objects;
        Icon          = ImageCacheMgr.GetImage("ObjectsFolder");
        // The Objects folder is the only one that starts expanded.
        IsExpanded    = true;
      }
      else if (nodeType == MapLayerTreeItemNodeType.SelectionNode)
      {
        Name          = Strings.Selection;
        Icon          = ImageCacheMgr.GetImage("SelectionsFolder");
      }
      else if (nodeType == MapLayerTreeItemNodeType.PointNode)
      {
        Icon          = ImageCacheMgr.GetImage("Point");
        Name          = Strings.Point;
        // A geometry node directly under the background layers folder is flagged so the context
        // menu builder can offer background-layer commands.
        if (Parent.NodeType == MapLayerTreeItemNodeType.BackgroundLayersNode)
          isBackgroundLayer = true;
      }
      else if (nodeType == MapLayerTreeItemNodeType.MultipointNode)
      {
        Icon          = ImageCacheMgr.GetImage("Multipoint");
        Name          = Strings.Multipoint;
        if (Parent.NodeType == MapLayerTreeItemNodeType.BackgroundLayersNode)
          isBackgroundLayer = true;
      }
      else if (nodeType == MapLayerTreeItemNodeType.LineNode)
      {
        Icon          = ImageCacheMgr.GetImage("Polyline");
        Name          = Strings.Line;
        if (Parent.NodeType == MapLayerTreeItemNodeType.BackgroundLayersNode)
          isBackgroundLayer = true;
      }
      else if (nodeType == MapLayerTreeItemNodeType.PolygonNode)
      {
        Icon          = ImageCacheMgr.GetImage("Polygon");
        Name          = Strings.Polygon;
        if (Parent.NodeType == MapLayerTreeItemNodeType.BackgroundLayersNode)
          isBackgroundLayer = true;
      }
      else if (nodeType == MapLayerTreeItemNodeType.SquareNode)
      {
        Icon          = ImageCacheMgr.GetImage("Square");
        Name          = Strings.Square;
        if (Parent.NodeType == MapLayerTreeItemNodeType.BackgroundLayersNode)
          isBackgroundLayer = true;
      }
      else if (nodeType == MapLayerTreeItemNodeType.RasterNode)
      {
        Icon          = ImageCacheMgr.GetImage("Raster");
        Name          = Strings.Raster;
        if (Parent.NodeType == MapLayerTreeItemNodeType.BackgroundLayersNode)
          isBackgroundLayer = true;
      }
      else
      {
        throw new ApplicationException("Invalid NodeType: " + nodeType);
      }
      
      // No layer or group is attached, so setting IsChecked below only stores the flag and raises
      // the change. Because the backing flag starts false, passing isVisible false raises nothing
      // at all.
      _nodeData             = null;
      NodeType              = nodeType;
      IsChecked             = isVisible;
        
      if (contextMenuBuilder != null)
        ContextMenu         = contextMenuBuilder(this, isBackgroundLayer);
    }

    //*******************************************************************************************************
    // used for group layer
    //*******************************************************************************************************
    public MapLayerTreeItemViewModel(MapLayerTreeItemNodeType nodeType, IGroupLayer groupLayer, bool isVisible, MapLayerTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
    {
      // Builds a group layer node, and only the background and objects folder types are accepted.
      // _nodeData is assigned before IsChecked, so with isVisible true the setter finds GroupLayer
      // and sets its Visible to true. With false the setter returns early and leaves the group's
      // visibility untouched.
      Children      = new();
      Parent = parent;
      var isBackgroundLayer = false;

      if (nodeType == MapLayerTreeItemNodeType.BackgroundLayersNode)
      {
        Name          = Strings.BackgroundLayers;
        Icon          = ImageCacheMgr.GetImage("BackgroundLayers");
        isBackgroundLayer = true;
      }
      else if (nodeType == MapLayerTreeItemNodeType.ObjectsNode)
      {
        Name          = Strings.Objects;
        Icon          = ImageCacheMgr.GetImage("ObjectsFolder");
        IsExpanded    = true;
      }
      else
      {
        throw new ApplicationException("Invalid nodeType: " + nodeType);
      }
      
      _nodeData             = groupLayer;
      NodeType          = nodeType;
      IsChecked             = isVisible;

      if (contextMenuBuilder != null)
        ContextMenu         = contextMenuBuilder(this, isBackgroundLayer);
    }

    //*******************************************************************************************************
    public MapLayerTreeItemViewModel(IClassDef classDef, bool isVisible, MapLayerTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
    {
      // Builds a class node whose icon is a small swatch in the object definition's colour.
      // classDef.ObjectDef must therefore be non-null.
      Children      = new();
      Name          = classDef.Name;
      NodeType      = MapLayerTreeItemNodeType.ClassNode;
      Icon          = ImageCacheMgr.GetObjectColorImage(classDef.ObjectDef.Color, ImgUtils.ObjectColorImageType.Small);
      // The payload is stored as the IClassDef that was passed in. The ClassDef accessor casts it
      // to the concrete ClassDef type, so it returns null for any other implementation.
      _nodeData     = classDef;
      Parent        = parent;
      IsChecked     = isVisible;

      if (contextMenuBuilder != null)
        ContextMenu = contextMenuBuilder(this, false);
    }

    //*******************************************************************************************************
    public MapLayerTreeItemViewModel(MapLayerTreeItemNodeType nodeType, ILayer layer, bool isVisible, MapLayerTreeItemViewModel parent, 
      ContextMenuBuilder contextMenuBuilder)
    {
      // Builds a layer node, with Layer set before IsChecked so the checked state is pushed into
      // Layer.Visible. Under the background layers folder the node shows the layer's own name.
      // Elsewhere it shows the localized geometry name. _nodeData is not set here, so the payload
      // accessors return null, apart from GroupLayer when the layer itself is a group.
      Children = new();
      NodeType = nodeType;
      Layer = layer;
      Parent = parent;
      IsChecked = isVisible;
      var isBackgroundLayer = false;

      if (nodeType == MapLayerTreeItemNodeType.PointNode)
      {
        Icon = ImageCacheMgr.GetImage("Point");
        if (Parent.NodeType == MapLayerTreeItemNodeType.BackgroundLayersNode)
        {
          isBackgroundLayer = true;
          Name = layer.Name;
        }
        else Name = Strings.Point;
      }
      else if (nodeType == MapLayerTreeItemNodeType.MultipointNode)
      {
        Icon = ImageCacheMgr.GetImage("Multipoint");
        if (Parent.NodeType == MapLayerTreeItemNodeType.BackgroundLayersNode)
        {
          isBackgroundLayer = true;
          Name = layer.Name;
        }
        else Name = Strings.Multipoint;
      }
      else if (nodeType == MapLayerTreeItemNodeType.LineNode)
      {
        Icon = ImageCacheMgr.GetImage("Polyline");
        if (Parent.NodeType == MapLayerTreeItemNodeType.BackgroundLayersNode)
        {
          isBackgroundLayer = true;
          Name = layer.Name;
        }
        else Name = Strings.Line;
      }
      else if (nodeType == MapLayerTreeItemNodeType.PolygonNode)
      {
        Icon = ImageCacheMgr.GetImage("Polygon");
        if (Parent.NodeType == MapLayerTreeItemNodeType.BackgroundLayersNode)
        {
          isBackgroundLayer = true;
          Name = layer.Name;
        }
        else Name = Strings.Polygon;
      }
      else if (nodeType == MapLayerTreeItemNodeType.SquareNode)
      {
        Icon = ImageCacheMgr.GetImage("Square");
        if (Parent.NodeType == MapLayerTreeItemNodeType.BackgroundLayersNode)
        {
          isBackgroundLayer = true;
          Name = layer.Name;
        }
        else Name = Strings.Square;
      }
      else if (nodeType == MapLayerTreeItemNodeType.RasterNode)
      {
        Icon = ImageCacheMgr.GetImage("Raster");
        if (Parent.NodeType == MapLayerTreeItemNodeType.BackgroundLayersNode)
        {
          isBackgroundLayer = true;
          Name = layer.Name;
        }
        else Name = Strings.Raster;
      }
      else if (nodeType == MapLayerTreeItemNodeType.BackgroundLayerNode
               && layer is IWMSLayer)
      {
        Icon = ImageCacheMgr.GetImage("ServiceWMSLayer16");
        Name = layer.Name;
      }

      // Sets the broken-source tooltip straight away when the attached layer reports itself as not
      // valid.
      UpdateToolTip();

      if (contextMenuBuilder != null)
        ContextMenu = contextMenuBuilder(this, isBackgroundLayer);
    }

    //*******************************************************************************************************
    // for external layer
    public MapLayerTreeItemViewModel(MapLayerTreeItemNodeType nodeType, ILayer layer, IBackgroundLayer bgLayer, MapLayerTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
    {
      // Builds a node for an external background layer entry. The checked state comes from the
      // entry's stored Visible flag, and layer may be null when the source could not be opened.
      Children = new();
      NodeType = nodeType;
      Layer = layer;
      Parent = parent;
      IsChecked = bgLayer.Visible;
      if (layer != null)
      {
        // WMS layers show the layer name followed by the service base URL in parentheses. The URL
        // comes from the layer's own WMS layer or, when that is null, from its source.
        if (layer is WMSMapLayer wmsLayer)
        {
          Name = layer.Name + " (" + (wmsLayer.WmsLayer?.BaseUrl ?? wmsLayer.WmsSource.BaseUrl) + ")";
        }
        else
          Name = bgLayer.LayerName ?? layer.Name;
      }
      else if (bgLayer.SourceType != null && bgLayer.SourceType.StartsWith("Gdb"))
      {
        // With no layer loaded, a source type starting with "Gdb" derives its name from the
        // geodatabase path. Any other source uses the bare file name, so "data/roads.shp" becomes
        // "roads".
        Name = MapUtils.GdbPathToLayerName(bgLayer.FileName);
      }
      else
      {
        Name = Path.GetFileNameWithoutExtension(bgLayer.FileName);
      }

      _nodeData = bgLayer;

      // A missing layer, or an invalid one that is not of WMS type, gets the warning icon instead
      // of a type icon. An invalid WMS entry still falls through to the type-based icons below.
      if (layer == null || (!layer.Valid && bgLayer.Type != "WMS"))
        Icon = ImageCacheMgr.GetImage("Exclamation");
      else if (nodeType == MapLayerTreeItemNodeType.PointNode)
      {
        Icon = ImageCacheMgr.GetImage("Point");
      }
      else if (nodeType == MapLayerTreeItemNodeType.MultipointNode)
      {
        Icon = ImageCacheMgr.GetImage("Multipoint");
      }
      else if (nodeType == MapLayerTreeItemNodeType.LineNode)
      {
        Icon = ImageCacheMgr.GetImage("Polyline");
      }
      else if (nodeType == MapLayerTreeItemNodeType.PolygonNode)
      {
        Icon = ImageCacheMgr.GetImage("Polygon");
      }
      else if (nodeType == MapLayerTreeItemNodeType.SquareNode)
      {
        Icon = ImageCacheMgr.GetImage("Square");
      }
      else if (nodeType == MapLayerTreeItemNodeType.RasterNode)
      {
        Icon = ImageCacheMgr.GetImage("Raster");
      }
      else if (nodeType == MapLayerTreeItemNodeType.MultiPatchNode)
      {
        Icon = ImageCacheMgr.GetImage("CADFeatureClassMultiPatch16");
      }
      else if (nodeType == MapLayerTreeItemNodeType.AnnotationNode)
      {
        Icon = ImageCacheMgr.GetImage("CADFeatureClassAnnotation16");
      }
      else if (nodeType == MapLayerTreeItemNodeType.GroupLayerNode)
      {
        Icon = ImageCacheMgr.GetImage("LayerGroup16");
      }
      else if (nodeType == MapLayerTreeItemNodeType.RootWmsBackgroundLayerNode
               && bgLayer.Type == "WMS")
      {
        Icon = ImageCacheMgr.GetImage("ServiceWMSLayer16");
      }

      // The isBackgroundLayer argument is always true here, because every node built by this
      // constructor represents a background layer entry.
      UpdateToolTip();

      if (contextMenuBuilder != null)
        ContextMenu = contextMenuBuilder(this, true);
    }

    //*******************************************************************************************************
    //this is used by wms import
    //*******************************************************************************************************
    public MapLayerTreeItemViewModel(WmsCapLayer wmsCapLayer, bool visible, MapLayerTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
    {
      // Builds a node for a layer read from a WMS capabilities document. Unlike the other
      // constructors, this one adds itself to the parent's Children, and parent may be null for a
      // root node. With no Layer and no group payload, IsChecked only stores the flag.
      NodeType = MapLayerTreeItemNodeType.WmsBackgroundLayerNode;
      Children = new();
      Layer = null;
      Parent = parent;
      parent?.Children.Add(this);
      IsChecked = visible;
      Name = wmsCapLayer.Title;
      _nodeData = wmsCapLayer;
      Icon = ImageCacheMgr.GetImage("ServiceWMSLayer16");

      if (contextMenuBuilder != null)
        ContextMenu = contextMenuBuilder(this, true);
    }

    //*******************************************************************************************************
    public IEnumerable<MapLayerTreeItemViewModel> GetAllChildren()
    {
      // Returns every descendant: all direct children first, then each child's descendants in
      // turn. For A with children B and C, where B has child D, the result is B, C, D. Each level
      // starts from a copy of Children, so nodes added at that level after the call do not appear.
      // A leaf returns an empty list.
      if (Children.Count == 0) return new List<MapLayerTreeItemViewModel>();
      IEnumerable<MapLayerTreeItemViewModel> initialList = new List<MapLayerTreeItemViewModel>(Children);
      return Children
        .Select(child => child.GetAllChildren())
        .Where(grandChildren => grandChildren != null)
        .Aggregate(initialList, (current, grandChildren) => current.Concat(grandChildren));
    }

    //*******************************************************************************************************
    public void SortedInsertChildNode(MapLayerTreeItemViewModel newNode)
    {
      // Node types numbered 4 to 9 are kept in ascending numeric order. The new node goes before
      // the first child with a larger number, so among equal types it lands after the existing
      // ones. For example, inserting a 6 into 4, 6, 6, 8 puts it at index 3, before the 8. All
      // other types are simply appended.
      var nodeType = newNode.NodeTypeInt;
      if (nodeType >= 4 && nodeType <= 9)
      {
        var index = 0;
        foreach (var vwModel in Children)
        {
          if (vwModel.NodeTypeInt > newNode.NodeTypeInt)
          {
            // The collection is changed during the foreach, which is allowed only because the
            // method returns at once without reading the enumerator again.
            Children.Insert(index, newNode);
            return;
          }
          index++;
        }
        Children.Add(newNode);
      }
      else
      {
        Children.Add(newNode);
      }
    }

    //*******************************************************************************************************
    public void SetIsCheckedOnAllChildren(bool isChecked)
    {
      // Applies the state to all descendants but not to this node. Feature layers among them are
      // also made selectable or unselectable to match.
      foreach (var layerNodeViewModel in Children)
      {
        layerNodeViewModel.IsChecked = isChecked;
        var featureLayer = layerNodeViewModel.Layer as IGeoFeatureLayer;
        if (featureLayer != null)
          featureLayer.Selectable = isChecked;

        layerNodeViewModel.SetIsCheckedOnAllChildren(isChecked);
      }
    }

    //*******************************************************************************************************
    public void SetLayer(FeatureLayer mapLayer, MapLayerTreeItemNodeType nodeType)
    {
      // Replaces the layer and node type and announces both changes, along with the icon change
      // through SetIcon. IsChecked and the new layer's Visible value are left as they are.
      Layer = mapLayer;
      NodeType = nodeType;
      OnPropertyChanged(NodeTypeProperty);
      SetIcon(nodeType);
    }

    //*******************************************************************************************************
    public void MoveUp()
    {
      // Finds this node's position in the parent by reference. The parent must be non-null, and
      // this node must not be first, because ObservableCollection.Move throws when the target
      // index is -1.
      var index = 0;
      foreach (var node in Parent.Children)
      {
        if (node == this)
          break;
        index++;
      }
      Parent.Children.Move(index, index - 1);
    }

    //*******************************************************************************************************
    public void MoveDown()
    {
      // Mirrors MoveUp; calling it on the last child makes Move throw, because the target index
      // equals Count.
      var index = 0;
      foreach (var node in Parent.Children)
      {
        if (node == this)
          break;
        index++;
      }
      Parent.Children.Move(index, index + 1);
    }

    //*******************************************************************************************************
    public void MoveNode(int step)
    {
      // The step is signed and added to the current index, so a node at index 2 with step -2 moves
      // to index 0. The result must stay within 0 and Count - 1.
      var index = 0;
      foreach (var node in Parent.Children)
      {
        if (node == this)
          break;
        index++;
      }
      Parent.Children.Move(index, index + step);
    }

    //*******************************************************************************************************
    public static MapLayerTreeItemViewModel? FindNode(IEnumerable<MapLayerTreeItemViewModel> items, ILayer layer)
    {
      // Searches depth-first, checking each node before its children, and returns the first node
      // whose Layer is the same instance. Interface operands compare by reference. A null layer
      // matches the first node with no layer, and null is returned when nothing matches.
      foreach (var item in items)
      {
        if (item.Layer == layer)
          return item;
        else
        {
          var node = FindNode(item.Children, layer);
          if (node != null) return node;
        }
      }
      return null;
    }

    //*******************************************************************************************************
    public static MapLayerTreeItemViewModel? FindNode(IEnumerable<MapLayerTreeItemViewModel> items, IGroupLayer groupLayer)
    {
      // Same depth-first search as above, but matching through the GroupLayer accessor, which
      // checks the payload first and then the layer.
      foreach (var item in items)
      {
        if (item.GroupLayer == groupLayer)
          return item;
        else
        {
          var node = FindNode(item.Children, groupLayer);
          if (node != null) return node;
        }
      }
      return null;
    }
    #endregion Methods

    #region Properties

    //*******************************************************************************************************
    public MapLayerTreeItemNodeType NodeType                  { get; private set; }

    //*******************************************************************************************************
    public int NodeTypeInt
    {
      // Exposes the enum's numeric value for the range test 4 to 9 and the ordering used by
      // SortedInsertChildNode and DataSourceBroken.
      get
      {
        return (int)NodeType;
      }
    }
    //*******************************************************************************************************
    public bool IsChecked
    {
      get { return _isChecked; }
      set
      {
        // Re-assigning the current value does nothing, so no layer is touched and no change is
        // raised.
        if (_isChecked == value) return;
        _isChecked = value;

        // A plain layer takes precedence, and GroupLayer is used only when Layer is null. Nodes
        // with neither keep the checked state on the view model alone.
        if (Layer != null)
          Layer.Visible = _isChecked;
        else if (GroupLayer != null)
          GroupLayer.Visible = _isChecked;

        OnPropertyChanged(IsCheckedProperty);
      }
    }

    //*******************************************************************************************************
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

    //*******************************************************************************************************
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

    //*******************************************************************************************************
    public string Name                                        { get; }

    //*******************************************************************************************************
    public BitmapImage? Icon                                { get; private set; }

    //*******************************************************************************************************
    public ILayer? Layer                                    { get; private set; }

    //*******************************************************************************************************
    public bool DataSourceBroken
    {
      // Reading this property has a side effect: it clears ToolTipText, which raises that
      // property's change event.
      get
      {
        ToolTipText = null;
        // Only background layer nodes and node types 4 to 9 can be broken. For them the result is
        // true when Layer is null or reports Valid false, so a node with no layer counts as
        // broken.
        if (NodeType == MapLayerTreeItemNodeType.BackgroundLayerNode
            || NodeTypeInt is >= 4 and <= 9)
        {
          return Layer is not { Valid: true };
        }
        return false;
      }
    }

    //*******************************************************************************************************
    public String? ToolTipText
    {
      get { return _toolTipText; }
      // Unlike the flag setters, this one raises the change event even when the value is the same.
      set
      {
        _toolTipText = value;
        OnPropertyChanged(ToolTipTextProperty);
      }
    }

    //*******************************************************************************************************
    public ObservableCollection<MapLayerTreeItemViewModel> Children { get; }

    //*******************************************************************************************************
    public MapLayerTreeItemViewModel? Parent { get; }

    //*******************************************************************************************************
    public List<MenuItem>? ContextMenu { get; }

    //*******************************************************************************************************
    public ClassDef ClassDef
    {
      get { return _nodeData as ClassDef; }
    }

    //*******************************************************************************************************
    public IGroupLayer? GroupLayer
    {
      // A group can sit either in the payload, for group nodes, or in Layer, when a layer node's
      // layer is itself a group.
      get { return _nodeData as IGroupLayer ?? Layer as IGroupLayer; }
    }

    //*******************************************************************************************************
    public IBackgroundLayer? BackgroundLayer
    {
      get { return _nodeData as IBackgroundLayer; }
    }

    //*******************************************************************************************************
    public WmsCapLayer? WmsCapLayer
    {
      get { return _nodeData as WmsCapLayer; }
    }
    #endregion Properties

    //*******************************************************************************************************
    public delegate List<MenuItem>? ContextMenuBuilder(MapLayerTreeItemViewModel sender, bool isBackgroundLayer);

    //*******************************************************************************************************
    internal void SetIcon(MapLayerTreeItemNodeType nodeType)
    {
      if (nodeType == MapLayerTreeItemNodeType.PointNode)
      {
        Icon = ImageCacheMgr.GetImage("Point");
      }
      else if (nodeType == MapLayerTreeItemNodeType.MultipointNode)
      {
        Icon = ImageCacheMgr.GetImage("Multipoint");
      }
      else if (nodeType == MapLayerTreeItemNodeType.LineNode)
      {
        Icon = ImageCacheMgr.GetImage("Polyline");
      }
      else if (nodeType == MapLayerTreeItemNodeType.PolygonNode)
      {
        Icon = ImageCacheMgr.GetImage("Polygon");
      }
      else if (nodeType == MapLayerTreeItemNodeType.SquareNode)
      {
        Icon = ImageCacheMgr.GetImage("Square");
      }
      else if (nodeType == MapLayerTreeItemNodeType.RasterNode)
      {
        Icon = ImageCacheMgr.GetImage("Raster");
      }
      else if (nodeType == MapLayerTreeItemNodeType.MultiPatchNode)
      {
        Icon = ImageCacheMgr.GetImage("CADFeatureClassMultiPatch16");
      }
      else if (nodeType == MapLayerTreeItemNodeType.AnnotationNode)
      {
        Icon = ImageCacheMgr.GetImage("CADFeatureClassAnnotation16");
      } 

      OnPropertyChanged(IconProperty);
    }

    //*******************************************************************************************************
    public bool HaveCheckedSubNode()
    {
      // Looks only at descendants, never at this node itself, and stops at the first checked one
      // it finds.
      return Children.Any(child => child.IsChecked || child.HaveCheckedSubNode());
    }

    //*******************************************************************************************************
    public void SetIconFromGeometryType(GeometryType geometryType)
    {
      // Geometry types not matched below fall back to BackgroundLayerNode, for which SetIcon has
      // no branch, so the icon stays as it was. Multi-line and multi-polygon types share the line
      // and polygon node types.
      var nodeType = MapLayerTreeItemNodeType.BackgroundLayerNode;
      if (geometryType == GeometryType.Point)
      {
        nodeType = MapLayerTreeItemNodeType.PointNode;
      }
      else if (geometryType == GeometryType.MultiPoint)
      {
        nodeType = MapLayerTreeItemNodeType.MultipointNode;
      }
      else if (geometryType == GeometryType.LineString || geometryType == GeometryType.MultiLineString)
      {
        nodeType = MapLayerTreeItemNodeType.LineNode;
      }
      else if (geometryType == GeometryType.Polygon || geometryType == GeometryType.MultiPolygon)
      {
        nodeType = MapLayerTreeItemNodeType.PolygonNode;
      }
      // NodeType changes here without its own change event, unlike SetLayer; only the Icon change
      // is announced.
      NodeType = nodeType;
      SetIcon(NodeType);
    }

    //*******************************************************************************************************
    internal void Refresh()
    {
      // Re-applies the type icon and makes bindings re-read DataSourceBroken, whose getter in turn
      // clears the tooltip.
      SetIcon(NodeType);
      OnPropertyChanged(DataSourceBrokenProperty);
    }

    //*******************************************************************************************************
    public void UpdateToolTip()
    {
      // The property pattern fails on a null Layer, so a node without a layer goes to the else
      // branch and gets no tooltip. Feature and raster layers include their file name in the
      // message, while other invalid layers get the generic text.
      if (Layer is { Valid: false })
      {
        if (Layer is IFeatureLayer featureLayer)
          ToolTipText = string.Format(Strings.BrokenDataSource_Filename_0, featureLayer.Filename);
        else if (Layer is IRasterLayer rasterLayer)
          ToolTipText = string.Format(Strings.BrokenDataSource_Filename_0, rasterLayer.Filename);
        else
          ToolTipText = Strings.BrokenDataSource;
      }
      else
      {
        ToolTipText = null;
      }
    }

    //***************************************************************************************************
    public void SignalToolTipText()
    {
      // Re-announces the current tooltip without changing it, so bound views read it again.
      OnPropertyChanged(ToolTipTextProperty);
    }
  }
}
