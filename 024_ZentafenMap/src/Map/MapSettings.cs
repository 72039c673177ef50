/*
 * Holds a single MapWinGIS GlobalSettings instance and exposes its members as static properties
 * and methods. Any code can then read or change engine-wide map settings without holding the
 * object itself. The static constructor applies two defaults before any member can be reached.
 * Every property forwards its get and set straight to that instance, with no validation or
 * caching, so reads always return whatever the engine object currently reports.
 */
using MapWinGIS;

namespace Zentafen.Map.Map
{
    public static class MapSettings
    {
        /// <summary>
        /// The only GlobalSettings instance used here. Because it is readonly it is never replaced,
        /// but its values can still be changed through the setters below.
        /// </summary>
        private static readonly GlobalSettings Settings;

        /// <summary>
        /// Runs once, before the first access to any member. The defaults below are therefore in
        /// place before any caller reads or overrides them.
        /// </summary>
        static MapSettings()
        {
            Settings = new GlobalSettings();
            // Sets the value that OgrLayerMaxFeatureCount reads back. Callers can change it later
            // through that property.
            Settings.OgrLayerMaxFeatureCount = 300000;
            // By default, layers are not reprojected when they are added. The
            // ReprojectLayersOnAdding property can turn this back on.
            Settings.ReprojectLayersOnAdding = false;
        }



