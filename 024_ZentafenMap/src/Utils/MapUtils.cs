using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MapWinGIS;
using NetTopologySuite.Geometries;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Map.Entities;
using Zentafen.Map.GeoPackage;
using Zentafen.Map.GeoPackage.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.QGis;
using Zentafen.SystemUtils;
using Point = NetTopologySuite.Geometries.Point;

namespace Zentafen.Map.Utils
{
    /// <summary>
    /// Map helpers: the members the data side (import, GeoPackage, project tables) calls. The
    /// map-control members are in MapUtils.Map.cs.
    /// </summary>
    public static partial class MapUtils
    {
        /// <summary>
        /// A name fit for a table or field: every character other than a letter, a digit or "_"
        /// becomes "_". A file geodatabase name (geoPackage false) must also start with a letter,
        /// so one that does not gets an "F" in front.
        /// </summary>
        public static string CleanName(this string name, bool geoPackage)
        {
            var clean = new string((name ?? "").Select(c => char.IsLetterOrDigit(c) || c == '_' ? c : '_').ToArray());
            return !geoPackage && clean.Length > 0 && !char.IsLetter(clean[0]) ? "F" + clean : clean;
        }

        /// <summary>
        /// The geometry type as OGC names it; a type OGC has no name for (not set, any, multipatch)
        /// is a geometry collection.
        /// </summary>
        public static OgcGeometryType ToOgcGeometryType(GeometryType geometryType) => geometryType switch
        {
            GeometryType.Point => OgcGeometryType.Point,
            GeometryType.LineString => OgcGeometryType.LineString,
            GeometryType.Polygon => OgcGeometryType.Polygon,
            GeometryType.MultiPoint => OgcGeometryType.MultiPoint,
            GeometryType.MultiLineString => OgcGeometryType.MultiLineString,
            GeometryType.MultiPolygon => OgcGeometryType.MultiPolygon,
            _ => OgcGeometryType.GeometryCollection,
        };

        /// <summary>
        /// Whether a data source is there: a file or a folder (file geodatabase), a GeoPackage by
        /// its file; a relative path is taken from the project folder (projectFolder).
        /// </summary>
        public static bool SourcePathExist(string path, string projectFolder)
        {
            if (string.IsNullOrWhiteSpace(path))
                return false;
            path = GetGeoPackageDbPath(path);
            if (!Path.IsPathRooted(path) && !string.IsNullOrEmpty(projectFolder))
                path = Path.Combine(projectFolder, path);
            return File.Exists(path) || Directory.Exists(path);
        }

        private static readonly System.Collections.Generic.Dictionary<string, bool> GpkgSpatialCache = new();
        private static bool _cacheGpkgSourceInformation;

        /// <summary>
        /// While set (a project being opened), what IsGpkgSpatial finds out is kept per path;
        /// clearing it forgets all.
        /// </summary>
        public static bool CacheGpkgSourceInformation
        {
            get => _cacheGpkgSourceInformation;
            set
            {
                _cacheGpkgSourceInformation = value;
                if (!value)
                    GpkgSpatialCache.Clear();
            }
        }

        /// <summary>Whether a GeoPackage table ("file.gpkg|table") has a geometry column.</summary>
        public static bool IsGpkgSpatial(string path)
        {
            if (CacheGpkgSourceInformation && GpkgSpatialCache.TryGetValue(path, out bool cached))
                return cached;
            var content = new GpkgContent(GetGeoPackageTableName(path) ?? "", ContentType.Features, GpkgUtility.CreateConnectionString(GetGeoPackageDbPath(path), readOnly: true));
            bool spatial;
            try
            {
                spatial = content.GetConnection().HaveGeometryColumnDef(content);
            }
            finally
            {
                content.Close();
            }
            if (CacheGpkgSourceInformation)
                GpkgSpatialCache[path] = spatial;
            return spatial;
        }

        /// <summary>The file name of a data source without folder and extension ("C:/a/roads.shp" gives "roads").</summary>
        public static string PathToLayerName(string path) => Path.GetFileNameWithoutExtension(GetGeoPackageDbPath(path ?? ""));

        private static bool HasExtension(string path, string extension) =>
            !string.IsNullOrEmpty(path) && string.Equals(Path.GetExtension(GetGeoPackageDbPath(path).TrimEnd('/', '\\')), extension, StringComparison.OrdinalIgnoreCase);

        /// <summary>A GeoPackage file, or a table in one ("file.gpkg|table").</summary>
        public static bool IsGpkgPath(string path) => HasExtension(path, ".gpkg");

        public static bool IsShapefilePath(string path) => HasExtension(path, ".shp");

        public static bool IsGmlFile(string path) => HasExtension(path, ".gml");

        public static bool IsLyrFile(string path) => HasExtension(path, ".lyr");

