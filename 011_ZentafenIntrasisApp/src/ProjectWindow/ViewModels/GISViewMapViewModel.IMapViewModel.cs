using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.Map;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;

/// <summary>
/// Document containing MapControl and Layers.
/// </summary>
public partial class GISViewMapViewModel : DocumentViewModel, IMapViewModel
{
    #region Public Methods

    public void LayerRemoved(ILayer layer)
    {
        
        try
        {

            GISLayer? layerPart = _gisViewViewModel.GisViewContent.Layers.FirstOrDefault(l => MapUtils.IsLayersEqual(l.Layer, layer));

            if (layerPart != null)
            {
                GisViewContent.Layers.Remove(layerPart);
            }


            if (layer is IGroupLayer groupLayer)
            {
                //
                // CollectionChanged with Action.Remove, would call LayerRemoved again
                // So keep track of layers removed in a temp List<>
                List<ILayer> tempLayers = new List<ILayer>();
                for (int i = 0; i < groupLayer.Count; i++)
                {
                    tempLayers.Add(groupLayer.Layer[i]);
                }

                groupLayer.Clear();


                foreach (var l in tempLayers)
                {
                    // Recurses so nested groups are emptied depth-first and each leaf layer is
                    // released once.
                    LayerRemoved(l);
                }

                // If the removed group is one of the held group references, that reference is set
                // to null so it no longer points at a removed group.
                if (_databaseLayersGroup != null && MapUtils.IsLayersEqual(layer, _databaseLayersGroup))
                {
                    _databaseLayersGroup = null;
                }

                if (_selectionFolderGroup != null && MapUtils.IsLayersEqual(layer, _selectionFolderGroup))
                {
                    _selectionFolderGroup = null;
                }

                if (_externalLayersGroup != null && MapUtils.IsLayersEqual(layer, _externalLayersGroup))
                {
                    _externalLayersGroup = null;
                }

            }
            else if (layer != null)
            {
                // Only non-group layers are released here. Groups are just emptied, and their
                // children are released through the recursion.
                MapUtils.ReleaseLayers([layer]);
            }

        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
        }

    }

    public void UpdateLayerRendering(ILayer layer)
    {
        try
        {

            if (layer is IFeatureLayer flayer)
            {

                var layerPart = GisViewContent.Layers.FirstOrDefault(t => MapUtils.IsLayersEqual(t.Layer, layer));

                if (layerPart != null && flayer != null)
                {
                    ISymbol symbol = null;


                    //
                    // Normally uses GISLayer.LayerDef where LayerDef contains the classes/subclasses to include in this layer (folder).
                    // If GisDbObject is saved while they are different then IntrasisSubClassColorRenderer is used instead.

                    // IntrasisSubClassColorRenderer is used typically when a standard folder with multiple classes is saved as GISDbObject.
                    if(layerPart.IntrasisRendererType == GISLayer.IntrasisSubClassColorRenderer)
                    {
                        symbol = MakeSubClassColorSymbol(_dbSession, layer, layerPart);
                    }
                    else // LayerDef is used / GisDbObject is not defined or does not differ from LayerDef.
                    {
                        var geomType = flayer.GeometryType;
                        // Label layers are symbolized with the line geometry type.
                        geomType = geomType == GeometryType.Label ? GeometryType.LineString : geomType;

                        if (layerPart.LayerDef.SpecialLayerQuery == SpecialLayerQuery.AllGeoObjectsInDb)   // All Classes
                        {

                            List<IClassDef> classDefs = _gisDb.GeometryClasses[geomType].Select(classId => _dbSession.DbFacade.Get<IClassDef>(classId)).ToList();

                            HashSet<int> subtypesForClasses = _gisDb.GetSymbolsForClasses(_gisDb.GeometryClasses[geomType], geomType);

                            symbol = SymbolsUtils.MakeUniqueValueSymbol(classDefs, subtypesForClasses, geomType);
                        }
                        else if (layerPart.LayerDef.SpecialLayerQuery == SpecialLayerQuery.LayerDefBased) // Query (Classes, subClass)
                        {
                            // Subclass
                            if (layerPart.LayerDef.SubClassId > 0)
                            {
                                ISubClassDef subClass = _dbSession.DbFacade.Get<ISubClassDef>(layerPart.LayerDef.SubClassId);

                                List<IClassDef> classDefs = new List<IClassDef>();

                                // The subclass's parent class is passed as the single class, with
                                // subtypes limited to that one subclass.
                                classDefs.Add(subClass.Class);

                                HashSet<int> subtypes = _gisDb.GetSymbolsForSubClasses(new List<int> {layerPart.LayerDef.SubClassId}, geomType);

                                symbol = SymbolsUtils.MakeUniqueValueSymbol(classDefs, subtypes, geomType);
                            }
                            else if (layerPart.LayerDef.ClassId > 0) // Class
                            {
                                IClassDef classDef = _dbSession.DbFacade.Get<IClassDef>(layerPart.LayerDef.ClassId);

                                List<IClassDef> classDefs = new List<IClassDef>();

                                classDefs.Add(classDef);

                                HashSet<int> subtypes = _gisDb.GetSymbolsForClasses(new List<int> {layerPart.LayerDef.ClassId}, geomType);

                                symbol = SymbolsUtils.MakeUniqueValueSymbol(classDefs, subtypes, geomType);
                            }
                        }
                    }


                    // The symbol is assigned and the map redrawn only when one was built.
                    if (symbol != null)
                    {
                        flayer.Symbol = symbol;

                        _mapControl.Refresh();
                    }
                }
            }
        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
        }


        // Project content doc mod Flag
        GisViewContent.IsMapDocumentDirty = true;
    }

