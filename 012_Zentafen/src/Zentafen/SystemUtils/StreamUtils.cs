using System;
using System.IO;

namespace Zentafen.SystemUtils
{
    /// <summary>Reads a text file line by line (UTF-8 unless it has another byte order mark).</summary>
    public class StreamLineReader : StreamReader
    {
        public StreamLineReader(string fileName) : base(fileName, true)
        {
        }
    }

    /// <summary>A read/write stream over a new temporary file that is deleted when the stream is closed.</summary>
    public class TempFileStream : FileStream
    {
        public TempFileStream()
            : base(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose)
        {
        }
    }

    /// <summary>
    /// A format provider that cuts strings to the length given as the format:
    /// <c>string.Format(new StringLimiter(), "{0:20}", text)</c> keeps the first 20 characters.
    /// </summary>
    public class StringLimiter : IFormatProvider, ICustomFormatter
    {
        public object GetFormat(Type formatType) => formatType == typeof(ICustomFormatter) ? this : null;

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg is string text && int.TryParse(format, out int limit) && limit >= 0 && text.Length > limit)
                return text.Substring(0, limit);
            return arg?.ToString() ?? string.Empty;
        }
    }

    public static partial class StringExtensions
    {
        /// <summary>
        /// True when <paramref name="path"/> lies inside <paramref name="baseDirectory"/> (or is it):
        /// both are made full paths and compared without case, whole folder names only.
        /// </summary>
        public static bool IsSubPathOf(this string path, string baseDirectory)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(baseDirectory)) return false;
            static string Norm(string p) => Path.TrimEndingDirectorySeparator(Path.GetFullPath(p).Replace('\\', '/'));
            string full = Norm(path), dir = Norm(baseDirectory);
            return full.Equals(dir, StringComparison.OrdinalIgnoreCase)
                || full.StartsWith(dir.TrimEnd('/') + "/", StringComparison.OrdinalIgnoreCase);
        }
    }
}
