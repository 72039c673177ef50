/*
 * Loads layers described by a QGIS layer tree, from a project or a .qlr file, into the GIS view.
 * Each layer or group is turned into an AddToGisViewDataInfo entry and handed to Add. The group
 * overload of LoadLayers walks one tree group and recurses into subgroups. It matches each tree
 * layer to its project layer entry by id and picks a loader from the layer type and data source.
 * It threads a running count through UpdateProgress, which reads the flags set by
 * SetIsLoadingProgress, so those flags should be set before loading starts. A single-layer
 * overload, SRID lookup, layout rendering and small state helpers sit alongside.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using Zentafen.Common.Entities;
using Zentafen.Common.Interfaces;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Geometry;
using Zentafen.Import;
using Zentafen.IntrasisApp.Docking;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.QGis;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIComponents.Dialogs;
using MapWinGIS;
using Microsoft.Win32;
using Newtonsoft.Json;
using Point = MapWinGIS.Point;
using DataTable = System.Data.DataTable;
using DataSet = System.Data.DataSet;
using DataColumn = System.Data.DataColumn;
using ILabelProperties = Zentafen.LibSymbol.Symbol.ILabelProperties;
using LibSymbolType = Zentafen.LibSymbol.Symbol.LibSymbolType;
using ISymbol = Zentafen.LibSymbol.Symbol.ISymbol;
using Symbol = Zentafen.LibSymbol.Symbol.Symbol;
using Shapefile = MapWinGIS.Shapefile;
using GeometryType = Zentafen.Db.Common.Entities.GeometryType;
using ColumnDataType = Zentafen.Map.ColumnDataType;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;

public partial class GISViewMapViewModel : DocumentViewModel, Zentafen.IntrasisApp.Components.Map.IMapViewModel
{
    /// <summary>
    /// Handles one tree group and returns the new running count, so the caller and nested calls
    /// share one tally. The count rises by one for each leaf layer added, and by one for a whole
    /// single-URL WMS group. For example, a call with count 3 on a group holding two vector layers
    /// returns 5. totalCount is used only to work out the progress percentage. Subgroups are loaded
    /// by calling this method again, and the count they return is stored back before the loop moves
    /// on.
    /// </summary>
    internal int LoadLayers(Zentafen.Map.QGis.QGisLayerTreeGroup layerTreeGroup,
        Zentafen.Map.QGis.QGisProjectLayersMapLayer[] projectLayers, string mapFileName,
        Zentafen.Map.Interfaces.IGroupLayer targetGroupLayer,
        TrulyObservableCollection<GISLayer> layers, int totalCount, int count,
        Zentafen.Map.QGis.QGisLayerOrder gisLayerOrder = null)
    {
        // A group with no Layers list returns the count unchanged and queues nothing, not even the
        // closing group-done entry at the end.
        if (layerTreeGroup.Layers == null)
        {
            return count;
        }

        var currentDirectory = System.IO.Directory.GetCurrentDirectory();
        Kernel32.DebugLog($"LoadLayers(, {projectLayers.Length}, \"{mapFileName})\" currentDirectory: {currentDirectory}");
        // The folder of the project file is the default base for relative data sources.
        // _ipfFileName is used when it is set; otherwise the session's IdfFile name is used.
        var ipfPath = System.IO.Path.GetDirectoryName(this._ipfFileName ?? this._dbSession.IdfFile.FileName);
        var mapDir = System.IO.Path.GetDirectoryName(mapFileName);
        string loadDatasourcePath = null;
        // loadDatasourcePath stays null when the map file is in the project folder and the target
        // is not a qlr group. Later calls then fall back to ipfPath through the `??` operator.
        if (MapUtils.IsQlrFile(mapFileName) && ipfPath != mapDir) // mapFileName is a qlr file, sources are relative to that
        {
            loadDatasourcePath = mapDir;
        }
        else if (targetGroupLayer != null && targetGroupLayer.IsQlrGroupLayer) // project layer is from a qlr file, sources  are relative to that
        {
            loadDatasourcePath = System.IO.Path.GetDirectoryName(targetGroupLayer.QlrFileName);
        }

        AddDataInfo addDataInfo;

        // When there is a target, one entry is queued before any child, so the view sees the group
        // before its layers. With a null target nothing is queued here, and later entries get a
        // null parent.
        if (targetGroupLayer != null)
        {
            if (targetGroupLayer.IsQlrGroupLayer && layerTreeGroup.Name == targetGroupLayer.Name)
            {
                // The target is the qlr group whose name matches this tree group, so the target
                // itself is queued together with the tree group.
                addDataInfo = new AddDataInfo(targetGroupLayer, layerTreeGroup);
                this.Add(new AddToGisViewDataInfo(targetGroupLayer, GisViewContentType.Layer, addDataInfo));
            }
            else if (!string.IsNullOrWhiteSpace(layerTreeGroup.groupLayer))
            {
                // The tree group names a group layer, so a new group entity takes its name,
                // visibility and expanded state. It is only passed to Add and is not attached
                // through targetGroupLayer.Add.
                addDataInfo = new AddDataInfo(
                    new Zentafen.Map.Entities.GroupLayer(false)
                    {
                        Name = layerTreeGroup.Name,
                        Visible = layerTreeGroup.Visible,
                        Expanded = layerTreeGroup.Expanded,
                    },
                    layerTreeGroup);
                this.Add(new AddToGisViewDataInfo(targetGroupLayer, GisViewContentType.Layer, addDataInfo));
            }
            else
            {
                // In every other case the target is queued under its own parent. If the tree group
                // has no children, the method stops here with the count unchanged and skips the
                // closing entry.
                addDataInfo = new AddDataInfo(targetGroupLayer.ParentGroupLayer, targetGroupLayer);
                this.Add(new AddToGisViewDataInfo(targetGroupLayer, GisViewContentType.Layer, addDataInfo));
                if (layerTreeGroup.Layers.Count == 0)
                {
                    return count;
                }
            }
        }

        // WmsUrlCount picks how WMS raster children load below. A count of exactly 1 makes the
        // whole group one WMS source. Any other count gives one WMS source per layer.
        var isWmsGroup = layerTreeGroup.IsWmsGroup;
        var wmsUrlCount = layerTreeGroup.WmsUrlCount;
        if (wmsUrlCount > 0)
        {
            Kernel32.DebugLog($"layerTreeGroup: {layerTreeGroup.Name} IsWmsGroup: {isWmsGroup}, WmsUrlCount: {wmsUrlCount}");
        }
        // With more than one WMS URL and a target present, a new group is attached to the target
        // and queued. It then replaces targetGroupLayer, so every child in this loop and the
        // closing entry land inside it.
        if (wmsUrlCount > 1)
        {
            var wmsGroupLayer = new Zentafen.Map.Entities.GroupLayer(false)
            {
                Name = layerTreeGroup.Name,
                Visible = layerTreeGroup.Visible,
                Expanded = layerTreeGroup.Expanded,
            };
            if (targetGroupLayer != null)
            {
                targetGroupLayer.Add(wmsGroupLayer);
                addDataInfo = new AddDataInfo(
                    targetGroupLayer,
                    layerTreeGroup);
                Add(new AddToGisViewDataInfo(wmsGroupLayer, GisViewContentType.Layer, addDataInfo));
                targetGroupLayer = wmsGroupLayer;
            }
        }

        // Starts at -1 so the first child gets index 0. Subgroups are counted too. The value
        // becomes ParentGroupIndex for GeoPackage and FileGDB layers that do not come from a qlr
        // file.
        var indexCounter = -1;
        foreach (var childLayer in layerTreeGroup.Layers)
        {
            indexCounter++;
            if (childLayer is QGisLayerTreeGroupLayerTreeLayer layerTreeLayer)
            {
                var stopwatch = Stopwatch.StartNew();

                // Logs the group name for these two names only. It has no effect on loading.
                if (layerTreeGroup.Name is "Jordart" or "Drone zones")
                {
                    Kernel32.DebugLog(layerTreeGroup.Name);
                }

                // Tree layers refer to project layer entries by id, and the first entry with an
                // equal id is used.
                QGisProjectLayersMapLayer mapLayer = projectLayers.FirstOrDefault(layer => layer.id == layerTreeLayer.Id);
                var mapLayerId = QGisUtils.GetGuidFromId(mapLayer.id);
                GISLayer existingGisLayer;
                // When the GUID is missing or contains "Not Set", the existing layer is found by
                // name. Otherwise it is found by LayerDef.Guid or UniqueId. The match only matters
                // for the WorkSites and Core check below.
                if (string.IsNullOrEmpty(mapLayerId) || mapLayerId.Contains("Not Set"))
                {
                    existingGisLayer = GisViewContent.Layers.FirstOrDefault(x => x.Name == mapLayer.layername);
                }
                else
                {
                    existingGisLayer = GisViewContent.Layers.FirstOrDefault(x =>
                        x.LayerDef?.Guid == mapLayerId || x.UniqueId == mapLayerId);
                }
                // Set to the map file name only when its extension, compared in lower case, is
                // .qlr, so ".QLR" also counts. Otherwise it is null.
                var fromQlr = System.IO.Path.GetExtension(mapFileName)?.ToLower() == ".qlr" ? mapFileName : null;
                var visible = layerTreeLayer.Visible;
                var expanded = layerTreeLayer.Expanded;

                // Vector sources are tested in a fixed order: shapefile, GML, an existing
                // WorkSites or Core layer, GeoPackage or FileGDB, then anything else. The first
                // test that matches wins, so a shapefile source never reaches the existing-layer
                // check.
                if (mapLayer.type == "vector")
                {
                    if (MapUtils.IsShapefileLayerSource(mapLayer.datasource))
                    {
                        // The shapefile is resolved against the qlr or group folder, or else the
                        // project folder. When a symbol exists, the Key becomes the symbol type's
                        // name; otherwise the Key is kept. The entry is queued even when shapeFile
                        // is null.
                        var shapeFile = mapLayer.GetShapefile(loadDatasourcePath ?? ipfPath);
                        var symbol = mapLayer.MapLayerRendererV2.GetSymbol(mapLayer.geometry);
                        if (shapeFile != null)
                        {
                            shapeFile.Key = symbol != null ? symbol.SymbolType.ToString() : shapeFile.Key;
                        }
                        var labelProperties = mapLayer.GetLabelProperties();
                        Add(new AddToGisViewDataInfo(shapeFile, GisViewContentType.Layer,
                            new AddDataInfo(targetGroupLayer, mapLayer, symbol, labelProperties, null, visible, expanded, fromQlr)));
                        UpdateProgress(totalCount, ++count);
                    }
                    else if (MapUtils.IsGmlFile(mapLayer.datasource))
                    {
                        // A GML layer is resolved against ipfPath only, even when
                        // loadDatasourcePath is set.
                        var ogrLayer = mapLayer.GetOgrLayer(ipfPath);
                        var symbol = mapLayer.MapLayerRendererV2.GetSymbol(mapLayer.geometry);
                        var labelProperties = mapLayer.GetLabelProperties();
                        Add(new AddToGisViewDataInfo(ogrLayer, GisViewContentType.Layer,
                            new AddDataInfo(targetGroupLayer, mapLayer, symbol, labelProperties, null, visible, expanded, fromQlr)));
                        UpdateProgress(totalCount, ++count);
                    }
                    else if (existingGisLayer?.GisLayerType is GisLayerType.WorkSites or GisLayerType.Core)
                    {
                        // An existing WorkSites or Core layer is queued as the project layer entry
                        // itself, with an empty string and without label properties or fromQlr.
                        var symbol = mapLayer.MapLayerRendererV2.GetSymbol(mapLayer.geometry);
                        Add(new AddToGisViewDataInfo(mapLayer, GisViewContentType.Layer,
                            new AddDataInfo(targetGroupLayer, string.Empty, symbol, visible, expanded)));
                        UpdateProgress(totalCount, ++count);
                    }
                    else if (MapUtils.IsGpkgPath(mapLayer.datasource) || MapUtils.IsFileGdbPath(mapLayer.datasource))
                    {
                        string layersUsed;
                        // GeoPackage and FileGDB layers are resolved with both the project folder
                        // and the qlr or group folder.
                        var ogrLayer = mapLayer.GetOgrLayer(ipfPath, loadDatasourcePath, out layersUsed);
                        var symbol = mapLayer.MapLayerRendererV2.GetSymbol(mapLayer.geometry);
                        if (ogrLayer != null)
                        {
                            // Labels layers keep the DynamicLoading value the OGR layer already
                            // has. All other layers take it from the global option.
                            if (!mapLayer.IsLabelsLayer())
                            {
                                ogrLayer.DynamicLoading = Zentafen.Common.ZentafenOptions.QlrDynamicLoading;
                            }
                            ogrLayer.Key = symbol != null ? symbol.SymbolType.ToString() : ogrLayer.Key;
                        }
                        else
                        {
                            // A null OGR layer is only logged. It is still queued and counted
                            // below.
                            Kernel32.DebugLog("ogrLayer is null for datasource: " + mapLayer.datasource);
                        }

                        // For a layer loaded from a qlr file whose data source is not relative,
                        // the path is rewritten from the site path and the qlr file. It is stored
                        // back on mapLayer, so the AddDataInfo built next carries the new path.
                        if (!string.IsNullOrWhiteSpace(fromQlr) && !QGisUtils.IsRelativePath(mapLayer.datasource, false))
                        {
                            var updatedPath = mapLayer.datasource.UpdateRelativePath(this.DbSession.IdfFile.SitePath, fromQlr);
                            mapLayer.datasource = updatedPath;
                        }

                        var labelProperties = mapLayer.GetLabelProperties();
                        addDataInfo = new AddDataInfo(targetGroupLayer, mapLayer,
                            symbol, labelProperties, mapLayer.datasource, visible, expanded, fromQlr);
                        // ParentGroupIndex is set only outside qlr loading. It is this child's
                        // position among all children of the group.
                        if (fromQlr == null)
                        {
                            addDataInfo.ParentGroupIndex = indexCounter;
                        }
                        Add(new AddToGisViewDataInfo(ogrLayer, GisViewContentType.Layer, addDataInfo));
                        UpdateProgress(totalCount, ++count);
                    }
                    else
                    {
                        // The fallback vector case passes the layer's Aliases into GetSymbol,
                        // which no other branch does.
                        var symbol = mapLayer.MapLayerRendererV2.GetSymbol(mapLayer.geometry, mapLayer.Aliases);
                        Add(new AddToGisViewDataInfo(mapLayer, GisViewContentType.Layer,
                            new AddDataInfo(targetGroupLayer, string.Empty, symbol, visible, expanded, fromQlr)));
                        UpdateProgress(totalCount, ++count);
                    }
                }
                else if (mapLayer.type == "raster")
                {
                    // WMS rasters go through a WmsSource. Any other raster is loaded with
                    // GetImage.
                    if (QGisUtils.IsWmsSource(mapLayer.datasource))
                    {
                        if (layerTreeGroup.WmsUrlCount == 1) // The case when the whole groups is added to the map
                        {
                            expanded = layerTreeGroup.Expanded;
                        }

                        // For a single WMS URL, one source stands for the whole group. It is named
                        // after the group, or after the layer when the group name is empty. It
                        // uses the group's visibility.
                        if (wmsUrlCount == 1)
                        {
                            var wmsSource = mapLayer.GetWmsSource(layerTreeGroup.Name, GetSrid());
                            if (wmsSource != null)
                            {
                                wmsSource.Name = !String.IsNullOrEmpty(layerTreeGroup.Name)
                                    ? layerTreeGroup.Name
                                    : mapLayer.layername;

                                // For example, if the children have ids a, b and c, and a and c
                                // are raster entries in projectLayers, groupMapLayers holds just
                                // those two.
                                var layerIds = layerTreeGroup.Layers.Select(lyr => lyr.Id).ToList();
                                var groupMapLayers = projectLayers.Where(lyr => lyr.type == "raster" && layerIds.Contains(lyr.id))
                                    .ToList();
                                var wmsLayers = QGisUtils.GetWmsLayers(projectLayers, layerTreeGroup);
                                Add(new AddToGisViewDataInfo(wmsSource, GisViewContentType.Layer,
                                    new AddDataInfo(targetGroupLayer, groupMapLayers, wmsLayers, expanded,
                                        layerTreeGroup.Visible)));
                                UpdateProgress(totalCount, ++count);
                                // Ends the foreach after the first WMS child, whether or not it
                                // succeeded, so the other children are not visited. The timing log
                                // is skipped too, but the closing group-done entry below is still
                                // queued.
                                break;
                            }
                            else
                            {
                                Kernel32.DebugLog("Failed to create WmsSource for layer: " + mapLayer.layername +
                                                  " with datasource: " + mapLayer.datasource);
                                break;
                            }
                        }
                        else
                        {
                            // With any other URL count, each WMS layer gets its own source. Its
                            // layer names come from the original data source split at commas, so
                            // "roads,rivers" gives two names.
                            var wmsSource = mapLayer.GetWmsSource(mapLayer.layername, GetSrid());
                            if (wmsSource != null)
                            {
                                var wmsLayerNames = Zentafen.Map.QGis.QGisUtils.GetLayersFromSource(mapLayer.OriginalDataSource).Split(',').ToList();
                                Add(new AddToGisViewDataInfo(wmsSource, GisViewContentType.Layer,
                                new AddDataInfo(targetGroupLayer, mapLayer, wmsLayerNames, expanded, visible, true)));
                                UpdateProgress(totalCount, ++count);
                            }
                            else
                            {
                                Kernel32.DebugLog("Failed to create WmsSource for layer: " + mapLayer.layername + " with datasource: " + mapLayer.datasource);
                            }
                        }
                    }
                    else
                    {
                        // A non-WMS raster is resolved from the map file name rather than from a
                        // folder.
                        var gdalRaster = mapLayer.GetImage(mapFileName);
                        Add(new AddToGisViewDataInfo(gdalRaster, GisViewContentType.Layer,
                            new AddDataInfo(targetGroupLayer, mapLayer, visible)));
                        UpdateProgress(totalCount, ++count);
                    }
                }

                stopwatch.Stop();
                // Logs the time per tree layer in seconds. For example, 1250 ms is logged as 1.25.
                var elapsedSeconds = stopwatch.ElapsedMilliseconds / 1000.0;
                Kernel32.DebugLog($"LoadLayers() added {layerTreeLayer.Name} in {elapsedSeconds} seconds");
            }
            else if (childLayer is QGisLayerTreeGroup fileGroup)
            {
                // For a qlr subgroup, fromQlr is taken from an already loaded layer whose source
                // path and name match the subgroup's first tree layer. Failing that, it is the
                // subgroup's own groupLayer.
                string fromQlr = null;
                if (IsFromQlrFile(fileGroup))
                {
                    var layer = fileGroup.Layers.OfType<QGisLayerTreeGroupLayerTreeLayer>().FirstOrDefault();
                    var projLayer = layer != null
                        ? layers.FirstOrDefault(lyr => (lyr.GISTable?.Source.Path == layer.source && lyr.Name == layer.Name))
                        : null;
                    if (projLayer != null)
                    {
                        fromQlr = projLayer.FromQlr;
                    }
                    else if (MapUtils.IsQlrFile(fileGroup.groupLayer))
                    {
                        fromQlr = fileGroup.groupLayer;
                    }
                }

                Zentafen.Map.Interfaces.IGroupLayer iGroupLayer = null;
                // A non-WMS subgroup gets a new group entity that is tracked for visibility
                // changes and attached to the target when one exists. Its QlrFileName falls back
                // to groupLayer. A WMS subgroup reuses the target, so its layers sit directly in
                // the current group. Without a target, iGroupLayer stays null.
                if (!fileGroup.IsWmsGroupLayer())
                {
                    iGroupLayer = new Zentafen.Map.Entities.GroupLayer(false)
                    {
                        Name = fileGroup.Name,
                        Visible = fileGroup.Visible,
                        Expanded = fileGroup.Expanded,
                        QlrFileName = fromQlr ?? fileGroup.groupLayer
                    };
                    TrackVisibilityChanged(iGroupLayer);
                    if (targetGroupLayer != null)
                    {
                        targetGroupLayer.Add(iGroupLayer);
                    }
                }
                else if (targetGroupLayer != null)
                {
                    iGroupLayer = targetGroupLayer;
                }

                // The recursion gets the same project layers, map file and loaded-layer list. The
                // count it returns replaces the local one, so progress keeps rising across nested
                // groups.
                count = LoadLayers(fileGroup, projectLayers, mapFileName,
                    iGroupLayer,
                    layers, totalCount, count);
            }
        }

        // After all children, a closing entry with GroupLayerDone set is queued for the current
        // target. This may be the WMS group that replaced it above, or null.
        addDataInfo = new AddDataInfo(targetGroupLayer, layerTreeGroup);
        addDataInfo.GroupLayerDone = true;
        this.Add(new AddToGisViewDataInfo(targetGroupLayer, GisViewContentType.Layer,
            addDataInfo));
        return count;
    }

    /// <summary>
    /// Returns the EPSG code of the map control's spatial reference when there is one. Otherwise it
    /// reads the coordinate system attribute of the database system object, and uses 3006 when that
    /// attribute is null.
    /// </summary>
    private int GetSrid()
    {
        if (_mapControl?.SpatialReference != null)
        {
            return _mapControl.SpatialReference.GetEpsgCode();
        }

        return _dbSession.DbFacade.GetSystemObject()
               .GetIntAttributeValue(SystemDefinitions.AttributeCoordinateSystemMetaId, true) ?? 3006;
    }

        /// <summary>
        /// Stores the two flags that UpdateProgress reads for its label text and its percentage
        /// scale.
        /// </summary>
        public void SetIsLoadingProgress(bool isLoadingProgress, bool limitedRange)
    {
        _isLoadingProgress = isLoadingProgress;
        _limitedRange = limitedRange;
    }

    /// <summary>
    /// Does nothing while no progress dialog is open. The percentage is scaled to 25 or 100. For
    /// example, count 5 of totalCount 20 gives 6.25 with a limited range and 25 without. Because
    /// the division is done in double, a totalCount of 0 gives an infinite or NaN value rather than
    /// an exception.
    /// </summary>
    private void UpdateProgress(int totalCount, int count)
    {
        if (!ProgressDialogManager.IsOpen)
        {
            return;
        }

        var percentage = (double)count / totalCount * (_limitedRange ? 25 : 100);
        string text = _isLoadingProgress ? Strings.LoadingLayers_0_of_1 : Strings.InitializingLayers_0_of_1;
        ProgressDialogManager.UpdateProgress(percentage, text, count, totalCount);
    }

    /// <summary>
    /// True when the group's groupLayer value names a qlr file, as judged by MapUtils.IsQlrFile.
    /// </summary>
    internal bool IsFromQlrFile(Zentafen.Map.QGis.QGisLayerTreeGroup subTreeGroup)
    {
        return MapUtils.IsQlrFile(subTreeGroup.groupLayer);
    }

    /// <summary>
    /// Loads one tree layer into the target group. It reports no progress, returns no count and
    /// queues no group-done entry. It differs from the group overload in a few ways. The qlr base
    /// folder comes only from mapFileName. GeoPackage and FileGDB are tested before GML. Shapefiles
    /// are resolved from mapFileName itself.
    /// </summary>
    internal void LoadLayers(Zentafen.Map.Interfaces.IGroupLayer targetGroupLayer,
        Zentafen.Map.QGis.QGisLayerTreeGroupLayerTreeLayer layerTreeLayer,
        Zentafen.Map.QGis.QGisProjectLayersMapLayer[] projectLayers, string mapFileName,
        Zentafen.Map.QGis.QGisLayerOrder qgisLayerOrder = null)
    {
        // The project file folder is the default base, chosen as in the group overload.
        var ipfPath = System.IO.Path.GetDirectoryName(_ipfFileName ?? _dbSession.IdfFile.FileName);
        var mapDir = System.IO.Path.GetDirectoryName(mapFileName);
        string loadDatasourcePath = null;
        if (MapUtils.IsQlrFile(mapFileName)) // mapFileName is a qlr file, sources are relative to that
        {
            if (ipfPath != mapDir)
            {
                // Here the qlr folder is used as the base, as in the group overload.
                loadDatasourcePath = mapDir;
            }
        }

        // The project layer entry and the existing GIS layer are matched exactly as in the group
        // overload. The match only matters for the WorkSites and Core check.
        QGisProjectLayersMapLayer mapLayer = projectLayers.FirstOrDefault(layer => layer.id == layerTreeLayer.Id);
        var mapLayerId = QGisUtils.GetGuidFromId(mapLayer.id);
        GISLayer existingGisLayer;
        if (string.IsNullOrEmpty(mapLayerId) || mapLayerId.Contains("Not Set"))
        {
            existingGisLayer = GisViewContent.Layers.FirstOrDefault(x => x.Name == mapLayer.layername);
        }
        else
        {
            existingGisLayer = GisViewContent.Layers.FirstOrDefault(x =>
                x.LayerDef?.Guid == mapLayerId || x.UniqueId == mapLayerId);
        }

        if (mapLayer.type == "vector")
        {
            var visible = layerTreeLayer.Visible;
            var expanded = layerTreeLayer.Expanded;
            if (MapUtils.IsShapefileLayerSource(mapLayer.datasource))
            {
                // The shapefile is resolved from the map file name, not from the base folder used
                // by the group overload.
                var shapeFile = mapLayer.GetShapefile(mapFileName);
                var symbol = mapLayer.MapLayerRendererV2.GetSymbol(mapLayer.geometry);
                if (shapeFile != null)
                {
                    shapeFile.Key = symbol == null ? shapeFile.Key : symbol.SymbolType.ToString();
                }

                Add(new AddToGisViewDataInfo(shapeFile, GisViewContentType.Layer,
                    new AddDataInfo(targetGroupLayer, mapLayer, symbol, visible, expanded)));
            }
            else if (existingGisLayer?.GisLayerType is GisLayerType.WorkSites or GisLayerType.Core)
            {
                var symbol = mapLayer.MapLayerRendererV2.GetSymbol(mapLayer.geometry);
                Add(new AddToGisViewDataInfo(mapLayer, GisViewContentType.Layer,
                    new AddDataInfo(targetGroupLayer, string.Empty, symbol, visible, expanded)));
            }
            else if (MapUtils.IsGpkgPath(mapLayer.datasource) || MapUtils.IsFileGdbPath(mapLayer.datasource))
            {
                // Here layersUsed is passed to AddDataInfo, where the group overload passes the
                // data source path instead.
                var ogrLayer = mapLayer.GetOgrLayer(ipfPath, loadDatasourcePath, out var layersUsed);
                var symbol = mapLayer.MapLayerRendererV2.GetSymbol(mapLayer.geometry);
                if (ogrLayer != null)
                {
                    ogrLayer.Key = symbol == null ? ogrLayer.Key : symbol.SymbolType.ToString();
                }

                var labelProperties = mapLayer.GetLabelProperties();
                Add(new AddToGisViewDataInfo(ogrLayer, GisViewContentType.Layer,
                    new AddDataInfo(targetGroupLayer, mapLayer, symbol, labelProperties, layersUsed, visible, expanded)));
            }
            else if (MapUtils.IsGmlFile(mapLayer.datasource))
            {
                // The GML layer is opened from its own data source string, with no base folder.
                var ogrLayer = mapLayer.GetOgrLayer(mapLayer.datasource);
                var symbol = mapLayer.MapLayerRendererV2.GetSymbol(mapLayer.geometry);
                // A GML layer that cannot be opened is logged and skipped.
                if (ogrLayer == null)
                {
                    Kernel32.DebugLog("ogrLayer is null for datasource: " + mapLayer.datasource);
                    return;
                }
                ogrLayer.Key = symbol == null ? ogrLayer.Key : symbol.SymbolType.ToString();
                var labelProperties = mapLayer.GetLabelProperties();
                Add(new AddToGisViewDataInfo(ogrLayer, GisViewContentType.Layer,
                    new AddDataInfo(targetGroupLayer, mapLayer, symbol, labelProperties, mapLayer.datasource, visible, expanded)));
            }
            else
            {
                var symbol = mapLayer.MapLayerRendererV2.GetSymbol(mapLayer.geometry, mapLayer.Aliases);
                Add(new AddToGisViewDataInfo(mapLayer, GisViewContentType.Layer,
                    new AddDataInfo(targetGroupLayer, string.Empty, symbol, visible, expanded)));
            }
        }
        else if (mapLayer.type == "raster")
        {
            var visible = layerTreeLayer.Visible;
            var expanded = layerTreeLayer.Expanded;
            if (QGisUtils.IsWmsSource(mapLayer.datasource))
            {
                // The source name becomes the layer name when that is not null. Its WMS layers
                // come from this one map layer only.
                var wmsSource = mapLayer.GetWmsSource(mapLayer.layername, GetSrid());
                if (wmsSource != null)
                {
                    wmsSource.Name = mapLayer.layername ?? wmsSource.Name;
                    var layers = QGisUtils.GetWmsLayers(mapLayer);
                    Add(new AddToGisViewDataInfo(wmsSource, GisViewContentType.Layer,
                        new AddDataInfo(targetGroupLayer, mapLayer, layers, expanded, visible)));
                }
                else
                {
                    Kernel32.DebugLog("Failed to create WmsSource for layer: " + mapLayer.layername + " with datasource: " + mapLayer.datasource);
                }
            }
            else
            {
                // The null cast to List<string> picks the AddDataInfo overload that takes a list.
                // The argument order here is expanded, then visible.
                var gdalRaster = mapLayer.GetImage(mapFileName);
                Add(new AddToGisViewDataInfo(gdalRaster, GisViewContentType.Layer,
                    new AddDataInfo(targetGroupLayer, mapLayer, (List<string>)null, expanded, visible)));
            }
        }
    }

    /// <summary>
    /// Clears _externalLayersGroup only when the removed group has the same UniqueId. Any other
    /// group leaves it as it is. groupLayer is dereferenced, so it must not be null.
    /// </summary>
    public void GroupLayerRemoved(IGroupLayer groupLayer)
    {
        if (_externalLayersGroup?.UniqueId == groupLayer.UniqueId)
        {
            _externalLayersGroup = null;
        }
    }

    /// <summary>
    /// Stores the flag in _onLoadingDbRootNodeVisible.
    /// </summary>
    internal void SetDbRootNodeVisible(bool dbRootNodeVisible)
    {
        _onLoadingDbRootNodeVisible = dbRootNodeVisible;
    }

    /// <summary>
    /// Pairs a class definition with a geometry type. Both are set once in the constructor and are
    /// read-only afterwards.
    /// </summary>
    private class ClassLayerInfo
    {
        public IClassDef ClassDef { get; }
        public GeometryType GeometryType { get; }

        public ClassLayerInfo(IClassDef classDef, GeometryType geometryType)
        {
            ClassDef = classDef;
            GeometryType = geometryType;
        }
    }

    public QGisLayerTreeGroup GetLoadingLayerTreeGroup()
    {
        return _loadingLayerTreeGroup;
    }

    /// <summary>
    /// Renders the current map to a bitmap of the given pixel size. The extents are built from the
    /// current center and scale at 96 DPI. _ignoreExtentUpdated stays true during rendering and is
    /// reset in finally, even on failure. Any exception is logged and null is returned.
    /// </summary>
    public BitmapImage RenderToLayout(int mapWidth, int mapHeight)
    {
        _ignoreExtentUpdated = true;
        try
        {
            var extents = MapUtils.CreateExtentsFromCenterScaleAndPixels(MapControl.Extents.Center,
                MapControl.CurrentScale, mapWidth, mapHeight, 96);
            return MapUtils.GetBitmapImage(MapControl.Map, extents, mapWidth);
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            return null;
        }
        finally
        {
            _ignoreExtentUpdated = false;
        }
    }

    /// <summary>
    /// Keys that differ only in letter case map to the same entry.
    /// </summary>
    private static readonly ConcurrentDictionary<string, object> _dataSourceLocks = new(StringComparer.OrdinalIgnoreCase);
}
