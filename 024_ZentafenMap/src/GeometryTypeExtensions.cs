using Zentafen.Db.Common.Entities;

namespace Zentafen.Db.Common;

/// <summary>
/// GeoObjectType to and from the stored geometry type (GeoObjectTypeExtensions holds the other
/// conversions).
/// </summary>
public static class GeometryTypeExtensions
{
    /// <summary>
    /// Lines and polygons become their multi types when multi is set; points keep their own kind.
    /// </summary>
    public static GeometryType ToGeometryType(this GeoObjectType geoObjectType, bool multi = false) => geoObjectType switch
    {
        GeoObjectType.Point => GeometryType.Point,
        GeoObjectType.Multipoint => GeometryType.MultiPoint,
        GeoObjectType.Polyline => multi ? GeometryType.MultiLineString : GeometryType.LineString,
        GeoObjectType.Polygon or GeoObjectType.Square => multi ? GeometryType.MultiPolygon : GeometryType.Polygon,
        GeoObjectType.Raster => GeometryType.None,
        _ => GeometryType.NotSet,
    };

    public static GeoObjectType ToGeoObjectType(this GeometryType geometryType) => geometryType switch
    {
        GeometryType.Point => GeoObjectType.Point,
        GeometryType.MultiPoint => GeoObjectType.Multipoint,
        GeometryType.LineString or GeometryType.MultiLineString => GeoObjectType.Polyline,
        GeometryType.Polygon or GeometryType.MultiPolygon => GeoObjectType.Polygon,
        _ => GeoObjectType.NotSet,
    };

    /// <summary>The shapefile type of the GeoObjectType's OGC geometry type.</summary>
    public static MapWinGIS.ShpfileType ToShpfileType(this GeoObjectType geoObjectType, bool haveZ = false, bool haveM = false) =>
        Zentafen.Geometry.MapWinGisGeomExtensions.ToShpfileType(geoObjectType.ToOgcGeometryType(), haveZ, haveM);

    /// <summary>The drawing order of a geometry type: points (3) over lines (2) over polygons (1); 0 for the rest.</summary>
    public static int GeometryTypeToOrderNo(this GeometryType geometryType) => geometryType switch
    {
        GeometryType.Point or GeometryType.MultiPoint => 3,
        GeometryType.LineString or GeometryType.MultiLineString => 2,
        GeometryType.Polygon or GeometryType.MultiPolygon => 1,
        _ => 0,
    };

    /// <summary>Orders geometry types by their drawing order (GeometryTypeToOrderNo).</summary>
    public static int Compare(this GeometryType geometryType, GeometryType other) =>
        geometryType.GeometryTypeToOrderNo().CompareTo(other.GeometryTypeToOrderNo());

    /// <summary>Compare the other way round: points first when sorting.</summary>
    public static int CompareReverse(GeometryType geometryType, GeometryType other) => other.Compare(geometryType);

    /// <summary>The single type of a multi line or multi polygon type; the others as they are.</summary>
    public static GeometryType ToBaseType(this GeometryType geometryType) => geometryType switch
    {
        GeometryType.MultiLineString => GeometryType.LineString,
        GeometryType.MultiPolygon => GeometryType.Polygon,
        _ => geometryType,
    };
}
