/*
 * Builds map layers from project layer definitions and raster images and places them in the map
 * control's group-layer tree; it also unhooks the map control's events when the view is disposed.
 * AddMapLayer finds the content entry for a layer by id or name and picks or creates the group the
 * layer belongs to. It then builds a feature layer from one of several sources: a child-relations
 * table, a summation table, a GML file, a GeoPackage or a database query. Finally it binds the
 * layer to the content entry and inserts it into the group ordered by geometry type.
 * AddExternalLayer adds an image to the map control, tunes its rendering by file extension, wraps
 * it as a raster layer and links it to content the same way. Both methods share
 * _databaseLayersGroup, _externalLayersGroup and _ignoreLayerReorder, log and swallow any
 * exception, clear _ignoreLayerReorder on exit and redraw only while _progressBarLoading is off.
 */
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Components.Map.ViewModels;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.Engine3D;
using Zentafen.IntrasisApp.Map;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Map.Events;
using Zentafen.Map.QGis;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using MapWinGIS;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    public partial class GISViewMapViewModel : DocumentViewModel, IMapViewModel
    {
        /*
         * Get layer, check if it exist din the layer container,
         *    yes: get it
         *    no : create it
         * create mapcontrol layer according to input parameters, QGisLayerDefinition and QGisLayerRenderer.
         *
         * set symbol
         * if the layer is new, init layer, AddNewLayer, add to group layer
         */
        private void AddMapLayer(QGisProjectLayersMapLayer mapLayer, AddDataInfo addDataInfo)
        {
            // Any exception during the build is written to the debug log and swallowed, so a layer
            // that fails to build is simply missing from the map and the caller carries on; the
            // finally block runs whatever happens.
            try
            {
                IFeatureLayer mapLayerCreated = null;
                // This symbol is kept by the child-relations and summation paths and is the
                // starting symbol for the database path; the file and database paths later replace
                // it with the renderer's symbol.
                ISymbol symbol = addDataInfo.Symbol;
                GISLayer mapLayerContent = null;
                List<AttributeDef> classAttributes = null;
                List<AttributeDef> subClassAttributes = null;

                // groupLayer may be null, and the branches below check for that before adding it
                // anywhere.
                IGroupLayer groupLayer = addDataInfo?.GroupLayer;

                // Layers are normally always added, but no group layers or sub layers
                string mapLayerId = QGisUtils.GetGuidFromId(mapLayer.id);
                // With no usable guid, the content entry is matched by layer name alone; otherwise
                // the guid of the entry's LayerDef is tried first and the name is only the
                // fallback.
                if (string.IsNullOrEmpty(mapLayerId) || mapLayerId.Contains("Not Set"))
                {
                    mapLayerContent = GisViewContent.Layers.FirstOrDefault(x =>
                        x.Name == mapLayer.layername);
                }
                else
                {
                    mapLayerContent =
                        GisViewContent.Layers.FirstOrDefault(
                            x => x.LayerDef?.Guid == mapLayerId) ??
                        GisViewContent.Layers.FirstOrDefault(x => x.Name == mapLayer.layername);
                }

                // The database group is picked up from the map control by the incoming group's
                // name the first time a group is supplied; later calls reuse the stored field.
                if (_databaseLayersGroup == null && groupLayer != null)
                {
                    _databaseLayersGroup = _mapControl.GetLayer(groupLayer.Name) as IGroupLayer;
                }

                IGroupLayer mapGroupLayer;

                // mapGroupLayer is chosen in one of three ways: a layer from another database goes
                // under a group for that database's session; otherwise, when the database group is
                // known, that group is used; otherwise a database group is created first.
                if (mapLayerContent?.LayerDef?.AsOtherDbLayer ?? false)
                {
                    // This path reads groupLayer.Name, so it expects a group layer to be supplied
                    // with every layer from another database.
                    IGroupLayer otherDatabaseLayerGroup = _mapControl.GetLayer(groupLayer.Name) as IGroupLayer;
                    if (otherDatabaseLayerGroup == null)
                    {
                        //Track map and group
                        IDbSession dbSession = mapLayerContent.GISTable.DbSession ?? _dbSession;
                        otherDatabaseLayerGroup = FixDatabaseLayersGroup(dbSession, true);
                        otherDatabaseLayerGroup.Add(groupLayer);
                        TrackVisibilityChanged(groupLayer);
                        mapGroupLayer = otherDatabaseLayerGroup;
                    }
                    else if (groupLayer.Name != otherDatabaseLayerGroup.Name
                             && otherDatabaseLayerGroup.Layer.FirstOrDefault(x => x.Name == groupLayer.Name) == null)
                    {
                        if (otherDatabaseLayerGroup != null)
                        {
                            otherDatabaseLayerGroup.Add(groupLayer);
                        }
                        // Track group
                        TrackVisibilityChanged(groupLayer);
                        mapGroupLayer = otherDatabaseLayerGroup;
                    }
                    else
                    {
                        mapGroupLayer = otherDatabaseLayerGroup;
                    }
                }
                else if (groupLayer != null && _databaseLayersGroup != null)
                {
                    // The incoming group is nested only when its name differs, it is not already a
                    // direct child, it is not a TOC group and it has no parent, so groups already
                    // placed elsewhere in the tree stay where they are.
                    if (groupLayer.Name != _databaseLayersGroup.Name &&
                        _databaseLayersGroup.Layer.FirstOrDefault(x => x.Name == groupLayer.Name) == null &&
                        !(groupLayer is TocLayersGroupLayer) &&
                        groupLayer.ParentGroupLayer == null
                       )
                    {
                        _databaseLayersGroup.Add(groupLayer);
                        TrackVisibilityChanged(groupLayer);

                    }
                    mapGroupLayer = _databaseLayersGroup;
                }
                else
                {
                    if (_databaseLayersGroup == null && !(groupLayer is TocLayersGroupLayer))
                    {
                        // The new database group is collapsed in one case only: an incoming group
                        // named like the database file's id that is itself collapsed. For example,
                        // a group whose name equals IdfFile.Id with Expanded false gives false,
                        // and any other name gives true.
                        bool isExpanded =
                            groupLayer == null ||
                            _dbSession.IdfFile.Id != groupLayer.Name ||
                            groupLayer.Expanded;
                        FixDatabaseLayersGroup(null, isExpanded);
                        // _databaseLayersGroup is read straight after FixDatabaseLayersGroup, so
                        // that call is expected to set the field.
                        if (groupLayer != null && _databaseLayersGroup.Name != groupLayer.Name &&
                            _databaseLayersGroup.Layer.FirstOrDefault(x => x.Name == groupLayer.Name) == null)
                        {
                            _databaseLayersGroup.Add(groupLayer);
                            TrackVisibilityChanged(groupLayer);

                        }
                    }

                    // When groupLayer is a TOC group and no database group exists, mapGroupLayer
                    // stays null, and the placement step below then puts the layer into the TOC
                    // group.
                    mapGroupLayer = _databaseLayersGroup;
                }

                LayerDef layerDef = null;

                // With no content entry, a LayerDef is built that queries all geo objects in the
                // current database file, with its geometry and object type taken from the project
                // layer's geometry.
                if (mapLayerContent == null)
                {
                    layerDef = new LayerDef(_dbSession.IdfFile.FileName, global::Zentafen.Translations.Strings.All, SpecialLayerQuery.AllGeoObjectsInDb)
                    {
                        GeometryType = mapLayer.geometry.ToGeometryType(),
                        GeoObjectType = mapLayer.geometry.ToGeoObjectType()
                    };
                }
                else
                {
                    layerDef = mapLayerContent.LayerDef;

                    // Attribute definitions come from the layer's own database when it belongs to
                    // another database, and from the view's _gisDb otherwise; a class or subclass
                    // id of 0 or less skips the lookup and leaves that list null.
                    if (mapLayerContent.LayerDef.AsOtherDbLayer)
                    {
                        GisDb gisDatabase = GisDb.GetGisDbForConnectionString(mapLayerContent.GISTable.DbSession.ConnectionString);
                        if (mapLayerContent.LayerDef.ClassId > 0)
                        {
                            classAttributes = gisDatabase.ListAttributes(mapLayerContent.LayerDef.ClassId);
                        }
                        if (mapLayerContent.LayerDef.SubClassId > 0)
                        {
                            subClassAttributes = gisDatabase.ListAttributes(mapLayerContent.LayerDef.SubClassId);
                        }
                    }
                    else
                    {
                        if (mapLayerContent.LayerDef.ClassId > 0)
                        {
                            classAttributes = _gisDb.ListAttributes(mapLayerContent.LayerDef.ClassId);
                        }
                        if (mapLayerContent.LayerDef.SubClassId > 0)
                        {
                            subClassAttributes = _gisDb.ListAttributes(mapLayerContent.LayerDef.SubClassId);
                        }
                    }
                }

                // Sources are tried in this order: child-relations table, summation table, GML
                // file, GeoPackage, and finally a database query. The two table kinds refresh from
                // their source, reuse the layer the table builds and bind it to the content entry
                // at once.
                ChildRelationsLayerTable childRelationsLayerTable = mapLayerContent?.GISTable as ChildRelationsLayerTable;
                if (childRelationsLayerTable != null)
                {
                    childRelationsLayerTable.RefreshTableFromSource();
                    mapLayerCreated = childRelationsLayerTable.GetLayer() as FeatureLayer;
                    mapLayerCreated.Symbol = symbol;
                    mapLayerContent.SetLayer(DynamicFactory.Instance, _dbSession, childRelationsLayerTable.Source.WspManager, _mapControl, mapLayerCreated);
                }
                else
                {
                    SummationLayerTable summationLayerTable = mapLayerContent?.GISTable as SummationLayerTable;
                    if (summationLayerTable != null)
                    {
                        summationLayerTable.RefreshTableFromSource();
                        mapLayerCreated = (FeatureLayer)summationLayerTable.GetLayer();
                        mapLayerCreated.Symbol = symbol;
                        mapLayerCreated.Validate();
                        // Visibility defaults to hidden when none is given, and SetVisible near
                        // the end of the method sets it again from addDataInfo or the group.
                        mapLayerCreated.Visible = addDataInfo.Visible ?? false;
                        mapLayerContent.SetLayer(DynamicFactory.Instance, _dbSession, summationLayerTable.Source.WspManager, _mapControl, mapLayerCreated);
                    }
                    else
                    {
                        // Alpha is read once and applied in the GML, GeoPackage and database
                        // paths; a blank value leaves the layer's transparency unchanged.
                        string alpha = mapLayer.GetAlpha();

                        GeometryType geometryType = mapLayer.geometry.ToGeometryType();

                        // Creates a map layer for files not in the DB
                        if (MapUtils.IsGmlFile(mapLayer.datasource))
                        {
                            // The GML file is opened as an OGR layer and its buffered shapefile is
                            // wrapped in a feature layer; collision mode is set so that
                            // overlapping labels are still drawn.
                            MapWinGIS.Shapefile magObject = (MapUtils.OpenFilename(mapLayer.datasource, out _, false) as MapWinGIS.IOgrLayer)?.GetBuffer();
                            magObject.CollisionMode = MapWinGIS.tkCollisionMode.AllowCollisions;
                            mapLayerCreated = new FeatureLayer(
                                magObject,
                                mapLayer.layername);

                            if (!string.IsNullOrWhiteSpace(alpha))
                            {
                                mapLayerCreated.Transparency = QGisUtils.AlphaToTransparency(alpha);
                            }

                            // The renderer builds the symbol against the new layer and the
                            // project's field aliases, and this replaces the symbol from
                            // addDataInfo.
                            mapLayerCreated.Symbol = mapLayer.MapLayerRendererV2.GetSymbol(
                                mapLayer.geometry, mapLayerCreated, mapLayer.Aliases);

                            if (!string.IsNullOrWhiteSpace(mapLayer.layername))
                            {
                                mapLayerCreated.Name = mapLayer.layername;
                            }

                            // Shapes are sorted ascending by the renderer's attribute, which sets
                            // their drawing order; UpdateSortField applies the new sort.
                            mapLayerCreated.Shapefile.SortField = mapLayer.MapLayerRendererV2.Attribute;
                            mapLayerCreated.Shapefile.SortAscending = true;
                            mapLayerCreated.Shapefile.UpdateSortField();

                            mapLayerCreated.Validate();

                            // A content entry may be absent for a GML layer.
                            ExternalTable externalTable = mapLayerContent?.GISTable as ExternalTable;
                            // A GML layer may have no content entry, in which case the refresh is
                            // skipped.
                            externalTable?.RefreshTableFromSource();

                            // Label properties from the project layer are applied only when
                            // present, and labels are regenerated only when their display is
                            // switched on.
                            ILabelProperties[] labelProp = mapLayer.GetLabelProperties();
                            if (labelProp != null)
                            {
                                mapLayerCreated.SetLabelProperties(labelProp);
                            }

                            if (mapLayerCreated.LabelProperties?.Display ?? false)
                            {
                                mapLayerCreated.UpdateLabels();
                            }

                            // Layers read from GML and GeoPackage files are made selectable like
                            // database layers.
                            mapLayerCreated.Selectable = true;
                        }
                        else if (MapUtils.IsGpkgPath(mapLayer.datasource))
                        {
                            // read the gpkg
                            MapWinGIS.Shapefile magObject = MapUtils.CreateOgrLayerFromGpkg(
                                QGisUtils.GetGpkgFilePath(mapLayer.datasource),
                                QGisUtils.GetGpkgLayer(mapLayer.datasource),
                                out _, false).GetBuffer();

                            magObject.CollisionMode = MapWinGIS.tkCollisionMode.AllowCollisions;

                            mapLayerCreated = new FeatureLayer(
                                magObject,
                                mapLayer.layername);

                            if (!string.IsNullOrWhiteSpace(alpha))
                            {
                                mapLayerCreated.Transparency = QGisUtils.AlphaToTransparency(alpha);
                            }

                            mapLayerCreated.Symbol = mapLayer.MapLayerRendererV2.GetSymbol(
                                mapLayer.geometry, mapLayerCreated, mapLayer.Aliases);

                            if (!string.IsNullOrWhiteSpace(mapLayer.layername))
                            {
                                mapLayerCreated.Name = mapLayer.layername;
                            }

                            mapLayerCreated.Shapefile.SortField = mapLayer.MapLayerRendererV2.Attribute;
                            mapLayerCreated.Shapefile.SortAscending = true;
                            mapLayerCreated.Shapefile.UpdateSortField();

                            mapLayerCreated.Validate();

                            ExternalTable externalTable = mapLayerContent?.GISTable as ExternalTable;
                            externalTable?.RefreshTableFromSource();

                            ILabelProperties[] labelProp = mapLayer.GetLabelProperties();
                            if (labelProp != null)
                            {
                                mapLayerCreated.SetLabelProperties(labelProp);
                            }

                            if (mapLayerCreated.LabelProperties?.Display ?? false)
                            {
                                mapLayerCreated.UpdateLabels();
                            }

                            mapLayerCreated.Selectable = true;
                        }
                        else
                        {
                            // The session comes from the content entry's table when there is one,
                            // else from the view; the database file comes from the LayerDef, else
                            // from the view's file; the SRID comes from the project layer's
                            // spatial reference system.
                            IDbSession dbSession = mapLayerContent?.GISTable?.DbSession ?? _dbSession;
                            IIntrasisLayerSource intrasisLayerSource =
                                IntrasisLayerSource.CreateIntrasisLayerSource(dbSession, layerDef,
                                    layerDef.IdfFile ?? _dbSession.IdfFile.FileName,
                                    mapLayer.srs.spatialrefsys.srid, geometryType);

                            string layerStatement;
                            // AsMapLayer builds the layer and returns, through layerStatement, the
                            // query statement that the new layer table is built from below.
                            mapLayerCreated =
                                intrasisLayerSource.AsMapLayer(MapControl, symbol, out layerStatement,
                                    classAttributes, subClassAttributes) as FeatureLayer;
                            
                            // The final name is the project layer name when it is not blank,
                            // otherwise the name the source gave the layer, otherwise the content
                            // entry's name.
                            if (string.IsNullOrEmpty(mapLayerCreated.Name))
                            {
                                mapLayerCreated.Name = mapLayerContent.Name;
                            }

                            if (!string.IsNullOrWhiteSpace(alpha))
                            {
                                mapLayerCreated.Transparency = QGisUtils.AlphaToTransparency(alpha);
                            }

                            mapLayerCreated.Symbol = mapLayer.MapLayerRendererV2.GetSymbol(
                                mapLayer.geometry, mapLayerCreated, mapLayer.Aliases);

                            // Visibility and expansion are changed only when addDataInfo sets
                            // them; a null value keeps what AsMapLayer produced.
                            if (addDataInfo.Visible != null)
                            {
                                mapLayerCreated.Visible = (bool)addDataInfo.Visible;
                            }

                            if (!string.IsNullOrWhiteSpace(mapLayer.layername))
                            {
                                mapLayerCreated.Name = mapLayer.layername;
                            }

                            mapLayerCreated.Shapefile.SortField = mapLayer.MapLayerRendererV2.Attribute;
                            mapLayerCreated.Shapefile.SortAscending = true;
                            mapLayerCreated.Shapefile.UpdateSortField();

                            if (addDataInfo.Expanded != null)
                            {
                                mapLayerCreated.Expanded = (bool)addDataInfo.Expanded;
                            }

                            mapLayerCreated.Validate();

                            // The new table wraps the layer and its statement; the content entry's
                            // previous table, if any, is passed in alongside.
                            ZentafenGISLayerTable
                                intrasisGisLayerTable = new ZentafenGISLayerTable(DynamicFactory.Instance,
                                    DbSession, mapLayerContent?.GISTable, MapControl, layerStatement,
                                    mapLayerCreated);

                            // Without an entry, a new GISLayer is created and added to
                            // GisViewContent.Layers, so later guid or name lookups find it; with
                            // one, only its table is swapped for the new one.
                            if (mapLayerContent == null)
                            {
                                mapLayerContent =
                                    new GISLayer(GisLayerType.IntrasisGisLayer, intrasisGisLayerTable, mapLayerCreated,
                                        new GisSource(layerDef, _dbSession), _dbSession, _mapControl);
                                GisViewContent.Layers.Add(mapLayerContent);
                            }
                            else
                            {
                                // Set maplayer content to have this asociated to the correct layer definition
                                mapLayerContent.GISTable = intrasisGisLayerTable;
                            }

                            ILabelProperties[] labelProp = mapLayer.GetLabelProperties();
                            if (labelProp != null)
                            {
                                mapLayerCreated.SetLabelProperties(labelProp);
                            }

                            if (mapLayerCreated.LabelProperties?.Display ?? false)
                            {
                                mapLayerCreated.UpdateLabels();
                            }

                            // Initialize runs after the content entry holds its new table, and
                            // receives that entry.
                            intrasisLayerSource.Initialize(mapLayerContent);
                            
                            mapLayerCreated.Selectable = true;
                        }

                        // In the database path the entry always exists by now; only a GML or
                        // GeoPackage layer without an entry reaches the else branch, where the
                        // source argument is null.
                        if (mapLayerContent != null)
                        {
                            mapLayerContent.SetLayer(DynamicFactory.Instance, _dbSession, 
                                mapLayerContent.GISTable?.Source?.WspManager, MapControl, mapLayerCreated);
                        }
                        else
                        {
                            AddNewLayerToContent(null, mapLayerCreated, mapLayerContent?.GISTable?.Source,
                                GisLayerType.IntrasisGisLayer);
                        }
                    }
                }

                // The content entry's id wins when it has one, so the map layer keeps the id
                // stored in the project; otherwise the content adopts the new layer's id. A layer
                // added to the content without an entry here keeps its own id.
                if (!string.IsNullOrWhiteSpace(mapLayerContent?.UniqueId))
                {
                    // The map layer takes the id stored in the content entry when the entry has
                    // one.
                    mapLayerCreated.SetUniqueId(mapLayerContent.UniqueId);
                }
                else if (mapLayerContent != null)
                {
                    mapLayerContent.UniqueId = mapLayerCreated.UniqueId;
                }

                SetCoordinateSystem(mapLayerCreated);

                TrackVisibilityChanged(mapLayerCreated);

                // Collision mode is set here for every source, including the child-relations and
                // summation layers.
                mapLayerCreated.Shapefile.CollisionMode = MapWinGIS.tkCollisionMode.AllowCollisions;
                // When the incoming group differs from the chosen map group, a valid layer goes
                // straight into the incoming group, or into the TOC group's own map control layer
                // list. Otherwise a valid layer is inserted in geometry order, and an invalid one
                // is appended.
                if (groupLayer != null && groupLayer.Name != mapGroupLayer?.Name && mapLayerCreated.Valid)
                {
                    TocLayersGroupLayer tocGroupLayer = groupLayer as TocLayersGroupLayer;
                    if (tocGroupLayer != null)
                    {
                        tocGroupLayer.MapControl.Layers.Add(mapLayerCreated);
                    }
                    else
                    {
                        groupLayer.Add(mapLayerCreated);
                    }
                }
                
                else if (mapGroupLayer != null && mapLayerCreated.Valid)
                {
                    // The scan stops at the first non-feature child, inserting there, or at the
                    // first feature child whose geometry type compares below the new layer's;
                    // otherwise it moves past that child. For example, with children A, B and a
                    // raster, where A and B both compare at or above the new layer, pos becomes 2
                    // and the layer lands before the raster.
                    int pos = 0;
                    for (int i = 0; i < mapGroupLayer.Count; i++)
                    {
                        IFeatureLayer fl = mapGroupLayer.Layer[i] as IFeatureLayer;
                        if (fl == null)
                        {
                            pos = i;
                            break;
                        }

                        if (GeometryTypeExtensions.Compare(fl.GeometryType, mapLayerCreated.GeometryType) < 0)
                        {
                            break;
                        }
                        else
                        {
                            pos = i + 1; // Try next
                        }
                    }

                    mapGroupLayer.InsertLayerInGroup(mapLayerCreated, false, pos);
                }
                else
                {
                    // Invalid layers reach this branch and are appended at the end of the group.
                    mapGroupLayer.Add(mapLayerCreated);
                }

                // Visibility given in addDataInfo wins; without it the layer follows its map
                // group's visibility.
                if (addDataInfo.Visible != null)
                {
                    mapLayerCreated.SetVisible((bool)addDataInfo.Visible);
                }
                else
                {
                    if (addDataInfo.Visible == null)
                    {
                        mapLayerCreated.SetVisible(mapGroupLayer.Visible);
                    }
                }

                // The map is not redrawn while _progressBarLoading is set, so a load in progress
                // does not redraw after each layer.
                if (!_progressBarLoading)
                {
                    _mapControl.Map.Refresh();
                }
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
            finally
            {
                // The reorder flag is cleared on exit whether or not the layer was added.
                _ignoreLayerReorder = false;
            }
        }

        private void AddExternalLayer(IImage image, AddDataInfo addDataInfo)
        {
            // As in AddMapLayer, any exception is logged and swallowed, and the finally block
            // clears _ignoreLayerReorder.
            try
            {
                QGisProjectLayersMapLayer mapLayer = addDataInfo.MapLayer;

                GISLayer mapLayerContent = null;

                // A group already in the map control is found by name. If it carries the
                // translated external-layers name it becomes _externalLayersGroup; any other found
                // group replaces _databaseLayersGroup.
                IGroupLayer rasterGroupLayer = _mapControl.GetLayer(addDataInfo.GroupLayer?.Name) as GroupLayer;
                if (rasterGroupLayer != null)
                {
                    if (rasterGroupLayer.Name == global::Zentafen.Translations.Strings.ExternalLayers)
                    {
                        _externalLayersGroup = rasterGroupLayer;
                    }
                    else
                    {
                        _databaseLayersGroup = rasterGroupLayer;
                    }
                }
                else if (_externalLayersGroup == null && addDataInfo.GroupLayer != null &&
                         addDataInfo.GroupLayer.Name == global::Zentafen.Translations.Strings.ExternalLayers)
                {
                    // add external group layer to map control
                    rasterGroupLayer = addDataInfo.GroupLayer;
                    // The reorder flag is raised only for the AddLayer call that puts the
                    // external-layers group into the map control, and is dropped right after.
                    _ignoreLayerReorder = true;
                    _mapControl.AddLayer(rasterGroupLayer);
                    _ignoreLayerReorder = false;
                    TrackVisibilityChanged(rasterGroupLayer);
                }
                else if (addDataInfo.GroupLayer != null)
                {
                    // Any other supplied group is used as given; if it has no map control yet, it
                    // is added to the map before the raster is placed in it.
                    rasterGroupLayer = addDataInfo.GroupLayer;
                }


                if (mapLayer != null)
                {
                    string mapLayerId = QGisUtils.GetGuidFromId(mapLayer.id);
                    // The content entry is matched by LayerDef guid or by unique id, then by layer
                    // name; without a project layer no entry is looked up and a new one is created
                    // later.
                    mapLayerContent = GisViewContent.Layers.FirstOrDefault(x => x.LayerDef?.Guid == mapLayerId || x.UniqueId == mapLayerId) ??
                                      GisViewContent.Layers.FirstOrDefault(x => x.Name == mapLayer.layername);
                }

                string fileName;
                // The image's own file name is preferred, and addDataInfo's is the fallback.
                fileName = image.Filename ?? addDataInfo.FileName;

                int layerHandle;
                // The map control is locked for the native AddLayer call, which returns -1 when
                // the image cannot be added; that case is handled by the error branch below.
                lock (_mapControl)
                {
                    layerHandle = _mapControl.Map.AddLayer(image, true);
                }

                // The extension is lowercased so ".TIF" and ".tif" match the same branch; a null
                // file name makes this throw, and the catch logs it.
                string fileExtension = Path.GetExtension(fileName).ToLower();

                if (layerHandle != -1)
                {
                    // A multi-band TIFF shows each band stretched over 0 to 255 through RGB
                    // mapping and ignores the color table. For example, with three bands, bands 1,
                    // 2 and 3 each get the range 0 to 255; band numbers start at 1.
                    if (fileExtension == ".tif")
                    {
                        image.AllowHillshade = true;
                        image.AllowGridRendering = tkGridRendering.grNever;
                        image.UseTransparencyColor = false;
                        if (image.NoBands > 1)
                        {
                            for (int i = 1; i <= image.NoBands; i++)
                            {
                                image.SetBandMinMax(i, 0, 255);
                            }

                            image.IgnoreColorTable = true;
                            image.UseRgbBandMapping = true;
                        }
                        else
                        {
                            // A single-band TIFF with empty extents has them loaded from the file
                            // before the color table is checked.
                            if (image.Extents.IsEmpty())
                            {
                                 MapUtils.LoadRasterExtents(ref image, image.Filename);
                            }
                            if (image.get_Band(1).HasColorTable)
                            {
                                // A single-band TIFF whose band has a color table is drawn with
                                // that table as the custom color scheme, with histogram use on and
                                // RGB mapping off.
                                image.SetBandMinMax(1, 0, 255);
                                image.UseHistogram = true;
                                image.IgnoreColorTable = false;
                                image.UseRgbBandMapping = false;
                                // No need to save this, because no raster ogr layer is created when opening the layer
                                image.CustomColorScheme = image.get_Band(1).ColorTable;
                                MapUtils.DumpGridColorScheme(image.CustomColorScheme);
                            }
                        }
                    }
                    else if (fileExtension == ".png")
                    {
                        // PNG and MrSID images also stretch each band over 0 to 255 with RGB
                        // mapping and keep the color table; only PNG allows hillshade, and other
                        // extensions keep the image's defaults.
                        image.AllowHillshade = true;
                        image.AllowGridRendering = tkGridRendering.grForGridsOnly;
                        image.UseTransparencyColor = false;
                        image.UseRgbBandMapping = true;
                        image.IgnoreColorTable = false;
                        for (int i = 1; i <= image.NoBands; i++)
                        {
                            image.SetBandMinMax(i, 0, 255);
                        }
                    }
                    else if (fileExtension == ".sid")
                    {
                        image.AllowGridRendering = tkGridRendering.grForGridsOnly;
                        image.UseTransparencyColor = false;
                        image.UseRgbBandMapping = true;
                        image.IgnoreColorTable = false;
                        for (int i = 1; i <= image.NoBands; i++)
                        {
                            image.SetBandMinMax(i, 0, 255);
                        }
                    }

                    // The raster layer wraps the image together with the handle the map control
                    // returned.
                    RasterLayer rasterLayer = new RasterLayer(_mapControl, image, layerHandle);

                    if(addDataInfo.Visible != null)
                    {
                        rasterLayer.SetVisible((bool)addDataInfo.Visible);
                    }

                    
                    // The source records the file name and is used only when a new content entry
                    // is created.
                    GisSource source = new GisSource(fileName, _dbSession);

                    if (mapLayerContent != null)
                    {
                        // The id is kept in step the same way as in AddMapLayer: the entry's
                        // stored id wins, otherwise the entry takes the raster layer's id.
                        mapLayerContent.SetLayer(rasterLayer);
                        if (!string.IsNullOrWhiteSpace(mapLayerContent.UniqueId))
                        {
                            rasterLayer.SetUniqueId(mapLayerContent.UniqueId);
                        }
                        else
                        {
                            mapLayerContent.UniqueId = rasterLayer.UniqueId;
                        }
                    }
                    else
                    {
                        AddNewRasterLayerToContent(rasterLayer, source, GisLayerType.IntrasisGisRasterLayer);
                    }

                    // A group not yet attached to a map control is added to the map's layer list
                    // and given the map before it receives the raster; with no group, the raster
                    // goes to the top level.
                    if (rasterGroupLayer != null && rasterGroupLayer.MapControl == null)
                    {
                        _mapControl.Layers.Add(rasterGroupLayer);
                        rasterGroupLayer.SetMap(_mapControl);
                    }

                    if (rasterGroupLayer != null)
                    {
                        rasterGroupLayer.Add(rasterLayer);
                    }
                    else
                    {
                        _mapControl.Layers.Add(rasterLayer);
                    }

                    TrackVisibilityChanged(rasterLayer);

                    if (!_progressBarLoading)
                    {
                        _mapControl.Map.Refresh();
                    }
                }
                else
                {
                    // On failure the map control's last error code is turned into a message and
                    // logged, and no layer or content entry is created.
                    int errorCode = _mapControl.Map.LastErrorCode;
                    string error = _mapControl.Map.get_ErrorMsg(errorCode);
                    Kernel32.DebugLog("AddLayer(Raster) Error: " + error);
                }
            } catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
            finally
            {
                _ignoreLayerReorder = false;
            }
        }

        public override void Dispose()
        {
            // Every handler is removed from the map control, including two on OnLayerReordered;
            // exceptions are ignored so that base.Dispose always runs.
            try
            {
                GeoReferenceViewModel.PropertyChanged -= GeoReferenceViewModelOnPropertyChanged;

                if (_mapControl != null)
                {
                    _mapControl.OnMouseMove -= MapControl_MouseMoveEvent;
                    _mapControl.OnExtentUpdated -= MapControl_OnExtentUpdated;
                    _mapControl.OnSelectionChanged -= MapControl_OnSelectionChanged;
                    _mapControl.OnLayerReordered -= MapControl_OnLayerReordered;
                    _mapControl.OnLayerAdded -= MapControl_OnLayerAdded;
                    _mapControl.OnLayerRemoved -= MapControl_OnLayerRemoved;
                    _mapControl.OnAfterDraw -= MapControl_OnAfterDraw;
                    _mapControl.OnAfterLayers -= MapControl_OnAfterLayers;
                    _mapControl.TilesLoaded -= MapControl_TilesLoaded;
                    _mapControl.OnLayerReordered -= MapControl_LayerMoved;
                }
            }
            catch (Exception)
            {
            }

            base.Dispose();
        }

        /// <summary>
        /// The scale shown is the one kept by the tools container.
        /// </summary>
        public double MapScale => MapToolsContainer.MapScale;
        public MapToolsContainer MapToolsContainer { get; }

        /// <summary>
        /// This map view returns no scene tools container, only a null.
        /// </summary>
        public SceneToolsContainer SceneToolsContainer => null;

        public void ClearSelectedFeatures()
        {
            _mapControl.ClearSelection(true);
        }
    }
}
