using System.Linq;
using MapWinGIS;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Enums;
using GeometryType = Zentafen.Db.Common.Entities.GeometryType;

namespace Zentafen.Map.QGis;

/// <summary>
/// Maps the program's symbol, layer and style enums to the names QGIS writes in a project file,
/// and back.
/// </summary>
public static class QGisEnumUtils
{
    public static string IntrasisSymbolTypeToQGisRendererType(LibSymbolType symbolType) => symbolType switch
    {
        LibSymbolType.UniqueValue => "categorizedSymbol",
        LibSymbolType.ClassBreaksSymbol or LibSymbolType.GraduateColor or LibSymbolType.GraduateSymbol => "graduatedSymbol",
        LibSymbolType.RulesSymbol => "RuleRenderer",
        _ => "singleSymbol",
    };

    public static string ToQGisClassificationMethod(this ClassBreakMethod method) => method switch
    {
        ClassBreakMethod.EqualInterval => "EqualInterval",
        ClassBreakMethod.NaturalBreaks_Jenks => "Jenks",
        ClassBreakMethod.Quantile => "Quantile",
        ClassBreakMethod.StandardDeviation => "StdDev",
        _ => "Manual",
    };

    /// <summary>Methods the program does not have (or none) give Manual: the breaks read are kept.</summary>
    public static ClassBreakMethod ToClassBreaksMethod(string id) => id switch
    {
        "EqualInterval" => ClassBreakMethod.EqualInterval,
        "Jenks" => ClassBreakMethod.NaturalBreaks_Jenks,
        "Quantile" => ClassBreakMethod.Quantile,
        "StdDev" => ClassBreakMethod.StandardDeviation,
        _ => ClassBreakMethod.Manual,
    };

    /// <summary>QGIS brush style; a style not set gives "no" (no fill).</summary>
    public static string ToQGisFillStyle(FillSymbolStyle fillStyle) => fillStyle switch
    {
        FillSymbolStyle.Solid => "solid",
        FillSymbolStyle.Horizontal => "horizontal",
        FillSymbolStyle.Vertical => "vertical",
        FillSymbolStyle.ForwardDiagonal => "f_diagonal",
        FillSymbolStyle.BackwardDiagonal => "b_diagonal",
        FillSymbolStyle.Cross => "cross",
        FillSymbolStyle.DiagonalCross => "diagonal_x",
        _ => "no",
    };

    public static FillSymbolStyle ToFillSymbolStyle(string qgisStyle) => qgisStyle switch
    {
        "no" => FillSymbolStyle.Hollow,
        "horizontal" => FillSymbolStyle.Horizontal,
        "vertical" => FillSymbolStyle.Vertical,
        "f_diagonal" => FillSymbolStyle.ForwardDiagonal,
        "b_diagonal" => FillSymbolStyle.BackwardDiagonal,
        "cross" => FillSymbolStyle.Cross,
        "diagonal_x" => FillSymbolStyle.DiagonalCross,
        _ => FillSymbolStyle.Solid,
    };

    /// <summary>QGIS pen style; a style not set gives "no" (no line).</summary>
    public static string GetQGisLineStyle(LineSymbolStyle lineStyle) => lineStyle switch
    {
        LineSymbolStyle.Solid => "solid",
        LineSymbolStyle.Dashed => "dash",
        LineSymbolStyle.Dotted => "dot",
        LineSymbolStyle.DashDot => "dash dot",
        LineSymbolStyle.DashDotDot => "dash dot dot",
        _ => "no",
    };

    public static LineSymbolStyle GetIntrasisLineStyle(string qgisStyle) => qgisStyle switch
    {
        "dash" => LineSymbolStyle.Dashed,
        "dot" => LineSymbolStyle.Dotted,
        "dash dot" => LineSymbolStyle.DashDot,
        "dash dot dot" => LineSymbolStyle.DashDotDot,
        "no" => LineSymbolStyle.NotSet,
        _ => LineSymbolStyle.Solid,
    };

    public static string QGisStyleFromDashStyle(tkDashStyle dashStyle) => dashStyle switch
    {
        tkDashStyle.dsDash => "dash",
        tkDashStyle.dsDot => "dot",
        tkDashStyle.dsDashDot => "dash dot",
        tkDashStyle.dsDashDotDot => "dash dot dot",
        _ => "solid",
    };

