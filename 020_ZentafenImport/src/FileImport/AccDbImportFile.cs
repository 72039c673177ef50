/*
 * Wraps an Access database for object import. The constructor lists its tables with the given
 * password, keeps their names in TableNames and loads only the first table into ImportedDataTable.
 * It throws an IOException when no table is listed or the first table cannot be read, so
 * construction succeeds only with imported data in place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;

using Zentafen.Db.Common;
using Zentafen.Import.Utils;
using Zentafen.Translations;

namespace Zentafen.Import.FileImport
{
    public class AccDbImportFile : ImportFile, IObjectImportFile
    {
        #region Constructors

        public AccDbImportFile(IDbSession dbSession, string fullPath, string password)
            : base(dbSession, fullPath, ImportFileType.Object)
        {
            // Create properties etc
            ObjectFileMapping = new ObjectFileMapping();
            
            var tableNames = TableIO.AccdbListTables(fullPath, password);
            TableNames = tableNames;

            if (tableNames.Count == 0)
                throw new IOException(String.Format(Strings.UnabletoExtractTabularDataFromFile_0, Path.GetFileName(fullPath)));

            // Only the first listed table is loaded; the other names stay available in TableNames.
            ImportedDataTable = TableIO.AccdbToDataTable(fullPath, tableNames[0], password);

            if (ImportedDataTable == null)
                throw new IOException(String.Format(Strings.UnabletoExtractTabularDataFromFile_0, Path.GetFileName(fullPath)));
        }

        #endregion Constructors

        #region Properties
        public ObjectFileMapping ObjectFileMapping { get; }
        public DataTable ImportedDataTable { get; set; }
        public DataTable ValidDataTable { get; set; }
        public DataTable ErrorDataTable { get; set; }
        public IClassDef Class { get; set; }
        public ISubClassDef SubClass { get; set; }
        
        public List<String> TableNames { get; set; }
        #endregion Properties

        #region Methods
        public static bool IsValidExtension(string extension)
        {
            // The comparison includes the leading dot and ignores case, so ".ACCDB" matches and
            // "accdb" does not.
            return String.Compare(@".accdb", extension, true, CultureInfo.CurrentCulture) == 0;
        }
        #endregion Methods
    }
}
