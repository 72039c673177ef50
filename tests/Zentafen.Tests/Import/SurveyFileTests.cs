/*
 * Reads tab-separated survey files through XyzImportFile, turns survey points into a polygon with
 * ImportUtils.ImportPointsToAo, and checks M values with GeometryMValidator.
 */
using System;
using System.IO;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.Import;
using Zentafen.Import.FileImport;
using Xunit;

namespace Zentafen.Tests.Import
{
    public class SurveyFileTests
    {
        private static string WriteTemp(string ext, string text)
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ext);
            File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void XyzFileReadsIntoItsTable()
        {
            var file = WriteTemp(".xyz", "1\tF12\t6500100.5\t150200.25\t12.5\n2\tF12\t6500101\t150201\t12.75\n");
            try
            {
                // The constructor reads the file, so the type, the error list and the table are
                // filled as soon as it returns.
                var xyz = new XyzImportFile(null, file);

                Assert.Equal(ImportFileType.Survey, xyz.Type);
                Assert.Empty(xyz.ErrorList);
                Assert.Equal(2, xyz.ImportedDataTable.Rows.Count);
                var row = xyz.ImportedDataTable.Rows[0];
                Assert.Equal(1, row["ID"]);
                Assert.Equal("F12", row["CODE"]);
                // The fourth field lands in Y and the fifth in Z, and values are stored as
                // numbers, not text.
                Assert.Equal(150200.25, row["Y"]);
                Assert.Equal(12.75, xyz.ImportedDataTable.Rows[1]["Z"]);
            }
            finally { File.Delete(file); }
        }

        [Theory]
        [InlineData("1\tF12\t6500100.5\t150200.25\n")]        // a field short
        [InlineData("x\tF12\t6500100.5\t150200.25\t12.5\n")]  // id not a number
        [InlineData("1\tF12\t6500100.5\tnorth\t12.5\n")]      // coordinate not a number
        public void XyzFileWithABadRowIsRefused(string text)
        {
            // A valid row comes before the bad one, so a single bad row refuses the whole file
            // instead of being skipped.
            var file = WriteTemp(".xyz", "1\tF12\t6500100.5\t150200.25\t12.5\n" + text);
            try
            {
                var ex = Assert.Throws<IOException>(() => new XyzImportFile(null, file));
                // The exception message names the file, so the failing file can be told apart from
                // others.
                Assert.Contains(Path.GetFileName(file), ex.Message);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void SurveyPointsBecomeAClosedPolygonWhoseMValuesPassTheCheck()
        {
            // Three corners of a right triangle with legs 4 and 3, shifted into projected
            // coordinates, each with Z 12.5 and ids 1 to 3.
            var points = new[] { (0.0, 0.0), (4.0, 0.0), (4.0, 3.0) }.Select((c, i) => new Point(i + 1) { X = 150200 + c.Item1, Y = 6500100 + c.Item2, Z = 12.5 }).ToList();

            var polygon = ImportUtils.ImportPointsToAo(points, GeoObjectType.Polygon, 3006).Single();

            // Area is 4 × 3 / 2 = 6, and the SRID passed in is kept on the result.
            Assert.Equal(("Polygon", 3006, 6.0), (polygon.GeometryType, polygon.SRID, polygon.Area));
            // There are four points because the ring is closed by repeating the first one.
            Assert.Equal(4, polygon.NumPoints);
            Assert.True(new GeometryMValidator().ValidateGeometry(polygon, out var message), message);
        }

        [Fact]
        public void ALineWithMAndNoZ_HasItsMValuesChecked()
        {
            var reader = new NetTopologySuite.IO.WKTReader();
            var validator = new GeometryMValidator();

            Assert.True(validator.ValidateGeometry(reader.Read("LINESTRING M (0 0 111, 4 0 214)"), out var message), message);
            // A second M value of 512 fails, and the message names the figure at fault together
            // with its value.
            Assert.False(validator.ValidateGeometry(reader.Read("LINESTRING M (0 0 111, 4 0 512)"), out message));
            Assert.Equal("Third figure is invalid (5)", message);
        }
    }
}
