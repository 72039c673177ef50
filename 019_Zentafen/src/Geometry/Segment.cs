/*
 * Holds one straight segment between two coordinates and measures a point against it by turning
 * the segment into an NTS LineString and applying NTS distance and linear-referencing operations.
 */
using NetTopologySuite.Geometries;
using NetTopologySuite.LinearReferencing;
using NetTopologySuite.Operation.Distance;

namespace Zentafen.Geometry
{
    public class Segment
    {
        public Segment(Coordinate fromPoint, Coordinate toPoint)
        {
            FromPoint = fromPoint;
            ToPoint = toPoint;
        }

        public Coordinate FromPoint { get; }
        public Coordinate ToPoint { get; }

        public string ToText()
        {
            return $"{FromPoint} - {ToPoint}";
        }

        public LineString ToLineString()
        {
            return new LineString(new[] { FromPoint.CoordinateValue, ToPoint.CoordinateValue });
        }

        // https://stackoverflow.com/questions/53275400/how-to-find-the-closest-point-on-a-lineal-and-the-distance-and-length-along-the
        public Point QueryPointAndDistance(Point inPoint, bool asRatio, out double distanceAlongCurve, out double distanceFromCurve)
        {
            // Returns the nearest point on the segment. distanceAlongCurve is measured from
            // FromPoint, or is given as a fraction of the segment length when asRatio is set.
            // Example: for (0,0)-(10,0) and the point (4,3), the nearest point is (4,0), the
            // distance along is 4 (0.4 as a ratio) and distanceFromCurve is 3.
            var lineString = ToLineString();
            // points[0] lies on the line and points[1] on inPoint, following the order of the
            // arguments.
            var points = DistanceOp.NearestPoints(lineString, inPoint);
            var ll = LocationIndexOfPoint.IndexOf(lineString, points[0]);
            distanceAlongCurve = LengthLocationMap.GetLength(lineString, ll);
            var result = points[0].ToPointZM();
            distanceFromCurve = lineString.Distance(inPoint);
            if (asRatio)
            {
                distanceAlongCurve = distanceAlongCurve / lineString.Length;
            }
            return result;
        }
    }
}
