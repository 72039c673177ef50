using System.Drawing;

namespace Zentafen.Map.Utils;

/// <summary>
/// Colours as MapWinGIS takes them: a uint laid out as an OLE colour, 0x00BBGGRR (red in the low
/// byte), with no alpha.
/// </summary>
public static class ColorUtils
{
    public static uint ColorToUInt(this Color color) => (uint)(color.R | color.G << 8 | color.B << 16);

    public static uint ColorToUInt(this System.Windows.Media.Color color) => (uint)(color.R | color.G << 8 | color.B << 16);

    public static System.Windows.Media.Color UintToMediaColor(this uint color) =>
        System.Windows.Media.Color.FromRgb((byte)(color & 0xFF), (byte)(color >> 8 & 0xFF), (byte)(color >> 16 & 0xFF));

    public static System.Windows.Media.Color UintToColor(this uint color) => color.UintToMediaColor();

    public static Color UintToDrawColor(this uint color) => Color.FromArgb((int)(color & 0xFF), (int)(color >> 8 & 0xFF), (int)(color >> 16 & 0xFF));

    public static int ColorToInt(Color color) => (int)color.ColorToUInt();

    /// <summary>A colour on which light text reads better: its perceived brightness (ITU-R BT.601 weights) below the middle.</summary>
    public static bool IsDarkColor(this System.Windows.Media.Color color) => color.R * 0.299 + color.G * 0.587 + color.B * 0.114 < 128;

    public static void GetRgb(int color, out int r, out int g, out int b)
    {
        r = color & 0xFF;
        g = (color >> 8) & 0xFF;
        b = (color >> 16) & 0xFF;
    }
}