    public void RefreshMap()
    {
        _mapControl.Refresh();
    }

    public IFeatureLayer? GetDrawLayer(DrawLayerType drawLayerType)
    {
        return _mapControl.GetDrawLayer(drawLayerType);
    }

    /// <summary>
    /// Checks for selected graphics in all visible layers and deletes the selected shapes and their labels.
    /// </summary>
    public void DeleteButtonClick()
    {


        int num = SelectedGraphicsElementCount(out List<IFeatureLayer> layers);

        // Nothing is selected, so no layer, label or draw-layer state is touched.
        if (num <= 0)
        {
            return;
        }



        //
        // Find the Layers with selected shapes and delete the shapes.
        // Also delete the Labels and all layers that have CellValue as row.
        // Index key relates back to RowID.
        foreach (var fLayer in layers)
        {

            // Only the Editing draw layer has a drawing-label set; for other layers labels is null
            // and only shapes are deleted.
            MapWinGIS.Labels? labels = fLayer.ToDrawLayerType() == DrawLayerType.Label ? MapControl.Map.DrawingLabels[MapControl.GetTextDrawingLayerHandle()] : null;

            if (labels == null)
            {
                Kernel32.DebugLog($"DeleteButtonClick(): {fLayer.Name}  NumShapes: {fLayer.NumShapes}  SelectionCount: {fLayer.SelectionCount}");
            }
            else
            {
                Kernel32.DebugLog($"DeleteButtonClick(): {fLayer.Name}  NumShapes: {fLayer.NumShapes}  SelectionCount: {fLayer.SelectionCount}  labels.Count: {labels.Count}");
            }



            int delCount = 0;

            MapUtils.DumpFieldsEx(fLayer.Shapefile, "DeleteButtonClick()");

            // Dequeue keys for labels that are hidden. Allow new hidden-labels to be built for undo.
            var numKeys = fLayer.GetSelectHiddenLabels().OrderDescending();
            var selectHiddenLabels = numKeys.ToQueue(false);
            // Holds the key values of deleted shapes and passed hidden labels; the label pass
            // below matches label keys against it.
            HashSet<int> removed = new HashSet<int>();


            // Walks shapes from last to first so EditDeleteShape(i) never shifts the indices still
            // to be visited. The hidden-label queue is in descending key order, so the same
            // backward walk drains it in step.
            for (int i = fLayer.Shapefile.NumShapes - 1; i >= 0; i--)
            {
                // Shape selected?
                int keyValue = Convert.ToInt32(fLayer.Shapefile.CellValue[WpfMapControl.IdxKey, i]);

                // Hidden-label keys greater than the current shape's key are added to the removed
                // set as the walk passes them. Keys no lower than the lowest shape key are
                // drained here; keys below it are drained after the walk.
                while (selectHiddenLabels.Count > 0 && selectHiddenLabels.Peek() > keyValue)
                {
                    var label = selectHiddenLabels.Dequeue();

                    removed.Add(label);
                }

                if (fLayer.Shapefile.ShapeSelected[i])
                {
                    fLayer.Shapefile.EditDeleteShape(i);
                    removed.Add(keyValue);
                    ++delCount;
                }
            }

            while (selectHiddenLabels.Count > 0)
            {
                removed.Add(selectHiddenLabels.Dequeue());
            }


            if (labels != null)
            {
                // Remove the labels for deleted shapes.
                List<int> removeLabels = new();

                for (int i = 0; i < labels.Count; i++)
                {
                    var l = labels.Label[i, 0];
                    // Labels with an empty or non-numeric key are kept; only integer keys found in
                    // the removed set are dropped.
                    if (!string.IsNullOrWhiteSpace(l.Key) &&
                        int.TryParse(l.Key, out int key)
                        && removed.Contains(key))
                    {
                        removeLabels.Add(i);
                    }
                }

                // Labels are removed from the highest index down so the indices gathered above
                // stay valid while removing.
                foreach (int labelIndex in removeLabels.OrderDescending())
                {
                    labels.RemoveLabel(labelIndex);
                }
            }


            // if label, then label Count = Shapefile Count, because we removed all
            // of the selected shapes.
            // Renumber shapes, labels and records to be in sequence.
            if (labels != null)
            {
                // Reads label i for every remaining shape i, so this relies on the label count
                // being at least NumShapes after the removals. Shape i's category and the value in
                // field 0 are both set to i, so they run 0, 1, 2 with no gaps.
                for (int i = 0; i < fLayer.Shapefile.NumShapes; i++)
                {
                    var l = labels.Label[i, 0];
                    l.Category = i;
                    fLayer.Shapefile.EditCellValue(0, i, l.Category);
                }

                Kernel32.DebugLog($"DeleteButtonClick(): {fLayer.Name} done!  NumShapes: {fLayer.NumShapes}  SelectionCount: {fLayer.SelectionCount}  labels.Count: {labels.Count}  deletedCount: {delCount}");
            }
            else
            {
                Kernel32.DebugLog($"DeleteButtonClick(): {fLayer.Name} done!  NumShapes: {fLayer.NumShapes}  SelectionCount: {fLayer.SelectionCount}  deletedCount: {delCount}");

            }

            // Selection state for hidden and selected labels is cleared once this layer's
            // deletions are done, so stale keys don't carry over to the renumbered shapes.
            fLayer.SetSelectHiddenLabels(null);
            _mapControl.SetSelectedLabels(new HashSet<int>(), fLayer.LayerHandle);

        }


        // See if the new shapes was in progress.
        GetDrawLayer(DrawLayerType.Point)?.Shapefile?.EditClear();

        GetDrawLayer(DrawLayerType.Polyline)?.Shapefile?.EditClear();

        GetDrawLayer(DrawLayerType.Polygon)?.Shapefile?.EditClear();
        

        MapToolsContainer.DeleteButtonClick();


        MapControl.Refresh();

    }

    public void DumpTocLayers()
    {
        _gisViewViewModel?.DumpTocLayers();
    }

    public IList<ILayer> SelectableLayers => _gisViewViewModel.SelectableLayers;
    public IList<IGroupLayer> SelectableRasterGroupLayers => _slClassRasterGroupLayers.Values;



    public GISViewControlManager GetControlManager() { return _controlManager; }


    #endregion


}
