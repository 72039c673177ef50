/*
 * Wraps a .dbf file for object import by loading its contents into ImportedDataTable in the
 * constructor, and throws an IOException when no table can be extracted. The valid and error
 * tables, class and subclass are left for later import steps to set.
 */
using System.IO;
using System.Data;
using System.Globalization;

using Zentafen.Db.Common;
using Zentafen.Import.Utils;
using Zentafen.Translations;

namespace Zentafen.Import.FileImport
{
    public class DbfImportFile : ImportFile, IObjectImportFile
    {
        #region Constructors

        public DbfImportFile(IDbSession dbSession, string fullPath)
            : base(dbSession, fullPath, ImportFileType.Object)
        {
            // Create properties etc
            ObjectFileMapping = new ObjectFileMapping();

            ImportedDataTable = TableIO.DbfToDataTable(fullPath);
            if (ImportedDataTable == null) 
                throw new IOException(string.Format(Strings.UnabletoExtractTabularDataFromFile_0, Path.GetFileName(fullPath)));
        }

        #endregion Constructors

        #region Properties
        /// <summary>
        /// Unlike the Access variant, the mapping and imported table have private setters, so only
        /// the constructor assigns them.
        /// </summary>
        public ObjectFileMapping ObjectFileMapping { get; private set; }
        public DataTable ImportedDataTable { get; private set; }
        public DataTable ValidDataTable { get; set; }
        public DataTable ErrorDataTable { get; set; }
        public IClassDef Class { get; set; }
        public ISubClassDef SubClass { get; set; }

        #endregion Properties

        #region Methods
        public static bool IsValidExtension(string extension)
        {
            // The extension must include the dot; case is ignored.
            return string.Compare(@".dbf", extension, true, CultureInfo.CurrentCulture) == 0;
        }
        #endregion Methods
    }
}
