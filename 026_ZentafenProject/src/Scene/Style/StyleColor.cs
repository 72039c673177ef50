using System;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace Zentafen.Project.Scene.Style
{
    /// <summary>
    /// A colour of a scene style, stored in the project file as its four bytes.
    /// </summary>
    [Serializable]
    [DataContract(Name = "StyleColor", Namespace = GlobalConsts.INTRASISNAMESPACE)]
    public class StyleColor
    {
        public StyleColor(byte alpha, byte red, byte green, byte blue)
        {
            Alpha = alpha;
            Red = red;
            Green = green;
            Blue = blue;
        }

        public StyleColor(Color color) : this(color.A, color.R, color.G, color.B) { }

        /// <summary>From a database colour value (red in the low byte, then green, then blue).</summary>
        public StyleColor(int dbColor) : this(255, (byte)dbColor, (byte)(dbColor >> 8), (byte)(dbColor >> 16)) { }

        [DataMember] public byte Alpha { get; set; }
        [DataMember] public byte Red { get; set; }
        [DataMember] public byte Green { get; set; }
        [DataMember] public byte Blue { get; set; }

        public Color Color => Color.FromArgb(Alpha, Red, Green, Blue);

        /// <summary>As a database colour value (red in the low byte, then green, then blue).</summary>
        public int Value => Red | Green << 8 | Blue << 16;

        public StyleColor Clone() => new StyleColor(Alpha, Red, Green, Blue);

        /// <summary>The components as 0..1 floats: red, green, blue and, when asked for, alpha.</summary>
        public float[] ToArray(bool withAlpha)
        {
            return withAlpha
                ? new[] { Red / 255f, Green / 255f, Blue / 255f, Alpha / 255f }
                : new[] { Red / 255f, Green / 255f, Blue / 255f };
        }
    }
}
