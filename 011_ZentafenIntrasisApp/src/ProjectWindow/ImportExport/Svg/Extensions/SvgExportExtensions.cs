/*
 * Helpers that turn layout values into SVG numbers: the ToFloat overloads add an optional offset,
 * divide by a paper pixel factor and multiply by SvgFactor, while the ToSvgLength overloads wrap a
 * number in an SvgLength, with a unit only when one is given. The offset and divide overloads all
 * end in the one-argument ToFloat of the same input type, so SvgFactor is applied in one place.
 * OffsetPoint shifts a System.Drawing point.
 */
using SvgNet.Types;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Extensions
{
    public static class SvgExportExtensions
    {
        /// <summary>
        /// With a value of 1, the multiplication leaves every converted value unchanged.
        /// </summary>
        public const float SvgFactor = 1;

        public static float ToFloat(this double input, bool withDocumentMargin = true)
        {
            // Both branches give the same number while SvgFactor is 1. They differ only in order:
            // this branch casts to float before multiplying, and the other multiplies in double
            // and casts afterwards.
            if (!withDocumentMargin)
            {
                return (float)input * SvgFactor;
            }
            return (float)(input * SvgFactor);
        }

        /// <summary>
        /// Divides first and then converts. For example, 200 with a factor of 2 gives 100f. A
        /// factor of 0 gives infinity rather than an exception, because this is double division.
        /// </summary>
        public static float ToFloat(this double input, double paperPixelFactor, bool withDocumentMargin = true)
        {
            return (input/paperPixelFactor).ToFloat(withDocumentMargin);
        }

        /// <summary>
        /// The offset is added before dividing. Scalebar passes 0 as the input and the whole
        /// coordinate as the offset: 0 with offset 50 and factor 2 gives 25f.
        /// </summary>
        public static float ToFloat(this double input, double paperPixelFactor, double locationOffset, bool withDocumentMargin = true)
        {
            return ((input+locationOffset) / paperPixelFactor).ToFloat(withDocumentMargin);
        }

        /// <summary>
        /// input.Value throws InvalidOperationException when input is null, so callers must pass a
        /// value.
        /// </summary>
        public static float ToFloat(this double? input, bool withDocumentMargin = true)
        {
            if (!withDocumentMargin)
            {
                return (float) input.Value*SvgFactor;
            }
            return (float)(input.Value * SvgFactor);
        }

        /// <summary>
        /// A null input stays null through the lifted division and then throws in the nullable
        /// ToFloat above.
        /// </summary>
        public static float ToFloat(this double? input, double paperPixelFactor, bool withDocumentMargin = true)
        {
            return (input / paperPixelFactor).ToFloat(withDocumentMargin);
        }

        public static float ToFloat(this double? input, double paperPixelFactor, double locationOffset, bool withDocumentMargin = true)
        {
            return ((input + locationOffset) / paperPixelFactor).ToFloat(withDocumentMargin);
        }

        /// <summary>
        /// When no unit type is given, the value goes through SvgLength's single-argument
        /// constructor.
        /// </summary>
        public static SvgLength ToSvgLength(this double value, SvgLengthType? svgLengthType = null)
        {
            if (svgLengthType != null)
               return new SvgLength((float)value, svgLengthType.Value);
            return new SvgLength((float)value);
        }

        public static SvgLength ToSvgLength(this float value, SvgLengthType? svgLengthType = null)
        {
            if (svgLengthType != null)
               return new SvgLength(value, svgLengthType.Value);
            return new SvgLength(value);
        }

        public static SvgLength ToSvgLength(this int value, SvgLengthType? svgLengthType = null)
        {
            if (svgLengthType != null)
               return new SvgLength(value, svgLengthType.Value);
            return new SvgLength(value);
        }

       /// <summary>
       /// Returns a new point; pt itself is a struct copy and is not changed.
       /// </summary>
       public static System.Drawing.PointF OffsetPoint(this System.Drawing.PointF pt, float dX, float dY)
       {
            return new System.Drawing.PointF(pt.X + dX, pt.Y + dY);
        }
    }
}
