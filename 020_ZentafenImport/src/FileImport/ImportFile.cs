/*
 * Base for the import file types. It holds the database session, path and file type, plus a fresh
 * ErrorList per instance. FixFileName lets a subclass map a side-car extension back to the main
 * file before the base constructor stores the path.
 */
using System;
using System.IO;

using Zentafen.Db.Common;

namespace Zentafen.Import.FileImport
{
    public abstract class ImportFile : IImportFile
    {
        protected readonly IDbSession _dbSession;

        protected ImportFile(IDbSession dbSession, string fullPath, ImportFileType fileType)
        {
            _dbSession = dbSession;
            FullPath = fullPath;
            Type = fileType;
            this.ErrorList = new ErrorList();
        }

        public string FullPath { get; set; }
        public ImportFileType Type { get; set; }
        public double Size
        {
            get
            {
                // The file is read on every access and the size is given in mebibytes: 3,145,728
                // bytes / 1,048,576 gives 3.0. FileInfo.Length throws when no file exists at
                // FullPath.
                var fi = new FileInfo(FullPath);
                return fi.Length / 1048576.0;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public ErrorList ErrorList { get; private set; }

        /// <summary>
        /// Writes the result back through ref and also returns it, so it can be used inside a
        /// base-constructor call while still updating the caller's variable.
        /// </summary>
        protected static string FixFileName(ref string fileName, string primaryExt, string secondaryExt)
        {
            // The name is lower-cased but secondaryExt is not, so only a lower-case secondaryExt
            // can match. For example, "Map.GIF.AUX.XML" with ".gif" and ".gif.aux.xml" becomes
            // "Map.gif".
            if (fileName.ToLower().EndsWith(secondaryExt))
            {
                var s = fileName.Substring(0, fileName.Length - secondaryExt.Length);
                fileName = s + primaryExt;
            }

            return fileName;
        }
    }
}
