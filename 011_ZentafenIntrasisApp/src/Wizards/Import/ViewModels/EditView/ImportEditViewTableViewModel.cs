/*
 * Builds the two tables shown on the import wizard's table tab from an object import file. The
 * file's error table is shown as it is. The valid rows are copied into a new table whose columns
 * follow the file's field mapping, preceded by Class and Subclass columns filled from the import
 * file's class and subclass.
 */
using System.Data;
using System.Windows.Input;
using Zentafen.Imaging;
using Zentafen.Import.FileImport;
using Zentafen.IntrasisApp.Docking;
using Zentafen.Translations;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels.EditView
{
    public class ImportEditViewTableViewModel : DocumentViewModel
    {
        public ImportEditViewTableViewModel(IObjectImportFile objectImportFile, ICommand closeCommand) : base(Strings.Table, closeCommand,
            ImageCacheMgr.GetImage("table_browse"))
        {
            ErrorTableSource = objectImportFile.ErrorDataTable.DefaultView;
            var validData = objectImportFile.ValidDataTable;

            var mapping = objectImportFile.ObjectFileMapping;
            var importTable = new DataTable(validData.TableName);

            var allMappingNames = mapping.AllMappingNames;
            var allMappings = mapping.AllMappings;
            // When the mapping names an id field, an Id column is added first with the type of the
            // valid table's first column, and the mapping column loop then starts at index 1
            // instead of 0.
            var hasId = false;
            if (!string.IsNullOrEmpty(mapping.IdField))
            {
                hasId = true;
                importTable.Columns.Add(Strings.Id, validData.Columns[0].DataType);
            }
            importTable.Columns.Add(Strings.Class, typeof(string));
            importTable.Columns.Add(Strings.Subclass, typeof(string));
            

            for (var i = (hasId ? 1 : 0); i < allMappings.Count; i++)
            {
                var mapFrom = allMappings[i];
                var mapTo = allMappingNames[i];
                // Each mapped column takes the data type of its source column in the valid table,
                // looked up by the mapping's source name.
                importTable.Columns.Add(mapTo, validData.Columns[mapFrom].DataType);
            }

            foreach (DataRow validRow in validData.Rows)
            {
                var nRow = importTable.NewRow();
                // Every row gets the same class and subclass names, or empty strings when none is
                // set.
                nRow[Strings.Class] = objectImportFile.Class != null ? objectImportFile.Class.Name : string.Empty;
                nRow[Strings.Subclass] = objectImportFile.SubClass != null ? objectImportFile.SubClass.Name : string.Empty;
                for (var i = 0; i < allMappings.Count; i++)
                {
                    var mapFrom = allMappings[i];
                    var mapTo = allMappingNames[i];
                    nRow[mapTo] = validRow[mapFrom];
                }
                importTable.Rows.Add(nRow);
            }

            ImportTableSource = importTable.DefaultView;
        }

        #region Public Properties

        public DataView ImportTableSource { get; }
        public DataView ErrorTableSource { get; }
        
        #endregion Public Properties
    }
}
