using System;
using System.Collections.Generic;
using System.Linq;
using MapWinGIS;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Linemerge;
using Zentafen.Geometry;
using Zentafen.Map.Interfaces;
using NtsPoint = NetTopologySuite.Geometries.Point;
using NtsGeometry = NetTopologySuite.Geometries.Geometry;
using Polygon = NetTopologySuite.Geometries.Polygon;
using LineSegment = NetTopologySuite.Geometries.LineSegment;

namespace Zentafen.Map.Utils
{
    /// <summary>
    /// Editing helpers of the edit view: the M-value scheme, vertex editing and constructed geometries.
    /// An M value is the three-figure code GeometryMValidator checks: units = how the vertex was
    /// created (1-4), tens = how it was moved (1-2), hundreds = how its Z was set (1-4).
    /// </summary>
    public static partial class MapUtils
    {
        /// <summary>First figure: how the vertex was created. Several names stand for one code.</summary>
        public enum MValue1StCreate
        {
            /// <summary>Kept as imported (the import wizard).</summary>
            PreservedZ = 1, NoMValue = 1,
            /// <summary>Digitized in the map.</summary>
            AdjustZ = 2, MValueAtZero = 2, CreateFeature = 2, Tool = 2,
            /// <summary>Constructed (square, grid, cut line).</summary>
            AdjustedZ = 3, CreateFromLine = 3,
            /// <summary>Vectorized from a 3D model.</summary>
            mv1Vectorize = 4
        }

        /// <summary>Second figure: how the vertex was placed afterwards.</summary>
        public enum MValue2NdMove
        {
            /// <summary>Not moved.</summary>
            Preserved = 1, Static = 1, mv2First = 1,
            /// <summary>Moved (dragged, snapped to the closest point, set by the last press).</summary>
            Closest = 2, MValueIncremented = 2, Drag = 2, LastPressed = 2
        }

        /// <summary>Third figure: how the Z of the vertex was set.</summary>
        public enum MValue3RdZMethod
        {
            /// <summary>Given by the user / kept.</summary>
            Return = 1, KeepOld = 1,
            /// <summary>Taken from the reference geometry.</summary>
            Reference = 2, CalcNew = 2,
            /// <summary>Interpolated between points.</summary>
            BothPoints = 3, ByWall = 3,
            /// <summary>Sampled or set automatically.</summary>
            mv3Sampled = 4, ZMAuto = 4, DefalutAndNaN = 4
        }

        /// <summary>The M value of the three figures (e.g. 2, 1, 1 gives 112).</summary>
        public static double MakeMvalue(MValue1StCreate create, MValue2NdMove move, MValue3RdZMethod zMethod) =>
            (int)zMethod * 100 + (int)move * 10 + (int)create;

        /// <summary>Gives every vertex of the shape the M value of the figures; with onlyMissing a vertex keeping a valid M value keeps it.</summary>
        public static void ApplyMValues(this IShape shape, MValue1StCreate create, MValue2NdMove move, MValue3RdZMethod zMethod, bool onlyMissing = false)
        {
            var m = MakeMvalue(create, move, zMethod);
            for (int i = 0; i < shape.NumPoints; i++)
            {
                var point = shape.get_Point(i);
                if (!onlyMissing || !GeometryMValidator.IsValidMvalue(point.M, out _))
                    point.M = m;
            }
        }

        /// <summary>
        /// M values after an edit of the reference geometry: a vertex standing where a reference vertex
        /// stands (but the edited reference point) keeps that vertex's M; an inserted vertex takes the M
        /// it got when inserted; any other (moved) vertex gets the M value of the figures, unless
        /// onlyMissing and it keeps a valid M value.
        /// </summary>
        public static void ApplyMValues(this IShape shape, NtsGeometry referenceGeometry, NtsPoint referencePoint, List<NtsPoint> insertedPoints,
            MValue1StCreate create, MValue2NdMove move, MValue3RdZMethod zMethod, bool onlyMissing = false)
        {
            var m = MakeMvalue(create, move, zMethod);
            var reference = referenceGeometry?.Coordinates ?? Array.Empty<Coordinate>();
            for (int i = 0; i < shape.NumPoints; i++)
            {
                var point = shape.get_Point(i);
                bool edited = referencePoint != null && point.x == referencePoint.X && point.y == referencePoint.Y;
                var kept = edited ? null : reference.FirstOrDefault(c => c.X == point.x && c.Y == point.y);
                var inserted = insertedPoints?.FirstOrDefault(p => p.X == point.x && p.Y == point.y);
                if (kept != null && !double.IsNaN(kept.M))
                    point.M = kept.M;
                else if (inserted != null && !double.IsNaN(inserted.M))
                    point.M = inserted.M;
                else if (!onlyMissing || !GeometryMValidator.IsValidMvalue(point.M, out _))
                    point.M = m;
            }
        }