        /// <summary>
        /// Assigns the engine-wide callback object. OverrideLocalCallback and CallbackVerbosity,
        /// further down, are forwarded in the same way.
        /// </summary>
        public static ICallback ApplicationCallback { get => Settings.ApplicationCallback; set => Settings.ApplicationCallback = value; }
        public static bool ShapefileFastMode { get => Settings.ShapefileFastMode; set => Settings.ShapefileFastMode = value; }
        public static bool OverrideLocalCallback { get => Settings.OverrideLocalCallback; set => Settings.OverrideLocalCallback = value; }
        /// <summary>
        /// The key is passed through unchanged, and the engine's answer is returned as it comes.
        /// </summary>
        public static bool TestBingApiKey(string key) { return Settings.TestBingApiKey(key); }
        /// <summary>
        /// The GDAL error members have no setters here, so they can only report the engine's state
        /// and cannot reset it.
        /// </summary>
        public static tkGdalError GdalLastErrorNo => Settings.GdalLastErrorNo;
        public static tkGdalErrorType GdalLastErrorType => Settings.GdalLastErrorType;
        public static string GdalLastErrorMsg => Settings.GdalLastErrorMsg;
        public static string GdalReprojectionErrorMsg => Settings.GdalReprojectionErrorMsg;
        public static bool ZoomToFirstLayer { get => Settings.ZoomToFirstLayer; set => Settings.ZoomToFirstLayer = value; }
        public static tkCollisionMode LabelsCollisionMode { get => Settings.LabelsCollisionMode; set => Settings.LabelsCollisionMode = value; }
        public static double MaxDirectGridSizeMb { get => Settings.MaxDirectGridSizeMb; set => Settings.MaxDirectGridSizeMb = value; }
        public static int MaxUniqueValuesCountForGridScheme { get => Settings.MaxUniqueValuesCountForGridScheme; set => Settings.MaxUniqueValuesCountForGridScheme = value; }
        public static bool RandomColorSchemeForGrids { get => Settings.RandomColorSchemeForGrids; set => Settings.RandomColorSchemeForGrids = value; }
        public static PredefinedColorScheme DefaultColorSchemeForGrids { get => Settings.DefaultColorSchemeForGrids; set => Settings.DefaultColorSchemeForGrids = value; }
        public static tkShapeValidationMode ShapeOutputValidationMode { get => Settings.ShapeOutputValidationMode; set => Settings.ShapeOutputValidationMode = value; }
        public static tkShapeValidationMode ShapeInputValidationMode { get => Settings.ShapeInputValidationMode; set => Settings.ShapeInputValidationMode = value; }
        public static bool SaveGridColorSchemeToFile { get => Settings.SaveGridColorSchemeToFile; set => Settings.SaveGridColorSchemeToFile = value; }
        public static int MinOverviewWidth { get => Settings.MinOverviewWidth; set => Settings.MinOverviewWidth = value; }
        public static tkRasterOverviewCreation RasterOverviewCreation { get => Settings.RasterOverviewCreation; set => Settings.RasterOverviewCreation = value; }
        public static tkTiffCompression TiffCompression { get => Settings.TiffCompression; set => Settings.TiffCompression = value; }
        public static tkGDALResamplingMethod RasterOverviewResampling { get => Settings.RasterOverviewResampling; set => Settings.RasterOverviewResampling = value; }
        public static int TilesThreadPoolSize { get => Settings.TilesThreadPoolSize; set => Settings.TilesThreadPoolSize = value; }
        public static bool LoadSymbologyOnAddLayer { get => Settings.LoadSymbologyOnAddLayer; set => Settings.LoadSymbologyOnAddLayer = value; }
        public static tkInterpolationMode ImageUpsamplingMode { get => Settings.ImageUpsamplingMode; set => Settings.ImageUpsamplingMode = value; }
        public static tkOgrEncoding OgrStringEncoding { get => Settings.OgrStringEncoding; set => Settings.OgrStringEncoding = value; }
        /// <summary>
        /// This setter can undo the default applied in the static constructor.
        /// </summary>
        public static bool ReprojectLayersOnAdding { get => Settings.ReprojectLayersOnAdding; set => Settings.ReprojectLayersOnAdding = value; }
        public static int HotTrackingMaxShapeCount { get => Settings.HotTrackingMaxShapeCount; set => Settings.HotTrackingMaxShapeCount = value; }
        public static bool AllowLayersWithoutProjections { get => Settings.AllowLayersWithoutProjections; set => Settings.AllowLayersWithoutProjections = value; }
        public static bool AllowProjectionMismatch { get => Settings.AllowProjectionMismatch; set => Settings.AllowProjectionMismatch = value; }
        public static double MouseTolerance { get => Settings.MouseTolerance; set => Settings.MouseTolerance = value; }
        public static int MaxReprojectionShapeCount { get => Settings.MaxReprojectionShapeCount; set => Settings.MaxReprojectionShapeCount = value; }
        public static tkPixelOffsetMode PixelOffsetMode { get => Settings.PixelOffsetMode; set => Settings.PixelOffsetMode = value; }
        public static bool AutoChooseRenderingHintForLabels { get => Settings.AutoChooseRenderingHintForLabels; set => Settings.AutoChooseRenderingHintForLabels = value; }
        /// <summary>
        /// Read-only, because the value comes from the engine and cannot be assigned through this
        /// class.
        /// </summary>
        public static string GdalVersion => Settings.GdalVersion;
        public static bool OgrLayerForceUpdateMode { get => Settings.OgrLayerForceUpdateMode; set => Settings.OgrLayerForceUpdateMode = value; }
        public static bool ForceHideLabels { get => Settings.ForceHideLabels; set => Settings.ForceHideLabels = value; }
        /// <summary>
        /// The GDAL and PROJ path strings are forwarded without checking, so an invalid path is
        /// only detected by the engine itself.
        /// </summary>
        public static string GdalPluginPath { get => Settings.GdalPluginPath; set => Settings.GdalPluginPath = value; }
        public static string GdalDataPath { get => Settings.GdalDataPath; set => Settings.GdalDataPath = value; }
        public static string ProjPath { get => Settings.ProjPath; set => Settings.ProjPath = value; }
        /// <summary>
        /// The stored key can be checked beforehand with TestBingApiKey.
        /// </summary>
        public static string BingApiKey { get => Settings.BingApiKey; set => Settings.BingApiKey = value; }
        public static tkTiffCompression CompressOverviews { get => Settings.CompressOverviews; set => Settings.CompressOverviews = value; }
        public static bool GridFavorGreyscale { get => Settings.GridFavorGreyscale; set => Settings.GridFavorGreyscale = value; }
        public static bool GridUseHistogram { get => Settings.GridUseHistogram; set => Settings.GridUseHistogram = value; }
        public static bool CacheDbfRecords { get => Settings.CacheDbfRecords; set => Settings.CacheDbfRecords = value; }
        public static bool CacheShapeRenderingData { get => Settings.CacheShapeRenderingData; set => Settings.CacheShapeRenderingData = value; }
        public static bool WmsDiskCaching { get => Settings.WmsDiskCaching; set => Settings.WmsDiskCaching = value; }
        public static tkCallbackVerbosity CallbackVerbosity { get => Settings.CallbackVerbosity; set => Settings.CallbackVerbosity = value; }
        /// <summary>
        /// The starting value of this property is the one set in the static constructor.
        /// </summary>
        public static int OgrLayerMaxFeatureCount { get => Settings.OgrLayerMaxFeatureCount; set => Settings.OgrLayerMaxFeatureCount = value; }
        public static bool OgrShareConnection { get => Settings.OgrShareConnection; set => Settings.OgrShareConnection = value; }
        /// <summary>
        /// Has no setter, because its state changes only through StartLogTileRequests and
        /// StopLogTileRequests.
        /// </summary>
        public static bool TileLogIsOpened => Settings.TileLogIsOpened;
        public static bool LogTileErrorsOnly { get => Settings.LogTileErrorsOnly; set => Settings.LogTileErrorsOnly = value; }
        /// <summary>
        /// When errorsOnly is omitted it defaults to true, and it is forwarded to the engine
        /// together with the file name.
        /// </summary>
        public static void StartLogTileRequests(string filename, bool errorsOnly = true) { Settings.StartLogTileRequests(filename, errorsOnly); }
        /// <summary>
        /// Forwards directly to the engine, which closes the tile request log.
        /// </summary>
        public static void StopLogTileRequests() { Settings.StopLogTileRequests(); }
        
    }
}
