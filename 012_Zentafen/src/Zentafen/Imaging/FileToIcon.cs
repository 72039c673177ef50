using System;
using System.Drawing;

namespace Zentafen.Imaging
{
    /// <summary>The icon the system shows for a file, as a bitmap.</summary>
    public static class FileToIcon
    {
        /// <summary>
        /// The file's associated icon scaled to size x size; null where the file has none or
        /// the system cannot give one (outside Windows).
        /// </summary>
        public static Bitmap GetImage(string fileName, int size)
        {
            if (!OperatingSystem.IsWindows()) return null;
            using var icon = Icon.ExtractAssociatedIcon(fileName);
            if (icon == null) return null;
            using var bitmap = icon.ToBitmap();
            return new Bitmap(bitmap, size, size);
        }
    }
}
