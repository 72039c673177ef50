using AxMapWinGIS;
using MapWinGIS;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.LibSymbol.Symbol;
using MediaColors = System.Windows.Media.Colors;

namespace Zentafen.LibSymbol.Utils;

/// <summary>Symbols the main program reads back from the map or makes for its layers.</summary>
public static partial class SymbolsUtils
{
    /// <summary>The single symbol drawing options show for the geometry type (the reverse of SetSymbol).</summary>
    public static ISymbol ExtractSymbol(IShapeDrawingOptions options, GeoObjectType geoObjectType)
    {
        switch (geoObjectType)
        {
            case GeoObjectType.Point:
            case GeoObjectType.Multipoint:
                if (options.PointType == tkPointSymbolType.ptSymbolFontCharacter)
                    return new CharacterMarkerSymbol(options.PointSize, FromDbColor((int)options.FillColor), options.FontName, null, options.PointCharacter, geoObjectType) { Angle = (float)options.PointRotation };
                return new SimpleMarkerSymbol(options.PointSize, FromDbColor((int)options.FillColor), PointSymbolStyle.Circle, geoObjectType) { Angle = (float)options.PointRotation };
            case GeoObjectType.Polyline:
                return new SimpleLineSymbol(options.LineWidth, FromDbColor((int)options.LineColor));
            case GeoObjectType.Polygon:
            case GeoObjectType.Square:
                return new SimpleFillSymbol(options.LineVisible ? options.LineWidth : 0, options.LineVisible ? FromDbColor((int)options.LineColor) : null, FromDbColor((int)options.FillColor));
            default:
                return null;
        }
    }

    public static ISymbol GetSymbol(IShapeDrawingOptions options, GeoObjectType geoObjectType) => ExtractSymbol(options, geoObjectType);

    /// <summary>The symbol of a shapefile layer of the map, from its default drawing options.</summary>
    public static ISymbol GetSymbol(AxMap map, int layerHandle)
    {
        var shapefile = map?.get_Shapefile(layerHandle);
        return shapefile == null ? null : ExtractSymbol(shapefile.DefaultDrawingOptions, Zentafen.Geometry.MapWinGisGeomExtensions.ToGeoObjectType(shapefile.ShapefileType));
    }

    /// <summary>A grey symbol of the geometry type (light grey when light), for layers shown only as background.</summary>
    public static ISymbol MakeGreySymbol(GeometryType geometryType, bool light = false) =>
        MakeSimpleSymbol(geometryType.ToGeoObjectType(), light ? MediaColors.LightGray : MediaColors.Gray, size: geometryType.ToGeoObjectType() is GeoObjectType.Point or GeoObjectType.Multipoint ? 6f : 1f,
            outlineColor: MediaColors.DimGray, outlineWidth: 1f);

    /// <summary>The symbol of a background layer's stored style for the geometry type.</summary>
    public static ISymbol BackgroundLayerToSymbol(IBackgroundLayer backgroundLayer, GeometryType geometryType) => geometryType.ToGeoObjectType() switch
    {
        GeoObjectType.Point or GeoObjectType.Multipoint => MakeMarkerSymbol(backgroundLayer.Color, (int)(backgroundLayer.Outline ?? 0), backgroundLayer.Size),
        GeoObjectType.Polyline => MakeLineSymbol(backgroundLayer.Color, backgroundLayer.Style, backgroundLayer.Size),
        GeoObjectType.Polygon => MakeFillSymbol(backgroundLayer.Color, backgroundLayer.Style, backgroundLayer.OutlineColor ?? backgroundLayer.Color, backgroundLayer.Outline ?? 1),
        _ => null
    };
}
