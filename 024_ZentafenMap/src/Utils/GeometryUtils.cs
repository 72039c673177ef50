using MapWinGIS;
using Zentafen.Map.Enums;

namespace Zentafen.Map.Utils;

public static class GeometryUtils
{
    /// <summary>
    /// The geometry kind of a shapefile type; the Z and M variants count as their plain kind.
    /// </summary>
    public static InternalGeometryType ShapeType2GeometryType(ShpfileType shpfileType) => shpfileType switch
    {
        ShpfileType.SHP_POINT or ShpfileType.SHP_POINTZ or ShpfileType.SHP_POINTM => InternalGeometryType.Point,
        ShpfileType.SHP_POLYLINE or ShpfileType.SHP_POLYLINEZ or ShpfileType.SHP_POLYLINEM => InternalGeometryType.Polyline,
        ShpfileType.SHP_POLYGON or ShpfileType.SHP_POLYGONZ or ShpfileType.SHP_POLYGONM => InternalGeometryType.Polygon,
        ShpfileType.SHP_MULTIPOINT or ShpfileType.SHP_MULTIPOINTZ or ShpfileType.SHP_MULTIPOINTM => InternalGeometryType.MultiPoint,
        _ => InternalGeometryType.None,
    };
}
