using System.IO;

namespace Zentafen.SystemUtils
{
    public static partial class StringExtensions
    {
        /// <summary>
        /// The file name cut to at most maxLength characters; with keepExtension the name before the
        /// extension is cut and the extension kept (unless the extension alone is too long).
        /// </summary>
        public static string TrimFileName(this string fileName, int maxLength, bool keepExtension)
        {
            if (fileName == null || fileName.Length <= maxLength)
                return fileName;
            var extension = Path.GetExtension(fileName);
            if (!keepExtension || extension.Length >= maxLength)
                return fileName.Substring(0, maxLength);
            return Path.GetFileNameWithoutExtension(fileName).Substring(0, maxLength - extension.Length) + extension;
        }
    }
}
