using System;
using System.Data;
using System.Linq;
using ClosedXML.Excel;

namespace Zentafen.SystemUtils
{
    /// <summary>Reads and writes .xlsx files (first sheet, a header row, then one row per record).</summary>
    public static class ExcelMgr
    {
        /// <summary>Writes the table to a new workbook; returns the line shown in the status bar.</summary>
        public static string DataTableToExcel(DataTable table, string fileName)
        {
            using var workbook = new XLWorkbook();
            var sheet = workbook.Worksheets.Add(string.IsNullOrEmpty(table.TableName) ? "Sheet1" : table.TableName);
            for (int c = 0; c < table.Columns.Count; c++)
            {
                sheet.Cell(1, c + 1).Value = table.Columns[c].ColumnName;
                for (int r = 0; r < table.Rows.Count; r++)
                {
                    var value = table.Rows[r][c];
                    if (value != DBNull.Value && value != null) sheet.Cell(r + 2, c + 1).Value = XLCellValue.FromObject(value);
                }
            }
            workbook.SaveAs(fileName);
            return $"{table.Rows.Count} rows saved to {fileName}";
        }

        /// <summary>
        /// Reads the first sheet: the first row names the columns; a column whose cells are all
        /// numbers (or all dates) gets that type, any other column is text.
        /// </summary>
        public static DataTable ExcelToDataTable(string fileName)
        {
            using var workbook = new XLWorkbook(fileName);
            var sheet = workbook.Worksheets.First();
            var range = sheet.RangeUsed();
            var table = new DataTable(sheet.Name);
            if (range == null) return table;
            var rows = range.Rows().Skip(1).ToList();
            for (int col = 1; col <= range.ColumnCount(); col++)
            {
                var cells = rows.Select(r => r.Cell(col)).Where(c => !c.IsEmpty()).ToList();
                var type = cells.Count > 0 && cells.All(c => c.DataType == XLDataType.Number) ? typeof(double)
                    : cells.Count > 0 && cells.All(c => c.DataType == XLDataType.DateTime) ? typeof(DateTime) : typeof(string);
                table.Columns.Add(range.FirstRow().Cell(col).GetFormattedString(), type);
            }
            foreach (var row in rows)
            {
                var values = new object[table.Columns.Count];
                for (int c = 0; c < values.Length; c++)
                {
                    var cell = row.Cell(c + 1);
                    values[c] = cell.IsEmpty() ? DBNull.Value
                        : table.Columns[c].DataType == typeof(double) ? cell.GetDouble()
                        : table.Columns[c].DataType == typeof(DateTime) ? cell.GetDateTime() : cell.GetFormattedString();
                }
                table.Rows.Add(values);
            }
            return table;
        }

        /// <summary>
        /// Opens the workbook with the program registered for it (Excel); with
        /// <paramref name="saveAsTable"/> the used range of the first sheet is first made an Excel
        /// table (filter and banded rows).
        /// </summary>
        public static void OpenInExcel(string fileName, bool saveAsTable)
        {
            if (saveAsTable)
            {
                using var workbook = new XLWorkbook(fileName);
                var range = workbook.Worksheets.First().RangeUsed();
                if (range != null && range.RowCount() > 1)
                {
                    range.CreateTable();
                    workbook.Save();
                }
            }
            ExeUtils.OpenFile(fileName);
        }
    }
}
