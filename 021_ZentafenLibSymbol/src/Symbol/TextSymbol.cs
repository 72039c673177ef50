/*
 * Holds a map text label: its position, text, rotation, font style and colour, all saved through
 * the DataContract members. It can be built from a map label and its label category. Its single
 * legend entry carries the text and no icon. Clone copies every stored value, and Equals compares
 * them with tolerances on the numbers.
 */
using System.Runtime.Serialization;
using Zentafen.Db.Common;

namespace Zentafen.LibSymbol.Symbol;

/// <summary>
/// A text drawn at the map point X, Y (a label of a drawing layer). LibSymbolType has no text kind;
/// a text is placed like a point marker, so it reports that kind.
/// </summary>
[DataContract(Name = nameof(TextSymbol), Namespace = "http://www.heritage.example/Intrasis")]
public class TextSymbol : Symbol, ITextSymbol
{
    /// <summary>
    /// The default is 10-point black Arial text with a null Text.
    /// </summary>
    public TextSymbol()
    {
        Size = 10f;
        Color = new SymbolColor(System.Drawing.Color.Black);
        Font = "Arial";
    }

    /// <summary>
    /// The text of a map label, styled by its label category.
    /// </summary>
    public TextSymbol(MapWinGIS.Label label, MapWinGIS.LabelCategory category)
    {
        X = label.x;
        Y = label.y;
        Text = label.Text;
        Angle = label.Rotation;
        CategoryIndex = label.Category;
        Font = category.FontName;
        Size = category.FontSize;
        // The category packs red in the low byte, so 0x0000FF gives red 255. The parameterless
        // SymbolColor sets Alpha to 255, so label colours are opaque.
        var color = (int)category.FontColor;
        Color = new SymbolColor { Red = (byte)(color & 0xFF), Green = (byte)((color >> 8) & 0xFF), Blue = (byte)((color >> 16) & 0xFF) };
        Bold = category.FontBold;
        Italic = category.FontItalic;
        Underlined = category.FontUnderline;
    }

    public override LibSymbolType SymbolType => LibSymbolType.SimpleMarkerSymbol;

    /// <summary>
    /// The type is always Point, and the setter ignores what it is given.
    /// </summary>
    public override GeoObjectType GeoObjectType
    {
        get => GeoObjectType.Point;
        set { }
    }

    [DataMember] public double X { get; set; }
    [DataMember] public double Y { get; set; }
    [DataMember] public float Size { get; set; }
    [DataMember] public double Angle { get; set; }
    [DataMember] public SymbolColor Color { get; set; }
    [DataMember] public string Text { get; set; }
    [DataMember] public string Font { get; set; }
    [DataMember] public bool Bold { get; set; }
    [DataMember] public bool Italic { get; set; }
    [DataMember] public bool Underlined { get; set; }
    [DataMember] public int CategoryIndex { get; set; }

    public override List<SymbolInfo> MakeSymbolInfos()
    {
        // The icon is null, so the legend shows only the text.
        return new List<SymbolInfo> { new SymbolInfo(null, Text, this) };
    }

    public override ISymbol Clone() => CloneText();

    ITextSymbol ITextSymbol.Clone() => CloneText();

    private TextSymbol CloneText()
    {
        return new TextSymbol
        {
            X = X, Y = Y, Size = Size, Angle = Angle, Color = Color?.Clone(), Text = Text, Font = Font,
            Bold = Bold, Italic = Italic, Underlined = Underlined, CategoryIndex = CategoryIndex
        };
    }

    public override bool Equals(ISymbol symbol)
    {
        // Positions must match within 1e-9, the size within 0.001 and the angle within 0.01.
        return symbol is TextSymbol other && Text == other.Text && Font == other.Font && Bold == other.Bold
               && Italic == other.Italic && Underlined == other.Underlined && CategoryIndex == other.CategoryIndex
               && Math.Abs(X - other.X) < 1e-9 && Math.Abs(Y - other.Y) < 1e-9
               && Math.Abs(Size - other.Size) < 0.001 && Math.Abs(Angle - other.Angle) < 0.01
               && SymbolColorExtensions.AreEquals(Color, other.Color);
    }
}