        public static bool IsQlrFile(string path) => HasExtension(path, ".qlr");

        /// <summary>
        /// A file geodatabase (a ".gdb" folder), or a feature class in one ("x.gdb/roads"). With
        /// withLayer false only the folder itself counts.
        /// </summary>
        public static bool IsFileGdbPath(string path, bool withLayer = true)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            if (HasExtension(path, ".gdb"))
                return true;
            return withLayer && HasExtension(Path.GetDirectoryName(path.TrimEnd('/', '\\')) ?? "", ".gdb");
        }

        private static readonly Type[] SpatialSystemEnums =
        {
            typeof(EsriSrProjCsType), typeof(EsriSrProjCs2Type), typeof(EsriSrProjCs3Type), typeof(EsriSrProjCs4Type), typeof(EsriSrGeoCsType)
        };

        /// <summary>
        /// The SRID of a coordinate system named "EPSG:n" or by its ESRI name ("SWEREF99_TM" or
        /// "SWEREF99 TM"); -1 when the name is unknown.
        /// </summary>
        public static int CoordinateSystemToSrid(this string coordinateSystemName)
        {
            if (string.IsNullOrWhiteSpace(coordinateSystemName))
                return -1;
            var epsg = Regex.Match(coordinateSystemName.Trim(), @"^EPSG:(\d+)$", RegexOptions.IgnoreCase);
            if (epsg.Success)
                return int.Parse(epsg.Groups[1].Value, CultureInfo.InvariantCulture);

            var name = coordinateSystemName.Trim().Replace(' ', '_');
            foreach (var type in SpatialSystemEnums)
            {
                foreach (var enumName in Enum.GetNames(type))
                {
                    // The names are "esriSRProjCS_<name>" and "esriSRGeoCS_<name>".
                    if (string.Equals(enumName.Substring(enumName.IndexOf('_') + 1), name, StringComparison.OrdinalIgnoreCase))
                        return Convert.ToInt32(Enum.Parse(type, enumName), CultureInfo.InvariantCulture);
                }
            }
            return -1;
        }

        /// <summary>
        /// The SRID of a WKT coordinate system: its own EPSG authority (the last one in the text),
        /// else its name; -1 when neither is known.
        /// </summary>
        public static int ProjWktToSrid(this string wkt)
        {
            if (string.IsNullOrWhiteSpace(wkt))
                return -1;
            var authorities = Regex.Matches(wkt, @"AUTHORITY\[\s*""EPSG""\s*,\s*""?(\d+)""?\s*\]", RegexOptions.IgnoreCase);
            if (authorities.Count > 0)
                return int.Parse(authorities[authorities.Count - 1].Groups[1].Value, CultureInfo.InvariantCulture);
            var name = Regex.Match(wkt, @"^\s*\w+\[\s*""([^""]*)""");
            return (name.Success ? name.Groups[1].Value : wkt).CoordinateSystemToSrid();
        }

        public static ISpatialReference GetSpatialReference(this int srid)
        {
            var spatialReference = new SpatialReference();
            spatialReference.ImportFromEpsg(srid);
            spatialReference.Tag = srid.ToString(CultureInfo.InvariantCulture);
            return spatialReference;
        }

        /// <summary>
        /// The area where the coordinate system is usable, in its own units: the box of the
        /// longitude/latitude grid (every 5 degrees, latitudes up to 85) that transforms to it.
        /// When the system cannot be set up the box is unbounded, so nothing falls outside it.
        /// </summary>
        public static WmsBoundingBox GetExtentFromSrid(int srid)
        {
            var wgs84 = new GeoProjection();
            var target = new GeoProjection();
            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            if (wgs84.ImportFromEPSG(4326) && target.ImportFromEPSG(srid) && wgs84.StartTransform(target))
            {
                for (double lon = -180; lon <= 180; lon += 5)
                    for (double lat = -85; lat <= 85; lat += 5)
                    {
                        double x = lon, y = lat;
                        if (!wgs84.Transform(ref x, ref y)) continue;
                        minX = Math.Min(minX, x); maxX = Math.Max(maxX, x);
                        minY = Math.Min(minY, y); maxY = Math.Max(maxY, y);
                    }
                wgs84.StopTransform();
            }
            return minX <= maxX
                ? new WmsBoundingBox(minX, minY, maxX, maxY, "EPSG:" + srid)
                : new WmsBoundingBox(double.MinValue, double.MinValue, double.MaxValue, double.MaxValue, "EPSG:" + srid);
        }

        /// <summary>
        /// Null when the shapefile cannot be opened.
        /// </summary>
        public static Shapefile OpenShapefile(string path, out ShpfileType shpType)
        {
            var shapefile = new ShapefileClass();
            if (!shapefile.Open(path))
            {
                Kernel32.DebugLog("OpenShapefile(\"{0}\") failed: {1}", path, GetMapWinGisError(shapefile.LastErrorCode));
                shpType = ShpfileType.SHP_NULLSHAPE;
                return null;
            }
            shpType = shapefile.ShapefileType;
            return shapefile;
        }

