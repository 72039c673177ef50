namespace Zentafen.Map.Utils;

/// <summary>
/// Colours as the map engine takes them: a uint laid out as an OLE_COLOR, 0x00BBGGRR (red in the
/// low byte), with no alpha.
/// </summary>
public static class ColorUtils
{
    public static uint ColorToUInt(this System.Windows.Media.Color color) => (uint)(color.R | color.G << 8 | color.B << 16);

    public static System.Windows.Media.Color UintToMediaColor(this uint color) =>
        System.Windows.Media.Color.FromRgb((byte)(color & 0xFF), (byte)(color >> 8 & 0xFF), (byte)(color >> 16 & 0xFF));
}
