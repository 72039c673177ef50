/*
 * Puts symbols onto a map layer's shapefile styling. The map-level method finds the layer's
 * shapefile and either restyles the one category whose name matches a value entry or rebuilds the
 * whole styling. A rebuild clears the categories and picks a path by symbol kind: unique values,
 * class breaks and rules each become expression categories, and any other symbol becomes the
 * default drawing options. Every single symbol is then written by the drawing-options overload,
 * which calls itself again for composite symbols. Expressions are applied only after all
 * categories exist.
 */
using System.Globalization;
using AxMapWinGIS;
using MapWinGIS;
using Zentafen.Db.Common;
using Zentafen.LibSymbol.Symbol;

namespace Zentafen.LibSymbol.Utils;

/// <summary>
/// Puts symbols on map layers: a single symbol into a layer's (or a category's) drawing options,
/// value-based symbols as one category per value, class or rule.
/// </summary>
public static partial class SymbolsUtils
{
    /// <summary>
    /// With a value entry of the layer's value-based symbol, only the category of that entry (by
    /// its label) gets the symbol; otherwise the symbol replaces the layer's styling.
    /// </summary>
    public static void SetSymbol(AxMap map, int layerHandle, ISymbol symbol, float transparency = 255f, ValueSymbol valueSymbol = null)
    {
        // A handle that yields no shapefile changes nothing and skips the redraw.
        var shp = map.get_Shapefile(layerHandle);
        if (shp == null)
            return;
        // A layer with no categories cannot match a value entry, so it is restyled as a whole
        // instead.
        if (valueSymbol != null && shp.Categories.Count > 0)
        {
            for (var i = 0; i < shp.Categories.Count; i++)
            {
                var category = shp.Categories.get_Item(i);
                // Only the first category with that name changes. A name matching no category
                // changes nothing, but the map is still redrawn.
                if (category.Name == valueSymbol.Label)
                {
                    SetSymbol(category.DrawingOptions, symbol, transparency);
                    break;
                }
            }
        }
        else
        {
            SetSymbol(shp, symbol, transparency);
        }
        map.Redraw();
    }

    public static void SetSymbol(this IShapefile shp, ISymbol symbol, float transparency = 255f)
    {
        // Styling of an earlier symbol must not show through for shapes no category takes.
        shp.DefaultDrawingOptions = new ShapeDrawingOptionsClass();
        // Dropping the old categories means each call leaves only the categories of the new
        // symbol.
        shp.Categories.Clear();
        switch (symbol)
        {
            case IUniqueValueSymbol unique:
                var field = shp.Table.Field[shp.Table.FieldIndexByName[unique.Field]];
                // The default symbol styles the shapes that match no value entry.
                if (unique is UniqueValueSymbol { UseDefaultSymbol: true, DefaultSymbol: not null } withDefault)
                    SetSymbol(shp.DefaultDrawingOptions, withDefault.DefaultSymbol, transparency);
                foreach (var valueSymbol in unique.ValueStyles)
                {
                    // Text and date values are quoted, numbers are not. A value Pit on a string
                    // field Class gives [Class] = "Pit", and a value 3 on a number field gives
                    // [Class] = 3.
                    var value = field.Type is FieldType.STRING_FIELD or FieldType.DATE_FIELD ? $"\"{valueSymbol.Value}\"" : valueSymbol.Value;
                    AddCategory(shp, valueSymbol.Label ?? valueSymbol.Value, $"[{unique.Field}] = {value}", valueSymbol.Symbol, transparency);
                }
                break;
            case IClassBreaksSymbol classBreaks:
                if (classBreaks.BaseSymbol != null)
                    SetSymbol(shp.DefaultDrawingOptions, classBreaks.BaseSymbol, transparency);
                for (var i = 0; i < classBreaks.BreakCount; i++)
                {
                    // The invariant culture keeps a decimal point in the expression, so 2.5 never
                    // becomes 2,5.
                    var low = classBreaks.GetLowBreak(i).ToString(CultureInfo.InvariantCulture);
                    var high = classBreaks.GetBreak(i).ToString(CultureInfo.InvariantCulture);
                    // The last class takes its upper break too.
                    var upper = i == classBreaks.BreakCount - 1 ? "<=" : "<";
                    // For breaks running 0 to 10 and 10 to 20 on field F, the first class is [F]
                    // >= 0 AND [F] < 10 and the last is [F] >= 10 AND [F] <= 20. A value on a
                    // shared break therefore falls into the higher class.
                    AddCategory(shp, classBreaks.GetLabel(i), $"[{classBreaks.Field}] >= {low} AND [{classBreaks.Field}] {upper} {high}", classBreaks.GetSymbol(i), transparency);
                }
                break;
            // Rule filters are used unchanged as category expressions.
            case IRulesSymbol rules:
                foreach (var rule in rules.Rules)
                    AddCategory(shp, rule.Label, rule.Filter, rule.Symbol, transparency);
                break;
            // Here the layer has no categories, so every shape uses the default options.
            default:
                SetSymbol(shp.DefaultDrawingOptions, symbol, transparency);
                break;
        }
        // This assigns shapes to the categories by their expressions, after all of them have been
        // added.
        shp.Categories.ApplyExpressions();
        shp.Key = symbol.SymbolType.ToString();
    }

