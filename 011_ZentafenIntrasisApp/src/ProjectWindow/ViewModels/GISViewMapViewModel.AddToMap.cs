/*
 * Routes a request to add data to the GIS map view and builds the matching map layers. Add is the
 * entry point: it queues the request when there is no map control yet, opens a busy section on the
 * UI thread, and picks a builder by the runtime type of the request's parameter. Once the builder
 * has run, it zooms to full extent and marks the map document dirty, unless a saved, unchanged
 * view is loading. The wizard and north-east builders create database-backed GISLayer objects with
 * a writable session and put them under the shared database layers group. The WMS builders add a
 * native layer under a lock and wrap its handle in a WMSMapLayer placed in a chosen group. These
 * builders log and swallow their own exceptions, while Add logs and rethrows; a static helper
 * makes a polygon shapefile with two integer id fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.IntrasisApp.Components;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.Wizards.ChildRelations.ViewModels;
using Zentafen.IntrasisApp.Wizards.Summation.ViewModels;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.QGis;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.UIComponents;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using Zentafen.UIComponents.Dialogs;

using MapWinGIS;

using Colors = System.Windows.Media.Colors;
using Application = System.Windows.Application;
using Symbol = Zentafen.LibSymbol.Symbol;
using Zentafen.DataAccess;
using Zentafen.Translations;
using Zentafen.LibSymbol;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;

/// <summary>
/// A class representing a ViewModel for the IntraVector map.
/// </summary>
public partial class GISViewMapViewModel : DocumentViewModel, IMapViewModel
{
    #region Methods

    /// <summary>
    /// Dispatches one add request to the builder for its parameter's type. The order of the switch
    /// cases matters: guarded cases such as an IOgrLayer with a symbol come before the unguarded
    /// case for the same type, and the QLR file-name case is tried before the general IGroupLayer
    /// and ILayer cases.
    /// </summary>
    internal void Add(AddToGisViewDataInfo dataInfo)
    {

        if (dataInfo.ToString().Contains("FastigheterTopografi10"))
        {
            Kernel32.DebugLog(dataInfo.ToString());
        }

        // The field is checked rather than the MapControl property, so a request made before the
        // control exists is kept in the queue instead of failing.
        if (_mapControl == null)
        {
            // No map yet. Queue till later
            _toBeAddedQueue.Enqueue(dataInfo);
            return;
        }

        // A busy section is only created when no progress dialog is showing and the call is on the
        // UI dispatcher thread. Otherwise it stays null, and the finally block's null-conditional
        // Dispose does nothing.
        BusySection busySection = null;
        if (!ProgressDialogManager.IsOpen && Application.Current.Dispatcher.CheckAccess())
        {
            // Only busy if not already busy
            busySection = new BusySection();
        }
        try
        {
            // When the map already holds layers, extent changes are suppressed so that adding one
            // more layer does not move the view. On an empty map the flag is left as it was.
            if (MapControl.Map.NumLayers > 0)
            {
                MapToolsContainer.IgnoreExtentChange = true;
            }


            // Captured before the switch because the builders change the map's layers. It forces a
            // zoom to full extent further down even when extent changes are being ignored.
            var firstLayer = MapControl.IsInitialLayer;

            switch (dataInfo.Parameter)
            {
                // The concrete ClassDef and SubClassDef cases come before their interfaces. Both
                // paths call the same builder with only the definition and the selection link set;
                // every other argument is null.
                case ClassDef classDef:
                    AddClassAsLayer(null, null, classDef, null, null, null, null, dataInfo.SelectionLinkObject);
                    break;
                case IClassDef iClassDef:
                    AddClassAsLayer(null, null, iClassDef, null, null, null, null, dataInfo.SelectionLinkObject);
                    break;
                case SubClassDef subClassDef:
                    AddSubClassAsLayer(null, null, subClassDef, dataInfo.SelectionLinkObject);
                    break;
                case ISubClassDef iSubClassDef:
                    AddSubClassAsLayer(null, null, iSubClassDef, dataInfo.SelectionLinkObject);
                    break;
                case ObjectTreeItemViewModel vmObjectTreeItem:
                    // Tree nodes are dispatched on their node type. The database node adds the
                    // database with defaults, while the objects node adds it with the selection
                    // link. Unknown node types add nothing, but the zoom and dirty-flag steps
                    // still run.
                    switch (vmObjectTreeItem.NodeType)
                    {
                        case TreeItemNodeType.DatabaseNode:
                            AddDatabase();                                   
                            break;
                        case TreeItemNodeType.GroupNode:
                            AddGroupNode(vmObjectTreeItem, dataInfo.SelectionLinkObject);
                            break;
                        case TreeItemNodeType.SelectionNode:
                            AddObjectsFromNode(vmObjectTreeItem, Strings.SelectionFolder, dataInfo.SelectionLinkObject);
                            break;
                        case TreeItemNodeType.ObjectsNode:
                            AddDatabase(selectionLinkObject: dataInfo.SelectionLinkObject);
                            break;
                        case TreeItemNodeType.ObjectNode:
                            AddObjectAsLayer(vmObjectTreeItem.GetSourceObject(), dataInfo.SelectionLinkObject);
                            break;
                        case TreeItemNodeType.ClassNode:
                            AddClassAsLayer(null, null, vmObjectTreeItem.GetSourceClass(), null, null, null, null, dataInfo.SelectionLinkObject);
                            break;
                        default:
                            break;
                    }
                    break;
                // The extra parameter's symbol is passed on explicitly only when it is set.
                // Without a symbol, the next case passes the extra parameter alone, and that value
                // is null when it is not an AddDataInfo.
                case IOgrLayer ogrLayer when dataInfo.ExtraParameter is AddDataInfo {Symbol: not null} dataInfoWithSymbol:
                    AddExternalLayer(ogrLayer, dataInfoWithSymbol, dataInfoWithSymbol.Symbol);
                    break;
                case IOgrLayer ogrLayer1:
                    AddExternalLayer(ogrLayer1, dataInfo.ExtraParameter as AddDataInfo);
                    break;
                // A group layer goes to the QLR group builder only when it arrives with an
                // AddDataInfo. Other group layers fall through to the QLR-file test and then to
                // the AddGroupLayer case.
                case IGroupLayer groupLayer when dataInfo.ExtraParameter is AddDataInfo extParam:
                    AddExternalQlrGroupLayer(groupLayer, extParam);
                    break;
                case IWmsLayer wmsLayer:
                    AddExternalLayer(wmsLayer, dataInfo.ExtraParameter as AddDataInfo);
                    break;
                case IShapefile shapefile when dataInfo.ExtraParameter is AddDataInfo {Symbol: not null} dataInfoWithSymbol1:
                    AddExternalLayer(shapefile, dataInfoWithSymbol1, dataInfoWithSymbol1.Symbol);
                    break;
                case IShapefile shapefile1:
                    AddExternalLayer(shapefile1, dataInfo.ExtraParameter as AddDataInfo);
                    break;
                case IBackgroundLayer backgroundLayer:
                    AddBackgroundLayer(backgroundLayer);
                    break;
                case IObject objectSubClassDef:
                    AddObjectAsLayer(objectSubClassDef, dataInfo.SelectionLinkObject);
                    break;
                case ChildRelationsWizardViewModel childRelationsWizardViewModel:
                    AddChildRelationsWizardLayers(dataInfo);
                    break;
                case SummationWizardViewModel summationWizardViewModel:
                    AddSummationWizardLayers(dataInfo);
                    break;
                case DisplayNEDataDialogViewModel neViewModel:
                    AddNorthEastDataLayer(dataInfo);
                    break;
                // A WMS source that carries a saved map layer is rebuilt through the external
                // path, which restores naming, visibility and tree position. A bare source takes
                // the simpler path that adds it to a group.
                case WmsSource wmsSource when dataInfo.ExtraParameter is AddDataInfo {MapLayer: not null} extraParameters:
                    AddExternalWmsSourceLayers(wmsSource, extraParameters);
                    break;
                case WmsSource wmsSource1:
                    AddWmsSourceLayers(wmsSource1, dataInfo.ExtraParameter as AddDataInfo);
                    break;
                // Matches any parameter type not caught above whenever the extra parameter names a
                // QLR file. This is why a QLR file wins over the IGroupLayer and ILayer cases
                // below.
                case var _ when dataInfo.ExtraParameter is AddDataInfo qlrDataInfo && MapUtils.IsQlrFile(qlrDataInfo.FileName):
                    AddQlrFile(qlrDataInfo.FileName, qlrDataInfo);
                    break;
                // Only reached when ExtraParameter is not an AddDataInfo, because group layers
                // with one were taken by the guarded case above.
                case IGroupLayer groupLayer1:
                    AddGroupLayer(groupLayer1, dataInfo.ExtraParameter as AddDataInfo);
                    break;
                case ILayer extLayer:
                    AddExternalLayer(extLayer, dataInfo.ExtraParameter as AddDataInfo);
                    break;
                // An AddDataInfo passed as the parameter itself, rather than as the extra
                // parameter, is treated as a layer from an external database.
                case AddDataInfo externalDbDataInfo:
                    AddFromExternalDb(externalDbDataInfo);
                    break;
                case QGisProjectLayersMapLayer projectMapLayer:
                    AddMapLayer(projectMapLayer, dataInfo.ExtraParameter as AddDataInfo);
                    break;
                case IImage image:
                    AddExternalLayer(image, dataInfo.ExtraParameter as AddDataInfo);
                    break;
                default:
                    // For any other parameter, the request is treated as file-based when the extra
                    // parameter is an AddDataInfo. Anything else is rejected with an exception.
                    switch (dataInfo.ExtraParameter)
                    {
                        case AddDataInfo addDataInfo:
                        {

                            // The file name falls back to the saved map layer's datasource. When
                            // the AddDataInfo had no usable name, it is updated so later code sees
                            // the resolved value.
                            var fileName = addDataInfo.FileName ?? addDataInfo.MapLayer.datasource;
                            if (string.IsNullOrWhiteSpace(addDataInfo.FileName))
                            {
                                addDataInfo.SetFileName(fileName);
                            }
                            // The text before the first '|' is the file path, and the rest is a
                            // source option. For example, "roads.gpkg|layername=streets" gives the
                            // path "roads.gpkg".
                            var sourceParts = fileName.Split('|');


                            // A path that does not exist and is relative is resolved against the
                            // folder of the QLR file that owns the group. The part after the first
                            // '|' is appended again when the name contains a '|'.
                            if (!File.Exists(sourceParts[0]) && QGisUtils.IsRelativePath(sourceParts[0]) && addDataInfo.GroupLayer.IsQlrGroupLayer)
                            {
                                fileName = QGisUtils.GetFullFilePathFromRelativePath(
                                               Path.GetDirectoryName(addDataInfo.GroupLayer.QlrFileName), sourceParts[0]) + (sourceParts.Length > 1 ? "|" + sourceParts[1] : "");
                            }

                            // The opened object is cast to the interface the file type calls for.
                            // The 'as' casts yield null when the opened object is of another type.
                            object layer = MapUtils.OpenFilename(fileName, out _);
                            // Raster is tested first, then shapefile, GML, then GeoPackage. A file of
                            // any other kind opens but is not added.
                            if (MapUtils.IsRasterFile(fileName))
                            {
                                AddExternalLayer(layer as IImage, addDataInfo);
                            }
                            else
                            {
                                if (MapUtils.IsShapefilePath(fileName))
                                {
                                    AddExternalLayer(layer as IShapefile, addDataInfo);
                                }
                                else if (MapUtils.IsGmlFile(fileName))
                                {
                                    // GML is opened as an OGR layer and added through its buffer.
                                    // When the cast fails, the null-conditional passes null on.
                                    AddExternalLayer((layer as IOgrLayer)?.GetBuffer(), addDataInfo);
                                }
                                else if (MapUtils.IsGpkgPath(fileName))
                                {
                                    // A GeoPackage is added only when the request carries a saved
                                    // map layer. It is added with no layer object, and its label
                                    // properties are replaced by a single default entry. proProps
                                    // is the same object as addDataInfo, since both come from the
                                    // same cast of ExtraParameter.
                                    if (addDataInfo.MapLayer != null)
                                    {
                                        var proProps = dataInfo.ExtraParameter as AddDataInfo;
                                        if (proProps != null)
                                        {
                                            proProps.LabelProperties = [new Symbol.LabelProperties()];
                                        }
                                        AddExternalLayer(default(IOgrLayer), proProps);
                                    }
                                }

                            }
                            break;
                            

                        }
                        default:
                            // The message names the parameter's runtime type. The outer catch logs
                            // this exception and rethrows it.
                            throw new NotSupportedException("Add To GIS View with dataType: " + dataInfo.Parameter?.GetType());
                    } 
                    break;
            }

            // While a saved, unchanged view is loading, the extent flag is not reset and the
            // document is not marked dirty, so opening a view does not count as an edit.
            if (!_loadingSavedUnchangedGisView)
            {
                // The non-short-circuit '|' evaluates both operands. The view zooms when extent
                // changes were not suppressed, for example on a map that had no layers, or when
                // this is the initial layer.
                if (!MapToolsContainer.IgnoreExtentChange | firstLayer)
                {
                    MapToolsContainer.ZoomFullExtent();
                }

                // Cleared after every add outside loading, so suppression applies to a single
                // request only.
                MapToolsContainer.IgnoreExtentChange = false;
                GisViewContent.IsMapDocumentDirty = true;
            }
        }

        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            // Rethrown after logging, so callers still see the failure. The finally block still
            // ends the busy section.
            throw;
        }
        finally
        {
            busySection?.Dispose();
        }
    }

    /// <summary>
    /// Builds one child-relations layer for each geo object type the wizard reports and places them
    /// all in a new subgroup of the database layers group. Exceptions are logged and swallowed, so
    /// Add still runs its zoom and dirty-flag steps.
    /// </summary>
    private void AddChildRelationsWizardLayers(AddToGisViewDataInfo dataInfo)
    {
        try
        {
            // Called before _databaseLayersGroup is used below.
            FixDatabaseLayersGroup();
            var wizardViewModel = (ChildRelationsWizardViewModel)dataInfo.Parameter;
            var geoObjectTypes = wizardViewModel.GetGeoObjectTypes();
            var groupLayer = new GroupLayer(false) { Name = wizardViewModel.GetGroupLayerName() };
            // A separate session is opened from the current connection string and IDF file. It
            // backs the layer tables and GIS layers, while the GIS source keeps the shared
            // session.
            var writableDbsSession = DbaSession.GetDbaSession(_dbSession.ConnectionString, _dbSession.IdfFile.FileName);
            // The subgroup is attached and its visibility tracked before any layer is added, so
            // each feature layer joins a group that is already in the map.
            _databaseLayersGroup.Add(groupLayer);
            TrackVisibilityChanged(groupLayer);
            foreach (var geoObjectType in geoObjectTypes)
            {
                var gisSource =
                   new GisSource(
                       wizardViewModel.ChildRelationsData,
                       _dbSession, geoObjectType);
                var layerName = wizardViewModel.GetLayerName(geoObjectType);
                var layerTable = new ChildRelationsLayerTable(DynamicFactory.Instance,
                    writableDbsSession, wizardViewModel.ChildRelationsData,
                    _mapControl, geoObjectType, layerName);
                var featureLayer = layerTable.GetLayer();
                // A type whose table yields no feature layer is skipped. The subgroup stays even
                // if every type is skipped.
                if (featureLayer != null)
                {
                    SetCoordinateSystem(featureLayer);
                    var gisLayer = new GISLayer(GisLayerType.ChildRelationsLayer, layerTable, featureLayer, gisSource,
                        writableDbsSession, _mapControl);
                    GisViewContent.Layers.Add(gisLayer);
                    layerName = layerTable.LayerName;
                    var tableName = layerTable.TableName!;
                    layerTable.LayerName = layerName.Replace(":", " ");
                    layerTable.TableName = tableName.Replace(":", " ");
                    layerTable.LayerName = layerName;
                    layerTable.TableName = tableName;
                    featureLayer.Name = layerName;
                    gisLayer.SetLayer(DynamicFactory.Instance, writableDbsSession, gisSource.WspManager, _mapControl,
                        featureLayer);
                    groupLayer.Add(featureLayer);
                    TrackVisibilityChanged(featureLayer);
                    // The selection link is connected to each created GIS layer, so selections
                    // made through the link can reach every layer in the subgroup.
                    dataInfo.SelectionLinkObject?.ConnectGisLayer(gisLayer);
                }
            }
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }

    /// <summary>
    /// Builds one summation layer for each layer type the wizard's data reports and adds each one
    /// directly to the database layers group. The map is refreshed once after the loop.
    /// </summary>
    private void AddSummationWizardLayers(AddToGisViewDataInfo dataInfo)
    {
        try
        {
            FixDatabaseLayersGroup();
            var wizardViewModel = (SummationWizardViewModel)dataInfo.Parameter;
            var writableDbsSession = DbaSession.GetDbaSession(_dbSession.ConnectionString, _dbSession.IdfFile.FileName);
            // An empty list raises an exception that the catch below logs. Nothing is added in
            // that case, and the map is not refreshed.
            var layerTypes = wizardViewModel.SummationData.GetLayerTypesToCreate();
            if (layerTypes.Count == 0)
            {
                throw new ApplicationException("SummationWizardViewModel generated no LayerTypes to create!");
            }

            foreach (var layerType in layerTypes)
            {
                var gisSource = new GisSource(wizardViewModel.SummationData, _dbSession, layerType.GeoObjectType);
                var layerName = wizardViewModel.GetLayerName(layerType.GeoObjectType, layerType.AttributeValue);
                var layerTable = new SummationLayerTable(DynamicFactory.Instance, _dbSession, wizardViewModel.SummationData,
                    _mapControl, layerType, layerName);
                // The base name is built without a geo object type, so it depends only on the
                // attribute value. The table is then refreshed from its source with the new
                // definition.
                layerTable.Source.LayerDef.BaseName = wizardViewModel.GetLayerName(null, layerType.AttributeValue);
                layerTable.RefreshTableFromSource(false);
                var featureLayer = layerTable.GetLayer();
                if (featureLayer != null)
                {
                    // The GIS layer is built on the shared session, while SetLayer below receives
                    // the writable session.
                    var gisLayer = new GISLayer(GisLayerType.SummationLayer, layerTable, featureLayer, gisSource, _dbSession, _mapControl);
                    GisViewContent.Layers.Add(gisLayer);
                    gisLayer.SetLayer(DynamicFactory.Instance, writableDbsSession, gisSource.WspManager, _mapControl,
                        featureLayer);
                    SetCoordinateSystem(featureLayer);
                    _databaseLayersGroup.Add(featureLayer);
                    TrackVisibilityChanged(featureLayer);
                    dataInfo.SelectionLinkObject?.ConnectGisLayer(gisLayer);
                    // Set explicitly, so each summation layer appears on the map as soon as it is
                    // added.
                    featureLayer.Visible = true;

                }              
            }
            MapToolsContainer.Refresh();
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }

    /// <summary>
    /// Adds the table held by the north-east data dialog as a single layer in the database layers
    /// group. A parameter of any other type returns without doing anything.
    /// </summary>
    private void AddNorthEastDataLayer(AddToGisViewDataInfo dataInfo)
    {
        try
        {
            if (dataInfo.Parameter is not DisplayNEDataDialogViewModel neData)
            {
                return;
            }

            FixDatabaseLayersGroup();
            var writableDbSession = DbaSession.GetDbaSession(_dbSession.ConnectionString, _dbSession.IdfFile.FileName);
            var neLayerTable = neData.Table;
            // This first layer is only used to build the GIS layer. After the table is refreshed
            // from its source, the layer is fetched again, and that second instance is the one
            // placed in the map.
            var featureLayer = neLayerTable.GetLayer();
            var gisSource = new GisSource(writableDbSession, GeoObjectType.ClassDef);
            var gisLayer = new GISLayer(GisLayerType.NorthEastDataLayer, neLayerTable, featureLayer, gisSource, writableDbSession, _mapControl);
            // The base name is taken from the table name before the GIS layer is registered in the
            // view's layer list.
            gisLayer.LayerDef.BaseName = neLayerTable.TableName;
            GisViewContent.Layers.Add(gisLayer);
            neLayerTable.RefreshTableFromSource(false);
            var featureLayer1 = neLayerTable.GetLayer();
            gisLayer.SetLayer(DynamicFactory.Instance, writableDbSession, gisSource.WspManager, _mapControl, featureLayer1);
            SetCoordinateSystem(featureLayer1);
            _databaseLayersGroup.Add(featureLayer1);
            TrackVisibilityChanged(featureLayer1);
            MapToolsContainer.Refresh();
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }

    /// <summary>
    /// Adds a WMS source to a group layer and sets the WMS layers to request. The target group is,
    /// in order: the request's group, the cached external layers group, a map group found by the
    /// external layers name, or a new group created under that name.
    /// </summary>
    private void AddWmsSourceLayers(WmsSource wmsSource, AddDataInfo addDataInfo)
    {
        try
        {
            if (_externalLayersGroup == null)
            {
                // The external group is only looked up by name when the request names no group of
                // its own. The cache is left untouched when a group is given.
                if (addDataInfo?.GroupLayer == null)
                    _externalLayersGroup = _mapControl.GetLayer(Strings.ExternalLayers) as IGroupLayer;
            }

            IGroupLayer groupLayer;
            if (addDataInfo?.GroupLayer != null)
            {
                groupLayer = addDataInfo.GroupLayer;
            }
            else
            {
                if (_externalLayersGroup == null)
                {
                    _externalLayersGroup = new GroupLayer(false);
                    _externalLayersGroup.Name = Strings.ExternalLayers;
                    // The flag is true only for the AddLayer call. It is cleared right afterwards,
                    // before visibility tracking starts.
                    _ignoreLayerReorder = true;
                    _mapControl.AddLayer(_externalLayersGroup);
                    _ignoreLayerReorder = false;
                    TrackVisibilityChanged(_externalLayersGroup);
                }
                groupLayer = _externalLayersGroup;
            }

            // An unnamed root layer in the capabilities cannot be requested on its own. In that
            // case the request lists every layer the capabilities report, joined by commas, for
            // example "roads,rivers". Otherwise the root name alone is requested.
            if (string.IsNullOrWhiteSpace(wmsSource.WmsCapabilities.Layer.Name))
            {
                var layers = new List<string>();
                foreach (var wdsLayer in wmsSource.WmsCapabilities.Layer.Layers)
                {
                    if (!string.IsNullOrWhiteSpace(wdsLayer.Name))
                    {
                        layers.Add(wdsLayer.Name);
                    }
                    else
                    {
                        layers.AddRange(wdsLayer.Layers.Select(lyr => lyr.Name));
                    }
                }

                layers = wmsSource.WmsCapabilities.GetAllLayers();
                wmsSource.Layers = string.Join(",", layers);
            }
            else
            {
                wmsSource.Layers = wmsSource.WmsCapabilities.Layer.Name;
            }

            // The native object is needed because the underlying map adds the COM object and
            // returns a handle. WMSMapLayer then wraps that handle.
            var internalObject = (ISimpleComWrapper)wmsSource;

            //add wmslayer to map
            int handle;
            // The lock on the map control covers only the native add, which keeps concurrent adds
            // on this control from running at the same time.
            lock (_mapControl)
            {
                handle = _mapControl.Map.AddLayer(internalObject.InternalObject, true);
            }


            var lyr = new WMSMapLayer(_mapControl, handle, wmsSource);
            // A table-of-contents group stands for the map's top level, so the layer joins the
            // control's own layer list instead of being nested.
            if (groupLayer is TocLayersGroupLayer)
            {
                _mapControl.Layers.Add(lyr);
            }
            else
            {
                groupLayer.Add(lyr);
            }
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }

    /// <summary>
    /// Restores a WMS layer described by saved map data. It resolves the parent group, links the
    /// layer to an existing GIS layer with the same saved id, applies the saved visibility and
    /// expansion, and places the layer by the saved tree order when the name is known there.
    /// </summary>
    private void AddExternalWmsSourceLayers(WmsSource wmsSource, AddDataInfo addDataInfo)
    {
        try
        {
            var mapLayer = addDataInfo?.MapLayer;
            GISLayer gisLayer = null;
            var groupLayer = addDataInfo?.GroupLayer;
            if (wmsSource.Name == "Visningstjänst Historiska Ortofoton")
            {
                Kernel32.DebugLog(wmsSource.Name);
            }

            // When a map group with the requested group's name exists, it is reused. It also
            // replaces the cached external group or the cached database group, depending on
            // whether its name is the external layers name.
            IGroupLayer parentLayer = _mapControl.GetLayer(addDataInfo?.GroupLayer?.Name) as GroupLayer;
            if (parentLayer != null)
            {
                if (parentLayer.Name == Strings.ExternalLayers)
                {
                    _externalLayersGroup = parentLayer;
                }
                else
                {
                    _databaseLayersGroup = parentLayer;
                }
            }
            else if (groupLayer != null)
            {
                // A requested group that is already in the map and not named after the source
                // becomes the parent. Otherwise the group is attached to the map when needed and
                // used as the parent itself.
                if (groupLayer.MapControl != null && addDataInfo.GroupLayer?.Name != wmsSource.Name)
                {
                    parentLayer = addDataInfo.GroupLayer;
                }
                else
                {
                    if (groupLayer.MapControl == null)
                    {
                        MapControl.Layers.Add(groupLayer);
                    }
                    parentLayer = groupLayer;
                }
            }

            if (mapLayer != null)
            {
                // The saved layer id is converted to a GUID and matched against the view's GIS
                // layers. A match receives the new WMS layer below, and no match leaves gisLayer
                // null.
                var mapLayerId = QGisUtils.GetGuidFromId(mapLayer.id);
                gisLayer = GisViewContent.Layers.FirstOrDefault(x => x.LayerDef?.Guid == mapLayerId);
            }
            var layerList = addDataInfo.Layers;
            // The request's layer names are joined by commas into the layers string the source
            // will request.
            wmsSource.Layers = string.Join(",", layerList);
            //add wmslayer to map
            int handle;
            lock (_mapControl)
            {
                handle = _mapControl.Map.AddLayer(wmsSource.InternalObject, true);
            }

            WMSMapLayer wmsMapLayer;
            // Saved layer details come from the MapLayers list, from the single MapLayer wrapped
            // in a one-element array, or from neither, in that order of preference.
            if (addDataInfo.MapLayers != null)
            {
                wmsMapLayer = new WMSMapLayer(_mapControl, handle, wmsSource, addDataInfo.MapLayers, addDataInfo.WmsChild);
            }
            else if (addDataInfo.MapLayer != null)
            {
                wmsMapLayer = new WMSMapLayer(_mapControl, handle, wmsSource, [addDataInfo.MapLayer], addDataInfo.WmsChild);
            }
            else
            {
                wmsMapLayer = new WMSMapLayer(_mapControl, handle, wmsSource, null, addDataInfo.WmsChild);
            }

            // A child layer of a WMS service takes the saved layer's name rather than the name the
            // constructor assigned.
            if (addDataInfo.MapLayer != null && addDataInfo.WmsChild)
            {
                wmsMapLayer.Name = addDataInfo.MapLayer.layername;
            }

            // Missing saved flags default to visible and collapsed.
            wmsMapLayer.Visible = addDataInfo.Visible ?? true;
            wmsMapLayer.Expanded = addDataInfo.Expanded ?? false;
            gisLayer?.SetLayer(wmsMapLayer);
            // The saved layer tree decides the position when it knows this name and a parent
            // group was resolved. Otherwise the layer is appended to the first available target.
            if (parentLayer != null && _loadingLayerTreeGroup.FindParentLayerAndIndexByName(wmsMapLayer.Name, out int index) != null)
            {
                parentLayer.InsertLayerInGroup(wmsMapLayer, false, index);
            }
            else if (parentLayer != null)
            {
                parentLayer.Add(wmsMapLayer);
            }
            else if(groupLayer?.ParentGroupLayer !=null)
            {
                groupLayer.Add(wmsMapLayer);
            }
            else
            {
                MapControl.Layers.Add(wmsMapLayer);
            }
            _mapControl.Refresh();
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }

    /// <summary>
    /// Create a polygon Shapefile with fields for public id and geo object id
    /// </summary>
    private static IShapefile CreateRasterExtentShapefile()
    {
        // Created with an empty file name. Failures of the create call and of the field additions
        // below are only logged, and the shapefile is returned either way.
        var rasterExtentShapefile = new ShapefileClass();
        if (!rasterExtentShapefile.CreateNew("", ShpfileType.SHP_POLYGON))
        {
            Kernel32.DebugLog("rasterExtentShapefile.CreateNew(\"\", ShpfileType.SHP_POLYGON) failed!");
        }
        var table = rasterExtentShapefile.Table;

        // Table editing is started before fields are added. Both fields are integers, with width
        // 10 and precision 2.
        table.StartEditingTable();
        if (table.EditAddField(TableFieldKeys.PublicId, FieldType.INTEGER_FIELD, 2, 10) == -1)
        {
            Kernel32.DebugLog("table.EditAddField(TableFieldKeys.PublicId, FieldType.INTEGER_FIELD, 2, 10) failed!");
        }

        if (table.EditAddField(TableFieldKeys.GeoObjectId, FieldType.INTEGER_FIELD, 2, 10) == -1)
        {
            Kernel32.DebugLog("table.EditAddField(TableFieldKeys.GeoObjectId, FieldType.INTEGER_FIELD, 2, 10) failed!");
        }

        // Sets a fixed key on the shapefile, so every shapefile this method creates carries the
        // same key.
        rasterExtentShapefile.Key = "RasterExtentShapefile";
        return rasterExtentShapefile;
    }

    #endregion Methods
}
