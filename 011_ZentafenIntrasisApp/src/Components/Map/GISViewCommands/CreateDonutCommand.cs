/*
 * Cuts a hole in one selected polygon feature using the other selected feature, replacing the pair
 * with a single donut-shaped polygon. CreateDonut finds the editable layer that holds both
 * selected features and checks them with the edit view model. It uses IsIntersecting to decide
 * which feature is the cutter, then computes the difference. It writes a new feature carrying the
 * outer feature's attributes, logs the creation and both deletions through the view model, deletes
 * the originals and commits the shapefile edits. OnClick redraws the map only when CreateDonut
 * reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Commands;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Geometry;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase.Dialogs.Service;
using MapWinGIS;
using NetTopologySuite.Geometries;

#pragma warning disable CA1416

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands;

    public class CreateDonutCommand : ToolBase
    {
        private readonly EditViewMapViewModel _editViewMapVm;
        private readonly IDbSession _dbSession;

        public CreateDonutCommand(EditViewMapViewModel editViewMapVm, IDbSession dbSession, WpfMapControl mapControl) : base(mapControl)
        {
            _editViewMapVm = editViewMapVm;
            _dbSession = dbSession;
        }

        /// <summary>
        /// Refreshes the map only when CreateDonut returns true, so a failed or cancelled attempt
        /// leaves the display as it was.
        /// </summary>
        public void OnClick()
        {
            if (CreateDonut(_dbSession, MapControl, _editViewMapVm))
                MapControl.Refresh();
        }

        /// <summary>
        /// Every failure path returns false. Validation failures show a message box, while
        /// exceptions are only written to the debug log.
        /// </summary>
        public static bool CreateDonut(IDbSession dbSession, WpfMapControl mapControl, EditViewMapViewModel editViewMapViewModel)
        {
            try
            {
                // This count covers all layers of the map. The loop below additionally requires
                // both selected features to sit on one editable layer.
                if (mapControl.FeatureSelectionCount() == 2)
                {
                    IFeatureLayer featureLayer = editViewMapViewModel.FindTargetLayer(GeoObjectType.Polygon);
                    List<int> listidx = null;
                    // The first editable layer with exactly two selected features is used.
                    // Selections on non-editable layers are skipped.
                    foreach (IFeatureLayer fl in mapControl.GetAllLayers(false).OfType<IFeatureLayer>())
                    {
                        if (!fl.IsEditable() || fl.SelectionCount != 2)
                            continue;
                        featureLayer = fl;
                        listidx = fl.GetSelectedIndexes().ToList();
                        break;
                    }

                    // A null list means no editable layer holds both selections, for example when
                    // one feature is selected on each of two layers.
                    if (listidx == null)
                    {
                        DialogService.Instance.ShowMessageBox(editViewMapViewModel, Strings.TheTwoGeometriesMustBeOfTheSameGeometryTypeToCreate_aDonut, Strings.GeometryTypeMissmatch, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        return false;
                    }

                    IShapefile shp = featureLayer.Shapefile;
                    IFeature f1 = featureLayer.GetFeature(listidx[0]);
                    IFeature f2 = featureLayer.GetFeature(listidx[1]);
                    Int32 f1unid = f1.GetInt32(editViewMapViewModel.IdxObjObjectId);
                    Int32 f1gunid = f1.GetInt32(editViewMapViewModel.IdxGeoObjectId);
                    Int32 f2gunid = f2.GetInt32(editViewMapViewModel.IdxGeoObjectId);
                    Int32 f2unid = f2.GetInt32(editViewMapViewModel.IdxObjObjectId);

                    // This check runs before anything is modified, so returning here leaves the
                    // shapefile unchanged.
                    if(!editViewMapViewModel.ValidWithCreateDonut(f1unid, f1gunid, f2unid, f2gunid))
                    {
                        DialogService.Instance.ShowMessageBox(editViewMapViewModel, Strings.TheEditViewWindowNeedsToBeClosedAndReopenedBeforeWeCanRun_CreateDonut_onTheSelectedGeoObjects, Strings.NeedToCloseAndReopenEditView, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        return false;
                    }

                    IFeature cutterFeature;
                    IFeature cakeFeature;

                    // Both orders are tried because IsIntersecting is directional. If neither
                    // holds, for example for disjoint or partly overlapping polygons, the user is
                    // told and nothing changes.
                    if (IsIntersecting(shp, f1, f2))
                    {
                        cutterFeature = f1;
                        cakeFeature = f2;
                    }
                    else if (IsIntersecting(shp, f2, f1))
                    {
                        cutterFeature = f2;
                        cakeFeature = f1;
                    }
                    else
                    {
                        DialogService.Instance.ShowMessageBox(editViewMapViewModel, Strings.CreateDonutNotValidSelection, Strings.Intrasis, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                        return false;
                    }

                    // The cast throws if the outer feature's shape is not a polygon. That
                    // exception is caught below before anything is written. Subtracting the cutter
                    // leaves the outer polygon with a hole where the cutter lay.
                    NetTopologySuite.Geometries.Geometry cake = ((Polygon)cakeFeature.Shape.ToGeometry(editViewMapViewModel.Srid)).Difference(cutterFeature.Geometry);

                    IFeature newFeature = featureLayer.CreateFeature(0);
                    newFeature.Shape = cake.ToShape();

                    // Every field is copied from the outer feature, so the new feature keeps its
                    // object id. Only the geo-object id gets a fresh value from the database, and
                    // null values are stored as DBNull.
                    for (int i = 0; i < newFeature.NumFields; i++)
                    {
                        if (i == editViewMapViewModel.IdxGeoObjectId)
                            newFeature.SetInt32(i, dbSession.DbFacade.DataDAO.GetNextPublicIdForGeoObject());
                        else
                            newFeature.SetValue(i, cakeFeature.GetValue(i) ?? DBNull.Value);
                    }

                    #region Log Delete Create

                    // The creation event is raised while the mode is EditWithoutHandler. The mode
                    // is set back to New right afterwards, before the deletions are logged.
                    editViewMapViewModel.CreateFeatureMethod = CreateFeatureMethod.EditWithoutHandler;

                    // Include both the removed and the new feature in the edit log.
                    editViewMapViewModel.engineEditEvents_OnCreateFeature(newFeature);

                    editViewMapViewModel.CreateFeatureMethod = CreateFeatureMethod.New;
                    // Each deletion is logged before the feature is deleted, so the log handler
                    // still receives a live feature.
                    editViewMapViewModel.engineEditEvents_OnDeleteFeature(cutterFeature);
                    cutterFeature.Delete();
                    editViewMapViewModel.engineEditEvents_OnDeleteFeature(cakeFeature);
                    cakeFeature.Delete();
                    // Stopping the edit session saves the changes, and editing then starts again.
                    // The results only go to the debug log and do not affect the return value.
                    bool success = featureLayer.Shapefile.StopEditingShapes(true, true, MapCallback.Instance);
                    Kernel32.DebugLog($"StopEditingShapes() {success}");
                    success = featureLayer.Shapefile.StartEditingShapes(true, MapCallback.Instance);
                    Kernel32.DebugLog($"StartEditingShapes() {success}");
                    Kernel32.DebugLog($"editFeatureLayer.Shapefile.NumShapes: {featureLayer.Shapefile.NumShapes}");
                    // After the restart, cached geometries are cleared and extents recomputed. The
                    // layer's own symbol is assigned back and the layer is made visible before the
                    // caller refreshes the map.
                    featureLayer.Shapefile.ClearCachedGeometries();
                    featureLayer.Shapefile.RefreshExtents();
                    featureLayer.Shapefile.CacheExtents = false;
                    ISymbol symbol = featureLayer.Symbol;
                    featureLayer.Symbol = symbol;
                    featureLayer.Visible = true;

                    #endregion

                    return true;
                }

                DialogService.Instance.ShowMessageBox(editViewMapViewModel, Strings.CreateDonutNotValidSelection, Strings.Intrasis, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return false;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Builds a shape from the cutter geometry and asks the shapefile for the indexes of shapes
        /// related to it by the Within relation. Returns true only if the cake feature's index is
        /// among them, and false when the query itself fails.
        /// </summary>
        private static bool IsIntersecting(IShapefile shp, IFeature cutterFeature, IFeature cakeFeature)
        {
            object MyShapeIndexes = null;
            if (
                !shp.GetRelatedShapes2(cutterFeature.Geometry.ToShape(), tkSpatialRelation.srWithin,
                    ref MyShapeIndexes))
                return false;
            int[] MyShapeIndexesInt = (int[])MyShapeIndexes;
            return MyShapeIndexesInt.Contains(cakeFeature.Index);
        }
    }
