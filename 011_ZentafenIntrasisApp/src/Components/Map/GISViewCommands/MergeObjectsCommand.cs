/*
 * Merges two or more selected geo-objects in one editable layer into one new feature whose
 * geometry is the union of the inputs, then deletes the inputs. DoMergeObjects checks the
 * selection, builds the merged geometry with NetTopologySuite in a way that depends on the layer
 * type, and lets the user pick a target object in a modal MergeDialog. Only after that dialog is
 * confirmed does it change any data: it raises the create event for the new feature, then the
 * delete event for each input feature, and deletes them. Each check that fails shows a message and
 * returns false, and any exception is logged and also gives false.
 */
using MapWinGIS;
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.Map.Commands;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Dialogs.Service;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Linemerge;
using NetTopologySuite.Operation.Union;
using System.Windows;
using Feature = Zentafen.Map.Entities.Feature;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands;

/// <summary>
/// MergeObjectsCommand
/// </summary>
public class MergeObjectsCommand : ToolBase
{
    private readonly IDbSession? _dbSession;
    private readonly IEditViewMapDocumentViewModel _editViewMapDocumentViewModel;

    /// <summary>
    /// Initializes a new instance of the MergeObjectsCommand class.
    /// </summary>
    /// <param name="mapControl">The map control.</param>
    /// <param name="editViewMapDocumentViewModel">editViewMapDocumentViewModel</param>
    /// <param name="dbSession">dbSession</param>
    public MergeObjectsCommand(WpfMapControl mapControl, IEditViewMapDocumentViewModel editViewMapDocumentViewModel, IDbSession? dbSession) :
        base(mapControl)
    {
        _editViewMapDocumentViewModel = editViewMapDocumentViewModel;
        _dbSession = dbSession;
    }

    /// <summary>
    /// OnClick
    /// </summary>
    public void OnClick()
    {
        // The map is refreshed only when a merge actually happened.
        if (DoMergeObjects(_dbSession!, MapControl, _editViewMapDocumentViewModel))
        {
            MapControl.Refresh();
        }
    }

