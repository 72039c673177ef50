using System.Windows.Media;
using Zentafen.Imaging;

namespace Zentafen.LibSymbol.Utils;

/// <summary>
/// Colour conversions for symbols, as ImgUtils does them. Database colours keep red in the low
/// byte and blue in bits 16-23, with no alpha.
/// </summary>
public static class ColorHelper
{
    public static Color GetPseudoRandomColor() => ImgUtils.GetPseudoRandomColor();

    public static Color ToColor(this int dbColor) => ImgUtils.DbColorToColor(dbColor);

    public static int ToDbColor(this Color color) => ImgUtils.ColorToDbColorValue(color);
}
