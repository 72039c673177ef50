/*
 * Splits NetTopologySuite geometries by a line, and converts geometries to XYZM form with Z
 * defaulting to 0. SplitGeometry dispatches on the OGC type. Points go to one side or the other of
 * their nearest split-line segment, decided by a cross-product sign. Lines are cut by subtracting
 * the split line. Polygons are cut by unioning their boundary with the split line, converting that
 * linework to ZM, polygonizing it and keeping the faces that lie inside the original.
 * Multi-geometries split each member in turn and pass non-intersecting members through unchanged,
 * and the MakeZMAware overloads call one another down from multi-geometry to ring.
 */
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Polygonize;
using Zentafen.SystemUtils;

namespace Zentafen.Geometry
{
    using Geometry = NetTopologySuite.Geometries.Geometry;

    public static class GeomUtils
    {

        /// <summary>
        /// Splits a geometry with a line.
        /// </summary>
        /// <param name="geometry">Geometry to split</param>
        /// <param name="splitLine">Split line</param>
        /// <returns>The result of the split</returns>
        /// <exception cref="ApplicationException"></exception>
        public static List<Geometry> SplitGeometry(this Geometry geometry, LineString splitLine)
        {
            // Only the six types below are handled; a GeometryCollection or any other type reaches
            // the default branch and throws instead of returning a list.
            switch (geometry.OgcGeometryType)
            {
                case OgcGeometryType.Point:
                    // A point cannot be cut, so it comes back unchanged as the single element of
                    // the list.
                    return [geometry];
                case OgcGeometryType.MultiPoint:
                    return SplitMultiPointGeometry(geometry as MultiPoint, splitLine);
                case OgcGeometryType.LineString:
                    return SplitLineStringGeometry(geometry as LineString, splitLine);
                case OgcGeometryType.MultiLineString:
                    return SplitMultiLineStringGeometry(geometry as MultiLineString, splitLine);
                case OgcGeometryType.Polygon:
                    return SplitPolygonGeometry(geometry as Polygon, splitLine);
                case OgcGeometryType.MultiPolygon:
                    return SplitMultiPolygonGeometry(geometry as MultiPolygon, splitLine);
                default:
                    // Not supported geometry type.
                    throw new ApplicationException($"SplitGeometry() Not supported OgcGeometryType: {geometry.OgcGeometryType}");
            } // eo switch geometry.OgcGeometryType
        } // eo function SplitGeometry

        /// <summary>
        /// Splits a geometry with a line.
        /// </summary>
        /// <param name="mPoint">Geometry to split</param>
        /// <param name="splitLine">Split line</param>
        /// <returns>The result of the split. A list of 2 geometries.</returns>
        public static List<Geometry> SplitMultiPointGeometry(MultiPoint mPoint, LineString splitLine)
        {
            // to right
            List<Point> toRight = new();
            // to left
            List<Point> toLeft = new();
            // Each point is classified on its own: find the split-line segment nearest to it, then
            // take the side of that segment; members that are not Point are skipped by OfType.
            foreach (Point mPointGeometry in mPoint.Geometries.OfType<Point>())
            {
                // Find closest segment
                var segmentCollection = new SegmentCollection(splitLine);
                // Strict less-than below keeps the first segment found when two are equally close,
                // e.g. a point equidistant from two segments meeting at a vertex is judged against
                // the earlier one.
                double closestDistance = double.MaxValue;
                Segment? closestSegment = null;
                foreach (var segment in segmentCollection)
                {
                    double distance = segment.ToLineString().Distance(mPointGeometry);
                    if (distance < closestDistance)
                    {
                        closestDistance = distance;
                        closestSegment = segment;
                    }
                } // eo foreach

                // closestSegment stays null when the collection yields no segment, and such a
                // point is placed in neither output.
                if (closestSegment != null)
                {
                    // Calculate if left or right
                    double orientation = CalculateOrientation(mPointGeometry, closestSegment.FromPoint, closestSegment.ToPoint);
                    // A point exactly on the segment's line (orientation 0) goes to toRight.
                    // Worked example: segment (0,0)->(1,0) and point (0,1) give (1-0)*(1-0) -
                    // (0-0)*(0-0) = 1, so the point lands in toRight.
                    if (orientation >= 0)
                    {
                        toRight.Add(mPointGeometry);
                    }
                    else
                    {
                        toLeft.Add(mPointGeometry);
                    }
                }
            } // eo foreach point

            // The first element always holds the toRight points and the second the toLeft points;
            // either may be an empty MultiPoint when every point falls on one side.
            return new List<Geometry>() {
                        GeometryFactory.Default.CreateMultiPoint(toRight.ToArray()),
                        GeometryFactory.Default.CreateMultiPoint(toLeft.ToArray())
        };
        } // eo function SplitMultiPointGeometry


