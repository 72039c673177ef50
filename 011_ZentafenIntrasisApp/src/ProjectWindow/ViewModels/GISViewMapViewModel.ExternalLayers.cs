/*
 * Loads external data into the map view and keeps the map control, its group layers and the
 * document's layer list (GisViewContent.Layers) in step. Shapefiles and OGR layers are added to
 * the map control, wrapped in FeatureLayer objects and then matched to an existing GISLayer entry
 * (by guid first, then by name) or registered as a new content entry. Each layer is then placed
 * into a group layer or the top-level layer list. A QLR group layer can be torn down and reloaded
 * against a new gpkg file. Database classes can be added from the current session or from another
 * database session. The shared fields _externalLayersGroup, _databaseLayersGroup and
 * _ignoreLayerReorder are updated along the way. The loading methods catch every exception and
 * write it to the debug log instead of rethrowing.
 */
using AxMapWinGIS;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Docking;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.QGis;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using Zentafen.Geometry;
using MapWinGIS;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using GeomType = Zentafen.Db.Common.GeoObjectType;
using GeometryType = Zentafen.Db.Common.Entities.GeometryType;
using Zentafen.Map.Map;
using Zentafen.Translations;
using System.Windows;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;
public partial class GISViewMapViewModel : DocumentViewModel, IMapViewModel
{
    /// <summary>
    /// Rebuilds a QLR group layer in place: detaches it from its parent group or the map control,
    /// drops its content entries, reloads the QLR file with its data source redirected to
    /// gpkgFileName, and loads it again under the same parent. The parent is read before detaching;
    /// when there is none, _externalLayersGroup becomes the reload target.
    /// </summary>
    public void RepairQlrGroupLayer(IGroupLayer groupLayer, string gpkgFileName)
    {
        try
        {
            var sw = Stopwatch.StartNew();
            // The map window stays locked for the whole rebuild, and the finally block unlocks it
            // even when loading throws.
            _mapControl.Map.LockWindow(tkLockMode.lmLock);

            var parent = groupLayer.ParentGroupLayer ?? _externalLayersGroup;
            groupLayer.ParentGroupLayer?.Layer.Remove(groupLayer);
            if (groupLayer.ParentGroupLayer == null)
            {
                _mapControl!.RemoveLayer(groupLayer);
            }
            
            // ToList takes a snapshot so entries can be removed while looping. Every entry with
            // the group's name is removed, not just the first one.
            foreach (var l in GisViewContent.Layers.Where(x=>x.Name == groupLayer.Name).ToList())
            {
                GisViewContent.Layers.Remove(l);
            }

            var qlr = QGisImport.LoadQlrFile(groupLayer.GetQlrFileName());
            // The data source is resolved relative to the map file's folder, or to the project
            // file's folder when no map file is set.
            var projFolder = Path.GetDirectoryName(GisViewContent.MapFileName ?? GisViewContent.ZentafenProject.IpfFilePath);
            QGisUtils.UpdateDataSource(qlr, groupLayer, projFolder, gpkgFileName);
            LoadQlrFileGroupLayer(qlr, groupLayer.QlrFileName, groupLayer, parent);

            sw.Stop();
            // Milliseconds become seconds, e.g. 2500 ms is logged as 2.5.
            var elapsedSeconds = sw.ElapsedMilliseconds / 1000.0;
            Kernel32.DebugLog($"RepairQlrGroupLayer(\"{groupLayer.QlrFileName}\", \"{gpkgFileName}\") done in {elapsedSeconds} seconds");
        }
        catch (Exception X)
        {
            Kernel32.DebugLog(X.ToString());
        }
        finally
        {
            _mapControl.Map.LockWindow(tkLockMode.lmUnlock);
        }
    }

    #region Load Files

