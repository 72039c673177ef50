/*
 * Tests that WmsCapabilities.Parse turns a GetCapabilities document into a layer tree with its
 * version, CRS list, queryable flag, scale range and bounding boxes, and that bounding boxes are
 * chosen and axis-corrected per spatial reference. The shared 1.3.0 Capabilities constant feeds
 * the parsing test and the test of a layer made for a map without projection. The other tests
 * parse inline documents of their own: one checks the GetMap base URL, one is a 1.1.1 document.
 * CreateWmsLayer then derives a layer source's EPSG code and box from the parsed layer.
 */
using Xunit;
using Zentafen.Map.Utils;

namespace Zentafen.Tests.Map
{
    public class WmsCapabilitiesTests
    {
        // WMS 1.3.0: EPSG:4326 boxes come latitude first; the "asia" box below is written so.
        private const string Capabilities = @"<WMS_Capabilities version=""1.3.0"">
  <Service><Title>Test WMS</Title></Service>
  <Capability>
    <Request><GetMap><Format>image/png</Format>
      <DCPType><HTTP><Get><OnlineResource xmlns:xlink=""http://www.w3.org/1999/xlink"" xlink:href=""http://localhost/wms?"" /></Get></HTTP></DCPType>
    </GetMap></Request>
    <Layer>
      <Title>Root</Title>
      <CRS>EPSG:4326</CRS><CRS>EPSG:3857</CRS>
      <Layer queryable=""1"">
        <Name>roads</Name><Title>Roads</Title>
        <EX_GeographicBoundingBox><westBoundLongitude>11</westBoundLongitude><eastBoundLongitude>24</eastBoundLongitude><southBoundLatitude>55</southBoundLatitude><northBoundLatitude>69</northBoundLatitude></EX_GeographicBoundingBox>
        <BoundingBox CRS=""EPSG:3857"" minx=""1224514"" miny=""7361866"" maxx=""2671667"" maxy=""10844454"" />
        <MinScaleDenominator>1000</MinScaleDenominator><MaxScaleDenominator>50000</MaxScaleDenominator>
      </Layer>
      <Layer>
        <Name>asia</Name><Title>Asia</Title>
        <BoundingBox CRS=""EPSG:4326"" minx=""20"" miny=""100"" maxx=""40"" maxy=""120"" />
      </Layer>
    </Layer>
  </Capability>
</WMS_Capabilities>";

        [Fact]
        public void CapabilitiesParseIntoLayersWithBoundingBoxesAndTheAxesAreSwappedWhereTheyMustBe()
        {
            var caps = WmsCapabilities.Parse(Capabilities);

            Assert.Equal("1.3.0", caps.Version);
            // Src is the root layer's CRS list, in the order the CRS elements appear.
            Assert.Equal(new[] { "EPSG:4326", "EPSG:3857" }, caps.Layer.Src);
            var roads = caps.Layer.GetLayerByName("roads");
            // The queryable="1" attribute is read as true.
            Assert.True(roads.Queryable);
            // The geographic box is kept as the plain lat/lon box is: longitude as X.
            var ll = roads.LatLonBoundingBox;
            // The EX_GeographicBoundingBox element has no CRS attribute, yet its
            // west/east/south/north values come back as X 11..24 and Y 55..69 with Srs EPSG:4326.
            Assert.Equal((11d, 55d, 24d, 69d, "EPSG:4326"), (ll.MinX, ll.MinY, ll.MaxX, ll.MaxY, ll.Srs));
            // MaxScaleDenominator 50000 is an inclusive upper bound: 50000 matches, 50001 does
            // not.
            Assert.True(roads.MatchMapScale(50000));
            Assert.False(roads.MatchMapScale(50001));

            // Web Mercator box: it lies inside the projection's area, so it is taken as it is.
            var mercator = roads.ChooseBoundingBox(MapUtils.GetSpatialReference(3857), allowDefault: false, flipIfNeeded: true);
            // The box keeps its XML minx and miny even with flipIfNeeded set.
            Assert.Equal(1224514, mercator.MinX);
            Assert.Equal(7361866, mercator.MinY);

            // Latitude-first geographic box: a "latitude" of 100..120 is outside the world, so the
            // axes are swapped to longitude 100..120, latitude 20..40.
            var asia = caps.Layer.GetLayerByName("asia").GetExtents(MapUtils.GetSpatialReference(4326), flipIfNeeded: true);
            // Traced: the XML gives minx 20, miny 100, maxx 40, maxy 120. A Y of 100 is past 90,
            // so the axes are swapped, giving xMin 100, yMin 20, xMax 120, yMax 40.
            Assert.Equal((100d, 20d, 120d, 40d), (asia.xMin, asia.yMin, asia.xMax, asia.yMax));
            // Roads has no BoundingBox element in EPSG:4326, and with allowDefault false no other
            // box is chosen in its place.
            Assert.Null(roads.ChooseBoundingBox(MapUtils.GetSpatialReference(4326), allowDefault: false));
        }

