using Zentafen.Translations;
using NetTopologySuite.Geometries;
using System;
namespace Zentafen.Db.Common;

/// <summary>
/// GeoObject types
/// </summary>
public static class GeoObjectTypeExtensions
{
    /// <summary>
    /// GeoObject.Type to string
    /// </summary>
    /// <param name="geoObjectType"></param>
    /// <returns></returns>
    public static string ToName(this GeoObjectType geoObjectType)
    {
        // These are stable storage names, not translations; Polyline is written as "Line" and
        // Polygon as "Boundary", matching the names NameToGeoObjectType reads back.
        return geoObjectType switch
        {
            GeoObjectType.NotSet => string.Empty,
            GeoObjectType.Point => "Point",
            GeoObjectType.Multipoint => "Multipoint",
            GeoObjectType.Polyline => "Line",
            GeoObjectType.Polygon => "Boundary",
            GeoObjectType.Square => "Square",
            GeoObjectType.Raster => "Raster",
            _ => string.Empty
        };
    }

    /// <summary>
    /// GeoObject.Type to string
    /// </summary>
    /// <param name="geoObjectType"></param>
    /// <returns></returns>
    public static string ToTranslatedName(this GeoObjectType geoObjectType)
    {
        // Unlike ToName, unknown values throw here instead of returning an empty string.
        return geoObjectType switch
        {
            GeoObjectType.NotSet => Strings.NotSet,
            GeoObjectType.Point => Strings.Point,
            GeoObjectType.Multipoint => Strings.Multipoint,
            GeoObjectType.Polyline => Strings.Polyline,
            GeoObjectType.Polygon => Strings.Polygon,
            GeoObjectType.Square => Strings.Square,
            GeoObjectType.Raster => Strings.Raster,
            _ => throw new ApplicationException("Unknown GeoObjectType: " + geoObjectType.ToString()),
        };
    }


    /// <summary>
    /// OgcGeometryType to GeoObjectType
    /// </summary>
    /// <param name="ogcGeometryType"></param>
    /// <returns></returns>
    public static GeoObjectType ToGeoObjectType(this OgcGeometryType ogcGeometryType)
    {
        // Multi-part lines and polygons collapse to the single-part kinds, so converting back with
        // ToOgcGeometryType yields the Multi variants and never the original LineString or
        // Polygon.
        return ogcGeometryType switch
        {
            OgcGeometryType.Point => GeoObjectType.Point,

            OgcGeometryType.MultiPoint => GeoObjectType.Multipoint,

            OgcGeometryType.LineString or
            OgcGeometryType.MultiLineString => GeoObjectType.Polyline,

            OgcGeometryType.Polygon or
            OgcGeometryType.MultiPolygon => GeoObjectType.Polygon,

            _ => throw new ApplicationException("Unsupported OgcGeometryType: " + ogcGeometryType.ToString()),
        };
    }
    /// <summary>
    /// GeoObjectType to OgcGeometryType
    /// </summary>
    /// <param name="geoObjectType"></param>
    /// <returns></returns>
    /// <exception cref="ApplicationException">OgcGeometryType does not support rasters.</exception>
    public static OgcGeometryType ToOgcGeometryType(this GeoObjectType geoObjectType)
    {
        // NotSet and unknown values map to GeometryCollection as a catch-all; only Raster throws.
        // Square maps to a plain Polygon while Polygon maps to MultiPolygon.
        return geoObjectType switch
        {
            GeoObjectType.NotSet => OgcGeometryType.GeometryCollection,
            GeoObjectType.Point => OgcGeometryType.Point,
            GeoObjectType.Multipoint => OgcGeometryType.MultiPoint,
            GeoObjectType.Polyline => OgcGeometryType.MultiLineString,
            GeoObjectType.Polygon => OgcGeometryType.MultiPolygon,
            GeoObjectType.Square => OgcGeometryType.Polygon,
            GeoObjectType.Raster => throw new ApplicationException("GeoObjectType.Raster not supported as OgcGeometryType."),
            _ => OgcGeometryType.GeometryCollection,
        };
    }


    /// <summary>
    /// Translates a GeoObject type name to the GeoObjectType enum
    /// </summary>
    /// <param name="geoType"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static GeoObjectType NameToGeoObjectType(this string geoType, GeoObjectType defaultValue)
    {
        // A null name throws here. Only trailing whitespace is trimmed, and ToLower uses the
        // current culture.
        geoType = geoType.TrimEnd().ToLower();

        if (geoType == "point")
            return GeoObjectType.Point;

        if (geoType == "line")
            return GeoObjectType.Polyline;

        if (geoType == "boundary")
            return GeoObjectType.Polygon;

        // "surface" is the only new case on this line; "boundary" has already returned above.
        if (geoType == "boundary" || geoType == "surface")
            return GeoObjectType.Polygon;

        // Names such as "multipoint", "square" or "raster" are not recognised and fall back to
        // defaultValue.
        return defaultValue;
    }


    /// <summary>
    /// Compares the GeoObjectType type order ([1] Point, [2] NotSet, [3] Line, [4] Polygon, [5] Square, [6] Raster, [7] other).
    /// </summary>
    /// <returns>[-1] thisGeoObjectType is of lower order than the geoObjectType, [0] both are of the same order, [1] this geoObjectType is of higher order than the geoObjectType.</returns>
    public static int Compare(this GeoObjectType thisGeoObjectType, GeoObjectType geoObjectType)
    {
        //Point=1 > NotSet=2 > Polyline=3 > Polygon=4 > Square=5 > Raster=6
        var thisOrderNo = GeoObjectTypeToOrderNo(thisGeoObjectType);
        // A lower order number ranks higher: Point (1) against Polygon (4) returns 1, and Polygon
        // against Point returns -1.
        var orderNo = GeoObjectTypeToOrderNo(geoObjectType);

        if (thisOrderNo == orderNo)
            return 0;

        return thisOrderNo < orderNo ? 1 : -1;
    }

