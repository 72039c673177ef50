/*
 * A view-model node for a checkable layer tree that controls which map layers and 3D scene layers
 * are selectable. Each constructor builds one kind of node (root, database, external or group,
 * class, subclass, geometry or layer, background layer, scene layer), setting its icon, name,
 * check state and visibility, and calls the context-menu builder last. Setting IsChecked writes
 * the same value into the Selectable flag of the node's feature layer or scene layer.
 * SetIsCheckedOnAllChildren pushes a state down the subtree, and ListSelectedLayers and
 * ListSelectedSceneLayers collect the checked layers depth-first. Root, database and
 * background-layers nodes subscribe to Children changes so that IsVisible follows whether they
 * have children.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Media.Imaging;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.Project.Scene;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Menus;
using Path = System.IO.Path;

namespace Zentafen.IntrasisApp.Components.ViewModels;

[System.Diagnostics.DebuggerDisplay("Name: {Name}, Checked: {IsChecked}, Type: {NodeType}, Children: {Children.Count}")]
public class SelectableLayerTreeItemViewModel : BaseViewModel
{
	/// <summary>
	/// Each constructor calls this once with the new node and stores the result in ContextMenu. The
	/// call comes after all other fields are set, so the builder can read NodeType, Layer, Name and
	/// the node data.
	/// </summary>
	public delegate List<MenuItem> ContextMenuBuilder(SelectableLayerTreeItemViewModel sender);

	/// <summary>
	/// Accepts only the map or 3D-scene root types and throws for any other type. The node starts
	/// visible, expanded and not checkable.
	/// </summary>
	public SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType nodeType, string name, ContextMenuBuilder contextMenuBuilder) // Root node
	{
		Children = [];
		Name = name;
		IsVisible = true;
		NodeType = nodeType;
		IsExpanded = true;
		IsCheckable = false;
		IsVisible = true;

		switch (nodeType)
		{
			case SelectableLayerTreeItemNodeType.MapLayersNode:
				Icon = ImageCacheMgr.GetImage("Map");
				break;
			case SelectableLayerTreeItemNodeType._3DSceneLayersNode:
				Icon = ImageCacheMgr.GetImage("_3DLayers");
				break;
			default:
				throw new ApplicationException("Invalid NodeType: " + nodeType.ToString());
		}
		
		// Until the first change to Children, IsVisible keeps the true set above. After that it
		// tracks the child count, so removing the last child hides the root.
		Children.CollectionChanged += Children_CollectionChanged;

		if (contextMenuBuilder != null)
			ContextMenu = contextMenuBuilder(this);
	}

	/// <summary>
	/// The layer goes into _nodeData, not Layer, so Layer stays null. As a result
	/// ListSelectedLayers never returns these nodes, and the IsChecked setter does not reach the
	/// layer through Layer.
	/// </summary>
	public SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType nodeType, string name, ILayer layer, ContextMenuBuilder contextMenuBuilder) // Group node for layers, hidden in UI
	{
		Children = [];
		Name = name;
		IsVisible = true;
		NodeType = nodeType;
		_nodeData = layer;

		// The database node starts hidden and appears only once Children_CollectionChanged sees at
		// least one child.
		if (nodeType == SelectableLayerTreeItemNodeType.DatabaseNode)
		{
			Icon = ImageCacheMgr.GetImage("Database");
			IsExpanded = true;
			IsChecked = true;
			IsCheckable = true;
			IsVisible = false;
			Children.CollectionChanged += Children_CollectionChanged;
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.ExternalNode)
		{
			Icon = ImageCacheMgr.GetImage("LayerGroup16");
			IsExpanded = false;
			IsChecked = true;
			IsCheckable = true;
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.GroupLayerNode)
		{
			Icon = ImageCacheMgr.GetImage("LayerGroup16");
			IsExpanded = true;
			IsCheckable = false;
		}
		else
			throw new ApplicationException("Invalid NodeType: " + nodeType.ToString());

		if (contextMenuBuilder != null)
			ContextMenu = contextMenuBuilder(this);
	}

	/// <summary>
	/// IsChecked is set before _nodeData, so at that moment the setter finds neither a layer nor a
	/// scene layer, and construction changes no Selectable flag. The icon is a point swatch in the
	/// class's object colour.
	/// </summary>
	public SelectableLayerTreeItemViewModel(IClassDef classDef, bool isChecked, SelectableLayerTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder) // Class node for UI
	{
		Children = [];
		Name = classDef.Name;
		NodeType = SelectableLayerTreeItemNodeType.ClassNode;
		IsChecked = isChecked;
		IsCheckable = true;
		IsVisible = true;
		Parent = parent;

		Icon = ImageCacheMgr.GetObjectColorImage(classDef.ObjectDef.Color, ImgUtils.ObjectColorImageType.PointColor);

		_nodeData = classDef;

		if (contextMenuBuilder != null)
			ContextMenu = contextMenuBuilder(this);
	}

	/// <summary>
	/// The nodeType argument only drives Init's icon and default name; the stored NodeType is
	/// always SubClassNode. The subclass name then replaces Init's localised name. IsChecked is set
	/// before Layer, so the layer's Selectable flag is not touched here.
	/// </summary>
	public SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType nodeType, ISubClassDef subClassDef, ILayer layer, bool isChecked, SelectableLayerTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
	{
		Children = [];
		NodeType = SelectableLayerTreeItemNodeType.SubClassNode;
		IsChecked = isChecked;
		IsCheckable = true;
		IsVisible = true;
		Parent = parent;

		// Init throws for node types it does not handle, so the argument must be one of the types
		// listed in Init.
		Init(nodeType);

		Layer = layer;
		Name = subClassDef.Name;
		_nodeData = subClassDef;
		if (contextMenuBuilder != null)
			ContextMenu = contextMenuBuilder(this);
	}

	/// <summary>
	/// Init first supplies an icon and a localised default name; the name argument and the branches
	/// below then override them. Checkable defaults to true, and raster, CAD, group and invalid
	/// nodes switch it off.
	/// </summary>
	public SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType nodeType, string name, ILayer layer, bool isChecked, SelectableLayerTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
	{
		Children = [];
		NodeType = nodeType;
		IsChecked = isChecked;
		IsCheckable = true;
		IsVisible = true;
		Parent = parent;

		// IsChecked was set before Layer is assigned, so construction leaves the layer's
		// Selectable flag as it was.
		Init(nodeType);

		Layer = layer;
		Name = name;

		if (nodeType == SelectableLayerTreeItemNodeType.BackgroundLayerNode)
		{
			Icon = ImageCacheMgr.GetImage("Exclamation");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.PointNode)
		{
			Icon = ImageCacheMgr.GetImage("Point");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.MultipointNode)
		{
			Icon = ImageCacheMgr.GetImage("Multipoint");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.LineNode)
		{
			Icon = ImageCacheMgr.GetImage("Polyline");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.PolygonNode)
		{
			Icon = ImageCacheMgr.GetImage("Polygon");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.SquareNode)
		{
			Icon = ImageCacheMgr.GetImage("Square");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.MultiPatchNode)
		{
			Icon = ImageCacheMgr.GetImage("CADFeatureClassMultiPatch16");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.AnnotationNode)
		{
			Icon = ImageCacheMgr.GetImage("CADFeatureClassAnnotation16");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.RasterNode)
		{
			Icon = ImageCacheMgr.GetImage("Raster");
			IsCheckable = false;
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.CadNode)
		{
			Icon = ImageCacheMgr.GetImage("Polygon");
			IsCheckable = false;
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.GroupLayerNode)
		{
			Icon = ImageCacheMgr.GetImage("LayerGroup16");
			IsExpanded = true;
			IsCheckable = false;
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.InvalidLayerNode)
		{
			Icon = ImageCacheMgr.GetImage("Exclamation");
			IsCheckable = false;
		}
		else
			throw new ApplicationException("Unsupported NodeType: " + nodeType.ToString());

		if (contextMenuBuilder != null)
			ContextMenu = contextMenuBuilder(this);
	}

	/// <summary>
	/// IsCheckable starts false and Init never sets it true, so nodes built here are never
	/// checkable. For BackgroundLayersNode, Init hides the node and subscribes it to child changes.
	/// </summary>
	public SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType nodeType, bool isChecked, ContextMenuBuilder contextMenuBuilder)
	{
		Children = [];
		IsCheckable = false;
		IsVisible = true;

		Init(nodeType);

		IsChecked = isChecked;
		NodeType = nodeType;

		if (contextMenuBuilder != null)
			ContextMenu = contextMenuBuilder(this);
	}

	/// <summary>
	/// The name comes only from Init's localised label. Layer is assigned before IsChecked, so the
	/// setter writes isChecked into the layer's Selectable flag when it is a feature layer.
	/// </summary>
	public SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType nodeType, ILayer layer, bool isChecked, SelectableLayerTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
	{
		Children = [];

		Parent = parent;
		IsCheckable = true;
		IsVisible = true;

		Init(nodeType);

		Layer = layer;
		IsChecked = isChecked;
		NodeType = nodeType;

		if (contextMenuBuilder != null)
			ContextMenu = contextMenuBuilder(this);
	}

	public SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType nodeType, ILayer layer, IBackgroundLayer bgLayer, SelectableLayerTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
	{
		Children = [];
		NodeType = nodeType;
		Layer = layer;
		Parent = parent;
		IsCheckable = true;
		IsVisible = true;

		// The node is checked only when the background layer is visible and the layer is a feature
		// layer that is already selectable. Layer is set first, so the setter writes the result
		// back. For example, a hidden background layer whose feature layer has Selectable true
		// yields false, and that layer becomes non-selectable.
		IsChecked = bgLayer.Visible && layer is IFeatureLayer { Selectable: true };

		// The name comes from the layer if there is one. Otherwise, for sources whose type starts
		// with "Gdb", it goes through MapUtils. In any other case it is the file name without
		// extension, e.g. "roads.shp" gives "roads".
		if (layer != null)
			Name = layer.Name;
		else if (bgLayer.SourceType != null && bgLayer.SourceType.StartsWith("Gdb"))
			Name = MapUtils.GdbPathToLayerName(bgLayer.FileName);
		else
			Name = Path.GetFileNameWithoutExtension(bgLayer.FileName);

		_nodeData = bgLayer;

		// Unlike the other constructors, an unmatched node type here throws nothing and leaves
		// Icon null.
		if (nodeType == SelectableLayerTreeItemNodeType.BackgroundLayerNode)
		{
			Icon = ImageCacheMgr.GetImage("Exclamation");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.PointNode)
		{
			Icon = ImageCacheMgr.GetImage("Point");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.MultipointNode)
		{
			Icon = ImageCacheMgr.GetImage("Multipoint");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.LineNode)
		{
			Icon = ImageCacheMgr.GetImage("Polyline");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.PolygonNode)
		{
			Icon = ImageCacheMgr.GetImage("Polygon");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.SquareNode)
		{
			Icon = ImageCacheMgr.GetImage("Square");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.RasterNode)
		{
			Icon = ImageCacheMgr.GetImage("Raster");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.MultiPatchNode)
		{
			Icon = ImageCacheMgr.GetImage("CADFeatureClassMultiPatch16");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.AnnotationNode)
		{
			Icon = ImageCacheMgr.GetImage("CADFeatureClassAnnotation16");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.GroupLayerNode)
		{
			Icon = ImageCacheMgr.GetImage("LayerGroup16");
		}

		if (contextMenuBuilder != null)
			ContextMenu = contextMenuBuilder(this);
	}
	
	/// <summary>
	/// Scene layers also get NodeType ClassNode. IsChecked is set before _nodeData, so the scene
	/// layer's Selectable flag is not changed during construction.
	/// </summary>
	public SelectableLayerTreeItemViewModel(SceneLayer sceneLayer, bool isChecked, SelectableLayerTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder) // Class node for UI
	{
		Children = [];
		Name = sceneLayer.Name;
		NodeType = SelectableLayerTreeItemNodeType.ClassNode;
		IsChecked = isChecked;
		IsCheckable = true;
		IsVisible = true;
		Parent = parent;

		Icon = ImageCacheMgr.GetImage("_3DLayers");

		_nodeData = sceneLayer;

		if (contextMenuBuilder != null)
			ContextMenu = contextMenuBuilder(this);
	}

	/// <summary>
	/// Sets the default icon and, for some types, a localised name. Only BackgroundLayersNode is
	/// hidden and subscribed to child changes. Any type not listed here throws.
	/// </summary>
	void Init(SelectableLayerTreeItemNodeType nodeType)
	{
		if (nodeType == SelectableLayerTreeItemNodeType.PointNode)
		{
			Icon = ImageCacheMgr.GetImage("Point");
			Name = Strings.Point;
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.MultipointNode)
		{
			Icon = ImageCacheMgr.GetImage("Multipoint");
			Name = Strings.Multipoint;
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.LineNode)
		{
			Icon = ImageCacheMgr.GetImage("Polyline");
			Name = Strings.Line;
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.PolygonNode)
		{
			Icon = ImageCacheMgr.GetImage("Polygon");
			Name = Strings.Polygon;
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.SquareNode)
		{
			Icon = ImageCacheMgr.GetImage("Square");
			Name = Strings.Square;
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.RasterNode)
		{
			Icon = ImageCacheMgr.GetImage("Raster");
			Name = Strings.Raster;
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.MultiPatchNode)
		{
			Icon = ImageCacheMgr.GetImage("CADFeatureClassMultiPatch16");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.AnnotationNode)
		{
			Icon = ImageCacheMgr.GetImage("CADFeatureClassAnnotation16");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.BackgroundLayersNode)
		{
			Icon = ImageCacheMgr.GetImage("BackgroundLayers");
			Name = Strings.BackgroundLayers;
			IsVisible = false;
			Children.CollectionChanged += Children_CollectionChanged;
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.GroupLayerNode)
		{
			Icon = ImageCacheMgr.GetImage("LayerGroup16");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.InvalidLayerNode)
		{
			Icon = ImageCacheMgr.GetImage("Exclamation");
			IsCheckable = false;
		}
		else
			throw new ApplicationException("Invalid NodeType: " + nodeType.ToString());
	}

	/// <summary>
	/// Nodes whose type value is 4 to 9 are inserted before the first child with a larger type
	/// value, so equal values keep their arrival order. For example, with children [4, 6, 8], a new
	/// 6 goes in at index 2, between 6 and 8. All other nodes are appended.
	/// </summary>
	public void SortedInsertChildNode(SelectableLayerTreeItemViewModel newNode)
	{
		newNode.Parent = this;

		// Keep classnodes in order
		if (newNode.NodeTypeInt >= 4 && newNode.NodeTypeInt <= 9) // Classes
		{
			int index = 0;
			foreach (SelectableLayerTreeItemViewModel child in Children)
			{
				if (child.NodeTypeInt > newNode.NodeTypeInt)
				{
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

	/// <summary>
	/// Parent is set so that the node can navigate upward.
	/// </summary>
	public void AddNode(SelectableLayerTreeItemViewModel node)
	{
		node.Parent = this;
		Children.Add(node);
	}

	public void InsertNode(int index, SelectableLayerTreeItemViewModel node)
	{
		// An index outside 0..Count makes the ObservableCollection throw after Parent has already
		// been reassigned.
		node.Parent = this;
		Children.Insert(index, node);
	}

	/// <summary>
	/// Recurses depth-first through every descendant but leaves this node's own state unchanged.
	/// Feature layers get Selectable both here and through the IsChecked setter.
	/// </summary>
	public void SetIsCheckedOnAllChildren(bool isChecked)
	{
		foreach (SelectableLayerTreeItemViewModel node in Children)
		{
			node.IsChecked = isChecked;

			if (node.Layer is IFeatureLayer lyr)
				lyr.Selectable = isChecked;

			node.SetIsCheckedOnAllChildren(isChecked);
		}
	}

	/// <summary>
	/// Pre-order: this node's layer first, then each child's in order. Nodes without a Layer add
	/// nothing themselves but still recurse, so an unchecked group does not hide checked layers
	/// below it.
	/// </summary>
	public List<ILayer> ListSelectedLayers()
	{
		List<ILayer> res = [];

		if (Layer != null && IsChecked)
			res.Add(Layer);

		foreach (SelectableLayerTreeItemViewModel node in Children)
			res.AddRange(node.ListSelectedLayers());

		return res;
	}

	/// <summary>
	/// Works like ListSelectedLayers, but reads the scene layer stored in _nodeData.
	/// </summary>
	public List<SceneLayer> ListSelectedSceneLayers()
	{
		List<SceneLayer> res = [];

		if (SceneLayer != null && IsChecked)
			res.Add(SceneLayer);

		foreach (SelectableLayerTreeItemViewModel node in Children)
			res.AddRange(node.ListSelectedSceneLayers());

		return res;
	}


	public SelectableLayerTreeItemNodeType NodeType { get; private set; }
	/// <summary>
	/// The integer form is what SortedInsertChildNode compares to order children.
	/// </summary>
	public int NodeTypeInt => (int)NodeType;

	#region Properties changing UI

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	string _name;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	System.Windows.Media.Imaging.BitmapImage _icon;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	bool _isChecked;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	bool _isCheckable;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	bool _isSelected;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	bool _isExpanded;

	/// <summary>
	/// The setter has no equality guard, so every assignment rewrites Selectable on the layer and
	/// raises a change notification.
	/// </summary>
	public bool IsChecked
	{
		get => _isChecked;
		set
		{
			_isChecked = value;

			if (Layer is IFeatureLayer lyr)
				lyr.Selectable = _isChecked;

			if (SceneLayer != null)
				SceneLayer.Selectable = _isChecked;

			OnPropertyChanged(IsCheckedProperty);
		}
	}

	public string Name
	{
		get => _name;
		set
		{
			// Ordinal comparison; assigning the same text, or null over null, raises no
			// notification.
			if (string.CompareOrdinal(_name, value) == 0)
				return;

			_name = value;
			OnPropertyChanged(NameProperty);
		}
	}

	public BitmapImage Icon
	{
		get => _icon;
		private set
		{
			_icon = value;
			OnPropertyChanged(IconProperty);
		}
	}

	public ObservableCollection<SelectableLayerTreeItemViewModel> Children { get; private set; }
	public SelectableLayerTreeItemViewModel Parent { get; private set; }
	public List<MenuItem> ContextMenu { get; private set; }

	public bool IsExpanded
	{
		get => _isExpanded;
		set
		{
			if (_isExpanded == value) return;
			_isExpanded = value;
			OnPropertyChanged(IsExpandedProperty);
		}
	}

	public bool IsSelected
	{
		get => _isSelected;
		set
		{
			if (_isSelected == value) return;
			_isSelected = value;
			OnPropertyChanged(IsSelectedProperty);
		}
	}

	/// <summary>
	/// Only Children_CollectionChanged raises a notification for this property. Other assignments,
	/// in constructors or UpdateNode, raise none.
	/// </summary>
	public bool IsVisible { get; private set; }

	public bool IsCheckable
	{
		get => _isCheckable;
		private set
		{
			if (_isCheckable == value) return;
			_isCheckable = value;
			OnPropertyChanged(IsCheckableProperty);
		}
	}

    #region Property keys

    /// <summary>
    /// These strings are what OnPropertyChanged receives, so each must match its property name for
    /// bindings to refresh.
    /// </summary>
    public static string IsCheckedProperty => "IsChecked";

	public static string NameProperty => "Name";

	public static string IconProperty => "Icon";

	public static string IsExpandedProperty => "IsExpanded";

	public static string IsSelectedProperty => "IsSelected";

	public static string IsCheckableProperty => "IsCheckable";

	public static string IsVisibleProperty => "IsVisible";
	#endregion

	#endregion

	#region ViewModel Data

	/// <summary>
	/// Holds whatever object the constructor received. The typed accessors below use "as" and
	/// return null when it is a different type.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	readonly object _nodeData;

	public IClassDef ClassDef => _nodeData as IClassDef;

	public ISubClassDef SubClassDef => _nodeData as ISubClassDef;

	/// <summary>
	/// Intrasis layer, may be null for external layers
	/// </summary>
	public ILayer Layer { get; private set; }

	/// <summary>
	/// Background-layer nodes store an IBackgroundLayer, so this returns non-null only when that
	/// object is a BackgroundLayer instance.
	/// </summary>
	public BackgroundLayer BackgroundLayer => _nodeData as BackgroundLayer;

	public SceneLayer SceneLayer => _nodeData as SceneLayer;

	#endregion
	
	/// <summary>
	/// Changes the node's type in place and keeps its Name, Layer and Children subscription.
	/// Checkable is reset to true first. Invalid and unmatched types end non-checkable, and
	/// unmatched types keep their old icon.
	/// </summary>
	internal void UpdateNode(SelectableLayerTreeItemNodeType nodeType)
	{
		NodeType = nodeType;
		IsCheckable = true;

		if (nodeType == SelectableLayerTreeItemNodeType.PointNode)
		{
			Icon = ImageCacheMgr.GetImage("Point");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.MultipointNode)
		{
			Icon = ImageCacheMgr.GetImage("Multipoint");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.LineNode)
		{
			Icon = ImageCacheMgr.GetImage("Polyline");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.PolygonNode)
		{
			Icon = ImageCacheMgr.GetImage("Polygon");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.SquareNode)
		{
			Icon = ImageCacheMgr.GetImage("Square");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.RasterNode)
		{
			Icon = ImageCacheMgr.GetImage("Raster");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.MultiPatchNode)
		{
			Icon = ImageCacheMgr.GetImage("CADFeatureClassMultiPatch16");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.AnnotationNode)
		{
			Icon = ImageCacheMgr.GetImage("CADFeatureClassAnnotation16");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.BackgroundLayersNode)
		{
			Icon = ImageCacheMgr.GetImage("BackgroundLayers");
			// The node is hidden, but no Children subscription is added here, so it becomes
			// visible again only if one already exists.
			IsVisible = false;
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.GroupLayerNode)
		{
			Icon = ImageCacheMgr.GetImage("LayerGroup16");
		}
		else if (nodeType == SelectableLayerTreeItemNodeType.InvalidLayerNode)
		{
			Icon = ImageCacheMgr.GetImage("Exclamation");
			IsCheckable = false;
		}
		else
			IsCheckable = false;
	}

	/// <summary>
	/// Any add, remove, replace, move or reset recomputes visibility from the current count, and
	/// the notification is raised even when the value is unchanged.
	/// </summary>
	private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		IsVisible = Children.Count > 0;
		OnPropertyChanged(IsVisibleProperty);
	}
}
