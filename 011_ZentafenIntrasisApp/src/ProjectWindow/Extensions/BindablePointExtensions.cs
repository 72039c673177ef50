/*
 * Converts points between pixel and paper coordinates. Each method applies the scalar conversions
 * from LayoutExtensions to X and Y separately, so both axes share one paperPixelFactor.
 */
namespace Zentafen.IntrasisApp.ProjectWindow.Extensions
{
    using Zentafen.IntrasisApp.GraphWindow.ViewModels;
    using Zentafen.Map.Entities;
    using System.Windows;

    public static class BindablePointExtensions
    {
        /// <summary>
        /// Reads the bindable point's current Value and returns a PointD, the form the stored
        /// layout elements keep. FromPaperUnits(PointD) below turns it back into a WPF Point.
        /// </summary>
        public static PointD ToPaperUnits(this BindablePoint p, double paperPixelFactor)
        {
            return new PointD(p.Value.X.ToPaperUnits(paperPixelFactor), p.Value.Y.ToPaperUnits(paperPixelFactor));
        }

        public static System.Windows.Point ToPaperUnits(this System.Windows.Point p, double paperPixelFactor)
        {
            return new System.Windows.Point(p.X.ToPaperUnits(paperPixelFactor), p.Y.ToPaperUnits(paperPixelFactor));
        }
        
        public static System.Windows.Point FromPaperUnits(this System.Windows.Point p, double paperPixelFactor)
        {
            return new System.Windows.Point(p.X.FromPaperUnits(paperPixelFactor), p.Y.FromPaperUnits(paperPixelFactor));
        }
        
        public static System.Windows.Point FromPaperUnits(this PointD p, double paperPixelFactor)
        {
            return new System.Windows.Point(p.X.FromPaperUnits(paperPixelFactor), p.Y.FromPaperUnits(paperPixelFactor));
        }
    }
}
