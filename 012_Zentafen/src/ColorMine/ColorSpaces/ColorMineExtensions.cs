/*
 * Converts colours between the ColorMine colour-space types, the WPF and System.Drawing colour
 * structs, and a packed integer with red in the low byte, green in the next and blue in the third.
 * Any other colour space is first converted with To<Rgb>(), and Compare also turns both sides into
 * HSV. Alpha is always set to 255.
 */
using System;
using CC = System.Drawing.Color;
using CM = System.Windows.Media.Color;

namespace ColorMine.ColorSpaces
{
    public static class ColorMineExtensions
    {
        public static System.Drawing.Color ToDrawColor(this IRgb color)
        {
            return CC.FromArgb(255, (int)color.R, (int)color.G, (int)color.B);
        }

        public static System.Windows.Media.Color ToColor(this IRgb color)
        {
            return CM.FromArgb(255, (byte)color.R, (byte)color.G, (byte)color.B);
        }

        public static System.Windows.Media.Color ToColor(this IColorSpace color)
        {
            var c = color.To<Rgb>();

            return CM.FromArgb(255, (byte)c.R, (byte)c.G, (byte)c.B);
        }

        public static IRgb ToRgb(this int dbColor)
        {
            int r, g, b;
            GetRgb(dbColor, out r, out g, out b);

            return new Rgb { R = r, G = g, B = b };
        }

        public static int ToDbColor(this IRgb rgb)
        {
            // Example: R=1, G=2, B=3 packs to 0x030201, which is 197121; GetRgb reverses this.
            return ((int)rgb.B << 16) + ((int)rgb.G << 8) + (int)rgb.R;
        }

        public static int ToDbColor(this IColorSpace color)
        {
            var c = color.To<Rgb>();
            return ((int)c.B << 16) + ((int)c.G << 8) + (int)c.R;
        }

        public static void GetRgb(int color, out int r, out int g, out int b)
        {
            // Negative input is treated as 0, so it decodes to black, and bits above the third
            // byte are ignored.
            if (color < 0)
                color = 0;
            r = color & 0xFF;
            g = (color & 0xFF00) / 0x100;
            b = (color & 0xFF0000) / 0x10000;
        }

        public static double Compare(this IColorSpace color1, IColorSpace color2)
        {
            var hsv1 = new Hsv();
            hsv1.Initialize(color1.To<Rgb>());

            var hsv2 = new Hsv();
            hsv2.Initialize(color2.To<Rgb>());

            // Plain sum of absolute H, S and V differences with no weighting; 0 means the two HSV
            // values are identical.
            return Math.Abs(hsv1.H - hsv2.H) + Math.Abs(hsv1.S - hsv2.S) + Math.Abs(hsv1.V - hsv2.V);
        }
    }
}
