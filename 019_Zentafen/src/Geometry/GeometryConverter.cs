/*
 * Converts between PostGIS binary geometry and NetTopologySuite geometries, builds points, lines,
 * multipoints and polygons from raw coordinates, merges lists of geo objects into one geometry,
 * and reduces a geometry to one representative point. All builders use one geometry factory, and
 * reading and writing use one reader and one writer. Each of these is created on first use and
 * then kept in a static field that every caller shares. The PostGIS conversions and ToGeometry
 * write any exception to Kernel32.DebugLog and return null instead of throwing, so callers must
 * check for null.
 */
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using NetTopologySuite;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Implementation;
using NetTopologySuite.Geometries.Prepared;
using NetTopologySuite.Geometries.Utilities;
using NetTopologySuite.IO;
using NetTopologySuite.LinearReferencing;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Policy;

namespace Zentafen.Geometry
{
    public static class GeometryConverter
    {
        /// <summary>
        /// Backing fields for the properties below; each is filled on first access and then reused.
        /// </summary>
        private static GeometryFactory _geomFact;
        private static PostGisReader _pgReader;
        private static PostGisWriter _pgWriter;

        /// <summary>
        /// Geometries created through this factory get the floating precision model, SRID 3006 and
        /// packed double coordinate sequences.
        /// </summary>
        public static GeometryFactory GeomFact 
        {
            get 
            {
                int srid = 3006;
                var factory = _geomFact ??= new GeometryFactory(new PrecisionModel(PrecisionModels.Floating), srid,
                        PackedCoordinateSequenceFactory.DoubleFactory);

                return factory;
            }
        }
        public static PostGisReader PgReader 
        {
            get 
            {
               // The reader uses the same packed double sequences and floating precision model as
               // GeomFact.
               return _pgReader ??= new PostGisReader(
                       PackedCoordinateSequenceFactory.DoubleFactory, new PrecisionModel(PrecisionModels.Floating));
            }
        }
        public static PostGisWriter PgWriter
        {
            get
            {
                return _pgWriter ??= new PostGisWriter();
            }
        }
        /// <summary>
        /// If the bytes cannot be parsed, this returns null and the error goes only to the debug
        /// log.
        /// </summary>
        public static NetTopologySuite.Geometries.Geometry ToGeoGeometry(byte[] theGeom)
        {
            try
            {
                return PgReader.Read(theGeom);
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// If writing fails, this returns null and the error goes only to the debug log.
        /// </summary>
        public static byte[] ToPostGIS(NetTopologySuite.Geometries.Geometry geometry)
        {
            try
            {
                return PgWriter.Write(geometry);
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// Averages the X, Y and Z of each object's own mean point, so every object counts equally
        /// however many vertices it has. M is copied from the first object's first coordinate. An
        /// empty list makes Average throw. A geometry type that ToMeanPoint does not handle yields
        /// a null point, which fails at the Average step.
        /// </summary>
        public static Point ToMeanPoint(this List<IGeoObject> geoObjects)
        {
            var geometries = geoObjects.Select(go => go.Geometry).ToArray();
            var points = new List<Point>();
            foreach (var geometry in geometries)
            {
                points.Add(ToMeanPoint(geometry));
            }
            var result = new CoordinateZM();
            result.X = points.Average(pt => pt.X);
            result.Y = points.Average(pt => pt.Y);
            result.Z = points.Average(pt => pt.Z);
            result.M = geometries[0].Coordinate.M;
            return GeomFact.CreatePoint(result);
        }

        /// <summary>
        /// Picks a representative point by geometry type: the centroid for areas, the point halfway
        /// along the length for lines, the point itself, or the vertex average for multipoints. Any
        /// other type returns null.
        /// </summary>
        public static Point ToMeanPoint(this NetTopologySuite.Geometries.Geometry geometry)
        {
            switch (geometry.OgcGeometryType)
            {
                case OgcGeometryType.Polygon:
                case OgcGeometryType.MultiPolygon:
                case OgcGeometryType.MultiSurface:
                case OgcGeometryType.Surface:
                    // Centroid gives X and Y. Z is the plain average of all vertex Z values, and M
                    // is taken from the first vertex. A closed ring repeats its first vertex, so
                    // that vertex counts twice: a square with Z 0, 0, 0, 4 and a closing 0
                    // averages 4/5 = 0.8.
                    var crd = new CoordinateZM(geometry.Centroid.X, geometry.Centroid.Y);
                    crd.Z = geometry.Coordinates.Average(crd => crd.Z);
                    crd.M = geometry.Coordinates[0].M;
                    return GeomFact.CreatePoint(crd);
                case OgcGeometryType.LineString:
                    var line = (LineString)geometry;
                    // Locates the midpoint by length. For (0,0,5)-(4,0,7)-(4,6,9) the length is
                    // 10, so 5 falls 1 unit into segment 1. The point is (4,1), and its Z is taken
                    // from that segment's start vertex, 7, not interpolated.
                    var linearLoc = LengthLocationMap.GetLocation(line, line.Length / 2);
                    var startCrd = line.Coordinates[linearLoc.SegmentIndex];
                    var startPt = linearLoc.GetCoordinate(line);
                    crd = new CoordinateZM(startPt.X, startPt.Y);
                    var point = GeomFact.CreatePoint(crd);
                    // Z is copied only when the start vertex has one; otherwise it stays NaN as
                    // created above.
                    if (!Double.IsNaN(startCrd.Z))
                    {
                        point.Z = startCrd.Z;
                    }
                    return point;
                case OgcGeometryType.MultiLineString:
                    var shape = (NetTopologySuite.Geometries.MultiLineString)geometry;
                    // Same as the single line, but the segment index is applied to the coordinate
                    // list of the part that holds the midpoint.
                    var locationIndex = LengthLocationMap.GetLocation(shape, shape.Length / 2);
                    var startPoint = shape.GetGeometryN(locationIndex.ComponentIndex).Coordinates[locationIndex.SegmentIndex];
                    var mean = locationIndex.GetCoordinate(shape);
                    crd = new CoordinateZM(mean.X, mean.Y);
                    point = GeomFact.CreatePoint(crd);
                    if (!Double.IsNaN(startPoint.Z))
                    {
                        point.Z = startPoint.Z;
                    }
                    return point;
                // The input point is returned as it is, neither copied nor rebuilt with GeomFact.
                case OgcGeometryType.Point:
                    return geometry as Point;
                case OgcGeometryType.MultiPoint:
                    // X and Y are averaged over every vertex, and the first vertex's type decides
                    // the output dimension. CoordinateZM is tested before CoordinateZ because a
                    // CoordinateZM is also a CoordinateZ. M is copied from the first vertex, not
                    // averaged.
                    var X = geometry.Coordinates.Average(crd => crd.X);
                    var Y = geometry.Coordinates.Average(crd => crd.Y);
                    if (geometry.Coordinates.First() is CoordinateZM)
                    {
                        var Z = geometry.Coordinates.Average(crd => crd.Z);
                        var M = geometry.Coordinate.M;
                        return GeomFact.CreatePoint(new CoordinateZM(X, Y, Z, M));
                    }
                    if (geometry.Coordinates.First() is CoordinateZ)
                    {
                        var Z = geometry.Coordinates.Average(crd => crd.Z);
                        return GeomFact.CreatePoint(new CoordinateZ(X, Y, Z));
                    }
                    return GeomFact.CreatePoint(new Coordinate(X, Y));
                default:
                    return null;
            }
        }

        /// <summary>
        /// Merges the geometries of several geo objects into one and chooses how to merge by the
        /// first object's GeoObjectType. A single object's geometry is returned as the same
        /// instance. Failures, including the unhandled-type exception, are logged and give null. An
        /// empty list throws at First, which also ends in null.
        /// </summary>
        public static NetTopologySuite.Geometries.Geometry ToGeometry(List<IGeoObject> geoObjects)
        {
            try
            {
                if (geoObjects.Count == 1)
                {
                    return geoObjects[0].Geometry;
                }
                else
                {
                    var geometries = geoObjects.Select(go => go.Geometry).ToArray();
                    var geoObjectType = geoObjects.First().Meta.GeoObjectType;
                    switch (geoObjectType)
                    {
                        case GeoObjectType.Point:
                        case GeoObjectType.Multipoint:
                            // Pools all vertices of all inputs and drops duplicates by Coordinate
                            // equality before building one multipoint.
                            return MakeGeoMultipoint(geometries.SelectMany(g => g.Coordinates).Distinct().ToArray());
                        case GeoObjectType.Polyline:
                            // A geometry that is not a single LineString, such as a
                            // MultiLineString, becomes a null entry here.
                            var lineStrings = geoObjects.Select(go => go.Geometry as LineString).ToArray();
                            return GeomFact.CreateMultiLineString(lineStrings);
                        case GeoObjectType.Polygon:
                            var polygons = geoObjects.Select(go => go.Geometry).ToList();
                            // Starts from an empty multipolygon and unions each polygon into it,
                            // so overlapping inputs merge into single polygons.
                            var unitedPolygon = GeomFact.CreateMultiPolygon();
                            foreach (var poly in polygons)
                            {
                                var polyToUnion = poly;
                                // Invalid polygons are repaired before the union.
                                if (!poly.IsValid)
                                {
                                    // If the fixer returns null, the invalid original is unioned
                                    // as it is.
                                    var fixedPoly = new GeometryFixer(poly).GetResult();
                                    if (fixedPoly != null)
                                    {
                                        polyToUnion = fixedPoly;
                                    }
                                }
                                var result = unitedPolygon.Union(polyToUnion);
                                // Union gives a Polygon when everything merges into one piece and
                                // a MultiPolygon otherwise. A Polygon is wrapped so that
                                // unitedPolygon stays a MultiPolygon. Any other result type makes
                                // the cast throw, and the outer catch turns that into null.
                                var pol = result as Polygon;
                                if (pol != null)
                                {
                                    unitedPolygon = GeomFact.CreateMultiPolygon(new[] { pol });
                                }
                                else
                                {
                                    unitedPolygon = (MultiPolygon)result;
                                }
                            }
                            return unitedPolygon;
                        default:
                            throw new ApplicationException("ToAoGeometry(.) Unhandled GeoObjectType: " + geoObjects[0].Meta.GeoObjectType.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
            return null;
        }


        public static Point MakeGeoPoint(double x, double y)
        {
            return GeomFact.CreatePoint(new Coordinate(x, y));
        }


        public static Point MakeGeoPoint(double x, double y, double z)
        {
            var Z = new CoordinateZ(x, y)
            {                
                Z = z
            };
            return GeomFact.CreatePoint(Z);
        }

        /// <summary>
        /// The coordinate subtype follows which of z and m are given: neither gives 2D, both give
        /// ZM, only z gives CoordinateZ, and only m gives CoordinateM.
        /// </summary>
        public static Point MakeGeoPoint(double x, double y, double? z, double? m)
        {
            Coordinate coord;
            if (z == null && m == null)
            {
                coord = new Coordinate(x, y);
            }
            else if (z != null && m != null)
            {
                coord = new CoordinateZM(x, y, z.Value, m.Value);
            }
            else if (z != null)
            {
                coord = new CoordinateZ(x, y, z.Value);
            }
            else
                coord = new CoordinateM(x, y, m.Value);

            return GeomFact.CreatePoint(coord);
        }

        /// <summary>
        /// Each Point is built with the Point constructor; only the resulting multipoint comes from
        /// GeomFact.
        /// </summary>
        public static MultiPoint MakeGeoMultipoint(Coordinate[] coordinates)
        {
            var points = new Point[coordinates.Length];
            for (int i = 0; i < coordinates.Length; i++)
            {
                points[i] = new Point(coordinates[i]);
            }
            return GeomFact.CreateMultiPoint(points);
        }

        public static LineString MakeGeoPolyline(Coordinate[] coordinates)
        {
            return GeomFact.CreateLineString(coordinates);
        }

        /// <summary>
        /// The caller must pass a closed ring, with first and last coordinate equal and at least
        /// four coordinates; unlike MakePolygon, this method does not close it.
        /// </summary>
        public static Polygon MakeGeoPolygon(Coordinate[] coordinates)
        {
            return GeomFact.CreatePolygon(coordinates);
        }

        public static Polygon MakeGeoPolygon(List<Coordinate> coordinates)
        {
            return GeomFact.CreatePolygon(coordinates.ToArray());
        }

        /// <summary>
        /// Each point's Coordinate object is used directly, in list order.
        /// </summary>
        public static LineString MakeLineString(List<Point> points)
        {
            var coordinates = new Coordinate[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                coordinates[i] = points[i].Coordinate;
            }
            return GeomFact.CreateLineString(coordinates);
        }
        public static LineString MakeLineString(double x1, double y1, double x2, double y2)
        {
            var coordinates = new Coordinate[2];
            coordinates[0] = new Coordinate(x1, y1);
            coordinates[1] = new Coordinate(x2, y2);
            return GeomFact.CreateLineString(coordinates);
        }
        /// <summary>
        /// Closes the ring by appending the first point's coordinate, so n points give n + 1
        /// coordinates. Three points (0,0), (1,0), (1,1) give the four-coordinate ring that NTS
        /// requires. An empty list throws at points[0].
        /// </summary>
        public static Polygon MakePolygon(List<Point> points)
        {
            var coordinates = new Coordinate[points.Count + 1];
            for (int i = 0; i < points.Count; i++)
            {
                coordinates[i] = points[i].Coordinate;
            }
            coordinates[points.Count] = points[0].Coordinate;
            return GeomFact.CreatePolygon(coordinates);
        }
    }
}
