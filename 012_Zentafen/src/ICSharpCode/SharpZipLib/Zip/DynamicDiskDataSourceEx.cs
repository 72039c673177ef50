using System;
using System.IO;
using Zentafen.SystemUtils;

namespace ICSharpCode.SharpZipLib.Zip
{
    /// <summary>
    /// An implementation of <see cref="IDynamicDataSource">dynamic data source</see> that gets data
    /// from a file on disk.
    /// </summary>
    public class DynamicDiskDataSourceEx : IDynamicDataSource
    {
        #region IDynamicDataSource Members

        /// <summary>
        /// Retrieve a data source for a user entry.
        /// </summary>
        /// <param name="entry">The <see cref="ZipEntry" /> to get source for.</param>
        /// <param name="name">The value of the `name` parameter passed to <see cref="IDynamicDataSource.GetSource" />.</param>
        /// <returns>Returns a usable <see cref="Stream" /> for the entry, or null if no source is available.</returns>
        public Stream GetSource(ZipEntry entry, string name)
        {
            // Null means no source; a file that cannot be opened is logged and also yields null.
            Stream result = null;
            if (name != null)
            {
                try
                {
                    // Shared read, write and delete access lets the archive be built while other
                    // processes still have the file open.
                    result = File.Open(name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
                }
                catch (Exception exception)
                {
                    Kernel32.DebugLog(exception.ToString());
                }
            }

            return result;
        }

        #endregion
    }
}
