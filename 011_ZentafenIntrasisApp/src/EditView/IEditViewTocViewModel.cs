/*
 * Table of contents for the edit view. It holds the edit object tree and its selection, and it
 * takes a map control and a 3D bound app. It adds background, feature, external, historic and
 * other geo-object layers, along with objects and new geo-objects; adding returns the created tree
 * items. It saves objects from geometry-type layers plus sets of new and changed geo-objects and a
 * per-id cache, reporting the outcome as a bool. It also finds nodes, updates geometry, and
 * deletes one or all geo-objects.
 */
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.IntrasisApp.Map;
using Zentafen.Map;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Project.Scene;
using NetTopologySuite.Geometries;
using System.Collections.Generic;
using System.ComponentModel;

namespace Zentafen.IntrasisApp.EditView
{
    public interface IEditViewTocViewModel
    {
        event PropertyChangedEventHandler PropertyChanged;
        IEditObjectTreeViewModel EditObjectTreeViewModel { get; }
        EditObjectTreeItemViewModel SelectedTreeItem { get; }
        bool BackgroundLayerLoaded { get; }

        void SetMapControl(WpfMapControl mapControl);
        void SetBoundApp(Engine3D.BoundApp boundApp);

        HashSet<int> GetChangedClassIds();
        void AddBackgroundLayer(BackgroundLayer bgLayer, ILayer layer, OgcGeometryType? geomType);
        EditObjectTreeItemViewModel AddNewGeoObject(int publicId, IGeoObject geoObject, NetTopologySuite.Geometries.Geometry geometry);
        void AddOtherGeoObjectLayer(ILayer layer, OgcGeometryType geomType);
        void AddOtherGeoObjectLayer(SceneLayer sceneLayer, GeoObjectType geoObjectType);
        List<EditObjectTreeItemViewModel> AddData(IObject obj);
        EditObjectTreeItemViewModel AddFeatureLayer(IFeatureLayer featureLayer);
        void AddToToc(ILayer layer, GeoObjectType geometryType);
        /// <summary>
        /// Same as the two-argument overload but also takes tree items keyed by int in a
        /// SortedList.
        /// </summary>
        void AddToToc(ILayer layer, GeoObjectType geometryType, SortedList<int, EditObjectTreeItemViewModel> slTreeNodeItems);
        void AddHistoricGeoObjectLayers(SortedList<GeoObjectType, ILayer> slHistGeoObjLayers, IGroupLayer grpLayer);
        void AddExternalLayer(ILayer layer);

        void AddHistoricGeoObjectsForObject(IObject obj);
        /// <summary>
        /// Takes target layers keyed by geometry type, new geo-objects, ids of changed geo-objects
        /// and geo-object caches keyed by int.
        /// </summary>
        bool SaveObjects(SortedList<GeoObjectType, ILayer> slGeomTypeLayers, HashSet<IGeoObject> hsNewGeoObjects, HashSet<int> hsChangedGeoObjects, SortedList<int, List<IGeoObjectCache>> slGeoObjectCache);
        EditObjectTreeItemViewModel FindObjectNode(int? objectId, int? publicId = null);
        EditObjectTreeItemViewModel FindGeoObjectNode(int objectId, int geoObjectPublicId);
        void UpdateMissingObjObjectIdOnGeoObjects();
        void UpdateGeoObjectGeometry(int geoObjectPublicId, MapWinGIS.IShape shape);
        void DeleteGeoObject(int geoObjectPublicId);
        void DeleteAllGeoObjects();
    }
}
