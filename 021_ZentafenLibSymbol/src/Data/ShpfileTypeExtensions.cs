/*
 * Translates MapWinGIS shapefile types into the project's GeoObjectType and into
 * NetTopologySuite's OgcGeometryType. Each M and Z variant maps the same as its plain type:
 * SHP_POLYGONZ gives Polygon in both methods.
 */
using Zentafen.Db.Common;
using MapWinGIS;
using NetTopologySuite.Geometries;

namespace Zentafen.LibSymbol.Data;

internal static class ShpfileTypeExtensions
{
    /// <summary>
    /// Unknown types give GeoObjectType.NotSet.
    /// </summary>
    public static GeoObjectType ToGeoObjectType(this ShpfileType shpfileType) => shpfileType switch
    {
        ShpfileType.SHP_POINT or ShpfileType.SHP_POINTM or ShpfileType.SHP_POINTZ => GeoObjectType.Point,
        ShpfileType.SHP_POLYLINE or ShpfileType.SHP_POLYLINEM or ShpfileType.SHP_POLYLINEZ => GeoObjectType.Polyline,
        ShpfileType.SHP_POLYGON or ShpfileType.SHP_POLYGONM or ShpfileType.SHP_POLYGONZ => GeoObjectType.Polygon,
        ShpfileType.SHP_MULTIPOINT or ShpfileType.SHP_MULTIPOINTM or ShpfileType.SHP_MULTIPOINTZ => GeoObjectType.Multipoint,
        _ => GeoObjectType.NotSet
    };

    /// <summary>
    /// Polylines become LineString, not MultiLineString. Any type not listed falls back to
    /// GeometryCollection rather than throwing.
    /// </summary>
    public static OgcGeometryType ToOgcGeometryType(this ShpfileType shpfileType) => shpfileType switch
    {
        ShpfileType.SHP_POINT or ShpfileType.SHP_POINTM or ShpfileType.SHP_POINTZ => OgcGeometryType.Point,
        ShpfileType.SHP_POLYLINE or ShpfileType.SHP_POLYLINEM or ShpfileType.SHP_POLYLINEZ => OgcGeometryType.LineString,
        ShpfileType.SHP_POLYGON or ShpfileType.SHP_POLYGONM or ShpfileType.SHP_POLYGONZ => OgcGeometryType.Polygon,
        ShpfileType.SHP_MULTIPOINT or ShpfileType.SHP_MULTIPOINTM or ShpfileType.SHP_MULTIPOINTZ => OgcGeometryType.MultiPoint,
        _ => OgcGeometryType.GeometryCollection
    };
}
