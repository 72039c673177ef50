using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Zentafen.SystemUtils;

namespace Zentafen.Db.Common
{
    /// <summary>
    /// Name and path helpers for the database layer.
    /// </summary>
    public static partial class UtilFunctions
    {
        // The characters Windows refuses in a file or folder name; databases and their site
        // folders move between Windows and Linux servers, so the stricter set applies everywhere.
        private static readonly char[] InvalidNameChars =
            Path.GetInvalidFileNameChars().Concat("\\/:*?\"<>|").Concat(Enumerable.Range(0, 32).Select(i => (char)i)).Distinct().ToArray();

        /// <summary>
        /// The name with every character that a folder name cannot hold replaced by
        /// <paramref name="replacement"/>, e.g. "a:b" gives "a_b".
        /// </summary>
        public static string MakeValidPath(string name, char replacement)
        {
            return new string(name.Select(c => InvalidNameChars.Contains(c) ? replacement : c).ToArray());
        }

        public static string MakeValidDirectoryName(string name) => MakeValidPath(name, '_').Trim();

        /// <summary>
        /// The host of a UNC path, e.g. "server" for \\server\data\Sites.
        /// </summary>
        public static string HostFromUncPath(string uncPath) =>
            uncPath.TrimStart('\\', '/').Split('\\', '/')[0];

        /// <summary>
        /// The culture's short date and short time patterns together, e.g. "yyyy-MM-dd HH:mm".
        /// </summary>
        public static string GetShortDateTimePattern(this System.Globalization.DateTimeFormatInfo format) =>
            format.ShortDatePattern + " " + format.ShortTimePattern;

        /// <summary>
        /// The time as the current culture writes a short date and time.
        /// </summary>
        public static string GetShortDateTimeString(this DateTime time) =>
            time.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetShortDateTimePattern());

        /// <summary>
        /// True when the text is a well-formed path (absolute or relative).
        /// </summary>
        public static bool IsPathValid(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                return false;
            try
            {
                Path.GetFullPath(path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The UNC form of a path on a mapped network drive (Z:\dir, Z: mapped to \\srv\share, gives
        /// \\srv\share\dir); null when the path is not on a mapped drive (always, off Windows).
        /// </summary>
        public static string MountedDrivePathToUnc(string path)
        {
            if (!OperatingSystem.IsWindows() || string.IsNullOrEmpty(path) || path.Length < 2 || path[1] != ':')
                return null;
            var remote = new StringBuilder(260);
            int length = remote.Capacity;
            if (WNetGetConnection(path.Substring(0, 2), remote, ref length) != 0)
                return null;
            return remote.ToString().TrimEnd('\\') + path.Substring(2);
        }

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetGetConnection(string localName, StringBuilder remoteName, ref int length);

        /// <summary>
        /// Logs how many values each enum holds and which values occur in more than one of them;
        /// returns every value found.
        /// </summary>
        public static HashSet<int> DumpEnumCounts(List<Type> enumTypes)
        {
            var all = new HashSet<int>();
            foreach (var enumType in enumTypes)
            {
                var values = Enum.GetValues(enumType).Cast<object>().Select(Convert.ToInt32).Distinct().ToList();
                var repeated = values.Where(v => !all.Add(v)).ToList();
                Kernel32.DebugLog("{0}: {1} values, {2} already in an earlier enum", enumType.Name, values.Count, repeated.Count);
            }
            return all;
        }

        /// <summary>
        /// The value with a decimal point whatever the culture, e.g. 1.5 gives "1.5" (for SQL
        /// literals and attribute texts).
        /// </summary>
        public static string DoubleToString(double value) => value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
