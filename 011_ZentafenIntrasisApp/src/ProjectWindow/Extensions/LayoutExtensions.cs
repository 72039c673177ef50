/*
 * Pixels become paper units by dividing by paperPixelFactor, and paper units become pixels by
 * multiplying; with factor 4, 200 becomes 50.
 */
namespace Zentafen.IntrasisApp.ProjectWindow.Extensions
{
    public static class LayoutExtensions
    {
        public static double ToPaperUnits(this double input, double paperPixelFactor)
        {
            return input / paperPixelFactor;
        }
        
        public static double FromPaperUnits(this double input, double paperPixelFactor)
        {
            return input * paperPixelFactor;
        }
    }
}
