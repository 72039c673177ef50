/*
 * Tests the edit view's map helpers on small hand-built geometries: the M-value code scheme and
 * its validator, how ApplyMValues gives M to kept, inserted, moved and missing vertices, vertex
 * deletion and insertion, and the square tool. The helpers ShapeOf and Line turn NTS geometries
 * into MapWinGIS shapes. ShapeOf fails the test at the import itself, and Line keeps Z and M on
 * every coordinate.
 */
using MapWinGIS;
using NetTopologySuite.Geometries;
using Xunit;
using Zentafen.Geometry;
using Zentafen.Map.Utils;
using NtsGeometry = NetTopologySuite.Geometries.Geometry;
using NtsPoint = NetTopologySuite.Geometries.Point;

namespace Zentafen.Tests.Map
{
    /// <summary>The edit view's map logic: the M-value scheme, vertex editing and the square tool.</summary>
    public class MapEditTests
    {
        private static Shape ShapeOf(NtsGeometry geometry)
        {
            var shape = new ShapeClass();
            Assert.True(shape.ImportFromGeometry(geometry, true, true));
            return shape;
        }

        private static LineString Line(params (double x, double y, double z, double m)[] points) =>
            GeometryFactory.Floating.CreateLineString(points.Select(p => (Coordinate)new CoordinateZM(p.x, p.y, p.z, p.m)).ToArray());

        [Fact]
        public void EveryMValueTheSchemeMakesPassesTheValidator()
        {
            // Walks every combination of the three enums, so a new enum member is checked against
            // the validator too; the validator's message is shown for a combination that fails.
            foreach (var create in Enum.GetValues<MapUtils.MValue1StCreate>())
                foreach (var move in Enum.GetValues<MapUtils.MValue2NdMove>())
                    foreach (var z in Enum.GetValues<MapUtils.MValue3RdZMethod>())
                        Assert.True(GeometryMValidator.IsValidMvalue(MapUtils.MakeMvalue(create, move, z), out var message), message);
            // Pins one combination to its code, so a change in how the scheme combines the three
            // choices is caught, not only an invalid result.
            Assert.Equal(412, MapUtils.MakeMvalue(MapUtils.MValue1StCreate.AdjustZ, MapUtils.MValue2NdMove.Preserved, MapUtils.MValue3RdZMethod.mv3Sampled));
        }

        [Fact]
        public void AfterAnEditKeptVerticesKeepTheirMInsertedOnesTheirsAndMovedOnesGetTheNewCode()
        {
            var reference = Line((0, 0, 0, 111), (5, 0, 0, 121), (10, 0, 0, 211));
            var edited = ShapeOf(Line((0, 0, 0, 0), (3, 1, 0, 0), (6, 2, 0, 0), (10, 0, 0, 0)));
            var inserted = new List<NtsPoint> { new NtsPoint(new CoordinateZM(3, 1, 0, 222)) };

            // Reference vertices (0,0) and (10,0) survive and keep 111 and 211. (3,1) is in the
            // inserted list and takes its 222. (6,2) is in neither, so it counts as moved and gets
            // the code for AdjustZ, Closest, Reference, which is also 222, the same code the
            // reference-point case below expects.
            edited.ApplyMValues(reference, null, inserted, MapUtils.MValue1StCreate.AdjustZ, MapUtils.MValue2NdMove.Closest, MapUtils.MValue3RdZMethod.Reference);

            Assert.Equal(new double[] { 111, 222, 222, 211 }, Enumerable.Range(0, 4).Select(i => edited.get_Point(i).M));
        }

