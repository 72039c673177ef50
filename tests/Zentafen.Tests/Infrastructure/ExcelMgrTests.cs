/*
 * Writes a DataTable to an .xlsx file with ExcelMgr and reads it back, checking the names, order,
 * types and values of its columns.
 */
using System;
using System.Data;
using System.IO;
using Zentafen.SystemUtils;
using Xunit;

namespace Zentafen.Tests.Infrastructure
{
    public class ExcelMgrTests
    {
        [Fact]
        public void ExportedTableReadsBackWithItsColumnTypes()
        {
            var table = new DataTable("Finds");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Depth", typeof(double));
            table.Rows.Add(1, "Sherd", 0.25);
            // A text value made of digits and an empty number show what the file keeps.
            table.Rows.Add(2, "007", DBNull.Value);
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            try
            {
                // The returned text reports how many rows were written.
                Assert.Contains("2 rows", ExcelMgr.DataTableToExcel(table, file));
                var back = ExcelMgr.ExcelToDataTable(file);

                Assert.Equal(new[] { "Id", "Name", "Depth" }, new[] { back.Columns[0].ColumnName, back.Columns[1].ColumnName, back.Columns[2].ColumnName });
                // Integer columns come back as double.
                Assert.Equal(typeof(double), back.Columns["Id"].DataType);
                Assert.Equal(typeof(string), back.Columns["Name"].DataType);
                Assert.Equal(2, back.Rows.Count);
                // 007 stays text with its leading zeros because its column is a string column.
                Assert.Equal("007", back.Rows[1]["Name"]);
                Assert.Equal(0.25, back.Rows[0]["Depth"]);
                // An empty cell comes back as DBNull.
                Assert.Equal(DBNull.Value, back.Rows[1]["Depth"]);
            }
            finally { File.Delete(file); }
        }
    }
}