    /// <summary>
    /// Merge selected objects
    /// </summary>
    /// <param name="dbSession">dbSession</param>
    /// <param name="mapControl">mapControl</param>
    /// <param name="editViewMapDocumentViewModel">editViewMapDocumentViewModel</param>
    /// <returns>bool</returns>
    public static bool DoMergeObjects(IDbSession dbSession, WpfMapControl mapControl, IEditViewMapDocumentViewModel editViewMapDocumentViewModel)
    {
        try
        {
            if (mapControl.FeatureSelectionCount() > 1)
            {
                GeoObjectType editTyp = editViewMapDocumentViewModel.EditViewMapViewModel.SelectedGeoObjectTyp.GeoObjectType;
                IFeatureLayer? editFeatureLayer = editViewMapDocumentViewModel.EditViewMapViewModel.FindTargetLayer(editTyp);

                Dictionary<string, int> count = [];
                // Counts selected features per editable layer by name; two editable layers with
                // the same name make Add throw, which the outer catch turns into false.
                foreach (IFeatureLayer? editableLayer in mapControl.GetAllLayers(false).OfType<IFeatureLayer>().Where(x => x.IsEditable()))
                {
                    count.Add(editableLayer.Name, editableLayer.SelectionCount);
                }

                int selectedCount = 0;
                // Each layer with more than one selected feature becomes the edit layer and is
                // counted; with A holding 3 and B holding 1, selectedCount is 1 and A is used,
                // while 2 and 2 gives 2 and is refused below.
                for (int i = 0; i < count.Count; i++)
                {
                    var c = count.ElementAt(i);
                    if (c.Value > 1)
                    {
                        editFeatureLayer = mapControl.GetLayer(c.Key) as IFeatureLayer;
                        selectedCount++;
                    }
                }

                // This check runs before the selectedCount check, so a null target layer with no
                // qualifying layer ends in the catch block with no message.
                if (editFeatureLayer == null)
                {
                    throw new ApplicationException("DoMergeObjects() editFeatureLayer is null");
                }

                if (selectedCount == 0)
                {
                    DialogService.Instance.ShowMessageBox(editViewMapDocumentViewModel as BaseViewModel, Strings.YouNeedToSelectAtLeastTwoGeoObjectsThatYouWantToMerge, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }

                if (selectedCount > 1)
                {
                    DialogService.Instance.ShowMessageBox(editViewMapDocumentViewModel as BaseViewModel, Strings.YourSelectionHasFeaturesSelectedInMultipleLayers_SelectTwoOrMoreFeaturesFromTheSameLayerAndTryAgain, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }

                // Keeps the layer the inputs were selected in, because editFeatureLayer may be
                // switched to the multipoint layer below while the inputs must still be deleted
                // from this one.
                IFeatureLayer? layer = editFeatureLayer;

                var selectedIndexes = editFeatureLayer.GetSelectedIndexes().ToList();
                // After the reversal, the first entry in selections comes from the last index
                // GetSelectedIndexes returned, and its object id becomes targetObjectId.
                selectedIndexes.Reverse();

                List<NetTopologySuite.Geometries.Geometry> array = [];
                List<string> selections = [];
                int objectId = -1;
                bool isSameObjectId = false;

                foreach (int index in selectedIndexes)
                {
                    IFeature? feature = editFeatureLayer.GetFeature(index);
                    array.Add(feature.Geometry!);

                    // Each entry is "feature index, tab, object id"; the merge dialog's chosen
                    // entry is parsed back with the same layout.
                    string selectionString = $"{feature.Index}\t{feature.GetValue(editViewMapDocumentViewModel.EditViewMapViewModel.IdxObjObjectId)}";
                    selections.Add(selectionString);

                    // The flag becomes true as soon as one feature's object id differs from the
                    // one before it; only geo-objects of one object can be merged.
                    if (objectId != -1 &&
                        feature.GetInt32(editViewMapDocumentViewModel.EditViewMapViewModel.IdxObjObjectId) != objectId)
                    {
                        isSameObjectId = true;
                    }

                    objectId = feature.GetInt32(editViewMapDocumentViewModel.EditViewMapViewModel.IdxObjObjectId);
                }

                if (isSameObjectId)
                {
                    DialogService.Instance.ShowMessageBox(editViewMapDocumentViewModel as BaseViewModel, Strings.YouNeedToSelectGeoObjectsConnectedToTheSameObject, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }

                int targetObjectId = Convert.ToInt32(selections[0].Split('\t')[1].Trim());

                NetTopologySuite.Geometries.Geometry? mergedGeometry = null;
                MapWinGIS.IShapefile? sf = null;
                bool isMultiFeaturePart = false;

                if (editFeatureLayer.Name == EditViewMapViewModel.TargetLayerNamePolyline)
                {
                    var lineMerger = new LineMerger();
                    // LineMerger joins lines that share end points; more than one merged line
                    // means the inputs are not all connected, and the result is refused as
                    // multi-part.
                    lineMerger.Add(array);
                    var mergedLines = lineMerger.GetMergedLineStrings();
                    mergedGeometry = mergedLines.First();
                    if (mergedLines.Count > 1)
                    {
                        isMultiFeaturePart = true;
                    }

                    sf = editFeatureLayer.Shapefile;
                }
                else if (editFeatureLayer.Name == EditViewMapViewModel.TargetLayerNamePolygon)
                {
                    // The polygon union is refused when it gives a multi-polygon, that is, when
                    // the inputs do not form one connected area.
                    mergedGeometry = new CascadedPolygonUnion(array).Union();
                    isMultiFeaturePart = IsMultiFeaturePart(mergedGeometry);

                    sf = editFeatureLayer.Shapefile;
                }
                else if (editFeatureLayer.Name == EditViewMapViewModel.TargetLayerNameMultipoint ||
                         editFeatureLayer.Name == EditViewMapViewModel.TargetLayerNamePoint)
                {
                    // Point unions leave isMultiFeaturePart false, so a multipoint result is
                    // accepted here.
                    mergedGeometry = new UnaryUnionOp(array).Union();

                    sf = editFeatureLayer.Shapefile;

                    // Check if object can have multi points
                    if (editFeatureLayer.Name.ToLower() == "points")
                    {
                        // Points merged from the point layer are written to the multipoint layer,
                        // but only when the object's definition allows a multipoint geo-object; sf
                        // still refers to the point layer, where the attributes are read from.
                        editFeatureLayer = editViewMapDocumentViewModel.EditViewMapViewModel.FindTargetLayer(GeoObjectType.Multipoint);

                        EditObjectTreeItemViewModel found = editViewMapDocumentViewModel.FindObjectNode(targetObjectId)!;
                        if (found.Object!.Class!.ObjectDef!.GeoObjectDefs.Any(item =>
                                item.GeoObjectType == GeoObjectType.Multipoint) == false)
                        {
                            DialogService.Instance.ShowMessageBox(editViewMapDocumentViewModel as BaseViewModel, Strings.CurrentObjectDoesNotSupportMultiPoints, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Error);
                            return false;
                        }
                    }
                }


                // Reaching here with a null or multi-part geometry skips the merge and shows the
                // multi-part message below.
                if (mergedGeometry != null && isMultiFeaturePart == false)
                {
                    mergedGeometry = GeomUtils.MakeZMAware(mergedGeometry);
                    MapWinGIS.IShapefile sf2 = editFeatureLayer.Shapefile;

                    var targetItems = editViewMapDocumentViewModel.GetTargetItems();
                    var mergeViewModel = new MergeViewModel(dbSession, selections, editViewMapDocumentViewModel.EditViewMapViewModel, null, targetItems, targetObjectId);
                    mergeViewModel.ShowTargetObjectSelection = true;
                    mergeViewModel.ShowMoveGeoObjectButtons = false;
                    mergeViewModel.TargetFeatureLayer = editFeatureLayer;
                    mergeViewModel.TargetShapefile = editFeatureLayer.Shapefile;
                    mergeViewModel.DialogTitle = Strings.MergeGeoObjects;

                    // The user picks the target object, or cancels and nothing is merged.
                    if (DialogService.Instance.ShowDialog<Dialogs.MergeDialog>((editViewMapDocumentViewModel as BaseViewModel)!, mergeViewModel) != true)
                    {
                        return false;
                    }

                    // The handle of the feature whose attributes are copied comes from the first
                    // entry in the dialog's selection strings, and the object id comes from the
                    // target the user picked.
                    int featureHandle = Convert.ToInt32(mergeViewModel.FeatureSelectionStrings[0].Split('\t')[0].Trim());
                    int objectIdToUse = mergeViewModel.SelectedTargetItem!.Object!.ObjectId;

                    var sourceFeature = sf!.GetFeature(featureHandle);

                    var createFeature = sf2.CreateFeature();
                    // Field positions are taken to match between the source and target shapefiles:
                    // the geo-object id gets a new public id, the object id gets the chosen
                    // object, and every other field is copied by index, with null stored as
                    // DBNull.
                    for (int i = 0; i < createFeature.NumFields; i++)
                    {
                        if (i == editViewMapDocumentViewModel.EditViewMapViewModel.IdxGeoObjectId)
                        {
                            createFeature.SetInt32(i, dbSession.DbFacade.DataDAO.GetNextPublicIdForGeoObject());
                        }
                        else if (i == editViewMapDocumentViewModel.EditViewMapViewModel.IdxObjObjectId)
                        {
                            createFeature.SetInt32(i, objectIdToUse);
                        }
                        else
                        {
                            object? value = sourceFeature.GetValue(i);
                            createFeature.SetValue(i, value ?? DBNull.Value);
                        }
                    }

                    createFeature.Shape = mergedGeometry.ToShape();

                    // The method is set before the create event is raised, so the handler can tell
                    // this feature comes from a merge.
                    editViewMapDocumentViewModel.EditViewMapViewModel.CreateFeatureMethod = CreateFeatureMethod.Merge;
                    editViewMapDocumentViewModel.EditViewMapViewModel.engineEditEvents_OnCreateFeature(createFeature);

                    // The inputs are deleted through the original layer after the new feature
                    // exists, and each delete event is raised before the feature is removed.
                    foreach (int index in selectedIndexes)
                    {
                        IFeature deleteFeature = layer.GetFeature(index);
                        editViewMapDocumentViewModel.EditViewMapViewModel.engineEditEvents_OnDeleteFeature(deleteFeature);
                        deleteFeature.Delete();
                    }

                    return true;
                }

                DialogService.Instance.ShowMessageBox(editViewMapDocumentViewModel as BaseViewModel, Strings.TheGeometriesYouTryToMergeWillCreateMultiFeaturePartGeometries_CheckThatTheGeometriesIntersectWith_, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                DialogService.Instance.ShowMessageBox(editViewMapDocumentViewModel as BaseViewModel, Strings.YouNeedToSelectAtLeastTwoGeoObjectsThatYouWantToMerge, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
            }

            return false;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());

            return false;
        }
    }

    /// <summary>
    /// IsMultiFeaturePart
    /// </summary>
    /// <param name="geometry">geometry</param>
    /// <returns>bool</returns>
    private static bool IsMultiFeaturePart(NetTopologySuite.Geometries.Geometry geometry)
    {
        // A point, line or polygon counts as single-part, and any multi-part collection type
        // counts as multi-part.
        if (geometry is MultiPoint || geometry is MultiLineString || geometry is MultiPolygon)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Activate
    /// </summary>
    public override void Activate()
    {
    }

    /// <summary>
    /// Deactivate
    /// </summary>
    public override void Deactivate()
    {
    }
}