        [Fact]
        public void OnlyMissingKeepsValidMValuesAndTheEditedReferencePointGetsTheNewCode()
        {
            var shape = ShapeOf(Line((0, 0, 0, 111), (5, 0, 0, double.NaN), (10, 0, 0, 211)));
            // The trailing true limits the pass to vertices whose M is NaN, so vertex 1 gets 122
            // while 111 and 211 stay.
            shape.ApplyMValues(MapUtils.MValue1StCreate.AdjustZ, MapUtils.MValue2NdMove.Closest, MapUtils.MValue3RdZMethod.Return, true);
            Assert.Equal(new double[] { 111, 122, 211 }, Enumerable.Range(0, 3).Select(i => shape.get_Point(i).M));

            var reference = Line((0, 0, 0, 111), (5, 0, 0, 121), (10, 0, 0, 211));
            // With the reference line and the edited point at (5,0), vertex 1 matches that point
            // and takes 222, the code for this choice of enums.
            shape.ApplyMValues(reference, new NtsPoint(5, 0), new List<NtsPoint>(), MapUtils.MValue1StCreate.AdjustZ, MapUtils.MValue2NdMove.Closest, MapUtils.MValue3RdZMethod.Reference);
            Assert.Equal(222, shape.get_Point(1).M);
        }

        [Fact]
        public void DeletingARingsFirstVertexKeepsTheRingClosedAndATriangleKeepsAllItsVertices()
        {
            var square = GeometryFactory.Floating.CreatePolygon(new[] { (0, 0), (0, 10), (10, 10), (10, 0), (0, 0) }
                .Select(p => (Coordinate)new CoordinateZM(p.Item1, p.Item2, 1, 111)).ToArray());
            var shape = ShapeOf(square);

            // (0.5, 0.5) is nearest the corner (0,0), at sqrt(0.5) ≈ 0.7071. That corner is both
            // the ring's first and its closing point, so removing it must leave three distinct
            // corners plus a new closing point, 4 points in all.
            Assert.True(MapUtils.DeleteClosestVertex(shape, 0.5, 0.5, 0, out var distance));
            Assert.Equal(Math.Sqrt(0.5), distance, 6);
            var ring = shape.ToGeometry(0, true).GetGeometryN(0) as Polygon;
            Assert.Equal(4, ring!.NumPoints);
            Assert.True(ring.Shell.IsClosed);
            Assert.DoesNotContain(ring.Coordinates, c => c.X == 0 && c.Y == 0);

            // The ring is now a triangle, which refuses to lose a vertex. The far point is tried
            // on a fresh square, so the triangle rule plays no part in that false result.
            Assert.False(MapUtils.DeleteClosestVertex(shape, 10, 10, 0, out _));
            Assert.False(MapUtils.DeleteClosestVertex(ShapeOf(square), 50, 50, 1, out _));
        }

        [Fact]
        public void AVertexIsInsertedOnTheClosestSegmentWithAnInterpolatedZ()
        {
            NtsGeometry line = Line((0, 0, 0, 111), (10, 0, 10, 111), (10, 10, 20, 111));
            // (4,1) projects onto the first segment at (4,0), 0.4 of its length, so Z is 0 + 0.4 ×
            // 10 = 4; the new vertex goes in at index 1 and the line is replaced through ref.
            var point = MapUtils.InsertVertexOnLine(ref line, 4, 1, 0, false);

            Assert.Equal((4d, 0d, 4d), (point.X, point.Y, point.Z));
            Assert.Equal(4, line.NumPoints);
            Assert.Equal(new Coordinate(4, 0), new Coordinate(line.Coordinates[1].X, line.Coordinates[1].Y));
        }

        [Fact]
        public void TheSquareToolBuildsASquareCentredOnThePointAtItsHeight()
        {
            // A side of 4 around (100,200) gives corners spanning 98..102 by 198..202 and an area
            // of 16, with every corner at the point's Z of 7.
            var square = MapUtils.ConstructSquareGeometry(new NtsPoint(new CoordinateZ(100, 200, 7)), 4, false);

            Assert.True(square.IsValid);
            Assert.Equal(16, square.Area, 9);
            Assert.Equal(new Envelope(98, 102, 198, 202), square.EnvelopeInternal);
            Assert.All(square.Coordinates, c => Assert.Equal(7, c.Z));
        }
    }
}
