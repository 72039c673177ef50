/*
 * Maps geo-object types to edit-layer names and back, saves edited symbol and attribute values
 * onto a map feature, finds the map feature that belongs to a geo object, and reads the project's
 * coordinate and height systems. SaveGeoObjectProperties and GetFeatureWithGeoObject both locate a
 * feature by filtering an edit layer on ObjObjectId and GeoObjectId, with layer names resolved
 * through GeoObjectTypeToEditLayerName. When the feature's stored type belongs in a different edit
 * layer than the one searched, SaveGeoObjectProperties copies it into a new feature there and
 * deletes the source. Otherwise it updates the feature in place. The chosen method is reported
 * through the ref argument while the save runs.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using MapWinGIS;
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;

namespace Zentafen.IntrasisApp.EditView
{
    public static class EditUtils
    {
        /// <summary>
        /// Raster throws only when allowRaster is false, and any type without a case below, NotSet
        /// included, always throws.
        /// </summary>
        public static string GeoObjectTypeToEditLayerName(GeoObjectType geoObjectType, bool allowRaster = true)
        {
            if (geoObjectType == GeoObjectType.Raster && !allowRaster)
            {
                throw new ApplicationException("Unsupported GeoObjectType: Raster");
            }

            switch (geoObjectType)
            {
                case GeoObjectType.Point:
                    return EditViewMapViewModel.TargetLayerNamePoint;
                case GeoObjectType.Multipoint:
                    return EditViewMapViewModel.TargetLayerNameMultipoint;
                case GeoObjectType.Polyline:
                    return EditViewMapViewModel.TargetLayerNamePolyline;
                case GeoObjectType.Polygon:
                    return EditViewMapViewModel.TargetLayerNamePolygon;
                case GeoObjectType.Square:
                    return EditViewMapViewModel.TargetLayerNameSquare;
                case GeoObjectType.Raster:
                    return EditViewMapViewModel.TargetLayerNameRaster;
                default:
                    throw new ApplicationException("GeoObjectTypeToEditLayerName() Not supported GeoObjectType: " + geoObjectType.ToString());
            }
        }

        /// <summary>
        /// A name that matches none of the layers below yields GeoObjectType.NotSet rather than an
        /// exception.
        /// </summary>
        public static GeoObjectType TargetLayerToGeoObjectType(string targetLayerName)
        {
            if (targetLayerName == EditViewMapViewModel.TargetLayerNamePoint)
                return GeoObjectType.Point;
            if (targetLayerName == EditViewMapViewModel.TargetLayerNameMultipoint)
                return GeoObjectType.Multipoint;
            if (targetLayerName == EditViewMapViewModel.TargetLayerNamePolyline)
                return GeoObjectType.Polyline;
            if (targetLayerName == EditViewMapViewModel.TargetLayerNamePolygon)
                return GeoObjectType.Polygon;
            if (targetLayerName == EditViewMapViewModel.TargetLayerNameSquare)
                return GeoObjectType.Square;
            if (targetLayerName == EditViewMapViewModel.TargetLayerNameRaster)
                return GeoObjectType.Raster;
            return GeoObjectType.NotSet;
        }

        /// <summary>
        /// Returns without saving when geoType is empty, when the layer is missing, is not a
        /// feature layer or is not editable, or when no feature matches both ids.
        /// </summary>
        public static void SaveGeoObjectProperties(EditViewMapViewModel editViewMapVm, string targetLayerName,
            GeoObjectType geoObjectType, int intrasisObjectId, string geoType, int geoObjectPublicId,
            int symbolId, NetTopologySuite.Geometries.Geometry newGeometry, WpfMapControl mapControl, IShapeEditor shapeEditor,
            ref CreateFeatureMethod createFeatureMethod)
        {
            if (geoType == string.Empty)
                return;

            // A blank or whitespace target name falls back to the layer for geoObjectType, with
            // rasters allowed.
            string layerName = string.IsNullOrWhiteSpace(targetLayerName) ?
                GeoObjectTypeToEditLayerName(geoObjectType) : targetLayerName;
            if (mapControl.GetLayer(layerName) is not IFeatureLayer layer)
                return;

            if (layer.IsEditable() == false)
                return;

            string filterExpr = "[ObjObjectId] = " + intrasisObjectId + " AND " +
                   "[GeoObjectId] = " + geoObjectPublicId;
            // Only the first matching feature is used, even if several share both ids.
            IFeature currFeature = layer.Search(filterExpr).NextFeature();
            if (currFeature == null)
                return;

            // Keeps the found feature so its field values can be copied and it can be deleted
            // after a move.
            IFeature sourceFeature = currFeature;

            // The stored type name gives the edit layer its type belongs in.
            var typeLayerName = GeoObjectTypeToEditLayerName(Enum.Parse<GeoObjectType>(geoType, true));
            if (typeLayerName.ToLower() != layerName.ToLower())
            {
                //In Editor point, multipoint and square are grouped in "Point" type.
                //When user only modifies point symbol or its associated properties,
                //there is no Geometry transform. In such case, we need to check if user
                //is modifying the symbol of a multipoint. If it is a multipoint, we need to
                //save geometry seperately.
                layer = mapControl.GetLayer(typeLayerName) as IFeatureLayer;
                // The as-cast yields null both when the layer does not exist and when it is not a
                // feature layer.
                if (layer == null)
                    throw new ApplicationException("Failed to cast ILayer to IFeatureLayer!");
                // The new feature is empty, so its geometry and every field must be filled in
                // below.
                currFeature = layer.Shapefile.CreateFeature();
                createFeatureMethod = CreateFeatureMethod.MoveToAnotherLayer;
            }
            else
            {
                // In place the geometry is left untouched and newGeometry is not applied.
                createFeatureMethod = CreateFeatureMethod.ModifyExistingMultipointShp;
            }

            if (createFeatureMethod == CreateFeatureMethod.MoveToAnotherLayer)
            {
                // The geometry takes the target layer's EPSG code and is made ZM-aware before it
                // becomes the shape.
                newGeometry.SRID = layer.SpatialReference.GetEpsgCode();
                newGeometry = newGeometry.MakeZMAware();
                currFeature.Shape = newGeometry.ToShape();
            }

            // Fields are copied by index, so the loop relies on the source and target layers
            // having the same field order, up to the target's NumFields.
            for (int i = 0; i < currFeature.NumFields; i++)
            {
                if (editViewMapVm.IdxGeoObjectId == i)
                {
                    // A moved feature gets a fresh public id from the DAO, while an in-place edit
                    // keeps its existing GeoObjectId.
                    if (createFeatureMethod == CreateFeatureMethod.MoveToAnotherLayer)
                    {
                        currFeature.SetInt32(i, editViewMapVm.DbSession.DbFacade.DataDAO.GetNextPublicIdForGeoObject());
                    }
                }
                else if (editViewMapVm.IdxSymbolId == i)
                {
                    // The symbol id is written on both paths.
                    currFeature.SetInt32(i, symbolId);
                }
                else
                {
                    //Only move field value to new shp, otherwise fields are null
                    currFeature.SetValue(i, sourceFeature.GetValue(i));
                }
            }

            // The change is announced and the undo entry recorded only after all fields are set,
            // and the undo entry uses the target layer's handle and the new feature's index.
            editViewMapVm.engineEditEvents_OnChangeFeature(currFeature);
            editViewMapVm.MapControl.Map.UndoList.Add(tkUndoOperation.uoEditShape, layer.LayerHandle, currFeature.Index);

            if (createFeatureMethod == CreateFeatureMethod.MoveToAnotherLayer)
            {
                // The source is deleted only after its values have been copied into the new
                // feature.
                editViewMapVm.engineEditEvents_OnDeleteFeature(sourceFeature);
                sourceFeature.Delete();
            }

            // Always left as New once a save completes.
            createFeatureMethod = CreateFeatureMethod.New;
        }

        /// <summary>
        /// Uses the object id of the first GeoRel, or -1 when there are none. Returns null when the
        /// layer is absent or nothing matches, and throws for types GeoObjectTypeToEditLayerName
        /// does not support.
        /// </summary>
        public static IFeature GetFeatureWithGeoObject(IGeoObject geoObject, WpfMapControl mapControl)
        {
            IFeature comparison = null;
            string editLayerName = GeoObjectTypeToEditLayerName(geoObject.Meta.GeoObjectType);
            int objId = -1;
            if (geoObject.GeoRels.Count > 0)
            {
                objId = geoObject.GeoRels[0].Object.ObjectId;
            }
            int publicId = geoObject.Object.PublicId;
            IFeatureLayer layer = Zentafen.Map.Utils.MapUtils.GetMapLayer(editLayerName, mapControl) as IFeatureLayer;
            if (layer != null)
            {
                string filterExpr = "[ObjObjectId] = " + objId.ToString() + " AND " +
                       "[GeoObjectId] = " + publicId.ToString();
                comparison = layer.Search(filterExpr).NextFeature();
            }
            return comparison;
        }

        /// <summary>
        /// Each output stays null unless the project object has the attribute and its id is a key
        /// in the matching list.
        /// </summary>
        public static void GetCoordinateSystemInfo(IDbSession dbSession, out SpatialSystem coordinateSystem,
            out HeightSystem heightSystem)
        {
            coordinateSystem = null;
            heightSystem = null;

            SortedList<int, SpatialSystem> spatialSystems = dbSession.DbFacade.ListSpatialSystems();
            SortedList<int, HeightSystem> heightSystems = dbSession.DbFacade.ListHeightSystems();
            IObject objProject = dbSession.DbFacade.GetSystemObject();
            int? systemId = objProject.GetIntAttributeValue(SystemDefinitions.AttributeCoordinateSystemMetaId);

            if (systemId != null)
            {
                if (spatialSystems.TryGetValue((int)systemId, out SpatialSystem spatialSystem))
                    coordinateSystem = spatialSystem;
            }

            systemId = objProject.GetIntAttributeValue(SystemDefinitions.AttributeHeightSystemMetaId);

            if (systemId != null)
            {
                if (heightSystems.TryGetValue((int)systemId, out HeightSystem heightSystem2))
                    heightSystem = heightSystem2;
            }
        }
    }
}
