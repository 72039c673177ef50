// Stand-in for the MapWinGIS engine (an ActiveX control no registry serves): projections, OGR and
// WMS layers, images and raster bands, global settings, utilities, the shape editor, undo list and
// measuring of the map; projections transform points through ProjNet. They keep what the code puts
// in and give it back. OGR layers read PostgreSQL queries, GeoPackage tables and GML files (Ogr.cs); with no
// GDAL here, opening a raster reads only its size and the place its world file gives (else pixel coordinates); nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using stdole;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace MapWinGIS
{
    public class IGeoProjection
    {
        private int epsg;
        private string wkt = "";
        public string Key { get; set; } = "";
        public string Name { get; private set; } = "";
        public string ProjectionName => Name;
        public bool IsEmpty => epsg == 0 && string.IsNullOrEmpty(wkt);
        public bool ImportFromEPSG(int projCode) { epsg = projCode; wkt = EpsgWkt(projCode) ?? ""; Name = wkt.Length > 0 ? wkt.Split('"')[1] : "EPSG:" + projCode; return true; }
        public bool ImportFromWKT(string proj) { wkt = proj ?? ""; epsg = 0; Name = wkt.Split('"').ElementAtOrDefault(1) ?? ""; return true; }
        public bool ImportFromProj4(string proj) => ImportFromWKT(proj);
        public bool ImportFromAutoDetect(string proj) => ImportFromWKT(proj);
        public string ExportToWKT() => wkt.Length > 0 ? wkt : epsg > 0 ? "EPSG:" + epsg : "";
        public string ExportToProj4() => epsg > 0 ? "+init=epsg:" + epsg : "";
        public string ExportToEsri() => wkt;
        public bool TryAutoDetectEpsg(out int epsgCode) { epsgCode = epsg; return epsg > 0; }
        public GeoProjection Clone() { var p = new GeoProjectionClass(); p.epsg = epsg; p.wkt = wkt; p.Name = Name; p.Key = Key; return p; }
        public bool get_IsSame(GeoProjection proj) => proj != null && proj.epsg == epsg && proj.wkt == wkt;

        // The coordinate system behind the projection, through ProjNet, from its WKT.
        private CoordinateSystem ToCoordinateSystem()
        {
            if (wkt.Length == 0) return null;
            try { return new CoordinateSystemFactory().CreateFromWkt(wkt); }
            catch (Exception) { return null; }
        }

        // The WKT of a system the code names by its EPSG code: those ProjNet knows by itself (WGS 84,
        // Web Mercator, UTM on WGS 84), SWEREF99 (4619) with SWEREF99 TM (3006) and its local zones
        // (3007-3018), RT90 2.5 gon V (3021) and ETRS89 (4258) with its UTM zones (25828-25838);
        // null for any other code.
        private static string EpsgWkt(int code)
        {
            if (code == 4326) return GeographicCoordinateSystem.WGS84.WKT;
            if (code == 3857 || code == 900913) return ProjectedCoordinateSystem.WebMercator.WKT;
            if (code > 32600 && code <= 32660) return ProjectedCoordinateSystem.WGS84_UTM(code - 32600, true).WKT;
            if (code > 32700 && code <= 32760) return ProjectedCoordinateSystem.WGS84_UTM(code - 32700, false).WKT;
            const string grs80 = "SPHEROID[\"GRS 1980\",6378137,298.257222101]";
            string sweref99 = Geographic("SWEREF99", 4619, grs80, "0,0,0,0,0,0,0");
            string etrs89 = Geographic("ETRS89", 4258, grs80, "0,0,0,0,0,0,0");
            if (code == 4619) return sweref99;
            if (code == 4258) return etrs89;
            if (code == 3006) return TransverseMercator("SWEREF99 TM", code, sweref99, 15, 0.9996, 500000);
            if (code >= 3007 && code <= 3018)
            {
                double meridian = new[] { 12, 13.5, 15, 16.5, 18, 14.25, 15.75, 17.25, 18.75, 20.25, 21.75, 23.25 }[code - 3007];
                return TransverseMercator($"SWEREF99 {(int)meridian:00} {(int)(meridian % 1 * 60):00}", code, sweref99, meridian, 1, 150000);
            }
            if (code == 3021)
                return TransverseMercator("RT90 2.5 gon V", code, Geographic("RT90", 4124, "SPHEROID[\"Bessel 1841\",6377397.155,299.1528128]",
                    "414.1,41.3,603.1,-0.855,2.141,-7.023,0"), 15.808277777777775, 1, 1500000);
            if (code >= 25828 && code <= 25838)
                return TransverseMercator($"ETRS89 / UTM zone {code - 25800}N", code, etrs89, (code - 25800) * 6 - 183, 0.9996, 500000);
            return null;
        }

        private static string Geographic(string name, int code, string spheroid, string toWgs84) =>
            $"GEOGCS[\"{name}\",DATUM[\"{name}\",{spheroid},TOWGS84[{toWgs84}]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433],AUTHORITY[\"EPSG\",\"{code}\"]]";

        private static string TransverseMercator(string name, int code, string geographic, double centralMeridian, double scale, double falseEasting) =>
            FormattableString.Invariant($"PROJCS[\"{name}\",{geographic},PROJECTION[\"Transverse_Mercator\"],PARAMETER[\"latitude_of_origin\",0],PARAMETER[\"central_meridian\",{centralMeridian}],PARAMETER[\"scale_factor\",{scale}],PARAMETER[\"false_easting\",{falseEasting}],PARAMETER[\"false_northing\",0],UNIT[\"metre\",1],AUTHORITY[\"EPSG\",\"{code}\"]]");

        public bool IsGeographic => ToCoordinateSystem() is GeographicCoordinateSystem;

        public tkUnitsOfMeasure LinearUnits
        {
            get
            {
                var unit = (ToCoordinateSystem() as ProjectedCoordinateSystem)?.LinearUnit;
                if (unit == null) return tkUnitsOfMeasure.umDecimalDegrees;
                double m = unit.MetersPerUnit;
                if (Math.Abs(m - 0.3048) < 1e-4) return tkUnitsOfMeasure.umFeets;
                if (Math.Abs(m - 1000) < 1e-6) return tkUnitsOfMeasure.umKilometers;
                return tkUnitsOfMeasure.umMeters;
            }
        }

        private MathTransform transform;

        public bool StartTransform(GeoProjection target)
        {
            var from = ToCoordinateSystem();
            var to = target?.ToCoordinateSystem();
            if (from == null || to == null) return false;
            try { transform = new CoordinateTransformationFactory().CreateFromCoordinateSystems(from, to).MathTransform; }
            catch (Exception) { return false; }
            return true;
        }

        public bool Transform(ref double x, ref double y)
        {
            if (transform == null) return false;
            try { (x, y) = transform.Transform(x, y); }
            catch (Exception) { return false; }
            return !double.IsNaN(x) && !double.IsNaN(y) && !double.IsInfinity(x) && !double.IsInfinity(y);
        }

        public void StopTransform() => transform = null;
    }
    public class GeoProjection : IGeoProjection { }
    public class GeoProjectionClass : GeoProjection { }

    /// <summary>A data source as OGR opens it; here a GeoPackage, whose feature and attribute tables are its layers, or a GML file, whose feature types are its layers (Ogr.cs).</summary>
    public partial class IOgrDatasource
    {
        public string GdalLastErrorMsg { get; private set; } = "";
        public int LayerCount => layerNames.Count;
        public bool Open(string connectionString) => IsGml(connectionString) ? OpenGml(connectionString) : OpenGeoPackage(connectionString);
        public void Close() { path = null; layerNames.Clear(); }
        public OgrLayer GetLayer(int index, bool forUpdate = false) => GetLayerByName(GetLayerName(index), forUpdate);
        public OgrLayer GetLayer2(int index, bool forUpdate, bool newConnection) => GetLayer(index, forUpdate);
        public OgrLayer GetLayerByName(string layerName, bool forUpdate = false) => OpenLayer(layerName);
        public string GetLayerName(int layerIndex) => layerIndex >= 0 && layerIndex < layerNames.Count ? layerNames[layerIndex] : "";
    }
    public class OgrDatasource : IOgrDatasource { }
    public class OgrDatasourceClass : OgrDatasource { }

    public partial class IOgrLayer
    {
        private Shapefile buffer = new ShapefileClass();
        public string Key { get; set; } = "";
        public string Name { get; set; } = "";
        /// <summary>The OGR driver of the source read: "PostgreSQL" for a query, "GPKG" for a GeoPackage table.</summary>
        public string DriverName { get; private set; } = "";
        public string GeometryColumnName { get; set; } = "";
        public bool DynamicLoading { get; set; }
        public ShpfileType ActiveShapeType { get; set; }
        public ShpfileType ShapeType => ActiveShapeType;
        public object AvailableShapeTypes => new int[] { (int)ActiveShapeType };
        public GeoProjection GeoProjection { get; set; } = new GeoProjectionClass();
        public Shapefile GetBuffer() => buffer;
        public bool get_Extents(out Extents layerExtents, bool forceLoading = false) { layerExtents = buffer.Extents; return true; }
        public bool ReloadFromSource() => Load(source);
        private string connectionString = "";
        public string GdalLastErrorMsg { get; private set; } = "";
        /// <summary>Runs the query on the PostgreSQL database of the connection and keeps its rows as shapes and table rows (Ogr.cs); the query is the layer's name.</summary>
        public bool OpenFromQuery(string connectionString, string sql) { this.connectionString = connectionString ?? ""; Name = sql ?? ""; DriverName = "PostgreSQL"; return Load(() => ReadQuery(connectionString ?? "", sql ?? "")); }
        public string GetConnectionString() => connectionString;
        public string GetSourceQuery() => Name;
        public void Close() => buffer = new ShapefileClass();
        /// <summary>The source as the driver, connection (or GeoPackage or GML path) and query (or table) lines; Deserialize opens it again.</summary>
        public string Serialize() => string.Join("\n", DriverName, connectionString, Name);
        public bool Deserialize(string newVal)
        {
            var source = (newVal ?? "").Split('\n', 3);
            if (source.Length < 3) return false;
            if (source[0] == "GPKG") { Name = source[2]; return OpenGeoPackageTable(source[1], source[2]); }
            if (source[0] == "GML") { Name = source[2]; return OpenFromFile(source[1], false); }
            return OpenFromQuery(source[1], source[2]);
        }
    }
    public class OgrLayer : IOgrLayer { }
    public class OgrLayerClass : OgrLayer { }

    public class IWmsLayer
    {
        public string Key { get; set; } = "";
        public string Name { get; set; } = "";
        public string BaseUrl { get; set; } = "";
        public string Layers { get; set; } = "";
        public int Epsg { get; set; }
        public Extents BoundingBox { get; set; } = new ExtentsClass();
        public Extents MapExtents => BoundingBox;
        public GeoProjection GeoProjection { get; set; } = new GeoProjectionClass();
        public tkWmsVersion Version { get; set; }
        public string Format { get; set; } = "";
        public string Styles { get; set; } = "";
        public int TileSize { get; set; } = 256;
        public bool UseCache { get; set; }
        public uint TransparentColor { get; set; }
        public bool UseTransparentColor { get; set; }
        public byte Opacity { get; set; } = 255;
        public float Brightness { get; set; }
        public float Contrast { get; set; } = 1;
        public float Saturation { get; set; } = 1;
        public float Hue { get; set; }
        public float Gamma { get; set; } = 1;
        public tkWmsBoundingBoxOrder BoundingBoxOrder { get; set; }
        public string Serialize() => "";
        public bool Deserialize(string state) => true;
        public void Close() { }
    }
    public class WmsLayer : IWmsLayer { }
    public class WmsLayerClass : WmsLayer { }

    public class Histogram
    {
        public int NumBuckets => 0;
        public int TotalCount => 0;
        public int get_Count(int bucketIndex) => 0;
        public double get_Value(int bucketIndex) => 0;
    }

    /// <summary>A band of an image that is never read: no statistics, no overviews.</summary>
    public class GridHeader { }
    public class Vector { }
    public class FieldStatOperations { }

    public class GdalRasterBand
    {
        public tkColorInterpretation ColorInterpretation { get; set; }
        public tkGdalDataType DataType => tkGdalDataType.gdtUnknown;
        public double Minimum => 0;
        public double Maximum => 0;
        public double NodataValue => 0;
        public int OverviewCount => 0;
        public bool HasColorTable => false;
        public GridColorScheme ColorTable => null;
        public GdalRasterBand get_Overview(int overviewIndex) => null;
        public bool ComputeMinMax(bool allowApproximate, out double min, out double max) { min = max = 0; return true; }
        public bool GetStatistics(bool allowApproximate, bool forceCalculation, out double min, out double max, out double mean, out double stdDev) { min = max = mean = stdDev = 0; return true; }
        public Histogram GetHistogram(double minValue, double maxValue, int numBuckets, bool includeOutOfRange, bool allowApproximate) => new Histogram();
        /// <summary>No pixels are read, so there are no classes to make.</summary>
        public GridColorScheme Classify(double minValue, double maxValue, tkClassificationType classification, int numBreaks) => null;
    }

    public class IImage
    {
        private readonly Dictionary<int, (double min, double max)> bandMinMax = new Dictionary<int, (double, double)>();
        public string Key { get; set; } = "";
        public string Filename { get; private set; } = "";
        public ImageType ImageType { get; private set; }
        public int LastErrorCode => 0;
        public string get_ErrorMsg(int ErrorCode) => ErrorCode == 0 ? "No Error" : "Error " + ErrorCode;
        public int Width { get; set; }
        public int Height { get; set; }
        public int NoBands { get; private set; }
        public bool IsRgb => false;
        public bool HasColorTable => false;
        public Extents Extents { get; set; } = new ExtentsClass();
        public GeoProjection GeoProjection { get; set; } = new GeoProjectionClass();
        public IPictureDisp Picture { get; set; }
        public int ActiveBandIndex { get; set; } = 1;
        public GdalRasterBand ActiveBand => get_Band(ActiveBandIndex);
        public int SourceGridBandIndex { get; set; } = 1;
        public int RedBandIndex { get; set; } = 1;
        public int GreenBandIndex { get; set; } = 2;
        public int BlueBandIndex { get; set; } = 3;
        public int AlphaBandIndex { get; set; } = 4;
        public bool UseRgbBandMapping { get; set; }
        public bool UseActiveBandAsAlpha { get; set; }
        public bool ForceSingleBandRendering { get; set; }
        public bool IgnoreColorTable { get; set; }
        public tkGridRendering AllowGridRendering { get; set; }
        public bool AllowHillshade { get; set; }
        public bool UseHistogram { get; set; }
        public bool ReverseGreyscale { get; set; }
        public bool CanUseGrouping { get; set; }
        public bool SetToGrey { get; set; }
        public tkRasterRendering RenderingMode { get; set; }
        public tkGridRendering DrawingMethod { get; set; }
        public GridColorScheme CustomColorScheme { get; set; }
        public GridColorScheme ImageColorScheme { get; set; }
        /// <summary>The grid colour scheme the image is drawn with: the custom one (null when none is set).</summary>
        public GridColorScheme ActiveColorScheme => CustomColorScheme;
        public tkInterpolationMode UpsamplingMode { get; set; }
        public tkInterpolationMode DownsamplingMode { get; set; }
        public uint TransparencyColor { get; set; }
        public uint TransparencyColor2 { get; set; }
        public bool UseTransparencyColor { get; set; }
        public double TransparencyPercent { get; set; } = 1;
        public float Brightness { get; set; }
        public float Contrast { get; set; } = 1;
        public float Saturation { get; set; } = 1;
        public float Hue { get; set; }
        public float Gamma { get; set; } = 1;
        public uint ColorizeColor { get; set; }
        public float ColorizeIntensity { get; set; }
        public bool Open(string ImageFileName, ImageType FileType = ImageType.USE_FILE_EXTENSION, bool InRam = false, ICallback cBack = null)
        {
            Filename = ImageFileName ?? "";
            ImageType = FileType;
            // A raster with a world file takes its projection from the .prj beside it, as GDAL does.
            var prj = Path.ChangeExtension(Filename, ".prj");
            if (File.Exists(prj)) GeoProjection.ImportFromWKT(File.ReadAllText(prj));
            (Width, Height, NoBands) = ReadHeader(Filename);
            // Its extents are the box round the outer corners of its pixels as the world file beside
            // it (.tfw, .tifw, .wld; lines A, D, B, E, C, F) places them; without one, the engine's
            // pixel coordinates (0 0 to its width and height).
            var ext = Path.GetExtension(Filename);
            var worldFile = ext.Length < 3 ? null : new[] { $".{ext[1]}{ext[^1]}w", ext + "w", ".wld" }.Select(w => Path.ChangeExtension(Filename, w)).FirstOrDefault(File.Exists);
            if (worldFile != null)
            {
                var w = File.ReadAllLines(worldFile).Where(l => !string.IsNullOrWhiteSpace(l)).Select(l => double.Parse(l, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                var corners = new[] { (-0.5, -0.5), (Width - 0.5, -0.5), (-0.5, Height - 0.5), (Width - 0.5, Height - 0.5) }
                    .Select(p => (x: w[0] * p.Item1 + w[2] * p.Item2 + w[4], y: w[1] * p.Item1 + w[3] * p.Item2 + w[5])).ToList();
                Extents.SetBounds(corners.Min(p => p.x), corners.Min(p => p.y), 0, corners.Max(p => p.x), corners.Max(p => p.y), 0);
            }
            else Extents.SetBounds(0, 0, 0, Width, Height, 0);
            return true;
        }

        /// <summary>The raster's columns, rows and bands from its header: a TIFF through LibTiff, the others through StbImageSharp; 0 when neither reads it.</summary>
        private static (int, int, int) ReadHeader(string file)
        {
            try
            {
                if (Path.GetExtension(file).StartsWith(".tif", StringComparison.OrdinalIgnoreCase))
                {
                    using var tif = BitMiracle.LibTiff.Classic.Tiff.Open(file, "r");
                    return (tif.GetField(BitMiracle.LibTiff.Classic.TiffTag.IMAGEWIDTH)[0].ToInt(), tif.GetField(BitMiracle.LibTiff.Classic.TiffTag.IMAGELENGTH)[0].ToInt(), tif.GetFieldDefaulted(BitMiracle.LibTiff.Classic.TiffTag.SAMPLESPERPIXEL)[0].ToInt());
                }
                using var stream = File.OpenRead(file);
                var info = StbImageSharp.ImageInfo.FromStream(stream);
                return (info?.Width ?? 0, info?.Height ?? 0, (int)(info?.ColorComponents ?? 0));
            }
            catch (Exception) { return (0, 0, 0); }
        }
        public bool Close() => true;
        /// <summary>Each band of the image (1 to NoBands), kept with what is set on it; its pixels are not read.</summary>
        public GdalRasterBand get_Band(int bandIndex) => bandIndex < 1 || bandIndex > NoBands ? null : bands.TryGetValue(bandIndex, out var band) ? band : bands[bandIndex] = new GdalRasterBand();
        private readonly Dictionary<int, GdalRasterBand> bands = new Dictionary<int, GdalRasterBand>();
        public bool SetBandMinMax(int bandIndex, double min, double max) { bandMinMax[bandIndex] = (min, max); return true; }
        public double get_BandMinimum(int bandIndex) => bandMinMax.TryGetValue(bandIndex, out var v) ? v.min : 0;
        public double get_BandMaximum(int bandIndex) => bandMinMax.TryGetValue(bandIndex, out var v) ? v.max : 0;
    }
    public class Image : IImage { }
    public class ImageClass : Image { }

    public enum PredefinedColorScheme { FallLeaves = 0, SummerMountains = 1, Desert = 2, Glaciers = 3, Meadow = 4, ValleyFires = 5, DeadSea = 6, Highway1 = 7, Rainbow = 8, ReversedRainbow = 9 }

    public class IUtils
    {
        public string get_ComUsageReport(bool unreleasedOnly) => "";
    }
    public class Utils : IUtils { }
    public class UtilsClass : Utils { }

    public class Tiles
    {
        public bool Visible { get; set; }
        public bool SetProxyAuthentication(string username, string password, string domain) => true;
        // The stand-in engine fetches no tiles, so its caches stay empty.
        public double get_CacheSize(CacheType type) => 0;
        public void ClearCache(CacheType type) { }
    }

    public enum CacheType { cdLocal = 0, cdHard = 1 }

    /// <summary>Engine-wide settings: each keeps the value the code sets.</summary>
    public class GlobalSettings
    {
        public bool AllowLayersWithoutProjections { get; set; } = true;
        public bool AllowProjectionMismatch { get; set; }
        public ICallback ApplicationCallback { get; set; }
        public bool AutoChooseRenderingHintForLabels { get; set; }
        public string BingApiKey { get; set; } = "";
        public bool CacheDbfRecords { get; set; }
        public bool CacheShapeRenderingData { get; set; }
        public tkCallbackVerbosity CallbackVerbosity { get; set; }
        public tkTiffCompression CompressOverviews { get; set; }
        public PredefinedColorScheme DefaultColorSchemeForGrids { get; set; }
        public bool ForceHideLabels { get; set; }
        public string GdalDataPath { get; set; } = "";
        public string GdalLastErrorMsg => "";
        public tkGdalError GdalLastErrorNo => tkGdalError.GdalErrorNone;
        public tkGdalErrorType GdalLastErrorType => tkGdalErrorType.GdalNone;
        public string GdalPluginPath { get; set; } = "";
        public string GdalReprojectionErrorMsg => "";
        public string GdalVersion => "";
        public bool GridFavorGreyscale { get; set; }
        public bool GridUseHistogram { get; set; }
        public int HotTrackingMaxShapeCount { get; set; }
        public tkInterpolationMode ImageUpsamplingMode { get; set; }
        public tkCollisionMode LabelsCollisionMode { get; set; }
        public bool LoadSymbologyOnAddLayer { get; set; }
        public bool LogTileErrorsOnly { get; set; }
        public double MaxDirectGridSizeMb { get; set; }
        public int MaxReprojectionShapeCount { get; set; }
        public int MaxUniqueValuesCountForGridScheme { get; set; }
        public int MinOverviewWidth { get; set; }
        public double MouseTolerance { get; set; }
        public bool OgrLayerForceUpdateMode { get; set; }
        public int OgrLayerMaxFeatureCount { get; set; }
        public bool OgrShareConnection { get; set; }
        public tkOgrEncoding OgrStringEncoding { get; set; }
        public bool OverrideLocalCallback { get; set; }
        public tkPixelOffsetMode PixelOffsetMode { get; set; }
        public string ProjPath { get; set; } = "";
        public bool RandomColorSchemeForGrids { get; set; }
        public tkRasterOverviewCreation RasterOverviewCreation { get; set; }
        public tkGDALResamplingMethod RasterOverviewResampling { get; set; }
        public bool ReprojectLayersOnAdding { get; set; }
        public bool SaveGridColorSchemeToFile { get; set; }
        public tkShapeValidationMode ShapeInputValidationMode { get; set; }
        public tkShapeValidationMode ShapeOutputValidationMode { get; set; }
        public bool ShapefileFastMode { get; set; }
        public tkTiffCompression TiffCompression { get; set; }
        public bool TileLogIsOpened => false;
        public int TilesThreadPoolSize { get; set; }
        public bool WmsDiskCaching { get; set; }
        public bool ZoomToFirstLayer { get; set; }
        public bool StartLogTileRequests(string filename, bool errorsOnly = false) => true;
        public void StopLogTileRequests() { }
        public bool TestBingApiKey(string key) => false;
    }

    /// <summary>
    /// The editor keeps the shape being edited, or the new shape whose vertices the map digitizes;
    /// saving puts it into its layer and records the change in the map's undo list.
    /// </summary>
    public class IShapeEditor
    {
        public bool AllowSaveInvalidGeometry { get; set; }
        public tkEditorBehavior EditorBehavior { get; set; }
        public tkEditorState EditorState { get; set; }
        public bool EnableInsertVertex { get; set; } = true;
        public bool HasChanges { get; set; }
        public bool IsDigitizing => EditorState == tkEditorState.esDigitize;
        public int LayerHandle { get; private set; } = -1;
        public int ShapeIndex { get; private set; } = -1;
        public Shape RawData { get; set; }
        public Shape ValidatedShape => RawData;
        public int SelectedVertex { get; set; } = -1;
        public bool ShowBearing { get; set; }
        public tkLayerSelection SnapBehavior { get; set; }
        public tkSnapMode SnapMode { get; set; }
        public double SnapTolerance { get; set; }
        internal Func<int, Shapefile> Shapefiles;
        internal Action<tkUndoOperation, int, int> AfterEdit;
        internal UndoList UndoList;

        public bool StartEdit(int layerHandle, int shapeIndex)
        {
            var shape = Shapefiles?.Invoke(layerHandle)?.get_Shape(shapeIndex);
            if (shape == null) return false;
            LayerHandle = layerHandle; ShapeIndex = shapeIndex;
            RawData = shape.Clone();
            EditorState = tkEditorState.esEdit;
            return true;
        }

        /// <summary>Adds a digitized vertex; the first one starts a new shape of the type for the layer.</summary>
        internal void AddVertex(int layerHandle, ShpfileType shapeType, double x, double y)
        {
            if (RawData == null)
            {
                LayerHandle = layerHandle; ShapeIndex = -1;
                RawData = new ShapeClass();
                RawData.Create(shapeType);
                EditorState = tkEditorState.esDigitize;
            }
            RawData.AddPoint(x, y);
            // A polygon's ring stays closed: its first vertex is added twice, a later one goes before the closing point.
            var points = RawData.Points;
            if (IsRing && points.Count == 1) RawData.AddPoint(x, y);
            else if (IsRing) (points[^2], points[^1]) = (points[^1], points[^2]);
            HasChanges = true;
        }

        /// <summary>Puts the edited shape back into its layer, or adds the new one, and records it in the undo list.</summary>
        public bool SaveChanges()
        {
            var sf = Shapefiles?.Invoke(LayerHandle);
            if (sf == null || RawData == null) return false;
            int layerHandle = LayerHandle, shapeIndex = ShapeIndex;
            var operation = shapeIndex < 0 ? tkUndoOperation.uoAddShape : tkUndoOperation.uoEditShape;
            bool ok;
            if (shapeIndex < 0)
            {
                shapeIndex = sf.EditAddShape(RawData);
                ok = shapeIndex >= 0;
                if (ok) UndoList?.Add(operation, layerHandle, shapeIndex);
            }
            else
            {
                UndoList?.Add(operation, layerHandle, shapeIndex);
                ok = sf.EditUpdateShape(shapeIndex, RawData);
            }
            Clear();
            if (ok) AfterEdit?.Invoke(operation, layerHandle, shapeIndex);
            return ok;
        }

        public void Clear() { RawData = null; LayerHandle = ShapeIndex = -1; EditorState = tkEditorState.esNone; HasChanges = false; }

        /// <summary>Removes the last digitized vertex of a new shape (of a polygon the one before the point closing its ring; the first one with it).</summary>
        public bool UndoPoint() => IsDigitizing && RawData?.NumPoints > 0 && (IsRing && RawData.NumPoints <= 2 ? RawData.Create(RawData.ShapeType) : RawData.DeletePoint(RawData.NumPoints - (IsRing ? 2 : 1)));

        private bool IsRing => RawData?.ShapeType is ShpfileType.SHP_POLYGON or ShpfileType.SHP_POLYGONZ or ShpfileType.SHP_POLYGONM;
    }
    public class ShapeEditor : IShapeEditor { }

    /// <summary>
    /// The map's undo list: an edited or removed shape is kept as it was when the operation is
    /// added (before the change), an added shape by its index (after adding it). Undo puts the
    /// kept state back and keeps the one it replaces for Redo.
    /// </summary>
    public class UndoList
    {
        private sealed class Entry
        {
            public tkUndoOperation Operation;
            public int LayerHandle, ShapeIndex;
            public Shape Shape;
            public object[] Values;
        }

        private readonly List<Entry> undo = new List<Entry>();
        private int position;
        internal Action Changed;
        internal Func<int, Shapefile> Shapefiles;
        internal IShapeEditor ShapeEditor;
        /// <summary>The operations to undo, and while a shape is digitized its vertices (Undo takes those back first).</summary>
        public int UndoCount => position + (ShapeEditor?.IsDigitizing == true ? ShapeEditor.RawData?.NumPoints ?? 0 : 0);
        public int RedoCount => undo.Count - position;

        public bool Add(tkUndoOperation operation, int layerHandle, int shapeIndex)
        {
            var sf = Shapefiles?.Invoke(layerHandle);
            var shape = sf?.get_Shape(shapeIndex);
            if (shape == null) return false;
            undo.RemoveRange(position, undo.Count - position);
            undo.Add(new Entry { Operation = operation, LayerHandle = layerHandle, ShapeIndex = shapeIndex, Shape = shape.Clone(), Values = Values(sf, shapeIndex) });
            position++;
            Changed?.Invoke();
            return true;
        }

        /// <summary>While a shape is digitized, takes back its last vertex; else undoes the last operation.</summary>
        public bool Undo(bool zoomToShape = true) { if (ShapeEditor?.UndoPoint() == true) return true; if (position == 0) return false; Apply(undo[--position], true); Changed?.Invoke(); return true; }
        public bool Redo(bool zoomToShape = true) { if (position == undo.Count) return false; Apply(undo[position++], false); Changed?.Invoke(); return true; }
        public void Clear() { undo.Clear(); position = 0; Changed?.Invoke(); }

        private static object[] Values(Shapefile sf, int shapeIndex) => Enumerable.Range(0, sf.NumFields).Select(f => sf.get_CellValue(f, shapeIndex)).ToArray();

        // Undoing an add removes the shape and redoing puts it back; a removal the other way
        // round; any other operation swaps the kept shape with the one in the shapefile.
        private void Apply(Entry entry, bool undoing)
        {
            var sf = Shapefiles?.Invoke(entry.LayerHandle);
            if (sf == null) return;
            if (entry.Operation is tkUndoOperation.uoAddShape or tkUndoOperation.uoRemoveShape)
            {
                if ((entry.Operation == tkUndoOperation.uoAddShape) == undoing)
                {
                    entry.Shape = sf.get_Shape(entry.ShapeIndex).Clone();
                    entry.Values = Values(sf, entry.ShapeIndex);
                    sf.EditDeleteShape(entry.ShapeIndex);
                }
                else
                {
                    int index = entry.ShapeIndex;
                    sf.EditInsertShape(entry.Shape.Clone(), ref index);
                    for (int f = 0; f < entry.Values.Length; f++) sf.EditCellValue(f, index, entry.Values[f]);
                }
                return;
            }
            var current = sf.get_Shape(entry.ShapeIndex);
            sf.EditUpdateShape(entry.ShapeIndex, entry.Shape);
            entry.Shape = current;
        }
    }

    public class Identifier
    {
        public bool HotTracking { get; set; }
        public tkIdentifierMode IdentifierMode { get; set; }
        public uint OutlineColor { get; set; }
    }

    /// <summary>The points measured on the map, with the length along them and the area they enclose, in map units.</summary>
    public class Measuring
    {
        private readonly List<(double x, double y)> points = new List<(double, double)>();
        public tkAngleFormat AngleFormat { get; set; }
        public int AnglePrecision { get; set; }
        public int AreaPrecision { get; set; }
        public tkAreaDisplayMode AreaUnits { get; set; }
        public tkBearingType BearingType { get; set; }
        public int LengthPrecision { get; set; }
        public tkLengthDisplayMode LengthUnits { get; set; }
        public tkMeasuringType MeasuringType { get; set; }
        public bool ShowBearing { get; set; }
        public bool ShowLength { get; set; }
        public bool ShowTotalLength { get; set; }
        public tkUndoShortcut UndoButton { get; set; }
        public short FillTransparency { get; set; }
        public double Length => Enumerable.Range(1, Math.Max(points.Count - 1, 0)).Sum(i => Math.Sqrt(Math.Pow(points[i].x - points[i - 1].x, 2) + Math.Pow(points[i].y - points[i - 1].y, 2)));
        public double Area => points.Count < 3 ? 0 : Math.Abs(Enumerable.Range(0, points.Count).Sum(i => points[i].x * points[(i + 1) % points.Count].y - points[(i + 1) % points.Count].x * points[i].y)) / 2;
        public bool IsStopped { get; private set; } = true;

        /// <summary>Adds a measured point; after a finished measuring a new one starts.</summary>
        public bool AddPoint(double xProj, double yProj)
        {
            if (IsStopped) { points.Clear(); IsStopped = false; }
            points.Add((xProj, yProj));
            return true;
        }

        public void FinishMeasuring() => IsStopped = true;
        public void Clear() { points.Clear(); IsStopped = true; }
    }
}
