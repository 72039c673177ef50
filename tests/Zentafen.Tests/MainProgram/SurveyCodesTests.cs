/*
 * Exports the survey codes list for a user of the site to a temporary workbook and reads its first
 * sheet back, once with the base geo-object rows and once without. Export deletes the file even
 * when the export or reading fails, and returns each data row's first eight cells as strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Xunit;
using Zentafen.SystemUtils;
using Zentafen.Tests.DataAccess;

namespace Zentafen.Tests.MainProgram
{
    /// <summary>The main window's "get survey codes" list, written from the site's meta model.</summary>
    [Collection("postgres")]
    public class SurveyCodesTests : IClassFixture<DataAccessSite>
    {
        private readonly DataAccessSite _site;

        public SurveyCodesTests(DataAccessSite site)
        {
            _site = site;
        }

        private List<string[]> Export(bool includeBaseGeoObjectRow)
        {
            // A new GUID per call keeps the two exports in one test from sharing a file.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            try
            {
                var options = new SortedList<string, bool> { { "IncludeBaseGeoObjectRow", includeBaseGeoObjectRow }, { "BgColorEntireClassBlock", false } };
                ExcelMgr.ExportSurveyCodesToExcel(_site.Open("anna", "secret"), file, options);
                using var workbook = new XLWorkbook(file);
                // Skip(1) drops the header row, and GetString gives "" for an empty cell, which
                // the second export's check relies on.
                return workbook.Worksheets.First().RangeUsed().Rows().Skip(1)
                    .Select(r => Enumerable.Range(1, 8).Select(c => r.Cell(c).GetString()).ToArray()).ToList();
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void ClassesWithCodes_GeometryRowsOnlyWhenAsked()
        {
            var rows = Export(true);
            int find = rows.FindIndex(r => r[0] == "Find");
            Assert.Equal("F", rows[find][1]);
            // Indexes 4 and 5 hold the geometry row's type name and its code.
            Assert.Equal(new[] { "Point", "P" }, rows[find].Skip(4).Take(2));
            Assert.Contains(rows, r => r[0] == "Staff" && r[1] == "P");

            rows = Export(false);
            // With the option off, no row has anything in the sixth column, yet Find keeps its
            // code F.
            Assert.All(rows, r => Assert.Equal("", r[5]));
            Assert.Contains(rows, r => r[0] == "Find" && r[1] == "F");
        }
    }
}