    /// <summary>
    /// A category is chosen only by its expression. A null symbol leaves the category with the
    /// drawing options it was created with.
    /// </summary>
    private static void AddCategory(IShapefile shp, string name, string expression, ISymbol symbol, float transparency)
    {
        var category = shp.Categories.Add(name);
        category.ValueType = tkCategoryValue.cvExpression;
        category.Expression = expression;
        if (symbol != null)
            SetSymbol(category.DrawingOptions, symbol, transparency);
    }

    /// <summary>
    /// Writes one single symbol into drawing options; a multi-layer marker or fill is drawn by its
    /// largest or first layer. Transparency runs from 0 (clear) to 255 (opaque).
    /// </summary>
    public static void SetSymbol(IShapeDrawingOptions drawingOptions, ISymbol symbol, float transparency = 255f)
    {
        // Transparency is set before the switch, so it holds for every case. The recursive calls
        // below pass it on as well.
        drawingOptions.FillTransparency = transparency;
        drawingOptions.LineTransparency = transparency;
        drawingOptions.UseLinePattern = false;
        // The switch takes the first case that matches, so the order of the cases decides which
        // kind wins for a symbol that fits several.
        switch (symbol)
        {
            case ICharacterMarkerSymbol character:
                drawingOptions.PointType = tkPointSymbolType.ptSymbolFontCharacter;
                drawingOptions.FontName = character.Font;
                // The Unicode value wins over the glyph index.
                drawingOptions.PointCharacter = character.UnicodeValue ?? character.CharacterIndex.GetValueOrDefault();
                drawingOptions.FillColor = character.Color.GisColor;
                drawingOptions.LineColor = character.Color.GisColor;
                drawingOptions.PointSize = character.Size;
                drawingOptions.PointRotation = character.Angle;
                break;
            case ISimpleMarkerSymbol marker:
                drawingOptions.PointType = tkPointSymbolType.ptSymbolStandard;
                drawingOptions.PointShape = marker.Style.ToPointShapeType();
                // A square is drawn as a four-sided shape with equal side ratio.
                if (marker.Style == PointSymbolStyle.Square)
                {
                    drawingOptions.PointSidesCount = 4;
                    drawingOptions.PointSidesRatio = 1f;
                }
                drawingOptions.FillColor = marker.Color.GisColor;
                drawingOptions.PointSize = marker.Size;
                drawingOptions.PointRotation = marker.Angle;
                // The border shows only with both a colour and a width above 0. Without a border
                // colour, the line colour falls back to the marker's colour.
                drawingOptions.LineVisible = marker.BorderColor != null && marker.BorderWidth > 0;
                drawingOptions.LineColor = marker.BorderColor?.GisColor ?? marker.Color.GisColor;
                drawingOptions.LineWidth = (float)(marker.BorderWidth ?? 0);
                break;
            case IPictureMarkerSymbol picture:
                drawingOptions.PointType = tkPointSymbolType.ptSymbolPicture;
                drawingOptions.Picture = picture.Image;
                drawingOptions.PictureScaleX = picture.ScaleX;
                drawingOptions.PictureScaleY = picture.ScaleY;
                drawingOptions.PointRotation = picture.Angle;
                break;
            // The layer with the largest Size wins: of layers sized 4 and 10, the one sized 10 is
            // drawn. OrderByDescending is stable, so a tie keeps the earlier layer. With no
            // layers, only the transparency and Tag are written.
            case IMultiLayerMarkerSymbol multiMarker:
                if (multiMarker.LayerCount > 0)
                    SetSymbol(drawingOptions, multiMarker.Layers.OrderByDescending(l => l.Size).First(), transparency);
                break;
            case IMultiLayerLineSymbol multiLine:
                // Each layer becomes one line of the pattern, in layer order.
                drawingOptions.LinePattern = MakeLinePattern(multiLine.Layers);
                drawingOptions.UseLinePattern = true;
                break;
            // Only the simple line is drawn; the markers along it are not.
            case IMarkerLineSymbol markerLine:
                if (markerLine.SimpleLineSymbol != null)
                    SetSymbol(drawingOptions, markerLine.SimpleLineSymbol, transparency);
                break;
            case ISimpleLineSymbol line:
                drawingOptions.LineWidth = (float)line.Width;
                drawingOptions.LineColor = line.Color.GisColor;
                drawingOptions.LineStipple = line.LineStyle.ToDashStyle();
                break;
            case IPictureFillSymbol pictureFill:
                drawingOptions.FillType = tkFillType.ftPicture;
                drawingOptions.Picture = pictureFill.GetImage();
                drawingOptions.PictureScaleX = pictureFill.ScaleX;
                drawingOptions.PictureScaleY = pictureFill.ScaleY;
                drawingOptions.FillRotation = pictureFill.Angle;
                SetBorder(drawingOptions, pictureFill);
                break;
            case IMultiLayerFillSymbol multiFill:
                // Only the first layer is drawn.
                if (multiFill.LayerCount > 0)
                    SetSymbol(drawingOptions, multiFill.Layers[0], transparency);
                break;
            case ISimpleFillSymbol fill:
                SetFill(drawingOptions, fill.Color, fill.FillStyle);
                SetBorder(drawingOptions, fill);
                break;
            case ILinePatternFillSymbol pattern:
                // A line pattern is drawn as a hatch in the colour of its line.
                SetFill(drawingOptions, pattern.Color, FillSymbolStyle.ForwardDiagonal);
                // A hatch from a line pattern has no outline.
                drawingOptions.LineVisible = false;
                break;
            default:
                // An unsupported symbol throws before Tag is set.
                throw new ApplicationException($"Not supported: {symbol?.SymbolType}");
        }
        drawingOptions.Tag = symbol.SymbolType.ToString();
    }

