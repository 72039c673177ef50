/*
 * Enums and interfaces shared by layer code: attribute and column kinds, edit operations,
 * geodatabase and field types, contracts for layers, datasets, feature rows, fields, pages, legend
 * groups, selections and layer definitions, and the query kinds a layer definition can use.
 * IGisLayer extends IBaseLayer with selection and identify flags and a layer source. IDsIntrasis
 * ties a LayerDef to its columns and maps public ids to oids. SpecialLayerQuery is marked for
 * DataContract serialization.
 */
using System.Collections.Immutable;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Zentafen.Map;

public enum AttributeType
{
    None = 0,
    Root = 1,
    Class = 2,
    SubClass = 3
}

public enum ColumnDataType
{
    /// <summary>
    /// Numbers start at 1 and skip 8 and 9, so Geometry is 10; a default ColumnDataType (0) matches
    /// no member.
    /// </summary>
    Int16 = 1,
    Int32 = 2,
    String = 3,
    Single = 4,
    Double = 5,
    Boolean = 6,
    DateTime = 7,
    Geometry = 10
}

public enum EditOperation
{
    Create = 0,
    GeoObjectProperty = 1,
    CoordinateProperty = 2,
    MoveGeoObjectToObject = 3,
    CreateSquare = 4,
    MergeToPolygon = 5,
    Merge = 6,
    Divide = 7,
    Donut = 8,
    MultipointToPoints = 9,
    Clone = 10
}

public enum GeoDatabaseType
{
    FileGeoDatabase = 0,
    PersonalGeoDatabase = 1
}

/// <summary>
/// Values run from 0 to 12 in declaration order, so esriFieldTypeOID is 6.
/// </summary>
public enum esriFieldType
{
    esriFieldTypeSmallInteger = 0,
    esriFieldTypeInteger = 1,
    esriFieldTypeSingle = 2,
    esriFieldTypeDouble = 3,
    esriFieldTypeString = 4,
    esriFieldTypeDate = 5,
    esriFieldTypeOID = 6,
    esriFieldTypeGeometry = 7,
    esriFieldTypeBlob = 8,
    esriFieldTypeRaster = 9,
    esriFieldTypeGUID = 10,
    esriFieldTypeGlobalID = 11,
    esriFieldTypeXML = 12
}

public interface IBaseLayer
{
    int Id { get; }
    string Name { get; set; }
    bool Visible { get; set; }
    double MaxScale { get; set; }
    double MinScale { get; set; }
    /// <summary>
    /// The layer's extent as a NetTopologySuite envelope, exposed with a getter only.
    /// </summary>
    NetTopologySuite.Geometries.Envelope Envelope { get; }
}

public interface IGisLayer : IBaseLayer
{
    bool Selectable { get; set; }
    bool Identifiable { get; set; }
    IPluginLayerSource LayerSource { get; }
    bool Valid { get; }
}

public interface IDsIntrasis
{
    LayerDef LayerDef { get; }
    List<Column> Columns { get; }
    void RefreshFromDb(bool fromRefreshLayer = false);
    /// <summary>
    /// Takes a set of public ids and returns the matching oids as a SortedSet, so the result is
    /// ordered and holds each oid once.
    /// </summary>
    SortedSet<int> GetOidsFromPublicIds(HashSet<int> publicIds);
}

public interface IFeatureRow
{
    /// <summary>
    /// HasOid lets a caller check for an object id before reading Oid, and the nullable return of
    /// TryGetPublicId leaves room for a row without a public id.
    /// </summary>
    bool HasOid { get; }
    int Oid { get; }
    int FieldCount { get; }
    MapWinGIS.FieldType GetFieldType(int index);
    int GetFieldLength(int index);
    /// <summary>
    /// Values are read and written by field index, with FieldCount giving the number of fields;
    /// SetValue and Store are separate calls.
    /// </summary>
    object GetValue(int index);
    void SetValue(int index, object value);
    int? TryGetPublicId();
    FeatureFields Fields { get; }
    void Store();
}

