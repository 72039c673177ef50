/*
 * Maintains a tree of map layers whose check boxes control whether each layer's features can be
 * selected, rooted at a database node and a background-layers node, with an external-layers node
 * inserted between them on first use. SetDbSession builds the two roots when the tree is empty,
 * and the Add methods then hang class, subclass, external and background layer nodes beneath them,
 * each wired to Node_PropertyChanged. That handler keeps one selected item, pushes a check change
 * down to children and then to the database view's unselected-class list or to the map layers'
 * selectable flag, and refreshes AllItemsChecked. The class and external add methods use the roots
 * PopulateTree creates, so SetDbSession with a non-null session must come first.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.IntrasisApp.Docking;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Translations;
using Zentafen.UIBase.Menus;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;


namespace Zentafen.IntrasisApp.Components.ViewModels
{
    public class SelectableLayerTreeViewModel : AnchorableViewModel
    {
        #region Fields

        /// <summary>
        /// Exactly one of the two view contents is set, depending on which constructor ran; the
        /// null one decides how check state is read and stored for class nodes.
        /// </summary>
        private readonly DatabaseViewContent _databaseViewContent;
        private readonly GisViewContent _gisViewContent;
        /// <summary>
        /// Top-level roots only: database node, optional external-layers node, then
        /// background-layers node; deeper nodes live in each root's Children.
        /// </summary>
        private readonly ObservableCollection<SelectableLayerTreeItemViewModel> _treeItems = new ObservableCollection<SelectableLayerTreeItemViewModel>();
        private IDbSession _dbSession;
        private SelectableLayerTreeItemViewModel _dbNode;
        private SelectableLayerTreeItemViewModel _bgLayersNode;
        private SelectableLayerTreeItemViewModel _selectedTreeItem;
        /// <summary>
        /// Stays null until AddExternalLayer first runs, and is reset by PopulateTree and
        /// DisposeAndCleanUp.
        /// </summary>
        private SelectableLayerTreeItemViewModel _externalLayers;

        #endregion // Fields

        /// <summary>
        /// Database-view variant: class nodes take and store their check state through the view
        /// content's unselected-layer list.
        /// </summary>
        public SelectableLayerTreeViewModel(DatabaseViewContent databaseViewContent)
            :base(Strings.SelectableLayers, null)
        {
            _databaseViewContent = databaseViewContent;
            ShowGeometryNodes = false;
        }

        /// <summary>
        /// GIS-view variant: class nodes start checked and nothing records check changes outside
        /// the tree.
        /// </summary>
        public SelectableLayerTreeViewModel(GisViewContent gisViewContent)
            : base(Strings.SelectableLayers, null)
        {
            _gisViewContent = gisViewContent;
            ShowGeometryNodes = false;
        }

        #region Public Properties

        public static string TreeItemsProperty { get { return "TreeItems"; } }
        public ICollection<SelectableLayerTreeItemViewModel> TreeItems
        {
            get { return _treeItems; }
        }

        #region SelectedTreeItem

        public static string SelectedTreeItemProperty { get { return "SelectedTreeItem"; } }
        /// <summary>
        /// Set only through Node_PropertyChanged, Unload and DisposeAndCleanUp; the setter skips a
        /// notification when the value is unchanged.
        /// </summary>
        public SelectableLayerTreeItemViewModel SelectedTreeItem
        {
            get { return _selectedTreeItem; }
            private set
            {
                if (_selectedTreeItem == value)
                    return;

                _selectedTreeItem = value;
                OnPropertyChanged(SelectedTreeItemProperty);
            }
        }

        #endregion // SelectedTreeItem

        /// <summary>
        /// Turned off by both constructors; AddClassDef reads it to decide on geometry-kind and
        /// raster children in the database view.
        /// </summary>
        public bool ShowGeometryNodes { get; set; }

        #region AllItemsChecked

        public static string AllItemsCheckedProperty { get { return "AllItemsChecked"; } }

        private bool _allItemsChecked;
        /// <summary>
        /// Summary flag recomputed by AreAllItemsChecked after check changes and most additions;
        /// setting it here does not change any node.
        /// </summary>
        public bool AllItemsChecked
        {
            get { return _allItemsChecked; }
            set
            {
                if (_allItemsChecked == value) { return; }
                _allItemsChecked = value;
                OnPropertyChanged(AllItemsCheckedProperty);
            }
        }

        #endregion // AllItemsChecked

        #endregion

        /// <summary>
        /// The tree is only built while empty, so passing a new session to an already populated
        /// tree replaces the session but keeps the old nodes; Unload empties the tree so the next
        /// call rebuilds it.
        /// </summary>
        public void SetDbSession(IDbSession dbSession)
        {
            _dbSession = dbSession;
            if (_treeItems == null || _treeItems.Count == 0)
            {
                PopulateTree();
            }
        }

        /// <summary>
        /// Collects layers from every root in tree order; which layers a node reports is decided by
        /// the item view model's own ListSelectedLayers.
        /// </summary>
        public List<ILayer> ListSelectedLayers()
        {
            List<ILayer> layers = new List<ILayer>();
            foreach (SelectableLayerTreeItemViewModel item in _treeItems)
            {
                layers.AddRange(item.ListSelectedLayers());
            }

            return layers;
        }

        /// <summary>
        /// The class node is looked up or created first, the layer leaf is placed under it, and
        /// only then is a new class node attached to the database root, so a throw for an unknown
        /// layer kind never leaves an empty class node in the tree.
        /// </summary>
        public void AddClassDefLayer(IClassDef classDef, ILayer layer)
        {
            bool created;
            SelectableLayerTreeItemViewModel clsDefNode = GetClassTreeItem(classDef, _dbNode, out created);

            // With a database view, the leaf is checked unless the class MetaId is in
            // UnselectedLayers; a null list gives null != true, i.e. checked, and without a
            // database view every leaf starts checked.
            bool isChecked = _databaseViewContent == null || _databaseViewContent.UnselectedLayers?.Contains(classDef.MetaId) != true;
            IGroupLayer groupLayer = layer as IGroupLayer;
            IFeatureLayer layerFeature = layer as IFeatureLayer;
            // Feature layers are placed by GeoObjectType; kinds other than the four listed fall
            // through the switch and add no leaf, although a newly created class node is still
            // attached below.
            if (layerFeature != null)
            {
                switch (layerFeature.GeoObjectType)
                {
                    case GeoObjectType.Point:
                        SelectableLayerTreeItemViewModel pointNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.PointNode, layerFeature, isChecked, clsDefNode, ContextMenuBuilder);
                        pointNode.PropertyChanged += Node_PropertyChanged;
                        clsDefNode.SortedInsertChildNode(pointNode);
                        break;
                    case GeoObjectType.Multipoint:
                        SelectableLayerTreeItemViewModel multipointNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.MultipointNode, layerFeature, isChecked, clsDefNode, ContextMenuBuilder);
                        multipointNode.PropertyChanged += Node_PropertyChanged;
                        clsDefNode.SortedInsertChildNode(multipointNode);
                        break;
                    case GeoObjectType.Polyline:
                        SelectableLayerTreeItemViewModel lineNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.LineNode, layerFeature, isChecked, clsDefNode, ContextMenuBuilder);
                        lineNode.PropertyChanged += Node_PropertyChanged;
                        clsDefNode.SortedInsertChildNode(lineNode);
                        break;
                    case GeoObjectType.Polygon:
                        SelectableLayerTreeItemViewModel polygonNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.PolygonNode, layerFeature, isChecked, clsDefNode, ContextMenuBuilder);
                        polygonNode.PropertyChanged += Node_PropertyChanged;
                        clsDefNode.SortedInsertChildNode(polygonNode);
                        break;
                }
            }
            else if (layer.Name.StartsWith("RasterGroupLayer_ClassId") ||
                (groupLayer != null && groupLayer.Tag == "RasterGroup"))
            {
                SelectableLayerTreeItemViewModel rasterNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.RasterNode, layer, isChecked, clsDefNode, ContextMenuBuilder);
                rasterNode.PropertyChanged += Node_PropertyChanged;
                clsDefNode.SortedInsertChildNode(rasterNode);
            }
            else
            {
                throw new ApplicationException("Invalid layer: " + layer.Name + ", can't add it to the selectable layer tree!");
            }

            if (created)
                _dbNode.Children.Add(clsDefNode);
            OnPropertyChanged(TreeItemsProperty);

        }

        /// <summary>
        /// Subclass leaves go under the node of the owning class (subClassDef.Class) and always
        /// start checked, unlike class layers, which consult the unselected list.
        /// </summary>
        public void AddSubClassDefLayer(ISubClassDef subClassDef, ILayer layer)
        {
            bool created;
            SelectableLayerTreeItemViewModel clsDefNode = GetClassTreeItem(subClassDef.Class, _dbNode, out created);

            // The cast check throws before the class node is attached, so a failed call never adds
            // a new empty class node.
            if (!(layer is IFeatureLayer layerFeature))
            {
                throw new ApplicationException("Failed to cast ILayer to IFeatureLayer!");
            }
            // Multi-part lines and polygons share the single-part node kinds; other geometry types
            // add no leaf but still attach a newly created class node.
            switch (layerFeature.GeometryType)
            {
                case GeometryType.Point:
                    SelectableLayerTreeItemViewModel pointNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.PointNode, subClassDef, layer, true, clsDefNode, ContextMenuBuilder);
                    pointNode.PropertyChanged += Node_PropertyChanged;
                    clsDefNode.SortedInsertChildNode(pointNode);
                    break;
                case GeometryType.MultiPoint:
                    SelectableLayerTreeItemViewModel multipointNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.MultipointNode, subClassDef, layer, true, clsDefNode, ContextMenuBuilder);
                    multipointNode.PropertyChanged += Node_PropertyChanged;
                    clsDefNode.SortedInsertChildNode(multipointNode);
                    break;
                case GeometryType.LineString:
                case GeometryType.MultiLineString:
                    SelectableLayerTreeItemViewModel lineNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.LineNode, subClassDef, layer, true, clsDefNode, ContextMenuBuilder);
                    lineNode.PropertyChanged += Node_PropertyChanged;
                    clsDefNode.SortedInsertChildNode(lineNode);
                    break;
                case GeometryType.Polygon:
                case GeometryType.MultiPolygon:
                    SelectableLayerTreeItemViewModel polygonNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.PolygonNode, subClassDef, layer, true, clsDefNode, ContextMenuBuilder);
                    polygonNode.PropertyChanged += Node_PropertyChanged;
                    clsDefNode.SortedInsertChildNode(polygonNode);
                    break;
            }

            if (created)
                _dbNode.Children.Add(clsDefNode);
            OnPropertyChanged(TreeItemsProperty);
            AllItemsChecked = AreAllItemsChecked();
        }

        /// <summary>
        /// External layers get no class grouping: every leaf sits directly under the shared
        /// external-layers root and is named after the layer.
        /// </summary>
        public void AddExternalLayer(ILayer layer)
        {
            if (_externalLayers == null)
            {
                _externalLayers = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.ExternalNode, Strings.ExternalLayers, layer, ContextMenuBuilder);
                _externalLayers.PropertyChanged += Node_PropertyChanged;
                // IndexOf places the new root just before the background root, so the background
                // node stays last; this needs the background root to be in the tree, because
                // IndexOf gives -1 otherwise and Insert rejects it.
                _treeItems.Insert(_treeItems.IndexOf(_bgLayersNode), _externalLayers);
            }

            // Raster layers take their own branch and return early, since they have no
            // GeometryType to switch on; any layer that is neither feature nor raster throws.
            if (!(layer is IFeatureLayer layerFeature))
            {
                if (!(layer is IRasterLayer))
                {
                    throw new ApplicationException("Failed to cast ILayer!");
                }

                var rasterLayerNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.RasterNode, layer.Name, layer, true, _externalLayers, ContextMenuBuilder);
                rasterLayerNode.PropertyChanged += Node_PropertyChanged;
                _externalLayers.SortedInsertChildNode(rasterLayerNode);
                
                OnPropertyChanged(TreeItemsProperty);
                AllItemsChecked = AreAllItemsChecked();
                return;
            }

            // Same geometry mapping as for subclass layers: multi-part line and polygon types fold
            // into the line and polygon nodes, and unlisted types add nothing.
            switch (layerFeature.GeometryType)
            {
                case GeometryType.Point:
                    SelectableLayerTreeItemViewModel pointNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.PointNode, layer.Name, layer, true, _externalLayers, ContextMenuBuilder);
                    pointNode.PropertyChanged += Node_PropertyChanged;
                    _externalLayers.SortedInsertChildNode(pointNode);
                    break;
                case GeometryType.MultiPoint:
                    SelectableLayerTreeItemViewModel multipointNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.MultipointNode, layer.Name, layer, true, _externalLayers, ContextMenuBuilder);
                    multipointNode.PropertyChanged += Node_PropertyChanged;
                    _externalLayers.SortedInsertChildNode(multipointNode);
                    break;
                case GeometryType.LineString:
                case GeometryType.MultiLineString:
                    SelectableLayerTreeItemViewModel lineNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.LineNode, layer.Name, layer, true, _externalLayers, ContextMenuBuilder);
                    lineNode.PropertyChanged += Node_PropertyChanged;
                    _externalLayers.SortedInsertChildNode(lineNode);
                    break;
                case GeometryType.Polygon:
                case GeometryType.MultiPolygon:
                    SelectableLayerTreeItemViewModel polygonNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.PolygonNode, layer.Name, layer, true, _externalLayers, ContextMenuBuilder);
                    polygonNode.PropertyChanged += Node_PropertyChanged;
                    _externalLayers.SortedInsertChildNode(polygonNode);
                    break;
            }

            OnPropertyChanged(TreeItemsProperty);
            AllItemsChecked = AreAllItemsChecked();
        }

        /// <summary>
        /// A null parent means the background root; a recursive call passes the new group node as
        /// parent and the member's position as index, so nested groups are mirrored to any depth.
        /// </summary>
        public void AddBackgroundLayer(IBackgroundLayer bgLayer, ILayer layer, int? index, SelectableLayerTreeItemViewModel parent, GeometryType geomType)
        {
            if (parent == null)
            {
                parent = _bgLayersNode;
            }

            // Geometry picks the node kind; GeometryType.None is split by layer kind, for example
            // a raster layer becomes RasterNode and a plain layer becomes BackgroundLayerNode,
            // while any other unlisted geometry throws before anything is added.
            SelectableLayerTreeItemNodeType nodeType;
            if (geomType == GeometryType.Point)
            {
                nodeType = SelectableLayerTreeItemNodeType.PointNode;
            }
            else if (geomType == GeometryType.MultiPoint)
            {
                nodeType = SelectableLayerTreeItemNodeType.MultipointNode;
            }
            else if (geomType == GeometryType.LineString || geomType == GeometryType.MultiLineString)
            {
                nodeType = SelectableLayerTreeItemNodeType.LineNode;
            }
            else if (geomType == GeometryType.Polygon || geomType == GeometryType.MultiPolygon)
            {
                nodeType = SelectableLayerTreeItemNodeType.PolygonNode;
            }
            else if (geomType == GeometryType.MultiPatch)
            {
                nodeType = SelectableLayerTreeItemNodeType.MultiPatchNode;
            }
            else if (geomType == GeometryType.None)
            {
                if (layer is IRasterLayer)
                {
                    nodeType = SelectableLayerTreeItemNodeType.RasterNode;
                }
                else if (layer is IGroupLayer)
                {
                    nodeType = SelectableLayerTreeItemNodeType.GroupLayerNode;
                }
                else
                {
                    nodeType = SelectableLayerTreeItemNodeType.BackgroundLayerNode;
                }
            }
            else
            {
                throw new ApplicationException("Unsupported GeometryType: " + geomType.ToString());
            }

            // Feature layers in the background are made unselectable as soon as they are added,
            // whatever state their node shows.
            if (layer is IFeatureLayer featureLayer)
            {
                featureLayer.Selectable = false;
            }

            var node = new SelectableLayerTreeItemViewModel(nodeType, layer, bgLayer, parent, ContextMenuBuilder);
            node.PropertyChanged += Node_PropertyChanged;
            // Appends when no index is given; recursive calls supply the member's position so
            // children follow the group's layer order.
            if (index.HasValue)
            {
                parent.Children.Insert(index.Value, node);
            }
            else
            {
                parent.Children.Add(node);
            }

            // Each group member's geometry comes from its own feature layer or is None otherwise.
            // Example: a group of a raster and a polygon feature layer yields a RasterNode at 0
            // and a PolygonNode at 1, the polygon made unselectable.
            if (layer is IGroupLayer groupLayer)
            {
                for (int i = 0; i < groupLayer.Count; i++)
                {
                    if (groupLayer.Layer[i] is IFeatureLayer gFtLayer)
                    {
                        geomType = gFtLayer.GeometryType;
                    }
                    else
                    {
                        geomType = GeometryType.None;
                    }
                    AddBackgroundLayer(bgLayer, groupLayer.Layer[i], i, node, geomType);
                }
            }

            // Runs again for every recursive call, so a group raises one tree notification per
            // member plus one for itself.
            OnPropertyChanged(TreeItemsProperty);
            AllItemsChecked = AreAllItemsChecked();
        }

        /// <summary>
        /// A removed layer is passed as a parameter. The tree will remove the corresponding node.
        /// </summary>
        public void LayerRemoved(ILayer layer)
        {
            // The search does not look inside nodes that carry a layer, so it only finds layers
            // whose ancestors have none; see FindLayerNode.
            var node = FindLayerNode(_treeItems, layer);
            if (node == null)
                return;
            node.Parent.Children.Remove(node);

            // Prunes just one level: a class node whose last leaf is gone is removed from the
            // database root, while a top-level node, whose Parent is null, is never removed this
            // way.
            if (node.Parent.Children.Count == 0 && node.Parent.Parent != null)
            {
                node.Parent.Parent.Children.Remove(node.Parent);
            }
        }

        /// <summary>
        /// Clears selection through the property so bindings are told, then empties the roots; the
        /// root fields keep their old nodes until PopulateTree resets them on the next
        /// SetDbSession.
        /// </summary>
        internal void Unload()
        {
            SelectedTreeItem = null;

            _treeItems.Clear();
            OnPropertyChanged(TreeItemsProperty);

            _dbSession = null;
        }

        /// <summary>
        /// All root fields are reset first, so a null session leaves an empty tree with no roots,
        /// and the Add methods cannot be used until a session arrives.
        /// </summary>
        private void PopulateTree()
        {
            _treeItems.Clear();
            _dbNode = null;
            _bgLayersNode = null;
            _externalLayers = null;

            if (_dbSession == null)
                return;

            // The database root is labelled from the session's IDF database and starts expanded;
            // it has no parent, so it sits at the top level.
            _dbNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.DatabaseNode, _dbSession.IdfFile.Database, null, ContextMenuBuilder);
            _dbNode.PropertyChanged += Node_PropertyChanged;
            _dbNode.IsExpanded = true;
            _treeItems.Add(_dbNode);

            _bgLayersNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.BackgroundLayersNode, false, ContextMenuBuilder);
            _bgLayersNode.PropertyChanged += Node_PropertyChanged;
            _treeItems.Add(_bgLayersNode);

            OnPropertyChanged(TreeItemsProperty);
            // A fresh tree holds only the two roots, so the summary flag is set true directly
            // instead of computed.
            AllItemsChecked = true;
        }

        /// <summary>
        /// Always searches the database root's children by MetaId, whatever parent is passed;
        /// parent is only given to a newly created node.
        /// </summary>
        private SelectableLayerTreeItemViewModel GetClassTreeItem(IClassDef classDef, SelectableLayerTreeItemViewModel parent, out bool created)
        {
            created = false;

            SelectableLayerTreeItemViewModel clsDefNode = null;
            foreach (SelectableLayerTreeItemViewModel node in _dbNode.Children)
            {
                if (node.ClassDef != null && node.ClassDef.MetaId == classDef.MetaId)
                {
                    clsDefNode = node;
                    break;
                }
            }

            // A new node is not attached here; created tells the caller to add it to the database
            // root after its first leaf is inserted.
            if (clsDefNode == null)
            {
                // Same check rule as in AddClassDefLayer: checked unless the database view lists
                // this MetaId as unselected.
                bool isChecked = _databaseViewContent == null || _databaseViewContent.UnselectedLayers?.Contains(classDef.MetaId) != true;
                clsDefNode = new SelectableLayerTreeItemViewModel(classDef, isChecked, parent, ContextMenuBuilder);
                clsDefNode.PropertyChanged += Node_PropertyChanged;
                created = true;
            }

            return clsDefNode;
        }

        /// <summary>
        /// Depth-first search that compares any node carrying a layer and never looks at that
        /// node's children; only layerless nodes such as roots and class nodes are descended into.
        /// The first match wins.
        /// </summary>
        private static SelectableLayerTreeItemViewModel FindLayerNode(IEnumerable<SelectableLayerTreeItemViewModel> nodes, ILayer layer)
        {
            foreach (SelectableLayerTreeItemViewModel node in nodes)
            {
                if (node.Layer != null)
                {
                    if (MapUtils.IsLayersEqual(layer, node.Layer))
                    {
                        return node;
                    }
                    else
                    {
                        continue;
                    }
                }
                // No Layer in this node, check children instead
                SelectableLayerTreeItemViewModel layerNode = FindLayerNode(node.Children, layer);
                if (layerNode != null)
                    return layerNode;
            }

            return null;
        }

        /// <summary>
        /// Builds a class node with one child per geometry kind found among the class's geo object
        /// definitions, attaching the class node to the database root right away.
        /// </summary>
        private void AddClassDef(IClassDef classDef)
        {
            if (classDef.ObjectDef.GeoObjectDefs.Count == 0)
                return;

            SelectableLayerTreeItemViewModel clsDefNode = null;
            // The SortedList is used as a set of distinct geometry kinds; duplicates are skipped
            // by the ContainsKey checks.
            SortedList<GeoObjectType, GeoObjectType> geoObjTypes = new SortedList<GeoObjectType, GeoObjectType>();

            if (_databaseViewContent != null)
            {
                bool isChecked = _databaseViewContent.UnselectedLayers?.Contains(classDef.MetaId) != true;

                clsDefNode = new SelectableLayerTreeItemViewModel(classDef, isChecked, _dbNode, ContextMenuBuilder);
                clsDefNode.PropertyChanged += Node_PropertyChanged;
                _dbNode.Children.Add(clsDefNode);

                // In the database view, geometry kinds are gathered only when ShowGeometryNodes is
                // on; otherwise the class node gets no geometry children.
                if (ShowGeometryNodes)
                {
                    foreach (IGeoObjectDef geoObjDef in classDef.ObjectDef.GeoObjectDefs.Where(geoObjDef => geoObjDef.GeoObjects.Count > 0))
                    {
                        if (!geoObjTypes.ContainsKey(geoObjDef.GeoObjectType))
                            geoObjTypes.Add(geoObjDef.GeoObjectType, geoObjDef.GeoObjectType);
                    }
                }
            }
            else if (_gisViewContent != null)
            {
                clsDefNode = new SelectableLayerTreeItemViewModel(classDef, true, _dbNode, ContextMenuBuilder);
                clsDefNode.PropertyChanged += Node_PropertyChanged;
                _dbNode.Children.Add(clsDefNode);

                // In the GIS view, geometry kinds are always gathered and the class node always
                // starts checked.
                foreach (IGeoObjectDef geoObjDef in classDef.ObjectDef.GeoObjectDefs.Where(geoObjDef => geoObjDef.GeoObjects.Count > 0))
                {
                    if (!geoObjTypes.ContainsKey(geoObjDef.GeoObjectType))
                        geoObjTypes.Add(geoObjDef.GeoObjectType, geoObjDef.GeoObjectType);
                }
            }

            // Reached when neither view content is set, in which case no class node was made.
            if (clsDefNode == null)
                throw new ApplicationException("clsDefNode is null!");

            // Children are added in a fixed order, point, multipoint, line, polygon, square,
            // whatever order the definitions came in, and only for kinds with at least one geo
            // object.
            if (geoObjTypes.ContainsKey(GeoObjectType.Point))
            {
                SelectableLayerTreeItemViewModel pointNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.PointNode, true, ContextMenuBuilder);
                pointNode.PropertyChanged += Node_PropertyChanged;
                clsDefNode.Children.Add(pointNode);
            }
            if (geoObjTypes.ContainsKey(GeoObjectType.Multipoint))
            {
                SelectableLayerTreeItemViewModel multipointNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.MultipointNode, true, ContextMenuBuilder);
                multipointNode.PropertyChanged += Node_PropertyChanged;
                clsDefNode.Children.Add(multipointNode);
            }
            if (geoObjTypes.ContainsKey(GeoObjectType.Polyline))
            {
                SelectableLayerTreeItemViewModel lineNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.LineNode, true, ContextMenuBuilder);
                lineNode.PropertyChanged += Node_PropertyChanged;
                clsDefNode.Children.Add(lineNode);
            }
            if (geoObjTypes.ContainsKey(GeoObjectType.Polygon))
            {
                SelectableLayerTreeItemViewModel polygonNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.PolygonNode, true, ContextMenuBuilder);
                polygonNode.PropertyChanged += Node_PropertyChanged;
                clsDefNode.Children.Add(polygonNode);
            }
            if (geoObjTypes.ContainsKey(GeoObjectType.Square))
            {
                SelectableLayerTreeItemViewModel squareNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.SquareNode, true, ContextMenuBuilder);
                squareNode.PropertyChanged += Node_PropertyChanged;
                clsDefNode.Children.Add(squareNode);
            }

            // The raster child depends only on ShowGeometryNodes, not on any data in the class, so
            // in the GIS view it appears only when that flag is on.
            if (ShowGeometryNodes)
            {
                SelectableLayerTreeItemViewModel rasterNode = new SelectableLayerTreeItemViewModel(SelectableLayerTreeItemNodeType.RasterNode, true, ContextMenuBuilder);
                rasterNode.PropertyChanged += Node_PropertyChanged;
                clsDefNode.Children.Add(rasterNode);
            }
        }

        /// <summary>
        /// Every node built in this class is subscribed here, so this is the one place where
        /// selection and check changes leave the tree.
        /// </summary>
        private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == SelectableLayerTreeItemViewModel.IsSelectedProperty)
            {
                SelectableLayerTreeItemViewModel model = (SelectableLayerTreeItemViewModel)sender;

                // Deselect events are ignored, including the one raised when the previous item is
                // cleared just below, so the handler never recurses back into this branch.
                if (!model.IsSelected || (model == _selectedTreeItem))
                    return;

                if (SelectedTreeItem != null)
                    SelectedTreeItem.IsSelected = false;

                SelectedTreeItem = model;

                // Asks WPF to re-evaluate command CanExecute states, as commands may depend on the
                // new selection.
                CommandManager.InvalidateRequerySuggested();
            }
            else if (e.PropertyName == SelectableLayerTreeItemViewModel.IsCheckedProperty)
            {
                SelectableLayerTreeItemViewModel model = sender as SelectableLayerTreeItemViewModel;
                if (model != null)
                {
                    // Update the checked value of all children
                    model.SetIsCheckedOnAllChildren(model.IsChecked);

                    // Class nodes only update the database view's unselected list and never touch
                    // map layer flags; without a database view their check change is kept in the
                    // tree alone.
                    if (model.ClassDef != null)
                    {
                        if (_databaseViewContent != null)
                        {
                            if (model.IsChecked)
                                _databaseViewContent.RemoveUnselectedLayer(model.ClassDef.MetaId);
                            else
                                _databaseViewContent.AddUnselectedLayer(model.ClassDef.MetaId);
                        }
                    }
                    else if (model.Layer is IGroupLayer && model.Layer.Name.StartsWith("RasterGroupLayer_ClassId"))
                        MapUtils.SetLayersSelectable(model.Layer, model.IsChecked);
                    else if (model.Layer != null)
                        MapUtils.SetLayersSelectable(model.Layer, model.IsChecked);

                }

                // Runs for any check event, even when the sender is not a tree item.
                AllItemsChecked = AreAllItemsChecked();
            }
        }



        /// <summary>
        /// Background content is left out: the background root and any top-level node tied to a
        /// background layer. With no other roots, All over an empty sequence returns true.
        /// </summary>
        private bool AreAllItemsChecked()
        {
            return _treeItems.Where(n => n.NodeType != SelectableLayerTreeItemNodeType.BackgroundLayersNode && n.BackgroundLayer == null).All(GetAreAllItemsChecked);
        }

        /// <summary>
        /// A node fails only if it is unchecked and checkable; unchecked but non-checkable nodes
        /// are skipped while their children are still tested. Example: a checked database root with
        /// one unchecked class node gives false.
        /// </summary>
        private static bool GetAreAllItemsChecked(SelectableLayerTreeItemViewModel node)
        {
            if (!node.IsChecked && node.IsCheckable)
                return false;

            return node.Children.All(GetAreAllItemsChecked);
        }

        private static List<MenuItem> ContextMenuBuilder(SelectableLayerTreeItemViewModel treeItem)
        {
            if (treeItem == null)
                return null;

            List<MenuItem> menu = new List<MenuItem>();

            var type = treeItem.NodeType;

            //If there is no commands, do not return empty cm item
            if (menu.Count == 0)
                return null;
            return menu;
        }

        /// <summary>
        /// The base class is cleaned up first, then each root is disposed before the list is
        /// cleared so their own cleanup runs, and every cached node and the session are dropped.
        /// </summary>
        protected override void DisposeAndCleanUp()
        {
            // Base first
            base.DisposeAndCleanUp();

            // Then our contents

            foreach (var item in _treeItems)
            {
                item.Dispose();
            }

            _treeItems.Clear();

            _dbNode = null;
            _selectedTreeItem = null;
            _externalLayers = null;
            _bgLayersNode = null;
            _dbSession = null;
        }
    }
}
