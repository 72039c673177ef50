/*
 * Extends SharpZipLib's ZipFile and ZipEntry to enumerate entries, extract one entry to disk and
 * add a folder tree to an archive. Both Extract overloads build a target path under baseDirectory
 * and drop it unless IsInsideDirectory confirms it stays inside that folder. They then create
 * either the directory or the parent folders and the file, copying the entry stream in 4096-byte
 * chunks. Extraction exceptions are logged through Kernel32.DebugLog and rethrown.
 * AddFolderAndContent recurses through subfolders, mapping each disk path to an archive name under
 * baseDir.
 */
using ICSharpCode.SharpZipLib.Zip;
using Zentafen.SystemUtils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ICSharpCode.SharpZipLib.Zip
{
    public static class SharpZipLibExtensions
    {
        public static IEnumerable<ZipEntry> Entries(this ZipFile zip)
        {
            return zip.Cast<ZipEntry>();
        }

        public static void Extract(this ZipEntry ze, ZipFile zip, string baseDirectory)
        {
            try
            {
                var extractName = ze.Name;
                extractName = Zentafen.SystemUtils.Functions.CleanFileName(extractName, '/');

                var nameWithPath = Path.Combine(baseDirectory, extractName);
                // A name that resolves outside baseDirectory, such as "../x.txt" under "C:\out"
                // giving "C:\x.txt", is skipped silently and nothing is written.
                if (!IsInsideDirectory(baseDirectory, nameWithPath)) return;

                if (ze.IsDirectory)
                {
                    Directory.CreateDirectory(nameWithPath);
                    return;
                }

                var directoryName = Path.GetDirectoryName(nameWithPath);
                // GetDirectoryName returns null for a root path, and in that case nothing is
                // extracted.
                if (directoryName == null) return;
                if (!Directory.Exists(directoryName))
                    Directory.CreateDirectory(directoryName);

                using (var stream = zip.GetInputStream(ze))
                using (var streamWriter = File.Create(nameWithPath))
                {
                    int size = 4096;
                    byte[] data = new byte[size];
                    // Read returns 0 at the end of the stream, and size holds the real byte count,
                    // so a final partial chunk is written at its true length.
                    while ((size = stream.Read(data, 0, data.Length)) > 0)
                    {
                        streamWriter.Write(data, 0, size);
                    }
                }
            }
            catch (Exception exception)
            {
                Kernel32.DebugLog(exception.ToString());
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }

        /// <summary>
        /// newName is used as given and is not cleaned as in the other overload, but the
        /// containment check still applies.
        /// </summary>
        public static void Extract(this ZipEntry ze, string newName, ZipFile zip, string baseDirectory)
        {
            try
            {
                var nameWithPath = Path.Combine(baseDirectory, newName);
                if (!IsInsideDirectory(baseDirectory, nameWithPath)) return;

                if (ze.IsDirectory)
                {
                    Directory.CreateDirectory(nameWithPath);
                    return;
                }

                var directoryName = Path.GetDirectoryName(nameWithPath);
                if (directoryName == null) return;
                if (!Directory.Exists(directoryName))
                    Directory.CreateDirectory(directoryName);

                using (var stream = zip.GetInputStream(ze))
                using (var streamWriter = File.Create(nameWithPath))
                {
                    int size = 4096;
                    byte[] data = new byte[size];
                    while ((size = stream.Read(data, 0, data.Length)) > 0)
                    {
                        streamWriter.Write(data, 0, size);
                    }
                }
            }
            catch (Exception exception)
            {
                Kernel32.DebugLog(exception.ToString());
                throw;
            }
        }

        private static bool IsInsideDirectory(string baseDirectory, string path)
        {
            // An empty base means the current directory. Trimming the trailing separator and then
            // appending one keeps "C:\out" from matching a sibling such as "C:\output\a". Case is
            // ignored.
            var basePath = Path.TrimEndingDirectorySeparator(
                Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory));
            var fullPath = Path.TrimEndingDirectorySeparator(Path.GetFullPath(path));

            return string.Equals(fullPath, basePath, StringComparison.OrdinalIgnoreCase)
                || fullPath.StartsWith(basePath + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        public static IEnumerator<ZipEntry> SelectEntries(this ZipFile zip, string directoryPathInArchive)
        {
            foreach (var entry in zip)
            {
                var zipEntry = (ZipEntry)entry;
                // Only direct children match, because the whole directory part must equal the
                // argument.
                if (Path.GetDirectoryName(zipEntry.Name) == directoryPathInArchive)
                    yield return zipEntry;
            }
        }

        public static void AddFolderAndContent(this ZipFile zip, string directoryToAdd, string baseDir)
        {
            var filePaths = Directory.GetFiles(directoryToAdd);
            var subdirPaths = Directory.GetDirectories(directoryToAdd);

            // An empty folder gets an explicit directory entry so that it still appears in the
            // archive, and the trailing backslash marks it as a directory.
            if (filePaths.Length == 0 && subdirPaths.Length == 0)
            {
                var dir = baseDir;
                if (dir[dir.Length - 1] != '\\')
                    dir += '\\';

                zip.AddDirectory(dir);
            }

            foreach (var filePath in filePaths)
            {
                var target = Path.Combine(baseDir, Path.GetFileName(filePath));
                zip.Add(filePath, target);
            }

            foreach (var dir in subdirPaths)
            {
                var target = Path.Combine(baseDir, Path.GetFileName(dir));
                // Archive names build up by level: baseDir "root" and subfolder "img" give
                // "root\img".
                AddFolderAndContent(zip, dir, target);
            }
        }
    }
}
