/*
 * Checks that a raster counts as georeferenced only once a projection file sits beside it, and
 * that its SRID is then taken from that file.
 */
using System;
using System.IO;
using Zentafen.Import;
using Xunit;

namespace Zentafen.Tests.Import
{
    public class RasterGeoRefTests
    {
        [Fact]
        public void RasterTakesItsCoordinateSystemFromTheProjectionBesideIt()
        {
            var tif = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tif");
            File.WriteAllBytes(tif, new byte[16]);
            // A world file beside the image gives pixel sizes 0.5 and -0.5, no rotation, and then
            // the upper-left position.
            File.WriteAllText(Path.ChangeExtension(tif, ".tfw"), "0.5\n0\n0\n-0.5\n150200.25\n6500100.75\n");
            try
            {
                // The world file alone places the raster but gives no coordinate system, so the
                // check is false.
                Assert.False(ImportUtils.RasterHasGeoRef(tif));

                File.WriteAllText(Path.ChangeExtension(tif, ".prj"),
                    "PROJCS[\"SWEREF99_TM\",GEOGCS[\"GCS_SWEREF99\",DATUM[\"D_SWEREF99\",SPHEROID[\"GRS_1980\",6378137.0,298.257222101]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]],PROJECTION[\"Transverse_Mercator\"],PARAMETER[\"False_Easting\",500000.0],PARAMETER[\"False_Northing\",0.0],PARAMETER[\"Central_Meridian\",15.0],PARAMETER[\"Scale_Factor\",0.9996],PARAMETER[\"Latitude_Of_Origin\",0.0],UNIT[\"Meter\",1.0]]");
                Assert.True(ImportUtils.RasterHasGeoRef(tif));
                // The SWEREF99 TM projection text is matched to EPSG code 3006.
                Assert.Equal(3006, ImportUtils.GetRasterSrid(tif));
            }
            finally
            {
                foreach (var ext in new[] { ".tif", ".tfw", ".prj" })
                    File.Delete(Path.ChangeExtension(tif, ext));
            }
        }
    }
}
