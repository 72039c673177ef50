/*
 * Holds a 2D bounding box as four doubles and converts it to and from the map library's Extents,
 * NetTopologySuite envelopes, the project's Envelope3D, a labelled text form and SQL text built
 * around ST_GeomFromText. Each conversion reads or writes the four bounds directly, and nothing
 * enforces XMin <= XMax or YMin <= YMax. ToString and ToExtent(string) form a text round trip that
 * keeps only three decimals, because both go through the shared number format. The four bounds are
 * the data-contract members, and Width and Height are recomputed on every read.
 */
using MapWinGIS;
using NetTopologySuite.Geometries;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Zentafen.Project
{
    [DataContract(Name = "MapExtent", Namespace = "http://www.heritage.example/Intrasis")]
    [Serializable]
    public class MapExtent
    {
        /// <summary>
        /// Fixed three-decimal format used for all text output, so 1.23456 is written as 1.235 and
        /// finer detail is lost on a text round trip.
        /// </summary>
        private static string TO_STRING_CONVERT = "0.000";

        public MapExtent()
        {
        }

        /// <summary>
        /// Arguments come in min-corner then max-corner order (X, Y, X, Y), which differs from the
        /// X-pair then Y-pair order that ToEnvelope passes to Envelope3D.
        /// </summary>
        public MapExtent(double minX, double minY, double maxX, double maxY)
        {
            XMin = minX;
            YMin = minY;
            XMax = maxX;
            YMax = maxY;
        }

        /// <summary>
        /// Reads the envelope without a null check; ToExtent(Envelope) is the variant that turns
        /// null into null.
        /// </summary>
        public MapExtent(NetTopologySuite.Geometries.Envelope env)
        {
            XMin = env.MinX;
            XMax = env.MaxX;
            YMin = env.MinY;
            YMax = env.MaxY;
        }

        public MapExtent(Extents extents)
        {
            XMin = extents.xMin;
            XMax = extents.xMax;
            YMin = extents.yMin;
            YMax = extents.yMax;
        }

        [DataMember(Name = "XMax")]
        public double XMax { get; set; }

        [DataMember(Name = "XMin")]
        public double XMin { get; set; }

        [DataMember(Name = "YMax")]
        public double YMax { get; set; }

        [DataMember(Name = "YMin")]
        public double YMin { get; set; }

        /// <summary>
        /// A reversed extent (XMin greater than XMax) gives a negative width rather than an error.
        /// </summary>
        [XmlIgnore]
        public double Width => XMax - XMin;

        [XmlIgnore]
        public double Height => YMax - YMin;

        public static MapExtent ToExtent(NetTopologySuite.Geometries.Envelope env)
        {
            // Null input gives a null extent instead of the exception the constructor would throw.
            if (env == null) return null;

            return new MapExtent(env);
        }

        /// <summary>
        /// Reads text shaped like ToString output, taking the part after ':' in each of four
        /// comma-separated fields in the order XMin, XMax, YMin, YMax and assigning each to the
        /// matching bound. Any other number of fields or an unparsable value gives null, with the
        /// parse failure logged.
        /// </summary>
        public static MapExtent ToExtent(string sExtent)
        {
            try
            {
                var arr = sExtent.Split(',');
                // Input that is null or empty also ends here or in the catch: null throws and is
                // logged, and an empty string splits into one field.
                if (arr.Length != 4) return null;

                double xmin = Convert.ToDouble(arr[0].Split(':')[1], System.Globalization.CultureInfo.InvariantCulture);
                double xmax = Convert.ToDouble(arr[1].Split(':')[1], System.Globalization.CultureInfo.InvariantCulture);
                double ymin = Convert.ToDouble(arr[2].Split(':')[1], System.Globalization.CultureInfo.InvariantCulture);
                double ymax = Convert.ToDouble(arr[3].Split(':')[1], System.Globalization.CultureInfo.InvariantCulture);
                // The parsed values are reordered here to fit the constructor's XMin, YMin, XMax,
                // YMax order.
                return new MapExtent(xmin, ymin, xmax, ymax);
            }
            catch (Exception ex)
            {
                Zentafen.SystemUtils.Kernel32.DebugLog(ex.ToString());
                return null;
            }
        }

        public NetTopologySuite.Geometries.Envelope ToNetEnvelope()
        {
            return new NetTopologySuite.Geometries.Envelope(new Coordinate(XMin, YMin), new Coordinate(XMax, YMax));
        }

        public Zentafen.Map.Interfaces.IEnvelope ToEnvelope(bool expandWithBuffer = false)
        {
            // Envelope3D takes the X pair first and then the Y pair.
            var env = new Zentafen.Map.Entities.Envelope3D(XMin, XMax, YMin, YMax);
            // With the flag set, the result is Envelope3D.Expand called with 1.05 on both axes and
            // true, so it is whatever that method returns.
            if (expandWithBuffer) return env.Expand(1.05, 1.05, true);
            return env;
        }

        public Extents ToExtents()
        {
            Extents ext = new Extents();
            // Both Z bounds are set to 0, because this type carries no height.
            ext.SetBounds(XMin, YMin, 0, XMax, YMax, 0);
            return ext;
        }

        public bool IsEmpty()
        {
            // Only an infinite bound counts as empty. A zero-size or NaN extent returns false.
            return double.IsInfinity(XMin) || double.IsInfinity(XMax) || double.IsInfinity(YMin) || double.IsInfinity(YMax);
        }

        public string ToSTGeometry(int? srid)
        {
            // Builds a closed five-point ring (XMin YMin, XMin YMax, XMax YMax, XMax YMin, back to
            // XMin YMin) with invariant-culture three-decimal numbers. For 0,0 to 10,5 with srid
            // 4326 this gives ST_GeomFromText('POLYGON((0.000 0.000, 0.000 5.000, 10.000 5.000,
            // 10.000 0.000, 0.000 0.000))', 4326). Without an srid, the second argument is left
            // out.
            if (srid != null) return string.Format("ST_GeomFromText('POLYGON(({0} {1}, {2} {3}, {4} {5}, {6} {7}, {8} {9}))', {10})",
                            XMin.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture), YMin.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture),
                            XMin.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture), YMax.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture),
                            XMax.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture), YMax.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture),
                            XMax.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture), YMin.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture),
                            XMin.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture), YMin.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture),
                            srid.Value);
            else return string.Format("ST_GeomFromText('POLYGON(({0} {1}, {2} {3}, {4} {5}, {6} {7}, {8} {9}))')",
                             XMin.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture), YMin.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture),
                             XMin.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture), YMax.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture),
                             XMax.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture), YMax.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture),
                             XMax.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture), YMin.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture),
                             XMin.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture), YMin.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture));
        }


        public override string ToString()
        {
            // Writes the exact "Label: value" layout that ToExtent(string) parses, in the order
            // XMin, XMax, YMin, YMax. Changing labels, separators or order here breaks that
            // parser.
            return string.Format("XMin: {0}, XMax: {1}, YMin: {2}, YMax: {3}", XMin.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture),
                XMax.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture), YMin.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture),
                YMax.ToString(TO_STRING_CONVERT, System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
