/*
 * Builds an inline SVG style string from properties that start with defaults. Build always emits
 * eleven declarations, in a fixed order. Stroke width and font size are multiplied by the factor
 * given to the constructor, and numbers are formatted in the invariant culture. Brushes become
 * colours through their ToString, and a null brush becomes "none".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils
{
    public class SvgStyleBuilder
    {
        private readonly double _pixelToMillimeterFactor;

        public double FillOpacity { get; set; } = 1;
        public double Opacity { get; set; } = 1;
        public double StrokeWidth { get; set; } = 1;
        public double FontSize { get; set; } = 12;
        public string FontWeight { get; set; } = "normal";
        public string TextDecoration { get; set; } = "none";
        public FontFamily FontFamily { get; set; } = new FontFamily("Arial");
        public double LetterSpacing { get; set; } = -0.1;
        public string DominantBaseline { get; set; } = "auto";
        
        public SvgStyleBuilder(double pixelToMillimeterFactor)
        {
            // Zero or negative factors are rejected, so the scaled sizes stay positive.
            if (pixelToMillimeterFactor <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(pixelToMillimeterFactor));
            }
            _pixelToMillimeterFactor = pixelToMillimeterFactor;
        }

        public Brush Fill { get; set; }

        public Brush Stroke { get; set; }

        /// <summary>
        /// Letter spacing is written unscaled, unlike stroke width and font size.
        /// </summary>
        public string Build()
        {
            return $"fill:{BuildFill()};" +
                          $"fill-opacity:{BuildFillOpacity()};" +
                          $"opacity:{BuildOpacity()};" +
                          $"stroke:{BuildStroke()};" +
                          $"stroke-width:{BuildStrokeWidth()}px;" +
                          $"font-size:{BuildFontSize()}px;" +
                          $"font-weight:{BuildFontWeight()};" +
                          $"text-decoration:{TextDecoration};" +
                          $"font-family:{FontFamily};" +
                          $"letter-spacing:{BuildLetterSpacing()}px;" +
                          $"dominant-baseline:{DominantBaseline}";
        }

        private string BuildFill()
        {
            if (Fill != null)
            {
                // A WPF SolidColorBrush prints as #AARRGGBB, and removing the two characters after
                // the "#" drops the alpha: "#FF336699" becomes "#336699". Transparency is
                // therefore not carried into the fill.
                return Fill.ToString().Remove(1,2);
            }
            return "none";
        }

        private string BuildFillOpacity()
        {
            return FillOpacity.ToString(CultureInfo.InvariantCulture);
        }

        private string BuildOpacity()
        {
            return Opacity.ToString(CultureInfo.InvariantCulture);
        }

        private string BuildStroke()
        {
            if (Stroke != null)
            {
                    return Stroke.ToString().Remove(1,2);
            }
            return "none";
        }

        private string BuildStrokeWidth()
        {
            // With a factor of 0.5, a stroke width of 2 becomes "1" and the default font size of
            // 12 becomes "6".
            return (StrokeWidth*_pixelToMillimeterFactor).ToString(CultureInfo.InvariantCulture);
        }

        private string BuildFontSize()
        {
            return (FontSize*_pixelToMillimeterFactor).ToString(CultureInfo.InvariantCulture);
        }

        private string BuildFontWeight()
        {
            return FontWeight.ToString(CultureInfo.InvariantCulture);
        }

        private string BuildLetterSpacing()
        {
            return LetterSpacing.ToString(CultureInfo.InvariantCulture);
        }
    }
}
