using Zentafen.Db.Common;

namespace Zentafen.Project.Tables;

/// <summary>
/// Type of table field data type.
/// </summary>
public enum TableFieldDataType
{
    /// <summary>
    /// geometry data type
    /// </summary>
    Geometry = 0,
    /// <summary>
    /// 16 bit integer data type
    /// </summary>
    Short,
    /// <summary>
    /// 32 bit integer data type
    /// </summary>
    Int,
    /// <summary>
    /// 32 bit floating point data type
    /// </summary>
    Single,
    /// <summary>
    /// 64 bit floating point data type
    /// </summary>
    Double,
    /// <summary>
    /// string data type
    /// </summary>
    String,
    /// <summary>
    /// date + time data type
    /// </summary>
    DateTime,
    /// <summary>
    /// 64 bit integer data type (the program's; no table field is made with it yet)
    /// </summary>
    Int64,
    // The program's names for the same types
    Integer = Int,
    Int32 = Int,
    DbInt = Int,
    Float = Single,
    Text = String,
    Date = DateTime
}
/// <summary>
/// GisLayerType values are used to select the backgound color in the SimpleForm class
/// </summary>
public enum GisLayerType
{
    /// <summary>
    /// Intrasis Layer
    /// </summary>
    IntrasisGisLayer = 0,
    /// <summary>
    /// Intrasis raster layer
    /// </summary>
    IntrasisGisRasterLayer,
    /// <summary>
    /// Layers created by GIS systems like ESRI ArcInfo or MapInfo.
    /// </summary>
    ExternalLayer,
    /// <summary>
    /// Layers created by Intrasis where child relations are used.
    /// </summary>
    ChildRelationsLayer,
    /// <summary>
    /// Layers created by Intrasis where geoobject are summarized to other geometries.
    /// </summary>
    SummationLayer,
    /// <summary>
    /// Layer to show almenhojdsmodellen. Almenhojdsmodellen support - not supported in v3
    /// </summary>
    NorthEastDataLayer,
    WorkSites,
    Core
};
/// <summary>
/// Kind of table source; numeric values may be stored, so append new kinds only.
/// </summary>
public enum TableType
{
    IntrasisDBTable = 0,
    ZentafenGISLayerTable,
    ZentafenGISTable,
    ExternalTable,
    SummationTable,
    ChildRelationTable,
    NorthEastLayerTable,
    SceneTable,
    ExternalSceneTable,
    // The program's table kinds that no table reports yet
    Shapefile,
    /// <summary>
    /// a system table shown without its properties dialog
    /// </summary>
    SystemNoEdit
};
/// <summary>
/// Select how internal tables will be created.
/// </summary>
public enum TableTarget
{
    /// <summary>
    /// use .DIX folder for files
    /// </summary>
    ScratchWorkspace = 0,
    /// <summary>
    /// just use memory (default in IRuntime)
    /// </summary>
    InMemoryWorkspace
};
/// <summary>
/// Intrasis object table type are used to select types of tables in IIntrasisObjectTable. 
/// </summary>
public enum IntrasisObjectTableType
{
    /// <summary>
    /// All IntrasisObjectTables is of type IntrasisObjectTableType.Root
    /// </summary>
    Root = 0,
    /// <summary>
    /// Class
    /// </summary>
    Class,
    /// <summary>
    /// Subclass within class
    /// </summary>
    SubClass,
    /// <summary>
    /// Collection of Geoobjects
    /// </summary>
    Group,
    /// <summary>
    /// Collection of selected GeoObjects
    /// </summary>
    Selection,
    /// <summary>
    /// collection of IGeoObjects
    /// </summary>
    Object,
    /// <summary>
    /// RelationTables
    /// </summary>
    ChildRel,
    /// <summary>
    /// SummationTable
    /// </summary>
    Summation,
    // The program's names for the same tables
    DbRoot = Root,
    EntireDb = Root,
    DbWithZ = Class,
    DbSubClass = SubClass,
    DbGroup = Group,
    GroupLayer = Group,
    DbSelection = Selection,
    ClassLayerSelected = Selection
};
/// <summary>
/// Internal table type
/// </summary>
public enum InternalTableType
{
    /// <summary>
    /// Explicit zero start keeps stored values stable.
    /// </summary>
    PublicIdTable = 0,
    GeoObjectIdJoinTable
};
/// <summary>
/// GeographicSummationType defines the method used to create geoobjects from other geoobject. 
/// This type is used in IGeographicSummationField and in IUserSummationField.
/// </summary>
public enum GeographicSummationType
{
    /// <summary>
    /// converts geoobject to the center point of the geoobject
    /// </summary>
    PointCentroid = 0,
    /// <summary>
    /// converts geoobject to a polygon geometry
    /// </summary>
    Polygon,
    /// <summary>
    /// copy the original geoobject (don't destroy geoobject type)
    /// </summary>
    GeoObject,
    /// <summary>
    /// a line representation (the summation wizard's; no summation makes it yet)
    /// </summary>
    Linear,
    // The summation wizard's names for the same representations
    Geoobject = GeoObject,
    Point = PointCentroid,
    Polygonal = Polygon,
    Area = Polygon,
    Line = Linear
}
/// <summary>
/// How limit and bound field values are gathered.
/// </summary>
public enum ValueHandlingType
{
    /// <summary>
    /// in case of ExportOptions only
    /// </summary>
    SingleLayersTables = 0,
    /// <summary>
    /// values from several fields are used to set LimitFieldValues and BoundFieldValues
    /// </summary>
    SeveralFields,
    /// <summary>
    /// values from a single field is used to populate LimitFieldValues and BoundFieldValues
    /// </summary>
    SingleField,
    /// <summary>
    /// the summation wizard's name: one layer/table per filter value
    /// </summary>
    DivideEquallyOverObjects = SingleLayersTables
};
/// <summary>
/// Kind of change raised when the current selection changes.
/// </summary>
public enum SelectionChange
{
    /// <summary>
    /// Added a list of GeoObjectIds to current selection
    /// </summary>
    Added,
    /// <summary>
    /// replaced the selection for speciefied class
    /// </summary>
    ReplaceSelectionForClass,
    /// <summary>
    /// Remove a list of GeoObjectIds from current selection
    /// </summary>
    Removed,
    /// <summary>
    /// clear all selections
    /// </summary>
    ClearAll,
    /// <summary>
    /// no longer used - use a query instead
    /// </summary>
    SelectAll,
    /// <summary>
    /// the selection was rebuilt (the program's; no table handles it)
    /// </summary>
    Updated,
    /// <summary>
    /// the selection given by public ids only (the program's; no table handles it)
    /// </summary>
    PublicIdOnly,
    // The program's names for the same changes
    Add = Added,
    Remove = Removed,
    Deselect = Removed,
    AddRemove = Removed,
    Clear = ClearAll
}

/// <summary>
/// Gives the objects of a table; the meaning of param is set by the caller.
/// </summary>
public delegate IList<IObject> GetTableObjectsDelegate(object param);

/// <summary>
/// Kind of summation error; NoErrors is what SummationData.IsFatalError takes as no error.
/// </summary>
public enum SummationErrorType
{
    NoErrors = -1,
    MulitpleRelationsOnSameLevel = 0,
    SeveralChildrenWithTheSameLevelNoOnTheSameParentLevel = MulitpleRelationsOnSameLevel,
}
/// <summary>
/// Values are given explicitly since they may be stored; keep existing numbers unchanged when
/// adding more.
/// </summary>
public enum SummationType
{
    ClassSubclass = 0,
    InfoGroup = 1,
    NearestGeoObject = 2,
    PerCoordinate = 3,
    /// <summary>
    /// summation up the relation hierarchy (the summation wizard's; no summation makes it yet)
    /// </summary>
    SummationHierarchy = 4,
    // The summation wizard's names for the same types
    Query = NearestGeoObject,
    Area = ClassSubclass,
    CoordinateArea = PerCoordinate,
    SummationObject = NearestGeoObject,
    SummationUnit = ClassSubclass,
    SummationCoordinateSquare = PerCoordinate,
}
