using System.IO;
using NetTopologySuite.Geometries;
using Xunit;
using Zentafen.Map.Utils;

namespace Zentafen.Tests.Map
{
    public class MapUtilsAppTests
    {
        [Theory]
        [InlineData("1:5000", 5000d)]
        [InlineData(" 1 : 250 ", 250d)]
        [InlineData("1:0", null)]
        [InlineData("1:abc", null)]
        public void MapScaleTextToValue_ReadsScaleOrNull(string text, double? expected) =>
            Assert.Equal(expected, MapUtils.MapScaleTextToValue(text));

        [Fact]
        public void GetSourceDirectory_GivesFolderAboveGeodatabaseAndGeoPackage()
        {
            var folder = Path.Combine("data", "site");
            Assert.Equal(folder, MapUtils.GetSourceDirectory(Path.Combine(folder, "x.gdb", "roads")));
            Assert.Equal(folder, MapUtils.GetSourceDirectory(Path.Combine(folder, "a.gpkg") + "|roads"));
        }

        [Fact]
        public void ApplyZValues_TakesZOnlyFromPointsAtSameXY()
        {
            var line = new LineString(new[] { new CoordinateZ(0, 0, 1), new CoordinateZ(5, 5, 1) });
            MapUtils.ApplyZValues(line, new() { new CoordinateZ(5, 5, 9), new CoordinateZ(1, 1, 7) });
            Assert.Equal(new[] { 1d, 9d }, new[] { line.Coordinates[0].Z, line.Coordinates[1].Z });
        }
    }
}
