/*
 * Base state for models read from a zip archive, namely layer id, file name, the open ZipFile and
 * the separator its entry names use, with helpers to swap or detect path separators.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace Zentafen.IntrasisApp.Engine3D
{
    internal abstract class LoadedIntrasisModel
    {
        internal int LayerId { get; set; }

        internal string FileName { get; set; }
        internal ZipFile ZipFile { get; set; }
        internal string ZipFileDirSeparatorChar { get; set; }

        /// <summary>
        /// Any backslash wins: a\b gives a/b, a/b gives a\b, and a name with neither comes back
        /// unchanged.
        /// </summary>
        internal string SwitchDirSeparatorChar(string fileName)
        {
            var fw = fileName.IndexOf(@"\", StringComparison.Ordinal);
            var bkw = fileName.IndexOf("/", StringComparison.Ordinal);
            if (fw != -1)
            {
                fileName = fileName.Replace(@"\", "/");
            }
            else if (bkw != -1)
            {
                fileName = fileName.Replace("/", @"\");
            }
            return fileName;
        }

        /// <summary>
        /// Returns a backslash when the name has one, else a slash, else null.
        /// </summary>
        internal string GetDirSeparatorChar(string fileName)
        {
            var fw = fileName.IndexOf(@"\", StringComparison.Ordinal);
            var bkw = fileName.IndexOf("/", StringComparison.Ordinal);
            if (fw != -1)
            {
                return @"\";
            }
            if (bkw != -1)
            {
                return "/";
            }

            return null;
        }
    }
}