    private static LinePattern MakeLinePattern(IEnumerable<ILineSymbol> layers)
    {
        var pattern = new LinePatternClass();
        foreach (var layer in layers)
            pattern.AddLine(layer.Color.GisColor, (float)layer.Width, (layer as ISimpleLineSymbol)?.LineStyle.ToDashStyle() ?? tkDashStyle.dsSolid);
        return pattern;
    }

    private static void SetFill(IShapeDrawingOptions drawingOptions, SymbolColor color, FillSymbolStyle style)
    {
        // A hollow style or a missing colour hides the fill. The colour then becomes 0.
        drawingOptions.FillVisible = color != null && style != FillSymbolStyle.Hollow;
        drawingOptions.FillColor = color?.GisColor ?? 0;
        drawingOptions.FillType = tkFillType.ftHatch;
        // Solid, Hollow and any other unlisted style fall to the default case, which is a standard
        // fill with no hatch.
        switch (style)
        {
            case FillSymbolStyle.Horizontal: drawingOptions.FillHatchStyle = tkGDIPlusHatchStyle.hsHorizontal; break;
            case FillSymbolStyle.Vertical: drawingOptions.FillHatchStyle = tkGDIPlusHatchStyle.hsVertical; break;
            case FillSymbolStyle.ForwardDiagonal: drawingOptions.FillHatchStyle = tkGDIPlusHatchStyle.hsForwardDiagonal; break;
            case FillSymbolStyle.BackwardDiagonal: drawingOptions.FillHatchStyle = tkGDIPlusHatchStyle.hsBackwardDiagonal; break;
            case FillSymbolStyle.Cross: drawingOptions.FillHatchStyle = tkGDIPlusHatchStyle.hsCross; break;
            case FillSymbolStyle.DiagonalCross: drawingOptions.FillHatchStyle = tkGDIPlusHatchStyle.hsDiagonalCross; break;
            default: drawingOptions.FillType = tkFillType.ftStandard; break;
        }
    }

    /// <summary>
    /// A fill with no border colour has no outline.
    /// </summary>
    private static void SetBorder(IShapeDrawingOptions drawingOptions, IFillSymbol fill)
    {
        drawingOptions.LineVisible = fill.BorderColor != null;
        drawingOptions.LineColor = fill.BorderColor?.GisColor ?? 0;
        // The width is copied even when the border is hidden.
        drawingOptions.LineWidth = fill.BorderWidth;
    }

    /// <summary>
    /// Any style not listed, Solid included, maps to a solid line.
    /// </summary>
    private static tkDashStyle ToDashStyle(this LineSymbolStyle style) => style switch
    {
        LineSymbolStyle.Dashed => tkDashStyle.dsDash,
        LineSymbolStyle.Dotted => tkDashStyle.dsDot,
        LineSymbolStyle.DashDot => tkDashStyle.dsDashDot,
        LineSymbolStyle.DashDotDot => tkDashStyle.dsDashDotDot,
        _ => tkDashStyle.dsSolid
    };
}