    /// <summary>
    /// Wraps a shapefile already opened by the caller. The group is chosen in this order: an
    /// existing map-control group with the requested name (which updates the external or database
    /// group field), then the supplied group when no external group exists yet (it is added to the
    /// map and becomes the external group), and otherwise the current _externalLayersGroup, which
    /// may be null.
    /// </summary>
    internal void AddExternalLayer(MapWinGIS.IShapefile shapefile, AddDataInfo addDataInfo, ISymbol? symbol)
    {
        try
        {
            var mapLayer = addDataInfo.MapLayer;
            GISLayer? docDef = null;

            IGroupLayer? grpLayer = _mapControl.GetLayer(addDataInfo.GroupLayer?.Name) as GroupLayer;
            if (grpLayer != null)
            {
                if (grpLayer.Name == Strings.ExternalLayers)
                {
                    _externalLayersGroup = grpLayer;
                }
                else
                {
                    _databaseLayersGroup = grpLayer;
                }
            }
            else if (addDataInfo.GroupLayer != null && _externalLayersGroup == null)
            {
                _externalLayersGroup = addDataInfo?.GroupLayer;
                // The reorder-ignore flag is raised only around the AddLayer call for the group
                // itself.
                _ignoreLayerReorder = true;
                _mapControl.AddLayer(_externalLayersGroup);
                _ignoreLayerReorder = false;
                TrackVisibilityChanged(_externalLayersGroup);
                grpLayer = _externalLayersGroup;
            }
            else
            {
                grpLayer = _externalLayersGroup;
            }

            if (mapLayer != null)
            {
                // Guid match first, name match second. A matched entry is given the current
                // database session before it is bound to the new layer.
                var mapLayerId = QGisUtils.GetGuidFromId(mapLayer.id);
                docDef = GisViewContent.Layers.FirstOrDefault(x=> x.LayerDef?.Guid == mapLayerId)
                         ?? GisViewContent.Layers.FirstOrDefault(x=> x.Name == mapLayer.layername);
                docDef?.SetDbSession(_dbSession);
            }

            shapefile.CollisionMode = tkCollisionMode.AllowCollisions;
            int index;
            // Map insertion is serialised on the map control. The returned index is what the
            // FeatureLayer wraps, so the two must refer to the same insertion.
            lock (_mapControl)
            {
                index = _mapControl.Map.AddLayer(shapefile, addDataInfo.Visible ?? true);
            }

            var type = shapefile.ShapefileType.ToGeoObjectType();
            FeatureLayer fl = new FeatureLayer(_mapControl, index, InternalLayerType.Shapefile, default, type);

            fl.Symbol = symbol;
            // After this block the content entry and the layer share one unique id: an existing id
            // on the entry wins, otherwise the entry takes the layer's id.
            if (docDef != null)
            {
                if (!string.IsNullOrWhiteSpace(docDef.UniqueId))
                {
                    fl.SetUniqueId(docDef.UniqueId);
                }
                else
                {
                    docDef.UniqueId = fl.UniqueId;
                }
            }

            if (addDataInfo.Expanded.HasValue)
            {
                fl.Expanded = addDataInfo.Expanded.Value;
            }

            // AddLayer already treated a null Visible as true, so this only re-applies an explicit
            // value.
            if (addDataInfo.Visible.HasValue)
            {
                fl.Visible = addDataInfo.Visible.Value;
            }

            // Naming falls back from the matched entry's name to the file name without its
            // extension, e.g. "roads.shp" gives "roads". If neither is available the layer stays
            // unnamed.
            if (string.IsNullOrEmpty(fl.Name))
            {
                if (docDef != null)
                {
                    fl.SetLayerName(docDef.Name);
                }
                else if (!string.IsNullOrWhiteSpace(addDataInfo.FileName))
                {
                    fl.SetLayerName(Path.GetFileNameWithoutExtension(addDataInfo.FileName));
                }
            }

            // Source preference: explicit file name, then the QGIS layer's datasource, then an
            // empty string.
            var source = addDataInfo.FileName ?? addDataInfo.MapLayer?.datasource ?? "";
            if (!fl.Valid)
            {
                fl.SetInvalidFileName(source);
            }

            fl.Selectable = true;

            if (mapLayer != null)
            {
                fl.SetLabelProperties(mapLayer.GetLabelProperties());
            }
            if (fl.LabelProperties?.Display ?? false)
                fl.UpdateLabels();

            fl.Validate();

            // This keeps a usable source string on valid layers that have no backing file name.
            if (fl.Valid && string.IsNullOrWhiteSpace(fl.Filename))// e.g. "Ogr: EPSG:4326"
            {
                fl.SetDataSource(source);
            }

            if (addDataInfo.MapLayer != null)
            {
                var alpha = addDataInfo.MapLayer.GetAlpha();
                if (!string.IsNullOrWhiteSpace(alpha))
                {
                    // The QGIS alpha string is converted to the layer's transparency only when it
                    // is present.
                    fl.Transparency = QGisUtils.AlphaToTransparency(alpha);
                }
            }

            SetCoordinateSystem(fl);

            // A matched content entry is rebound to the new layer. Otherwise a new ExternalLayer
            // entry is created, so each added layer ends up with one content entry.
            var gisSource = new GisSource(shapefile.Filename, _dbSession);
            if (docDef != null)
            {
                docDef.SetLayer(DynamicFactory.Instance, _dbSession, gisSource.WspManager, MapControl, fl);
            }
            else
            {
                AddNewLayerToContent(null, fl, gisSource, GisLayerType.ExternalLayer);
            }

            TrackVisibilityChanged(fl);

            // Layers meant for a TocLayersGroupLayer, or for no group at all, go to the map
            // control's top-level list instead.
            if (grpLayer != null && grpLayer is not TocLayersGroupLayer)
            {
                grpLayer.Add(fl);
            }
            else
            {
                _mapControl.Layers.Add(fl);
            }
        }
        catch (Exception X)
        {
            Kernel32.DebugLog(X.ToString());
        }
    }

