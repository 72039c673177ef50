/*
 * Builds map layers from a GIS database for this view's map. AddDatabase adds one layer per
 * geometry type for all geo-objects, plus a group holding every raster file found. AddClassAsLayer
 * does the same for a single class, optionally limited to given object ids, and places the layers
 * in a named subfolder or the selection folder. Both methods link each vector layer to a GISLayer
 * in GisViewContent.Layers, and each raster layer is also added there in its own way. Both then
 * add a shapefile of raster extent polygons, drawn transparent, beside the rasters. Any exception
 * is logged and ends the method; layers already added stay in the map and content.
 */
using Zentafen.Db.Common.Entities;
using Zentafen.DataAccess;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Translations;
using Serilog;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AxMapWinGIS;
using MapWinGIS;
using NetTopologySuite.Geometries;
using Newtonsoft.Json;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.Map;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map.Enums;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using Zentafen.Map.Utils;
using System.Drawing.Printing;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.Win32;
using LayerDef = Zentafen.Map.LayerDef;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    // this handles layers (checkBoxes upon)
    public partial class GISViewMapViewModel : Zentafen.IntrasisApp.Docking.DocumentViewModel, IMapViewModel
    {
        /// <summary>
        /// Adds a layer for every geometry type in gisDb.GeometryClasses, then the project rasters.
        /// When both arguments are null it uses the view's own database; otherwise the layers are
        /// flagged as coming from another database.
        /// </summary>
        void AddDatabase(GisDb gisDb = null, IDbSession dbSession = null, SelectionLinkObject selectionLinkObject = null)
        {
            try
            {
                // Must be read before the null arguments are replaced by the fields below, since
                // it records whether a session was passed at all.
                bool thisDb = dbSession == null;
                if (gisDb == null)
                    gisDb = _gisDb; // use local values if args are null

                if (dbSession == null)
                    dbSession = _dbSession; // use local values if args are null

                // The folder returned here receives every layer and group made below.
                var newFolder = FixDatabaseLayersGroup(dbSession);

                string mapFileName = null;
                var dbaSession = DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);

                // Create layers
                foreach (var geomType in gisDb.GeometryClasses.Keys)
                {
                    // The layer definition selects all geo-objects in the database for this
                    // geometry type rather than a single class.
                    LayerDef layerDef = new LayerDef(dbSession.IdfFile.FileName, Strings.All, SpecialLayerQuery.AllGeoObjectsInDb)
                    {
                        GeometryType = geomType,
                        GeoObjectType = geomType.ToGeoObjectType()
                    };

                    layerDef.AsOtherDbLayer = !thisDb;

                    GisSource gisSource = new GisSource(layerDef, dbaSession);
                    gisSource.AsOtherDb = !thisDb;

                    // The view's project file name is preferred; the database's own file name is
                    // used only when _ipfFileName is null.
                    var intrasisLayerSource = IntrasisLayerSource.CreateIntrasisLayerSource(dbaSession, layerDef, this._ipfFileName ?? dbaSession.IdfFile.FileName, gisDb.Srid, geomType);
                    intrasisLayerSource.AlterOid = false; // geometry.id is enough

                    // Each class id that has this geometry type is resolved to its class
                    // definition so one unique-value symbol can cover all of them.
                    var classDefs = gisDb.GeometryClasses[geomType].Select(classId => dbSession.DbFacade.Get<IClassDef>(classId))
                        .ToList();

                    var symbolIds = gisDb.GetSymbolsForClasses(gisDb.GeometryClasses[geomType], geomType);

                    var uniqueValueSymbol = SymbolsUtils.MakeUniqueValueSymbol(classDefs, symbolIds, geomType);

                    // AsMapLayer also reports the map file name, which the layer table below needs
                    // to find the layer's data.
                    var mapLayer = intrasisLayerSource.AsMapLayer(_mapControl, uniqueValueSymbol, out mapFileName);
                    mapLayer.Shapefile.SortField = "SymbolId"; // sort on layer order
                    mapLayer.Shapefile.SortAscending = true; // sort on layer order
                    // The sort field and direction set above take effect only once UpdateSortField
                    // is called.
                    mapLayer.Shapefile.UpdateSortField();

                    var intrasisLayerTable = new ZentafenGISLayerTable(DynamicFactory.Instance, dbaSession, gisSource,
                        _mapControl, mapFileName, mapLayer);

                    var gisLayer = new Project.Tables.GISLayer(GisLayerType.IntrasisGisLayer, intrasisLayerTable, mapLayer, gisSource, dbaSession,
                        _mapControl);

                    GisViewContent.Layers.Add(gisLayer);
                    // Initialize runs after the GISLayer exists and is in GisViewContent.Layers,
                    // because it receives that GISLayer.
                    intrasisLayerSource.Initialize(gisLayer);

                    mapLayer.Selectable = true;

                    SetCoordinateSystem(mapLayer);

                    gisLayer.SetLayer(DynamicFactory.Instance, dbaSession, gisSource.WspManager, _mapControl, mapLayer, false);

                    // No class is passed here, so the position depends on the geometry type alone.
                    int position = GetNewLayersPosition(null, geomType);

                    newFolder.InsertLayerInGroup(mapLayer, false, position); // vector data are placed above raster index layers
                    TrackVisibilityChanged(mapLayer);

                    // Link layer with tree view
                    selectionLinkObject?.ConnectGisLayer(gisLayer);
                }

                // Create RasterGroup for project:
                var rasterIds = dbSession.DbFacade.ListGeoObjectIdsWithRaster(null, null, null, out string _);

                // Raster extents shapefile must be created to enable those raster objects that are still shown.
                if (rasterIds.Count == 0)
                    return;

                var rasterExtentShapefile = CreateRasterExtentShapefile();

                // Raster info is fetched once for all ids, which lets the loop below look each one
                // up instead of querying per raster.
                var geoObjectInfos = dbSession.DbFacade.ListRasterObjectInfos(rasterIds.Select(rId => rId.GeoObjectId).ToHashSet(false));

                // Runs before the loop because the loop only builds layers for raster files that
                // exist on disk.
                MapUtils.SaveMissingRasterfilesToTempDirectory(dbSession, gisDb);

                // One group named "AllRasters" and tagged "RasterGroup" holds every raster layer
                // of the project and the extent layer.
                var projRasterLayer = new GroupLayer("AllRasters", false, false, null);
                projRasterLayer.Tag = "RasterGroup";

                projRasterLayer.Visible = true;
                newFolder.Add(projRasterLayer);

                string tmpDir = Path.Combine(dbSession.IdfFile.SitePath, "Temp");

                foreach (var rId in rasterIds)
                {
                    // Rasters with no info entry are skipped, so they get neither a map layer nor
                    // an extent polygon.
                    if (!geoObjectInfos.TryGetValue(rId.GeoObjectId, out var geoObjectInfo))
                        continue;

                    // The file name is built from the temp folder, the public id in the info
                    // record, and the geo-object id.
                    var rasterFile = GeoTiff.MakeFileName(tmpDir, geoObjectInfo.PublicId, rId.GeoObjectId);

                    if (File.Exists(rasterFile) && geoObjectInfos.ContainsKey(rId.GeoObjectId))
                    {
                        var rasterLayer = _mapControl.CreateLayerFromRasterfile(rasterFile, true, null, false);

                        if (rasterLayer != null)
                        {
                            // For public id 12 and geo-object id 345 the name reads "PublicId: 12:
                            // GeoObjectId: 345".
                            rasterLayer.Name = $"PublicId: {rId.PublicId}: GeoObjectId: {rId.GeoObjectId}";
                            projRasterLayer.Add(rasterLayer);
                        }

                        // Make source to GIS.
                        AddNewRasterLayerToContent(rasterLayer, new GisSource(rasterFile), GisLayerType.IntrasisGisRasterLayer);

                        // The raster's geometry becomes a polygon in the extent shapefile, so each
                        // shown raster has a matching extent record.
                        var shape = rId.Geometry.ToShape() as Shape;

                        // The returned index is the row used for both attribute writes below.
                        var shapeIdx = rasterExtentShapefile.EditAddShape(shape);
                        rasterExtentShapefile.EditCellValue(0, shapeIdx, rId.PublicId); // columnIndexes are guaranteed by MapUtils.CreateShapefile
                        rasterExtentShapefile.EditCellValue(1, shapeIdx, rId.GeoObjectId); // columnIndexes are guaranteed by MapUtils.CreateShapefile
                    }
                }

                int handle;

                // AddLayer runs inside a lock on the map control, serializing it with other code
                // that locks the same object.
                lock (_mapControl)
                {
                    // The handle returned by the map is what ties the FeatureLayer wrapper below
                    // to this shapefile.
                    handle = _mapControl.Map.AddLayer(rasterExtentShapefile, true);
                }

                mapFileName = rasterExtentShapefile.Key;

                // Zero border width and a transparent fill keep the extent polygons on the map
                // without drawing anything.
                var invisibleFillSymbol = new SimpleFillSymbol(0f/*borderwidth*/, null/*penColor*/,
                    new SymbolColor(Colors.Transparent), FillSymbolStyle.Solid);

                var rasterExtentLayer = new FeatureLayer(_mapControl, handle, InternalLayerType.RasterLayerExtents,
                    invisibleFillSymbol, GeoObjectType.Polygon, true, true);

                rasterExtentLayer.ZentafenLayer = true;
                rasterExtentLayer.Name = rasterExtentShapefile.Key;
                // Validate is called once the name and flags are set and before the layer joins
                // the raster group.
                rasterExtentLayer.Validate();

                projRasterLayer.Add(rasterExtentLayer);
            }
            catch (Exception exc)
            {
                // Any failure is only logged; layers added before the exception remain in the map
                // and in GisViewContent.
                Kernel32.DebugLog(exc.ToString());
            }
        }

        /// <summary>
        /// Adds the layers of one class: a vector layer per matching geometry type, and when raster
        /// output is allowed, a raster group with an extent layer. Passing objectIds limits layers
        /// and symbols to those objects, and geoObjectType limits output to one type, with Raster
        /// meaning rasters only.
        /// </summary>
        private void AddClassAsLayer(GisDb gisDb, IDbSession dbSession, IClassDef classDef, GeoObjectType? geoObjectType, string srcName = null, string groupName = null, HashSet<int> objectIds = null, SelectionLinkObject selectionLinkObject = null)
        {   // GisDbInfo is used in WorkspaceUtils.SetTag and only for sync layer: OK

            try
            {
                if (classDef == null)
                    throw new ArgumentNullException(nameof(classDef));

                // A null or Raster type leaves geometryType null, which means no single vector
                // geometry type is required.
                GeometryType? geometryType = geoObjectType == null || geoObjectType == GeoObjectType.Raster ? null
                                             : (GeometryType)geoObjectType.Value.ToGeometryTypeInt();

                bool thisDb = dbSession == null;

                if (gisDb == null) gisDb = _gisDb;
                if (dbSession == null) dbSession = _dbSession;

                // A class with neither geometries nor rasters adds nothing; the user sees a
                // message and the method returns.
                if (!gisDb.ClassGeometries.ContainsKey(classDef.MetaId) && !gisDb.RasterClasses.Contains(classDef.MetaId))
                {
                    string msg = string.Format(Strings.ThereIsNoGeoObjectsForClass_0_ToAddTo_a_GISView, classDef.Name);

                    DialogService.Instance.ShowMessageBox(this, msg, Translations.Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);

                    return;
                }

                // Null is passed for the view's own database and the session for another database.
                var newFolder = FixDatabaseLayersGroup(thisDb ? null : dbSession);

                // Naming example: with both names null and a class named Houses, groupName becomes
                // Strings.Class + " Houses"; with srcName "S" and groupName "G" it becomes "S G";
                // when the two are equal, groupName stays as given.
                if (srcName == null)
                    srcName = Strings.Class;
                if (groupName == null)
                    groupName = srcName != null ? srcName + " " + classDef.Name : classDef.Name;
                else if (srcName != null && srcName != groupName)
                    groupName = srcName + " " + groupName;

                GroupLayer subFolder = null;
                bool hideFolder = false;
                // The selection folder is created only once and shared, so no subfolder is made
                // and hideFolder sends layers into it.
                if (groupName == Strings.SelectionFolder)
                {
                    if (_selectionFolderGroup == null)
                    {
                        SetupSelectionFolderGroup(newFolder);
                    }

                    hideFolder = true;
                }
                else if (groupName != null)
                {
                    // The new subfolder starts expanded and its visibility changes are tracked
                    // like any layer.
                    subFolder = new GroupLayer(false) { Name = groupName };
                    subFolder.Expanded = true;
                    newFolder.Add(subFolder);
                    TrackVisibilityChanged(subFolder);
                }

                //* Check layername for used selection folders
                if (groupName == Strings.SelectionFolder)
                {
                    // Existing layer names in the selection folder are cut before " (" to get
                    // their base names; for "Name (3)" the '(' is at index 5 and Substring(0, 4)
                    // gives "Name".
                    List<String> usedNames = new List<string>();
                    if (_selectionFolderGroup != null)
                    {
                        foreach (ILayer gLayer in _selectionFolderGroup.Layer)
                        {
                            int i = gLayer.Name.IndexOf('(');
                            usedNames.Add(gLayer.Name.Substring(0, i - 1).Trim());
                        }
                        while (usedNames.Contains(groupName))
                        {
                            // The first clash adds " 2" to the folder name; later clashes go
                            // through IncrementEndNumber until the name is no longer in use.
                            groupName = groupName == Strings.SelectionFolder ? Strings.SelectionFolder + " 2" : Zentafen.Db.Common.UtilFunctions.IncrementEndNumber(groupName);
                        }
                    }


                }
                // The same dba session serves every layer, source and table created below.
                var dbaSession = DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);

                if (gisDb.ClassGeometries.ContainsKey(classDef.MetaId))
                {
                    // Object types are looked up only when ids are given; null means every
                    // geometry type of the class qualifies.
                    var geoObjTypes = objectIds != null && objectIds.Count > 0 ?
                        dbSession.DbFacade.ListGeoObjectTypesForObjects(objectIds) : null;

                    // RasterExtent is counted as Polygon, so objects of that type still produce
                    // the polygon layer.
                    if (geoObjTypes != null && geoObjTypes.Contains(GeoObjectType.RasterExtent))
                    {
                        geoObjTypes.Remove(GeoObjectType.RasterExtent);
                        if (!geoObjTypes.Contains(GeoObjectType.Polygon))
                            geoObjTypes.Add(GeoObjectType.Polygon);
                    }

                    // An explicit Raster type yields an empty list, so no vector layers are built
                    // and only the raster part below can run.
                    var geometryTypes = gisDb.ClassGeometries[classDef.MetaId].Where(geomType =>
                            geoObjectType != GeoObjectType.Raster && (geometryType == null || geometryType == geomType))
                        .ToList();

                    // CompareReverse fixes the order in which the geometry types are turned into
                    // layers.
                    geometryTypes.Sort(GeometryTypeExtensions.CompareReverse);

                    foreach (var geomType in geometryTypes)
                    {
                        if (geometryType != null && geometryType != geomType)
                            continue;

                        // With an id filter, a geometry type gets a layer only if at least one of
                        // the filtered objects has that type.
                        if (geoObjTypes == null || geoObjTypes.Contains(geomType.ToGeoObjectType()))
                        {
                            LayerDef layerDef = new LayerDef(dbSession.IdfFile.FileName, groupName, classDef.MetaId, GeometryType.Undefined, SpecialLayerQuery.Default);
                            layerDef.AsOtherDbLayer = !thisDb;

                            // The filter holds internal object ids, not public ids, as the flag on
                            // the next lines records.
                            if (objectIds != null && objectIds.Count > 0)
                            {
                                layerDef.FilterById = objectIds.ToList();
                                layerDef.FilterByIdIsPublicId = false;
                            }

                            layerDef.GeometryType = geomType;
                            layerDef.GeoObjectType = geomType.ToGeoObjectType();
                            // LayerDefBased tells the source to build its query from this
                            // definition, including the class and id filter.
                            layerDef.SpecialLayerQuery = SpecialLayerQuery.LayerDefBased;

                            GisSource gisSource = new GisSource(layerDef, dbaSession);
                            gisSource.AsOtherDb = !thisDb;

                            var intrasisLayerSource = IntrasisLayerSource.CreateIntrasisLayerSource(dbaSession, layerDef,
                                this._ipfFileName ?? dbaSession.IdfFile.FileName, gisDb.Srid, geomType);

                            // Symbols start as every symbol of the class for this geometry type.
                            var symbolIds = gisDb.GetSymbolsForClasses(new List<int> { classDef.MetaId }, geomType);

                            // filter to get only used symbols
                            if (objectIds != null && objectIds.Any())
                            {
                                // With objects given, only the symbols they actually use are kept,
                                // so the unique-value symbol has no unused entries.
                                var hsUsedSymbolIds = dbSession.DbFacade.ListGeoObjectSymbolIdsForObjects(objectIds);
                                symbolIds = symbolIds.Where(id => hsUsedSymbolIds.Contains(id)).ToHashSet(false);
                            }
                            var symbol = SymbolsUtils.MakeUniqueValueSymbol(new List<IClassDef> { classDef }, symbolIds, geomType);

                            // To show table we need to know layers zOrder, it is only set when added to map. 
                            var attrDefs = gisDb.ListAttributes(classDef.MetaId);

                            // The class's attribute definitions are passed so the layer's
                            // shapefile can carry them for the table.
                            var mapLayer = intrasisLayerSource.AsMapLayer(_mapControl, symbol, out string mapFileName, attrDefs);

                            var intrasisLayerTable = new ZentafenGISLayerTable(DynamicFactory.Instance, dbaSession, gisSource, _mapControl, mapFileName, mapLayer);

                            var gisLayer = new Project.Tables.GISLayer(GisLayerType.IntrasisGisLayer, intrasisLayerTable, mapLayer, gisSource, dbaSession,
                                _mapControl);

                            GisViewContent.Layers.Add(gisLayer);
                            intrasisLayerSource.Initialize(gisLayer);

                            SetCoordinateSystem(mapLayer);

                            gisLayer.SetLayer(DynamicFactory.Instance, dbaSession, gisSource.WspManager, _mapControl, mapLayer, false);

                            // The class is passed so the position can depend on both the class and
                            // the geometry type.
                            int position = GetNewLayersPosition(classDef, geomType);

                            if (hideFolder)
                            {
                                // In the selection folder each new layer goes to position 0, ahead
                                // of the layers already there.
                                _selectionFolderGroup.InsertLayerInGroup(mapLayer, true, 0);
                                // The source is replaced by one for the selection table, and later
                                // the group or class table, matching where the layer was placed.
                                gisSource = TableDataUtils.GetGisSource(dbaSession, IntrasisObjectTableType.Selection, string.Empty); // can change if LayerSmartTable was used
                            }
                            else if (groupName != null)
                            {
                                subFolder.InsertLayerInGroup(mapLayer, false, position);
                                gisSource = TableDataUtils.GetGisSource(dbaSession, IntrasisObjectTableType.Group, groupName); // can change if LayerSmartTable was used
                                // A group source gets the class id as well as the group name.
                                gisSource.ClassId = classDef.MetaId;
                            }
                            else
                            {
                                newFolder.InsertLayerInGroup(mapLayer, false, position); // vector data are placed above raster index layers
                                gisSource = TableDataUtils.GetGisSource(dbaSession, IntrasisObjectTableType.Class, string.Format(Strings.Class_0, classDef.Name)); // can change if LayerSmartTable was used
                            }

                            // The replaced source gets the layer definition of the created layer,
                            // so it keeps the class, geometry type and id filter.
                            gisSource.LayerDef = intrasisLayerSource.LayerDef;
                            TrackVisibilityChanged(mapLayer);

                            // Link layer with tree view
                            selectionLinkObject?.ConnectGisLayer(gisLayer);
                        }
                    }
                }

                // may add to rasterLayerGroup
                if ((geoObjectType != null && geoObjectType != GeoObjectType.Raster) || !gisDb.RasterClasses.Contains(classDef.MetaId))
                {
                    // Rasters are skipped when a non-raster type was asked for or the class has no
                    // rasters.
                    return;
                }

                // Rasters are listed for this class only and, when ids are given, only for those
                // objects.
                var rasterIds = dbSession.DbFacade.ListGeoObjectIdsWithRaster(classDef.MetaId, null, objectIds, out string _);

                // Raster extents shapefile must be created to enable those raster objects that are still shown.
                if (rasterIds.Count == 0)
                    return;

                // A named group gets its own new raster group; without a name,
                // SetupClassRasterGroupLayer supplies one and reports whether it is new.
                bool newRasterGroup = false;
                IGroupLayer rasterLayerGroup = null;
                if (groupName != null)
                {
                    rasterLayerGroup = new GroupLayer(false);
                    var rasterGroupName = Zentafen.Db.Common.UtilFunctions.ToLayerName(classDef.Name, GeoObjectType.Raster);
                    rasterLayerGroup.Name = rasterGroupName;
                    rasterLayerGroup.Visible = true;
                    newRasterGroup = true;
                }

                if (rasterLayerGroup == null)
                    rasterLayerGroup = SetupClassRasterGroupLayer(classDef, out newRasterGroup);

                var rasterExtentShapefile = CreateRasterExtentShapefile();

                // Table editing is started before any extent rows are written in the loop below.
                rasterExtentShapefile.StartEditingTable();

                // Only a newly made raster group is inserted and tracked; one returned as existing
                // is not placed again.
                if (newRasterGroup)
                {
                    if (hideFolder)
                    {
                        _selectionFolderGroup.InsertLayerInGroup(rasterLayerGroup, false, 0);
                    }
                    else if (groupName != null)
                    {
                        // Using subFolder.Count puts the raster group after all the vector layers
                        // already in the subfolder.
                        subFolder.InsertLayerInGroup(rasterLayerGroup, false, subFolder.Count);
                    }
                    else
                    {
                        newFolder.Add(rasterLayerGroup);
                    }

                    TrackVisibilityChanged(rasterLayerGroup);
                }

                foreach (var rId in rasterIds)
                {
                    // The raster file name here uses the public id of the listed raster and the
                    // site path of the view's own session.
                    var rasterFile = GeoTiff.MakeFileName(Path.Combine(_dbSession.IdfFile.SitePath, "Temp"), rId.PublicId, rId.GeoObjectId);

                    if (!File.Exists(rasterFile))
                        continue; // This must never occur, but it has and may still do so. But not absolutely

                    // When no layer can be made from the file, no GISLayer and no extent polygon
                    // are added for that raster.
                    var rasterLayer = _mapControl.CreateLayerFromRasterfile(rasterFile, true, null, false);

                    if (rasterLayer != null)
                    {
                        // Each raster layer gets its own definition with the Raster type and the
                        // same id filter as the vector layers.
                        LayerDef layerDef = new LayerDef(dbSession.IdfFile.FileName, groupName, classDef.MetaId, GeometryType.Undefined, SpecialLayerQuery.Default);
                        layerDef.GeoObjectType = GeoObjectType.Raster;
                        layerDef.AsOtherDbLayer = !thisDb;
                        if (objectIds != null && objectIds.Count > 0)
                        {
                            layerDef.FilterById = objectIds.ToList();
                            layerDef.FilterByIdIsPublicId = false;
                        }
                        GisSource gisSource = new GisSource(layerDef);

                        GISLayer gisLayer = new GISLayer(GisLayerType.IntrasisGisRasterLayer, layerDef, rasterLayer, gisSource, dbaSession, _mapControl);
                        // Raster layers are kept out of the legend.
                        gisLayer.DisplayInLegend = false;

                        GisViewContent.Layers.Add(gisLayer);
                        rasterLayerGroup.Add(rasterLayer);
                        TrackVisibilityChanged(rasterLayer);

                        {
                            var shape = rId.Geometry.ToShape() as Shape;

                            var shapeIdx = rasterExtentShapefile.EditAddShape(shape);
                            // A failed shape insert is only logged; the cell writes below still
                            // run with the returned index.
                            if (shapeIdx == -1)
                                Kernel32.DebugLog($"rasterExtentShapefile.EditAddShape(shp, {shapeIdx}) failed!");

                            // we know columnIndexes for MapUtils.CreateShapefile, so we don't use FieldName here
                            if (!rasterExtentShapefile.EditCellValue(0, shapeIdx, rId.PublicId))
                                Kernel32.DebugLog($"rasterExtentShapefile.EditCellValue(0, {shapeIdx}, {rId.PublicId}) failed!");
                            // Column 1 holds the geo-object id and column 0 the public id, the
                            // order the extent shapefile is created with.
                            if (!rasterExtentShapefile.EditCellValue(1, shapeIdx, rId.GeoObjectId))
                                Kernel32.DebugLog($"rasterExtentShapefile.EditCellValue(1, {shapeIdx}, {rId.GeoObjectId}) failed!");
                        }

                    }
                }

                int handle;

                // The lock is the same one AddDatabase takes when it adds its extent shapefile.
                lock (_mapControl)
                {
                    handle = _mapControl.Map.AddLayer(rasterExtentShapefile, true);
                }

                // The extent layer is drawn transparent, the same way AddDatabase draws its extent
                // layer.
                var invisibleFillSymbol = new SimpleFillSymbol(0f/*borderwidth*/, null/*penColor*/,
                    new SymbolColor(Colors.Transparent), FillSymbolStyle.Solid);

                var rasterExtentLayer = new FeatureLayer(_mapControl, handle, InternalLayerType.RasterLayerExtents,
                    invisibleFillSymbol, GeoObjectType.Polygon, null, null, false);

                rasterExtentLayer.ZentafenLayer = true;
                rasterExtentLayer.Name = rasterExtentShapefile.Key;
                // The extent layer stays out of the table of contents while still sitting in the
                // raster group.
                rasterExtentLayer.HideFromToc = true; // uses SmartTable to set enable/disable rasterlayers

                rasterLayerGroup.Add(rasterExtentLayer);
            }
            catch (Exception exc)
            {
                // As in AddDatabase, any error is only logged and whatever was already added stays
                // in place.
                Kernel32.DebugLog(exc.ToString());
            }
        }
    }
}