    /// <summary>
    /// Compares the GeoObjectType type order in reverse.
    /// </summary>
    /// <returns>[1] thisGeoObjectType is of lower order than the geoObjectType, [0] both are of the same order, [-1] this geoObjectType is of higher order than the geoObjectType.</returns>
    public static int CompareReverse(this GeoObjectType thisGeoObjectType, GeoObjectType geoObjectType)
    {
        // Swapping the arguments reverses the sign, so this works as the descending form of
        // Compare for sorting.
        return Compare(geoObjectType, thisGeoObjectType);
    }

    /// <returns>[1] Point > [2] NotSet > [3] Polyline > [4] Polygon > [5] Square > [6] Raster > [7] other.</returns>
    /// <param name="geoObjectType">Geo object type as number</param>
    private static int GeoObjectTypeToOrderNo(GeoObjectType geoObjectType)
    {
        // Multipoint has no entry here, so it falls to 7 together with unknown values and ranks
        // below Raster.
        if (geoObjectType == GeoObjectType.Point) return 1;
        if (geoObjectType == GeoObjectType.NotSet) return 2;

        if (geoObjectType == GeoObjectType.Polyline) return 3;
        if (geoObjectType == GeoObjectType.Polygon) return 4;
        if (geoObjectType == GeoObjectType.Square) return 5;
        if (geoObjectType == GeoObjectType.Raster) return 6;

        return 7;
    }

    /// <summary>
    /// Returns the geometryTypeInt matching GeoObject.Type
    /// </summary>
    /// <param name="geoObjectType"></param>
    /// <returns></returns>
    /// <remarks>Raster throws</remarks>
    /// <exception cref="ApplicationException">GeoObject.Raster does not have a GeometryType</exception>
    public static int ToGeometryTypeInt(this GeoObjectType geoObjectType)
    {

        // Polygon and Square share code 3, so the conversion cannot be reversed for those two.
        // NotSet and unknown values give 0.
        return geoObjectType switch
        {
            GeoObjectType.Point => 1,
            GeoObjectType.Multipoint => 4,
            GeoObjectType.Polyline => 2,
            GeoObjectType.Polygon => 3,
            GeoObjectType.Square => 3,

            //Redefinition of, incoming GeoObject has no solid type
            GeoObjectType.NotSet => 0,

            GeoObjectType.Raster => throw new ApplicationException("GeoObjectType Raster does not have a GeometryType!"),
            _ => 0,
        };
    }


    /// <summary>
    /// Matches GeoObject.Type to NetTopologySuite.GeometryType
    /// </summary>
    /// <param name="geoObjectType"></param>
    /// <param name="geometryType"></param>
    /// <returns></returns>
    public static bool MatchGeoObjectType(this GeoObjectType geoObjectType, OgcGeometryType geometryType)
    {
        // Polyline and Polygon both accept the single and multi forms, as ToGeoObjectType does.
        switch (geoObjectType)
        {
            case GeoObjectType.Point:
                return geometryType == OgcGeometryType.Point;
            case GeoObjectType.Multipoint:
                return geometryType == OgcGeometryType.MultiPoint;
            case GeoObjectType.Polyline:
                return geometryType == OgcGeometryType.LineString || geometryType == OgcGeometryType.MultiLineString;
            case GeoObjectType.Polygon:
                return geometryType == OgcGeometryType.Polygon || geometryType == OgcGeometryType.MultiPolygon;
            case GeoObjectType.Square:
                return geometryType == OgcGeometryType.Polygon;
            case GeoObjectType.NotSet:
            case GeoObjectType.Raster:
            default:
                return false;
        }
    }


    /// <summary>
    /// Match between GeoObject and another geoObjectType
    /// </summary>
    /// <param name="geoObjectType"></param>
    /// <param name="otherGeoObjectType"></param>
    /// <returns>True if GeoObject.Type matches.</returns>
    /// <remarks>NotSet points are considered equal to a Point type.</remarks>
    public static bool SoftCompare(this GeoObjectType geoObjectType,
        GeoObjectType otherGeoObjectType)
    {
        // This accepts only the Point/NotSet pairing in either order; all other distinct types
        // compare unequal.
        if (geoObjectType == otherGeoObjectType)
            return true;

        if (geoObjectType == GeoObjectType.Point && otherGeoObjectType == GeoObjectType.NotSet)
            return true;

        if (geoObjectType == GeoObjectType.NotSet && otherGeoObjectType == GeoObjectType.Point)
            return true;

        return false;
    }


    /// <summary>
    /// Select the order in which GeoObjects are drawn based on types (NotSet == GeoObject FeatureTypeId and defined by application).
    /// </summary>
    /// <returns>GeoObject</returns>
    /// <remarks>NotSet == GeoObject FeatureTypeId (no visualization).</remarks>
    public static int ToDrawOrder(this GeoObjectType geoObjectType)
    {
        // Lower values are drawn first, so rasters sit at the bottom and points on top. NotSet and
        // unknown types get 10 and are drawn last.
        return geoObjectType switch
        {
            GeoObjectType.Raster => 0,
            GeoObjectType.Polygon => 1,
            GeoObjectType.Square => 2,
            GeoObjectType.Polyline => 3,
            GeoObjectType.Multipoint => 4,
            GeoObjectType.Point => 5,
            _ => 10,
        };
    }





}
