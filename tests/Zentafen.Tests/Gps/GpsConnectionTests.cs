using System.Collections.Generic;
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

            connection.ProcessLine("$GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*47\r");

            GpsPosition p = Assert.Single(positions);
            Assert.Equal(48.1173, p.Latitude, 6);
            Assert.Equal(11.516667, p.Longitude, 6);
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
            Assert.True(double.IsNaN(rd.NAP_height));
        }
    }
}
