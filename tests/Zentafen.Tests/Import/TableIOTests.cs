/*
 * Tests TableIO's file conversions. A DataTable with int, string, double and date columns is
 * written as DBF and read back. The read-back table keeps the column names and row count, trims
 * string padding, and turns an empty date back into DBNull. A missing file gives null from both
 * readers. A float maps to OleDbType.Single for the Access export.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using Zentafen.Import.Utils;
using Xunit;

namespace Zentafen.Tests.Import
{
    public class TableIOTests
    {
        [Fact]
        public void DataTableWrittenAsDbfReadsBack()
        {
            // Makes the legacy code-page encodings available in .NET. Without this, asking for one
            // of them by code page fails.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var table = new DataTable("Finds");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Material", typeof(string));
            table.Columns.Add("Depth", typeof(double));
            table.Columns.Add("Found", typeof(DateTime));
            // The trailing spaces are dropped on reading, as DBF pads text fields with them.
            table.Rows.Add(7, "Sherd  ", 0.25, new DateTime(2023, 6, 1));
            table.Rows.Add(12, "Bead", 1.5, DBNull.Value);
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dbf");
            try
            {
                TableIO.DataTableToDbf(table, file);
                var back = TableIO.DbfToDataTable(file);

                Assert.Equal(new[] { "Id", "Material", "Depth", "Found" }, new[] { back.Columns[0].ColumnName, back.Columns[1].ColumnName, back.Columns[2].ColumnName, back.Columns[3].ColumnName });
                Assert.Equal(2, back.Rows.Count);
                Assert.Equal(7, Convert.ToInt32(back.Rows[0]["Id"]));
                Assert.Equal("Sherd", back.Rows[0]["Material"]);
                // The invariant culture keeps the conversion independent of the machine's decimal
                // separator if the value comes back as text.
                Assert.Equal(1.5, Convert.ToDouble(back.Rows[1]["Depth"], System.Globalization.CultureInfo.InvariantCulture));
                Assert.Equal(new DateTime(2023, 6, 1), back.Rows[0]["Found"]);
                Assert.Equal(DBNull.Value, back.Rows[1]["Found"]);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void MissingDbfReadsAsNull()
        {
            // A file that does not exist gives null rather than an exception.
            Assert.Null(TableIO.DbfToDataTable(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dbf")));
        }

        [Fact]
        public void MissingDbfOpensAsNoTable()
        {
            Assert.Null(TableIO.FileToITable(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dbf")));
        }

        [Fact]
        public void FloatColumnsGetTheSingleParameterTypeInTheAccessExport()
        {
            Assert.Equal(System.Data.OleDb.OleDbType.Single, typeof(float).ToOleDataType());
        }
    }
}
