/*
 * Builds a file path from an optional folder, an optional Environment.SpecialFolder and a file
 * name. The path is worked out again on every read of FullFileName, so the special folder is
 * looked up at that moment.
 */
using System;
using System.IO;

namespace Zentafen.LicenseEngine
{
    internal class FileDesc
    {
        internal FileDesc(string? folder, Environment.SpecialFolder? specialFolder, string fileName)
        {
            Folder = folder;
            SpecialFolder = specialFolder;
            FileName = fileName;
        }

        string? Folder { get; }
        Environment.SpecialFolder? SpecialFolder { get; }
        string FileName { get; }

        internal string FullFileName { get { return GetFullFileName(); } }

        /// <summary>
        /// With both parts set, the folder goes under the special folder, so ApplicationData, "x"
        /// and "a.lic" give &lt;AppData&gt;\x\a.lic. With neither set, the bare name is returned as
        /// a relative path.
        /// </summary>
        private string GetFullFileName()
        {
            if (Folder != null && !SpecialFolder.HasValue) {
                return Path.Combine(Folder, FileName);
            }
            if (SpecialFolder.HasValue && Folder == null) {
                return Path.Combine(Environment.GetFolderPath(SpecialFolder.Value), FileName);
            }
            if (Folder != null && SpecialFolder.HasValue) {
                return Path.Combine(Environment.GetFolderPath(SpecialFolder.Value), Folder, FileName);
            }

            return FileName;
        }
    }
}
