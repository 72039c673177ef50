using System;
using System.IO;
using Zentafen.Import.FileImport;
using Zentafen.Translations;
using Xunit;

namespace Zentafen.Tests.Import
{
    public class TxtObjectFileTests
    {
        private static string WriteTemp(string text)
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void TabTextObjectFileReadsIntoItsTable()
        {
            var file = WriteTemp("ZentafenId\tName\tMaterial\n12\tF12\tFlint\n13\tF13\t\n");
            try
            {
                var txt = new TxtImportFile(null, file);

                Assert.Equal(ImportFileType.Object, txt.Type);
                Assert.Equal(new[] { "ZentafenId", "Name", "Material" }, new[] { txt.ImportedDataTable.Columns[0].ColumnName, txt.ImportedDataTable.Columns[1].ColumnName, txt.ImportedDataTable.Columns[2].ColumnName });
                Assert.Equal(2, txt.ImportedDataTable.Rows.Count);
                Assert.Equal(12, Convert.ToInt32(txt.ImportedDataTable.Rows[0]["ZentafenId"]));
                Assert.Equal("Flint", txt.ImportedDataTable.Rows[0]["Material"]);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void TextObjectFileWithANonNumericIdIsRefused()
        {
            var file = WriteTemp("ZentafenId\tName\n12\tF12\nx\tF13\n");
            try
            {
                var ex = Assert.Throws<IOException>(() => new TxtImportFile(null, file));
                Assert.Equal(string.Format(Strings.UnabletoExtractTabularDataFromFile_0, Path.GetFileName(file)), ex.Message);
            }
            finally { File.Delete(file); }
        }
    }
}
