using System.Globalization;
using System.Text.RegularExpressions;
using Zentafen.Db.Common;
using Zentafen.LibSymbol.Symbol;
using MediaColor = System.Windows.Media.Color;

namespace Zentafen.LibSymbol.Utils;

/// <summary>
/// Makes symbols and class-break values for layers. Colours given as int are database colours:
/// red in the low byte, blue in bits 16-23.
/// </summary>
public static partial class SymbolsUtils
{
    /// <summary>
    /// Marks the field names that the program adds to a layer's table.
    /// </summary>
    public const char SpecialChar = TableFieldKeys.SpecialChar;

    /// <summary>
    /// The number of decimals that break values and labels keep: none from 100 up, one from 10,
    /// two from 1 and three below, e.g. a largest value of 12.5 gives one decimal.
    /// </summary>
    private static int Decimals(double maxValue)
    {
        var max = Math.Abs(maxValue);
        return max >= 100 ? 0 : max >= 10 ? 1 : max >= 1 ? 2 : 3;
    }

    public static double[] RoundClassBreakValues(double[] breaks)
    {
        if (breaks.Length == 0) return breaks;
        var decimals = Decimals(breaks.Max(Math.Abs));
        return breaks.Select(b => Math.Round(b, decimals)).ToArray();
    }

    /// <summary>
    /// A class label "low - high", both rounded to the decimals that suit maxValue, in the invariant
    /// culture.
    /// </summary>
    public static string ToRoundedLabel(double lowValue, double highValue, double maxValue)
    {
        var format = "F" + Decimals(maxValue);
        return $"{lowValue.ToString(format, CultureInfo.InvariantCulture)} - {highValue.ToString(format, CultureInfo.InvariantCulture)}";
    }

    // A double-quoted or single-quoted text, or a bracketed field name.
    private static readonly Regex ExpressionPart = new Regex("\"([^\"]*)\"|'([^']*)'|\\[([^\\]]*)\\]");

    /// <summary>
    /// A map-engine filter as a QGIS filter: [field] becomes "field" and "text" becomes 'text',
    /// e.g. [Class] = "Pit" gives "Class" = 'Pit'.
    /// </summary>
    public static string ExpressionToQgisFilter(this string expression)
    {
        if (expression == null) return null;
        return ExpressionPart.Replace(expression, m => m.Groups[3].Success ? $"\"{m.Groups[3].Value}\"" : m.Groups[1].Success ? $"'{m.Groups[1].Value}'" : m.Value);
    }

    /// <summary>
    /// A QGIS label expression as a map-engine one: "field" becomes [field], 'text' becomes "text"
    /// and the concatenation || becomes +, e.g. "Name" || ' ' || "Id" gives [Name] + " " + [Id].
    /// </summary>
    public static string ProcessFilter(this string expression)
    {
        if (expression == null) return null;
        var parts = ExpressionPart.Replace(expression, m => m.Groups[1].Success ? $"[{m.Groups[1].Value}]" : m.Groups[2].Success ? $"\"{m.Groups[2].Value}\"" : m.Value);
        return parts.Replace("||", "+");
    }

    /// <summary>
    /// The first field named in a QGIS expression ("field" or [field]); false when there is none.
    /// </summary>
    public static bool ExtractFieldName(string expression, out string fieldName)
    {
        var match = expression == null ? null : ExpressionPart.Matches(expression).FirstOrDefault(m => !m.Groups[2].Success);
        fieldName = match == null ? null : match.Groups[1].Success ? match.Groups[1].Value : match.Groups[3].Value;
        return fieldName != null;
    }

    private static SymbolColor FromDbColor(int dbColor)
    {
        return new SymbolColor { Red = (byte)(dbColor & 0xFF), Green = (byte)((dbColor >> 8) & 0xFF), Blue = (byte)((dbColor >> 16) & 0xFF) };
    }

