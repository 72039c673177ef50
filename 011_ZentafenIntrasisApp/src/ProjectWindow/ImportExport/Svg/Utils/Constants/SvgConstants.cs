/*
 * String values for SVG font-weight and text-decoration attributes; weights are numeric strings,
 * with bold as "700".
 */
namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils.Constants
{
    public static class SvgConstants
    {
        public const string FontWeightNormal = "100";
        public const string FontWeightBold = "700";

        public const string TextDecorationNone = "none";
        public const string TextDecorationUnderline = "underline";
    }
}