    /// <summary>
    /// OGR variant, used for QLR and gpkg layers. This path reads mapLayer.datasource
    /// unconditionally for the data-source lock, so it expects addDataInfo.MapLayer to be set.
    /// Unlike the shapefile overload, a supplied group is added to the map even when
    /// _externalLayersGroup already exists, and that group does not replace the field.
    /// </summary>
    private void AddExternalLayer(IOgrLayer ogrLayer, AddDataInfo addDataInfo, ISymbol? symbol)
    {
        try
        {
            var mapLayer = addDataInfo.MapLayer;
            GISLayer? docDef = null;

            IGroupLayer? grpLayer = _mapControl.GetLayer(addDataInfo?.GroupLayer?.Name) as GroupLayer;
            if (grpLayer != null)
            {
                if (grpLayer.Name == Strings.ExternalLayers)
                {
                    _externalLayersGroup = grpLayer;
                }
                else if (_dbSession.IdfFile.Id == grpLayer.Name)
                {
                    _databaseLayersGroup = grpLayer;
                }
            }
            else if (addDataInfo?.GroupLayer != null)
            {
                grpLayer = addDataInfo?.GroupLayer;
                _ignoreLayerReorder = true;
                // When the supplied group has a parent, the parent is added to the map instead of
                // the group. A TocLayersGroupLayer is never added.
                if (grpLayer.ParentGroupLayer != null)
                {
                    _mapControl.AddLayer(grpLayer.ParentGroupLayer);
                    TrackVisibilityChanged(grpLayer.ParentGroupLayer);
                }
                else if (grpLayer is not TocLayersGroupLayer)
                {
                    _mapControl.AddLayer(grpLayer);
                }

                // The finally block also clears this flag, so an exception raised between setting
                // and clearing it cannot leave it set.
                _ignoreLayerReorder = false;
                TrackVisibilityChanged(grpLayer);
            }
            else
            {
                grpLayer = _externalLayersGroup;
            }

            string? mapLayerId = null;
            if (mapLayer != null)
            {
                mapLayerId = QGisUtils.GetGuidFromId(mapLayer.id);
                // An id that is empty or contains "Not Set" is treated as missing, and the name is
                // used instead.
                if (string.IsNullOrEmpty(mapLayerId) || mapLayerId.Contains("Not Set"))
                {
                    //Look by name
                    docDef = GisViewContent.Layers.FirstOrDefault(x => x.Name == mapLayer.layername);
                }
                else
                {
                    //Look by uniqueId
                    docDef = GisViewContent.Layers.FirstOrDefault(lyr => lyr.LayerDef?.Guid == mapLayerId);

                    if (docDef == null)
                    {
                        //Guid will change (unique names) every time we reload the fileproject, but the name will not change
                        docDef = GisViewContent.Layers.FirstOrDefault(x => x.Name == mapLayer.layername);
                    }
                }
            }

            GisSource gisSource;
            // Source selection: with no file name, a gpkg source is derived from the QGIS
            // datasource. A file name that exists on disk, or one that equals the datasource, is
            // used as is. Any other file name is combined with the datasource to derive the gpkg
            // source.
            if (string.IsNullOrEmpty(addDataInfo.FileName))
            {
                gisSource = new GisSource(QGisUtils.GetZentafenGpkgSource(mapLayer.datasource), _dbSession);
            }
            else if (MapUtils.SourcePathExist(addDataInfo.FileName, null))
            {
                gisSource = new GisSource(addDataInfo.FileName, _dbSession);
            }
            else if (mapLayer.datasource == addDataInfo.FileName)
            {
                gisSource = new GisSource(addDataInfo.FileName, _dbSession);
            }
            else
            {
                gisSource = new GisSource(QGisUtils.GetZentafenGpkgSource(mapLayer.datasource, addDataInfo.FileName), _dbSession);
            }

            var GetBufferSW = Stopwatch.StartNew();
            //Make sure to avoid having simultaneously connections to the same gpkg file, can lead to locked file & it uses connection pool to avoid 'temp' GpkgExtension being created by multiple users, locking the file causing Map to crash
            MapWinGIS.Shapefile? buffer;
            // Get and Release are paired per datasource string. The release runs in finally, so a
            // failing GetBuffer still releases it.
            var lockObject = MapUtils.GetDataSourceLockObject(mapLayer.datasource);
            lock (lockObject)
            {
                try
                {
                    buffer = ogrLayer.GetBuffer();
                    GetBufferSW.Stop();
                    var elapsedSeconds = GetBufferSW.ElapsedMilliseconds / 1000.0;
                    Kernel32.DebugLog($"AddExternalLayer(IOgrLayer: {ogrLayer.Name}) ogrLayer.GetBuffer() in: {elapsedSeconds} seconds");
                }
                finally
                {
                    MapUtils.ReleaseDataSourceLockObject(mapLayer.datasource);
                }
            }

            // The buffer is only read here for collision mode and, further down, for its shape
            // type. The layer added to the map is the OGR layer itself.
            buffer.CollisionMode = tkCollisionMode.AllowCollisions;
            int index;
            lock (_mapControl)
            {
                index = _mapControl.Map.AddLayer(ogrLayer, addDataInfo.Visible ?? true);
            }

            // The position from the QLR layer tree being loaded is registered when either the
            // layer's parent node or the loading tree itself names a group layer.
            var parant = QgisExtension.FindParentLayerAndIndex(_loadingLayerTreeGroup, mapLayer.id, out var parentIndex); //Finds layer in treeview..
            if ((parant != null && !string.IsNullOrWhiteSpace(parant.groupLayer))
                || !string.IsNullOrWhiteSpace(_loadingLayerTreeGroup?.groupLayer))
            {
                Kernel32.DebugLog($"AddInQlrGroupLayerIndex({mapLayerId}, {parentIndex}) for layer: {mapLayer.layername}");
                _mapControl.AddInQlrGroupLayerIndex(parant?.groupLayer, mapLayerId, parentIndex);
            }

            var type = buffer.ShapefileType.ToGeoObjectType();

            FeatureLayer fl = new FeatureLayer(_mapControl, index, InternalLayerType.ExternalFile, default, type);
            
            // The guid from the QGIS id becomes the layer's unique id, which lets later reloads
            // match it to content entries by guid.
            if (mapLayerId != null)
            {
                fl.SetUniqueId(mapLayerId);
            }

            if (addDataInfo.Expanded.HasValue)
            {
                fl.Expanded = addDataInfo.Expanded.Value;
            }

            if (addDataInfo.MapLayer != null)
            {
                var alpha = addDataInfo.MapLayer.GetAlpha();
                if (!string.IsNullOrWhiteSpace(alpha))
                {
                    fl.Transparency = QGisUtils.AlphaToTransparency(alpha);
                }
            }

            if (!string.IsNullOrEmpty(addDataInfo.FileName))
            {
                fl.SetDataSource(addDataInfo.FileName);
            }

            fl.Symbol = symbol;

            if (mapLayer != null)
            {
                fl.Name = mapLayer.layername;

                fl.SetLabelProperties(mapLayer.GetLabelProperties());

                // The scale pair is used as is when max is positive and swapped otherwise, e.g.
                // min 5000 and max 0 give MinVisibleScale 0 and MaxVisibleScale 5000. Dynamic
                // visibility is switched on whenever a pair was read.
                if (addDataInfo.MapLayer.GetMinMaxScale(out var min, out var max))
                {
                    if (max > 0)
                    {
                        fl.MinVisibleScale = min;
                        fl.MaxVisibleScale = max;
                    }
                    else
                    {
                        fl.MinVisibleScale = max;
                        fl.MaxVisibleScale = min;
                    }

                    fl.DynamicVisibility = true;
                }
            }

            if (fl.LabelProperties?.Display ?? false)
                fl.UpdateLabels();

            // Validity comes from the OGR layer before the coordinate system is set and Validate
            // runs.
            fl.SetValid(ogrLayer);

            SetCoordinateSystem(fl);

            fl.Validate();
            if (docDef != null)
            {
                // The data table is shown only when Visible is explicitly false. A null Visible
                // leaves it hidden.
                var showDataTable = addDataInfo.Visible == false;
                docDef.SetLayer(DynamicFactory.Instance, _dbSession, gisSource.WspManager, MapControl, fl, showDataTable);
            }
            else
            {
                AddNewLayerToContent(null, fl, gisSource, GisLayerType.ExternalLayer, addDataInfo.FromQlr);
            }

            // Valid layers in an ordinary group are inserted at ParentGroupIndex when one is
            // given, otherwise appended. With no group the layer goes to the top level. Invalid
            // layers and layers of a QLR group are still appended to their group.
            if (grpLayer != null && fl.Valid && !grpLayer.IsQlrGroupLayer)
            {
                if (addDataInfo.ParentGroupIndex != null)
                {
                    grpLayer.InsertLayerInGroup(fl, false, addDataInfo.ParentGroupIndex.Value);
                }
                else
                {
                    grpLayer.Add(fl);
                }
            }
            else if (grpLayer == null)
            {
                _mapControl.Layers.Add(fl);
            }
            else
            {
                grpLayer.Add(fl);
            }

            if (addDataInfo.LabelProperties?.Length > 1) //first LabelProperties isn't a labels layer
            {
                // The labels layer shares the OGR layer and visibility and takes its name from the
                // QGIS layer. Its data source is the resolved GisSource path, and it is attached
                // to the feature layer.
                LabelsLayer ll = new LabelsLayer(_mapControl, ogrLayer, addDataInfo.LabelProperties,
                    mapLayer.datasource, addDataInfo.Visible ?? true, fl != null);

                ll.Name = mapLayer.layername;
                if (mapLayerId != null)
                {
                    fl.SetUniqueId(mapLayerId);
                }

                ll.SetDataSource(gisSource.Path);
                fl.SetLabelsLayer(ll);
            }

            // The redraw is skipped while a progress-bar load is running, which leaves the refresh
            // to the end of that load.
            if (!_progressBarLoading)
            {
                _mapControl.Map.Refresh();
            }
        }
        catch (Exception X)
        {
            Kernel32.DebugLog(X.ToString());
        }
        finally
        {
            _ignoreLayerReorder = false;
        }
    }