    /// <summary>
    /// A plain symbol for the geometry type: a marker of the given size, a line of that width or a
    /// fill with a border. The style number is the point, line or fill style; a null outline colour
    /// gives no outline (for a fill, no border).
    /// </summary>
    public static ISymbol MakeSimpleSymbol(GeoObjectType geoObjectType, MediaColor color, int style = 0, float size = 1f, MediaColor? outlineColor = null, float outlineWidth = 0f)
    {
        switch (geoObjectType)
        {
            case GeoObjectType.Point:
            case GeoObjectType.Multipoint:
                return new SimpleMarkerSymbol(size, new SymbolColor(color), (PointSymbolStyle)style, geoObjectType)
                {
                    BorderColor = outlineColor.HasValue ? new SymbolColor(outlineColor.Value) : null,
                    BorderWidth = outlineColor.HasValue ? outlineWidth : null
                };
            case GeoObjectType.Polyline:
                return new SimpleLineSymbol(size, new SymbolColor(color), (LineSymbolStyle)style);
            case GeoObjectType.Polygon:
            case GeoObjectType.Square:
                return new SimpleFillSymbol(outlineWidth, outlineColor.HasValue ? new SymbolColor(outlineColor.Value) : null, new SymbolColor(color), (FillSymbolStyle)style);
            default:
                return null;
        }
    }

    public static ISymbol MakeMarkerSymbol(int rgbColor, int outlineWidth, double size)
    {
        var color = FromDbColor(rgbColor);
        return new SimpleMarkerSymbol((float)size, color, PointSymbolStyle.Circle)
        {
            BorderWidth = outlineWidth,
            BorderColor = outlineWidth > 0 ? color.Clone() : null
        };
    }

    public static ISymbol MakeMarkerSymbol(MediaColor color, PointSymbolStyle style, double size) =>
        new SimpleMarkerSymbol((float)size, color, style);

    /// <summary>A point marker of one glyph of font, in the order of the symbol's constructor: size, glyph index, Unicode value (which wins when drawn).</summary>
    public static ISymbol MakeCharacterMarkerSymbol(int rgbColor, string font, double size, int characterIndex, int unicodeValue) =>
        new CharacterMarkerSymbol((float)size, FromDbColor(rgbColor), font, characterIndex, unicodeValue, GeoObjectType.Point);

    public static ISymbol MakeLineSymbol(int rgbColor, short style, double width)
    {
        return new SimpleLineSymbol(width, FromDbColor(rgbColor), (LineSymbolStyle)style);
    }

    public static ISymbol MakeFillSymbol(int rgbColor, short style, int outlineColor, double outlineWidth)
    {
        return new SimpleFillSymbol((float)outlineWidth, FromDbColor(outlineColor), FromDbColor(rgbColor), (FillSymbolStyle)style);
    }

    /// <summary>
    /// The main colour of a single symbol; black for a symbol with none.
    /// </summary>
    public static MediaColor GetSymbolColor(this ISymbol symbol)
    {
        var color = symbol switch
        {
            ISimpleMarkerSymbol s => s.Color,
            ICharacterMarkerSymbol s => s.Color,
            IMarkerSymbol s => s.Color,
            ILineSymbol s => s.Color,
            IFillSymbol s => s.Color ?? s.BorderColor,
            _ => null
        };
        return color?.Color ?? System.Windows.Media.Colors.Black;
    }

    /// <summary>
    /// The size of a marker, the width of a line or the border width of a fill.
    /// </summary>
    public static double GetSymbolSize(ISymbol symbol)
    {
        return symbol switch
        {
            ISimpleMarkerSymbol s => s.Size,
            ICharacterMarkerSymbol s => s.Size,
            IMarkerSymbol s => s.Size,
            ILineSymbol s => s.Width,
            IFillSymbol s => s.BorderWidth,
            _ => 0
        };
    }

    /// <summary>
    /// A simple symbol of the geometry type in a random colour; fills get a black border of width
    /// 1. Other geometry types give null.
    /// </summary>
    public static ISymbol CreateRandomSymbol(GeoObjectType geoObjectType)
    {
        var color = ColorHelper.GetPseudoRandomColor();
        switch (geoObjectType)
        {
            case GeoObjectType.Point:
            case GeoObjectType.Multipoint:
                return new SimpleMarkerSymbol(8f, color, PointSymbolStyle.Circle);
            case GeoObjectType.Polyline:
                return new SimpleLineSymbol(2d, color, LineSymbolStyle.Solid);
            case GeoObjectType.Polygon:
            case GeoObjectType.Square:
                return new SimpleFillSymbol(1f, System.Windows.Media.Colors.Black, color, FillSymbolStyle.Solid);
            default:
                return null;
        }
    }
}
