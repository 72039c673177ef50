using System;
using System.IO;
using System.Reflection;

namespace Zentafen.SystemUtils
{
    /// <summary>
    /// The version of this build, read from the library's assembly version
    /// (Major.Minor.Build.Revision; the revision is the commit number the build was made from).
    /// </summary>
    public static class VersionInfo
    {
        private static readonly Assembly Assembly = typeof(VersionInfo).Assembly;
        private static readonly Version Version = Assembly.GetName().Version ?? new Version(0, 0, 0, 0);

        /// <summary>The oldest database revision this build opens (0 = unknown is handled by the callers).</summary>
        public const int MinSupportedRevision = 1;

        public static int MajorIntrasisVersion => Version.Major;

        public static int MinorIntrasisVersion => Version.Minor;

        public static int GitCommitRevision => Math.Max(Version.Revision, 0);

        /// <summary>When the library was built (the time its file was written).</summary>
        public static DateTime GitCommitDateTime =>
            string.IsNullOrEmpty(Assembly.Location) ? DateTime.MinValue : File.GetLastWriteTime(Assembly.Location);

        /// <summary>"Major.Minor.Build", as the licence keys and the about box show it.</summary>
        public static string GetVersion() => Version.ToString(3);

        public static string GetFullVersion() => $"{GetVersion()}.{GitCommitRevision}";
    }

    /// <summary>The program version saved in a project file.</summary>
    public class XmlVersionInfo
    {
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Revision { get; set; }
        public int DatabaseModel { get; set; }

        /// <summary>Sets the numbers to those of the running program.</summary>
        public void Refresh()
        {
            Major = VersionInfo.MajorIntrasisVersion;
            Minor = VersionInfo.MinorIntrasisVersion;
            Revision = VersionInfo.GitCommitRevision;
        }
    }
}