    /// <summary>The dash style of the outline_style option; solid when there is none.</summary>
    public static tkDashStyle DashStyleFromQGisOption(QGisOptionOption[] options) =>
        options?.FirstOrDefault(o => o.Name == "outline_style")?.Value switch
        {
            "dash" => tkDashStyle.dsDash,
            "dot" => tkDashStyle.dsDot,
            "dash dot" => tkDashStyle.dsDashDot,
            "dash dot dot" => tkDashStyle.dsDashDotDot,
            _ => tkDashStyle.dsSolid,
        };

    public static string ToQGisRasterRenderingType(tkRasterRendering renderingMode) => renderingMode switch
    {
        tkRasterRendering.rrSingleBand => "singlebandgray",
        tkRasterRendering.rrColorScheme => "singlebandpseudocolor",
        tkRasterRendering.rrBuiltInColorTable => "paletted",
        _ => "multibandcolor",
    };

    /// <summary>The type attribute of a maplayer element.</summary>
    public static string GetLayerType(InternalLayerType layerType) =>
        layerType is InternalLayerType.Image or InternalLayerType.Grid or InternalLayerType.WmsLayer ? "raster" : "vector";

    /// <summary>The geometry attribute of a QGIS map layer (Point, Line, Polygon or a name ToName writes) as a GeoObjectType.</summary>
    public static GeoObjectType ToGeoObjectType(this string geometry) => geometry?.ToLowerInvariant() switch
    {
        null => GeoObjectType.NotSet,
        "polygon" => GeoObjectType.Polygon,
        "multipoint" => GeoObjectType.Multipoint,
        "square" => GeoObjectType.Square,
        "raster" => GeoObjectType.Raster,
        _ => geometry.NameToGeoObjectType(GeoObjectType.NotSet),
    };

    /// <summary>The geometry attribute of a QGIS map layer as the (multi) geometry type a database layer holds.</summary>
    public static GeometryType ToGeometryType(this string geometry) => geometry.ToGeoObjectType().ToGeometryType(true);

    /// <summary>The layerType of label placement: PointGeometry, LineGeometry, PolygonGeometry.</summary>
    public static string QGisLabelLayerType(this GeometryType geometryType) => geometryType switch
    {
        GeometryType.Point or GeometryType.MultiPoint => "PointGeometry",
        GeometryType.LineString or GeometryType.MultiLineString => "LineGeometry",
        GeometryType.Polygon or GeometryType.MultiPolygon or GeometryType.MultiPatch => "PolygonGeometry",
        _ => "UnknownGeometry",
    };

    /// <summary>The class of a symbol layer; symbol types without their own class follow the geometry.</summary>
    public static string GetQGisClassType(LibSymbolType symbolType, GeoObjectType geoObjectType) => symbolType switch
    {
        LibSymbolType.SimpleMarkerSymbol => "SimpleMarker",
        LibSymbolType.CharacterMarkerSymbol => "FontMarker",
        LibSymbolType.PictureMarkerSymbol => "RasterMarker",
        LibSymbolType.SimpleLineSymbol => "SimpleLine",
        LibSymbolType.MarkerLineSymbol => "MarkerLine",
        LibSymbolType.SimpleFillSymbol => "SimpleFill",
        LibSymbolType.PictureFillSymbol => "RasterFill",
        LibSymbolType.LinePatternFillSymbol => "LinePatternFill",
        _ => GetQGisSymbolType(symbolType, geoObjectType) switch
        {
            "marker" => "SimpleMarker",
            "line" => "SimpleLine",
            _ => "SimpleFill",
        },
    };

    /// <summary>The type of a symbol element: marker, line or fill.</summary>
    public static string GetQGisSymbolType(LibSymbolType symbolType, GeoObjectType geoObjectType) => symbolType switch
    {
        LibSymbolType.SimpleMarkerSymbol or LibSymbolType.CharacterMarkerSymbol or LibSymbolType.PictureMarkerSymbol
            or LibSymbolType.MultiLayerMarkerSymbol => "marker",
        LibSymbolType.SimpleLineSymbol or LibSymbolType.MarkerLineSymbol or LibSymbolType.MultiLayerLineSymbol => "line",
        LibSymbolType.SimpleFillSymbol or LibSymbolType.PictureFillSymbol or LibSymbolType.LinePatternFillSymbol => "fill",
        _ => geoObjectType switch
        {
            GeoObjectType.Point or GeoObjectType.Multipoint => "marker",
            GeoObjectType.Polyline => "line",
            _ => "fill",
        },
    };
}
