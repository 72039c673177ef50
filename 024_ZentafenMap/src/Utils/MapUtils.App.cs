using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MapWinGIS;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Project;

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
        public static bool IsIntrasisLayer(ILayer layer) => layer?.InternalLayerType == InternalLayerType.Intrasis;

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
    }
}
