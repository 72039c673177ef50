/*
 * Keeps a tree of two roots, class layers and background layers, in step with the layers of a
 * WpfMapControl. SetDbSession builds the roots, and SetMapControl must also have run before the
 * Create and Load methods, which read the session's .idf file and add layers to the map.
 * AddClassDefLayerNode and LoadBackgroundLayer hang nodes on the roots. Every node reports to
 * Node_PropertyChanged, which keeps one selected node, cascades ticks from nodes without a layer
 * and writes visibility back to the view content or to the IBackgroundLayer. Unload empties the
 * tree so that the next SetDbSession rebuilds it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using MapWinGIS;
using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.IntrasisApp.Components.Map.GISViewCommands;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.Map;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using GeometryType = Zentafen.Db.Common.Entities.GeometryType;
using GroupLayer = Zentafen.Map.Entities.GroupLayer;

namespace Zentafen.IntrasisApp.Components.ViewModels
{
    /// <summary>
    /// The layer tree of a database view: one node per class with a node per geometry type (and
    /// raster) under the objects node, and the database's background layers (Gisdata/MapBackground.xml).
    /// Ticking a node shows or hides its layers; the class visibility is kept in the view content.
    /// </summary>
    public class MapLayerTreeViewModel : AnchorableViewModel
    {
        /// <summary>
        /// Its VisibleClassLayers list is read when class layers and class nodes are made, and
        /// written whenever a class node or a class-layer node is ticked.
        /// </summary>
        private readonly DatabaseViewContent _databaseViewContent;
        private readonly DatabaseViewViewModel _databaseViewViewModel;
        /// <summary>
        /// The roots shown by the view. After SetDbSession they are _objectsNode then
        /// _bgLayersNode; the list is empty before that call and after Unload.
        /// </summary>
        private readonly ObservableCollection<MapLayerTreeItemViewModel> _treeItems = new ObservableCollection<MapLayerTreeItemViewModel>();
        private IDbSession _dbSession;
        private WpfMapControl _mapControl;
        /// <summary>
        /// Parent of the class nodes, whose children are the layer nodes. It is null before
        /// SetDbSession and after Unload, and GetLayersForClassId, GetClassLayers and
        /// AreAllItemsChecked allow for that.
        /// </summary>
        private MapLayerTreeItemViewModel _objectsNode;
        private MapLayerTreeItemViewModel _bgLayersNode;
        private MapLayerTreeItemViewModel _selectedTreeItem;
        /// <summary>
        /// Starts true, which matches an empty tree; AddClassDefLayerNode and the tick handler
        /// recompute it.
        /// </summary>
        private bool _allItemsChecked = true;

        public MapLayerTreeViewModel(DatabaseViewContent databaseViewContent, DatabaseViewViewModel databaseViewViewModel)
            : base(Strings.MapLayers, null)
        {
            _databaseViewContent = databaseViewContent;
            _databaseViewViewModel = databaseViewViewModel;
        }

        public static string TreeItemsProperty => "TreeItems";
        public static string SelectedTreeItemProperty => "SelectedTreeItem";
        public static string AllItemsCheckedProperty => "AllItemsChecked";

        public ICollection<MapLayerTreeItemViewModel> TreeItems => _treeItems;

        public MapLayerTreeItemViewModel SelectedTreeItem
        {
            get => _selectedTreeItem;
            private set
            {
                if (_selectedTreeItem == value) return;
                _selectedTreeItem = value;
                OnPropertyChanged(SelectedTreeItemProperty);
            }
        }

        /// <summary>False while any class or layer node is unticked (background layers do not count).</summary>
        public bool AllItemsChecked
        {
            get => _allItemsChecked;
            private set
            {
                if (_allItemsChecked == value) return;
                _allItemsChecked = value;
                OnPropertyChanged(AllItemsCheckedProperty);
            }
        }

        public void SetDbSession(IDbSession dbSession)
        {
            _dbSession = dbSession;
            // The roots are built once. A second session on a filled tree only swaps _dbSession
            // and keeps the existing nodes and layers; Unload clears the tree so the next call
            // builds it anew.
            if (_treeItems.Count != 0) return;

            // Both roots start ticked and carry no layer, so ticking one cascades to every node
            // below it.
            _objectsNode = new MapLayerTreeItemViewModel(MapLayerTreeItemNodeType.DatabaseLayersNode, true, null, null) { IsExpanded = true };
            _objectsNode.PropertyChanged += Node_PropertyChanged;
            _treeItems.Add(_objectsNode);
            _bgLayersNode = new MapLayerTreeItemViewModel(MapLayerTreeItemNodeType.BackgroundLayersNode, true, null, null);
            _bgLayersNode.PropertyChanged += Node_PropertyChanged;
            _treeItems.Add(_bgLayersNode);
            OnPropertyChanged(TreeItemsProperty);
        }

        public void SetMapControl(WpfMapControl mapControl)
        {
            _mapControl = mapControl;
        }

        /// <summary>The layer of all geo-objects of the class with that geometry type, added to the map; null when it cannot be loaded.</summary>
        public IFeatureLayer CreateLayerFromClassDef(GisDb gisDb, IClassDef classDef, GeometryType geomType)
        {
            // Needs SetDbSession and SetMapControl first: the session gives the connection and the
            // .idf file name, and _mapControl receives the layer.
            var dbaSession = DbaSession.GetDbaSession(_dbSession.ConnectionString, _dbSession.IdfFile.FileName);
            var layerDef = new LayerDef(_dbSession.IdfFile.FileName, classDef.Name, classDef.MetaId, geomType, SpecialLayerQuery.LayerDefBased)
            {
                GeoObjectType = geomType.ToGeoObjectType()
            };
            var layerSource = IntrasisLayerSource.CreateIntrasisLayerSource(dbaSession, layerDef, _dbSession.IdfFile.FileName, gisDb.Srid, geomType);
            // The symbol is built for this one class from the database's symbols for its geometry
            // type.
            var symbol = SymbolsUtils.MakeUniqueValueSymbol(new List<IClassDef> { classDef },
                gisDb.GetSymbolsForClasses(new List<int> { classDef.MetaId }, geomType), geomType);
            var layer = layerSource.AsMapLayer(_mapControl, symbol, out _, gisDb.ListAttributes(classDef.MetaId));
            // A stored setting wins. With no ClassVisibility for the class, or no list in the view
            // content at all, the layer is shown.
            if (layer != null)
                layer.Visible = GetClassVisibility(classDef.MetaId)?.GetVisibility(geomType) ?? true;
            return layer;
        }

        /// <summary>
        /// A group of the class's raster layers (from the rasters saved in the site's Temp folder),
        /// added to the map; null when the class has none there.
        /// </summary>
        public ILayer CreateRasterLayerFromClassDef(GisDb gisDb, IClassDef classDef)
        {
            var tempDir = Path.Combine(_dbSession.IdfFile.SitePath, "Temp");
            // Each raster is looked for in the site's Temp folder under a name made from its
            // public id and geo-object id; ids whose file is missing are dropped, and the rest
            // still load.
            var rasterFiles = _dbSession.DbFacade.ListGeoObjectIdsWithRaster(classDef.MetaId, null, null, out string _)
                .Select(rId => GeoTiff.MakeFileName(tempDir, rId.PublicId, rId.GeoObjectId))
                .Where(File.Exists).ToList();
            if (rasterFiles.Count == 0) return null;

            // The group is added to the map before the rasters so each raster layer can be created
            // inside it. Its name carries the class id: class 12 gives RasterGroupLayer_ClassId12.
            var groupLayer = new GroupLayer("RasterGroupLayer_ClassId" + classDef.MetaId) { Tag = "RasterGroup" };
            _mapControl.AddLayer(groupLayer);
            foreach (var rasterFile in rasterFiles)
            {
                _mapControl.CreateLayerFromRasterfile(rasterFile, true, groupLayer, false);
            }
            // Only the group's visibility is set, from RasterVisible, and it defaults to shown.
            groupLayer.Visible = GetClassVisibility(classDef.MetaId)?.RasterVisible ?? true;
            return groupLayer;
        }

        /// <summary>Puts the layer under the class's node (made on first use) as a node of its geometry type.</summary>
        public void AddClassDefLayerNode(IClassDef classDef, ILayer layer)
        {
            // Class nodes are matched by MetaId, so the layers of several geometry types of one
            // class share one class node.
            var classNode = _objectsNode.Children.FirstOrDefault(n => n.ClassDef?.MetaId == classDef.MetaId);
            if (classNode == null)
            {
                // A new class node is ticked from the stored ClassVisible, or ticked when nothing
                // is stored.
                classNode = new MapLayerTreeItemViewModel(classDef, GetClassVisibility(classDef.MetaId)?.ClassVisible ?? true, _objectsNode, null);
                classNode.PropertyChanged += Node_PropertyChanged;
                _objectsNode.Children.Add(classNode);
            }

            // Adding a layer already in the tree replaces its node instead of duplicating it.
            var existing = MapLayerTreeItemViewModel.FindNode(classNode.Children, layer);
            if (existing != null) classNode.Children.Remove(existing);

            var node = new MapLayerTreeItemViewModel(GetNodeType(layer), layer, layer.Visible, classNode, null);
            node.PropertyChanged += Node_PropertyChanged;
            // Placed through the class node's sorted insert rather than appended, so the order in
            // which layers arrive does not decide their place.
            classNode.SortedInsertChildNode(node);
            OnPropertyChanged(TreeItemsProperty);
            // A new layer hidden by its stored visibility is unticked and turns AllItemsChecked
            // false.
            AllItemsChecked = AreAllItemsChecked();
        }

        /// <summary>The union of the extents of the class layers (background layers not counted); empty when none.</summary>
        public Extents GetDatabaseLayersExtent()
        {
            Extents extents = null;
            foreach (var layer in GetClassLayers())
            {
                var layerExtents = layer.Extents;
                if (layerExtents == null || layerExtents.IsEmpty()) continue;
                // The first extents are cloned so the later Union calls grow the copy and leave
                // that layer's own Extents unchanged.
                if (extents == null) extents = layerExtents.Clone();
                else extents.Union(layerExtents);
            }
            return extents ?? new ExtentsClass();
        }

        public List<ILayer> GetLayersForClassId(int classId)
        {
            var classNode = _objectsNode?.Children.FirstOrDefault(n => n.ClassDef?.MetaId == classId);
            // Only layer nodes count. An unknown class id or an unloaded tree gives an empty list,
            // not null.
            return classNode == null ? new List<ILayer>() : classNode.Children.Where(n => n.Layer != null).Select(n => n.Layer).ToList();
        }

        /// <summary>Shows the selected features of the visible feature layers in the identify dialog.</summary>
        public void IdentifySelectedFeatures(IntrasisIdentifyTool identifyTool)
        {
            // Hidden or invalid feature layers are skipped, and raster and group layers are passed
            // over because only IFeatureLayer is taken.
            foreach (var featureLayer in _mapControl.GetAllLayers(false).OfType<IFeatureLayer>().Where(l => l.Visible && l.Valid))
            {
                var shapefile = featureLayer.Shapefile;
                // Field indexes are looked up once per layer and handed on with every selected
                // feature.
                int idxPublicId = featureLayer.FindField(TableFieldKeys.PublicId);
                int idxObjectId = featureLayer.FindField(TableFieldKeys.ObjectId);
                for (int i = 0; i < shapefile.NumShapes; i++)
                {
                    if (shapefile.ShapeSelected[i])
                        identifyTool.AddFeature(featureLayer, featureLayer.GetFeature(i), featureLayer.ZentafenLayer, idxPublicId, idxObjectId);
                }
            }
            // Called once after all layers, also when nothing was selected.
            identifyTool.AddFeaturesDone();
        }

        /// <summary>A background layer added by the user: loaded first in the list and saved in the database's MapBackground.xml.</summary>
        public void AddNewBackgroundLayer(BackgroundLayer bgLayer)
        {
            // The new layer goes first in the tree (index 0) and into the view's selectable
            // layers. If it cannot be loaded, nothing is written to MapBackground.xml.
            if (LoadBackgroundLayer(bgLayer, 0, null, true) == null) return;

            var fileName = Path.Combine(_dbSession.IdfFile.SitePath, "Gisdata", "MapBackground.xml");
            // A database without MapBackground.xml gets a new one at that path.
            var mapBackground = MapBackground.Load(fileName) ?? new MapBackground { FileName = fileName };
            // Inserting at 0 keeps the file's order equal to the tree's, where the new layer is
            // also first.
            mapBackground.Layers.Insert(0, bgLayer);
            mapBackground.Save();
            // Moves the new map layer from wherever it was added to its place among the background
            // layers.
            UpdateBackgroundLayerOrder();
        }

        /// <summary>
        /// Loads a background layer from the database's Gisdata folder into the map and the tree
        /// (at index, or last when null, under parent or the background node); with
        /// addToSelectableLayers the selectable layers of the view get it too.
        /// </summary>
        public ILayer LoadBackgroundLayer(IBackgroundLayer bgLayer, int? index, MapLayerTreeItemViewModel parent, bool addToSelectableLayers)
        {
            // Without a given parent, the node goes under the background root.
            parent ??= _bgLayersNode;
            var path = Path.Combine(_dbSession.IdfFile.SitePath, "Gisdata");
            ILayer layer = MapUtils.LoadBackgroundLayer(_mapControl, path, bgLayer, false, out _);

            var geomType = GeometryType.Undefined;
            if (layer != null)
            {
                // The map layer takes the saved visibility, and feature layers are made
                // unselectable in the map.
                layer.Visible = bgLayer.Visible;
                if (layer is IFeatureLayer featureLayer)
                {
                    featureLayer.Selectable = false;
                    // Only feature layers pass a geometry type on to the view; other layers leave
                    // it Undefined.
                    geomType = featureLayer.GeometryType;
                }
            }

            // A node is made even when the layer failed to load, typed as a plain background layer
            // with a null layer, so the entry stays in the tree.
            var node = new MapLayerTreeItemViewModel(layer == null ? MapLayerTreeItemNodeType.BackgroundLayerNode : GetNodeType(layer), layer, bgLayer, parent, null);
            node.PropertyChanged += Node_PropertyChanged;
            // An index past the end appends: index 5 under three children adds the node as the
            // fourth.
            if (index == null || index.Value >= parent.Children.Count)
                parent.Children.Add(node);
            else
                parent.Children.Insert(index.Value, node);

            // The view gets the layer only when it loaded and only when asked to.
            if (layer != null && addToSelectableLayers)
                _databaseViewViewModel.AddBackgroundLayer(bgLayer, layer, index, geomType);
            return layer;
        }

        /// <summary>Puts the background layers at the bottom of the map, in the order of the tree (first node on top).</summary>
        public void UpdateBackgroundLayerOrder()
        {
            // Takes every descendant's layer with folders flattened, leaving out group layers and
            // failed loads, then reverses the list so the last node comes first. For example,
            // nodes A, B, C give C, B, A: C goes to position 0, B to 1 and A to 2, so A is drawn
            // over the other two.
            var layers = _bgLayersNode.GetAllChildren().Select(n => n.Layer).Where(l => l != null && !(l is IGroupLayer)).Reverse().ToList();
            for (int position = 0; position < layers.Count; position++)
            {
                // Position is read afresh each round because an earlier move can shift the others;
                // a layer already in place is not moved.
                if (layers[position].Position != position)
                    _mapControl.MoveLayer(layers[position], layers[position].Position, position, false);
            }
        }

        internal void Unload()
        {
            // The selection is cleared while the tree still exists. Nulling the roots lets the
            // next SetDbSession rebuild them, and the map control is kept.
            SelectedTreeItem = null;
            _treeItems.Clear();
            _objectsNode = null;
            _bgLayersNode = null;
            OnPropertyChanged(TreeItemsProperty);
            _dbSession = null;
        }

        /// <summary>
        /// The layer nodes two levels down: objects root, then class node, then geometry or raster
        /// node.
        /// </summary>
        private IEnumerable<ILayer> GetClassLayers() =>
            _objectsNode == null ? Enumerable.Empty<ILayer>()
                : _objectsNode.Children.SelectMany(c => c.Children).Where(n => n.Layer != null).Select(n => n.Layer);

        /// <summary>
        /// Null when the view content has no list yet or no entry for the class; the callers then
        /// treat the class as shown.
        /// </summary>
        private ClassVisibility GetClassVisibility(int classId) =>
            _databaseViewContent.VisibleClassLayers?.FirstOrDefault(v => v.ClassId == classId);

        private static MapLayerTreeItemNodeType GetNodeType(ILayer layer)
        {
            // Group layers are tested first, so any group layer, background ones included, gets a
            // raster node.
            if (layer is IGroupLayer or IRasterLayer) return MapLayerTreeItemNodeType.RasterNode;
            // Layers that are neither feature nor raster, and feature layers of any other geometry
            // type, become plain background-layer nodes.
            if (layer is not IFeatureLayer featureLayer) return MapLayerTreeItemNodeType.BackgroundLayerNode;
            return featureLayer.GeometryType switch
            {
                GeometryType.Point => MapLayerTreeItemNodeType.PointNode,
                GeometryType.MultiPoint => MapLayerTreeItemNodeType.MultipointNode,
                GeometryType.LineString or GeometryType.MultiLineString => MapLayerTreeItemNodeType.LineNode,
                GeometryType.Polygon or GeometryType.MultiPolygon => MapLayerTreeItemNodeType.PolygonNode,
                _ => MapLayerTreeItemNodeType.BackgroundLayerNode
            };
        }

        private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var node = (MapLayerTreeItemViewModel)sender;
            if (e.PropertyName == MapLayerTreeItemViewModel.IsSelectedProperty)
            {
                // Only a node becoming selected matters: a deselection, such as the previous
                // node's just below, returns here, and so does reselecting the current node.
                if (!node.IsSelected || node == _selectedTreeItem) return;
                if (SelectedTreeItem != null) SelectedTreeItem.IsSelected = false;
                SelectedTreeItem = node;
                // Makes WPF re-query commands whose CanExecute depends on the selected node.
                CommandManager.InvalidateRequerySuggested();
            }
            else if (e.PropertyName == MapLayerTreeItemViewModel.IsCheckedProperty)
            {
                // A folder or class node shows or hides everything under it.
                if (node.Layer == null)
                    node.SetIsCheckedOnAllChildren(node.IsChecked);

                // The class node is the node itself or, for a geometry or raster node, its parent.
                // Ticks on a root or a background node have none; class ticks are stored in the
                // view content, and background ticks go to the IBackgroundLayer object.
                var classNode = node.ClassDef != null ? node : node.Parent?.ClassDef != null ? node.Parent : null;
                if (classNode != null)
                    StoreClassVisibility(classNode);
                else if (node.BackgroundLayer != null)
                    node.BackgroundLayer.Visible = node.IsChecked;

                // Recomputed from the whole objects subtree after each tick, since a cascade may
                // change many nodes.
                AllItemsChecked = AreAllItemsChecked();
                // The map control may not be set yet, in which case only the tree changes.
                _mapControl?.Refresh();
            }
        }

        /// <summary>The class's visibility and that of each of its geometry layers, kept in the view content.</summary>
        private void StoreClassVisibility(MapLayerTreeItemViewModel classNode)
        {
            var visibility = GetClassVisibility(classNode.ClassDef.MetaId);
            // The record, and the list itself, are made on the first tick, so unticking a class
            // that had no stored record is still kept.
            if (visibility == null)
            {
                visibility = new ClassVisibility(classNode.ClassDef.MetaId);
                _databaseViewContent.VisibleClassLayers ??= new List<ClassVisibility>();
                _databaseViewContent.VisibleClassLayers.Add(visibility);
            }
            visibility.ClassVisible = classNode.IsChecked;
            // Each feature child records the visibility of its geometry type; any other child with
            // a layer sets RasterVisible.
            foreach (var child in classNode.Children)
            {
                if (child.Layer is IFeatureLayer featureLayer)
                    visibility.SetGeometryVisibility(featureLayer.GeometryType, child.IsChecked);
                else if (child.Layer != null)
                    visibility.RasterVisible = child.IsChecked;
            }
        }

        /// <summary>
        /// Without an objects root nothing is unticked, so this is true.
        /// </summary>
        private bool AreAllItemsChecked() => _objectsNode == null || AllChecked(_objectsNode);

        /// <summary>
        /// The node itself must be ticked too, so an unticked class with ticked layers still gives
        /// false.
        /// </summary>
        private static bool AllChecked(MapLayerTreeItemViewModel node) => node.IsChecked && node.Children.All(AllChecked);

        protected override void DisposeAndCleanUp()
        {
            // The base clean-up runs first. Then all references are dropped, the map control
            // included, which Unload keeps.
            base.DisposeAndCleanUp();
            _treeItems.Clear();
            _objectsNode = null;
            _bgLayersNode = null;
            _selectedTreeItem = null;
            _dbSession = null;
            _mapControl = null;
        }
    }
}