        /// <summary>
        /// Opens a shapefile, a GML file (as an OGR layer) or an image by its extension; null and the
        /// error code when it fails.
        /// </summary>
        public static object OpenFilename(string path, out int errorCode, bool reportError = true)
        {
            var result = OpenFilename(path, out errorCode);
            if (errorCode != 0 && reportError)
                Kernel32.DebugLog("Failed to open {0}: {1}", path, GetMapWinGisError(errorCode));
            return result;
        }

        public static object OpenFilename(string path, out int errorCode)
        {
            if (string.Equals(Path.GetExtension(path), ".shp", StringComparison.OrdinalIgnoreCase))
            {
                var shapefile = new ShapefileClass();
                errorCode = shapefile.Open(path) ? 0 : shapefile.LastErrorCode;
                return errorCode == 0 ? shapefile : null;
            }
            if (IsGmlFile(path) && path.Contains('|'))
            {
                // A QGIS source names the file's layer ("file.gml|layername=x"); it opens as a GeoPackage table does.
                var layer = CreateOgrLayerFromGpkg(QGisUtils.GetGpkgFilePath(path), QGisUtils.GetGpkgLayer(path), out _);
                errorCode = layer == null ? 1 : 0;
                return layer;
            }
            if (IsGmlFile(path))
            {
                var ogrLayer = new OgrLayerClass();
                errorCode = ogrLayer.OpenFromFile(path, false) ? 0 : ogrLayer.LastErrorCode;
                return errorCode == 0 ? ogrLayer : null;
            }
            var image = new ImageClass();
            errorCode = image.Open(path) ? 0 : image.LastErrorCode;
            return errorCode == 0 ? image : null;
        }

        public static string GetMapWinGisError(int errorCode)
        {
            return new ImageClass().get_ErrorMsg(errorCode);
        }

        /// <summary>
        /// The named layer of a geodatabase (.mdb, .gdb); null when it cannot be opened.
        /// </summary>
        public static OgrLayer CreateOgrLayerFromGdb(string path, string layerName, out ShpfileType shpType)
        {
            shpType = ShpfileType.SHP_NULLSHAPE;
            var datasource = new OgrDatasourceClass();
            if (!datasource.Open(path))
            {
                Kernel32.DebugLog("CreateOgrLayerFromGdb(\"{0}\") failed: {1}", path, datasource.GdalLastErrorMsg);
                return null;
            }
            var layer = datasource.GetLayerByName(layerName);
            if (layer != null)
                shpType = layer.ActiveShapeType;
            return layer;
        }

        public static ITable CreateTableFromGdb(string path, string tableName)
        {
            return CreateOgrLayerFromGdb(path, tableName, out _)?.GetBuffer()?.Table;
        }

        /// <summary>
        /// A GeoPackage table path is "file.gpkg|table".
        /// </summary>
        public static string GetGeoPackageDbPath(string path) => path.Split('|')[0];

        public static string GetGeoPackageTableName(string path) => path.Split('|').ElementAtOrDefault(1);

        /// <summary>
        /// Writes the table's fields (name, type, width, precision) to the debug log.
        /// </summary>
        public static void DumpFieldsEx(this ITable table, string title)
        {
            Kernel32.DebugLog("{0}: {1} fields", title, table?.NumFields ?? 0);
            for (var i = 0; i < (table?.NumFields ?? 0); i++)
            {
                var field = table.Field[i];
                Kernel32.DebugLog("  [{0}] {1} {2} width {3} precision {4}", i, field.Name, field.Type, field.Width, field.Precision);
            }
        }

        /// <summary>
        /// The boundary of a polygon: a line for one ring, a multiline for several.
        /// </summary>
        public static NetTopologySuite.Geometries.Geometry PolygonToPolyline(this Polygon polygon) => polygon.Boundary;

        public static NetTopologySuite.Geometries.Geometry PolygonToPolyline(this MultiPolygon multiPolygon) => multiPolygon.Boundary;

        /// <summary>
        /// A polygon over the line's points, closed back to its first point when open.
        /// </summary>
        public static NetTopologySuite.Geometries.Geometry PolylineToPolygon(this LineString line)
        {
            var coordinates = line.Coordinates.ToList();
            if (!coordinates[0].Equals3D(coordinates[^1]))
                coordinates.Add(coordinates[0].Copy());
            var polygon = line.Factory.CreatePolygon(coordinates.ToArray());
            polygon.SRID = line.SRID;
            return polygon;
        }

        public static Point[] MultiPointToPoint(this MultiPoint multiPoint) => multiPoint.Geometries.Cast<Point>().ToArray();
    }
}