public interface IFields
{
    /// <summary>
    /// FindField searches by name and FindFieldByAliasName by alias, each returning an int index to
    /// pass to get_Field.
    /// </summary>
    int FindField(string name);
    int FindFieldByAliasName(string name);
    MapWinGIS.IField get_Field([In] int index);
    int FieldCount { get; }
    /// <summary>The C# form of the COM indexed property: Field[i] is get_Field(i).</summary>
    MapWinGIS.ComIndexer<int, MapWinGIS.IField> Field => new MapWinGIS.ComIndexer<int, MapWinGIS.IField>(get_Field);
}

public interface IGisViewContent
{
    string GetPluginWksString(string fullWksString);
}

public interface ILegendGroup
{
    int Id { get; }
    string Name { get; set; }
    string Heading { get; set; }
}

public interface IPage
{
    int Id { get; }
    string Name { get; set; }
    V6OrientationEnum Orientation { get; set; }
    NetTopologySuite.Geometries.Envelope PrintableBounds { get; set; }
}

public interface ISelection
{
    void Add(int id);
    void AddRange(int[] ids);
    void Delete(int id);
    void DeleteRange(int[] ids);
    bool Containts(int id);
    int Count { get; }
    int[] Ids { get; }
}

public interface ILayerDef
{
    string BaseName { get; set; }
    SpecialLayerQuery SpecialLayerQuery { get; set; }
    int ClassId { get; set; }
    int SubClassId { get; set; }
    Db.Common.Entities.GeometryType GeometryType { get; set; }
    Db.Common.GeoObjectType GeoObjectType { get; set; }
    bool HistoricGeoObjects { get; set; }
    string WhereFilter { get; set; }
    /// <summary>
    /// WhereFilter and FilterById narrow the objects chosen by class, subclass and geometry type,
    /// and ToXml turns the whole definition into an XML string.
    /// </summary>
    List<int> FilterById { get; set; }
    string WksString { get; set; }

    string Sql { get; set; }

    string ToXml();
}

/// <summary>
/// Defines how a layer's list of objects is computed,
///   In simple cases it is the primary key values matching
///   a condition.
/// </summary>
[DataContract]
public enum SpecialLayerQuery
{
    /// <summary>
    /// Default is fixed at 0 and each later member counts up from it, so LayerDefBased is 1 and
    /// TableLayer is 27; each carries EnumMember so DataContractSerializer writes it by name.
    /// </summary>
    [EnumMember]
    Default = 0,

    [EnumMember]
    /// <summary>
    /// Use LayerDef.BaseName and other attributes to calculate list of Oids
    /// </summary>
    LayerDefBased,

    [EnumMember]
    /// <summary>
    /// All GeoObjects in the database, regardless of type.
    /// </summary>
    AllGeoObjectsInDb,

    [EnumMember]
    /// <summary>
    /// Get a GisTable from the LayoutView, currently the lngSelecedITable property.
    /// </summary>
    GisTableBased,

    [EnumMember]
    /// <summary>
    /// Use the IntrasisLayerSource class
    /// </summary>
    ExternalLayer,

    [EnumMember]
    /// <summary>
    /// Use LayerDef.BaseName as the GeoObject Class and other criteria to computer List of Oids
    /// </summary>
    SceneLayerDefBased,

    /// <summary>
    /// Renaming a member changes the text the serializer writes for it, while reordering changes
    /// only its number.
    /// </summary>
    [EnumMember] ObjectId,
    [EnumMember] PublicId,
    [EnumMember] Summation,
    [EnumMember] InfoGroupRelation,
    [EnumMember] Selection,
    [EnumMember] GeoObjects,
    [EnumMember] BuildFromSqlSelectLists,
    [EnumMember] SelectedObjects,
    [EnumMember] ClassField,
    [EnumMember] ExternalTables,
    [EnumMember] ExternalDataSource,
    [EnumMember] IntrasisGISLayer,
    [EnumMember] InvalidLayoutQuery,
    [EnumMember] BottomLayersOfSummationLayer,
    [EnumMember] ChildRelationLinesLayer,
    [EnumMember] PointCloud,
    [EnumMember] Terrain,
    [EnumMember] VectorLayer,
    [EnumMember] ContourCircle,
    [EnumMember] ContourElInTrans,
    [EnumMember] ContourRail,
    [EnumMember] TableLayer,
}
