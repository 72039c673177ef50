/*
 * Checks the conversions between PostGIS EWKB, NetTopologySuite geometries and MapWinGIS shapes.
 * Each round trip goes from EWKB to an NTS geometry, into a shape, back to a geometry with an
 * SRID, out to EWKB and into NTS again. It then compares the SRID, the topology and the Z values.
 */
using System.Linq;
using MapWinGIS;
using NetTopologySuite.IO;
using Xunit;
using Zentafen.Geometry;

namespace Zentafen.Tests.Geometry;

/// <summary>EWKB from PostGIS to NetTopologySuite to a map shape and back, as the map and the
/// database exchange geometries.</summary>
public class GeometryConverterTests
{
    /// <summary>
    /// Builds EWKB as the database would hand it over: the WKT is parsed and the SRID set before
    /// writing, so the bytes carry the SRID.
    /// </summary>
    private static byte[] Ewkb(string wkt, int srid)
    {
        var g = new WKTReader().Read(wkt);
        g.SRID = srid;
        return new PostGisWriter().Write(g);
    }

    [Theory]
    [InlineData("POINT Z (100 200 5)", ShpfileType.SHP_POINTZ)]
    [InlineData("LINESTRING Z (0 0 1, 10 0 2, 10 10 3)", ShpfileType.SHP_POLYLINEZ)]
    [InlineData("POLYGON ((0 0, 0 10, 10 10, 10 0, 0 0), (2 2, 4 2, 4 4, 2 4, 2 2))", ShpfileType.SHP_POLYGON)]
    [InlineData("MULTIPOINT ((1 1), (2 3))", ShpfileType.SHP_MULTIPOINT)]
    [InlineData("MULTILINESTRING ((0 0, 1 1), (5 5, 6 7))", ShpfileType.SHP_POLYLINE)]
    [InlineData("MULTIPOLYGON Z (((0 0 1, 0 5 1, 5 5 1, 5 0 1, 0 0 1)), ((10 10 2, 10 12 2, 12 12 2, 12 10 2, 10 10 2)))", ShpfileType.SHP_POLYGONZ)]
    public void RoundTripKeepsShapeCoordinatesAndSrid(string wkt, ShpfileType expectedType)
    {
        var geometry = GeometryConverter.ToGeoGeometry(Ewkb(wkt, 3006));
        var shape = new Shape();

        Assert.True(shape.ImportFromGeometry(geometry));
        // Input with Z maps to the Z shape types. A polygon with a hole stays SHP_POLYGON, and the
        // multi line case maps to SHP_POLYLINE.
        Assert.Equal(expectedType, shape.ShapeType);

        var back = GeometryConverter.ToGeoGeometry(GeometryConverter.ToPostGIS(shape.ToGeometry(3006)));
        Assert.Equal(3006, back.SRID);
        Assert.True(back.EqualsTopologically(geometry));
        // Z values are sorted so that a change of vertex order does not fail the test. A missing Z
        // counts as 0, so input without Z compares equal whether the result holds NaN or 0.
        Assert.Equal(geometry.Coordinates.Select(c => double.IsNaN(c.Z) ? 0 : c.Z).OrderBy(z => z),
                     back.Coordinates.Select(c => double.IsNaN(c.Z) ? 0 : c.Z).OrderBy(z => z));
    }

    [Fact]
    public void GeometryCollectionIsNotImported()
    {
        var geometry = new WKTReader().Read("GEOMETRYCOLLECTION (POINT (1 1), LINESTRING (0 0, 1 1))");
        var shape = new Shape();
        shape.Create(ShpfileType.SHP_POINT);

        // A collection has no shape type to map to, so the import fails and the shape keeps the
        // type it was created with.
        Assert.False(shape.ImportFromGeometry(geometry));
        Assert.Equal(ShpfileType.SHP_POINT, shape.ShapeType);
    }

    [Fact]
    public void BrokenEwkbGivesNull()
    {
        // Three bytes are not valid EWKB; the converter gives null instead of throwing.
        Assert.Null(GeometryConverter.ToGeoGeometry(new byte[] { 1, 2, 3 }));
    }
}
