/*
 * Holds the name, version text and address of one component, and reads an assembly's version in
 * three ways, each trimmed to a number of dot-separated parts by one shared helper.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace Zentafen.SystemUtils
{
    /// <summary>
    /// One third-party component shown in the about box. The version helpers read a loaded
    /// assembly's version and cut it to <c>fieldCount</c> parts ("1.2.3" for 3).
    /// </summary>
    public class SoftwareInfo
    {
        public SoftwareInfo(string name, string version, string url)
        {
            Name = name;
            Version = version;
            Url = url;
        }

        public string Name { get; }

        public string Version { get; }

        public string Url { get; }

        public static string GetAssemblyVersion(Type type, int fieldCount = 4)
        {
            // Version is null only when the assembly name carries none; Cut then gives an empty
            // string.
            return Cut(type.Assembly.GetName().Version?.ToString(), fieldCount);
        }

        public static string GetAssemblyFileVersion(Type type, int fieldCount = 4)
        {
            var version = type.Assembly.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version;
            // Without a file version attribute the version is read from the file on disk, which is
            // possible only when the assembly has a location.
            if (version == null && !string.IsNullOrEmpty(type.Assembly.Location))
                version = FileVersionInfo.GetVersionInfo(type.Assembly.Location).FileVersion;
            return Cut(version, fieldCount);
        }

        /// <summary>The informational version without a "+commit" suffix.</summary>
        public static string GetAssemblyInfoVersion(Type type, int fieldCount = 4)
        {
            var version = type.Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
            // For "2.1.0+abc" and fieldCount 2, the split leaves "2.1.0" and Cut gives "2.1";
            // without the attribute the assembly version is used.
            return version == null ? GetAssemblyVersion(type, fieldCount) : Cut(version.Split('+')[0], fieldCount);
        }

        private static string Cut(string version, int fieldCount)
        {
            if (version == null) return string.Empty;
            var parts = version.Split('.');
            // A fieldCount larger than the number of parts keeps them all, and 0 gives an empty
            // string.
            return string.Join(".", parts, 0, Math.Min(fieldCount, parts.Length));
        }
    }
}
