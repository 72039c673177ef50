/*
 * Feeds NMEA lines to GpsConnection and watches its PositionUpdated event and its Status. It then
 * drives ClsRDnapTrans from ETRS89 coordinates to RD and NAP, first without correction grids and
 * then with grid files written to a temporary folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Zentafen.SystemUtils;

namespace Zentafen.Tests.Gps
{
    public class GpsConnectionTests
    {
        [Fact]
        public void AGgaSentenceWithAFixGivesTheEllipsoidalPosition()
        {
            var connection = new GpsConnection();
            var positions = new List<GpsPosition>();
            connection.PositionUpdated += positions.Add;

            // A GGA sentence with fix quality 1. Positions arrive only through the event, so the
            // list filled by the handler is how the test sees them.
            connection.ProcessLine("$GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*47\r");

            GpsPosition p = Assert.Single(positions);
            // Degrees and minutes become degrees: 4807.038 N is 48 + 7.038/60 = 48.1173, and
            // 01131.000 E is 11 + 31/60 = 11.516667.
            Assert.Equal(48.1173, p.Latitude, 6);
            Assert.Equal(11.516667, p.Longitude, 6);
            // The reported altitude is ellipsoidal: 545.4 above mean sea level plus the geoid
            // separation of 46.9 gives 592.3.
            Assert.Equal(592.3, p.Altitude, 6);
            Assert.Equal(GpsConnectionStatus.ReceivingData, connection.Status);
        }

        [Theory]
        // no fix yet: data is received, no position
        [InlineData("$GPGGA,123519,,,,,0,00,,,M,,M,,*6B", GpsConnectionStatus.ReceivingDataNotLocked)]
        // a checksum that does not match: the sentence is not taken
        [InlineData("$GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*48", GpsConnectionStatus.NotConfigured)]
        public void NoPositionWithoutAFixOrWithABadChecksum(string line, GpsConnectionStatus status)
        {
            var connection = new GpsConnection();
            int positions = 0;
            connection.PositionUpdated += _ => positions++;

            // Neither line yields a position. The first has fix quality 0 and still counts as data
            // received, while the second is rejected on its checksum and leaves the status at
            // NotConfigured.
            connection.ProcessLine(line);

            Assert.Equal(0, positions);
            Assert.Equal(status, connection.Status);
        }

        [Fact]
        // The ETRS89 position of the RD origin by the published Amersfoort-to-ETRS89 parameters (EPSG).
        public void TheRdOriginInEtrs89ProjectsToTheRdFalseOriginWithoutGrids()
        {
            var rd = new ClsRDnapTrans();

            rd.ETRS89_to_RD(52.1553755, 5.3879884, 43.4);

            Assert.InRange(rd.RD_x_lon, 155000 - 2, 155000 + 2);
            Assert.InRange(rd.RD_y_lat, 463000 - 2, 463000 + 2);
            // With no geoid grid loaded the NAP height is NaN, while the plane coordinates are
            // still computed.
            Assert.True(double.IsNaN(rd.NAP_height));
        }

        [Fact]
        public void TheGeoidGridGivesTheNapHeightAndAGridOfTheWrongSizeIsRefused()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            try
            {
                // 481 x 301 points, latitude 50..56 by 0.0125 and longitude 2..8 by 0.02 degrees.
                var points = Enumerable.Range(0, 481).SelectMany(i => Enumerable.Range(0, 301).Select(j => $"{50 + i * 0.0125:F4} {2 + j * 0.02:F2}"));
                // The correction file starts with a header line and holds zero corrections, so the
                // RD result stays near the origin as it does without grids. The geoid file has no
                // header.
                File.WriteAllLines(Path.Combine(dir, "rdcorr.txt"), new[] { "header" }.Concat(points.Select(p => p + " 0 0")));
                File.WriteAllLines(Path.Combine(dir, "geoid.txt"), points.Select(p => p + " 43.25"));
                File.WriteAllLines(Path.Combine(dir, "short.txt"), points.Take(10).Select(p => p + " 43.25"));
                var rd = new ClsRDnapTrans();

                // Each grid must hold 481 × 301 = 144781 points. The short file of 10 points is
                // refused, and the geoid grid loaded before it stays in use, as the height below
                // shows.
                Assert.True(rd.Load_grid_file(Path.Combine(dir, "rdcorr.txt"), 144781, 1));
                Assert.True(rd.Load_grid_file(Path.Combine(dir, "geoid.txt"), 144781, 2));
                Assert.False(rd.Load_grid_file(Path.Combine(dir, "short.txt"), 144781, 2));
                rd.ETRS89_to_RD(52.1553755, 5.3879884, 43.4);

                // The NAP height is the ellipsoidal height less the geoid height: 43.4 − 43.25 =
                // 0.15.
                Assert.Equal(0.15, rd.NAP_height, 6);
                Assert.InRange(rd.RD_x_lon, 155000 - 2, 155000 + 2);
                // Clearing resets the results to NaN, so a later read shows no coordinate left
                // over from the last conversion.
                rd.Rdnaptrans_clear();
                Assert.True(double.IsNaN(rd.RD_x_lon));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
