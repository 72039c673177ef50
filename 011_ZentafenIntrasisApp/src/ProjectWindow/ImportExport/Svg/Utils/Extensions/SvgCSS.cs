/*
 * Maps text properties to SVG CSS values. A font weight of "normal", in any letter case, becomes
 * 100, and every other value becomes 700. The underline flag becomes "underline" or "none".
 */
namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils.Extensions
{
    public static class SvgCSS
    {
        public static string ToSvgFontWeight(this string fontWeight)
        {
            var fontWeightNormal = fontWeight.ToLower().Equals("normal");

            return !fontWeightNormal ? "700" : "100";
        }

        public static string ToSvgTextDecoration(this bool isUnderlined)
        {
            return isUnderlined ? "underline" : "none";
        }
    }
}
