/*
 * Keeps two trees in step for an edit session: an object tree, to which most object calls are
 * forwarded unchanged, and four fixed layer root nodes whose check boxes control visibility.
 * Feature layers registered through AddToToc are remembered. UpdateFeatures scans their shapefiles
 * row by row and rewrites the id, class or symbol columns of every feature of one geo object.
 * Saving goes through the object tree, and the class ids it reports build up across saves.
 * SetMapControl must be called before check changes can redraw the map.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using NetTopologySuite.Geometries;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.Map;
using Zentafen.Map;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Project.Scene;
using Zentafen.Translations;
using MenuItem = Zentafen.UIBase.Menus.MenuItem;

namespace Zentafen.IntrasisApp.EditView.ViewModels
{
    /// <summary>
    /// Table of contents of the edit view: the edit object tree (objects, geo objects, coordinates)
    /// and the layer tree (database, historic, other geo object, external and background layers).
    /// Object work goes to the object tree; feature attributes go to the map's geometry layers.
    /// </summary>
    public class EditViewTocViewModel : AnchorableViewModel, IEditViewTocViewModel
    {
        /// <summary>
        /// Created here and not shared. Nearly every object method below only forwards to it.
        /// </summary>
        private readonly EditObjectTreeViewModel _editObjectTreeViewModel;
        /// <summary>
        /// Grows with each SaveObjects call and is never cleared here, so it covers every save
        /// since construction. GetChangedClassIds hands out a copy.
        /// </summary>
        private readonly HashSet<int> _hsChangedClassIds = new HashSet<int>();
        /// <summary>
        /// Holds only the feature layers given to AddToToc, each once. UpdateFeatures scans just
        /// these layers.
        /// </summary>
        private readonly List<IFeatureLayer> _geometryLayers = new List<IFeatureLayer>();
        private readonly EditTocTreeItemViewModel _dbLayersNode, _historicNode, _otherGeoObjectsNode, _bgLayersNode;
        /// <summary>
        /// Null until SetMapControl is called. Until then, check changes skip the redraw.
        /// </summary>
        private WpfMapControl _mapControl;

        public EditViewTocViewModel(SessionBase dbSession, EditViewMapDocumentViewModel editViewMapDocumentViewModel, ICommand closeCommand, ICommand showPropertiesCommand)
            : base(Strings.Objects, closeCommand)
        {
            EditViewMapDocumentViewModel = editViewMapDocumentViewModel;
            _editObjectTreeViewModel = new EditObjectTreeViewModel(dbSession, this, showPropertiesCommand);
            // Re-raises the object tree's selection change under this class's property name, so
            // bindings to SelectedTreeItem refresh.
            _editObjectTreeViewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == ViewModels.EditObjectTreeViewModel.SelectedTreeItemProperty)
                    OnPropertyChanged(SelectedTreeItemProperty);
            };
            // The order of creation is the order of the roots in TreeItems. External layers also
            // go under the database node.
            _dbLayersNode = AddRoot(EditTocTreeItemNodeType.DatabaseLayersNode);
            _historicNode = AddRoot(EditTocTreeItemNodeType.HistoricGeoObjectsNode);
            _otherGeoObjectsNode = AddRoot(EditTocTreeItemNodeType.ExistingGeoObjectsNode);
            _bgLayersNode = AddRoot(EditTocTreeItemNodeType.BackgroundLayersNode);
        }

        public static string SelectedTreeItemProperty => "SelectedTreeItem";

        public ObservableCollection<EditTocTreeItemViewModel> TreeItems { get; } = new ObservableCollection<EditTocTreeItemViewModel>();

        public EditViewMapDocumentViewModel EditViewMapDocumentViewModel { get; }

        public EditViewMapViewModel EditViewMapViewModel => EditViewMapDocumentViewModel.EditViewMapViewModel;

        public IEditObjectTreeViewModel EditObjectTreeViewModel => _editObjectTreeViewModel;

        public EditObjectTreeItemViewModel SelectedTreeItem => _editObjectTreeViewModel.SelectedTreeItem;

        /// <summary>
        /// True once any background layer node has been added. Nothing here removes nodes.
        /// </summary>
        public bool BackgroundLayerLoaded => _bgLayersNode.Children.Count > 0;

        public void SetMapControl(WpfMapControl mapControl) => _mapControl = mapControl;

        public void SetBoundApp(Engine3D.BoundApp boundApp)
        {
        }

        /// <summary>The classes whose objects were saved since the view opened.</summary>
        public HashSet<int> GetChangedClassIds() => new HashSet<int>(_hsChangedClassIds);

        /// <summary>
        /// A null geomType lets NodeType choose raster, group or plain background from the layer's
        /// own type.
        /// </summary>
        public void AddBackgroundLayer(BackgroundLayer bgLayer, ILayer layer, OgcGeometryType? geomType) =>
            AddLayerNode(_bgLayersNode, layer, NodeType(layer, geomType), bgLayer.Visible);

        public EditObjectTreeItemViewModel AddNewGeoObject(int publicId, IGeoObject geoObject, NetTopologySuite.Geometries.Geometry geometry) =>
            _editObjectTreeViewModel.AddNewGeoObject(publicId, geoObject, geometry, null);

        public void AddOtherGeoObjectLayer(ILayer layer, OgcGeometryType geomType) =>
            AddLayerNode(_otherGeoObjectsNode, layer, NodeType(layer, geomType), true);

        /// <summary>
        /// A scene layer is not an ILayer, so its node is built from the scene layer and its name.
        /// It always starts checked.
        /// </summary>
        public void AddOtherGeoObjectLayer(SceneLayer sceneLayer, GeoObjectType geoObjectType)
        {
            var item = new EditTocTreeItemViewModel(NodeType(geoObjectType), sceneLayer, sceneLayer.Name, true, _otherGeoObjectsNode, ContextMenuBuilder);
            item.PropertyChanged += Node_PropertyChanged;
            _otherGeoObjectsNode.Children.Add(item);
        }

        public List<EditObjectTreeItemViewModel> AddData(IObject obj) => _editObjectTreeViewModel.AddData(obj);

        public EditObjectTreeItemViewModel AddFeatureLayer(IFeatureLayer featureLayer) => _editObjectTreeViewModel.AddFeatureLayer(featureLayer);

        public void AddToToc(ILayer layer, GeoObjectType geometryType) => AddToToc(layer, geometryType, null);

        /// <summary>A geometry layer of the edited objects, under the database layers node.</summary>
        public void AddToToc(ILayer layer, GeoObjectType geometryType, SortedList<int, EditObjectTreeItemViewModel> slTreeNodeItems)
        {
            // Contains stops a layer from being listed twice for UpdateFeatures. A second call
            // still adds a second node. A layer that is not an IFeatureLayer gets a node but is
            // never scanned.
            if (layer is IFeatureLayer featureLayer && !_geometryLayers.Contains(featureLayer))
                _geometryLayers.Add(featureLayer);
            AddLayerNode(_dbLayersNode, layer, NodeType(geometryType), true);
            _dbLayersNode.IsExpanded = true;
        }

        public void AddHistoricGeoObjectLayers(SortedList<GeoObjectType, ILayer> slHistGeoObjLayers, IGroupLayer grpLayer)
        {
            // Every historic layer starts with the group layer's visibility. Without a group
            // layer, they start unchecked.
            foreach (var item in slHistGeoObjLayers)
                AddLayerNode(_historicNode, item.Value, NodeType(item.Key), grpLayer?.Visible ?? false);
        }

        public void AddExternalLayer(ILayer layer) => AddLayerNode(_dbLayersNode, layer, NodeType(layer, null), true);

        public void AddHistoricGeoObjectsForObject(IObject obj) => EditViewMapDocumentViewModel.AddHistoricGeoObjectsForObject(obj);

        public bool SaveObjects(SortedList<GeoObjectType, ILayer> slGeomTypeLayers, HashSet<IGeoObject> hsNewGeoObjects, HashSet<int> hsChangedGeoObjects, SortedList<int, List<IGeoObjectCache>> slGeoObjectCache)
        {
            // The reported class ids are merged whatever ok is.
            bool ok = _editObjectTreeViewModel.SaveObjects(slGeomTypeLayers, hsNewGeoObjects, hsChangedGeoObjects, slGeoObjectCache, out HashSet<int> hsChangedClassIds);
            _hsChangedClassIds.UnionWith(hsChangedClassIds);
            return ok;
        }

        public EditObjectTreeItemViewModel FindObjectNode(int? objectId, int? publicId = null) => _editObjectTreeViewModel.FindObjectNode(objectId, publicId);

        public EditObjectTreeItemViewModel FindGeoObjectNode(int objectId, int geoObjectPublicId) => _editObjectTreeViewModel.FindGeoObjectNode(objectId, geoObjectPublicId);

        /// <summary>
        /// The parameterless form is forwarded to the object tree. The overload below edits the map
        /// features directly.
        /// </summary>
        public void UpdateMissingObjObjectIdOnGeoObjects() => _editObjectTreeViewModel.UpdateMissingObjObjectIdOnGeoObjects();

        /// <summary>
        /// Gives the features of a geo object that were drawn before its object was stored (object
        /// id 0 or empty) the stored object's ids.
        /// </summary>
        public void UpdateMissingObjObjectIdOnGeoObjects(int geoObjectPublicId, IObject obj) =>
            UpdateFeatures(geoObjectPublicId, (sf, shape) =>
            {
                // Only an empty cell is filled: null, empty text or 0. A feature that already has
                // an object id keeps it. Convert.ToInt32 throws if the cell holds text that is not
                // a number.
                object current = sf.CellValue[EditViewMapViewModel.IdxObjObjectId, shape];
                if (current == null || current.ToString() == string.Empty || Convert.ToInt32(current) == 0)
                {
                    sf.EditCellValue(EditViewMapViewModel.IdxObjObjectId, shape, obj.ObjectId);
                    sf.EditCellValue(EditViewMapViewModel.IdxObjPublicId, shape, obj.PublicId);
                }
            });

        /// <summary>A geo object moved to another object: its features get that object's ids, class and symbol.</summary>
        public void UpdateGeoObject(int geoObjectPublicId, IObject obj, int symbolId) =>
            UpdateFeatures(geoObjectPublicId, (sf, shape) =>
            {
                // Unlike the method above, all four columns are overwritten without any check.
                sf.EditCellValue(EditViewMapViewModel.IdxObjObjectId, shape, obj.ObjectId);
                sf.EditCellValue(EditViewMapViewModel.IdxObjPublicId, shape, obj.PublicId);
                sf.EditCellValue(EditViewMapViewModel.IdxClassId, shape, obj.ClassId);
                sf.EditCellValue(EditViewMapViewModel.IdxSymbolId, shape, symbolId);
            });

        public void GeoObjectRemovedFromObject(IGeoObject geoObject, IObject obj) => _editObjectTreeViewModel.GeoObjectRemovedFromObject(geoObject, obj);

        public void UpdateGeoObjectGeometry(int geoObjectPublicId, MapWinGIS.IShape shape) => _editObjectTreeViewModel.UpdateGeoObjectGeometry(geoObjectPublicId, shape);

        public void DeleteGeoObject(int geoObjectPublicId) => _editObjectTreeViewModel.DeleteGeoObject(geoObjectPublicId);

        public void DeleteAllGeoObjects() => _editObjectTreeViewModel.DeleteAllGeoObjects();

        private void UpdateFeatures(int geoObjectPublicId, Action<MapWinGIS.IShapefile, int> update)
        {
            // When IdxGeoObjectId is -1 there is no column to read, so the method returns before
            // any layer is scanned.
            if (EditViewMapViewModel.IdxGeoObjectId == -1)
                return;
            foreach (IFeatureLayer layer in _geometryLayers)
            {
                MapWinGIS.IShapefile sf = layer.Shapefile;
                // Every shape of every registered layer is read, so the cost grows with the total
                // feature count. Several features, even in different layers, can match one geo
                // object, and each of them is updated.
                for (int shape = 0; shape < sf.NumShapes; shape++)
                {
                    object id = sf.CellValue[EditViewMapViewModel.IdxGeoObjectId, shape];
                    // Empty cells are skipped before conversion. A public id of 42 matches a cell
                    // holding 42 or "42".
                    if (id != null && id.ToString() != string.Empty && Convert.ToInt32(id) == geoObjectPublicId)
                        update(sf, shape);
                }
            }
        }

        /// <summary>
        /// Roots have no parent and start checked. Wiring Node_PropertyChanged is what makes their
        /// check boxes cascade and redraw.
        /// </summary>
        private EditTocTreeItemViewModel AddRoot(EditTocTreeItemNodeType nodeType)
        {
            var node = new EditTocTreeItemViewModel(nodeType, true, null, ContextMenuBuilder);
            node.PropertyChanged += Node_PropertyChanged;
            TreeItems.Add(node);
            return node;
        }

        /// <summary>
        /// Every layer node gets the same handler, so toggling any node cascades to its own
        /// children.
        /// </summary>
        private void AddLayerNode(EditTocTreeItemViewModel parent, ILayer layer, EditTocTreeItemNodeType nodeType, bool visible)
        {
            var item = new EditTocTreeItemViewModel(nodeType, layer, layer.Name, visible, parent, ContextMenuBuilder);
            item.PropertyChanged += Node_PropertyChanged;
            parent.Children.Add(item);
        }

        /// <summary>
        /// Any GeoObjectType not listed here becomes a mesh node.
        /// </summary>
        private static EditTocTreeItemNodeType NodeType(GeoObjectType geoObjectType) => geoObjectType switch
        {
            GeoObjectType.Point => EditTocTreeItemNodeType.PointNode,
            GeoObjectType.Multipoint => EditTocTreeItemNodeType.MultipointNode,
            GeoObjectType.Polyline => EditTocTreeItemNodeType.LineNode,
            GeoObjectType.Polygon => EditTocTreeItemNodeType.PolygonNode,
            GeoObjectType.Square => EditTocTreeItemNodeType.SquareNode,
            GeoObjectType.Raster => EditTocTreeItemNodeType.RasterNode,
            _ => EditTocTreeItemNodeType.MeshNode
        };

        /// <summary>
        /// MultiLineString maps to LineNode, and a null type on a raster layer maps to RasterNode.
        /// Null on a layer that is neither raster nor group maps to BackgroundLayerNode. Any other
        /// geometry type, such as a GeometryCollection, maps to MultiPatchNode.
        /// </summary>
        private static EditTocTreeItemNodeType NodeType(ILayer layer, OgcGeometryType? geomType) => geomType switch
        {
            null when layer is IRasterLayer => EditTocTreeItemNodeType.RasterNode,
            null when layer is IGroupLayer => EditTocTreeItemNodeType.GroupLayerNode,
            null => EditTocTreeItemNodeType.BackgroundLayerNode,
            OgcGeometryType.Point => EditTocTreeItemNodeType.PointNode,
            OgcGeometryType.MultiPoint => EditTocTreeItemNodeType.MultipointNode,
            OgcGeometryType.LineString or OgcGeometryType.MultiLineString => EditTocTreeItemNodeType.LineNode,
            OgcGeometryType.Polygon or OgcGeometryType.MultiPolygon => EditTocTreeItemNodeType.PolygonNode,
            _ => EditTocTreeItemNodeType.MultiPatchNode
        };

        // A checked layer node shows or hides its children with it; the map is redrawn.
        private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other property are ignored.
            if (e.PropertyName != EditTocTreeItemViewModel.IsCheckedProperty)
                return;
            var node = (EditTocTreeItemViewModel)sender;
            // Children follow the parent's new state, so unchecking the database root unchecks all
            // its layer nodes.
            node.SetIsCheckedOnAllChildren(node.IsChecked);
            // Uses ?. so that check changes made before SetMapControl do not fail.
            _mapControl?.Refresh();
        }

        /// <summary>
        /// Every node receives this builder, and it returns null for any node.
        /// </summary>
        private List<MenuItem> ContextMenuBuilder(EditTocTreeItemViewModel treeItem, bool isBackgroundLayer) => null;
    }
}