    #endregion

    /// <summary>
    /// Visibility is tracked for any layer, but only feature layers get a DynamicGisLayer content
    /// entry built from their data source path. Elapsed tick counts are logged with one decimal,
    /// e.g. 1234 ms shows as "1.2".
    /// </summary>
    private void CreateGisLayerForSubLayerAction(ILayer layer)
    {
        TrackVisibilityChanged(layer);
        uint tick = Kernel32.GetTickCount();

        if (layer is not IFeatureLayer featureLayer)
        {
            return;
        }

        var datasource = new GisSource(MapUtils.GetDataSourcePathFromLayer(featureLayer));
        DynamicGisLayer docDef = new DynamicGisLayer(DynamicFactory.Instance, featureLayer, datasource, _dbSession, _mapControl);

        GisViewContent.Layers.Add(docDef);

        double sec = (Kernel32.GetTickCount() - tick) / 1000.0;
        Kernel32.DebugLog("CreateGisLayerForSubLayerAction([{0}]) took {1} seconds!", datasource.Path, sec.ToString("0.0"));
    }

    /// <summary>
    /// When no LayerDef is passed and the new GISLayer creates one, its Guid is set to the entry's
    /// unique id. This is what the guid lookups in AddExternalLayer compare against. The
    /// originating QLR file, if any, is recorded on the entry.
    /// </summary>
    private void AddNewLayerToContent(LayerDef? layerDef, IFeatureLayer featureLayer, GisSource source,
        GisLayerType gisLayerType = GisLayerType.ExternalLayer, string? fromQlrFile = null)
    {
        GISLayer docDef = new GISLayer(DynamicFactory.Instance, gisLayerType, layerDef, featureLayer, source, _dbSession, _mapControl);
        if (layerDef == null && docDef.LayerDef != null)
        {
            docDef.LayerDef.Guid = docDef.UniqueId;
        }

        docDef.FromQlr = fromQlrFile;

        GisViewContent.Layers.Add(docDef);
    }


