/*
 * Copies the one selected map feature into a new feature on the same layer, with a fresh
 * geo-object id, and reports the copy to the edit view model. OnClick runs the static CloneObject
 * against the view model and database session given at construction, then redraws the map only
 * when a copy was made. CloneObject first counts selections across the polygon, polyline,
 * multipoint and point layers. It goes ahead only when exactly one shape is selected in all of
 * them.
 */
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Map.Commands;
using Zentafen.UIBase;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.Translations;
using System;
using System.Collections.Generic;
using System.Windows;

using MapWinGIS;
using System.Data;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
    public class CloneObjectCommand : ToolBase
    {
        private readonly IDbSession _dbSession;
        private readonly EditViewMapViewModel _editViewMapVm;

        public CloneObjectCommand(WpfMapControl mapControl, EditViewMapViewModel editViewMapModel, IDbSession dbSession) : base(mapControl)
        {
            _editViewMapVm = editViewMapModel;
            _dbSession = dbSession;
        }

        public void OnClick()
        {
            if (CloneObject(_dbSession, _editViewMapVm))
            {
                MapControl.Refresh();
            }
        }

        /// <summary>
        /// Returns true only after a copy has been added and reported. It returns false when the
        /// selection is not exactly one shape, after showing a warning, and also when no selected
        /// shape is found.
        /// </summary>
        public static bool CloneObject(IDbSession dbSession, EditViewMapViewModel editViewMapViewModel)
        {
            var selectedFeaturesCount = 0L;
            IFeatureLayer? targetLayer = null;

            var enabledLayerTypes = new List<GeoObjectType>
            {
                GeoObjectType.Polygon,
                GeoObjectType.Polyline,
                GeoObjectType.Multipoint,
                GeoObjectType.Point
            };

            // Selections are counted across all four layer types. targetLayer ends as the last
            // layer with exactly one selected shape. Cloning goes ahead only when the total is 1,
            // so that layer holds the only selection.
            foreach (var geoObjectType in enabledLayerTypes)
            {
                var layer = editViewMapViewModel.FindTargetLayer(geoObjectType);
                selectedFeaturesCount += layer.Shapefile.NumSelected;

                if (layer.Shapefile.NumSelected == 1)
                {
                    targetLayer = layer;
                }
            }

            if (selectedFeaturesCount == 1)
            {
                if(targetLayer != null)
                {
                    IFeature? targetFeature = null;
                    // Shapes are scanned in index order, and the loop stops at the first selected
                    // one, which here is the layer's only selection.
                    for(var i=0; i<targetLayer.Shapefile.NumShapes; i++)
                    {
                        if (targetLayer.Shapefile.get_ShapeSelected(i))
                        {
                            targetFeature = targetLayer.GetFeature(i);
                            break;
                        }
                    }

                    if (targetFeature == null)
                    {
                        return false;
                    }

                    var shapeFile = targetLayer.Shapefile;
                    // The new id is drawn from the database before the shape is added, so even a
                    // copy made from a single source gets an id of its own.
                    var featureId = dbSession.DbFacade.DataDAO.GetNextPublicIdForGeoObject();
                    // The source shape is cloned and the clone is added, so later edits to the
                    // copy do not reach the source geometry.
                    var newShapeIndex = shapeFile.EditAddShape(targetFeature.Shape.Clone());

                    // Every field is copied from the source except the geo-object id, which gets
                    // the new id. A null source value is written as DBNull.
                    for (var i=0; i<targetLayer.Shapefile.NumFields; i++)
                    {
                        if (i == editViewMapViewModel.IdxGeoObjectId)
                        {
                            shapeFile.EditCellValue(i, newShapeIndex, featureId);
                        }
                        else
                        {
                            var value = targetFeature.GetValue(i);
                            shapeFile.EditCellValue(i, newShapeIndex, value ?? DBNull.Value);
                        }
                    }

                    var sourceSymbolId = targetFeature.GetValue(editViewMapViewModel.IdxSymbolId);
                    shapeFile.EditCellValue(editViewMapViewModel.IdxSymbolId, newShapeIndex, sourceSymbolId ?? DBNull.Value);

                    // The method is Clone only around the create call and is set back to New
                    // afterwards, so features created later are treated as new unless another
                    // command sets the method again.
                    editViewMapViewModel.CreateFeatureMethod = CreateFeatureMethod.Clone;
                    var targetCloneFeature = targetLayer.GetFeature(newShapeIndex);
                    editViewMapViewModel.engineEditEvents_OnCreateFeature(targetCloneFeature);
                    editViewMapViewModel.CreateFeatureMethod = CreateFeatureMethod.New;
                    return true;
                }
            }
            else
            {
                DialogService.Instance.ShowMessageBox(editViewMapViewModel, Strings.CloneObjectsNotValidSelection, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            return false;
        }

    }
}