        /// <summary>
        /// Calculate and return orientation of a point relative to a vector.
        /// </summary>
        /// <param name="pt">The point to check</param>
        /// <param name="fromPt">The first point of the vector</param>
        /// <param name="toPt">The second point of the vector</param>
        /// <returns> 
        /// Positive number if the point lies right of the vector defined by the points fromPt -> toPt.
        /// 0 if the points lies on the vector line.
        /// Negative number if the point lies left of vector defined by the points fromPt -> toPt.
        /// </returns>
        private static double CalculateOrientation(Point pt, Coordinate fromPt, Coordinate toPt)
        {
            double x = fromPt.X, y = fromPt.Y, xFrom = toPt.X, yFrom = toPt.Y, xTo = toPt.X, yTo = toPt.Y; // simple assignment
            // Because yFrom holds toPt.Y, this is (toX - fromX)*(ptY - fromY) - (ptX - fromX)*(toY
            // - fromY), the 2D cross product of the segment vector and the vector to pt; e.g. from
            // (0,0), to (2,0), pt (1,-3) gives 2*(-3) - 1*0 = -6.
            return (xTo - x) * (pt.Y - y) - (pt.X - x) * (yFrom - y);
        }

        /// <summary>
        /// Returns the input instance itself when both the Z and M checks pass; otherwise builds a
        /// new geometry whose coordinates are CoordinateZM with any NaN Z set to 0, while M values
        /// are not assigned here.
        /// </summary>
        public static Geometry MakeZMAware(this Geometry geometry)
        {
            if (geometry.IsZAware() && geometry.IsMAware())
            {
                // Already ZM-geometry
                return geometry;
            }

            switch (geometry.OgcGeometryType)
            {
                case OgcGeometryType.Point:
                    // The Point case is handled inline rather than through the Point overload
                    // below, so NaN Z is replaced here; the result uses the Point constructor
                    // rather than GeometryFactory.Floating.
                    var pt = new NetTopologySuite.Geometries.CoordinateZM(geometry.Coordinate);
                    if (double.IsNaN(pt.Z))
                    {
                        pt.Z = 0;
                    }
                    return new NetTopologySuite.Geometries.Point(pt);
                case OgcGeometryType.MultiPoint:
                    // The static type of each cast picks the matching typed overload, e.g. a
                    // MultiPolygon goes to the MultiPolygon overload, which calls the Polygon
                    // overload, which calls the LinearRing overload for shell and holes.
                    return MakeZMAware(geometry as MultiPoint);
                case OgcGeometryType.LineString:
                    return MakeZMAware(geometry as LineString);
                case OgcGeometryType.MultiLineString:
                    return MakeZMAware(geometry as MultiLineString);
                case OgcGeometryType.Polygon:
                    return MakeZMAware(geometry as Polygon);
                case OgcGeometryType.MultiPolygon:
                    return MakeZMAware(geometry as MultiPolygon);
                default:
                    throw new ArgumentException($"MakeZMAware() Not supported OgcGeometryType: {geometry.OgcGeometryType}");
            } // eo switch
        }

        public static Point MakeZMAware(this Point point)
        {
            // Unlike the Point branch of the general overload, a NaN Z is carried through as is
            // rather than set to 0.
            return GeometryFactory.Floating.CreatePoint(new NetTopologySuite.Geometries.CoordinateZM(point.Coordinate));
        }

