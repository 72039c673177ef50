/*
 * Enumerations for map engine settings, layer kinds, selection changes and log levels. Members
 * without explicit values take 0, 1, 2 in declaration order, so reordering or inserting one
 * changes the number of every member after it and of any value already stored or cast from an int.
 * Enums with explicit numbers keep their values whatever the order, including negative markers
 * such as -1 and the gap at 6 in ImageFormat.
 */
namespace Zentafen.Map.Enums;
#region MapWinGIS style enums
public enum AngleFormat
{
    Degrees,
    Minutes,
    Seconds,
    Radians
}

public enum AreaDisplay
{
    Metric,
    Hectars,
    American
}

public enum AreaUnits
{
    SquareMeters,
    Hectares,
    SquareKilometers,
    SquareFeet,
    SquareYards,
    Acres,
    SquareMiles
}

public enum AttributeDataType
{
    String,
    Integer,
    Double,
    Boolean,
    Date
}

public enum BearingType
{
    Absolute,
    ReducedNde,
    ReducedNed,
    Relative,
    LeftAngle,
    RightAngle
}

public enum BufferCap
{
    Round,
    Flat,
    Square
}

public enum BufferJoin
{
    Round,
    Mitre,
    Bevel
}

public enum CacheType
{
    Ram,
    Disk
}

public enum CategoryValue
{
    SingleValue,
    Range,
    Expression
}

public enum Classification
{
    NaturalBreaks,
    UniqueValues,
    EqualIntervals,
    EqualCount,
    StandardDeviation,
    EqualSumOfValues,
}

public enum ClipOperation
{
    Difference,
    Intersection,
    SymDifference,
    Union,
    Clip
}

public enum CollisionMode
{
    AllowCollisions,
    LocalList,
    GlobalList
}

/// <summary>
/// Undefined is 0, and the bands follow from GrayIndex at 1 up to CrBand at 16.
/// </summary>
public enum ColorInterpretation
{
    Undefined,
    GrayIndex,
    PaletteIndex,
    RedBand,
    GreenBand,
    BlueBand,
    AlphaBand,
    HueBand,
    SaturationBand,
    LightnessBand,
    CyanBand,
    MagentaBand,
    YellowBand,
    BlackBand,
    Yband,
    CbBand,
    CrBand,
}

public enum CoordinateSystemParameter
{
    SemiMajor,
    SemiMinor,
    InverseFlattening,
    PrimeMeridian,
    AngularUnit
}

public enum DataType
{
    /// <summary>
    /// The -1 marker lies below zero, so a default DataType (0) is ShortDataType, not the invalid
    /// value.
    /// </summary>
    InvalidDataType = -1,
    ShortDataType = 0,
    LongDataType = 1,
    FloatDataType = 2,
    DoubleDataType = 3,
    UnknownDataType = 4,
    ByteDataType = 5
}

public enum DatasourceCapability
{
    CreateLayer,
    DeleteLayer,
    CreateGeomFieldAfterCreateLayer,
    CreateDataSource,
    DeleteDataSource
}

public enum DeleteTarget
{
    None,
    Shape,
    Part,
    Vertex
}

/// <summary>
/// Values run from 0 to 14 without gaps, and NotSet is what a fresh variable holds.
/// </summary>
public enum DrawLayerType
{
    NotSet = 0,
    Point = 1,
    PointSelection = 2,
    Polyline = 3,
    PolylineSelection = 4,
    Polygon = 5,
    PolygonSelection = 6,
    Label = 7,
    LabelExtent = 8,
    Correction = 9,
    DrawTemp = 10,
    DrawSnap = 11,
    NoteLines = 12,
    NoteLinesSelection = 13,
    DrewOnSelectionLayer = 14
}

public enum DriverFilter
{
    All = 0,
    Create = 1,
    CreateCopy = 2,
    VirtualIo = 3,
    HasCreationOptions = 4,
    HasOpenOptions = 5,
    HasLayerCreationOptions = 6,
}

