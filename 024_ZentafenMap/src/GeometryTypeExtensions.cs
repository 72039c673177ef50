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
}