        public static MultiPoint MakeZMAware(MultiPoint multiPoint)
        {
            List<Point> outPoints = new();
            // Iterating Coordinates gives one output point per input coordinate, each built fresh
            // as a CoordinateZM with NaN Z set to 0.
            foreach (var c in multiPoint.Coordinates)
            {
                var pt = new NetTopologySuite.Geometries.CoordinateZM(c);
                if (double.IsNaN(pt.Z))
                {
                    pt.Z = 0;
                }
                outPoints.Add(new NetTopologySuite.Geometries.Point(pt));
            }
            return GeometryFactory.Floating.CreateMultiPoint(outPoints.ToArray());
        }

        public static LineString MakeZMAware(LineString lineString)
        {
            List<NetTopologySuite.Geometries.Coordinate> outCoordinates = new();
            foreach (var c in lineString.Coordinates)
            {
                // A coordinate that is already a CoordinateZM is reused rather than wrapped, so
                // setting its Z below acts on that same object; any other coordinate is copied
                // into a new CoordinateZM.
                NetTopologySuite.Geometries.Coordinate xyzm = c is NetTopologySuite.Geometries.CoordinateZM ? c : new NetTopologySuite.Geometries.CoordinateZM(c);
                if (double.IsNaN(xyzm.Z))
                {
                    xyzm.Z = 0;
                }
                outCoordinates.Add(xyzm);
            }
            return GeometryFactory.Floating.CreateLineString(outCoordinates.ToArray());
        }

        /// <summary>
        /// Same conversion as the LineString overload, kept as a separate overload so a ring stays
        /// a LinearRing, the type CreatePolygon takes for shell and holes.
        /// </summary>
        public static LinearRing MakeZMAware(LinearRing linearRing)
        {
            List<NetTopologySuite.Geometries.Coordinate> outCoordinates = new();
            foreach (var c in linearRing.Coordinates)
            {
                NetTopologySuite.Geometries.Coordinate xyzm = c is NetTopologySuite.Geometries.CoordinateZM ? c : new NetTopologySuite.Geometries.CoordinateZM(c);
                if (double.IsNaN(xyzm.Z))
                {
                    xyzm.Z = 0;
                }
                outCoordinates.Add(xyzm);
            }
            return GeometryFactory.Floating.CreateLinearRing(outCoordinates.ToArray());
        }

        public static MultiLineString MakeZMAware(MultiLineString mLineString)
        {
            List<LineString> outLineStrings = new();
            foreach (LineString ls in mLineString.Geometries.OfType<LineString>())
            {
                outLineStrings.Add(MakeZMAware(ls));
            }
            return GeometryFactory.Floating.CreateMultiLineString(outLineStrings.ToArray());
        }

        public static Polygon MakeZMAware(this Polygon polygon)
        {
            // Shell is a LinearRing, so overload resolution picks the ring overload and the closed
            // ring type is kept.
            LinearRing outExteriorRing = MakeZMAware(polygon.Shell);
            List<LinearRing> outInteriorRings = new();
            foreach (LinearRing ir in polygon.Holes)
            {
                outInteriorRings.Add(MakeZMAware(ir));
            }
            return GeometryFactory.Floating.CreatePolygon(outExteriorRing, outInteriorRings.ToArray());
        }

        public static MultiPolygon MakeZMAware(MultiPolygon mPolygon)
        {
            List<Polygon> outPolygons = new();
            foreach (Polygon p in mPolygon.Geometries.OfType<Polygon>())
            {
                outPolygons.Add(MakeZMAware(p));
            }
            return GeometryFactory.Floating.CreateMultiPolygon(outPolygons.ToArray());
        }


        /// <summary>
        /// Subtracting the split line cuts the line at every crossing; the pieces are returned, or
        /// the line itself when it is not cut.
        /// </summary>
        public static List<Geometry> SplitLineStringGeometry(LineString geometry, LineString splitLine)
        {
            // split
            var geom = geometry.Difference(splitLine);
            // A non-empty LineString means no cut and is returned whole; a MultiLineString yields
            // its pieces; an empty LineString or any other result falls through to the
            // null-coalescing branch and gives an empty list, e.g. when the line lies entirely on
            // the split line.
            return geom is LineString && !geom.IsEmpty ? [geom] : [.. (geom as MultiLineString)?.Geometries ?? []];
        }

