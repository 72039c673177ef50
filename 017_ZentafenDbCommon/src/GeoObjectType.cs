/*
 * Geometry kinds; NotSet is -1, so Multipoint is 0 and Raster 5.
 */
namespace Zentafen.Db.Common;

public enum GeoObjectType {
    NotSet = -1,
    Multipoint,
    Point,
    Polygon,
    Polyline,
    Square,
    Raster
}
