/*
 * Holds the settings for drawing text labels: which field or expression supplies the text, the
 * font and color, a halo, a background frame, the visible scale range and collision handling. The
 * constructor sets the defaults that are not zero: collision avoidance on, both transparencies at
 * 255 and a 10-point regular Arial font. Clone copies every settable value into a new instance.
 * Equals compares a chosen subset of the values and uses small tolerances for the floating-point
 * ones.
 */
using MapWinGIS;
using System;
using System.Diagnostics;
using System.Drawing;

namespace Zentafen.LibSymbol.Symbol
{
    /// <summary>
    /// The debugger shows each instance by its Title and Description; nameof keeps the format
    /// string in step if either property is renamed.
    /// </summary>
    [DebuggerDisplay("Title: {" + nameof(Title) + "}, Description: {" + nameof(Description) + "}")]
    public class LabelProperties : ILabelProperties
    {
        public LabelProperties()
        {
            AvoidCollisions = true;
            // LabelTransparency has no setter, so this constructor assignment is its only source
            // and every instance, clones included, reads 255.
            LabelTransparency = 255;
            FrameTransparency = 255;
            // Convert.ToInt32(10) yields the int 10, which is widened to the float em size of the
            // Font constructor; with no unit given, the size is in points.
            LabelFont = new Font("Arial", Convert.ToInt32(10), FontStyle.Regular);
        }

        public bool Display { get; set; }

        public string Description { get; set; }

        public string Expression { get; set; }

        public string FieldName { get; set; }

        public bool IsExpression { get; set; }

        public string RotationField { get; set; }

        public string SizeField { get; set; }

        public Font LabelFont { get; set; }

        public uint LabelColor { get; set; }

        public int LabelSize { get; set; }

        public bool AvoidCollisions { get; set; }

        public float LabelTransparency { get; }

        public string Title { get; set; }

        public bool HaloVisible { get; set; }

        public uint HaloColor { get; set; }

        public int HaloSize { get; set; }

        public bool FrameVisible { get; set; }

        public uint FrameBgColor { get; set; }

        public uint FrameOutlineColor { get; set; }

        public int FrameOutlineWidth { get; set; }

        public tkDashStyle FrameOutlineStyle { get; set; }

        public float FrameTransparency { get; set; }

        public int FramePaddingX { get; set; }

        public int FramePaddingY { get; set; }

        public double MinScale { get; set; }

        public double MaxScale { get; set; }

        public bool Converted { get; set; }

        public ILabelProperties Clone()
        {
            // LabelFont is assigned by reference, so the clone and the original share one Font
            // object, and disposing it through either affects both. Every other member is a value
            // type, an enum or an immutable string.
            var labelProperties = new LabelProperties
            {
                Display = Display,
                Description = Description,
                Expression = Expression,
                FieldName = FieldName,
                IsExpression = IsExpression,
                RotationField = RotationField,
                SizeField = SizeField,
                LabelFont = LabelFont,
                LabelColor = LabelColor,
                LabelSize = LabelSize,
                AvoidCollisions = AvoidCollisions,
                Title = Title,
                HaloVisible = HaloVisible,
                HaloColor = HaloColor,
                HaloSize = HaloSize,
                FrameVisible = FrameVisible,
                FrameBgColor = FrameBgColor,
                FrameOutlineColor = FrameOutlineColor,
                FrameOutlineWidth = FrameOutlineWidth,
                FrameOutlineStyle = FrameOutlineStyle,
                FrameTransparency = FrameTransparency,
                FramePaddingX = FramePaddingX,
                FramePaddingY = FramePaddingY,
                MinScale = MinScale,
                MaxScale = MaxScale,
                Converted = Converted
            };
            return labelProperties;
        }

        /// <summary>
        /// Only the values below are compared, so instances that differ only in Description,
        /// FieldName, IsExpression, RotationField, SizeField, LabelSize, Title or Converted count
        /// as equal. The argument must not be null, because its members are read without a check.
        /// </summary>
        public bool Equals(ILabelProperties labelProperties)
        {
            if (Display != labelProperties.Display) return false;
            if (Expression != labelProperties.Expression) return false;
            // Fonts match by name alone, so size and style are ignored. With the null-conditional
            // access, two missing fonts match, while a font on only one side does not.
            if (LabelFont?.Name != labelProperties.LabelFont?.Name) return false;
            if (LabelColor != labelProperties.LabelColor) return false;
            if (AvoidCollisions != labelProperties.AvoidCollisions) return false;
            // Differences up to 0.0001 count as equal; for example, 255 and 255.00005 match.
            if (Math.Abs(LabelTransparency - labelProperties.LabelTransparency) > 0.0001) return false;
            if (HaloVisible != labelProperties.HaloVisible) return false;
            if (HaloColor != labelProperties.HaloColor) return false;
            if (HaloSize != labelProperties.HaloSize) return false;
            if (FrameVisible != labelProperties.FrameVisible) return false;
            if (FrameBgColor != labelProperties.FrameBgColor) return false;
            if (FrameOutlineColor != labelProperties.FrameOutlineColor) return false;
            if (FrameOutlineWidth != labelProperties.FrameOutlineWidth) return false;
            if (FrameOutlineStyle != labelProperties.FrameOutlineStyle) return false;
            // FrameTransparency uses the looser tolerance of 0.001, so 200 and 200.0009 still
            // match.
            if (Math.Abs(FrameTransparency - labelProperties.FrameTransparency) > 0.001) return false;
            if (FramePaddingX != labelProperties.FramePaddingX) return false;
            if (FramePaddingY != labelProperties.FramePaddingY) return false;
            // The scale limits match within 0.0001; for example, a MinScale of 5000 and one of
            // 5000.00008 are equal.
            if (Math.Abs(MinScale - labelProperties.MinScale) > 0.0001) return false;
            if (Math.Abs(MaxScale - labelProperties.MaxScale) > 0.0001) return false;

            return true;
        }
    }
}
