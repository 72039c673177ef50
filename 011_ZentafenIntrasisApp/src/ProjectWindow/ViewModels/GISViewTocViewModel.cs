/*
 * Keeps a tree of layer nodes beside a map and keeps it in step with the map control in both
 * directions. Layer added, layer removed and extent events from the map control arrive through the
 * handlers hooked in SetMapControl. LayerAdded builds a node of the matching kind under the
 * matching parent, and Node_PropertyChanged turns node selection, checking and expansion back into
 * map visibility, WMS layer lists and style icons. Context menus are built per node type and their
 * actions work on SelectedTreeItem. Drag and drop moves tree nodes and map layers together, with
 * _ignoreLayerChange set so that the map's own add and remove events do not rebuild nodes during a
 * move.
 */
using GongSolutions.Wpf.DragDrop;
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.Imaging;
using Zentafen.Map.Map.Events;
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.Components;
using Zentafen.IntrasisApp.Wizards.AddData;
using Zentafen.IntrasisApp.Wizards.AddData.ViewModels;
using Zentafen.IntrasisApp.Wizards.Export;
using Zentafen.IntrasisApp.Wizards.Export.ViewModels;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map.Entities;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Menus;
using Zentafen.UIComponents.Dialogs.Raster.ViewModels;
using Zentafen.UIComponents.Dialogs.Symbols.ViewModels;
using MapWinGIS;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Point = System.Windows.Point;
using CacheType = MapWinGIS.CacheType;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
	/// <summary>
	/// Serves as the tree's drag source, drop target and layer tree; SetMapControl must be called
	/// once before any member that reads Map or _mapControl.
	/// </summary>
	public class GISViewTocViewModel : AnchorableViewModel, IDragSource, IDropTarget, ILayerTocTree
	{
		/// <summary>
		/// Root node created in the constructor; SetMapControl hands its group layer to the map
		/// control, and LayerAdded, the Layers menu and Drop fall back to it as the parent for
		/// top-level layers.
		/// </summary>
		private readonly GisTocItemViewModel _layersNode;
		/// <summary>
		/// Null until SetMapControl runs, so Map and every action that uses the map control depend
		/// on that call having been made.
		/// </summary>
		private Zentafen.Map.Map.WpfMapControl _mapControl;

		#region Observable properties
		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ObservableCollectionEx<GisTocItemViewModel> _treeItems;

		/// <summary>
		/// These names are passed to OnPropertyChanged so that bindings on the matching properties
		/// refresh.
		/// </summary>
		public static String SelectedTreeItemProperty => "SelectedTreeItem";

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private GisTocItemViewModel _selectedTreeItem;

		public static String TreeItemsProperty => "TreeItems";

		public static String AllItemsCheckedProperty => "AllItemsChecked";

		public static String IsDragSourceProperty => "IsDragSource";

		public static String IsDropTargetProperty => "IsDropTarget";
		#endregion

		#region Constructors
		
		/// <summary>
		/// Starts with a single root item, the expanded Layers node, wired to Node_PropertyChanged
		/// so that selecting it is tracked like any other node.
		/// </summary>
		public GISViewTocViewModel(GISViewViewModel gisViewViewModel)
			: base(Strings.MapLayers, null)
		{
			GISViewViewModel = gisViewViewModel;
			_treeItems = new ObservableCollectionEx<GisTocItemViewModel>();
			IsActive = true;
			_ignoreLayerChange = false;
			_ignoreWmsLayerChange = false;
			// ContextMenuBuilder is handed over as a delegate, so each node gets its menu from
			// this instance's cached lists when one is needed.
			_layersNode = new GisTocItemViewModel(gisViewViewModel, "Layers", ContextMenuBuilder);
			_layersNode.PropertyChanged += Node_PropertyChanged;
			_layersNode.IsExpanded = true;
			TreeItems.Add(_layersNode);
			SetupDragDrop();
		}

		/// <summary>
		/// Reads through _mapControl, so it throws a NullReferenceException if used before
		/// SetMapControl.
		/// </summary>
		private AxMapWinGIS.AxMap Map => _mapControl.Map;

		/// <summary>
		/// Only the first call has any effect; later calls return at once, so the three map events
		/// are never hooked twice and the first map control stays in use.
		/// </summary>
		public void SetMapControl(Zentafen.Map.Map.WpfMapControl mapControl)
		{
			if (_mapControl != null)
				return;

			_mapControl = mapControl;
			_mapControl.OnLayerAdded += MapControl_OnLayerAdded;
			_mapControl.OnLayerRemoved += MapControl_OnLayerRemoved;
			_mapControl.OnExtentUpdated += MapControl_OnExtentUpdated;
			// Links the map control's top-level group to the root node, so layers added at the top
			// of the map end up under Layers.
			_mapControl.LayersGroupLayer = _layersNode.GroupLayer;
			GISViewViewModel.ControlsLoaded(_mapControl);

			// When the first root item carries a TocLayersGroupLayer, that group layer is given
			// the map control too.
			if (GISViewViewModel.GISViewTocViewModel.TreeItems.FirstOrDefault()?.GroupLayer is TocLayersGroupLayer topTocLayersGroupLayer)
				topTocLayersGroupLayer.SetMap(_mapControl);
			}

		/// <summary>
		/// Finds the node that shows parentGroupLayer and builds a node for groupLayer beneath it
		/// with handle -1; hooking Node_PropertyChanged lets the new node take part in selection
		/// and checking.
		/// </summary>
		public GisTocItemViewModel CreateGroupLayerNode(IGroupLayer groupLayer, IGroupLayer parentGroupLayer)
		{
			var parentNode = GisTocItemViewModel.FindNode(TreeItems, parentGroupLayer);
			var newNode = new GisTocItemViewModel(groupLayer, -1, parentNode, ContextMenuBuilder);
			newNode.PropertyChanged += Node_PropertyChanged;
			return newNode;
		}
		#endregion

		#region Event handlers

		/// <summary>
		/// Set by Drop before it moves layers and cleared in its finally block, so the add and
		/// remove events raised by MoveLayer do not create or delete nodes while Drop moves them
		/// itself.
		/// </summary>
		private bool _ignoreLayerChange = false;
		
		/// <summary>
		/// Set by UnselectAllAction while it unchecks WMS children, so each child uncheck skips
		/// UpdateWmsLayer and a single update runs once all are done.
		/// </summary>
		private bool _ignoreWmsLayerChange = false;
		
		/// <summary>
		/// Each event is logged before the suppression check, so moves done by Drop still show up
		/// in the log.
		/// </summary>
		private void MapControl_OnLayerAdded(object sender, LayerCollectionEventArgs e)
		{
			var mapLayerHandle = e.Layer.LayerHandle;
			Kernel32.DebugLog($"MapControl_OnLayerAdded(Layer: \"{e.Layer.Name}\", LayerHandle: {mapLayerHandle})");

			if (_ignoreLayerChange)
				return;

			LayerAdded(e);
		}

		private void MapControl_OnLayerRemoved(object sender, LayerCollectionEventArgs e)
		{
			var mapLayerHandle = e.Layer.LayerHandle;
			Kernel32.DebugLog($"MapControl_OnLayerRemoved(Layer: {e.Layer.Name}, LayerHandle: {mapLayerHandle})");

			if (_ignoreLayerChange)
				return;

			// Removes the node of the removed layer from its parent's children; a layer without a
			// node, or a node with no parent, leaves the tree as it is.
			GisTocItemViewModel node = GisTocItemViewModel.FindNode(TreeItems, e.Layer);

			if (node?.Parent != null && node?.Parent.Children != null)
				node.Parent.Children.Remove(node);
		}

		/// <summary>
		/// While true, Node_PropertyChanged ignores every change; LayerAdded sets it while it fills
		/// in WMS capability sub-nodes, so their starting check states do not rebuild the WMS layer
		/// list.
		/// </summary>
		private bool _ignoreIsChecked = false;

		/// <summary>
		/// Keeps F2 from opening a second rename dialog while one is already open.
		/// </summary>
		private bool _showingTocItemNameEditDialog = false;

		/// <summary>
		/// Picks a parent node and then branches on the layer type; the node constructors are given
		/// that parent, and this method does not add any node to a Children collection itself.
		/// </summary>
		private void LayerAdded(LayerCollectionEventArgs e)
		{
			lock (TreeItems)
			{
				// A handle of -1 means the layer is not in the map, so the name comes from the
				// layer object; otherwise the map's own name for that handle is used.
				var layerName = e.Layer.LayerHandle != -1 ? Map.get_LayerName(e.Layer.LayerHandle) : e.Layer.Name;
				var parentNode = _layersNode;
				// The parent is the node of the collection's group layer when there is one, else
				// the root; if FindNode finds no node, parentNode becomes null and later steps
				// guard with null-conditional access.
				var parentGroupLayer = e.Collection?.ParentGroupLayer;

				if (parentGroupLayer != null)
					parentNode = GisTocItemViewModel.FindNode(TreeItems, parentGroupLayer);
				else if (e.ObservableCollection != null)
					parentNode = _layersNode;

				// Feature layers marked HideFromToc get no node at all.
				if (e.Layer is IFeatureLayer featureLayer)
				{
					if (!featureLayer.HideFromToc)
					{
						var featureNode = new GisTocItemViewModel(layerName, featureLayer, featureLayer.GeoObjectType, parentNode, ContextMenuBuilder);

						// Inside a QLR group, IsExpanded becomes !true, so the node starts
						// collapsed, and its place follows the map control's QLR order for that
						// file when such an order exists.
						if (parentNode?.GroupLayer?.IsQlrGroupLayer == true)
						{
							featureNode.IsExpanded = !parentNode.GroupLayer.IsQlrGroupLayer;
							var qlrOrder = _mapControl.GetInQlrGroupLayerOrder(parentNode.GroupLayer.QlrFileName);
							if (qlrOrder != null)
								featureNode.UpdateInQlrLayerOrder(qlrOrder);
						}
						else
							featureNode.IsExpanded = featureLayer.Expanded;

						// IsChecked is set before Node_PropertyChanged is hooked, so copying the
						// layer's visibility does not send a visibility change back to the map.
						featureNode.IsChecked = e.Layer.Visible;
						featureNode.RefreshLayerValid();
						featureNode.PropertyChanged += Node_PropertyChanged;

						// Layers already in the map with no symbol take theirs from the map by
						// handle, so legend entries can be built below.
						if (featureLayer.LayerHandle != -1 && featureLayer.Symbol == null)
							featureLayer.Symbol = SymbolsUtils.GetSymbol(featureLayer.Map, featureLayer.LayerHandle);

						if (featureLayer.Symbol != null)
						{
							// The symbol's entries go to the node with the same menu builder and
							// handler, so the legend entries get menus and change handling too.
							var featureSymbolInfos = featureLayer.Symbol.MakeSymbolInfos();
							featureNode.SetSymbolInfos(featureSymbolInfos, ContextMenuBuilder, Node_PropertyChanged);
						}

						// Outside QLR groups the node is moved to the index the layer has in its
						// collection. For example, a node that sits at index 3 while the
						// collection reports position 0 is moved with Move(3, 0). No move happens
						// when either index is -1, the two are equal, or the position is not below
						// the child count, and a failed move is only logged.
						if (parentNode?.GroupLayer?.IsQlrGroupLayer != true)
						{
							var oldPosition = parentNode?.Children?.IndexOf(featureNode) ?? -1;
							var position = e.Collection?.GetLayerPosition(featureLayer) ?? -1;

							if (position == -1 && e.ObservableCollection != null)
								position = LayerCollection.GetLayerPosition(e.ObservableCollection, featureLayer);

							if (oldPosition != -1 && position != -1 && oldPosition != position && parentNode?.Children != null && parentNode.Children.Count > position)
							{
								try
								{
									parentNode.Children.Move(oldPosition, position);
								}
								catch (Exception ex)
								{
									Kernel32.DebugLog($"Exception in parentNode.Children.Move(oldPosition, position) LayerHandle: {featureLayer.LayerHandle}, oldPosition: {oldPosition}, position: {position} Error: {ex}");
								}
							}
						}
					}
				}
				else
				{
					// Any layer that is not a feature layer is first looked up as a WMS layer by
					// handle; only layers in the map (handle not -1) can match.
					var wmsLayer = e.Layer.LayerHandle != -1 ? Map.get_WmsLayer(e.Layer.LayerHandle) : null;

					if (wmsLayer != null)
					{
						GisTocItemViewModel wmsNode;

						// For a WMSMapLayer, every child with a capability layer gets one node per
						// capability sub-layer. A sub-node is unchecked when its name is not in
						// the source's Layers list, and the child becomes checked as soon as any
						// sub-node is checked, all while _ignoreIsChecked holds back handler
						// reactions.
						if (e.Layer is WMSMapLayer wmsMapLayerEntity)
						{
							wmsNode = new GisTocItemViewModel(layerName, wmsMapLayerEntity, wmsMapLayerEntity.LayerHandle, parentNode, GISViewViewModel, ContextMenuBuilder);

							foreach (var childNode in wmsNode.Children)
							{
								childNode.PropertyChanged += Node_PropertyChanged;

								if (childNode.WmsCapLayer == null)
									continue;

								_ignoreIsChecked = true;

								if (childNode.WmsCapLayer.Layers.Count > 0)
								{
									foreach (var capLayer in childNode.WmsCapLayer.Layers)
									{
										var capLayerNode = new GisTocItemViewModel(capLayer.Title, capLayer, childNode, ContextMenuBuilder);

										if (!wmsMapLayerEntity.WmsSource.Layers.Contains(capLayer.Name))
											capLayerNode.IsChecked = false;

										capLayerNode.PropertyChanged += Node_PropertyChanged;
										childNode.InsertChildNode(-1, capLayerNode);

										if (capLayerNode.IsChecked)
											childNode.IsChecked = true;
									}
								}
								else
								{
									// A capability layer with no sub-layers gets a single WmsStyle
									// node with an empty name, null payloads and no context menu
									// builder.
									var styleNode = new GisTocItemViewModel(TocTreeItemNodeType.WmsStyle, "", null, null, childNode, null);
									styleNode.PropertyChanged += Node_PropertyChanged;
								}

								_ignoreIsChecked = false;
							}
						}
						else
							wmsNode = new GisTocItemViewModel(layerName, wmsLayer, e.Layer.LayerHandle, parentNode, ContextMenuBuilder);

						wmsNode.PropertyChanged += Node_PropertyChanged;
					}
					else if (e.Layer is IGroupLayer groupLayer)
					{
						// Group layers take their parent from their own ParentGroupLayer, or the
						// root when none is found, rather than the parent chosen from the event's
						// collection.
						if (!groupLayer.HideFromToc)
						{
							var groupParentNode = groupLayer.ParentGroupLayer != null ? GisTocItemViewModel.FindNode(TreeItems, groupLayer.ParentGroupLayer) : null;
							parentNode = groupParentNode ?? _layersNode;

							var groupNode = new GisTocItemViewModel(groupLayer, e.Layer.LayerHandle, parentNode, ContextMenuBuilder);

							// The group node is placed at the layer's index in whichever
							// collection the event carries; with neither collection, or an index
							// of -1, it stays where its constructor put it.
							var layerIndex = -1;
							if (e.Collection != null)
								layerIndex = e.Collection.IndexOf(e.Layer);
							else if (e.ObservableCollection != null)
								layerIndex = e.ObservableCollection.IndexOf(e.Layer);

							if (layerIndex != -1)
								parentNode.SetChildNodeIndex(groupNode, layerIndex);

							// Any mismatch between node and layer is settled by expanding the
							// node, so a mismatch always leaves it expanded whichever side was
							// true.
							if (groupNode.IsExpanded != groupLayer.Expanded)
								groupNode.IsExpanded = true;

							groupNode.PropertyChanged += Node_PropertyChanged;
						}
					}
					else if (e.Layer is IRasterLayer rasterLayer)
					{
						if (!rasterLayer.HideFromToc)
						{
							// Raster nodes refresh their valid state, get legend entries from the
							// raster's rendering, and start expanded.
							var rasterNode = new GisTocItemViewModel(layerName, rasterLayer, parentNode, ContextMenuBuilder);
							rasterNode.RefreshLayerValid();
							rasterNode.PropertyChanged += Node_PropertyChanged;
							var rasterSymbolInfos = rasterLayer.MakeSymbolInfos();
							rasterNode.SetSymbolInfos(rasterSymbolInfos, ContextMenuBuilder, Node_PropertyChanged);
							rasterNode.IsExpanded = true;
						}
					}
					else if (e.Layer is IWMSMapLayer wmsMapLayer)
					{
						if (!wmsMapLayer.HideFromToc)
						{
							var wmsMapNode = new GisTocItemViewModel(layerName, wmsMapLayer, e.Layer.LayerHandle, parentNode, GISViewViewModel, ContextMenuBuilder);
							wmsMapNode.PropertyChanged += Node_PropertyChanged;
						}
					}
					else if (e.Layer is ILabelsLayer labelsLayer)
					{
						if (!labelsLayer.HideFromToc)
						{
							// Labels layers prefer the node of their own group layer and fall back
							// to parentNode, while the QLR order check below still looks at
							// parentNode.
							var labelsParentNode = GisTocItemViewModel.FindNode(TreeItems, labelsLayer.ParentGroupLayer);
							var labelsNode = new GisTocItemViewModel(layerName, labelsLayer, labelsParentNode ?? parentNode, ContextMenuBuilder);
							var labelsSymbolInfos = labelsLayer.MakeSymbolInfos();
							labelsNode.SetSymbolInfos(labelsSymbolInfos, ContextMenuBuilder, Node_PropertyChanged);
							labelsNode.PropertyChanged += Node_PropertyChanged;

							if (parentNode?.GroupLayer?.IsQlrGroupLayer == true)
							{
								var qlrOrder = _mapControl.GetInQlrGroupLayerOrder(parentNode.GroupLayer.QlrFileName);
								if (qlrOrder != null)
									labelsNode.UpdateInQlrLayerOrder(qlrOrder);
							}
						}
					}
					else
						throw new ApplicationException("Unknown layer type!");
				}

				// Raised once for each added layer, whatever branch was taken.
				OnPropertyChanged(TreeItemsProperty);
			}
		}

		/// <summary>
		/// Reacts to three node properties: selection, checking and expansion; any other property
		/// change is ignored.
		/// </summary>
		private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (_ignoreIsChecked)
				return;

			var node = (GisTocItemViewModel)sender;

			if (e.PropertyName == GisTocItemViewModel.IsSelectedProperty)
			{
				// Deselection events and re-selecting the current node are ignored, so
				// SelectedTreeItem keeps the last selected node until another node is selected.
				// Clearing the old node keeps at most one node selected, and
				// InvalidateRequerySuggested makes WPF ask the menu commands again whether they
				// can run.
				if (!node.IsSelected || node == _selectedTreeItem)
					return;

				if (SelectedTreeItem != null)
					SelectedTreeItem.IsSelected = false;

				SelectedTreeItem = node;
				CommandManager.InvalidateRequerySuggested();
				return;
			}

			if (e.PropertyName == GisTocItemViewModel.IsCheckedProperty)
			{
				// Layout stays suspended while visibility changes. Nodes with a map handle switch
				// their feature, raster or map layer; WMS child nodes rebuild the layer list of
				// their WMS ancestor unless UnselectAllAction holds that back; WMS layer nodes
				// rebuild their own list; labels nodes set the labels layer's Visible flag.
				Map.SuspendLayout();

				if (node.LayerHandle != -1)
				{
					if (node.FeatureLayer is FeatureLayer featureLayer)
						featureLayer.SetVisible(node.IsChecked);
					else if (node.RasterLayer is RasterLayer rasterLayer)
						rasterLayer.SetVisible(node.IsChecked);
					else
						Map.set_LayerVisible(node.LayerHandle, node.IsChecked);
				}
				else if (node.NodeType == TocTreeItemNodeType.WmsChildLayer)
				{
					var wmsParent = GetWmsLayerParent(node);
					if (!_ignoreWmsLayerChange)
						UpdateWmsLayer(wmsParent);
				}
				else if (node.NodeType == TocTreeItemNodeType.WmsLayer)
					UpdateWmsLayer(node);
				else if (node.LabelsLayer != null)
					node.LabelsLayer.Visible = node.IsChecked;

				// Group layers pass the new state down to their members, the map document is
				// marked changed, and the redraw is started as a separate task that this handler
				// does not wait for.
				node.GroupLayer?.PopulateVisibleDown(node.IsChecked);
				GISViewViewModel.GisViewContent.IsMapDocumentDirty = true;
				Map.ResumeLayout();
				Task.Factory.StartNew(() => Map.Redraw());
				return;
			}

			// Each expand or collapse is signalled to the view content. A WMS node with a style
			// sub-node loads its style icon, and a WMS map layer node loads icons for each child
			// that has one.
			if (e.PropertyName == GisTocItemViewModel.IsExpandedProperty)
			{
				GISViewViewModel.GisViewContent.SignalLayerChanged(node.Layer, LayerChangedEventArg.ExpandedChanged);

				if (node.IsWmsNodeWithStyleSubNode())
				{
					LoadNodeWmsStyle(node);
					return;
				}

				if (node.WmsMapLayer != null && node.Children.Any(n => n.IsWmsNodeWithStyleSubNode()))
				{
					foreach (var child in node.Children)
					{
						if (child.IsWmsNodeWithStyleSubNode())
							LoadNodeWmsStyle(child);
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Each extent change passes the map control's current scale to every root node.
		/// </summary>
		private void MapControl_OnExtentUpdated(object sender, ExtentUpdatedArgs e)
		{
			UpdateScaleStatus(_mapControl.CurrentScale);
		}

		#region Observable properties
		public GISViewViewModel GISViewViewModel { get; }

		/// <summary>
		/// The node selected in the <see cref="GisTocItemViewModel"/>, or null.
		/// </summary>
		public GisTocItemViewModel SelectedTreeItem
		{
			get => _selectedTreeItem;
			private set
			{
				// If the new value is the same as the old value, don't do anything
				if (_selectedTreeItem == value)
					return;

				// Backup the new value
				_selectedTreeItem = value;

				// Notify that the SelectedTreeItem changed
				OnPropertyChanged(SelectedTreeItemProperty);
			}
		}

		/// <summary>
		/// All the root item nodes in the <see cref="GisTocItemViewModel"/>
		/// </summary>
		public ObservableCollectionEx<GisTocItemViewModel> TreeItems
		{
			get => _treeItems;

			set
			{
				_treeItems = value;

				OnPropertyChanged(TreeItemsProperty);
			}
		}
		#endregion

		#region Context menu 

		/// <summary>
		/// Menu lists are built on first request and reused for all nodes of the same type, so
		/// their commands read SelectedTreeItem at click time instead of holding the node the menu
		/// was first built for.
		/// </summary>
		private List<MenuItem> _layersMenu = null;
		private List<MenuItem> _vectorLayerMenu = null;
		private List<MenuItem> _qlrVectorLayerMenu = null;
		private List<MenuItem> _groupLayerMenu = null;
		private List<MenuItem> _rasterGroupLayerMenu = null;
		private List<MenuItem> _rasterLayerMenu = null;
		private List<MenuItem> _wmsLayerMenu = null;
		private List<MenuItem> _wmsChildLayerMenu = null;

		/// <summary>
		/// Returns the cached list for the node's type; a null node, NotSet and any type not listed
		/// give null.
		/// </summary>
		List<MenuItem> ContextMenuBuilder(GisTocItemViewModel treeItem)
		{
			if (treeItem == null)
				return null;

			switch (treeItem.NodeType)
			{
				case TocTreeItemNodeType.NotSet:
					break;

				case TocTreeItemNodeType.Layers:
					if (_layersMenu == null)
						_layersMenu = new List<MenuItem>
						{
							new MenuItemCommand(Strings.AddData, ImageCacheMgr.GetImage("Add"), new RelayCommand(AddDataAction)),
							new MenuItemCommand(Strings.NewGroupLayer, ImageCacheMgr.GetImage("NewLayerGroup"), new RelayCommand(NewGroupLayerAction)),
							new MenuItemCommand(Strings.PasteLayers, ImageCacheMgr.GetImage("PagePaste"), new RelayCommand(PasteLayersAction, _ => MapUtils.LayerToCopy != null)),
							new MenuItemCommand(Strings.Properties, ImageCacheMgr.GetImage("Properties"), new RelayCommand(OpenMapPropertiesAction)),
						};
					return _layersMenu;

				case TocTreeItemNodeType.VectorLayer:
					// Vector layers inside a QLR group get their own list, which is the vector
					// list without RepairDataSource.
					if (treeItem.Layer is IChildLayer childLayer && childLayer.ParentGroupLayer?.IsQlrGroupLayer == true)
					{
						if (_qlrVectorLayerMenu == null)
							_qlrVectorLayerMenu = new List<MenuItem>
							{
								new MenuItemCommand(Strings.OpenAttributeTable, ImageCacheMgr.GetImage("Table"), new RelayCommand(OpenTableAction, _ => SelectedTreeItem?.NodeType == TocTreeItemNodeType.VectorLayer)),
								new MenuItemCommand(Strings.Refresh, new RelayCommand(RefreshLayerAction, _ => SelectedTreeItem?.Layer != null), false),
								new MenuItemCommand(Strings.ZoomToLayer, new RelayCommand(ZoomToLayerAction, _ => SelectedTreeItem?.NodeType == TocTreeItemNodeType.VectorLayer), false),
								new MenuItemCommand(Strings.CopyLayer, new RelayCommand(CopyLayerAction, _ => SelectedTreeItem?.Layer != null), false),
								new MenuItemCommand(Strings.RemoveLayer, ImageCacheMgr.GetImage("Delete"), new RelayCommand(RemoveLayerAction, _ => SelectedTreeItem != null)),
								new MenuItemCommand(Strings.Export, new RelayCommand(ExportLayerAction, _ => SelectedTreeItem?.NodeType == TocTreeItemNodeType.VectorLayer), false),
								new MenuItemCommand(Strings.LayerProperties, new RelayCommand(LayerPropertiesAction, _ => SelectedTreeItem?.Layer != null), false),
								new MenuItemCommand("Edit Symbol", ImageCacheMgr.GetImage("EditSymbol"), new RelayCommand(EditSymbolAction, _ =>SelectedTreeItem?.NodeType == TocTreeItemNodeType.VectorLayer)),
								new MenuItemCommand(Strings.AddToEditView, new RelayCommand(AddToEditViewAction, _ => SelectedTreeItem?.Layer != null), false),
								new MenuItemCommand(Strings.AddTableToEditView, new RelayCommand(AddTableToEditViewAction, _ => SelectedTreeItem?.Layer != null), false),
								new MenuItemCommand(Strings.GeoreferenceRasterLayer, new RelayCommand(GeoreferenceRasterLayerAction, _ => SelectedTreeItem?.Layer is IRasterLayer), false),
								new MenuItemCommand(Strings.Query, new RelayCommand(QueryAction, _ => SelectedTreeItem?.NodeType == TocTreeItemNodeType.VectorLayer), false)
							};
						return _qlrVectorLayerMenu;
					}
					// RepairDataSource is enabled only for invalid layers: with Valid false,
					// !false gives true, and the check against true passes; a valid layer or no
					// selection disables it.
					if (_vectorLayerMenu == null)
						_vectorLayerMenu = new List<MenuItem>
						{
							new MenuItemCommand(Strings.OpenAttributeTable, ImageCacheMgr.GetImage("Table"), new RelayCommand(OpenTableAction, _ => SelectedTreeItem?.NodeType == TocTreeItemNodeType.VectorLayer)),
							new MenuItemCommand(Strings.Refresh, new RelayCommand(RefreshLayerAction, _ => SelectedTreeItem?.Layer != null), false),
							new MenuItemCommand(Strings.ZoomToLayer, new RelayCommand(ZoomToLayerAction, _ => SelectedTreeItem?.NodeType == TocTreeItemNodeType.VectorLayer), false),
							new MenuItemCommand(Strings.CopyLayer, new RelayCommand(CopyLayerAction, _ => SelectedTreeItem?.Layer != null), false),
							new MenuItemCommand(Strings.RemoveLayer, ImageCacheMgr.GetImage("Delete"), new RelayCommand(RemoveLayerAction, _ => SelectedTreeItem != null)),
							new MenuItemCommand(Strings.Export, new RelayCommand(ExportLayerAction, _ => SelectedTreeItem?.NodeType == TocTreeItemNodeType.VectorLayer), false),
							new MenuItemCommand(Strings.LayerProperties, new RelayCommand(LayerPropertiesAction, _ => SelectedTreeItem?.Layer != null), false),
							new MenuItemCommand("Edit Symbol", ImageCacheMgr.GetImage("EditSymbol"), new RelayCommand(EditSymbolAction, _ => SelectedTreeItem?.NodeType == TocTreeItemNodeType.VectorLayer)),
							new MenuItemCommand(Strings.RepairDataSource, new RelayCommand(RepairDataSourceAction, _ => SelectedTreeItem?.Layer != null && !SelectedTreeItem?.Layer.Valid == true), false),
							new MenuItemCommand(Strings.AddToEditView, new RelayCommand(AddToEditViewAction, _ => SelectedTreeItem?.Layer != null), false),
							new MenuItemCommand(Strings.AddTableToEditView, new RelayCommand(AddTableToEditViewAction, _ => SelectedTreeItem?.Layer != null), false),
							new MenuItemCommand(Strings.GeoreferenceRasterLayer, new RelayCommand(GeoreferenceRasterLayerAction, _ => SelectedTreeItem?.Layer is IRasterLayer), false),
							new MenuItemCommand(Strings.Query, new RelayCommand(QueryAction, _ => SelectedTreeItem?.NodeType == TocTreeItemNodeType.VectorLayer), false)
						};
					return _vectorLayerMenu;

				case TocTreeItemNodeType.GroupLayer:
					// Group layers get the repair variant when the group itself or its parent is a
					// QLR group.
					return GetGroupLayerContextMenu(treeItem.GroupLayer.IsQlrGroupLayer || treeItem.ParentIsQlrGroupLayer());

				case TocTreeItemNodeType.RasterGroupLayer:
					if (_rasterGroupLayerMenu == null)
						_rasterGroupLayerMenu = new List<MenuItem>
						{
							new MenuItemCommand(Strings.Refresh, ImageCacheMgr.GetImage("Reset"),new RelayCommand(RefreshAction)),
							new MenuItemCommand(Strings.ZoomToLayer, new RelayCommand(ZoomToLayerAction, _ => SelectedTreeItem?.NodeType == TocTreeItemNodeType.GroupLayer), false),
							new MenuItemCommand(Strings.CopyLayer, new RelayCommand(CopyLayerAction, _ => SelectedTreeItem?.Layer != null), false),
							new MenuItemSeparator(),
							new MenuItemCommand(Strings.RemoveLayer, ImageCacheMgr.GetImage("Delete"),new RelayCommand(RemoveLayerAction, _ => SelectedTreeItem != null)),
							new MenuItemCommand(Strings.LayerProperties, new RelayCommand(LayerPropertiesAction, _ => SelectedTreeItem?.Layer != null), false)
						};
					return _rasterGroupLayerMenu;

				case TocTreeItemNodeType.RasterLayer:
					// ZoomToLayer and RemoveLayer here have no CanExecute check, so they stay
					// enabled whatever is selected.
					if (_rasterLayerMenu == null)
						_rasterLayerMenu = new List<MenuItem>
						{
							new MenuItemCommand(Strings.ZoomToLayer, new RelayCommand(ZoomToLayerAction), false),
							new MenuItemCommand(Strings.CopyLayer, new RelayCommand(CopyLayerAction, _ => SelectedTreeItem?.Layer != null), false),
							new MenuItemCommand(Strings.LayerProperties, new RelayCommand(LayerPropertiesAction, _ => SelectedTreeItem?.Layer != null), false),
							new MenuItemCommand(Strings.RepairDataSource, new RelayCommand(RepairDataSourceAction, _ => SelectedTreeItem?.Layer != null && !SelectedTreeItem?.Layer.Valid == true), false),
							new MenuItemCommand(Strings.GeoreferenceRasterLayer, new RelayCommand(GeoreferenceRasterLayerAction, _ => SelectedTreeItem?.Layer is IRasterLayer), false),
							new MenuItemSeparator(),
							new MenuItemCommand(Strings.RemoveLayer, ImageCacheMgr.GetImage("Delete"),new RelayCommand(RemoveLayerAction))
						};
					return _rasterLayerMenu;

				case TocTreeItemNodeType.WmsChildLayer:
					if (_wmsChildLayerMenu == null)
						_wmsChildLayerMenu = new List<MenuItem>
						{
							new MenuItemCommand(Strings.ZoomToLayer, new RelayCommand(ZoomToLayerAction), false),
							new MenuItemSeparator(),
							new MenuItemCommand(Strings.SelectAll, new RelayCommand(SelectAllAction), false),
							new MenuItemCommand(Strings.UnselectAll, new RelayCommand(UnselectAllAction), false)
						};
					return _wmsChildLayerMenu;

				case TocTreeItemNodeType.WmsLayer:
					if (_wmsLayerMenu == null)
						_wmsLayerMenu = new List<MenuItem>
						{
							new MenuItemCommand(Strings.ZoomToLayer, new RelayCommand(ZoomToLayerAction), false),
							new MenuItemCommand(Strings.CopyLayer, new RelayCommand(CopyLayerAction, _ => SelectedTreeItem?.Layer != null), false),
							new MenuItemCommand(Strings.SelectAll, new RelayCommand(SelectAllAction), false),
							new MenuItemCommand(Strings.UnselectAll, new RelayCommand(UnselectAllAction), false),
							new MenuItemCommand(Strings.LayerProperties, new RelayCommand(LayerPropertiesAction, _ => SelectedTreeItem?.Layer != null), false),
							new MenuItemSeparator(),
							new MenuItemCommand(Strings.RemoveLayer, ImageCacheMgr.GetImage("Delete"),new RelayCommand(RemoveLayerAction))
						};
					return _wmsLayerMenu;

				default:
					return null;
			}

			return null;
		}

		/// <summary>
		/// Builds AddData, Refresh, NewGroupLayer, ZoomToLayer, CopyLayer and PasteLayers, then
		/// optionally a separator with RepairDataSource, then a separator with RemoveLayer. Only
		/// the list without repair is cached; the repair list is built anew on each call.
		/// </summary>
		private List<MenuItem> GetGroupLayerContextMenu(bool addRepair = false)
		{ 
			if (_groupLayerMenu != null && addRepair == false)
				return _groupLayerMenu;

			var menuList = new List<MenuItem>
			{
				new MenuItemCommand(Strings.AddData, ImageCacheMgr.GetImage("Add"), new RelayCommand(AddDataAction)),
				new MenuItemCommand(Strings.Refresh, ImageCacheMgr.GetImage("Reset"), new RelayCommand(RefreshAction)),
				new MenuItemCommand(Strings.NewGroupLayer, ImageCacheMgr.GetImage("NewLayerGroup"), new RelayCommand(NewGroupLayerAction)),
				new MenuItemCommand(Strings.ZoomToLayer, new RelayCommand(ZoomToLayerAction, _ => SelectedTreeItem?.NodeType == TocTreeItemNodeType.GroupLayer), false),
				new MenuItemCommand(Strings.CopyLayer, new RelayCommand(CopyLayerAction, _ => SelectedTreeItem?.Layer != null), false),
				new MenuItemCommand(Strings.PasteLayers, new RelayCommand(PasteLayersAction, _ => MapUtils.LayerToCopy != null), false),
			};

			if (addRepair)
				menuList.AddRange(new List<MenuItem>
				{
					new MenuItemSeparator(),
					new MenuItemCommand(Strings.RepairDataSource, new RelayCommand(RepairDataSourceAction, _ => SelectedTreeItem?.AllowRepair() == true), false),
				});

			menuList.AddRange(new List<MenuItem>
			{
				new MenuItemSeparator(),
				new MenuItemCommand(Strings.RemoveLayer, ImageCacheMgr.GetImage("Delete"), new RelayCommand(RemoveLayerAction, _ => SelectedTreeItem != null)),
			});

			if (addRepair == false)
				_groupLayerMenu = menuList;

			return menuList;
		}

		/// <summary>
		/// The target group is the selected node's group layer, or else the parent of its layer
		/// when that parent is a group; the wizard gets the IDF file name only when a database
		/// session exists.
		/// </summary>
		private void AddDataAction(object param)
		{
			var layer = SelectedTreeItem.Layer;
			var parentGroupLayer = SelectedTreeItem.GroupLayer;

			if ((parentGroupLayer == null) && (layer != null) && _mapControl != null)
				parentGroupLayer = SelectedTreeItem.GetParentLayer() as IGroupLayer;

			var addDataInfo = new AddDataInfo(GISViewViewModel, parentGroupLayer);
			var addDataWizardViewModel = new AddDataWizardViewModel(null, null, addDataInfo, null, GISViewViewModel.DbSession?.IdfFile.FileName);
			DialogService.Instance.ShowDialog<AddDataWizard>(this, addDataWizardViewModel);
		}

		/// <summary>
		/// Refreshing goes through the map tools' refresh command, so it behaves like the map
		/// toolbar's refresh.
		/// </summary>
		private void RefreshAction(object param)
		{
			if (SelectedTreeItem.Layer != null)
			{
				GISViewViewModel.GISViewMapViewModel.MapToolsContainer.LayerRefreshCommand.OnClick(SelectedTreeItem.Layer);
			}
		}

		/// <summary>
		/// With the root selected the new group goes to index 0 of the map control's layers;
		/// otherwise it is added to the selected node's group, and a node without a group adds
		/// nothing, although the document is still marked changed. No tree node is created here.
		/// </summary>
		private void NewGroupLayerAction(object param)
		{
			var newGroupLayer = new GroupLayer { Name = "New Group Layer" };

			if (SelectedTreeItem.NodeType == TocTreeItemNodeType.Layers)
				_mapControl.Layers.Insert(0, newGroupLayer);
			else
				SelectedTreeItem.GroupLayer?.Add(newGroupLayer);

			GISViewViewModel.GisViewContent.IsMapDocumentDirty = true;
		}

		/// <summary>
		/// Map units and projection are applied only after the dialog returns true; an SRID of zero
		/// or below leaves the projection unchanged.
		/// </summary>
		private void OpenMapPropertiesAction(object param)
		{
			var vm = new GISViewPropertiesDialogViewModel(GISViewViewModel.GisViewContent, GISViewViewModel.DbSession);
			var result = DialogService.Instance.ShowDialog<GISViewPropertiesDialog>(GISViewViewModel, vm);

			if (result != true)
				return;

			// Update the related map stuff
			_mapControl.Map.MapUnits = (tkUnitsOfMeasure)GISViewViewModel.GisViewContent.MapUnit;

			if (GISViewViewModel.GisViewContent.CoordinateSystemSrid > 0)
				_mapControl.GeoProjection = MapUtils.GetGeoProjection(GISViewViewModel.GisViewContent.CoordinateSystemSrid);
		}

		/// <summary>
		/// Only feature-based layers have an attribute table to open; other layer types do nothing.
		/// </summary>
		private void OpenTableAction(object param)
		{
			if (SelectedTreeItem.Layer is IFeatureBasedLayer layer)
				GISViewViewModel.OpenLayerTable(layer);
		}

		private void RefreshLayerAction(object param)
		{
			GISViewViewModel.GISViewMapViewModel.MapToolsContainer.LayerRefreshCommand.OnClick(SelectedTreeItem.Layer);
		}

		/// <summary>
		/// Stores the copy twice: as clipboard text with process id, layer unique id and view name,
		/// and as MapUtils.LayerToCopy, which is what PasteLayersAction reads. An unsupported layer
		/// type clears LayerToCopy, so a paste after the failed copy does nothing.
		/// </summary>
		private void CopyLayerAction(object param)
		{
			if (SelectedTreeItem.Layer == null)
				return;

			if (CanCopyLayer(SelectedTreeItem.Layer))
			{
				Clipboard.SetDataObject($"ProcessId:{Kernel32.GetCurrentProcessId()}|Layer.UniqueId:{SelectedTreeItem.Layer.UniqueId}|GisViewContentName:{GISViewViewModel.GisViewContent.Name}");
				MapUtils.LayerToCopy = new CopyLayer(SelectedTreeItem.Layer, Kernel32.GetCurrentProcessId(), SelectedTreeItem.Layer.UniqueId, GISViewViewModel.GisViewContent);
			}
			else
			{
				DialogService.Instance.ShowMessageBox(this, Strings.CouldNotCopyThisLayer_TheCurrentLayerTypeIsNotSupported, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Error);
				MapUtils.LayerToCopy = null;
			}
		}

		/// <summary>
		/// Feature, raster, group and WMS map layers can be copied; labels layers and any other
		/// type cannot.
		/// </summary>
		private static bool CanCopyLayer(ILayer layer)
		{
			var result = layer switch
			{
				IFeatureLayer => true,
				IRasterLayer => true,
				IGroupLayer => true,
				IWMSMapLayer => true,
				_ => false
			};
			return result;
		}

		/// <summary>
		/// Pastes into the selected node's layer when it is a group layer; any other selection
		/// passes null, which sends the copy to the top level of the map.
		/// </summary>
		private void PasteLayersAction(object param)
		{
			if (MapUtils.LayerToCopy is not CopyLayer copiedLayer)
				return;

			IGroupLayer targetGroupLayer = SelectedTreeItem.Layer as IGroupLayer;

			PasteInto(copiedLayer.LayerToCopy, targetGroupLayer, copiedLayer.GisViewContent);
		}

		/// <summary>
		/// Works recursively: a group layer is rebuilt as a new visible, empty group and each
		/// member is pasted into it, so the copy keeps the source's nesting. Any other layer is
		/// cloned for this map control, given the source's symbology, and matched with a clone of
		/// its GISLayer entry from the source view. First requires that entry to exist and throws
		/// otherwise.
		/// </summary>
		private void PasteInto(ILayer layer, IGroupLayer targetGroupLayer, GisViewContent srcGisViewContent)
		{
			SortedList<string, string> variables = new();

			if (targetGroupLayer != null)
			{
				if (layer is IGroupLayer sourceGroupLayer)
				{
					var newGroupLayer = new GroupLayer(sourceGroupLayer.Name);
					newGroupLayer.Visible = true;
					targetGroupLayer.Add(newGroupLayer);

					foreach (var childLayer in sourceGroupLayer.Layer)
					{
						PasteInto(childLayer, newGroupLayer, srcGisViewContent);
					}
				}
				else
				{
					var newLayer = layer.Clone(_mapControl);
					RefreshSymbology(layer, newLayer);
					targetGroupLayer.Add(newLayer);
					var layerToCopy = srcGisViewContent.Layers.First(l => MapUtils.IsLayersEqual(l.Layer, layer)).Clone(ref variables);
					layerToCopy.SetLayer(newLayer);
					GISViewViewModel.GisViewContent.Layers.Add(layerToCopy);
				}
			}
			else
			{
				if (layer is IGroupLayer sourceGroupLayer)
				{
					var newGroupLayer = new GroupLayer(sourceGroupLayer.Name);
					newGroupLayer.Visible = true;

					_mapControl.Layers.Add(newGroupLayer);

					foreach (var childLayer in sourceGroupLayer.Layer)
					{
						PasteInto(childLayer, newGroupLayer, srcGisViewContent);
					}
				}
				else
				{
					var newLayer = layer.Clone(_mapControl);
					_mapControl.Layers.Add(newLayer);
					newLayer.Visible = true;
					RefreshSymbology(layer, newLayer);
					var layerToCopy = srcGisViewContent.Layers.First(l => MapUtils.IsLayersEqual(l.Layer, layer)).Clone(ref variables);
					layerToCopy.SetLayer(newLayer);
					GISViewViewModel.GisViewContent.Layers.Add(layerToCopy);
				}
			}
		}

		/// <summary>
		/// A feature layer gets a clone of the source's symbol, a raster layer copies the source's
		/// raster rendering, and pairs of differing types are left as they are.
		/// </summary>
		public void RefreshSymbology(ILayer srcLayer, ILayer newLayer)
		{
			if (srcLayer is IFeatureLayer srcFeatureLayer)
				if (newLayer is IFeatureLayer newFeatureLayer)
					newFeatureLayer.Symbol = srcFeatureLayer.Symbol.Clone();

			if (srcLayer is IRasterLayer srcRasterLayer)
				if (newLayer is IRasterLayer newRasterLayer)
					newRasterLayer.CloneRasterRendering(srcRasterLayer);
		}

		/// <summary>
		/// Takes extents from the first source the selected node has, in this order: feature
		/// envelope, OGR extents, image, raster, WMS layer, capability layer, group. An OGR layer
		/// whose get_Extents returns false falls through to the next source. With no extents at all
		/// the map view does not change.
		/// </summary>
		private void ZoomToLayerAction(object param)
		{
			Extents extents = null;
			var featureLayer = SelectedTreeItem.FeatureLayer;
			if (featureLayer != null)
				extents = featureLayer.Envelope.ToExtents();
			else if (SelectedTreeItem.OgrLayer != null && SelectedTreeItem.OgrLayer.get_Extents(out var ogrExtents))
				extents = ogrExtents;
			else if (SelectedTreeItem.ImageLayer is { } imageLayer)
				extents = imageLayer.Extents;
			else if (SelectedTreeItem.RasterLayer is { } rasterLayer)
				extents = rasterLayer.Extents;
			else if (SelectedTreeItem.WmsLayer is { } wmsLayer)
				extents = wmsLayer.MapExtents;
			else if (SelectedTreeItem.WmsCapLayer is { } wmsCapLayer)
				extents = wmsCapLayer.GetExtents(_mapControl.SpatialReference);
			else if (SelectedTreeItem.GroupLayer is { } groupLayer)
				extents = groupLayer.Extents;

			if (extents == null)
				return;

#pragma warning disable CS0618 // Type or member is obsolete
			// Both axes are expanded by 1.05 before the extents are applied to the map.
			extents.Expand(1.05, 1.05);
#pragma warning restore CS0618 // Type or member is obsolete

			Map.Extents = extents;
		}

		/// <summary>
		/// Locking the window holds repaints while each child is checked, and each check runs
		/// Node_PropertyChanged. A node in the map then gets its own current check state as
		/// visibility, while a node without a handle is checked itself. One redraw follows the
		/// unlock.
		/// </summary>
		private void SelectAllAction(object param)
		{
			Map.LockWindow(tkLockMode.lmNoWindow);
			foreach (var child in SelectedTreeItem.Children)
			{
				child.IsChecked = true;
			}

			if (SelectedTreeItem.LayerHandle != -1)
				Map.set_LayerVisible(SelectedTreeItem.LayerHandle, SelectedTreeItem.IsChecked);
			else
				SelectedTreeItem.IsChecked = true;
			Map.LockWindow(tkLockMode.lmUnlockWindow);
			Map.Redraw();
		}

		/// <summary>
		/// For a WMS map layer node, _ignoreWmsLayerChange stops every child uncheck from
		/// rebuilding the WMS list, so a single UpdateWmsLayer runs once all children are
		/// unchecked.
		/// </summary>
		private void UnselectAllAction(object param)
		{
			Map.LockWindow(tkLockMode.lmNoWindow);
			_ignoreWmsLayerChange = SelectedTreeItem.WmsMapLayer != null;
			foreach (var child in SelectedTreeItem.Children)
			{
				child.IsChecked = false;
			}
			if (_ignoreWmsLayerChange)
				UpdateWmsLayer(SelectedTreeItem);
			_ignoreWmsLayerChange = false;

			if (SelectedTreeItem.LayerHandle != -1)
				Map.set_LayerVisible(SelectedTreeItem.LayerHandle, SelectedTreeItem.IsChecked);
			else
				SelectedTreeItem.IsChecked = false;
			Map.LockWindow(tkLockMode.lmUnlockWindow);
			Map.Redraw();
		}

		/// <summary>
		/// The layer's table is attached only when the view holds a GISLayer for it; graphics
		/// export is switched off for layer export.
		/// </summary>
		private void ExportLayerAction(object param)
		{
			var exportWizardViewModel = new ExportWizardViewModel(GISViewViewModel, GISViewViewModel);
			exportWizardViewModel.SetLayerToExport(SelectedTreeItem.Layer);
			var gisLayer = GISViewViewModel.GisViewContent.Layers.FirstOrDefault(l => MapUtils.IsLayersEqual(l.Layer, SelectedTreeItem.Layer));
			if (gisLayer != null)
				exportWizardViewModel.SetTableToExport(gisLayer.GISTable);
			exportWizardViewModel.GraphicsEnabled = false;
			DialogService.Instance.ShowDialog<ExportWizard>(this, exportWizardViewModel);
		}

		/// <summary>
		/// After the properties dialog returns true, a feature layer's legend nodes are rebuilt
		/// from its symbol, which the dialog may have changed.
		/// </summary>
		private void LayerPropertiesAction(object param)
		{
			if (SelectedTreeItem.Layer == null)
				return;

			if (GisContentPropertiesHelper.OpenPropertiesDialog(SelectedTreeItem.Layer, GISViewViewModel.DbSession, GISViewViewModel.GisViewContent, this, _mapControl))
			{
				if (SelectedTreeItem.Layer is IFeatureLayer featureLayer)
				{
					var symbolInfos = featureLayer.Symbol.MakeSymbolInfos();
					SelectedTreeItem.SetSymbolInfos(symbolInfos, ContextMenuBuilder, Node_PropertyChanged);
				}
			}
		}

		/// <summary>
		/// The wizard gets the selected node itself, and the document is marked changed only when
		/// the wizard returns true.
		/// </summary>
		private void RepairDataSourceAction(object param)
		{
			if (SelectedTreeItem?.Layer == null)
				return;

			AddDataWizardViewModel wizard;
			wizard = new AddDataWizardViewModel(_mapControl, GISViewViewModel.GisViewContent, SelectedTreeItem, null, GISViewViewModel.DbSession.IdfFile.FileName);
			wizard.SetGisViewViewModel(GISViewViewModel);

			bool? result;
			result = DialogService.Instance.ShowDialog<AddDataWizard>(this, wizard);

			if (result == true)
				GISViewViewModel.GisViewContent.IsMapDocumentDirty = true;
		}

		/// <summary>
		/// Intrasis layers are refused with a message saying they must be exported first; other
		/// layers go to the edit view.
		/// </summary>
		private void AddToEditViewAction(object param)
		{
			if (!MapUtils.IsIntrasisLayer(SelectedTreeItem.Layer))
				GISViewViewModel.AddToEditView(SelectedTreeItem.Layer);
			else 
				DialogService.Instance.ShowMessageBox(this, Strings.IntrasisLayerNeedsToBeExportedBeforeItcanBeAddedToTheEditView, Strings.AddToEditView, MessageBoxButton.OK, MessageBoxImage.Information);
		}

		/// <summary>
		/// Only an ExternalTable marked editable can go to the edit view; no matching entry,
		/// another table type or a read-only table shows a message.
		/// </summary>
		private void AddTableToEditViewAction(object param)
		{
			var table = GISViewViewModel.GisViewContent.Layers.FirstOrDefault(t => MapUtils.IsLayersEqual(t.Layer, SelectedTreeItem.Layer))?.GISTable as ExternalTable;

			if ((table == null) || (!table.IsEditable))
				DialogService.Instance.ShowMessageBox(this, Strings.OnlyExternalAndEditableTablesCanBeAddedToTheEditView, Strings.AddToEditView, MessageBoxButton.OK, MessageBoxImage.Information);
			else
				GISViewViewModel.GISViewTablesViewModel.AddToEditViewCommand.Execute(table);
		}

		/// <summary>
		/// The raster joins the map's georeferencing, which starts and shows its toolbar.
		/// </summary>
		private void GeoreferenceRasterLayerAction(object param)
		{
			var geoReference = GISViewViewModel.GISViewMapViewModel.GeoReferenceViewModel;
			geoReference.AddLayer((IRasterLayer)SelectedTreeItem.Layer);
			geoReference.IsActive = true;
		}

		private void QueryAction(object param)
		{
			GISViewViewModel.OpenQueryDialog(SelectedTreeItem.Layer);
		}

		/// <summary>
		/// Collects the selected node and all its descendants with the selected node first, then
		/// sorts them stably so that non-group nodes come before group nodes while keeping their
		/// order. If GetAllChildren returned A, B and C for group G, where B is a group, the list
		/// [G, A, B, C] gets keys 1, 0, 1, 0 and is removed as A, C, G, B.
		/// </summary>
		private void RemoveLayerAction(object param)
		{
			var ls = GisTocItemViewModel.GetAllChildren(SelectedTreeItem.Children);
			ls.Insert(0, SelectedTreeItem);
			int i = 0;
			var sorted = ls.Select((item, index) => new { item, index }).OrderBy(x => x.item.Layer is IGroupLayer ? 1 : 0).ThenBy(x => x.index).Select(x => x.item).ToList();

			for (; i < sorted.Count; i++)
			{
				var l = sorted[i];

				// Legend, WMS child and WMS style nodes have no map layer of their own and are
				// only taken out of the tree.
				if (l.NodeType == TocTreeItemNodeType.WmsChildLayer || l.NodeType == TocTreeItemNodeType.Symbol || l.NodeType == TocTreeItemNodeType.WmsStyle)
				{
					l.Parent.Children.Remove(l);
					continue;
				}

				// Remove layer from map control.
				var layer = _mapControl.GetLayer(l.LayerHandle);
				var layerByHandle = layer ?? l.Layer;
				var labelsLayer = layerByHandle as ILabelsLayer;
				if (labelsLayer == null && layerByHandle is IFeatureLayer fl && fl.LabelsLayer != null)
					labelsLayer = fl.LabelsLayer;
				if (layer == null && labelsLayer != null)
					layer = labelsLayer;
				var gisLayer = GISViewViewModel.GisViewContent.Layers.FirstOrDefault(l => MapUtils.IsLayersEqual(l.Layer, layer));
				if (gisLayer != null)
					GISViewViewModel.GisViewContent.Layers.Remove(gisLayer);

				// Layers in the map are removed by handle, and feature and WMS layers are
				// disconnected; a labels layer not found by handle is removed through each of its
				// handles.
				if (layer != null && layer.LayerHandle != -1)
				{
					_mapControl.RemoveLayer(l.LayerHandle);

					switch (layer)
					{
						case IFeatureLayer featureLayer:
							featureLayer.DisconnectLayer();
							break;

						case IWMSMapLayer wmsMapLayer:
							wmsMapLayer.DisconnectLayer();
							break;
					}
				}
				else if (labelsLayer != null)
				{
					foreach (var labelsLayerHandle in labelsLayer.LayerHandles)
						_mapControl.RemoveLayer(labelsLayerHandle);
				}

				// The layer leaves its parent group's list unless that parent is a MapServerGroup.
				// The node then leaves the tree, OGR sources are closed, and group layers are
				// removed from the map control and reported to the map view.
				if (l.Parent.Layer is IGroupLayer parentGroupLayer && parentGroupLayer.LayerType != LayerType.MapServerGroup && layerByHandle != null)
					parentGroupLayer.Layer.Remove(layerByHandle);

				l.Parent?.Children.Remove(l);

				if (layer is IFeatureLayer fLayer && fLayer.OgrLayer != null)
					fLayer.OgrLayer.Close();

				if (l.GroupLayer != null)
				{
					_mapControl.RemoveLayer(l.GroupLayer);
					GISViewViewModel.GISViewMapViewModel.GroupLayerRemoved(l.GroupLayer);
				}
			}
		}

		/// <summary>
		/// A cancelled dialog returns null and changes nothing. Otherwise the layer gets the new
		/// symbol, the renderer change is signalled, the map redraws, and the node's legend entries
		/// are rebuilt from the new symbol.
		/// </summary>
		private void EditSymbolAction(object param)
		{
			var layer = SelectedTreeItem?.FeatureLayer;
			var shapefile = layer?.Shapefile;

			if (layer == null)
				return;
			
			var geoObjectType = layer.GeoObjectType;

			var symbol = SymbolDialogUtils.SymbolDialogEdit(this, GISViewViewModel.DbSession.DbFacade, shapefile, layer.Symbol, geoObjectType, false);

			if (symbol == null)
				return;

			layer.Symbol = symbol;

            GISViewViewModel.GisViewContent.SignalLayerChanged(layer, LayerChangedEventArg.RendererChanged);

			Map.Redraw();

			var symbolInfos = symbol.MakeSymbolInfos();

			SelectedTreeItem.SetSymbolInfos(symbolInfos, ContextMenuBuilder, Node_PropertyChanged);
		}

		#endregion

        /// <summary>
        /// Only feature layers are returned; raster, WMS, group or no selection give null.
        /// </summary>
        public ILayer GetSelectedLayer()
		{
			return SelectedTreeItem?.FeatureLayer;
		}

		#region Load node svg

		/// <summary>
		/// Tries to load the Style sub node svg based on our current selected layer name.
		/// </summary>
		public static void LoadNodeWmsStyle(GisTocItemViewModel nodeItem)
		{
			var wmsStyleNode = nodeItem.Children[0];

			// Async icon is already loaded no need to try agian
			if (wmsStyleNode.Icon != null)
				return;

			string name = null;
			WmsSource wmsSource = null;

			if (nodeItem.Layer is Zentafen.Map.Entities.WMSMapLayer wmsMapLayer)
			{
				name = wmsMapLayer.WmsLayer.Layers.Split(',').Last();
				wmsSource = nodeItem.WmsMapLayer.WmsSource;
			}
			else if (nodeItem.Layer is WmsGroupLayer wmsGroupLayer)
			{
				name = wmsGroupLayer.WmsCapLayer.Name;
				wmsSource = nodeItem.Parent.WmsMapLayer.WmsSource;
			}

			if (name == null || wmsSource == null)
				return;

			var u = wmsSource.GetStyleUrl(name, out var username, out var password);
			// The style URL's width and height are set to 20 by 20 before the request.
			u = WmsCapabilities.SetUrlWidthHeight(u, 20, 20);

			// Use async here
			LoadWmsStyleIconAsync(wmsStyleNode, u, username, password);
		}

		/// <summary>
		/// A blank URL ends quietly. A Basic header is sent when the username is not blank and the
		/// password is not null, with "user" and "pw" sent as the Base64 of the UTF-8 bytes of
		/// "user:pw". Handler credentials are set when either value is not blank. A non-success
		/// status makes EnsureSuccessStatusCode throw, which is caught and logged like every other
		/// failure, and an empty body leaves the icon unset.
		/// </summary>
		private static async Task LoadWmsStyleIconAsync(GisTocItemViewModel wmsStyleNode, string url, string username, string password)
		{
			try
			{
				if (string.IsNullOrWhiteSpace(url))
					return;

				using var request = new HttpRequestMessage(HttpMethod.Get, url);

				// Prepend basic auth
				if (!string.IsNullOrWhiteSpace(username) &&
					password != null)
				{
					string auth = $"{username}:{password}";
					var b = Encoding.UTF8.GetBytes(auth);
					request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(b));
				}

				var handler = new HttpClientHandler
				{
					// Set automatic decompression to handle gzip, deflate etc.
					AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
				};

				// If using NTLM/Windows authentication:
				if (!string.IsNullOrWhiteSpace(username) || !string.IsNullOrWhiteSpace(password))
				{
					handler.Credentials = new NetworkCredential(username, password);
				}

				var client = new HttpClient(handler);
				using var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false);

				response.EnsureSuccessStatusCode();

				var bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);

				if (bytes == null || bytes.Length <= 0)
					return;

				// Dispatch to WPF thread the image update
				await Application.Current.Dispatcher.InvokeAsync(() =>
				{
					// Copy bytes -> BitmapImage on UI thread
					var bitmap = Imaging.ImgUtils.ImageFromByteArray(bytes);

					bitmap.Freeze();

					wmsStyleNode.SetIcon(bitmap);
				});
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog($"LoadWmsStyleIconAsync() failed. Url: \"{url}\" Error: {ex}");
			}
		}
		#endregion

		#region Wms management
		/// <summary>
		/// Rebuilds the WMS layer's comma-separated layer list from the checked nodes, using the
		/// source's default layers when nothing is selected on a WMS map layer. Only a changed list
		/// turns caching off, clears the disk and memory tile caches with sizes logged before and
		/// after, turns caching back on, and refreshes the map. Visibility is set every time, and
		/// it needs both the visible flag and a non-empty list.
		/// </summary>
		private void UpdateWmsLayer(GisTocItemViewModel wmsParent)
		{
			var layers = GetSelectedWmsLayer(wmsParent, out var visible);

			if (layers.Count == 0 && wmsParent.WmsMapLayer != null)
				layers = wmsParent.WmsMapLayer.WmsSource.GetDefaultLayers().ToList();

			var newLayersString = string.Join(",", layers);
			var layerChanged = wmsParent.WmsLayer.Layers != newLayersString;

			wmsParent.WmsLayer.Layers = newLayersString;

			if (layerChanged)
			{
				wmsParent.WmsLayer.UseCache = false;

				var oldSize = _mapControl.Tiles.get_CacheSize(CacheType.cdHard);
				var oldSizeInternal = _mapControl.Tiles.get_CacheSize(CacheType.cdLocal);
				Kernel32.DebugLog($"UpdateWmsLayer({wmsParent.Name}) Before ClearCache() Disk: {oldSize:0.00} MB, Ram: {oldSizeInternal:0.00} MB");
				_mapControl.Tiles.ClearCache(CacheType.cdHard);
				_mapControl.Tiles.ClearCache(CacheType.cdLocal);
				var newSize = _mapControl.Tiles.get_CacheSize(CacheType.cdHard);
				var newSizeInternal = _mapControl.Tiles.get_CacheSize(CacheType.cdLocal);
				Kernel32.DebugLog($"UpdateWmsLayer({wmsParent.Name}) After ClearCache() Disk: {newSize:0.00} MB, Ram: {newSizeInternal:0.00} MB");

				wmsParent.WmsLayer.UseCache = true;
			}

			Map.set_LayerVisible(wmsParent.LayerHandle, visible && layers.Count > 0);

			if (layerChanged)
				Map.Refresh();
		}

		/// <summary>
		/// Walks up from a node to the first ancestor, or the node itself, that carries a WMS
		/// layer; reaching the root without one returns null.
		/// </summary>
		private static GisTocItemViewModel GetWmsLayerParent(GisTocItemViewModel node)
		{
			if (node.WmsLayer is not null)
				return node;

			if (node.Parent == null)
				return null;
			
			return GetWmsLayerParent(node.Parent);
		}

		/// <summary>
		/// Starts with the root capability layer's URL-encoded name when it is not blank, then
		/// looks only at top children that are checked or have a checked sub-node. A checked child
		/// with a URL-encoded name and no checked sub-nodes adds its Name; otherwise its checked
		/// sub-nodes add their URL-encoded names. For root "R" and checked child "X" with no
		/// checked sub-nodes, the result is ["R", "X"].
		/// </summary>
		private static List<string> GetSelectedWmsLayer(GisTocItemViewModel wmsParent, out bool visible)
		{
			visible = false;

			List<string> result = [];

			if (!string.IsNullOrWhiteSpace(wmsParent.WmsMapLayer.WmsSource.WmsCapabilities.Layer.UrlEncodedName))
				// Always add root layer.
				result.Add(wmsParent.WmsMapLayer.WmsSource.WmsCapabilities.Layer.UrlEncodedName);


			// Loop the top layers of the wms.
			foreach (var layer in wmsParent.Children.Where(n => n.IsChecked || n.HaveCheckedSubNode()))
			{
				if (layer.IsChecked && !string.IsNullOrWhiteSpace(layer.WmsCapLayer.UrlEncodedName) && !layer.HaveCheckedSubNode())
					result.Add(layer.WmsCapLayer.Name);

				var subLayers = layer.Children
					.Where(n => n.IsChecked)
					.Select(lyr => lyr.WmsCapLayer.UrlEncodedName).ToList();

				if (subLayers.Count > 0)
					result.AddRange(subLayers);

				if (layer.IsChecked)
				{
					if (layer.Children.Any(ch => ch.IsChecked))
						visible = true;
				}
			}

			// The visible flag starts true only when a checked top child has a checked sub-node,
			// becomes true when any name was collected, and in the end is also ANDed with the WMS
			// node's own check state.
			if (!visible)
				visible = result.Any();

			if (visible)
				visible = wmsParent.IsChecked;

			return result;
		}
		#endregion

		#region event node

		/// <summary>
		/// This method is used to handle the double click of the treeview item and the symbol item
		/// to open the symbol dialog for editing the symbol.
		/// </summary>
		/// <param name="treeItem"></param>
		public void LayerNodeDoubleClick(GisTocItemViewModel treeItem)
		{
			// Only symbol, raster and WMS layer nodes react. Raster nodes, or symbols under a
			// raster, open the raster style dialog, and WMS layers open the WMS style dialog;
			// everything else is a feature symbol edited through the shapefile found by the node's
			// handle.
			if (treeItem.NodeType != TocTreeItemNodeType.Symbol && treeItem.NodeType != TocTreeItemNodeType.RasterLayer && treeItem.NodeType != TocTreeItemNodeType.WmsLayer)
				return;

			if (treeItem.NodeType == TocTreeItemNodeType.RasterLayer || treeItem.Parent.RasterLayer != null)
			{
				IRasterLayer layer = treeItem.Layer as IRasterLayer ?? treeItem.Parent.RasterLayer;
				if (layer == null)
					return;

				RasterDialogUtils.EditRasterRenderingStyle(this, layer);
				return;
			}

			if (treeItem.NodeType == TocTreeItemNodeType.WmsLayer)
			{
				if (treeItem.WmsMapLayer == null)
					return;

				Zentafen.UIComponents.Dialogs.WMS.ViewModels.WmsDialogUtils.EditWmsRenderingStyle(this, treeItem.WmsMapLayer);
				return;
			}

			var geoObjectType = treeItem.GetGeoObjectType();

			var layerHandle = treeItem.GetLayerHandle();

			var shp = Map.get_Shapefile(layerHandle);

			ISymbol symbol;
			// A node with symbol info edits that entry's symbol; otherwise the symbol the map
			// currently holds for the handle is edited.
			if (treeItem.SymbolInfo != null)
			{
				Kernel32.DebugLog("SymbolDialogEdit() SymbolId: " + (treeItem.SymbolInfo.ValueSymbol?.Value ?? "<null>"));
				symbol = SymbolDialogUtils.SymbolDialogEdit(this, GISViewViewModel.DbSession.DbFacade, shp, treeItem.SymbolInfo.Symbol, geoObjectType, true);
			}
			else
			{
				var currentSymbol = SymbolsUtils.GetSymbol(Map, layerHandle);

				symbol = SymbolDialogUtils.SymbolDialogEdit(this, GISViewViewModel.DbSession.DbFacade, shp, currentSymbol, geoObjectType, false);
			}

			if (symbol == null)
				return;

			// 255 is kept unless the parent feature or raster layer supplies its own transparency.
			float transparency = 255;

			// Update transparency
			var parentLayer = treeItem.GetParentLayer();
			var featureLayer = parentLayer as IFeatureLayer;
			if (featureLayer != null)
				transparency = featureLayer.Transparency;
			else if (parentLayer is IRasterLayer rasterLayer)
				transparency = rasterLayer.Transparency;

			// Single symbol
			if (featureLayer?.Symbol is ISingleSymbol)
			{
				featureLayer.Symbol = symbol;
			}
			// Multilayer and unique value
			else if (featureLayer?.Symbol is IValueBasedSymbol unique)
			{
				if (treeItem.SymbolInfo?.ValueSymbol != null)
					unique.ReplaceSymbol(treeItem.SymbolInfo?.ValueSymbol.Value, symbol);
			}

			// Set symbol in map control
			SymbolsUtils.SetSymbol(Map, layerHandle, symbol, transparency, treeItem.SymbolInfo?.ValueSymbol);

			Map.Redraw();

			// Refresh non union values
			var symbolInfos = symbol.MakeSymbolInfos();

			// Update only if we got 1 symbol info.
			if (symbolInfos.Count != 1 || treeItem.SymbolInfo == null)
				return;

			var s = symbolInfos[0];
			if (string.IsNullOrWhiteSpace(s.SymbolText))
				s.SymbolText = treeItem.SymbolInfo.SymbolText;

			if (treeItem.SymbolInfo.ValueSymbol != null)
				treeItem.SymbolInfo.ValueSymbol.Symbol = symbol;

			treeItem.UpdateSymbol(symbolInfos[0]);

			GISViewViewModel.GisViewContent.SignalLayerChanged(parentLayer, LayerChangedEventArg.RendererChanged);
		}
		#endregion

		#region
		/// <summary>
		/// Passes the scale to the root nodes only; nothing here visits deeper levels.
		/// </summary>
		public void UpdateScaleStatus(double scale)
		{
			foreach (var node in _treeItems)
			{
				node.UpdateScaleStatus(scale);
			}
		}
		#endregion

		#region Drag and drop

		/// <summary>
		/// Called from the constructor and does nothing.
		/// </summary>
		public void SetupDragDrop()
		{
		}

		/// <summary>
		/// F2 opens the rename dialog for the selected node and ignores every other key. After OK,
		/// a layer node signals a name change and copies the new name to its GISLayer entry, and a
		/// symbol node signals a symbol-name change.
		/// </summary>
		public void OnKeyPress(Key key)
		{
			if (key == Key.F2)
			{
				if (SelectedTreeItem == null || _showingTocItemNameEditDialog)
					return;

				var tocItemNameEditViewModel = new TocItemNameEditViewModel(SelectedTreeItem);
				_showingTocItemNameEditDialog = true;
				var ok = DialogService.Instance.ShowDialog<TocItemNameEditDialog>(this, tocItemNameEditViewModel);
				_showingTocItemNameEditDialog = false;
				if (ok != true)
					return;

				ILayer layer;
				layer = SelectedTreeItem.Layer;

				if (layer != null)
				{
					GISViewViewModel.GisViewContent.SignalLayerChanged(layer, new LayerChangedEventArg(ChangeType.Name));
					var gisLayer = GISViewViewModel.GisViewContent.Layers.FirstOrDefault(l => MapUtils.IsLayersEqual(l.Layer, layer));

					if (gisLayer == null)
						return;

					gisLayer.Name = SelectedTreeItem.Name;
					return;
				}

				if (SelectedTreeItem.NodeType == TocTreeItemNodeType.Symbol)
				{
					var symbolInfo = SelectedTreeItem.SymbolInfo;

					if (symbolInfo != null)
						GISViewViewModel.GisViewContent.SignalLayerChanged(symbolInfo, new LayerChangedEventArg(ChangeType.SymbolName));
				}
			}
		}

		internal void UpdateTocControl()
		{
			foreach (var gisLayer in GISViewViewModel.GisViewContent.Layers.Where(gl => gl.Layer != null))
			{
				// Single-symbol and multi-layer renderers count as single-symbol; class
				// unique-value and subclass-colour renderers count as special.
				var isSingleSymbolRenderer = gisLayer.IntrasisRendererType == GISLayer.IntrasisSingleSymbolRenderer || gisLayer.IntrasisRendererType == GISLayer.IntrasisMultiLayerSymbolRenderer;
				var isSpecialIntrasisRenderer = gisLayer.IntrasisRendererType == GISLayer.IntrasisClassUniqueValueRenderer || gisLayer.IntrasisRendererType == GISLayer.IntrasisSubClassColorRenderer;


				// This reads as (not single-symbol AND Intrasis symbol) OR special. A class
				// unique-value renderer is always re-rendered, and a single-symbol renderer never
				// is, since no renderer type can be both.
				if (!isSingleSymbolRenderer && MapUtils.IsIntrasisLayerSymbol(gisLayer.Layer) || isSpecialIntrasisRenderer)
				{
					GISViewViewModel.UpdateLayerRendering(gisLayer.Layer);
				}
			}
		}

		/// <summary>
		/// QLR groups are skipped; for other groups the node's check state is pushed down to the
		/// group's members, and a group with no node changes nothing.
		/// </summary>
		public void UpdateGroupLayerVisibility(IGroupLayer groupLayer)
		{
			// We do not update QLR layers
			if (groupLayer.IsQlrGroupLayer)
				return;

			var groupLayerNode = GisTocItemViewModel.FindNode(TreeItems, groupLayer);
			groupLayerNode?.GroupLayer?.PopulateVisibleDown(groupLayerNode.IsChecked);
		}

		/// <summary>
		/// Gives the node's index in the reversed flat draw-order list, or null when the layer has
		/// no node. With nodes [A, G{B, C}, D] the flat list is [A, B, C, D], reversed to [D, C, B,
		/// A], so B gives 2. A node that is not in the flat list gives -1.
		/// </summary>
		public int? GetExpectedPosition(ILayer layer)
		{
			var node = GisTocItemViewModel.FindNode(TreeItems, layer);

			if (node == null)
				return null;

			var reverse = MakeDrawOrderNodeList(TreeItems);

			reverse.Reverse();

			return reverse.IndexOf(node);
		}

		public List<ILayer> GetDrawOrderList()
		{
			return MakeDrawOrderList(TreeItems);
		}

		/// <summary>
		/// Group and raster group nodes are flattened into their children; every other node adds
		/// its layer when the handle is zero or more, and its children are not visited.
		/// </summary>
		private static List<ILayer> MakeDrawOrderList(ObservableCollection<GisTocItemViewModel> layers)
		{
			var newLayers = new List<ILayer>();

			foreach (var layer in layers)
			{
				switch (layer.NodeType)
				{
					case TocTreeItemNodeType.GroupLayer:
					case TocTreeItemNodeType.RasterGroupLayer:
						newLayers.AddRange(MakeDrawOrderList(layer.Children));
						break;

					default:
						if (layer.Layer.LayerHandle >= 0)
							newLayers.Add(layer.Layer);
						break;
				}
			}
			return newLayers;
		}

		/// <summary>
		/// Flattens the tree the same way but keeps nodes, and it tolerates nodes without a layer
		/// through the null-conditional handle check.
		/// </summary>
		private static List<GisTocItemViewModel> MakeDrawOrderNodeList(ObservableCollection<GisTocItemViewModel> layers)
		{
			var newLayers = new List<GisTocItemViewModel>();

			foreach (var layer in layers)
			{
				switch (layer.NodeType)
				{
					case TocTreeItemNodeType.GroupLayer:
					case TocTreeItemNodeType.RasterGroupLayer:
						newLayers.AddRange(MakeDrawOrderNodeList(layer.Children));
						break;

					default:
						if (layer.Layer?.LayerHandle >= 0)
							newLayers.Add(layer);
						break;
				}
			}
			return newLayers;
		}

		/// <summary>
		/// Only nodes with a layer or a WMS layer carry drag data; for other nodes dragInfo is left
		/// as it was.
		/// </summary>
		public void StartDrag(IDragInfo dragInfo)
		{
			var srcNode = (GisTocItemViewModel)dragInfo.SourceItem;

			if (srcNode.Layer != null || srcNode.WmsLayer != null)
			{
				dragInfo.Effects = DragDropEffects.Move;
				dragInfo.Data = srcNode;
			}
		}

		/// <summary>
		/// The root Layers node cannot be dragged; every other node, and a null source, may start a
		/// drag.
		/// </summary>
		public bool CanStartDrag(IDragInfo dragInfo)
		{
			var node = (GisTocItemViewModel)dragInfo.SourceItem;

			if (node?.NodeType == TocTreeItemNodeType.Layers)
				return false;

			return true;
		}

		public void Dropped(IDropInfo dropInfo)
		{
		}

		public void DragDropOperationFinished(DragDropEffects operationResult, IDragInfo dragInfo)
		{
		}

		public void DragCancelled()
		{
		}

		/// <summary>
		/// Exceptions during drag and drop are logged, and false is returned to the drag-drop
		/// library.
		/// </summary>
		public bool TryCatchOccurredException(Exception exception)
		{
			Kernel32.DebugLog($"TryCatchOccurredException({exception})");
			return false;
		}

		/// <summary>
		/// Items from an object tree are copied, the root and WMS nodes refuse drops, and
		/// everything else is a move shown with the tree insertion adorner. Setting NotHandled to
		/// false stops further DragEnter processing.
		/// </summary>
		public void DragEnter(IDropInfo dropInfo)
		{
			var targetItem = GetTargetItem(dropInfo);

			if (dropInfo.Data is ObjectTreeItemViewModel)
				dropInfo.Effects = DragDropEffects.Copy;
			else if (targetItem?.NodeType != null && (targetItem.NodeType == TocTreeItemNodeType.Layers || targetItem.NodeType == TocTreeItemNodeType.WmsChildLayer || targetItem.NodeType == TocTreeItemNodeType.WmsLayer))
				dropInfo.Effects = DragDropEffects.None;
			else
			{
				dropInfo.Effects = DragDropEffects.Move;
				dropInfo.DropTargetAdorner = GetDropTargetAdorner();
			}

			// Indicate we want to terminate other processing for DragEnter.
			dropInfo.NotHandled = false;
		}

		/// <summary>
		/// Only tree nodes dragged inside this TOC are handled, and WMS child nodes are refused.
		/// The node under the pointer comes from a hit test, and the target the library reports is
		/// then replaced with the one GetDragDropTarget chooses.
		/// </summary>
		public void DragOver(IDropInfo dropInfo)
		{
			try
			{
				var dropInfoInternal = dropInfo as DropInfo;

				var srcItem = dropInfo.Data as GisTocItemViewModel;

				if (srcItem == null || dropInfoInternal == null)
					return;

				// Do not accept drop of wms sub nodes, that nor supported!
				if (srcItem.NodeType == TocTreeItemNodeType.WmsChildLayer)
				{
					dropInfo.Effects = DragDropEffects.None;
					return;

				}

				var inputTargetItem = GetTargetItem(dropInfo);
				var targetItem = (GisTocItemViewModel)dropInfo.TargetItem;

				Kernel32.DebugLog($"GISViewTocViewModel.DragOver() target: {targetItem?.Name ?? "<Null>"} NodeType: {targetItem?.NodeType} InsertPosition: {dropInfo.InsertPosition}");

				if (inputTargetItem != null)
				{
					if (inputTargetItem.Name == "Indexed" && dropInfo.InsertPosition == RelativeInsertPosition.AfterTargetItem)
						Kernel32.DebugLog($"GISViewTocViewModel.DragOver() targetItem: {inputTargetItem.Name} InsertPosition: {dropInfo.InsertPosition}");
					else
						Kernel32.DebugLog($"GISViewTocViewModel.DragOver() targetItem: {inputTargetItem.Name} InsertPosition: {dropInfo.InsertPosition}");
				}
				else
					Kernel32.DebugLog("GISViewTocViewModel.DragOver() targetItem: is null");

				var gisView = dropInfo.VisualTarget.FindFirstParentOfType<GISView>();
				var tocControl = gisView?.FindFirstChildOfType<GISViewTocControl>();
				if (tocControl == null)
					return;

				// With nothing hit, a before or center position below the last layer's row is
				// turned into an insert after the root node. The pointer must be lower than 2 px
				// and more than 3 px below the root row's height: with a 20 px row, Y = 22 is
				// refused since 20 >= 19, while Y = 24 is accepted since 20 < 21.
				if (inputTargetItem == null)
				{
					// Insert first or last
					if (dropInfo.InsertPosition is RelativeInsertPosition.BeforeTargetItem or RelativeInsertPosition.TargetItemCenter)
					{
						// Last node
						var layer = _mapControl.GetLastLayer();

						if (layer == null)
							return;

						var node = GisTocItemViewModel.FindNode(TreeItems, layer);
						if (dropInfo.VisualTarget.FindFirstChildWithModel(node) == null)
							return;

						if (dropInfo.DropPosition.Y <= 2)
							return;

						if (dropInfo.VisualTarget.FindFirstChildWithModel(_layersNode).RenderSize.Height >= dropInfo.DropPosition.Y - 3)
							return;

						if (srcItem == _layersNode)
							return;

						dropInfo.Effects = DragDropEffects.Move;
						dropInfo.InsertPosition = RelativeInsertPosition.AfterTargetItem;
						var lastViewItem = tocControl.FindFirstChildWithModel(_layersNode);
						dropInfoInternal.SetTargetItem(_layersNode, lastViewItem);
						Kernel32.DebugLog($"DragOver() SetTargetItem({_layersNode.Name})");
						targetItem = node;
						dropInfo.DropTargetAdorner = GetDropTargetAdorner();
					}
					return;
				}

				// A null target from GetDragDropTarget refuses the drop; otherwise the library's
				// target and insert position are replaced, so Drop receives the adjusted values.
				var t = GetDragDropTarget(srcItem, inputTargetItem, dropInfo.InsertPosition);

				if (t.Item1 == null)
				{
					dropInfo.Effects = DragDropEffects.None;
					return;
				}

				dropInfo.Effects = DragDropEffects.Move;

				var viewItem = tocControl.FindFirstChildWithModel(t.Item1);
				dropInfoInternal.SetTargetItem(t.Item1, viewItem);
				dropInfoInternal.InsertPosition = t.Item2;
				targetItem = t.Item1;
				dropInfo.DropTargetAdorner = GetDropTargetAdorner();
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog($"GISViewTocViewModel.DragOver() Exception: {ex}");
			}
		}

		public void DragLeave(IDropInfo dropInfo)
		{
		}

		/// <summary>
		/// Moves a node and its map layer together, using the target and position DragOver set up.
		/// </summary>
		public void Drop(IDropInfo dropInfo)
		{
			try
			{
				var targetItem = dropInfo.TargetItem as GisTocItemViewModel;
				var srcNode = dropInfo.Data as GisTocItemViewModel;

				if (srcNode == null || targetItem == null)
					return;

				Kernel32.DebugLog($"GISViewTocViewModel.Drop() targetItem: {targetItem.Name} Parent: {targetItem.Parent?.Name ?? "<Null>"} InsertPosition: {dropInfo.InsertPosition}");

				RelativeInsertPosition? relativeInsertPosition = null;

				// Inside an Indexed node, dropping before or after a node is treated as dropping
				// onto its center.
				if (targetItem.IsChild(TocTreeItemNodeType.Indexed) && (dropInfo.InsertPosition.HasFlag(RelativeInsertPosition.BeforeTargetItem) || dropInfo.InsertPosition is RelativeInsertPosition.AfterTargetItem))
					dropInfo.InsertPosition = RelativeInsertPosition.TargetItemCenter;

				// Before or center on the node named Layers becomes after, so such drops go to the
				// end of the root.
				if (targetItem.Name == Strings.Layers && (dropInfo.InsertPosition.HasFlag(RelativeInsertPosition.BeforeTargetItem) || dropInfo.InsertPosition is RelativeInsertPosition.TargetItemCenter))
					relativeInsertPosition = RelativeInsertPosition.AfterTargetItem;

				// A group target that is not the last map layer is moved on to the next sibling of
				// its parent. When that parent is the last child and its own parent is last in the
				// next level up, the target becomes that grandparent, which is the last child at
				// that level.
				if (targetItem.NodeType == TocTreeItemNodeType.RasterGroupLayer || targetItem.NodeType == TocTreeItemNodeType.GroupLayer)
				{
					var isLastLayer = targetItem.Parent?.Layer?.MapControl?.IsLastLayer(targetItem.Layer);

					Kernel32.DebugLog($"OnRender() IsLastLayer: {isLastLayer}");
					if (isLastLayer == false)
					{
						// Node above .					
						var parentNode = targetItem.Parent;

						var currentLayerIndex = parentNode.Parent.Children.IndexOf(parentNode);
						if (currentLayerIndex == parentNode.Parent.Children.Count - 1)
						{
							// There is another group layer next.
							if (parentNode.Parent.Parent != null)
							{
								// /Layers + sub groups (RasterGroupLayer or GroupLayer)
								var parentLayerIndex = parentNode.Parent.Parent.Children.IndexOf(parentNode.Parent);
								if (parentLayerIndex == parentNode.Parent.Parent.Children.Count - 1)
								{
									// Last group node
									targetItem = parentNode.Parent.Parent.Children[^1];
								}
								else
								{
									var nextLayer = parentNode.Parent.Parent.Children[parentLayerIndex + 1];

									// Check if next layers has any children.
									var nextLayerNode = nextLayer.Children.FirstOrDefault();

									if (nextLayerNode == null)
										Kernel32.DebugLog($"Else treeViewItem.Name: {targetItem.Name}");
								}
							}
						}
						else
						{
							var nextLayer = parentNode.Parent.Children[currentLayerIndex + 1];
							targetItem = nextLayer;
							Kernel32.DebugLog($"nextLayer.Name: {nextLayer.Name}");
						}
					}
					else
						Kernel32.DebugLog($"isLastLayer: {isLastLayer}");
				}

				if (targetItem == null)
					return;

				// Parent target?
				if (!relativeInsertPosition.HasValue)
					relativeInsertPosition = dropInfo.InsertPosition;

				if (targetItem.NodeType == TocTreeItemNodeType.Layers && relativeInsertPosition.Value.HasFlag(RelativeInsertPosition.BeforeTargetItem))
					relativeInsertPosition = RelativeInsertPosition.AfterTargetItem;

				// Set before any move and cleared in finally, so the map control's events raised
				// by MoveLayer skip LayerAdded and the remove handler even when Drop returns
				// early.
				_ignoreLayerChange = true;

				if (srcNode.Parent == null)
					return;

				// A target with no parent is a root item: the node goes to the start of the root,
				// or to its end for after, with the map layer moved to the same index.
				if (targetItem.Parent == null)
				{
					srcNode.Parent.Children.Remove(srcNode);

					if (relativeInsertPosition != RelativeInsertPosition.AfterTargetItem)
					{
						_mapControl.MoveLayer(srcNode.Layer, srcNode.Parent?.GroupLayer, null, 0, true);
						_layersNode.InsertChildNode(0, srcNode);
					}
					else
					{
						_mapControl.MoveLayer(srcNode.Layer, srcNode.Parent?.GroupLayer, null, _layersNode.Children.Count, true);
						GISViewViewModel.GisViewContent.IsMapDocumentDirty = true;
						_layersNode.InsertChildNode(-1, srcNode);
					}
					return;
				}

				int dstLayerIndex = targetItem.Parent.Children.IndexOf(targetItem);

				// Taken when the position holds the center flag and the target is a group. A node
				// already in that group is moved to the target's index; otherwise it becomes the
				// group's last child and its layer goes to the group at that index.
				if ((relativeInsertPosition.Value.HasFlag(RelativeInsertPosition.BeforeTargetItem) || relativeInsertPosition.Value.HasFlag(RelativeInsertPosition.AfterTargetItem) || relativeInsertPosition.Value == RelativeInsertPosition.TargetItemCenter)
					&& relativeInsertPosition.Value.HasFlag(RelativeInsertPosition.TargetItemCenter) && targetItem.NodeType == TocTreeItemNodeType.GroupLayer)
				{
					if (InSameCollection(srcNode, targetItem, relativeInsertPosition.Value))
					{
						int srcLayerIndex = srcNode.Parent.Children.IndexOf(srcNode);
						targetItem.Parent.Children.Move(srcLayerIndex, dstLayerIndex);
						_mapControl.MoveLayer(srcNode.Layer, srcLayerIndex, dstLayerIndex, true);
					}
					else
					{
						var srcParent = srcNode.Parent;
						srcNode.Parent.Children.Remove(srcNode);
						dstLayerIndex = targetItem.Children.Count;
						targetItem.InsertChildNode(-1, srcNode);
						_mapControl.MoveLayer(srcNode.Layer, srcParent.GroupLayer, targetItem.GroupLayer, dstLayerIndex, true);
					}
				}
				else if (relativeInsertPosition.Value.HasFlag(RelativeInsertPosition.BeforeTargetItem))
				{
					if (InSameCollection(srcNode, targetItem, relativeInsertPosition.Value))
					{
						int srcLayerIndex = srcNode.Parent.Children.IndexOf(srcNode);
						targetItem.Parent.Children.Move(srcLayerIndex, dstLayerIndex);
						_mapControl.MoveLayer(srcNode.Layer, srcLayerIndex, dstLayerIndex, true);
					}
					else
					{
						srcNode.Parent.Children.Remove(srcNode);

						if (targetItem.NodeType == TocTreeItemNodeType.Layers)
						{
							TreeItems.Insert(0, srcNode);
							_mapControl.MoveLayer(srcNode.Layer, srcNode.Parent?.GroupLayer, null, 0, true);
						}
						else
						{
							_mapControl.MoveLayer(srcNode.Layer, srcNode.Parent.GroupLayer, targetItem.Parent.GroupLayer, dstLayerIndex, true);
							srcNode.Parent.Children.Remove(srcNode);
							targetItem.Parent.InsertChildNode(dstLayerIndex, srcNode);
						}
						// Move layer to alternate node
						srcNode.UpdateParent(targetItem.Parent);
					}
				}
				else if (relativeInsertPosition.Value.HasFlag(RelativeInsertPosition.AfterTargetItem))
				{
					if (InSameCollection(srcNode, targetItem, relativeInsertPosition.Value))
					{
						int srcLayerIndex = srcNode.Parent.Children.IndexOf(srcNode);
						targetItem.Parent.Children.Move(srcLayerIndex, srcLayerIndex < dstLayerIndex ? dstLayerIndex : dstLayerIndex + 1);

						_mapControl.MoveLayer(srcNode.Layer, srcNode.Parent.GroupLayer, targetItem.Parent.GroupLayer, srcLayerIndex < dstLayerIndex ? dstLayerIndex : dstLayerIndex + 1, true);
					}
					else
					{
						// Isn't the source nodes parent equal to target nodes parent
						if (targetItem.IsLastNode() && dropInfo.InsertPosition == RelativeInsertPosition.AfterTargetItem)
						{
							// Just add to the root node, AKA move from each node.
							if (targetItem.Parent.NodeType is TocTreeItemNodeType.RasterGroupLayer or TocTreeItemNodeType.GroupLayer)
							{
								// Add on group layer node.
								_mapControl.MoveLayer(srcNode.Layer, srcNode.Parent.GroupLayer, targetItem.Parent.GroupLayer, dstLayerIndex + 1, true);

								srcNode.Parent.Children.Remove(srcNode);
								targetItem.Parent.InsertChildNode(-1, srcNode);

							}
							else
							{
								srcNode.Parent.Children.Remove(srcNode);

								_layersNode.InsertChildNode(-1, srcNode);
							}
							return;
						}

						// In every other case the layer and the node go just after the target, at
						// index dstLayerIndex + 1 of the target's parent.
						_mapControl.MoveLayer(srcNode.Layer, srcNode.Parent.GroupLayer, targetItem.Parent.GroupLayer, dstLayerIndex + 1, true);

						// Add last node without recursive loop.
						srcNode.Parent.Children.Remove(srcNode);
						targetItem.Parent.InsertChildNode(dstLayerIndex + 1, srcNode);
					}
				}
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
			finally
			{
				_ignoreLayerChange = false;
			}
		}

		/// <summary>
		/// Walks up until the parent is the root or a WMS node and returns that parent; each node
		/// visited must have a parent.
		/// </summary>
		public static GisTocItemViewModel GetValidParentTarget(GisTocItemViewModel targetItem)
		{
			if (targetItem == null)
				return null;

			// Check if we have reached the root parent.
			if (targetItem.Parent.NodeType == TocTreeItemNodeType.Layers || targetItem.Parent.NodeType == TocTreeItemNodeType.WmsChildLayer || targetItem.Parent.NodeType == TocTreeItemNodeType.WmsLayer)
				return targetItem.Parent;

			// Continue to find the real root target
			return GetValidParentTarget(targetItem.Parent);
		}

		/// <summary>
		/// Returns the node to drop on and the position to use, or a null node to refuse the drop.
		/// </summary>
		public static (GisTocItemViewModel, RelativeInsertPosition) GetDragDropTarget(GisTocItemViewModel srcItem, GisTocItemViewModel inputTargetItem, RelativeInsertPosition insertPosition)
		{
			var targetItem = inputTargetItem;

			// Source and target are the same
			if (targetItem.IsChildOf(srcItem) || srcItem.NodeType is TocTreeItemNodeType.WmsChildLayer or TocTreeItemNodeType.WmsLayer || srcItem == targetItem)
				return (null, insertPosition);

			// Forced target item = GroupLayer.
			if (insertPosition.HasFlag(RelativeInsertPosition.TargetItemCenter))
			{
				// If target item is a root group layer, we need to force the parent target item.
				if (targetItem.NodeType == TocTreeItemNodeType.GroupLayer && !srcItem.IsChildOf(targetItem))
				{
					return (targetItem, RelativeInsertPosition.TargetItemCenter);
				}
			}

			// Default rules
			if (targetItem.NodeType == TocTreeItemNodeType.Layers)
			{
				// Drop into Layers, try to move node to the backside.
				if (targetItem.Children.First() != srcItem)
				{
					// Make it possible to drag the first node into the group layer center.
					if (!insertPosition.HasFlag(RelativeInsertPosition.AfterTargetItem))
						return (targetItem, RelativeInsertPosition.TargetItemCenter);

					return (targetItem, RelativeInsertPosition.AfterTargetItem);
				}

				// Drop on height 0 -> No target
				return (null, insertPosition);
			}

			// A before drop on a group, raster group or Indexed node climbs to the first ancestor
			// of another type. If that node is higher than the source, the drop is refused over
			// its second half. If the source sits just above it, the drop is refused over a target
			// with children or over its first half, and switches to after for its direct children.
			// A source further above with the same parent gives after.
			if (insertPosition.HasFlag(RelativeInsertPosition.BeforeTargetItem))
			{
				if (targetItem.NodeType is TocTreeItemNodeType.RasterGroupLayer or TocTreeItemNodeType.Indexed or TocTreeItemNodeType.GroupLayer)
				{
					// Check for layers in Layers folder (indexed or indexed)
					while (targetItem.NodeType is TocTreeItemNodeType.RasterGroupLayer or TocTreeItemNodeType.Indexed or TocTreeItemNodeType.GroupLayer)
						targetItem = targetItem.Parent;

					if (targetItem.IsHigherThan(srcItem))
					{
						if (targetItem.IsSecondHalfChild(inputTargetItem))
							return (null, insertPosition);
	                    return (targetItem, insertPosition);
					}

					var srcItemIndex = srcItem.Parent.Children.IndexOf(srcItem);
					var targetItemIndex = targetItem.Parent.Children.IndexOf(targetItem);

					// Allow insertion after first child node.
					if (srcItemIndex == targetItemIndex - 1)
					{
						if (targetItem == inputTargetItem)
						{
							if (targetItem.Children.Count > 0)
								return (null, insertPosition);
						}
						else
						{
							if (targetItem .IsFirstHalfChild(inputTargetItem, true))
								return (null, insertPosition);

							if (inputTargetItem.Parent == targetItem)
								insertPosition = RelativeInsertPosition.AfterTargetItem;
						}
					}
					else if (srcItemIndex < targetItemIndex - 1)
					{
						// Found a target parent
						if (srcItem.Parent == targetItem.Parent)
							return (targetItem, RelativeInsertPosition.AfterTargetItem);
					}

					return (targetItem, insertPosition);
				}

				// For plain siblings, source index 2 and target index 3 give 2 == 3 - 1 and are
				// refused; source 0 and target 3 are accepted.
				if (srcItem.Parent == targetItem.Parent)
				{
					var srcItemIndex = srcItem.Parent.Children.IndexOf(srcItem);
					var targetItemIndex = srcItem.Parent.Children.IndexOf(targetItem);

					// Dropping just before the next sibling does not change the order.
					if (srcItemIndex == targetItemIndex - 1)
						return (null, insertPosition);
				}

				return (targetItem, insertPosition);
			}

			// Allow source item to be into target group layer, but only to the root node, else no target.
			if (insertPosition.HasFlag(RelativeInsertPosition.AfterTargetItem))
			{
				// No target group -> get valid target
				while (targetItem.NodeType is not TocTreeItemNodeType.Indexed and not TocTreeItemNodeType.Layers and not TocTreeItemNodeType.WmsChildLayer and not TocTreeItemNodeType.WmsLayer && (srcItem.Parent != targetItem.Parent || targetItem.NodeType is not TocTreeItemNodeType.RasterGroupLayer and not TocTreeItemNodeType.GroupLayer))
				{
					targetItem = targetItem.Parent;
				}

				if (targetItem == null)
					return (null, insertPosition);
				if (targetItem.NodeType == TocTreeItemNodeType.Layers)
					return (targetItem, insertPosition);

				// Above the source, a sibling directly above it accepts only first-half drops,
				// which become before, and refuses all others; any other node above is accepted as
				// is.
				if (targetItem.IsHigherThan(srcItem))
				{
					if (srcItem.Parent == targetItem.Parent)
					{
						var srcItemIndex = srcItem.Parent.Children.IndexOf(srcItem);
						var targetItemIndex = targetItem.Parent.Children.IndexOf(targetItem);

						// Allow source item to be first layer in the root group layer.
						if (srcItemIndex == targetItemIndex + 1)
						{
							if (targetItem == inputTargetItem)
								return (null, insertPosition);

							if (targetItem.IsFirstHalfChild(inputTargetItem))
								return (targetItem, RelativeInsertPosition.BeforeTargetItem);

							return (null, insertPosition);
						}
					}

					return (targetItem, insertPosition);
				}


				// A sibling just below the source refuses drops over its own row when it has
				// children, and over its first half; otherwise the drop goes after it.
				if (srcItem.Parent == targetItem.Parent)
				{
					var srcItemIndex = srcItem.Parent.Children.IndexOf(srcItem);
					var targetItemIndex = targetItem.Parent.Children.IndexOf(targetItem);

					// Allow source item to be last layer in the root group layer.
					if (srcItemIndex == targetItemIndex - 1)
					{
						if (targetItem == inputTargetItem)
						{
							if (targetItem.Children.Count > 0)
								return (null, insertPosition);
						}

						if (targetItem.IsFirstHalfChild(inputTargetItem))
							return (null, insertPosition);

						return (targetItem, RelativeInsertPosition.AfterTargetItem);
					}
				}

				return (targetItem, RelativeInsertPosition.AfterTargetItem);
			}

			// Reached only by positions with neither the before nor the after flag, such as a
			// center drop not handled above.
			Kernel32.DebugLog($"GetDragDropTarget({srcItem.Name}, {targetItem.Name}, {insertPosition}) defaulted to no target!");
			return (null, insertPosition);
		}

		/// <summary>
		/// Descends through last children to the deepest last node; a node without children returns
		/// itself.
		/// </summary>
		public static GisTocItemViewModel GetLastChildNode(GisTocItemViewModel node)
		{
			return node.Children.Count == 0 ? node : GetLastChildNode(node.Children.Last());
		}

		/// <summary>
		/// Climbs out of group and raster group nodes to the first ancestor of another type; null
		/// stays null.
		/// </summary>
		private static GisTocItemViewModel GetValidTargetItem(GisTocItemViewModel targetItem)
		{
			while (targetItem?.NodeType is TocTreeItemNodeType.RasterGroupLayer or TocTreeItemNodeType.GroupLayer)
				targetItem = targetItem.Parent;

			return targetItem;
		}

		/// <summary>
		/// Check if the src item is in the target collection.
		/// </summary>
		/// <param name="srcItem"></param>
		/// <param name="targetItem"></param>
		/// <param name="insertPosition"></param>
		/// <returns></returns>
		private static bool InSameCollection(GisTocItemViewModel srcItem, GisTocItemViewModel targetItem, RelativeInsertPosition insertPosition, bool allowLayers = true)
		{
			// The collection compared is the target itself for center drops and the target's
			// parent otherwise; with allowLayers false, children of the root never count as the
			// same collection.
			var targetNode = insertPosition.HasFlag(RelativeInsertPosition.TargetItemCenter) ? targetItem : targetItem.Parent;
			var sameCollection = srcItem.Parent == targetNode && (allowLayers || srcItem.Parent.NodeType != TocTreeItemNodeType.Layers);

			// A before drop counts only when the source is not directly above the target: indices
			// 2 and 3 give false, indices 0 and 3 give true. After uses the plain comparison, and
			// center alone gives false.
			if (insertPosition.HasFlag(RelativeInsertPosition.BeforeTargetItem))
			{
				if (sameCollection)
				{
					var srcLayerIndex = srcItem.Parent.Children.IndexOf(srcItem);
					var dstLayerIndex = targetItem.Parent.Children.IndexOf(targetItem);
					if (srcLayerIndex == dstLayerIndex - 1)
						return false;

					return true;
				}
				return false;
			}
			if (insertPosition.HasFlag(RelativeInsertPosition.AfterTargetItem))
				return sameCollection;

			return false;
		}

		/// <summary>
		/// The drag-drop library draws insertion lines from this adorner type.
		/// </summary>
		private static Type GetDropTargetAdorner()
		{
			return typeof(TreeViewDropTargetInsertionAdorner);
		}

		/// <summary>
		/// Hit-tests the drop position and returns the data context of the TreeViewItem under it.
		/// With fallback enabled and no item hit, it uses the last map layer's node, as long as its
		/// visual exists, and climbs to that node's root-level parent.
		/// </summary>
		private GisTocItemViewModel GetTargetItem(IDropInfo dropInfo, bool allowFallback = false)
		{

			var hitTestResult = VisualTreeHelper.HitTest(dropInfo.VisualTarget, dropInfo.DropPosition);
			if (hitTestResult == null)
				return null;

			var item = hitTestResult.VisualHit.FindFirstParentOfType<System.Windows.Controls.TreeViewItem>();
			if (item != null || !allowFallback)
				return ((FrameworkElement)item)?.DataContext as GisTocItemViewModel;

			var layer = _mapControl.GetLastLayer();

			if (layer == null)
				return null;

			var node = GisTocItemViewModel.FindNode(TreeItems, layer);
			var last = dropInfo.VisualTarget.FindFirstChildWithModel(node);

			if (last == null)
				return null;

			return GetValidParentTarget(last.DataContext as GisTocItemViewModel);
		}
		#endregion

		#region DEBUG
		/// <summary>
		/// Measures the longest map layer name plus 2 as the padding width, then writes the tree
		/// recursively; any exception is logged instead of thrown.
		/// </summary>
		public void DumpTocLayers(bool includeSymbols = false)
		{
			try
			{
				var maxNameLength = 0;
				for (int i = 0; i < Map.NumLayers; i++)
				{
					var mapLayerHandle = Map.get_LayerHandle(i);
					var nameLength = Map.get_LayerName(mapLayerHandle).Length;
					if (maxNameLength < nameLength)
						maxNameLength = nameLength;
				}
				maxNameLength += 2;

				Kernel32.DebugLog("#####   DumpTocLayers({0})   #####", Map.Name);

				DumpTocItems(TreeItems, 0, maxNameLength, includeSymbols);

				Kernel32.DebugLog("");
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		/// <summary>
		/// Indents one tab per level and right-aligns quoted names, so a width of 8 and the name ab
		/// give four spaces before "ab". WMS child and symbol nodes are printed only with
		/// includeSymbols, but their children are visited either way.
		/// </summary>
		private static void DumpTocItems(IList<GisTocItemViewModel> items, int indent, int maxNameLength, bool includeSymbols)
		{
			var indentString = new string('\t', indent);
			foreach (var item in items)
			{
				var skipItems = item.NodeType == TocTreeItemNodeType.WmsChildLayer || item.NodeType == TocTreeItemNodeType.Symbol;

				if (includeSymbols || !skipItems)
				{
					var name = ("\"" + item.Name + "\"").PadLeft(maxNameLength);

					if (item.NodeType != TocTreeItemNodeType.WmsChildLayer)
						Kernel32.DebugLog($"{indentString}  {item.NodeType} {name}");
					else
						Kernel32.DebugLog($"{indentString}  {item.NodeType} {name} LayerName: \"{item.WmsCapLayer.Name}\"");
				}

				if (item.Children.Count > 0)
					DumpTocItems(item.Children, indent + 1, maxNameLength, includeSymbols);
			}
		}
		#endregion DEBUG
	}
}
