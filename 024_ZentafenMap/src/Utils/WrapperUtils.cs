/*
 * Extension methods that unwrap the wrapper types' InternalObject into the underlying MapWinGIS
 * objects. Each one uses an "as" cast, so a wrong or absent inner object gives null instead of
 * throwing.
 */
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using MapWinGIS;

namespace Zentafen.Map.Utils;

public static class WrapperUtils
{
    /// <summary>
    /// Declared internal, unlike the others, so only this assembly can reach the raw
    /// ShapefileCategory.
    /// </summary>
    internal static ShapefileCategory? GetInternal(this IFeatureCategory category) => category.InternalObject as ShapefileCategory;
    public static MapWinGIS.ColorScheme? GetInternal(this ColorRamp ramp) => ramp.InternalObject as MapWinGIS.ColorScheme;
    public static Shape? GetInternal(this IGeometry geometry) => geometry.InternalObject as Shape;
    public static Point? GetInternal(this ICoordinate point) => point.InternalObject as Point;
    /// <summary>
    /// The null-conditional access gives a null projection when the reference itself is null.
    /// CorrectAxisOrder is called on the projection before it is returned.
    /// </summary>
    public static GeoProjection? GetInternal(this ISpatialReference spatialReference)
    {
        GeoProjection? gp = spatialReference?.InternalObject as GeoProjection;
        gp.CorrectAxisOrder();
        return gp;
    }
    public static Extents? GetInternal(this IEnvelope envelope) => envelope.InternalObject as Extents;
    public static MapWinGIS.Image? GetInternal(this IImageSource image) => image.InternalObject as MapWinGIS.Image;
    public static Field? GetInternal(this IAttributeField field) => field.InternalObject as Field;
    public static LabelCategory? GetInternal(this ILabelStyle style) => style.InternalObject as LabelCategory;
    public static ShapeDrawingOptions? GetInternal(this IGeometryStyle style) => style.InternalObject as ShapeDrawingOptions;
    public static Shapefile? GetInternal(this IFeatureSet featureSet) => featureSet.InternalObject as Shapefile;
    public static GridHeader? GetInternal(this GridSourceHeader header) => header.InternalObject as GridHeader;
    public static GridColorScheme? GetInternal(this RasterColorScheme colorScheme) => colorScheme.InternalObject as GridColorScheme;
    public static GridColorBreak? GetInternal(this RasterInterval interval) => interval.InternalObject as GridColorBreak;
    public static Vector? GetInternal(this Vector3D interval) => interval.InternalObject as Vector;
    public static LineSegment? GetInternal(this SimpleLine interval) => interval.InternalObject as LineSegment;
    public static LinePattern? GetInternal(this CompositeLine interval) => interval.InternalObject as LinePattern;
    public static FieldStatOperations? GetInternal(this FieldOperationList operations) => operations.InternalObject as FieldStatOperations;
    public static MapWinGIS.Table? GetInternal(this IAttributeTable table) => table.InternalObject as MapWinGIS.Table;
    /// <summary>
    /// Returns the control's Map property directly rather than casting InternalObject, which is why
    /// its result is not nullable.
    /// </summary>
    public static AxMapWinGIS.AxMap GetInternal(this WpfMapControl mapControl) => mapControl.Map;
}
