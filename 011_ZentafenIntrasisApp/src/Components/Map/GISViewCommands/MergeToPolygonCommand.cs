using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.Map.Entities;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.Translations;
using Zentafen.UIBase.Dialogs.Service;
using MapWinGIS;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using NetTopologySuite.Operation.Polygonize;
using NetTopologySuite.Simplify;
using NetTopologySuite.Triangulate;
using NetTopologySuite.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
    /// <summary>
    /// Merges selected geomtry polylines to polygon.
    /// </summary>
    public class MergeToPolygonCommand : Zentafen.Map.Commands.ToolBase
    {
        /// <summary>
        /// Session used for the merge dialog and for reserving the next public id of the created
        /// geo-object.
        /// </summary>
        private readonly IDbSession _dbSession;
        private readonly IEditViewMapDocumentViewModel _editViewMapDocumentViewModel;

        /// <summary>
        /// The tool keeps its dependencies only; the merge itself runs in the static
        /// DoMergeToPolygon so it can be called without an instance.
        /// </summary>
        public MergeToPolygonCommand(IDbSession dbSession, Zentafen.Map.Map.WpfMapControl mapControl, IEditViewMapDocumentViewModel editViewMapDocumentViewModel) : base(mapControl)
        {
            _dbSession = dbSession;
            _editViewMapDocumentViewModel = editViewMapDocumentViewModel;
        }

        public void OnClick()
        {
            // The map is refreshed only when a polygon feature was created or the fallback path
            // ran; a cancelled dialog or an empty result leaves the map as is.
            if (DoMergeToPolygon(_dbSession, MapControl, _editViewMapDocumentViewModel) == true)
            {
                MapControl.Refresh();
            }
        }

        /// <summary>
        /// Merges selected feature lines to a polygon.
        /// </summary>
        public static bool DoMergeToPolygon(IDbSession dbSession, Zentafen.Map.Map.WpfMapControl mapControl, IEditViewMapDocumentViewModel editViewMapDocumentViewModel)
        {
            // Polylines are read from the editable polyline target layer and the result goes to
            // the polygon target layer, so both layers must be set up for the edit view.
            IFeatureLayer featureLayer = editViewMapDocumentViewModel.EditViewMapViewModel.FindTargetLayer(GeoObjectType.Polyline);
            if (featureLayer.SelectionCount == 0)
            {
                // There are no selected features in IFeatureLayer in this featureLayerHandle.
                _ = DialogService.Instance.ShowMessageBox(
                           (editViewMapDocumentViewModel as UIBase.BaseViewModel)!,
                           Translations.Strings.YouNeedToSelectAtLeastOneGeoObjectThatRepressentPolylinesThatWillBeMergedTo_a_Polygon,
                           Translations.Strings.Intrasis,
                           MessageBoxButton.OK,
                           MessageBoxImage.Information);
                return false;
            }

            FeatureSelectionCursor? featureSelectionCursor;
            // With no editable layer the command quits silently, unlike the empty selection case
            // above, which shows a message.
            if (MapUtils.IsEditable(featureLayer) == true && featureLayer.SelectionCount > 0)
            {
                featureSelectionCursor = new(featureLayer);
            }
            else
            {
                return false;
            }

            IFeatureLayer? polygonLayer = editViewMapDocumentViewModel.EditViewMapViewModel.FindTargetLayer(GeoObjectType.Polygon);
            if (polygonLayer == null)
            {
                throw new ApplicationException("Failed to find Polygon layer!");
            }
            IShapefile polygonShapefile = polygonLayer.Shapefile;
            IFeature? sourceFeature = null;

            List<IFeature> features = [];
            List<IFeature> othersFeatures = [];

            List<NetTopologySuite.Geometries.Geometry> geometries = [];
            List<string> featureItems = [];

            IFeature? useFeature;
            while (true)
            {
                // Get next feature.
                useFeature = featureSelectionCursor?.NextFeature();
                if (useFeature == null)
                {
                    break;
                }
                // Geometries are kept apart from the clones because the fallback branch at the end
                // polygonizes the raw selection.
                geometries.Add(useFeature.Geometry);
                // One clone is shared by both lists, so the same instance sits in features and
                // othersFeatures until othersFeatures is rebuilt.
                IFeature clonedToughFeature = useFeature.Clone();
                features.Add(clonedToughFeature);
                othersFeatures.Add(clonedToughFeature);
                // Fill list with features to show it in the Merge dialog.
                string feature = $"{useFeature.Index}\t{useFeature.GetValue(editViewMapDocumentViewModel.EditViewMapViewModel.IdxObjObjectId)}";
                featureItems.Add(feature);
            }
            // The first feature created.
            int publicIdForCreatedObj = Convert.ToInt32(featureItems[0].Split('\t')[1].Trim());
            NetTopologySuite.Geometries.Polygon? polygon = null;
            NetTopologySuite.Geometries.MultiPolygon? multiPolygon = null;

            MergeViewModel? mergeViewModel;
            EditObjectTreeItemViewModel? selectedTargetItem = null;

            // Several lines need a merge and possibly a second dialog to sort them; a single line
            // only needs a target object to be chosen.
            if (features.Count > 1 )
            {
                // Let the user chose a target geoObject in which the newly created 
                // polygoon will be displayed.
                List<EditObjectTreeItemViewModel> targetItems = editViewMapDocumentViewModel.GetTargetItems();

                mergeViewModel = new(dbSession, featureItems,
                    editViewMapDocumentViewModel.EditViewMapViewModel, GeoObjectType.Polygon,
                    targetItems, publicIdForCreatedObj)
                {
                    ShowMoveGeoObjectButtons = false,
                    ShowTargetObjectSelection = true,
                    DialogTitle = Strings.MergePolylinesToPolygon,
                    MessageText = Strings.MergeMessageText,
                    TargetFeatureLayer = featureLayer,
                    TargetShapefile = featureLayer.Shapefile
                };

                bool? mergeRes = DialogService.Instance.ShowDialog<Dialogs.MergeDialog>(
                   (editViewMapDocumentViewModel as UIBase.BaseViewModel)!, mergeViewModel);
                
                // If user clicks the Cancel button mergeRes is False.
                if (mergeRes.HasValue && mergeRes.Value)
                {
                    // First time the polygon is built without sorting polylines.
                    NetTopologySuite.Geometries.Geometry? geometry;
                    // BuildPolygonWithLines sets sourceFeature through the ref parameter, and
                    // sourceFeature decides later whether a feature gets created at all.
                    geometry = MapUtils.BuildPolygonWithLines(featureLayer.Shapefile, ref sourceFeature,
                        features, othersFeatures, mergeViewModel.FeatureSelectionStrings);

                    if (geometry is MultiPolygon resultMultiPolygon)
                    {
                        // In the multipart case only multiPolygon is set and polygon stays null,
                        // unless the sort dialog below is accepted.
                        multiPolygon = (MultiPolygon) new PolygonHullSimplifier(resultMultiPolygon, isOuter: true).GetResult();
                    }
                    else
                    {
                        polygon = (NetTopologySuite.Geometries.Polygon)geometry;
                        // A simplifier can be used to isolated just the parts of a geometry that are 
                        // useful for determining the essential structure of the geometry.
                        polygon = new PolygonHullSimplifier(polygon, isOuter: true).GetResult() as NetTopologySuite.Geometries.Polygon;

                        // A single polygon is wrapped so that the part count check below treats
                        // both result types the same way.
                        multiPolygon = NetTopologySuite.Geometries.GeometryFactory.Floating.CreateMultiPolygon(
                            new Polygon[] { polygon });
                    }              
                    selectedTargetItem = mergeViewModel.SelectedTargetItem;
                    mergeViewModel = null;
                    // First time check to see if there is only one polygon created.
                    if (multiPolygon.NumGeometries > 1)
                    {
                        // Let the user sort the features. 
                        // Clear lists.
                        othersFeatures.Clear();
                        // othersFeatures is rebuilt from features so the sorted build starts from
                        // the full set again, whatever the first build did to the list.
                        othersFeatures = [.. features];

                        mergeViewModel = new(dbSession, featureItems,
                            editViewMapDocumentViewModel.EditViewMapViewModel, GeoObjectType.Polygon,                    
                            targetItems, publicIdForCreatedObj)
                        {
                            ShowTargetObjectSelection = true,
                            DialogTitle       = Strings.MergePolylinesToPolygon,
                            TargetFeatureLayer = featureLayer,
                            TargetShapefile   = featureLayer.Shapefile,
                            ShowMoveGeoObjectButtons  = true,
                            MessageText       = Strings.MergeMessageTextSort
                        };
                        mergeRes = DialogService.Instance.ShowDialog<Dialogs.MergeDialog>(
                            (editViewMapDocumentViewModel as UIBase.BaseViewModel)!, mergeViewModel);

                        // If user clicks the Cancel button mergeRes is False.
                        if (mergeRes.HasValue && mergeRes.Value)
                        {
                            // Second time polygon is built with sorted polyline list.
                            // Other features is a clone from features.                   
                            selectedTargetItem = mergeViewModel.SelectedTargetItem;
                            // The ring is built in the order of mergeViewModel.FeatureListItems,
                            // which the user can rearrange with the move buttons.
                            polygon = MapUtils.BuildPolygonWithSortedLines(featureLayer.Shapefile, ref sourceFeature,
                                features, othersFeatures, mergeViewModel.FeatureListItems);
                            // A simplifier can be used to isolated just the parts of a geometry that are 
                            // useful for determining the essential structure of the geometry.
                            polygon = new PolygonHullSimplifier(polygon, isOuter: true).GetResult() as NetTopologySuite.Geometries.Polygon;
                        }
                    }
                }
            }
            else if(features.Count == 1)
            {
                // features.Count == 1.
                // Let the user chose a target geoObject in which the newly created 
                // polygoon will be displayed.
                List<EditObjectTreeItemViewModel> targetItems = editViewMapDocumentViewModel.GetTargetItems();
                mergeViewModel = new(dbSession, featureItems,
                    editViewMapDocumentViewModel.EditViewMapViewModel, GeoObjectType.Polygon,
                    targetItems, publicIdForCreatedObj)
                {
                    ShowMoveGeoObjectButtons = false,
                    ShowTargetObjectSelection = true,
                    DialogTitle = Strings.MergePolylinesToPolygon,
                    MessageText = Strings.MergeMessageText,
                    TargetFeatureLayer = featureLayer,
                    TargetShapefile = featureLayer.Shapefile
                };

                bool? mergeRes = DialogService.Instance.ShowDialog<Dialogs.MergeDialog>(
                   (editViewMapDocumentViewModel as UIBase.BaseViewModel)!, mergeViewModel);

                // If user clicks the Cancel button mergeRes is False.
                if (mergeRes.HasValue && mergeRes.Value)
                {
                    selectedTargetItem = mergeViewModel.SelectedTargetItem;
                    // The single selected line is closed into the polygon and is its source feature.
                    polygon = MapUtils.BuildPolygonWithLines(featureLayer.Shapefile, ref sourceFeature,
                        features, othersFeatures, mergeViewModel.FeatureSelectionStrings) as NetTopologySuite.Geometries.Polygon;
                    sourceFeature = features[0];
                }
            }
            // A null sourceFeature means the dialog was cancelled or no lines were merged, and the
            // code falls back to the polygonizer branch.
            if (sourceFeature is not null)
            {
                if (polygon is not null && !polygon.IsEmpty)
                {
                    // The public id is reserved only after a non-empty polygon exists, so an empty
                    // result uses no id.
                    int nextPublicId = dbSession.DbFacade.DataDAO.GetNextPublicIdForGeoObject();

                    IFeature? feature = polygonShapefile.CreateFeature();

                    feature.Shape =  polygon.ToShape();
                    // Copy the values of the GeoObject to the newly created GeoObject.                     
                    for (int idx = 0; idx < feature.NumFields; idx++)
                    {
                        // The geo-object id, owning object and symbol fields get fresh values;
                        // every other field is copied from the source line feature.
                        if (editViewMapDocumentViewModel.EditViewMapViewModel.IdxGeoObjectId == idx)
                        {
                            feature.SetInt32(idx, nextPublicId);
                        }
                        else if (editViewMapDocumentViewModel.EditViewMapViewModel.IdxObjObjectId == idx)
                        {
                            // selectedTargetItem is set wherever a dialog was accepted, and that
                            // is the only way sourceFeature becomes non-null.
                            feature.SetInt32(idx, selectedTargetItem.Object.ObjectId);
                        }
                        else if (editViewMapDocumentViewModel.EditViewMapViewModel.IdxSymbolId == idx)
                        {                       
                            // -1 leaves the new polygon without a symbol of its own.
                            feature.SetInt32(idx, -1);
                        }
                        else
                        {
                            // This value must have a default value so that the insert wioll not fail because a trigger 
                            // that updates the modified values expects a value(not null). This value will be updated(modified)
                            // on after insert if the value is changed.
                            object? featureValue = sourceFeature.GetValue(idx);
                            // Null values become DBNull so that the column is still written in the
                            // insert.
                            feature.SetValue(idx, featureValue ?? DBNull.Value);
                        }
                    }
                    // The new feature is handed to the edit view's create handler rather than
                    // added to polygonShapefile directly.
                    editViewMapDocumentViewModel.EditViewMapViewModel.engineEditEvents_OnCreateFeature(feature);

                    // Defualt create feature method.
                    editViewMapDocumentViewModel.EditViewMapViewModel.CreateFeatureMethod = CreateFeatureMethod.New;

                    return true;
                }
                else
                {
                    _ = DialogService.Instance.ShowMessageBox(
                        (editViewMapDocumentViewModel as UIBase.BaseViewModel)!,
                        Strings.OperationProducedAnEmptyGeometry,
                        Strings.Intrasis,
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                    return false;
                }
            }
            else
            {
                Polygonizer polygonizer = new();
                polygonizer.Add(geometries);
                // The polygons produced here are thrown away, yet the method still returns true
                // and the map is refreshed.
                polygonizer.GetPolygons();
            }
            return true;
        }
    }
}
