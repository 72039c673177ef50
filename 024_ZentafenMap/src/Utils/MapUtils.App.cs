using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using MapWinGIS;
using NetTopologySuite.Geometries;
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.Map.Entities;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Project;
using Zentafen.SystemUtils;

namespace Zentafen.Map.Utils
{
    /// <summary>Map helpers the main program calls (scales, paths, public ids, copied layers).</summary>
    public static partial class MapUtils
    {
        /// <summary>Decimals kept for coordinates: 3 in a projected system, 7 in degrees.</summary>
        public static int RoundFactor { get; set; } = 3;

        /// <summary>The full extent of the project database's geometries.</summary>
        public static Extents DbEnvelope { get; set; }

        /// <summary>The layer copied in a table of contents, waiting to be pasted.</summary>
        public static CopyLayer LayerToCopy { get; set; }

        private static readonly string[] RasterExtensions =
        {
            ".tif", ".tiff", ".jpg", ".jpeg", ".jp2", ".png", ".bmp", ".gif", ".ecw", ".sid", ".img", ".asc", ".vrt", ".bil", ".dem"
        };

        /// <summary>A projection for an EPSG code; null when the code is unknown.</summary>
        public static GeoProjection GetGeoProjection(int srid)
        {
            var projection = new GeoProjection();
            return projection.ImportFromEPSG(srid) ? projection : null;
        }

        /// <summary>A layer of the project database's own classes.</summary>
        public static bool IsIntrasisLayer(this ILayer layer) => layer?.InternalLayerType == InternalLayerType.Intrasis;

        /// <summary>An extension (".tif" or "tif") of a raster file GDAL reads.</summary>
        public static bool IsRasterExtension(string extension) =>
            !string.IsNullOrEmpty(extension) && RasterExtensions.Contains((extension.StartsWith('.') ? extension : "." + extension).ToLowerInvariant());

        public static bool IsRasterFile(string path) => IsRasterExtension(Path.GetExtension(path ?? ""));

        /// <summary>A drawing file (.dwg, .dxf).</summary>
        public static bool IsCadFile(string path) => HasExtension(path, ".dwg") || HasExtension(path, ".dxf");

        /// <summary>The feature class of a file geodatabase path ("x.gdb/roads" gives "roads"), else the file's name.</summary>
        public static string GdbPathToLayerName(string path) =>
            IsFileGdbPath(path) && !IsFileGdbPath(path, false) ? Path.GetFileName(path.TrimEnd('/', '\\')) : PathToLayerName(path);

        /// <summary>The folder holding a data source: a file, a GeoPackage table or a file geodatabase (feature class).</summary>
        public static string GetSourceDirectory(string path)
        {
            var file = GetGeoPackageDbPath(path ?? "").TrimEnd('/', '\\');
            if (IsFileGdbPath(file) && !IsFileGdbPath(file, false))
                file = Path.GetDirectoryName(file) ?? "";
            return Path.GetDirectoryName(file) ?? "";
        }

        /// <summary>A scale typed as "1:5 000", "1 : 5000" or "5000"; null when it is no positive number.</summary>
        public static double? MapScaleTextToValue(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;
            var value = text.Trim();
            var colon = value.IndexOf(':');
            if (colon >= 0)
                value = value.Substring(colon + 1);
            value = new string(value.Where(c => !char.IsWhiteSpace(c)).ToArray());
            return double.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out var scale) && scale > 0 ? scale : null;
        }

        /// <summary>The scale at which the extents (in metres) fill a map of width x height pixels at dpi.</summary>
        public static double CalculateScale(Extents extents, int width, int height, double dpi)
        {
            const double metresPerInch = 0.0254;
            var scaleX = (extents.xMax - extents.xMin) / (width / dpi * metresPerInch);
            var scaleY = (extents.yMax - extents.yMin) / (height / dpi * metresPerInch);
            return Math.Max(scaleX, scaleY);
        }

        /// <summary>The short name of a unit; with area true, of its square.</summary>
        public static string MapUnitToString(tkUnitsOfMeasure unit, bool area)
        {
            var name = unit switch
            {
                tkUnitsOfMeasure.umDecimalDegrees => "°",
                tkUnitsOfMeasure.umMiliMeters => "mm",
                tkUnitsOfMeasure.umCentimeters => "cm",
                tkUnitsOfMeasure.umInches => "in",
                tkUnitsOfMeasure.umFeets => "ft",
                tkUnitsOfMeasure.umYards => "yd",
                tkUnitsOfMeasure.umMiles => "mi",
                tkUnitsOfMeasure.umKilometers => "km",
                _ => "m",
            };
            return area ? name + "²" : name;
        }

