using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Pen = System.Windows.Media.Pen;
using Point = System.Windows.Point;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;

namespace Zentafen.Imaging
{
    /// <summary>
    /// Colour and image conversions. A colour in the database is an int laid out as a Win32
    /// COLORREF, 0x00BBGGRR (red in the low byte), as the map engine takes it.
    /// </summary>
    public static partial class ImgUtils
    {
        /// <summary>What a symbol preview draws the symbol on.</summary>
        public enum DrawSymbolGeometry
        {
            Background,
            Both,
            Box,
            Center,
            DrawStraightLine,
            DrawZigZagLine,
            Polygon
        }

        /// <summary>Where a class-colour image is shown (see ImageCacheMgr.GetObjectColorImage).</summary>
        public enum ObjectColorImageType
        {
            Small,
            Medium,
            TreeView,
            PointColor,
            Symbol
        }

        private static readonly Random PseudoRandom = new Random(1);

        public static int ColorToDbColorValue(this Color color) => DrawingColorToDbColorValue(System.Drawing.Color.FromArgb(color.R, color.G, color.B));

        public static Color DbColorToColor(this int dbColor)
        {
            var c = DbColorToDrawingColor(dbColor);
            return Color.FromRgb(c.R, c.G, c.B);
        }

        /// <summary>The COLORREF layout itself (System.Drawing colours, so it runs without WPF); alpha is not stored.</summary>
        public static int DrawingColorToDbColorValue(System.Drawing.Color color) => color.R | color.G << 8 | color.B << 16;

        public static System.Drawing.Color DbColorToDrawingColor(int dbColor) =>
            System.Drawing.Color.FromArgb(dbColor & 0xFF, dbColor >> 8 & 0xFF, dbColor >> 16 & 0xFF);

        /// <summary>Dark when the perceived brightness (ITU-R BT.601 weights) is below half.</summary>
        public static bool IsDarkColor(Color color) => 0.299 * color.R + 0.587 * color.G + 0.114 * color.B < 128;

        /// <summary>The next colour of a fixed-seed sequence, so the same run of calls gives the same colours.</summary>
        public static Color GetPseudoRandomColor()
        {
            lock (PseudoRandom)
                return Color.FromRgb((byte)PseudoRandom.Next(256), (byte)PseudoRandom.Next(256), (byte)PseudoRandom.Next(256));
        }

        public static BitmapImage ToBitmapImage(System.Drawing.Image image)
        {
            if (image == null) return null;
            using var stream = new MemoryStream();
            image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            return ImageFromByteArray(stream.ToArray());
        }

        public static BitmapImage ToBitmapImage(this BitmapSource source)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            using var stream = new MemoryStream();
            encoder.Save(stream);
            return ImageFromByteArray(stream.ToArray());
        }

        /// <summary>An SVG file rendered to an image of the given size.</summary>
        public static BitmapImage ToBitmapImage(string fileName, int width, int height) =>
            ToBitmapImage(Svg.SvgDocument.Open(fileName).Draw(width, height));

        /// <summary>Decodes an image held in memory (PNG, JPEG, ...); null for no data.</summary>
        public static BitmapImage ImageFromByteArray(byte[] data)
        {
            if (data == null || data.Length == 0) return null;
            var image = new BitmapImage();
            using (var stream = new MemoryStream(data))
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }
            return image;
        }

        public static BitmapImage GetDefaultFileBitmapImage() => ImageCacheMgr.GetImage("DefaultFile");

        /// <summary>The image scaled to fit a size x size square, keeping its proportions.</summary>
        public static System.Drawing.Image CreateThumbnailImage(byte[] data, int size)
        {
            if (data == null || data.Length == 0) return null;
            using var stream = new MemoryStream(data);
            using var image = System.Drawing.Image.FromStream(stream);
            double scale = Math.Min(1.0, Math.Min((double)size / image.Width, (double)size / image.Height));
            return new System.Drawing.Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
        }

        /// <summary>The icon with a red cross over it, for a layer whose data source is missing.</summary>
        public static BitmapSource MakeIconForBrokenDataSource(BitmapSource icon)
        {
            int width = icon?.PixelWidth ?? 16, height = icon?.PixelHeight ?? 16;
            var visual = new DrawingVisual();
            using (var dc = visual.RenderOpen())
            {
                if (icon != null) dc.DrawImage(icon, new Rect(0, 0, width, height));
                var pen = new Pen(Brushes.Red, Math.Max(2, width / 8.0));
                dc.DrawLine(pen, new Point(width * 0.5, height * 0.5), new Point(width, height));
                dc.DrawLine(pen, new Point(width, height * 0.5), new Point(width * 0.5, height));
            }
            return ImageCacheMgr.Encode(visual, width, height);
        }
    }
}
