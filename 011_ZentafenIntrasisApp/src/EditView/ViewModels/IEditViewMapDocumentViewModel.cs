/*
 * Document-level view model of the edit view, linking its map view model, its TOC view model and a
 * scene view model set later. It adds objects, geo-objects and layers to the map and TOC, updates
 * or deletes geo-objects by public id, and reports changes through GeoObjectChanged, NewGeoObject
 * and NeedSaving. It gives the target items, target layers by geometry type and filter geo-object
 * ids.
 */
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.Map;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using System.Collections.Generic;

namespace Zentafen.IntrasisApp.EditView.ViewModels
{
    public interface IEditViewMapDocumentViewModel
    {
        EditObjectTreeItemViewModel SelectedObjectTreeItem { get; }
        EditViewMapViewModel EditViewMapViewModel { get; }
        IEditViewTocViewModel EditViewTocViewModel { get; }
        void AddToToc(ILayer layer, GeoObjectType geometryType, SortedList<int, EditObjectTreeItemViewModel> slTreeNodeItems);

        void SetMapControl(WpfMapControl mapControl);
        void DeleteGeoObject(int geoObjectPublicId);
        void UpdateGeoObjectGeometry(int geoObjectPublicId, MapWinGIS.IShape shape);
        void UpdateGeoObject(int geoObjectPublicId, IObject newObject, int symbolId);
        void UpdateMissingObjObjectIdOnGeoObjects(int geoObjectPublicId, IObject newObject);
        void DeleteAllGeoObjects();
        void AddToMap(IObject obj, IGeoObject geoObject);
        /// <summary>
        /// Returns a bool result; startNewSession chooses whether a fresh session follows.
        /// </summary>
        bool SaveObjects(bool startNewSession);
        void AddNewGeoObject(int publicId, IGeoObject geoObject, NetTopologySuite.Geometries.Geometry geometry);
        void AddObjectNode(IObject obj);

        void AddHistoricGeoObjectsForObject(IObject obj);

        /// <summary>
        /// Both ids are optional here, so either may be given alone.
        /// </summary>
        EditObjectTreeItemViewModel FindObjectNode(int? objectId = null, int? publicId = null);
        List<EditObjectTreeItemViewModel> GetTargetItems();
        SortedList<GeoObjectType, ILayer> GetTargetLayers();
        void GeoObjectChanged(int geoObjectId);
        void NewGeoObject(IGeoObject geoObject);

        List<int> GetFilterGeoObjectIds();
        void SetEditViewSceneViewModel(EditViewSceneViewModel editViewSceneViewModel);
        void NeedSaving();
    }
}