        /// <summary>The multiple of step closest to value.</summary>
        public static double RoundToClosest(double value, double step) => step == 0 ? value : Math.Round(value / step) * step;

        /// <summary>The public ids (the values of field fieldIndex) of the layer's features.</summary>
        public static HashSet<int> ReadPublicIdsFromLayer(int fieldIndex, IFeatureLayer layer)
        {
            var ids = new HashSet<int>();
            var sf = layer?.Shapefile;
            for (int i = 0; sf != null && i < sf.NumShapes; i++)
            {
                if (sf.CellValue[fieldIndex, i] is { } value && value is not DBNull)
                    ids.Add(Convert.ToInt32(value, CultureInfo.InvariantCulture));
            }
            return ids;
        }

        /// <summary>The field of the public id in the layer; -1 when it has none.</summary>
        private static int PublicIdField(IFeatureLayer layer) => layer is FeatureLayer fl && fl.Shapefile != null ? fl.FindField(TableFieldKeys.PublicId) : -1;

        /// <summary>The indexes of the layer's features whose public id is in publicIds.</summary>
        private static List<int> IndexesOfPublicIds(IFeatureLayer layer, HashSet<int> publicIds)
        {
            var field = PublicIdField(layer);
            var result = new List<int>();
            for (int i = 0; field != -1 && i < layer.Shapefile.NumShapes; i++)
            {
                if (layer.Shapefile.CellValue[field, i] is { } value && value is not DBNull && publicIds.Contains(Convert.ToInt32(value, CultureInfo.InvariantCulture)))
                    result.Add(i);
            }
            return result;
        }

        /// <summary>Selects the features of the layers whose public id is in publicIds, after clearing their selection when asked.</summary>
        public static void SelectByPublicId(IDbSession dbSession, IEnumerable<ILayer> layers, HashSet<int> publicIds, bool clearSelection)
        {
            foreach (var layer in layers.OfType<IFeatureLayer>())
                layer.UpdateSelection(IndexesOfPublicIds(layer, publicIds), clearSelection ? SelectionOperation.New : SelectionOperation.Add);
        }

        /// <summary>Takes the features whose public id is in publicIds out of the layers' selection.</summary>
        public static void UnselectByPublicId(IDbSession dbSession, IEnumerable<ILayer> layers, HashSet<int> publicIds)
        {
            foreach (var layer in layers.OfType<IFeatureLayer>())
                foreach (var i in IndexesOfPublicIds(layer, publicIds))
                    layer.Shapefile.ShapeSelected[i] = false;
        }

        /// <summary>The public ids of the layer's selected features.</summary>
        public static HashSet<int> GetSelectedPublicIds(IFeatureLayer layer)
        {
            var field = PublicIdField(layer);
            var ids = new HashSet<int>();
            foreach (var i in field == -1 ? new HashSet<int>() : layer.GetSelectedIndexes())
            {
                if (layer.Shapefile.CellValue[field, i] is { } value && value is not DBNull)
                    ids.Add(Convert.ToInt32(value, CultureInfo.InvariantCulture));
            }
            return ids;
        }

        /// <summary>The public ids of the selected features of every project layer of the map.</summary>
        public static HashSet<int> GetSelectedPublicIds(WpfMapControl mapControl)
        {
            var ids = new HashSet<int>();
            foreach (var layer in ListAllFeatureLayers(mapControl).Where(IsIntrasisLayer))
                ids.UnionWith(GetSelectedPublicIds(layer));
            return ids;
        }

        /// <summary>The first feature layer with selected features and their indexes; an empty list and null when none is selected.</summary>
        public static List<int> GetLayerAndSelections(WpfMapControl mapControl, out IFeatureLayer layer)
        {
            layer = ListAllFeatureLayers(mapControl).FirstOrDefault(l => l.NumSelected > 0);
            return layer?.GetSelectedIndexes().OrderBy(i => i).ToList() ?? new List<int>();
        }

        /// <summary>Clears the selection of every layer of the map; redraws when asked.</summary>
        public static void ClearSelectedFeatures(WpfMapControl mapControl, bool redraw)
        {
            mapControl.ClearSelection();
            if (redraw)
                mapControl.Refresh();
        }

