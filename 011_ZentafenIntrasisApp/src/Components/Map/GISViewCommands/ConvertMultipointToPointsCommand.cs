/*
 * Splits the one selected multipoint feature into separate point features on the point layer, then
 * deletes the source feature. ConvertMultipoint runs the steps in order:
 * ValidateSplitPreConditions sets _targetFeature and _targetLayer, and ExplodeFeature,
 * ObjectSupportsPoint and AddGeometriesToFeatureClass all read those fields. Running any of these
 * steps before the validation would work on stale or null state. Each new point keeps the source's
 * attribute values but gets its own geo-object id. The edit view model is told of each new point
 * and of the source's deletion.
 */
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Translations;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.Geometry;
using MapWinGIS;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Union;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Zentafen.SystemUtils;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
    using Geometry = NetTopologySuite.Geometries.Geometry;

    public class ConvertMultipointToPointsCommand : DrawToolBase
    {
        private readonly IDbSession _dbSession;
        private readonly EditViewMapViewModel _editViewMapVm;
        /// <summary>
        /// The multipoint being split. It is set by ValidateSplitPreConditions and deleted once the
        /// points are added.
        /// </summary>
        private IFeature? _targetFeature;
        /// <summary>
        /// The point layer that receives the new points. It is set only when that layer is
        /// editable.
        /// </summary>
        private IFeatureLayer? _targetLayer;

        public ConvertMultipointToPointsCommand(WpfMapControl mapControl, EditViewMapViewModel editViewMapModel, IDbSession dbSession) : base(mapControl)
        {
            _editViewMapVm = editViewMapModel;
            _dbSession = dbSession;
        }

        public void OnClick()
        {
            if (ConvertMultipoint())
            {
                MapControl.Refresh();
            }
        }

        /// <summary>
        /// Returns true only when every point was written and the source was deleted. Each failed
        /// precondition returns false, and some of them show a message first.
        /// </summary>
        public bool ConvertMultipoint()
        {
            var retVal = false;

            if (!ValidateSplitPreConditions())
            {
                return false;
            }

            if (_targetFeature == null)
            {
                return false;
            }

            if(_targetFeature.ShapefileType.ToOgcGeometryType() != OgcGeometryType.MultiPoint)
            {
                return false;
            }


            if (!ExplodeFeature(out List<Geometry> newGeometries))
            {
                return false;
            }


            // Points are written only when no result is multipart and the object's class allows
            // point geo-objects. Otherwise an error message names the rule that failed.
            if (!ContainsMultiFeaturePartGeometry(newGeometries))
            {
                if (ObjectSupportsPoint())
                {
                    retVal = AddGeometriesToFeatureClass(newGeometries);
                }
                else
                {
                    DialogService.Instance.ShowMessageBox(_editViewMapVm, Strings.CurrentObjectDoesNotSupportPoints, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                DialogService.Instance.ShowMessageBox(_editViewMapVm, Strings.MultiPartGeometryDetected, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return retVal;
        }

        private bool ObjectSupportsPoint()
        {
            // The object is found through the object id field of the source feature. It supports
            // points when its class's object definition lists a geo-object definition of type
            // Point.
            var objectNode = _editViewMapVm.EditViewMapDocumentViewModel.FindObjectNode(_targetFeature?.GetInt32(_editViewMapVm.IdxObjObjectId));
            if(objectNode != null)
                return objectNode.Object.Class.ObjectDef.GeoObjectDefs.Any((item) => item.GeoObjectType == GeoObjectType.Point);

            return false;
        }

        private bool ValidateSplitPreConditions()
        {
            // Exactly one feature may be selected on the whole map.
            if (this.MapControl.FeatureSelectionCount() != 1)
            {
                DialogService.Instance.ShowMessageBox(this._editViewMapVm, Strings.ConvertObjectNotValidSelection, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            var layer = this._editViewMapVm.FindTargetLayer(GeoObjectType.Multipoint);
            // The single selection must lie in the multipoint layer. If it does not, the layer is
            // dropped here and the method returns false further down.
            if (layer.SelectionCount != 1)
            {
                layer = null;
            }
            List<int> selectedIndexes = MapUtils.GetSelectedIndexes(layer).ToList();

            var imageLayer = this._editViewMapVm.FindTargetLayer(GeoObjectType.Point);
            if (imageLayer == null)
            {
                return false;
            }
            // The point layer becomes the target only when it is editable.
            // AddGeometriesToFeatureClass refuses to run while _targetLayer is null.
            if (imageLayer.IsEditable())
            {
                _targetLayer = imageLayer;
            }

            if (layer != null)
            {
                // The layer holds exactly one selection at this point, so the first selected index
                // is the multipoint to split.
                _targetFeature = layer.GetFeature(selectedIndexes.First());
                return true;
            }
            else
            {
                _targetLayer = null;
                _targetFeature = null;
                return false;
            }
        }
        private bool AddGeometriesToFeatureClass(List<Geometry> newGeometries)
        {
            if (_targetLayer == null)
            {
                return false;
            }

            try
            {
                foreach (var newGeometry in newGeometries)
                {
                    var targetFeature = _targetLayer.Shapefile.CreateFeature();
                    targetFeature.Shape = newGeometry.ToShape();

                    // For each new point, the geo-object id field takes a new id drawn from the
                    // database, so a three-point source draws three ids. The symbol id is set to
                    // -1 and every other field is copied from the source, with null written as
                    // DBNull.
                    for (var i = 0; i < targetFeature.NumFields; i++)
                    {
                        if (this._editViewMapVm.IdxGeoObjectId == i)
                        {
                            var newCloneGeoObjectId = this._dbSession.DbFacade.DataDAO.GetNextPublicIdForGeoObject();
                            targetFeature.SetInt32(i, newCloneGeoObjectId);
                        }
                        else if (this._editViewMapVm.IdxSymbolId == i)
                        {
                            targetFeature.SetInt32(i, -1);
                        }
                        else
                        {
                            var value = _targetFeature?.GetValue(i);
                            targetFeature.SetValue(i, value ?? System.DBNull.Value);
                        }
                    }
                    // CreateFeatureMethod is set to ConvertMultipointToPoint only around each
                    // create call and is then set back to New.
                    this._editViewMapVm.CreateFeatureMethod = CreateFeatureMethod.ConvertMultipointToPoint;
                    this._editViewMapVm.engineEditEvents_OnCreateFeature(targetFeature);
                    this._editViewMapVm.CreateFeatureMethod = CreateFeatureMethod.New;
                }
                // ReferenceGeometry is cleared and the view model is told of the deletion before
                // the source feature is removed from its shapefile.
                this._editViewMapVm.ReferenceGeometry = null;
                this._editViewMapVm.engineEditEvents_OnDeleteFeature(_targetFeature);

                _targetFeature?.Delete();
                return true;
            }
            catch(Exception ex)
            {
                // The exception is logged and false is returned. Points created and reported
                // before the failure are not removed here.
                Kernel32.DebugLog($"Exception dividing mPoint GeoObjects: {ex}");
            }
            return false;
        }

        private bool ExplodeFeature(out List<Geometry> newGeometries)
        {
            newGeometries = new List<Geometry>();
            var retVal = false;

            // The shape is read with the view model's SRID. A missing feature or shape shows a
            // message and returns false.
            if (_targetFeature?.Shape?.ToGeometry(_editViewMapVm.Srid) is Geometry geometry)
            {
                if (geometry is not MultiPoint targetPoints)
                {
                    return false;
                }

                // Each coordinate becomes one point: a source with 3 coordinates gives 3 points. A
                // point keeps its M value when it has one. A point whose M is NaN gets one built
                // by MakeMvalue from the Tool, Drag and ByWall flags.
                foreach (var targetPoint in targetPoints.Coordinates)
                {
                    var newGeom = targetPoint.ToPointZM();
                    newGeom.M = !double.IsNaN(newGeom.M) ? newGeom.M : MapUtils.MakeMvalue(
                                MapUtils.MValue1StCreate.Tool,
                                MapUtils.MValue2NdMove.Drag,
                                MapUtils.MValue3RdZMethod.ByWall);

                    newGeometries.Add(newGeom);
                }

                retVal = newGeometries.Count != 0;
            }
            else
            {
                DialogService.Instance.ShowMessageBox(_editViewMapVm, Strings.SelectOneGeoObjectThatYouWantToEdit, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
            }

            return retVal;
        }

        /// <summary>
        /// Returns true as soon as one polygon or one polyline has more than one part. Geometries
        /// of any other type, such as points, never count as multipart.
        /// </summary>
        private static bool ContainsMultiFeaturePartGeometry(IEnumerable<Geometry> geometries)
        {
            bool multipartDetected = false;

            foreach (var newGeometry in geometries)
            {
                if (newGeometry.OgcGeometryType.IsPolygon())
                {
                    if (newGeometry is MultiPolygon multiPolygon && multiPolygon.NumGeometries > 1)
                    {
                        multipartDetected = true;
                        break;
                    }
                }
                else if (newGeometry.OgcGeometryType.IsPolyline())
                {
                    if (newGeometry is MultiLineString multiLineString && multiLineString.NumGeometries > 1)
                    {
                        multipartDetected = true;
                        break;
                    }
                }
            }

            return multipartDetected;
        }
    }
}
