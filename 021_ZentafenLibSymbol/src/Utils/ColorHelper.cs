using System.Windows.Media;

namespace Zentafen.LibSymbol.Utils;

/// <summary>
/// Colour conversions for symbols. Database colours keep red in the low byte and blue in bits
/// 16-23, with no alpha.
/// </summary>
public static class ColorHelper
{
    private static readonly Random Random = new Random();

    /// <summary>
    /// An opaque colour with random red, green and blue.
    /// </summary>
    public static Color GetPseudoRandomColor()
    {
        var rgb = new byte[3];
        Random.NextBytes(rgb);
        return Color.FromRgb(rgb[0], rgb[1], rgb[2]);
    }

    public static Color ToColor(int dbColor)
    {
        return Color.FromRgb((byte)(dbColor & 0xFF), (byte)((dbColor >> 8) & 0xFF), (byte)((dbColor >> 16) & 0xFF));
    }

    public static int ToDbColor(Color color)
    {
        return (color.B << 16) + (color.G << 8) + color.R;
    }
}
