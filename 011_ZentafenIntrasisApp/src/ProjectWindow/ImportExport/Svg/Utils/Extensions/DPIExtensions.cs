/*
 * Scales a length by dpi / 72 and truncates to an int; for example, 144 at 300 dpi gives 600
 * pixels.
 */
namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils.Extensions
{
    public static class DPIExtensions
    {
        private const int _factor = 72;
        public static int ToPixels(this double dimension, double dpi) => (( int )(dimension * dpi / _factor));
    }
}