public enum EditorBehavior
{
    VertexEditor = 0,
    PartEditor = 1,
    NotSet = 2,
    // The names the edit view uses: editing vertices, adding parts, sketching a new feature.
    editorEditVertices = VertexEditor,
    editorAddVertices = PartEditor,
    editorXModeCreateFeature = NotSet,
}

public enum EditorOverlay
{
    AddPart = 0,
    RemovePart = 1
}

public enum EditorState
{
    None = 0,
    Digitize = 1,
    Edit = 2,
    DigitizeUnbound= 3,
    Overlay= 4,
}
public enum EditorValidation
{
    Basic = 0,
    CheckWithGeos = 1,
    FixWithGeos = 2
}

public enum FeatureSourceType
{
    Uninitialized = 0,
    DiskBased = 1,
    InMemory = 2,
}

public enum FieldOperationValidity
{
    Valid = 0,
    FieldNotFound = 1,
    NotSupported = 2
}

public enum FillType
{
    Solid = 0,
    Hatch = 1,
    Gradient = 2,
    Picture = 3
}

public enum FrameType
{
    Rectangle = 0,
    RoundedRectangle = 1,
    PointedRectangle = 2
}

/// <summary>
/// Values 0 to 11 run without gaps, so 6 is Float32 and 7 is Float64.
/// </summary>
public enum GdalDataType
{
    Unknown = 0,
    Byte = 1,
    UInt16 = 2,
    Int16 = 3,
    UInt32 = 4,
    Int32 = 5,
    Float32 = 6,
    Float64 = 7,
    CInt16 = 8,
    CInt32 = 9,
    CFloat32 = 10,
    CFloat64 = 11,
}

public enum GdalDriverMetadata
{
    Longname,
    HelpTopic,
    MimeType,
    Extension,
    Extensions,
    CreationOptionList,
    OpenOptionList,
    CreationDataTypes,
    SubDatasets,
    Open,
    Create,
    CreateCopy,
    VirtualIo,
    LayerCreationOptionList,
    OgrDriver,
    Raster,
    Vector,
    NotNullFields,
    DefaultFields,
    NotNullGeometries,
    CreateFieldDataTypes
}

/// <summary>
/// None is 0, so a zero error code casts to None.
/// </summary>
public enum GdalError
{
    None = 0,
    AppDefined = 1,
    OutOfMemory = 2,
    FileIo = 3,
    OpenFailed = 4,
    IllegalArg = 5,
    NotSupported = 6,
    AssertionFailed = 7,
    NoWriteAccess = 8,
    UserInterrupt = 9,
    ObjectNull = 10,
    Undefined = 11,
}

/// <summary>
/// Implicit values run from None at 0 to Undefined at 5.
/// </summary>
public enum GdalErrorType
{
   None,
   Debug,
   Warning,
   Failure,
   Fatal,
   Undefined
}

public enum GdalResamplingMethod
{
   None,
   Nearest,
   Gauss,
   Bicubic,
   Average
}

public enum GradientBounds
{
    WholeLayer = 0,
    PerShape = 1
}

public enum GradientType
{
    Linear = 0,
    Rectangular = 1,
    Circle = 2
}

public enum GridColoringType
{
    Hillshade = 0,
    Gradient = 1,
    Random = 2,
    Mixed = 3,
}

/// <summary>
/// The range runs from InvalidGridFileType at -1 to UseExtension at 13, so a default GridFormat (0)
/// is Ascii.
/// </summary>
public enum GridFormat
{
    InvalidGridFileType = -1,
    Ascii = 0,
    Binary = 1,
    Esri = 2,
    GeoTiff = 3,
    Sdts = 4,
    PAux = 5,
    PciDsk = 6,
    DTed = 7,
    Bil = 8,
    Ecw = 9,
    MrSid = 10,
    Flt = 11,
    Dem = 12,
    UseExtension = 13,
}

public enum GridGradientModel
{
    Logorithmic = 0,
    Linear = 1,
    Exponential = 2,
    Mixed = 3,
}

public enum GridProxyFormat
{
    BmpProxy = 0,
    TiffProxy = 1
}

