// Stand-in for the MapWinGIS engine (an ActiveX control no registry serves): projections, OGR and
// WMS layers, images and raster bands, global settings, utilities, the shape editor and the map's
// helper objects; projections transform points through ProjNet. They keep what the code puts in and give it back. With no GDAL/OGR here, opening
// a raster or an OGR source does nothing and reports no error; nothing is drawn.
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
        public bool ImportFromEPSG(int projCode) { epsg = projCode; wkt = ""; Name = "EPSG:" + projCode; return true; }
        public bool ImportFromWKT(string proj) { wkt = proj ?? ""; epsg = 0; Name = wkt.Split('"').ElementAtOrDefault(1) ?? ""; return true; }
        public bool ImportFromProj4(string proj) => ImportFromWKT(proj);
        public bool ImportFromAutoDetect(string proj) => ImportFromWKT(proj);
        public string ExportToWKT() => wkt.Length > 0 ? wkt : epsg > 0 ? "EPSG:" + epsg : "";
        public string ExportToProj4() => epsg > 0 ? "+init=epsg:" + epsg : "";
        public string ExportToEsri() => wkt;
        public bool TryAutoDetectEpsg(out int epsgCode) { epsgCode = epsg; return epsg > 0; }
        public GeoProjection Clone() { var p = new GeoProjectionClass(); p.epsg = epsg; p.wkt = wkt; p.Name = Name; p.Key = Key; return p; }
        public bool get_IsSame(GeoProjection proj) => proj != null && proj.epsg == epsg && proj.wkt == wkt;

        // The coordinate system behind the projection, through ProjNet: from the WKT, or for an EPSG
        // code from the systems ProjNet knows by itself (WGS 84, Web Mercator, UTM on WGS 84).
        private CoordinateSystem ToCoordinateSystem()
        {
            if (wkt.Length > 0)
            {
                try { return new CoordinateSystemFactory().CreateFromWkt(wkt); }
                catch (Exception) { return null; }
            }
            if (epsg == 4326) return GeographicCoordinateSystem.WGS84;
            if (epsg == 3857 || epsg == 900913) return ProjectedCoordinateSystem.WebMercator;
            if (epsg > 32600 && epsg <= 32660) return ProjectedCoordinateSystem.WGS84_UTM(epsg - 32600, true);
            if (epsg > 32700 && epsg <= 32760) return ProjectedCoordinateSystem.WGS84_UTM(epsg - 32700, false);
            return null;
        }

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

    public class IOgrDatasource
    {
        public string GdalLastErrorMsg => "";
        public int LayerCount => 0;
        public bool Open(string connectionString) => true;
        public void Close() { }
        public OgrLayer GetLayer(int index, bool forUpdate = false) => null;
        public OgrLayer GetLayer2(int index, bool forUpdate, bool newConnection) => null;
        public OgrLayer GetLayerByName(string layerName, bool forUpdate = false) => null;
        public string GetLayerName(int layerIndex) => "";
    }
    public class OgrDatasource : IOgrDatasource { }
    public class OgrDatasourceClass : OgrDatasource { }

    public class IOgrLayer
    {
        private Shapefile buffer = new ShapefileClass();
        public string Key { get; set; } = "";
        public string Name { get; set; } = "";
        public string DriverName => "";
        public string GeometryColumnName { get; set; } = "";
        public bool DynamicLoading { get; set; }
        public ShpfileType ActiveShapeType { get; set; }
        public ShpfileType ShapeType => ActiveShapeType;
        public object AvailableShapeTypes => new int[] { (int)ActiveShapeType };
        public GeoProjection GeoProjection { get; set; } = new GeoProjectionClass();
        public Shapefile GetBuffer() => buffer;
        public bool get_Extents(out Extents layerExtents, bool forceLoading = false) { layerExtents = buffer.Extents; return true; }
        public bool ReloadFromSource() => true;
        private string connectionString = "";
        public string GdalLastErrorMsg => "";
        /// <summary>No database is opened here: the layer keeps the connection and takes the query as its name; its buffer stays empty.</summary>
        public bool OpenFromQuery(string connectionString, string sql) { this.connectionString = connectionString ?? ""; Name = sql ?? ""; return true; }
        public string GetConnectionString() => connectionString;
        public string GetSourceQuery() => Name;
        public void Close() => buffer = new ShapefileClass();
        public string Serialize() => "";
        public bool Deserialize(string newVal) => true;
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
        public int NoBands => 0;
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
            return true;
        }
        public bool Close() => true;
        public GdalRasterBand get_Band(int bandIndex) => null;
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

    /// <summary>The editor keeps the shape being edited; no vertex is digitized on a screen.</summary>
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

        public bool StartEdit(int layerHandle, int shapeIndex)
        {
            var shape = Shapefiles?.Invoke(layerHandle)?.get_Shape(shapeIndex);
            if (shape == null) return false;
            LayerHandle = layerHandle; ShapeIndex = shapeIndex;
            RawData = shape.Clone();
            EditorState = tkEditorState.esEdit;
            return true;
        }

        public bool SaveChanges()
        {
            var sf = Shapefiles?.Invoke(LayerHandle);
            if (sf == null || RawData == null) return false;
            bool ok = sf.EditUpdateShape(ShapeIndex, RawData);
            int layerHandle = LayerHandle, shapeIndex = ShapeIndex;
            Clear();
            if (ok) AfterEdit?.Invoke(tkUndoOperation.uoEditShape, layerHandle, shapeIndex);
            return ok;
        }

        public void Clear() { RawData = null; LayerHandle = ShapeIndex = -1; EditorState = tkEditorState.esNone; HasChanges = false; }
        public bool UndoPoint() => false;
    }
    public class ShapeEditor : IShapeEditor { }

    public class UndoList
    {
        private readonly List<(tkUndoOperation op, int layer, int shape)> undo = new List<(tkUndoOperation, int, int)>();
        private int position;
        internal Action Changed;
        public int UndoCount => position;
        public int RedoCount => undo.Count - position;
        public bool Add(tkUndoOperation operation, int layerHandle, int shapeIndex)
        {
            undo.RemoveRange(position, undo.Count - position);
            undo.Add((operation, layerHandle, shapeIndex));
            position++;
            Changed?.Invoke();
            return true;
        }
        public bool Undo(bool zoomToShape = true) { if (position == 0) return false; position--; Changed?.Invoke(); return true; }
        public bool Redo(bool zoomToShape = true) { if (position == undo.Count) return false; position++; Changed?.Invoke(); return true; }
        public void Clear() { undo.Clear(); position = 0; Changed?.Invoke(); }
    }

    public class Identifier
    {
        public bool HotTracking { get; set; }
        public tkIdentifierMode IdentifierMode { get; set; }
        public uint OutlineColor { get; set; }
    }

    public class Measuring
    {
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
        public double Length => 0;
        public double Area => 0;
        public bool IsStopped => true;
        public void Clear() { }
    }
}
