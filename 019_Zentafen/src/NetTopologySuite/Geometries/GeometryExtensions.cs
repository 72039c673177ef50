/*
 * Extension methods for NetTopologySuite geometries: tests for Z and M ordinates, widening
 * coordinates and points to XYZM, tolerant 3D coordinate comparison, grouping of OGC geometry
 * types, conversion to a MapWinGIS shape, and overwriting a geometry's cached envelope. The
 * envelope overwrite depends on a private field that the static constructor looks up once by
 * reflection. The Z and M checks rely on NTS coordinate subclasses. Because CoordinateZM derives
 * from CoordinateZ, each test for ZM must come before the test for Z.
 */
using Zentafen.Geometry;
using MapWinGIS;
using NetTopologySuite.Geometries;
using System;
using System.Linq;
using System.Reflection;

namespace NetTopologySuite.Geometries
{
    public static class GeometryExtensions
    {
        /// <summary>
        /// Null when the field is not found or the lookup throws; SetExtent then does nothing.
        /// </summary>
        private static readonly FieldInfo? _envFieldInfo;

        static GeometryExtensions()
        {
            try
            {
                _envFieldInfo = typeof(Geometry).GetField("_envelope", BindingFlags.NonPublic | BindingFlags.Instance);
            }
            catch
            {
            }
        }

        /// <summary>
        /// True only when every vertex is a CoordinateZ or a subclass such as CoordinateZM. An
        /// empty geometry has no vertices, so it counts as Z-aware.
        /// </summary>
        public static bool IsZAware(this Geometry geometry)
        {
            return geometry.Coordinates.All(crd => crd is CoordinateZ);
        }

        /// <summary>
        /// The highest and lowest Z of the coordinates (NaN where they carry none).
        /// </summary>
        public static double GetMaxZ(this Geometry geometry) => geometry.Coordinates.Max(crd => crd.Z);
        /// <summary>
        /// Like GetMaxZ, this throws on a geometry with no coordinates.
        /// </summary>
        public static double GetMinZ(this Geometry geometry) => geometry.Coordinates.Min(crd => crd.Z);

        public static bool IsZAware(this Point pt)
        {
            return pt.Coordinate is CoordinateZ;
        }

        /// <summary>
        /// CoordinateZM is tested on its own because it derives from CoordinateZ, not from
        /// CoordinateM.
        /// </summary>
        public static bool IsMAware(this Geometry geometry)
        {
            return geometry.Coordinates.All(cord => cord is CoordinateM || cord is CoordinateZM);
        }
        /// <summary>
        /// Replaces the geometry's cached envelope without checking it against the coordinates. A
        /// null geometry is ignored.
        /// </summary>
        public static void SetExtent(this Geometry geom, Envelope envelope)
        {
            if (geom != null)
            {
                _envFieldInfo?.SetValue(geom, envelope);
            }
        }

