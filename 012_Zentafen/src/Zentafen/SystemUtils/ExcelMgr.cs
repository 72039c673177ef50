using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ClosedXML.Excel;
using Zentafen.Db.Common;
using Zentafen.Imaging;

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

        /// <summary>
        /// Writes the survey codes of the database's visible classes: per class its symbols (the
        /// geometry code with the symbol code), then each subclass with its code. Options:
        /// IncludeBaseGeoObjectRow adds a row per geometry type of the class before its symbols;
        /// BgColorEntireClassBlock gives every row of a class the class colour, not only its first.
        /// </summary>
        public static void ExportSurveyCodesToExcel(IDbSession dbSession, string fileName, SortedList<string, bool> options)
        {
            bool includeBaseGeoObjectRow = options.TryGetValue("IncludeBaseGeoObjectRow", out var b) && b;
            bool colorEntireBlock = options.TryGetValue("BgColorEntireClassBlock", out var c) && c;
            using var workbook = new XLWorkbook();
            var sheet = workbook.Worksheets.Add("Survey codes");
            string[] header = { "Class", "Class code", "Subclass", "Subclass code", "Geometry", "Geometry code", "Symbol", "Symbol code" };
            for (int i = 0; i < header.Length; i++)
                sheet.Cell(1, i + 1).Value = header[i];
            int row = 2;
            foreach (var classDef in dbSession.DbFacade.LoadClassDefs().Where(cd => cd.ObjectDef.IsVisible).OrderBy(cd => cd.ObjectDef.Code).ThenBy(cd => cd.Name))
            {
                var rows = new List<string[]>();
                foreach (var geoDef in includeBaseGeoObjectRow ? classDef.ObjectDef.GeoObjectDefs : new List<IGeoObjectDef>())
                    rows.Add(new[] { "", "", "", "", geoDef.Definition?.Name ?? geoDef.Type, geoDef.Code, "", "" });
                foreach (var symbolDef in classDef.SymbolDefs.OrderBy(sd => sd.CompositeCode))
                    rows.Add(new[] { "", "", "", "", symbolDef.GeoDef?.Definition?.Name ?? symbolDef.GeoDef?.Type, symbolDef.GeoDef?.Code, symbolDef.Definition?.Name, symbolDef.CompositeCode });
                foreach (var subClassDef in classDef.SubClassDefs.Where(sc => sc.ObjectDef.IsVisible).OrderBy(sc => sc.ObjectDef.Code))
                    rows.Add(new[] { "", "", subClassDef.Name, subClassDef.ObjectDef.Code, "", "", "", "" });
                if (rows.Count == 0)
                    rows.Add(new string[header.Length]);
                rows[0][0] = classDef.Name;
                rows[0][1] = classDef.ObjectDef.Code;
                var color = ImgUtils.DbColorToDrawingColor(classDef.ObjectDef.Color);
                int first = row;
                foreach (var values in rows)
                {
                    for (int i = 0; i < values.Length; i++)
                        sheet.Cell(row, i + 1).Value = values[i];
                    row++;
                }
                var block = colorEntireBlock ? sheet.Range(first, 1, row - 1, header.Length) : sheet.Range(first, 1, first, header.Length);
                block.Style.Fill.BackgroundColor = XLColor.FromArgb(color.R, color.G, color.B);
            }
            workbook.SaveAs(fileName);
        }
    }
}