    /// <summary>
    /// Same registration as the feature-layer overload, applied to a labels layer, including the
    /// guid sync and the recorded QLR file.
    /// </summary>
    private void AddNewLayerToContent(LayerDef? layerDef, ILabelsLayer labelsLayer, GisSource source,
        GisLayerType gisLayerType = GisLayerType.ExternalLayer, string? fromQlrFile = null)
    {
        GISLayer docDef = new GISLayer(DynamicFactory.Instance, gisLayerType, layerDef, labelsLayer, source, _dbSession, _mapControl);
        if (layerDef == null && docDef.LayerDef != null)
        {
            docDef.LayerDef.Guid = docDef.UniqueId;
        }

        docDef.FromQlr = fromQlrFile;

        GisViewContent.Layers.Add(docDef);
    }

    #region RasterLayer

    /// <summary>
    /// Raster and WMS entries are registered without a LayerDef, guid sync or QLR origin.
    /// </summary>
    private void AddNewRasterLayerToContent(IRasterLayer layer, GisSource source,
        GisLayerType gisLayerType = GisLayerType.ExternalLayer)
    {
        var docDef = new GISLayer(gisLayerType, default, layer, source, _dbSession, _mapControl);
        GisViewContent.Layers.Add(docDef);
    }

    private void AddNewWmsLayerToContent(IWMSMapLayer wmsMapLayer, GisSource source,
        GisLayerType gisLayerType = GisLayerType.ExternalLayer)
    {
        var docDef = new GISLayer(gisLayerType, default, wmsMapLayer, source, _dbSession, _mapControl);
        GisViewContent.Layers.Add(docDef);
    }

