/*
 * Holds an axis-aligned bounding box and converts it to and from NetTopologySuite Envelopes and to
 * PostGIS SQL text. ToSTGeometry wraps a closed five-point rectangle WKT in ST_GeomFromText, with
 * an optional SRID argument. ToString gives a readable form, and all text output prints
 * coordinates in invariant culture with three decimals.
 */
using System.Globalization;
using NetTopologySuite.Geometries;

namespace Zentafen.Map.PgGis.Lib
{
    public class Extent
    {
        /// <summary>
        /// Every coordinate in the generated text uses three fixed decimals, so 12.34567 prints as
        /// 12.346 and finer precision is dropped from the SQL.
        /// </summary>
        private static string TO_STRING_CONVERT = "0.000";

        public Extent()
        {
        }

        public Extent(double minX, double minY, double maxX, double maxY)
        {
            XMin = minX;
            YMin = minY;
            XMax = maxX;
            YMax = maxY;
        }

        /// <summary>
        /// The envelope must not be null; ToExtent is the null-tolerant route.
        /// </summary>
        public Extent(Envelope env)
        {
            XMin = env.MinX;
            XMax = env.MaxX;
            YMin = env.MinY;
            YMax = env.MaxY;
        }

        public double XMax { get; set; }
        public double XMin { get; set; }
        public double YMax { get; set; }
        public double YMin { get; set; }

        /// <summary>
        /// A null envelope gives a null extent, which DbLayerReader.CreateSql treats as no spatial
        /// filter.
        /// </summary>
        public static Extent ToExtent(Envelope env)
        {
            if (env == null)
                return null;

            return new Extent(env);
        }

        /// <summary>
        /// NetTopologySuite sorts the two corners itself, so swapped minimum and maximum values
        /// still give a valid envelope.
        /// </summary>
        public Envelope ToEnvelope()
        {
            return new Envelope(new Coordinate(XMin, YMin), new Coordinate(XMax, YMax));
        }

        /// <summary>
        /// The ring runs (XMin,YMin), (XMin,YMax), (XMax,YMax), (XMax,YMin) and back to the start,
        /// closing it as WKT requires. For example, 0,0 to 10,5 with srid 4326 gives
        /// ST_GeomFromText('POLYGON((0.000 0.000, 0.000 5.000, 10.000 5.000, 10.000 0.000, 0.000
        /// 0.000))', 4326). A null srid leaves out the second argument.
        /// </summary>
        public string ToSTGeometry(int? srid)
        {
            if (srid != null)
            {
                string format = "ST_GeomFromText('POLYGON(({0} {1}, {2} {3}, {4} {5}, {6} {7}, {8} {9}))', {10})";
                return string.Format(format,
                    XMin.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                    YMin.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                    XMin.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                    YMax.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                    XMax.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                    YMax.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                    XMax.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                    YMin.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                    XMin.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                    YMin.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                    srid.Value
                );
            }
            else
            {
                string format = "ST_GeomFromText('POLYGON(({0} {1}, {2} {3}, {4} {5}, {6} {7}, {8} {9}))')";
                return string.Format(format,
                    XMin.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                    YMin.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                    XMin.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                    YMax.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                    XMax.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                    YMax.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                    XMax.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                    YMin.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                    XMin.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                    YMin.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture)
                );
            }
        }

        public override string ToString()
        {
            string format = "XMin: {0}, XMax: {1}, YMin: {2}, YMax: {3}";
            return string.Format(format,
                XMin.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                XMax.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                YMin.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture),
                YMax.ToString(TO_STRING_CONVERT, CultureInfo.InvariantCulture)
            );
        }

    }
}