        /// <summary>Makes a feature layer, or every feature layer in a group, selectable or not.</summary>
        public static void SetLayersSelectable(ILayer layer, bool selectable)
        {
            if (layer is IFeatureLayer featureLayer)
                featureLayer.Selectable = selectable;
            else if (layer is IGroupLayer { Layer: not null } group)
                foreach (var child in group.Layer)
                    SetLayersSelectable(child, selectable);
        }

        /// <summary>Every feature layer of the map, group layers opened.</summary>
        public static List<IFeatureLayer> ListAllFeatureLayers(WpfMapControl mapControl) => mapControl.GetAllLayers(false).OfType<IFeatureLayer>().ToList();

        /// <summary>The map's layer of that name; null when there is none.</summary>
        public static ILayer GetMapLayer(string name, WpfMapControl mapControl) => mapControl.GetAllLayers(true).FirstOrDefault(l => l.Name == name);

        /// <summary>Releases the layers' data sources.</summary>
        public static void ReleaseLayers(IEnumerable<ILayer> layers)
        {
            foreach (var layer in layers)
                layer?.Release();
        }

        /// <summary>The class and subclass attribute keys of the layer's boolean columns, as ExportWizardViewModel reads them for a table.</summary>
        public static List<string> GetBooleanColumns(this IFeatureLayer layer) =>
            layer.GetSourceColumns()?.Where(c => c.ColumnType == ColumnDataType.Boolean && (c.AttributeType == AttributeType.Class || c.AttributeType == AttributeType.SubClass))
                .Select(c => c.AttributeType == AttributeType.Class ? TableFieldKeys.GetClassAttributeKey(c.MetaId) : TableFieldKeys.GetSubclassAttributeKey(c.MetaId))
                .ToList() ?? new List<string>();

        /// <summary>The extents of a map of width x height pixels at dpi, drawn at scale around center (map units in metres).</summary>
        public static Extents CreateExtentsFromCenterScaleAndPixels(MapWinGIS.Point center, double scale, int width, int height, double dpi)
        {
            const double metresPerInch = 0.0254;
            double halfWidth = width / dpi * metresPerInch * scale / 2, halfHeight = height / dpi * metresPerInch * scale / 2;
            var extents = new ExtentsClass();
            extents.SetBounds(center.x - halfWidth, center.y - halfHeight, 0, center.x + halfWidth, center.y + halfHeight, 0);
            return extents;
        }

        /// <summary>The union of the extents of the map's visible layers; null when no layer has one.</summary>
        public static Extents GetFullExtent(WpfMapControl mapControl)
        {
            var all = mapControl.GetAllLayers(false).Where(l => l.Visible && l.Extents != null).Select(l => l.Extents).ToList();
            if (all.Count == 0)
                return null;
            var extents = new ExtentsClass();
            extents.SetBounds(all.Min(e => e.xMin), all.Min(e => e.yMin), 0, all.Max(e => e.xMax), all.Max(e => e.yMax), 0);
            return extents;
        }

        /// <summary>Deletes the files of a shapefile (.shp and its companions) that exist.</summary>
        public static void DeleteShapefilesIfExist(string shapefile)
        {
            foreach (var extension in new[] { ".shp", ".shx", ".dbf", ".prj", ".cpg", ".sbn", ".sbx", ".qix", ".mwd", ".mwx" })
            {
                var file = Path.ChangeExtension(shapefile, extension);
                if (File.Exists(file))
                    File.Delete(file);
            }
        }

        /// <summary>Writes the columns of a table (name and type) to the debug log.</summary>
        public static void DumpColumns(DataColumnCollection columns)
        {
            foreach (DataColumn column in columns)
                Kernel32.DebugLog("Column {0}: {1} {2}", column.Ordinal, column.ColumnName, column.DataType.Name);
        }

        /// <summary>Writes the breaks of a grid colour scheme (values and colours) to the debug log.</summary>
        public static void DumpGridColorScheme(GridColorScheme scheme)
        {
            for (int i = 0; scheme != null && i < scheme.NumBreaks; i++)
            {
                var brk = scheme.get_Break(i);
                Kernel32.DebugLog("Break {0} \"{1}\": {2} - {3}, colours {4:X6} - {5:X6}", i, brk.Caption, brk.LowValue, brk.HighValue, brk.LowColor, brk.HighColor);
            }
        }

