using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Pen = System.Windows.Media.Pen;
using Point = System.Windows.Point;
using Brushes = System.Windows.Media.Brushes;

namespace Zentafen.Imaging
{
    /// <summary>
    /// The program's icons by name, from the image resources the application registers with
    /// <see cref="SetResources"/>; each is made once and frozen. A name with no image gets a
    /// blank 16x16 placeholder.
    /// </summary>
    public static class ImageCacheMgr
    {
        private static readonly Dictionary<string, BitmapImage> Cache = new Dictionary<string, BitmapImage>();
        private static ResourceDictionary _resources;

        public static void SetResources(ResourceDictionary resources)
        {
            lock (Cache) _resources = resources;
        }

        public static BitmapImage GetImage(string key)
        {
            lock (Cache)
            {
                if (Cache.TryGetValue(key, out var image)) return image;
                image = _resources?[key] as BitmapImage; // the indexer also searches the merged dictionaries
                image ??= Encode(new DrawingVisual(), 16, 16);
                if (image.CanFreeze) image.Freeze();
                return Cache[key] = image;
            }
        }

        /// <summary>
        /// A square (a disc for PointColor) in a class colour from the database, sized for where it is
        /// shown: 16 px, 24 px for Medium, 12 px for Symbol.
        /// </summary>
        public static BitmapImage GetObjectColorImage(int dbColor, ImgUtils.ObjectColorImageType type)
        {
            var key = $"#{dbColor}:{type}";
            lock (Cache)
            {
                if (Cache.TryGetValue(key, out var image)) return image;
                int size = type == ImgUtils.ObjectColorImageType.Medium ? 24 : type == ImgUtils.ObjectColorImageType.Symbol ? 12 : 16;
                var visual = new DrawingVisual();
                using (var dc = visual.RenderOpen())
                {
                    var brush = new SolidColorBrush(ImgUtils.DbColorToColor(dbColor));
                    var pen = new Pen(Brushes.Black, 1);
                    if (type == ImgUtils.ObjectColorImageType.PointColor)
                        dc.DrawEllipse(brush, pen, new Point(size / 2.0, size / 2.0), size / 2.0 - 2, size / 2.0 - 2);
                    else
                        dc.DrawRectangle(brush, pen, new Rect(1.5, 1.5, size - 3, size - 3));
                }
                image = Encode(visual, size, size);
                image.Freeze();
                return Cache[key] = image;
            }
        }

        /// <summary>Renders the visual into a PNG-backed BitmapImage.</summary>
        internal static BitmapImage Encode(Visual visual, int width, int height)
        {
            var target = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            target.Render(visual);
            return ImgUtils.ToBitmapImage(target);
        }
    }
}
