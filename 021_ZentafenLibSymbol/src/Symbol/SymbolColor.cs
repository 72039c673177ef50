using System.Runtime.Serialization;

namespace Zentafen.LibSymbol.Symbol;

/// <summary>
/// A symbol colour, stored as its alpha, red, green and blue bytes. GisColor and DbColor pack it
/// the way the map control and the database keep colours: red in the low byte, blue in bits 16-23.
/// </summary>
[DataContract(Name = nameof(SymbolColor), Namespace = "http://www.heritage.example/Intrasis")]
public class SymbolColor
{
    public SymbolColor()
    {
        Alpha = 255;
    }

    public SymbolColor(System.Drawing.Color color)
    {
        Alpha = color.A;
        Red = color.R;
        Green = color.G;
        Blue = color.B;
    }

    public SymbolColor(System.Windows.Media.Color color)
    {
        Alpha = color.A;
        Red = color.R;
        Green = color.G;
        Blue = color.B;
    }

    [DataMember]
    public byte Alpha { get; set; }

    [DataMember]
    public byte Red { get; set; }

    [DataMember]
    public byte Green { get; set; }

    [DataMember]
    public byte Blue { get; set; }

    public System.Windows.Media.Color Color => System.Windows.Media.Color.FromArgb(Alpha, Red, Green, Blue);

    public System.Drawing.Color DrawColor => System.Drawing.Color.FromArgb(Alpha, Red, Green, Blue);

    public uint GisColor => (uint)DbColor;

    public int DbColor => (Blue << 16) + (Green << 8) + Red;

    public int ToDbColor() => DbColor;

    public SymbolColor Clone() => (SymbolColor)MemberwiseClone();

    public bool AreEquals(SymbolColor other) => SymbolColorExtensions.AreEquals(this, other);
}

public static class SymbolColorExtensions
{
    /// <summary>
    /// Two null colours are equal; a null and a set colour are not.
    /// </summary>
    public static bool AreEquals(SymbolColor color1, SymbolColor color2)
    {
        if (color1 == null || color2 == null) return color1 == color2;
        return color1.Alpha == color2.Alpha && color1.Red == color2.Red && color1.Green == color2.Green && color1.Blue == color2.Blue;
    }

    /// <summary>
    /// The colour, or transparent when there is none.
    /// </summary>
    public static System.Windows.Media.Color ToSafeColor(this SymbolColor color)
        => color?.Color ?? System.Windows.Media.Colors.Transparent;
}