        /// <summary>Gives each vertex of the shape the Z of the point of points at the same X and Y.</summary>
        public static void ApplyZValues(this IShape shape, List<NtsPoint> points)
        {
            for (int i = 0; i < shape.NumPoints; i++)
            {
                var point = shape.get_Point(i);
                var match = points.FirstOrDefault(p => p.X == point.x && p.Y == point.y);
                if (match != null)
                    point.Z = match.Z;
            }
        }

        /// <summary>Gives each vertex of the geometry the Z of the point of points at the same X and Y.</summary>
        public static void ApplyZValues(this NtsGeometry geometry, List<NtsPoint> points) =>
            ApplyZValues(geometry, points.Select(p => p.Coordinate).ToList());

        /// <summary>Sets Z and M of the line's vertex at the point's X and Y (in place).</summary>
        public static void ModifyPolylineVertex(ref LineString lineString, NtsPoint point, double m) =>
            ModifyVertex(lineString, point, m);

        /// <summary>Sets Z and M of the polygon's vertices (shell and holes) at the point's X and Y (in place).</summary>
        public static void ModifyPolygonVertex(this Polygon polygon, NtsPoint point, double m)
        {
            ModifyVertex(polygon.Shell, point, m);
            foreach (var hole in polygon.Holes)
                ModifyVertex(hole, point, m);
            polygon.GeometryChanged();
        }

        private static void ModifyVertex(LineString line, NtsPoint point, double m)
        {
            if (line == null) return;
            var seq = line.CoordinateSequence;
            for (int i = 0; i < seq.Count; i++)
            {
                if (seq.GetX(i) != point.X || seq.GetY(i) != point.Y) continue;
                if (seq.HasZ) seq.SetZ(i, point.Z);
                if (seq.HasM) seq.SetM(i, m);
            }
            line.GeometryChanged();
        }

        /// <summary>
        /// Inserts a vertex on the geometry's line (or ring) closest to x, y, at the closest point of
        /// that segment, its Z interpolated; returns it. With tolerance > 0 nothing is inserted farther
        /// away (null). The geometry is replaced by the new one.
        /// </summary>
        public static NtsPoint InsertVertexOnLine(ref NtsGeometry geometry, double x, double y, double tolerance, bool includesM)
        {
            var target = new Coordinate(x, y);
            LineString best = null;
            int bestIndex = -1;
            double bestDistance = double.MaxValue;
            var lines = new List<LineString>();
            foreach (var part in Enumerable.Range(0, geometry.NumGeometries).Select(geometry.GetGeometryN))
            {
                if (part is Polygon polygon) { lines.Add(polygon.Shell); lines.AddRange(polygon.Holes); }
                else if (part is LineString line) lines.Add(line);
            }
            foreach (var line in lines)
            {
                for (int i = 0; i < line.NumPoints - 1; i++)
                {
                    var d = new LineSegment(line.GetCoordinateN(i), line.GetCoordinateN(i + 1)).Distance(target);
                    if (d < bestDistance) { bestDistance = d; best = line; bestIndex = i; }
                }
            }
            if (best == null || (tolerance > 0 && bestDistance > tolerance))
                return null;

            var from = best.GetCoordinateN(bestIndex);
            var to = best.GetCoordinateN(bestIndex + 1);
            var segment = new LineSegment(from, to);
            var closest = segment.ClosestPoint(target);
            double fraction = segment.Length > 0 ? segment.SegmentFraction(closest) : 0;
            var inserted = new CoordinateZM(closest.X, closest.Y, from.Z + (to.Z - from.Z) * fraction, includesM ? from.M : double.NaN);

            var coordinates = best.Coordinates.Select(c => (Coordinate)new CoordinateZM(c.X, c.Y, c.Z, c.M)).ToList();
            coordinates.Insert(bestIndex + 1, inserted);
            var factory = geometry.Factory;
            var newLine = best is LinearRing ? factory.CreateLinearRing(coordinates.ToArray()) : factory.CreateLineString(coordinates.ToArray());
            geometry = ReplaceLine(geometry, best, newLine);
            return factory.CreatePoint(inserted);
        }

