using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace Zentafen.SystemUtils
{
    /// <summary>
    /// Finds PostgreSQL installations through the keys its Windows installer writes
    /// (HKLM\SOFTWARE\PostgreSQL\Installations\*: "Version", "Base Directory"). Where nothing is
    /// found (or there is no registry) the lookups return null.
    /// </summary>
    public static class RegistryUtils
    {
        /// <summary>The bin folder of the installation with the server's major version; without a version, of the newest.</summary>
        public static string GetPostgreSQLBinDir(Version serverVersion = null) => Folder(serverVersion, "bin");

        /// <summary>The lib folder of the installation with the server's major version.</summary>
        public static string GetPostgreSQLLibDir(Version serverVersion) => Folder(serverVersion, "lib");

        private static string Folder(Version serverVersion, string name)
        {
            var install = Installations().Where(i => serverVersion == null || i.Version.Major == serverVersion.Major)
                .OrderByDescending(i => i.Version).FirstOrDefault();
            return install.BaseDir == null ? null : Path.Combine(install.BaseDir, name);
        }

        private static (Version Version, string BaseDir)[] Installations()
        {
            if (!OperatingSystem.IsWindows()) return [];
            using var root = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\PostgreSQL\Installations");
            if (root == null) return [];
            return root.GetSubKeyNames().Select(name =>
            {
                using var key = root.OpenSubKey(name);
                var baseDir = key?.GetValue("Base Directory") as string;
                Version.TryParse(key?.GetValue("Version") as string, out var version);
                return (version ?? new Version(0, 0), baseDir);
            }).Where(i => i.baseDir != null).ToArray();
        }
    }
}
