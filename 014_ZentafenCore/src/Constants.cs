namespace Zentafen.Db.Common;

/// <summary>
/// Constant values
/// </summary>
public static class Constants
{
    /// <summary>
    /// FreeText display length.
    /// </summary>
    public const int FreeTextDisplayLength = 40;

    /// <summary>
    /// FreeText storage length.
    /// </summary>
    public const int FreeTextStorageLength = 250;
}


/// <summary>
/// Type of BLOB blobs depending on MimeType
/// </summary>
public enum BLOBType
{
    /// <summary>
    /// All blobs
    /// </summary>
    All,

    /// <summary>
    /// Image blobs, image/jpeg and image/png
    /// </summary>
    Image,

    /// <summary>
    /// Document blobs, all except image types.
    /// </summary>
    Document,

    /// <summary>
    /// Document blobs, all except image/jpeg and tumb/jpeg 
    /// </summary>
    NonThumbnail,

    /// <summary>
    /// Any blob, whatever its type.
    /// </summary>
    Unknown = All

}


/// <summary>
/// Esri map units, see https://pro.arcgis.com/en/pro?app=LayoutUnits-FromUnitValue
/// </summary>
public enum EsriUnits
{
    /// <summary>
    /// Values are fixed explicitly and do not follow size order: Decimeters is 12, after
    /// DecimalDegrees.
    /// </summary>
    esriUnknownUnits = 0,
    esriInches = 1,
    esriPoints = 2,
    esriFeet = 3,
    esriYards = 4,
    esriMiles = 5,
    esriNauticalMiles = 6,
    esriMillimeters = 7,
    esriCentimeters = 8,
    esriMeters = 9,
    esriKilometers = 10,
    esriDecimalDegrees = 11,
    esriDecimeters = 12,
}

/// <summary>
/// Eventstypes
/// </summary>
public enum EventType
{
    /// <summary>
    /// No explicit values: members number from 0 in order (Forced = 0, Unknown = 13), so inserting
    /// or reordering members shifts every later value.
    /// </summary>
    Forced,
    MetadataCreated,
    MetadataEdited,
    MetadataDeleted,
    ObjectCreated,
    ObjectDeleted,
    ObjectAttributeEdited,
    ObjectAttributeDeleted,
    ObjectChangeSubClass,
    GeoObjectEdited,
    RelationCreated,
    RelationDeleted,
    UpdateDbRequired,
    Unknown,
    // Other names callers use for the kinds above.
    EventInput_Create = MetadataCreated, EventInput_Edit = MetadataEdited,
    Update = ObjectAttributeEdited, Updated = ObjectAttributeDeleted, UpdateFast = ObjectChangeSubClass,
    UpdatedFast = GeoObjectEdited, UpdateObject = GeoObjectEdited, SaveDatabase = GeoObjectEdited,
    Relation = RelationCreated, RemoveRelation = RelationDeleted,
    CalculateSummationObject = UpdateDbRequired, DatabaseCreate = Forced
}

/// <summary>
/// FillSymbolStyle, also known as FillStyle used in ClassSymbols
/// </summary>
public enum FillSymbolStyle
{
    /// <summary>
    /// NotSet (-1) lies outside the esriSFS codes. The other members carry the same numbers as the
    /// codes noted beside them.
    /// </summary>
    NotSet = -1,

    Solid = 0,  //esriSFSSolid	0	
    Hollow = 1,  //esriSFSNull	1	
    Horizontal = 2,  //esriSFSHorizontal	2	
    Vertical = 3,  //esriSFSVertical	3	
    ForwardDiagonal = 4,  //esriSFSForwardDiagonal	4	
    BackwardDiagonal = 5,  //esriSFSBackwardDiagonal	5	
    Cross = 6,  //esriSFSCross	6	
    DiagonalCross = 7,  //esriSFSDiagonalCross	7	

}

/// <summary>
/// Gemetrytype for IGeoObject and IRasterObject
/// </summary>
public enum GeoObjectType
{
    /// <summary>
    /// NotSet is -1, so the default 0 of an unassigned field means Multipoint, not NotSet.
    /// </summary>
    NotSet = -1,
    Multipoint = 0,
    Point = 1,
    Polygon = 2,
    Polyline = 3,
    Square = 4,
    Raster = 5,
    MultiLine = 6,
    // Types without a counterpart above (appended, so those keep their values).
    MultiPolygon = 7,
    PointCloud, Text, Altitude, Annotation, AreaSymbol, Bb, Bbb, Character, Chart_Image, ClassDef, Color,
    Label, Line3D, LineOrMulti, MapGrid, Mesh, Other, Overlay, Pattern, Point3D, PointOrMulti, PolygonOrMulti,
    RasterExtent, Spr, Symbol, Truss, gXPointZ
}


/// <summary>
/// GraduateSymbolType used in ClassSymbols
/// </summary>
public enum GraduateSymbolType
{
    GraduateColors = 0,
    GraduateSymbols = 1
}


/// <summary>
/// Attribute handling when creating a new Object and the attribute
/// does not exist.
/// </summary>
public enum AttributeHandling
{
    /// <summary>
    /// Create new AttributeMember if not existing, default setting
    /// </summary>
    CreateIfNotExisting,

    /// <summary>
    /// An Exception is thrown if the AttributMember does not extist.
    /// </summary>
    ExceptionIfNotExisting,

    /// <summary>
    /// NULL is returned of an Exception is thrown if there is no AttributMember.
    /// </summary>
    ReturnNull,

    ExceptionIfDataTypeMissmatch,

    // Other names callers use for the four above.
    InstantiateInMemory = CreateIfNotExisting, CreateIfNotPresent = CreateIfNotExisting, AddIfNotExists = CreateIfNotExisting,
    Default = CreateIfNotExisting, None = CreateIfNotExisting, Attribute = CreateIfNotExisting, IncludeIfNull = CreateIfNotExisting,
    NoValidationNotSave = CreateIfNotExisting, Replace = CreateIfNotExisting, OverwriteFirst = CreateIfNotExisting,
    SetSystemValue = CreateIfNotExisting, UPDATE = CreateIfNotExisting, INSERT_UPDATE_FORCED = CreateIfNotExisting, Secure = CreateIfNotExisting,
    Throw = ExceptionIfNotExisting, ThrowIfNotExist = ExceptionIfNotExisting, ThrowIfNotPresent = ExceptionIfNotExisting,
    ErrorIfNonExistant = ExceptionIfNotExisting,
    ReturnNullIfNotExist = ReturnNull, NullIfNonExistant = ReturnNull, CancelIfNotPresent = ReturnNull, DoNotCreate = ReturnNull,
    CheckExisting = ReturnNull, Get = ReturnNull, GetStored = ReturnNull, Load = ReturnNull, ReadOnly = ReturnNull,
    Cached = ReturnNull, Active = ReturnNull, ActiveAndDormant = ReturnNull, ScalarValuesOnly = ReturnNull
}
