/*
 * Keeps a two-root tree of selectable layers, one root for the 2D map layers of a WpfMapControl
 * and one for 3D scene layers, in step with the map control and the scene content. The constructor
 * builds both roots and listens to the scene layer collection. ControlsLoaded must then be called
 * once with the map control: it hooks the layer add, remove and reorder events and loads the
 * layers already present. Every node reports its property changes to one handler, which keeps a
 * single selected item, pushes check state down to children and recomputes AllItemsChecked.
 * ListSelectedLayers and ListSelectedSceneLayers collect the chosen layers from the two roots.
 */
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.IntrasisApp.Docking;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Project.Scene;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.Map.Map.Events;
using Zentafen.UIBase.Menus;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Application = System.Windows.Application;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    /// Dockable panel view model titled Strings.SelectableLayers; TreeItems starts with the map
    /// root and the 3D root, and layer nodes are added beneath them.
    /// </summary>
    public class GisViewSelectableLayersViewModel : AnchorableViewModel
    {
        /// <summary>
        /// Set only at the end of ControlsLoaded, after existing layers are loaded; until then
        /// MapControl_OnLayerAdded may queue layers instead of building nodes.
        /// </summary>
        private bool _initialized;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SelectableLayerTreeItemViewModel _selectedTreeItem;
        /// <summary>
        /// Property name strings passed to OnPropertyChanged so bindings refresh.
        /// </summary>
        public static string SelectedTreeItemProperty => "SelectedTreeItem";
        /// <summary>
        /// Root for 2D map layers; top-level map layers, and layers whose parent group has no node,
        /// are placed here.
        /// </summary>
        private readonly SelectableLayerTreeItemViewModel _mapLayersNode;
        /// <summary>
        /// Root for 3D scene layers; scene layer nodes are always appended here, never nested.
        /// </summary>
        private readonly SelectableLayerTreeItemViewModel _3DSceneLayersNode;
        public ObservableCollection<SelectableLayerTreeItemViewModel> TreeItems { get; } = [];
        public static string TreeItemsProperty => "TreeItems";
        private bool _allItemsChecked;
        public static string AllItemsCheckedProperty => "AllItemsChecked";
        private WpfMapControl _mapControl;
        /// <summary>
        /// Holds layers reported by OnLayerAdded before initialization; once it has any entry,
        /// later pre-initialization group layers are queued behind it too.
        /// </summary>
        private readonly Queue<object> _addedObjects = new();

        /// <summary>
        /// Subscribes to the scene Layers collection before the roots exist, so a scene change
        /// raised during construction would find an incomplete tree. Both roots share
        /// Node_PropertyChanged and ContextMenuBuilder with every node created later.
        /// </summary>
        public GisViewSelectableLayersViewModel(GISViewViewModel gisViewViewModel) : base(Strings.SelectableLayers, null)
        {
            GisViewViewModel = gisViewViewModel;
            GisViewViewModel.GisViewContent.SceneContent.Layers.CollectionChanged += SceneLayers_CollectionChanged;

            _mapLayersNode = new SelectableLayerTreeItemViewModel(
                SelectableLayerTreeItemNodeType.MapLayersNode, 
                Strings.MapLayers, 
                ContextMenuBuilder
            );

            _mapLayersNode.PropertyChanged += Node_PropertyChanged;
            TreeItems.Add(_mapLayersNode);
            
            _3DSceneLayersNode = new SelectableLayerTreeItemViewModel(
                SelectableLayerTreeItemNodeType._3DSceneLayersNode, 
                Strings._3DLayers, 
                ContextMenuBuilder
            );
            _3DSceneLayersNode.PropertyChanged += Node_PropertyChanged;
            TreeItems.Add(_3DSceneLayersNode);
        }

        public GISViewViewModel GisViewViewModel { get; }

        /// <summary>
        /// Changed only by Node_PropertyChanged; the setter raises a notification only on a real
        /// change.
        /// </summary>
        public SelectableLayerTreeItemViewModel SelectedTreeItem
        {
            get => _selectedTreeItem;
            private set
            {
                if (_selectedTreeItem == value)
                    return;

                _selectedTreeItem = value;
                OnPropertyChanged(SelectedTreeItemProperty);
            }
        }

        /// <summary>
        /// Recomputed by Node_PropertyChanged after every IsChecked change; setting it only stores
        /// the value and notifies, without checking any node.
        /// </summary>
        public bool AllItemsChecked
        {
            get => _allItemsChecked;
            set
            {
                if (_allItemsChecked == value) return;
                _allItemsChecked = value;
                OnPropertyChanged(AllItemsCheckedProperty);
            }
        }

        /// <summary>
        /// Walks only the map root's children; each child gathers the selected layers of its own
        /// subtree. Returns an empty list when no map layers exist.
        /// </summary>
        public List<ILayer> ListSelectedLayers()
        {
            var list = new List<ILayer>();
            foreach (var child in _mapLayersNode.Children)
            {
                list.AddRange(child.ListSelectedLayers());
            }

            return list;
        }

        /// <summary>
        /// Same walk as ListSelectedLayers, but over the 3D root's children, returning scene
        /// layers.
        /// </summary>
        public List<SceneLayer> ListSelectedSceneLayers()
        {
            var list = new List<SceneLayer>();
            foreach (var child in _3DSceneLayersNode.Children)
            {
                list.AddRange(child.ListSelectedSceneLayers());
            }

            return list;
        }

        /// <summary>
        /// A second call is ignored because _mapControl is already set. Handlers are attached
        /// before the existing layers are loaded, and _initialized is set only afterwards, so
        /// layers reported during loading fall under the pre-initialization rules. With an empty
        /// map LoadExistingLayers is not called, so scene layers are not copied from
        /// GisViewSceneLayersViewModel here.
        /// </summary>
        public void ControlsLoaded(WpfMapControl mapControl)
        {
            if (_mapControl != null)
                return;

            _mapControl = mapControl;
            _mapControl.OnAfterDraw += MapControl_OnAfterDraw;
            _mapControl.OnLayerAdded += MapControl_OnLayerAdded;
            _mapControl.OnLayerRemoved += MapControl_OnLayerRemoved;
            _mapControl.OnLayerReordered += MapControl_OnLayerReordered;

            if (_mapControl.LayerCount > 0)
                LoadExistingLayers();

            _initialized = true;
        }

        /// <summary>
        /// With no group, walks the map control's top-level layers and then copies the scene
        /// layers; with a group, walks that group's children. Recurses into every nested group. At
        /// top level a null layer returns false at once, skipping the remaining layers and the
        /// scene layers; any exception is logged and also returns false. ProcessNewLayer already
        /// adds group children, so the recursive pass mostly finds existing nodes and returns
        /// early.
        /// </summary>
        internal bool LoadExistingLayers(IGroupLayer groupLayer = null)
        {
            try
            {

                if (groupLayer == null)
                {
                    for (var i = 0; i < _mapControl.LayerCount; ++i)
                    {
                        var layer = _mapControl.GetLayer(i);
                        if (layer == null)
                            return false;

                        ProcessNewLayer(layer);
                        if (layer is IGroupLayer subGroupLayer)
                            LoadExistingLayers(subGroupLayer);
                    }

                    if (GisViewViewModel.GisViewSceneLayersViewModel != null)
                        foreach (var sceneLayer in GisViewViewModel.GisViewSceneLayersViewModel.TreeItems.SelectMany(node => node.ListSceneLayers()).ToList())
                        {
                            ProcessNewSceneLayer(sceneLayer);
                        }
                }
                else
                {
                    for (var i = 0; i < groupLayer.Count; ++i)
                    {
                        var layer = groupLayer.Layer[i];
                        ProcessNewLayer(layer);
                        if (layer is IGroupLayer subGroupLayer)
                            LoadExistingLayers(subGroupLayer);
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Invoke is synchronous: the caller waits until the UI thread has run UpdateNodes at
        /// ApplicationIdle priority. With no current Application nothing runs, and exceptions from
        /// UpdateNodes are caught and discarded.
        /// </summary>
        internal void UpdateLayerNodeStatus()
        {
            var dispatcher = Application.Current?.Dispatcher;
            dispatcher?.Invoke(() =>
            {
                try
                {
                    UpdateNodes(TreeItems);
                }
                catch (Exception)
                {
                }
            }, DispatcherPriority.ApplicationIdle);
        }

        /// <summary>
        /// Re-types only nodes currently marked InvalidLayerNode, PointNode or MultipointNode, and
        /// only once their feature layer is valid with a shapefile. Example: a node created as
        /// InvalidLayerNode whose layer now has an SHP_POLYGONZ shapefile becomes PolygonNode.
        /// Children of every node are visited whatever its type.
        /// </summary>
        private void UpdateNodes(IEnumerable<SelectableLayerTreeItemViewModel> nodes)
        {
            foreach (var node in nodes)
            {
                switch (node.NodeType)
                {
                    case SelectableLayerTreeItemNodeType.InvalidLayerNode:
                    case SelectableLayerTreeItemNodeType.PointNode:
                    case SelectableLayerTreeItemNodeType.MultipointNode:
                        if (node.Layer is IFeatureLayer featureLayer
                            && node.Layer.Valid && featureLayer.Shapefile != null)
                            node.UpdateNode(FeatureLayerToNodeType(featureLayer));
                        break;
                }

                UpdateNodes(node.Children); // Recursive call for nested nodes
            }
        }

        /// <summary>
        /// Unknown shapefile types map to InvalidLayerNode here, whereas in ProcessNewLayer they
        /// map to NotSet, which means no node is created.
        /// </summary>
        private static SelectableLayerTreeItemNodeType FeatureLayerToNodeType(IFeatureLayer featureLayer)
        {
            return featureLayer.Shapefile.ShapefileType switch
            {
                MapWinGIS.ShpfileType.SHP_POINT or MapWinGIS.ShpfileType.SHP_POINTZ or MapWinGIS.ShpfileType.SHP_POINTM => SelectableLayerTreeItemNodeType.PointNode,
                MapWinGIS.ShpfileType.SHP_MULTIPOINT or MapWinGIS.ShpfileType.SHP_MULTIPOINTZ or MapWinGIS.ShpfileType.SHP_MULTIPOINTM => SelectableLayerTreeItemNodeType.MultipointNode,
                MapWinGIS.ShpfileType.SHP_POLYLINE or MapWinGIS.ShpfileType.SHP_POLYLINEZ or MapWinGIS.ShpfileType.SHP_POLYLINEM => SelectableLayerTreeItemNodeType.LineNode,
                MapWinGIS.ShpfileType.SHP_POLYGON or MapWinGIS.ShpfileType.SHP_POLYGONZ or MapWinGIS.ShpfileType.SHP_POLYGONM => SelectableLayerTreeItemNodeType.PolygonNode,
                MapWinGIS.ShpfileType.SHP_MULTIPATCH => SelectableLayerTreeItemNodeType.MultiPatchNode,
                _ => SelectableLayerTreeItemNodeType.InvalidLayerNode
            };
        }

        /// <summary>
        /// Returns early when the layer already has a node, so repeated calls are harmless.
        /// FindParentForLayer supplies the parent group layer and the index within it; the new node
        /// goes under that group's node, or under the map root when the layer has no parent or its
        /// parent has no node yet.
        /// </summary>
        internal void ProcessNewLayer(object item)
        {
            // WMS layers and TOC group layers never get a node. For any other type not matched
            // below, node stays null, and nothing is inserted into the tree.
            if (item is IWMSMapLayer || item is TocLayersGroupLayer)
                return;

            // One object may match several interfaces; the if-chain below gives group layers
            // precedence, then feature, raster and labels layers.
            var layer = item as ILayer;
            var groupLayer = item as IGroupLayer;
            var rasterLayer = item as IRasterLayer;
            var featureLayer = item as IFeatureLayer;
            var labelsLayer = item as ILabelsLayer;

            var existing = FindLayerNode(TreeItems, layer);
            if (existing != null)
                return;

            var parentLayer = WpfMapControl.FindParentForLayer(_mapControl, null, layer, out var layerIndex);
            var parentNode = parentLayer == null ? null : FindLayerNode(TreeItems, parentLayer);

            SelectableLayerTreeItemViewModel node = null;
            if (groupLayer != null)
            {
                node = new(SelectableLayerTreeItemNodeType.GroupLayerNode, groupLayer.Name, groupLayer, false, parentNode, ContextMenuBuilder);
                node.PropertyChanged += Node_PropertyChanged;
            }
            else if (featureLayer is not null)
            {
                // Feature type: a valid layer with a shapefile maps by shapefile type; an unknown
                // type stays NotSet and gets no node; an invalid layer or one without a shapefile
                // gets an InvalidLayerNode node, which UpdateNodes can re-type later.
                var shapeNodeType = SelectableLayerTreeItemNodeType.NotSet;
                if (featureLayer.Shapefile == null)
                    shapeNodeType = SelectableLayerTreeItemNodeType.NotSet;
                if (featureLayer.Valid && featureLayer.Shapefile != null)
                {
                    shapeNodeType = featureLayer.Shapefile.ShapefileType switch
                    {
                        MapWinGIS.ShpfileType.SHP_POINT or MapWinGIS.ShpfileType.SHP_POINTZ or MapWinGIS.ShpfileType.SHP_POINTM => SelectableLayerTreeItemNodeType.PointNode,
                        MapWinGIS.ShpfileType.SHP_MULTIPOINT or MapWinGIS.ShpfileType.SHP_MULTIPOINTZ or MapWinGIS.ShpfileType.SHP_MULTIPOINTM => SelectableLayerTreeItemNodeType.MultipointNode,
                        MapWinGIS.ShpfileType.SHP_POLYLINE or MapWinGIS.ShpfileType.SHP_POLYLINEZ or MapWinGIS.ShpfileType.SHP_POLYLINEM => SelectableLayerTreeItemNodeType.LineNode,
                        MapWinGIS.ShpfileType.SHP_POLYGON or MapWinGIS.ShpfileType.SHP_POLYGONZ or MapWinGIS.ShpfileType.SHP_POLYGONM => SelectableLayerTreeItemNodeType.PolygonNode,
                        MapWinGIS.ShpfileType.SHP_MULTIPATCH => SelectableLayerTreeItemNodeType.MultiPatchNode,
                        _ => SelectableLayerTreeItemNodeType.NotSet
                    };
                }
                else
                    shapeNodeType = SelectableLayerTreeItemNodeType.InvalidLayerNode;

                if (shapeNodeType != SelectableLayerTreeItemNodeType.NotSet)
                {
                    // Selectable is set before the node is built, so the node is created with its
                    // checked state true.
                    featureLayer.Selectable = true;
                    node = new(shapeNodeType, featureLayer.Name, featureLayer, featureLayer.Selectable, parentNode, ContextMenuBuilder);
                    node.PropertyChanged += Node_PropertyChanged;
                }
            }
            else if (rasterLayer is not null)
            {
                node = new(SelectableLayerTreeItemNodeType.RasterNode, rasterLayer.Name, rasterLayer, false, parentNode, ContextMenuBuilder);
                node.PropertyChanged += Node_PropertyChanged;
            }
            else if (labelsLayer is not null)
            {
                // A GeoObjectType not listed throws NotSupportedException to the caller;
                // LoadExistingLayers catches it and returns false.
                var shapeNodeType = labelsLayer.GeoObjectType switch
                {
                    Db.Common.GeoObjectType.Point => SelectableLayerTreeItemNodeType.PointNode,
                    Db.Common.GeoObjectType.Multipoint => SelectableLayerTreeItemNodeType.MultipointNode,
                    Db.Common.GeoObjectType.Polyline => SelectableLayerTreeItemNodeType.LineNode,
                    Db.Common.GeoObjectType.Polygon => SelectableLayerTreeItemNodeType.PolygonNode,
                    _ => throw new NotSupportedException($"LabelsLayer with GeoObjectType: {labelsLayer.GeoObjectType} not supported"),

                };
                node = new(shapeNodeType, labelsLayer.Name, labelsLayer, false, parentNode, ContextMenuBuilder);
                node.PropertyChanged += Node_PropertyChanged;
            }

            if (node == null)
                return;

            if (parentNode != null)
            {
                // An index equal to Count is allowed, since Insert at Count appends; a larger
                // index or -1 falls back to Add. Example: 2 children with layerIndex 2 inserts at
                // the end, while layerIndex 5 appends via Add.
                if (layerIndex != -1 && parentNode.Children.Count >= layerIndex)
                    parentNode.Children.Insert(layerIndex, node);
                else
                    parentNode.Children.Add(node);
            }
            else
            {
                if (layerIndex != -1 && _mapLayersNode.Children.Count >= layerIndex)
                    _mapLayersNode.Children.Insert(layerIndex, node);
                else
                    _mapLayersNode.Children.Add(node);
            }

            // Runs after the group node is in the tree, so a child whose parent resolves to this
            // group finds its node and is nested under it.
            if (layer is IGroupLayer parentGroupLayer)
            {
                for (var i = 0; i < parentGroupLayer.Count; ++i)
                {
                    var lyr = parentGroupLayer.Layer[i];
                    if (FindLayerNode(TreeItems, lyr) == null)
                        ProcessNewLayer(lyr);
                }
            }
        }

        /// <summary>
        /// Duplicates are detected by LayerId, not by reference. Selectable is forced true before
        /// the node is built, as for feature layers.
        /// </summary>
        internal void ProcessNewSceneLayer(SceneLayer sceneLayer)
        {
            var existing = FindSceneLayerNode(TreeItems, sceneLayer);
            if (existing != null)
                return;

            sceneLayer.Selectable = true;
            var node = new SelectableLayerTreeItemViewModel(sceneLayer, sceneLayer.Selectable, _3DSceneLayersNode, ContextMenuBuilder);
            node.PropertyChanged += Node_PropertyChanged;

            _3DSceneLayersNode.Children.Add(node);
        }

        /// <summary>
        /// Only Add and Remove actions are handled; other actions such as Reset or Replace leave
        /// the tree unchanged.
        /// </summary>
        private void SceneLayers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
                foreach (var sceneLayer in e.NewItems.OfType<SceneLayer>())
                {
                    ProcessNewSceneLayer(sceneLayer);
                }

            else if (e.Action == NotifyCollectionChangedAction.Remove)
                foreach (var sceneLayer in e.OldItems.OfType<SceneLayer>())
                {
                    var existing = FindSceneLayerNode(TreeItems, sceneLayer);
                    if (existing is null)
                        return;

                    if (existing.Parent is not null)
                        existing.Parent.Children.Remove(existing);
                    else
                        TreeItems.Remove(existing);
                }
        }

        private void MapControl_OnAfterDraw(object sender, AxMapWinGIS._DMapEvents_AfterDrawingEvent e)
        {
        }

        /// <summary>
        /// Before initialization, non-group layers are queued, and a group layer is also queued if
        /// the queue already holds entries; otherwise the group is processed at once. After
        /// initialization every added layer goes straight to ProcessNewLayer.
        /// </summary>
        private void MapControl_OnLayerAdded(object sender, LayerCollectionEventArgs e)
        {
            var groupLayer = e.Layer as IGroupLayer;

            if (!_initialized)
            {
                if (groupLayer is null || _addedObjects.Count > 0)
                {
                    _addedObjects.Enqueue(e.Layer);
                    return;
                }
            }

            ProcessNewLayer(e.Layer);
        }

        /// <summary>
        /// A node with no parent is removed from TreeItems instead of from a parent's children.
        /// </summary>
        private void MapControl_OnLayerRemoved(object sender, LayerCollectionEventArgs e)
        {
            var treeItem = FindLayerNode(TreeItems, e.Layer);
            if (treeItem == null)
                return;

            if (treeItem.Parent != null)
                treeItem.Parent.Children.Remove(treeItem);
            else
                TreeItems.Remove(treeItem);
        }

        /// <summary>
        /// Detaches the node and re-inserts it at the position FindParentForLayer reports; if no
        /// parent layer is found the node stays where it is. A parent group without a node falls
        /// back to the map root. The index is used whenever the target has any children, otherwise
        /// the node is appended.
        /// </summary>
        private void MapControl_OnLayerReordered(object sender, LayerMovedEventArgs e)
        {
            var layerViewModel = FindLayerNode(TreeItems, e.Layer);

            if (layerViewModel == null)
                return;

            if (e.Layer == null)
                return;

            var parent = WpfMapControl.FindParentForLayer(_mapControl, null, e.Layer, out var layerIndex);
            if (parent == null)
                return;

            var parentNode = FindLayerNode(TreeItems, parent) ?? _mapLayersNode;
            layerViewModel.Parent?.Children.Remove(layerViewModel);
            if (layerIndex != -1 && parentNode.Children.Count > 0)
                parentNode.InsertNode(layerIndex, layerViewModel);
            else
                parentNode.AddNode(layerViewModel);
        }

        /// <summary>
        /// Removes the layer's node, then removes its parent too if that parent is left empty, one
        /// level only. Example: removing the last layer of a group drops the group node as well; an
        /// emptied node whose own Parent is null stays.
        /// </summary>
        public void LayerRemoved(IFeatureLayer layer)
        {
            var parentItem = FindLayerNode(TreeItems, layer);
            if (parentItem?.Parent?.Children == null)
                return;

            parentItem.Parent.Children.Remove(parentItem);
            if (parentItem.Parent.Children.Count == 0)
            {
                parentItem.Parent.Parent?.Children.Remove(parentItem.Parent);
            }
        }

        /// <summary>
        /// Updates only the node's Name; a null layer or one without a node is ignored.
        /// </summary>
        public void LayerRenamed(IFeatureLayer renamedLayer, string newName)
        {
            if (renamedLayer == null)
                return;

            var item = FindLayerNode(TreeItems, renamedLayer);
            if (item != null)
                item.Name = newName;
        }

        /// <summary>
        /// Keeps one selected node: selecting a node clears the previous one, whose resulting false
        /// IsSelected change returns at once. InvalidateRequerySuggested makes commands re-evaluate
        /// CanExecute for the new selection. A check change is pushed to all children before
        /// AllItemsChecked is recomputed, so the result sees the new child states.
        /// </summary>
        private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == SelectableLayerTreeItemViewModel.IsSelectedProperty)
            {
                var node = (SelectableLayerTreeItemViewModel)sender;
                if (!node.IsSelected || node == _selectedTreeItem)
                    return;

                if (SelectedTreeItem != null)
                    SelectedTreeItem.IsSelected = false;

                SelectedTreeItem = node;
                CommandManager.InvalidateRequerySuggested();
            }
            else if (e.PropertyName == SelectableLayerTreeItemViewModel.IsCheckedProperty)
            {
                (sender as SelectableLayerTreeItemViewModel)?.SetIsCheckedOnAllChildren(
                    ((SelectableLayerTreeItemViewModel)sender).IsChecked);
                AllItemsChecked = AreAllItemsChecked();
            }
        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first node whose layer IsLayersEqual
        /// reports as equal to the given layer, or null if none matches.
        /// </summary>
        private static SelectableLayerTreeItemViewModel FindLayerNode(IEnumerable<SelectableLayerTreeItemViewModel> nodes, ILayer layer)
        {
            foreach (var node in nodes)
            {
                if (layer.IsLayersEqual(node.Layer))
                    return node;

                if (node.Children.Count <= 0)
                    continue;

                var result = FindLayerNode(node.Children, layer);
                if (result != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// Matches by LayerId; nodes without a scene layer are skipped, but their children are
        /// still searched.
        /// </summary>
        private static SelectableLayerTreeItemViewModel FindSceneLayerNode(IEnumerable<SelectableLayerTreeItemViewModel> nodes, SceneLayer sceneLayer)
        {
            foreach (var node in nodes)
            {
                if (node.SceneLayer is not null && node.SceneLayer.LayerId == sceneLayer.LayerId)
                    return node;

                if (node.Children.Count <= 0)
                    continue;

                var result = FindSceneLayerNode(node.Children, sceneLayer);
                if (result != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// Only top-level checkable nodes are tested, each with its whole subtree; if none is
        /// checkable, All over the empty sequence yields true.
        /// </summary>
        private bool AreAllItemsChecked()
        {
            var checkableNodes = TreeItems.Where(n => n.IsCheckable);
            return checkableNodes.All(GetAreAllItemsChecked);
        }

        /// <summary>
        /// Non-checkable nodes pass but their children are still tested. Example: an unchecked
        /// non-checkable group with one unchecked checkable child returns false.
        /// </summary>
        private static bool GetAreAllItemsChecked(SelectableLayerTreeItemViewModel node)
        {
            if (!node.IsChecked && node.IsCheckable)
                return false;

            return node.Children.All(GetAreAllItemsChecked);
        }

        /// <summary>
        /// Passed to every node; an empty item list is returned as null, and since the switch has
        /// only a default branch, the result here is always null.
        /// </summary>
        private List<MenuItem> ContextMenuBuilder(SelectableLayerTreeItemViewModel treeItem)
        {
            if (treeItem == null)
                return null;

            var menuItems = new List<MenuItem>();
            switch (treeItem.NodeType)
            {
                default: //currently no context menu definitions
                    break;
            }

            return menuItems.Count == 0 ? null : menuItems;
        }
    }
}
