/*
 * Presents a linear or polygonal geometry, or an explicitly built list, as a sequence of two-point
 * segments. A collection made from a geometry enumerates lazily and yields a new Segment between
 * each pair of consecutive coordinates of every line or ring. The first call to SegmentCount,
 * AddSegment, AddSegmentCollection, GetSegment, ToMultiLineString or Dump copies that sequence
 * into _segments. From then on, enumeration reads only that list and no longer consults the source
 * geometry. ToMultiLineString joins consecutive touching segments back into line strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zentafen.SystemUtils;
using NetTopologySuite.Geometries;

namespace Zentafen.Geometry
{
    using Geometry = NetTopologySuite.Geometries.Geometry;

    public class SegmentCollection : IEnumerable<Segment>
    {
        /// <summary>
        /// Null until it is filled, except after the parameterless constructor; once it is set,
        /// GetEnumerator uses it ahead of any source geometry.
        /// </summary>
        private List<Segment> _segments;
        /// <summary>
        /// At most one of these is set, by whichever constructor was used; all of them stay null
        /// after the parameterless constructor.
        /// </summary>
        private readonly LineString _lineString;
        private readonly MultiLineString _multiLineString;
        private readonly Polygon _polygon;
        private readonly MultiPolygon _multiPolygon;

        public SegmentCollection()
        {
            _segments = new List<Segment>();
        }

        public SegmentCollection(LineString lineString)
        {
            _lineString = lineString;
        }

        public SegmentCollection(MultiLineString multiLineString)
        {
            _multiLineString = multiLineString;
        }

        public SegmentCollection(Polygon polygon)
        {
            _polygon = polygon;
        }

        public SegmentCollection(MultiPolygon multiPolygon)
        {
            _multiPolygon = multiPolygon;
        }

        /// <summary>
        /// LineString is tested first, so a LinearRing, which NTS derives from LineString, is
        /// treated as a line. Any other type, such as Point or GeometryCollection, throws
        /// ApplicationException, and a null geometry throws NullReferenceException while the
        /// message is built.
        /// </summary>
        public SegmentCollection(Geometry geometry)
        {
            if (geometry is LineString lineString)
            {
                _lineString = lineString;
                return;
            }
            if (geometry is MultiLineString multiLineString)
            {
                _multiLineString = multiLineString;
                return;
            }
            if (geometry is Polygon polygon)
            {
                _polygon = polygon;
                return;
            }
            if (geometry is MultiPolygon multiPolygon)
            {
                _multiPolygon = multiPolygon;
                return;
            }
            throw new ApplicationException($"Unsupported geometry typ {geometry.OgcGeometryType}");
        }

        /// <summary>
        /// Segments are created anew on each pass over a geometry-backed collection, so two passes
        /// yield different Segment instances with equal coordinates.
        /// </summary>
        public IEnumerator<Segment> GetEnumerator()
        {
            if (_segments != null)
            {
                foreach (var segment in _segments)
                {
                    yield return segment;
                }
            }
            else if (_lineString != null)
            {
                // A line of n coordinates gives n-1 segments, and an empty or one-point line gives
                // none. Example: (0,0),(1,0),(1,1) yields (0,0)-(1,0) and then (1,0)-(1,1).
                for (int i = 0; i < _lineString.Coordinates.Length - 1; i++)
                {
                    yield return new Segment(_lineString.Coordinates[i], _lineString.Coordinates[i + 1]);
                }
            }
            else if (_multiLineString != null)
            {
                // Only LineString members are taken, and each part contributes only its own
                // segments; no segment joins the end of one part to the start of the next.
                foreach (var lineString in _multiLineString.Geometries.OfType<LineString>())
                {
                    for (int i = 0; i < lineString.Coordinates.Length - 1; i++)
                    {
                        yield return new Segment(lineString.Coordinates[i], lineString.Coordinates[i + 1]);
                    }
                }
            }
            else if (_polygon != null)
            {
                // The shell and each hole are listed as separate rings.
                foreach (var ring in new[] { _polygon.Shell }.Concat(_polygon.Holes))
                {
                    // Rings are closed, so a square ring of five coordinates, the first repeated
                    // as the last, gives four segments, the last of which returns to the start.
                    for (int i = 0; i < ring.Coordinates.Length - 1; i++)
                    {
                        yield return new Segment(ring.Coordinates[i], ring.Coordinates[i + 1]);
                    }
                }
            }
            else if (_multiPolygon != null)
            {
                // Polygons are visited in order, each contributing its shell and then its holes.
                foreach (var polygon in _multiPolygon.Geometries.OfType<Polygon>())
                {
                    foreach (var ring in new[] { polygon.Shell }.Concat(polygon.Holes))
                    {
                        for (int i = 0; i < ring.Coordinates.Length - 1; i++)
                        {
                            yield return new Segment(ring.Coordinates[i], ring.Coordinates[i + 1]);
                        }
                    }
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int SegmentCount
        {
            get
            {
                // GetList enumerates this collection while _segments is still null, so it walks
                // the source geometry; the assignment has to happen only after GetList returns.
                if (_segments == null) _segments = GetList();
                return _segments.Count;
            }
        }

        public void AddSegment(Segment segment)
        {
            if (_segments == null) _segments = GetList();
            _segments.Add(segment);
        }

        public void AddSegmentCollection(SegmentCollection segments)
        {
            if (_segments == null) _segments = GetList();
            foreach (var segment in segments)
            {
                _segments.Add(segment);
            }
        }

        public Segment GetSegment(int index)
        {
            if (_segments == null) _segments = GetList();
            // Any index at or past Count returns null, while a negative index reaches the list
            // indexer and throws ArgumentOutOfRangeException.
            if (_segments.Count <= index) return null;
            return _segments[index];
        }

        /// <summary>
        /// Chains segments in list order. A segment continues the current chain when its FromPoint
        /// is within 0.001 of the chain's last coordinate; otherwise that chain is closed and a new
        /// one starts. On a join both endpoints are appended, so the shared vertex appears twice.
        /// Example: (0,0)-(1,0), (1,0)-(2,0) and (5,5)-(6,5) give [(0,0),(1,0),(1,0),(2,0)] and
        /// [(5,5),(6,5)]. An empty collection yields an empty MultiLineString.
        /// </summary>
        public MultiLineString ToMultiLineString()
        {
            if (_segments == null) _segments = GetList();
            var lineStrings = new List<LineString>();
            List<Coordinate> subCoordinates = null;
            foreach (var segment in _segments)
            {
                if (subCoordinates == null)
                {
                    subCoordinates = new List<Coordinate> { segment.FromPoint, segment.ToPoint };
                    continue;
                }
                if (subCoordinates.Last().Distance(segment.FromPoint) < 0.001)
                {
                    subCoordinates.Add(segment.FromPoint);
                    subCoordinates.Add(segment.ToPoint);
                    continue;
                }
                var lineString = GeometryFactory.Floating.CreateLineString(subCoordinates.ToArray());
                lineStrings.Add(lineString);
                subCoordinates = new List<Coordinate> { segment.FromPoint, segment.ToPoint };
            }
            // Emits the last chain, because the loop closes a chain only when a later segment that
            // does not touch it arrives.
            if (subCoordinates != null)
            {
                var lineString = GeometryFactory.Floating.CreateLineString(subCoordinates.ToArray());
                lineStrings.Add(lineString);
            }
            return GeometryFactory.Floating.CreateMultiLineString(lineStrings.ToArray());
        }

        /// <summary>
        /// Copies the current enumeration into a new list. Callers store the result in _segments
        /// only while that field is null, so this always walks the source geometry.
        /// </summary>
        private List<Segment> GetList()
        {
            var result = new List<Segment>();
            foreach (var segment in this)
            {
                result.Add(segment);
            }
            return result;
        }

        /// <summary>
        /// Fills the list if needed, then writes the count and one line per segment in ToText form
        /// through Kernel32.DebugLog.
        /// </summary>
        public void Dump(string name)
        {
            if (_segments == null) _segments = GetList();
            Kernel32.DebugLog($"{name} Count: {_segments.Count}");
            foreach (var segment in _segments)
            {
                Kernel32.DebugLog($"Segment: {segment.ToText()}");
            }
        }
    }
}