        /// <summary>
        /// Null gives null. The shape type is set from the OGC type before the geometry is imported
        /// into the shape.
        /// </summary>
        public static IShape ToShape(this Geometry geometry)
        {
            if (geometry == null) return null;
            var shapeClass = new ShapeClass();
            shapeClass.Create(geometry.OgcGeometryType.ToShpfileType(true, true));
            shapeClass.ImportFromGeometry(geometry);
            return shapeClass;
        }
        /// <summary>
        /// Widens to XYZM and fills a missing Z or M with 0 rather than NaN: CoordinateZ(1, 2, 3)
        /// becomes (1, 2, 3, 0), and a plain (1, 2) becomes (1, 2, 0, 0). A CoordinateZM input is
        /// copied.
        /// </summary>
        public static CoordinateZM CopyToCoordinateZM(this Coordinate coordinate)
        {
            if (coordinate is CoordinateZM)
                return (CoordinateZM)coordinate.Copy();
            if (coordinate is CoordinateZ)
                return new CoordinateZM(coordinate.X, coordinate.Y, coordinate.Z, 0);
            if (coordinate is CoordinateM)
                return new CoordinateZM(coordinate.X, coordinate.Y, 0, coordinate.M);
            return new CoordinateZM(coordinate.X, coordinate.Y, 0, 0);
        }
        /// <summary>
        /// Applies the same widening as CopyToCoordinateZM to the point's first coordinate and
        /// wraps the result in a new Point.
        /// </summary>
        public static Point CopyPointZM(this Point point)
        {
            if (point.Coordinate is CoordinateZM)
                return new Point(point.Coordinate.Copy());
            if (point.Coordinate is CoordinateZ)
                return new Point(new CoordinateZM(point.Coordinate.X, 
                            point.Coordinate.Y, point.Coordinate.Z, 0));
            if (point.Coordinate is CoordinateM)
                return new Point(new CoordinateZM(point.Coordinate.X,
                        point.Coordinate.Y, 0, point.Coordinate.M));
            return new Point(new CoordinateZM(point.Coordinate.X, 
                                point.Coordinate.Y, 0, 0));
        }
        /// <summary>
        /// Same as CopyPointZM, but starts from a bare coordinate.
        /// </summary>
        public static Point ToPointZM(this Coordinate coordinate)
        {
            if(coordinate is CoordinateZM)
                return new Point(coordinate.Copy());
            if (coordinate is CoordinateZ)
                return new Point(new CoordinateZM(coordinate.X,
                            coordinate.Y, coordinate.Z, 0));
            if (coordinate is CoordinateM)
                return new Point(new CoordinateZM(coordinate.X, 
                        coordinate.Y, 0, coordinate.M));
            return new Point(new CoordinateZM(coordinate.X, 
                                coordinate.Y, 0, 0));
        }
        /// <summary>
        /// Looks only at the first coordinate, so a geometry with mixed coordinate types is judged
        /// by that one. An empty geometry has no first coordinate and reports both as false. The ZM
        /// case comes before the Z case because a CoordinateZM also matches CoordinateZ.
        /// </summary>
        public static void HaveZM(this Geometry geometry, out bool haveZ, out bool haveM)
        {
            haveZ = false;
            haveM = false;
            var coordinate = geometry.Coordinate;
            switch (coordinate)
            {
                case CoordinateZM:
                    haveZ = true;
                    haveM = true;
                    break;
                case CoordinateZ:
                    haveZ = true;
                    haveM = false;
                    break;
                case CoordinateM:
                    haveZ = false;
                    haveM = true;
                    break;
                default:
                    break;
            }     
        }
        /// <summary>
        /// X and Y match within 0.00001 inclusive, and Z within 0.00001 exclusive. Two NaN Z values
        /// also match, but NaN against a number does not, so (0,0,NaN) differs from (0,0,1).
        /// </summary>
        public static bool Equals3D(this Coordinate cd1, Coordinate cd2)
        {
            if (Math.Abs(cd1.X - cd2.X) <= 0.00001 && Math.Abs(cd1.Y - cd2.Y) <= 0.00001)
            {
                if (Math.Abs(cd1.Z - cd2.Z) < 0.00001)
                    return true;
                else if (Double.IsNaN(cd1.Z) && Double.IsNaN(cd2.Z))
                    return true;
                else
                    return false;
            }
            else return false;
        }
        public static bool IsPoint(this OgcGeometryType geometryType)
        {
            return geometryType == OgcGeometryType.Point;
        }
        public static bool IsMultiPoint(this OgcGeometryType geometryType)
        {
            return geometryType == OgcGeometryType.MultiPoint;
        }
        /// <summary>
        /// Unlike Compare, this does not count MultiSurface.
        /// </summary>
        public static bool IsPolygon(this OgcGeometryType geometryType)
        {
            return geometryType == OgcGeometryType.Polygon ||
                geometryType == OgcGeometryType.MultiPolygon;
        }
        public static bool IsPolyline(this OgcGeometryType geometryType)
        {
            return geometryType == OgcGeometryType.LineString ||
                geometryType == OgcGeometryType.MultiLineString;
        }
        /// <summary>
        /// True when both types fall in the same family, single or multi: points, lines, or areas,
        /// where areas include MultiSurface. Any other type, such as GeometryCollection, gives
        /// false even when compared with itself.
        /// </summary>
        public static bool Compare(this OgcGeometryType geometryType, OgcGeometryType otherGeometryType)
        {
            switch (geometryType)
            {
                case OgcGeometryType.Point:
                case OgcGeometryType.MultiPoint:
                    return otherGeometryType == OgcGeometryType.Point || otherGeometryType == OgcGeometryType.MultiPoint;
                case OgcGeometryType.LineString:
                case OgcGeometryType.MultiLineString:
                    return otherGeometryType == OgcGeometryType.LineString || otherGeometryType == OgcGeometryType.MultiLineString;
                case OgcGeometryType.Polygon:
                case OgcGeometryType.MultiPolygon:
                case OgcGeometryType.MultiSurface:
                    return otherGeometryType == OgcGeometryType.Polygon || otherGeometryType == OgcGeometryType.MultiPolygon ||
                           otherGeometryType == OgcGeometryType.MultiSurface;
                default:
                    return false;
            }
        }
    }
}