        /// <summary>The coordinates of a geometry, in order.</summary>
        public static List<Coordinate> ToPointList(this NetTopologySuite.Geometries.Geometry geometry) => geometry?.Coordinates.ToList() ?? new List<Coordinate>();

        /// <summary>Gives each vertex of the geometry the Z of the point of points at the same X and Y; the others keep theirs.</summary>
        public static void ApplyZValues(NetTopologySuite.Geometries.Geometry geometry, List<Coordinate> points)
        {
            foreach (var coordinate in geometry.Coordinates)
            {
                var match = points.FirstOrDefault(p => p.X == coordinate.X && p.Y == coordinate.Y);
                if (match != null)
                    coordinate.Z = match.Z;
            }
            geometry.GeometryChanged();
        }

        /// <summary>A feature class of that name exists in the file geodatabase.</summary>
        public static bool NameExistInGdb(string name, string gdbPath) => CreateOgrLayerFromGdb(gdbPath, name, out _) != null;

        /// <summary>The source's geometries have Z values (a shapefile, or a layer GDAL reads).</summary>
        public static bool LayerSourceIsZAware(string path)
        {
            if (IsShapefilePath(path))
            {
                var sf = new ShapefileClass();
                if (!sf.Open(path))
                    return false;
                var haveZ = sf.ShapefileType.HaveZ();
                sf.Close();
                return haveZ;
            }
            return CreateOgrLayerFromPath(path)?.ActiveShapeType.HaveZ() ?? false;
        }

        /// <summary>Zooms the map to the extents of the selected shapes of all its shapefiles; nothing when none is selected.</summary>
        public static void ZoomToSelection(AxMapWinGIS.AxMap map)
        {
            var extents = new List<Extents>();
            for (int i = 0; i < map.NumLayers; i++)
            {
                var sf = map.get_Shapefile(map.get_LayerHandle(i));
                for (int s = 0; sf != null && s < sf.NumShapes; s++)
                    if (sf.ShapeSelected[s])
                        extents.Add(sf.get_Shape(s).Extents);
            }
            if (extents.Count == 0)
                return;
            var union = new ExtentsClass();
            union.SetBounds(extents.Min(e => e.xMin), extents.Min(e => e.yMin), 0, extents.Max(e => e.xMax), extents.Max(e => e.yMax), 0);
            map.Extents = union;
        }

        /// <summary>A polygon shapefile in memory holding the box of two corners given in any order.</summary>
        public static IShapefile CreateBoundingBoxShapefile(double x1, double y1, double x2, double y2)
        {
            var box = new ShapeClass();
            box.Create(ShpfileType.SHP_POLYGON);
            foreach (var (x, y) in new[] { (x1, y1), (x1, y2), (x2, y2), (x2, y1), (x1, y1) })
                box.AddPoint(x, y);
            var sf = new ShapefileClass();
            sf.CreateNew("", ShpfileType.SHP_POLYGON);
            sf.EditAddShape(box);
            return sf;
        }

        /// <summary>The path of a geodatabase named name in folder: a ".gdb" folder, or a personal ".mdb" file.</summary>
        public static string GetFullGeoDatabasePath(string folder, string name, GeoDatabaseType type)
        {
            var extension = type == GeoDatabaseType.PersonalGeoDatabase ? ".mdb" : ".gdb";
            return Path.Combine(folder ?? "", HasExtension(name, extension) ? name : name + extension);
        }

        /// <summary>Sets the Z of every point of the shape to value, or with calculate raises it by value.</summary>
        public static void AdjustZValues(IShape shape, double value, bool calculate)
        {
            for (int i = 0; i < shape.NumPoints; i++)
            {
                var point = shape.get_Point(i);
                point.Z = calculate ? point.Z + value : value;
                shape.set_Point(i, point);
            }
        }

        /// <summary>Gives each vertex of the geometry the M of the reference's vertex at the same X and Y; the others keep theirs.</summary>
        public static void CopyMValues(NetTopologySuite.Geometries.Geometry geometry, NetTopologySuite.Geometries.Geometry reference)
        {
            var points = reference?.Coordinates ?? Array.Empty<Coordinate>();
            foreach (var coordinate in geometry.Coordinates)
            {
                var match = points.FirstOrDefault(p => p.X == coordinate.X && p.Y == coordinate.Y);
                if (match != null)
                    coordinate.M = match.M;
            }
            geometry.GeometryChanged();
        }
    }
}
