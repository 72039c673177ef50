using Xunit;
using Zentafen.Map.QGis;

namespace Zentafen.Tests.Map
{
    public class QlrSourcePathTests
    {
        [Theory]
        // an absolute source keeps its GeoPackage layer part; a bare name is taken from the qlr file's folder
        [InlineData("/site/data/roads.gpkg|roads", "/elsewhere/layers.qlr", "data/roads.gpkg|roads")]
        [InlineData("roads.shp", "/site/qlr/layers.qlr", "qlr/roads.shp")]
        public void QlrSourcesBecomeRelativeToTheSite(string dataSource, string qlrFile, string expected) =>
            Assert.Equal(expected, dataSource.UpdateRelativePath("/site", qlrFile));

        [Fact]
        public void AGeoPackageOfAQlrBecomesRelativeToAProjectFolderWithASpace()
        {
            // A QLR group's GeoPackage path written into a .qgs saved in "My maps"-like folders.
            var dir = Directory.CreateTempSubdirectory("qgs project").FullName;
            try
            {
                Assert.Equal("roads.gpkg", QGisUtils.MakeRelativeFilePath(new Uri(dir + "/"), "roads.gpkg"));
            }
            finally
            {
                Directory.Delete(dir);
            }
        }

        [Fact]
        public void AGmlSourceThatDoesNotOpen_GivesNoLayer() =>
            // The single-layer load logs and skips such a layer; it must not throw.
            Assert.Null(new QGisProjectLayersMapLayer { datasource = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".gml") }.GetOgrLayer(null));
    }
}
