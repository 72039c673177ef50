using System.Drawing;

namespace Zentafen.Map.Utils;

/// <summary>
/// Colours as MapWinGIS takes them: an OLE colour, red in the low byte, then green, then blue.
/// </summary>
public static class ColorUtils
{
    public static uint ColorToUInt(this Color color) => (uint)(color.R | color.G << 8 | color.B << 16);

    public static uint ColorToUInt(this System.Windows.Media.Color color) => (uint)(color.R | color.G << 8 | color.B << 16);

    public static void GetRgb(int color, out int r, out int g, out int b)
    {
        r = color & 0xFF;
        g = (color >> 8) & 0xFF;
        b = (color >> 16) & 0xFF;
    }

    public static System.Windows.Media.Color UintToMediaColor(this uint color) =>
        System.Windows.Media.Color.FromRgb((byte)(color & 0xFF), (byte)(color >> 8 & 0xFF), (byte)(color >> 16 & 0xFF));
}