    #endregion

    /// <summary>
    /// Background layers are loaded from the site's "Gisdata" folder. A feature layer gets a symbol
    /// built from the background definition and its OGC geometry type, falling back to
    /// GeometryType.None when no type is known. The layer is then passed on as an external layer
    /// together with its datasource path.
    /// </summary>
    private void AddBackgroundLayer(IBackgroundLayer backgroundLayer)
    {
        try
        {
            var gisDir = Path.Combine(_dbSession.IdfFile.SitePath, "Gisdata");
            
            var item = MapUtils.LoadBackgroundLayer(_mapControl, gisDir, backgroundLayer, true, out var ogcGeomType);
            if ( item is IFeatureLayer fl)
            {
                var geomType = ogcGeomType?.ToGeoObjectType().ToGeometryType(true) ?? GeometryType.None;

                var symbol = SymbolsUtils.BackgroundLayerToSymbol(backgroundLayer, geomType);
                fl.Symbol = symbol;
            }
            
            var datasource = MapUtils.GetDataSourcePathFromLayer(item);
            AddDataInfo addDataInfo = new AddDataInfo(default, item, datasource); 
            AddExternalLayer(item, addDataInfo);
        }
        catch (Exception X)
        {
            Kernel32.DebugLog(X.ToString());
        }
    }

    /// <summary>
    /// For the current session the add methods receive null database arguments. For any other
    /// session a GisDb is built from that session's connection string and passed along with it.
    /// Classes take precedence over SubClasses, and when neither is given the whole database is
    /// added.
    /// </summary>
    private void AddFromExternalDb(AddDataInfo addDataInfo)
    {
        try
        {
            var externalDbSession = addDataInfo.ExternalDbSession;
            if (externalDbSession.Equals(_dbSession))
            {
                if (addDataInfo.Classes != null)
                {
                    foreach (var classDef in addDataInfo.Classes)
                    {
                        AddClassAsLayer(null, null, classDef, null, externalDbSession.IdfFile.Database);
                    }
                }
                else if (addDataInfo.SubClasses != null)
                {
                    foreach (var subClassDef in addDataInfo.SubClasses)
                    {
                        AddSubClassAsLayer(null, null, subClassDef);
                    }
                }
                else
                {
                    AddDatabase(null, null);
                }
            }
            else
            {
                var gisDb = GisDb.GetGisDbForConnectionString(externalDbSession.IdfFile.BuildConnectionString());
                if (addDataInfo.Classes != null)
                {
                    foreach (var classDef in addDataInfo.Classes)
                    {
                        AddClassAsLayer(gisDb, externalDbSession, classDef, null, externalDbSession.IdfFile.Database);
                    }
                }
                else if (addDataInfo.SubClasses != null)
                {
                    foreach (var subClassDef in addDataInfo.SubClasses)
                    {
                        AddSubClassAsLayer(gisDb, externalDbSession, subClassDef);
                    }
                }
                else
                {
                    AddDatabase(gisDb, externalDbSession);
                }
            }
            
        }
        catch (Exception X)
        {
            Kernel32.DebugLog(X.ToString());
        }
    }
}