        private static NtsGeometry ReplaceLine(NtsGeometry geometry, LineString oldLine, LineString newLine)
        {
            var factory = geometry.Factory;
            NtsGeometry Part(NtsGeometry part)
            {
                if (part == oldLine) return newLine;
                if (part is Polygon p && (p.Shell == oldLine || p.Holes.Contains(oldLine)))
                    return factory.CreatePolygon(p.Shell == oldLine ? (LinearRing)newLine : p.Shell,
                        p.Holes.Select(h => h == oldLine ? (LinearRing)newLine : h).ToArray());
                return part;
            }
            return geometry switch
            {
                MultiPolygon mp => factory.CreateMultiPolygon(mp.Geometries.Select(g => (Polygon)Part(g)).ToArray()),
                MultiLineString ml => factory.CreateMultiLineString(ml.Geometries.Select(g => (LineString)Part(g)).ToArray()),
                _ => Part(geometry)
            };
        }

        /// <summary>
        /// Deletes the shape's vertex closest to x, y (within tolerance when > 0); distance is its
        /// distance. A ring keeps at least 4 points (its closing point follows the first), a line 2.
        /// </summary>
        public static bool DeleteClosestVertex(IShape shape, double x, double y, double tolerance, out double distance)
        {
            distance = double.MaxValue;
            int index = -1;
            for (int i = 0; i < shape.NumPoints; i++)
            {
                var p = shape.get_Point(i);
                var d = Math.Sqrt((p.x - x) * (p.x - x) + (p.y - y) * (p.y - y));
                if (d < distance) { distance = d; index = i; }
            }
            if (index < 0 || (tolerance > 0 && distance > tolerance))
                return false;

            int part = 0;
            while (part + 1 < shape.NumParts && shape.get_Part(part + 1) <= index) part++;
            int first = shape.NumParts > 0 ? shape.get_Part(part) : 0;
            int last = shape.NumParts > 0 ? shape.get_EndOfPart(part) : shape.NumPoints - 1;
            bool ring = shape.ShapeType.ToOgcGeometryType() == OgcGeometryType.Polygon;
            if (last - first + 1 <= (ring ? 4 : 2))
                return false;
            if (ring && (index == first || index == last))
            {
                // The ring's first point goes; the closing point becomes the new first one.
                if (!shape.DeletePoint(last) || !shape.DeletePoint(first)) return false;
                var newFirst = shape.get_Point(first).Clone();
                int at = last - 1;
                return shape.InsertPoint(newFirst, ref at);
            }
            return shape.DeletePoint(index);
        }

        /// <summary>A square polygon of the side length centred on the point, its vertices at the point's Z (and M when includesM).</summary>
        public static Polygon ConstructSquareGeometry(NtsPoint center, double sideLength, bool includesM)
        {
            double h = sideLength / 2, z = center.Z, m = includesM ? center.M : double.NaN;
            var coordinates = new[] { (-h, -h), (-h, h), (h, h), (h, -h), (-h, -h) }
                .Select(d => (Coordinate)new CoordinateZM(center.X + d.Item1, center.Y + d.Item2, z, m)).ToArray();
            return GeometryFactory.Floating.CreatePolygon(coordinates);
        }

        /// <summary>A grid of squares of the size covering the envelope, from its lower left corner.</summary>
        public static NtsGeometry CreateGridAndSquare(double gridSize, Envelope envelope) =>
            GeometryFactory.Floating.CreateMultiPolygon(GridSquares(gridSize, envelope, double.NaN).ToArray());

        /// <summary>
        /// The squares of a grid of the size laid over the polygon turned by angle (degrees) around the
        /// centre of its envelope: the squares meeting the polygon (and the clip geometry when given),
        /// at Z z. Null when the grid size is not positive.
        /// </summary>
        public static List<Polygon> CreateGridAndSquare(ICallback callback, double? z, double gridSize, Polygon polygon, NtsGeometry clipGeometry, double angle)
        {
            if (gridSize <= 0 || polygon == null)
                return null;
            var center = polygon.Envelope.Centroid;
            var rotation = NetTopologySuite.Geometries.Utilities.AffineTransformation.RotationInstance(angle * Math.PI / 180, center.X, center.Y);
            var unrotated = rotation.GetInverse().Transform(polygon);
            var result = new List<Polygon>();
            foreach (var square in GridSquares(gridSize, unrotated.EnvelopeInternal, z ?? 0))
            {
                if (!square.Intersects(unrotated)) continue;
                var turned = (Polygon)rotation.Transform(square);
                if (clipGeometry != null && !turned.Intersects(clipGeometry)) continue;
                result.Add(turned);
            }
            return result;
        }