        public static List<Geometry> SplitMultiLineStringGeometry(MultiLineString mLineString, LineString splitLine)
        {
            List<Geometry> outputGeometries = new();

            foreach (LineString ls in mLineString.Geometries.OfType<LineString>())
            {
                // Members the split line does not touch are added as the same instance instead of
                // being run through Difference.
                if (ls.Intersects(splitLine))
                {
                    List<Geometry> outGeoms = SplitLineStringGeometry(ls, splitLine);
                    outputGeometries.AddRange(outGeoms);
                }
                else
                {
                    outputGeometries.Add(ls);
                }
            }
            return outputGeometries;
        }

        public static List<Geometry> SplitPolygonGeometry(Polygon polygon, LineString splitLine)
        {
            // Union nodes the boundary and the split line at their crossings, giving the
            // polygonizer shared vertices to close faces around; the linework is made ZM before
            // polygonizing. Example: square (0,0)-(10,10) with a line from (5,-1) to (5,11) yields
            // two faces, x 0..5 and x 5..10, while the parts of the line outside the square close
            // no face.
            var polygonized = Polygonize(MakeZMAware(polygon.Boundary.Union(splitLine)));
            List<Geometry> outputGeometries = new();
            for (int i = 0; i < polygonized.NumGeometries; i++)
            {
                Polygon polygonElement = (Polygon)polygonized.GetGeometryN(i);
                // Faces whose interior point is not inside the original are dropped, which removes
                // faces filling holes and any face enclosed by split-line loops outside the
                // polygon; in the square example both faces pass and two polygons are returned.
                if (polygon.Contains(polygonElement.InteriorPoint))
                {
                    outputGeometries.Add(polygonElement);
                }
            } // eo for polygonized.NumGeometries

            return outputGeometries;
        }

        public static List<Geometry> SplitMultiPolygonGeometry(MultiPolygon mPolygon, LineString splitLine)
        {
            List<Geometry> outputGeometries = new();

            foreach (Polygon polygon in mPolygon.Geometries.OfType<Polygon>())
            {
                // A polygon the line does not intersect is kept as is; one merely touched on its
                // edge still goes through SplitPolygonGeometry and comes back as a single face.
                if (splitLine.Intersects(polygon))
                {
                    List<Geometry> outGeoms = SplitPolygonGeometry(polygon, splitLine);
                    outputGeometries.AddRange(outGeoms);
                }
                else
                {
                    outputGeometries.Add(polygon);
                }
            }
            return outputGeometries;
        }

        /// <summary>
        /// Turns geometry into a polygonized geometry
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns></returns>
        /// <remarks>geometry.Boundary may include ZM-values. This may cause an exception when the polygonized geometry is created.</remarks>
        internal static Geometry Polygonize(Geometry geometry)
        {
            // Every LineString within the input, including members of collections, is extracted so
            // the Polygonizer can build polygons from the closed rings in that linework.
            var lines = NetTopologySuite.Geometries.Utilities.LineStringExtracter.GetLines(geometry);

            // Use polygonatore to extract polygons from the set of lines
            var polygonizer = new Polygonizer();
            polygonizer.Add(lines);
            var polygons = GeometryFactory.ToGeometryArray(polygonizer.GetPolygons());

            // The collection is created with the input's factory, so its precision model and
            // coordinate sequence settings carry over.
            return geometry.Factory.CreateGeometryCollection(polygons);
        }

        /// <summary>Same type, structure and coordinates, Z included (EqualsExact compares X and Y only).</summary>
        public static bool GeometryEquals3D(this Geometry geometry, Geometry other) =>
            other != null && geometry.EqualsExact(other) && System.Linq.Enumerable.SequenceEqual(System.Linq.Enumerable.Select(geometry.Coordinates, c => c.Z), System.Linq.Enumerable.Select(other.Coordinates, c => c.Z));
    }

}
