/*
 * Geometry kinds. Values count up from NotSet at 0 to None at 11, then jump to GeometryAny at 64,
 * so Label is 65 and Symbol_M is 72.
 */
namespace Zentafen.Db.Common.Entities
{
    public enum GeometryType
    {
        NotSet,
        Point,
        LineString,
        Polygon,
        MultiPoint,
        MultiLineString,
        MultiPolygon,
        MultiPatch,
        GeometryCollection, Geometry, Undefined, None,
        GeometryAny = 64,
        Label,
        Location,
        Extent,
        Ring,
        Annotation,
        Annotation_M,
        Symbol,
        Symbol_M
    }
}