        [Fact]
        public void AGetMapEndpoint_IsKeptWhenAPostOnlyDcpTypeFollowsIt()
        {
            var caps = WmsCapabilities.Parse(@"<WMS_Capabilities version=""1.3.0""><Capability><Request><GetMap><Format>image/png</Format>
  <DCPType><HTTP><Get><OnlineResource xmlns:xlink=""http://www.w3.org/1999/xlink"" xlink:href=""http://localhost/wms?"" /></Get></HTTP></DCPType>
  <DCPType><HTTP><Post><OnlineResource xmlns:xlink=""http://www.w3.org/1999/xlink"" xlink:href=""http://localhost/wms"" /></Post></HTTP></DCPType>
</GetMap></Request></Capability></WMS_Capabilities>");

            // The expected base URL carries no trailing "?".
            Assert.Equal("http://localhost/wms", caps.BaseUrl);
        }

        [Fact]
        public void AWmsLayerAddedToAMapWithoutProjection_TakesItsFirstBox()
        {
            var caps = WmsCapabilities.Parse(Capabilities);
            // A null spatial reference stands for a map with no projection.
            var source = caps.CreateWmsLayer(caps.Layer.GetLayerByName("roads"), "http://localhost/wms", null, out string error);

            Assert.Null(error);
            // The first and only BoundingBox element of roads is the EPSG:3857 one. Its code and
            // numbers pass unchanged to the source instead of the geographic box.
            Assert.Equal(3857, source.Epsg);
            Assert.Equal((1224514d, 7361866d, 2671667d, 10844454d), (source.BoundingBox.XMin, source.BoundingBox.YMin, source.BoundingBox.XMax, source.BoundingBox.YMax));
        }

        [Fact]
        public void AWmsLayerWithoutABoxInTheMapsProjection_TakesItsLatLonBoxTransformed()
        {
            // WMS 1.1.1: the lat/lon box gives longitude as x.
            var caps = WmsCapabilities.Parse(@"<WMT_MS_Capabilities version=""1.1.1""><Capability>
  <Request><GetMap><Format>image/png</Format></GetMap></Request>
  <Layer><Name>roads</Name><Title>Roads</Title><SRS>EPSG:3857</SRS>
    <LatLonBoundingBox minx=""11"" miny=""55"" maxx=""24"" maxy=""69"" />
    <BoundingBox SRS=""EPSG:4326"" minx=""11"" miny=""55"" maxx=""24"" maxy=""69"" />
  </Layer>
</Capability></WMT_MS_Capabilities>");
            // This 1.1.1 layer uses SRS rather than CRS and has no BoundingBox in EPSG:3857. The
            // map asks for 3857, so the box must come from LatLonBoundingBox, transformed.
            var source = caps.CreateWmsLayer(caps.Layer, "http://localhost/wms", MapUtils.GetSpatialReference(3857), out string error);

            Assert.Null(error);
            // Worked: 11° east projects to about 1224514 m, 24° east to 2671667 m and 55° north to
            // 7361866 m in Web Mercator. These are the same numbers as the 3857 box in the shared
            // constant. The tolerance of 1 allows for rounding.
            Assert.Equal(1224514, source.BoundingBox.XMin, tolerance: 1);
            Assert.Equal(2671667, source.BoundingBox.XMax, tolerance: 1);
            Assert.Equal(7361866, source.BoundingBox.YMin, tolerance: 1);
        }
    }
}
