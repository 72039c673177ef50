using System;
using System.Collections.Generic;
using System.IO;
using MapWinGIS;
using Zentafen.Db.Common.Entities;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Entities;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.SystemUtils;

namespace Zentafen.Map.Utils
{
    /// <summary>
    /// Data sources of layers and tables: which paths give a layer, opening them through OGR, the
    /// PostGIS query layers, and giving tables back.
    /// </summary>
    public static partial class MapUtils
    {
        /// <summary>
        /// Closes the table and gives back what it holds (a TableSource is disposed: its native
        /// references are released, the wrapped shapefile stays open). Unless closeOnly, the
        /// table's own file is deleted as well.
        /// </summary>
        public static void DeleteTable(ITable table, bool closeOnly = true)
        {
            if (table == null)
                return;
            var file = table.Filename;
            if (table is IDisposable disposable)
                disposable.Dispose();
            else
                table.Close();
            if (!closeOnly && !string.IsNullOrEmpty(file) && File.Exists(file))
                File.Delete(file);
        }

        /// <summary>An OGR layer over the result of the SQL on the PostGIS database; null when it cannot be opened.</summary>
        public static OgrLayer LoadPgOgrLayer(string connectionString, string sql)
        {
            var layer = new OgrLayerClass();
            if (layer.OpenFromQuery(connectionString, sql))
                return layer;
            Kernel32.DebugLog("LoadPgOgrLayer(\"{0}\") failed: {1}", sql, layer.GdalLastErrorMsg);
            return null;
        }

        /// <summary>
        /// Adds the result of the SQL on the PostGIS database to the map as a feature layer with
        /// the given name and symbol; the attribute definitions name its class and subclass
        /// columns. The layer is not put in the layer tree. Null when the query gives no layer.
        /// </summary>
        public static IFeatureLayer LoadPostGISLayer(WpfMapControl mapControl, GisDb gisDb, string sql, string name, ISymbol symbol,
            IList<AttributeDef> classAttributes, IList<AttributeDef> subclassAttributes)
        {
            var ogrLayer = LoadPgOgrLayer(gisDb.OgrConnectionString(), sql);
            if (ogrLayer == null)
                return null;
            int handle;
            lock (mapControl)
                handle = mapControl.Map.AddLayer(ogrLayer, true);
            var geoObjectType = Zentafen.Geometry.MapWinGisGeomExtensions.ToGeoObjectType(ogrLayer.ActiveShapeType);
            var layer = new FeatureLayer(mapControl, handle, InternalLayerType.VectorLayer, symbol, geoObjectType, classAttributes, subclassAttributes);
            layer.SetLayerName(name);
            return layer;
        }

        /// <summary>The file or connection a layer was loaded from; null for other kinds of layer.</summary>
        public static string GetDataSourcePathFromLayer(ILayer layer) => layer switch
        {
            IFeatureLayer featureLayer => featureLayer.GetDataSource(),
            IRasterLayer rasterLayer => rasterLayer.Filename,
            _ => null,
        };

        /// <summary>
        /// The data source of a layer in two parts that the callers join again: a GeoPackage source as
        /// file and table, a labels layer as its data source and its name (the label class), any other
        /// as folder and file name; null for both when the layer has no source.
        /// </summary>
        public static string GetDataSourcePathFromLayer(ILayer layer, out string layerName)
        {
            if (layer is ILabelsLayer labelsLayer)
            {
                layerName = labelsLayer.Name;
                return labelsLayer.GetDataSource();
            }
            var path = GetDataSourcePathFromLayer(layer);
            layerName = path == null ? null : IsGpkgPath(path) ? GetGeoPackageTableName(path) : Path.GetFileName(path);
            return path == null ? null : IsGpkgPath(path) ? GetGeoPackageDbPath(path) : Path.GetDirectoryName(path);
        }

        /// <summary>A path that opens as a layer (a shapefile, a GML file or an OGR layer), not as a plain table.</summary>
        public static bool IsLayerSource(string path) => IsShapefileLayerSource(path) || IsGmlFile(path) || IsOgrLayerSource(path);

        public static bool IsShapefileLayerSource(string path) => IsShapefilePath(path);

        /// <summary>A feature class of a file geodatabase or a spatial table of a GeoPackage.</summary>
        public static bool IsOgrLayerSource(string path) => IsFileGdbPath(path) || IsGpkgPath(path) && IsGpkgSpatial(path);

        /// <summary>
        /// The OGR layer of a path: "file.gpkg|table", "x.gdb/layer", or else the first layer of the
        /// file; null when it cannot be opened.
        /// </summary>
        public static OgrLayer CreateOgrLayerFromPath(string path)
        {
            if (IsGpkgPath(path))
                return CreateOgrLayerFromGpkg(GetGeoPackageDbPath(path), GetGeoPackageTableName(path), out _);
            if (IsFileGdbPath(path) && !IsFileGdbPath(path, false))
            {
                var trimmed = path.TrimEnd('/', '\\');
                return CreateOgrLayerFromGdb(Path.GetDirectoryName(trimmed), Path.GetFileName(trimmed), out _);
            }
            var datasource = new OgrDatasourceClass();
            if (datasource.Open(path) && datasource.LayerCount > 0)
                return datasource.GetLayer(0);
            Kernel32.DebugLog("CreateOgrLayerFromPath(\"{0}\") failed: {1}", path, datasource.GdalLastErrorMsg);
            return null;
        }

        /// <summary>A feature layer drawn with a symbol of the symbol library (not with the map's own drawing).</summary>
        public static bool IsIntrasisLayerSymbol(this ILayer layer) => layer is IFeatureLayer { Symbol: not null };

        public static void DumpFieldsEx(this IShapefile shapefile, string title) => DumpFieldsEx(shapefile?.Table, title);

        /// <summary>Selects the layer's shapes at the given indexes (the others keep their state).</summary>
        public static bool SelectByIndex(IFeatureLayer layer, HashSet<int> indexes) => layer.Shapefile?.SelectByIndex(indexes) ?? false;

        /// <summary>The selected shapes' indexes; empty when the layer has no shapefile.</summary>
        public static HashSet<int> GetSelectedIndexes(this IFeatureLayer layer) => layer.Shapefile?.GetSelected() ?? new HashSet<int>();

        /// <summary>A table read from a file geodatabase (its file lies in a ".gdb" folder).</summary>
        public static bool InFileGdb(this ITable table) => IsFileGdbPath(table?.Filename);

        /// <summary>The ".gdb" folder a table's file lies in; null when it is in none.</summary>
        public static string GetGdbPath(this ITable table)
        {
            var path = table?.Filename?.TrimEnd('/', '\\');
            while (!string.IsNullOrEmpty(path) && !IsFileGdbPath(path, false))
                path = Path.GetDirectoryName(path);
            return string.IsNullOrEmpty(path) ? null : path;
        }
    }
}