public enum GridProxyMode
{
    Auto = 0,
    UseProxy = 1,
    NoProxy = 2
}

public enum GridRendering
{
    ForceForAllFormats = 0,
    ForGridsOnly = 1,
    Never = 2
}

public enum GridSchemeGeneration
{
    Gradient = 0,
    UniqueValues = 1,
    UniqueValuesOrGradient = 2
}

public enum GridSchemeRetrieval
{
    Auto = 0,
    DiskBased = 1,
    DiskBasedForProxy = 2,
    GdalColorTable = 3,
}

public enum GridSourceType
{
    Uninitialized = 0,
    GdalBased = 1,
    Native = 2,
}

public enum GroupOperation
{
    Sum = 0,
    Min = 1,
    Max = 2,
    Avg = 3,
    WeightedAvg = 4,
    Mode = 5,
}

/// <summary>
/// No member has the value 6: Png is 5 and Ppm is 7, so casting 6 gives an unnamed value that
/// Enum.IsDefined rejects.
/// </summary>
public enum ImageFormat
{
    Bmp = 0,
    Gif = 1,
    UseFileExtension = 2,
    Tiff = 3,
    Jpeg = 4,
    Png = 5,
    Ppm = 7,
    Ecw = 8,
    Jpeg2000 = 9,
    Sid = 10,
    Pnm = 11,
    Pgm = 12,
    Bil = 13,
    Adf = 14,
    Grd = 15,
    Img = 16,
    Asc = 17,
    Bt = 18,
    Map = 19,
    Lf2 = 20,
    Kap = 21,
    Dem = 22,
    Ntf = 23,
    NetCdf = 24,
    Vrt = 25,
}

public enum ImageSourceType
{
    Uninitialized = 0,
    DiskBased = 1,
    InMemory = 2,
    GdalRaster = 3,
    GdiPlus = 4,
}

public enum InRamState
{
    Disk = 0,
    InRamBuffer = 1,
    InRam = 2
}

/// <summary>
/// Values run from None at 0 to MultiPoint at 4.
/// </summary>
public enum InternalGeometryType
{
    None = 0,
    Point = 1,
    Polyline = 2,
    Polygon = 3,
    MultiPoint = 4,
}

/// <summary>
/// Invalid is -1, so a default InternalLayerType (0) is Shapefile.
/// </summary>
public enum InternalLayerType
{
    Invalid = -1,
    Shapefile = 0,
    Image = 1,
    VectorLayer = 2,
    Grid = 3,
    WmsLayer = 4,
    Undefined = 5,
    Intrasis = 6,
    External = 7,
    ExternalFile = 8,
    MapWindowView = 9,
    RasterLayerExtents = 10,
}
#endregion

/// <summary>
/// The program's own kind of a layer in the table of contents (InternalLayerType is what the map
/// engine holds).
/// </summary>
public enum LayerType
{
    /// <summary>
    /// InvalidNotSet comes first and is 0, so an unset LayerType field holds it, apart from the
    /// explicit Invalid at 1.
    /// </summary>
    InvalidNotSet,
    Invalid,
    FeatureLayer,
    RasterLayer,
    WmsLayer,
    GroupLayer,
    LayersGroupLayer,
    LabelsLayer,
    WMSGroupLayer,
    MapServerGroup,
    Vector,
    External,
}

/// <summary>How a list of shape indices changes the selection of a layer.</summary>
public enum SelectionOperation
{
    /// <summary>
    /// New is 0 and so the default operation for an unset value.
    /// </summary>
    New,
    Add,
    Exclude,
    Invert,
}

/// <summary>The level of a log entry (ILogEntry.Level), one for each writing method of ILoggingService.</summary>
public enum LogLevel
{
    /// <summary>
    /// Values rise from Trace at 0 to Fatal at 5, so a numeric test such as level &gt;= Warn keeps
    /// Warn, Error and Fatal.
    /// </summary>
    Trace,
    Debug,
    Info,
    Warn,
    Error,
    Fatal,
}
