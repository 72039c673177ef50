/*
 * Kinds of geometry, numbered from zero in order, with GeometryAny fixed at 64.
 */
namespace Zentafen.Map.PgGis.Lib;

public enum GeoType
{
    NotSet,
    Point,
    LineString,
    Polygon,
    MultiPoint,
    MultiLineString,
    MultiPolygon,
    GeometryAny = 64,
}
