using System;
using System.IO;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Microsoft.Win32.SafeHandles;
using Zentafen.SharedResources;

namespace Zentafen.SystemUtils
{
    /// <summary>Cursor and image conversions of the map tools and the layout export.</summary>
    public static class ImageUtils
    {
        /// <summary>A Windows Forms cursor from a pack URI (see 028 CursorUtils); null if it is missing.</summary>
        public static System.Windows.Forms.Cursor LoadCursorFromResource(string resourceUri) =>
            CursorUtils.LoadCursorFromResource(resourceUri);

        public static System.Windows.Input.Cursor ToWpfCursor(System.Windows.Forms.Cursor cursor) =>
            cursor == null ? null : CursorInteropHelper.Create(new SafeFileHandle(cursor.Handle, false));

        public static string ImageToBase64(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format)
        {
            using var stream = new MemoryStream();
            image.Save(stream, format);
            return Convert.ToBase64String(stream.ToArray());
        }

        /// <summary>Writes the bitmap as a PNG file.</summary>
        public static void SaveBitmapSource(BitmapSource bitmap, string fileName)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using var stream = File.Create(fileName);
            encoder.Save(stream);
        }

        /// <summary>A GDI+ bitmap of the image (through a PNG in memory, alpha kept).</summary>
        public static System.Drawing.Bitmap ToBitmap(this BitmapSource source)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            using var stream = new MemoryStream();
            encoder.Save(stream);
            using var image = new System.Drawing.Bitmap(stream);
            return new System.Drawing.Bitmap(image);
        }
    }
}
