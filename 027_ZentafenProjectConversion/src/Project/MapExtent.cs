/*
 * Holds a rectangular map extent as four doubles and converts it to and from text. ToString writes
 * the bounds with three decimals in invariant culture, and ToExtent reads that layout back,
 * returning null on a mismatch or a parse failure. ToSTGeometry builds an ST_GeomFromText SQL
 * expression for the rectangle as a closed polygon, adding an SRID argument when one is given.
 */
using System.Globalization;
using Zentafen.SystemUtils;

namespace Zentafen.ProjectConversion.Project;

[Serializable]
public class MapExtent
{
    /// <summary>
    /// Every conversion uses this format, so 1.23456 becomes 1.235 and digits past the third
    /// decimal are lost in a text round trip.
    /// </summary>
    private static string TO_STRING_CONVERT = "0.000";

    public double XMax { get; set; }

    public double XMin { get; set; }

    public double YMax { get; set; }

    public double YMin { get; set; }

    public MapExtent()
    {
    }

	/// <summary>
	/// The argument order is min X, min Y, max X, max Y, which differs from the XMin, XMax, YMin,
	/// YMax order that ToString writes.
	/// </summary>
	public MapExtent(double minX, double minY, double maxX, double maxY)
    {
        XMin = minX;
        YMin = minY;
        XMax = maxX;
        YMax = maxY;
    }

    static public MapExtent? ToExtent(string sExtent)
    {
        try
        {
            // The text must have exactly four comma-separated parts, each in label:value form,
            // as ToString writes them: "XMin: 1, XMax: 3, YMin: 2, YMax: 4". The labels are not
            // checked; the values are read by position.
            var splitS = sExtent.Split(',');
            if (splitS.Length == 4)
            {
                var minX = Convert.ToDouble(splitS[0].Split(':')[1], NumberFormatInfo.InvariantInfo);
                var maxX = Convert.ToDouble(splitS[1].Split(':')[1], NumberFormatInfo.InvariantInfo);
                var minY = Convert.ToDouble(splitS[2].Split(':')[1], NumberFormatInfo.InvariantInfo);
                var maxY = Convert.ToDouble(splitS[3].Split(':')[1], NumberFormatInfo.InvariantInfo);
                // The values are read as XMin, XMax, YMin, YMax, so "XMin: 1.000, XMax: 3.000,
                // YMin: 2.000, YMax: 4.000" becomes MapExtent(1, 2, 3, 4).
                return new MapExtent(minX, minY, maxX, maxY);
            }
            else
                return null;

        }
        catch(Exception ex)
        {
            // A null input also ends here, because Split throws on it, and the caller gets null.
            Kernel32.DebugLog(ex.ToString());
            return null;
        }
    }

    public string ToSTGeometry(int? srid)
    {
        if (srid == null)
        {
            // The corners go XMin YMin, XMin YMax, XMax YMax, XMax YMin and back to XMin YMin,
            // closing the ring as WKT requires. Bounds 1, 2, 3, 4 give POLYGON((1.000 2.000, 1.000
            // 4.000, 3.000 4.000, 3.000 2.000, 1.000 2.000)).
            return string.Format("ST_GeomFromText('POLYGON(({0} {1}, {2} {3}, {4} {5}, {6} {7}, {8} {9}))')",
                XMin.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo), YMin.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo),
                XMin.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo), YMax.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo),
                XMax.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo), YMax.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo),
                XMax.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo), YMin.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo),
                XMin.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo), YMin.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo)
                );
        }
        else
        {
            // This is the same ring with the SRID as the second ST_GeomFromText argument, so srid
            // 3006 ends the expression with ', 3006)'.
            return string.Format("ST_GeomFromText('POLYGON(({0} {1}, {2} {3}, {4} {5}, {6} {7}, {8} {9}))', {10})",
                            XMin.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo), YMin.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo),
                            XMin.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo), YMax.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo),
                            XMax.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo), YMax.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo),
                            XMax.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo), YMin.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo),
                            XMin.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo), YMin.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo),
                            srid.Value
                            );
        }
    }

    /// <summary>
    /// ToExtent reads these four values by position, so changing their order changes what it
    /// returns.
    /// </summary>
    public override string ToString()
    {
        return string.Format("XMin: {0}, XMax: {1}, YMin: {2}, YMax: {3}", XMin.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo), XMax.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo),
         YMin.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo), YMax.ToString(TO_STRING_CONVERT, NumberFormatInfo.InvariantInfo));
    }
}