        private static IEnumerable<Polygon> GridSquares(double size, Envelope envelope, double z)
        {
            if (size <= 0) yield break;
            for (double y = envelope.MinY; y < envelope.MaxY; y += size)
                for (double x = envelope.MinX; x < envelope.MaxX; x += size)
                    yield return GeometryFactory.Floating.CreatePolygon(new[] { (0d, 0d), (0d, size), (size, size), (size, 0d), (0d, 0d) }
                        .Select(d => (Coordinate)new CoordinateZM(x + d.Item1, y + d.Item2, z, 0)).ToArray());
        }

        /// <summary>A polygon of the line closed on its first point; empty when the line has too few points.</summary>
        public static Polygon BuildPolygonWithSingleLine(LineString line)
        {
            var coordinates = line.Coordinates.ToList();
            if (coordinates.Count > 0 && !coordinates[0].Equals2D(coordinates[^1]))
                coordinates.Add(coordinates[0].Copy());
            return coordinates.Count < 4 ? GeometryFactory.Floating.CreatePolygon() : GeometryFactory.Floating.CreatePolygon(coordinates.ToArray());
        }

        /// <summary>
        /// Merges the lines of the features into polygons (lines meeting end to end joined, each closed):
        /// a Polygon, or a MultiPolygon when they form several. sourceFeature becomes the feature named
        /// first in selection ("index\t..."), else the first; it leaves othersFeatures.
        /// </summary>
        public static NtsGeometry BuildPolygonWithLines(IShapefile shapefile, ref IFeature sourceFeature, List<IFeature> features, List<IFeature> othersFeatures, IList<string> selection)
        {
            sourceFeature = FindFeature(features, selection?.FirstOrDefault()) ?? features.FirstOrDefault();
            othersFeatures.Remove(sourceFeature);
            var merger = new LineMerger();
            foreach (var feature in features)
                merger.Add(feature.Geometry);
            var polygons = merger.GetMergedLineStrings().OfType<LineString>().Select(BuildPolygonWithSingleLine).Where(p => !p.IsEmpty).ToArray();
            return polygons.Length == 1 ? polygons[0] : GeometryFactory.Floating.CreateMultiPolygon(polygons);
        }

        /// <summary>
        /// One polygon of the features' lines joined in the order of sortedItems ("index\t..."), each line
        /// turned so it starts at the end nearer to where the previous one ended (the first line turned
        /// to end nearer to the second); sourceFeature becomes
        /// the first of them and leaves othersFeatures.
        /// </summary>
        public static Polygon BuildPolygonWithSortedLines(IShapefile shapefile, ref IFeature sourceFeature, List<IFeature> features, List<IFeature> othersFeatures, IList<string> sortedItems)
        {
            var sorted = sortedItems.Select(s => FindFeature(features, s)).Where(f => f != null).ToList();
            sourceFeature = sorted.FirstOrDefault();
            othersFeatures.Remove(sourceFeature);
            var coordinates = new List<Coordinate>();
            int lines = 0;
            foreach (var feature in sorted)
            {
                foreach (var line in Enumerable.Range(0, feature.Geometry.NumGeometries).Select(feature.Geometry.GetGeometryN).OfType<LineString>())
                {
                    var points = line.Coordinates.ToList();
                    if (lines++ == 1 && coordinates.Count > 0 && Math.Min(coordinates[0].Distance(points[0]), coordinates[0].Distance(points[^1])) < Math.Min(coordinates[^1].Distance(points[0]), coordinates[^1].Distance(points[^1])))
                        coordinates.Reverse();
                    if (coordinates.Count > 0 && coordinates[^1].Distance(points[^1]) < coordinates[^1].Distance(points[0]))
                        points.Reverse();
                    if (coordinates.Count > 0 && coordinates[^1].Equals2D(points[0]))
                        points.RemoveAt(0);
                    coordinates.AddRange(points);
                }
            }
            return BuildPolygonWithSingleLine(GeometryFactory.Floating.CreateLineString(coordinates.ToArray()));
        }

        private static IFeature FindFeature(List<IFeature> features, string item)
        {
            if (item == null || !int.TryParse(item.Split('\t')[0].Trim(), out var index))
                return null;
            return features.FirstOrDefault(f => f.Index == index);
        }

        /// <summary>A layer whose features the edit view may change: a loaded shapefile layer, not a drawing layer nor a database layer.</summary>
        public static bool IsEditable(this IFeatureLayer layer) =>
            layer != null && !layer.IsDrawLayer && layer.Shapefile != null && layer.Shapefile.SourceType != tkShapefileSourceType.sstUninitialized && !layer.HavePostgresSQLSource();
    }
}
