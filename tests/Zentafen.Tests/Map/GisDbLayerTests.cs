/*
 * Seeds a small site database with raw SQL, then reads it back through database layers. The
 * fixture's database is shared while the constructor runs for every test, so each seed statement
 * must be safe to repeat. Each test builds a LayerDef, wraps it in a DbLayer over the GisDb, and
 * reads its rows through the layer's reader. The checks cover public ids, attribute text, geometry
 * and layer metadata.
 */
using Coordinate = NetTopologySuite.Geometries.Coordinate;
using WKBReader = NetTopologySuite.IO.WKBReader;
using Npgsql;
using Xunit;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Tests.DataCore;

namespace Zentafen.Tests.Map
{
    /// <summary>
    /// Database layers as a GIS view and the database view load them (GisDb, LayerDef, DbLayer,
    /// DbLayerReader) from a site database made by the data-core code: class Find with an integer
    /// attribute Depth; find 200 (Depth 12) has a point, find 201 a polygon; find 200 also has a
    /// historic point.
    /// </summary>
    [Collection("postgres")]
    public class GisDbLayerTests : IClassFixture<SiteDatabase>
    {
        /// <summary>
        /// Built in each constructor from a connection string aimed at the site database, and used
        /// to make every DbLayer.
        /// </summary>
        private readonly GisDb _gisDb;

        public GisDbLayerTests(SiteDatabase site)
        {
            // Keyed rows use ON CONFLICT DO NOTHING. The GeoRel rows give no key, so they are
            // guarded by row count instead: the first links object 1 to geo object 3 only when
            // GeoRel is empty, and the second links object 2 to geo object 4 only when exactly one
            // row exists. On later runs the count is 2, so neither adds a row.
            using (var c = site.Server.Open(site.Name))
                new NpgsqlCommand(
                    "INSERT INTO \"Definition\" (\"MetaId\", \"Name\") VALUES (1, 'Find'), (2, 'Depth') ON CONFLICT DO NOTHING;" +
                    "INSERT INTO \"ObjectDef\" (\"MetaId\") VALUES (1) ON CONFLICT DO NOTHING; INSERT INTO \"ClassDef\" (\"MetaId\") VALUES (1) ON CONFLICT DO NOTHING;" +
                    "INSERT INTO \"AttributeDef\" (\"MetaId\", \"Label\", \"DataType\") VALUES (2, 'Depth', 'Integer') ON CONFLICT DO NOTHING;" +
                    "INSERT INTO \"AttributeMember\" (\"AttributeMemberId\", \"ObjectDefId\", \"AttributeDefId\") VALUES (1, 1, 2) ON CONFLICT DO NOTHING;" +
                    "INSERT INTO \"Object\" (\"ObjectId\", \"ClassId\", \"PublicId\", \"Name\") VALUES (1, 1, 200, 'Pit'), (2, 1, 201, 'Wall'), (3, 1, 900, NULL), (4, 1, 901, NULL) ON CONFLICT DO NOTHING;" +
                    "INSERT INTO \"Attribute\" (\"AttributeId\", \"ObjectId\", \"MetaId\") VALUES (1, 1, 2) ON CONFLICT DO NOTHING;" +
                    "INSERT INTO \"AttributeValue\" (\"AttributeValueId\", \"AttributeId\", \"Value\") VALUES (1, 1, '12') ON CONFLICT DO NOTHING;" +
                    "INSERT INTO \"GeoObject\" (\"ObjectId\", the_geom) VALUES (3, 'POINT(10 20)'), (4, 'POLYGON((0 0, 4 0, 4 4, 0 0))') ON CONFLICT DO NOTHING;" +
                    "INSERT INTO \"GeoRel\" (\"ObjectId\", \"GeoObjectId\") SELECT 1, 3 WHERE NOT EXISTS (SELECT 1 FROM \"GeoRel\");" +
                    "INSERT INTO \"GeoRel\" (\"ObjectId\", \"GeoObjectId\") SELECT 2, 4 WHERE (SELECT count(*) FROM \"GeoRel\") = 1;" +
                    "INSERT INTO \"Event\" (\"EventId\", \"ObjectId\") VALUES (1, 1) ON CONFLICT DO NOTHING;" +
                    "INSERT INTO \"HistoricGeoObject\" (\"Id\", \"ObjectId\", \"EventId\", the_geom) VALUES (1, 1, 1, 'POINT(11 21)') ON CONFLICT DO NOTHING;", c).ExecuteNonQuery();
            // Setting Database sends GisDb to the site's own database rather than the server's
            // default one.
            var b = site.Server.Builder;
            b.Database = site.Name;
            _gisDb = GisDb.GetGisDbForConnectionString(b.ConnectionString);
        }

        /// <summary>Each row's public id, the text of one more column (if named) and its geometry.</summary>
        private static List<(int publicId, string value, NetTopologySuite.Geometries.Geometry geom)> Read(DbLayer layer, string column = null)
        {
            // ExecuteSql must run before Read. The geometry column arrives as WKB bytes, and the
            // one extra column is read as text only when a name is given.
            var reader = layer.ReadLayer();
            reader.ExecuteSql();
            var rows = new List<(int, string, NetTopologySuite.Geometries.Geometry)>();
            while (reader.Read())
                rows.Add((reader.GetInt32(reader.GetOrdinal("PublicId")), column == null ? null : reader.ReadAsString(reader.GetOrdinal(column)),
                    new WKBReader().Read(reader.GetBinaryGeom())));
            reader.Close();
            return rows;
        }

        [Fact]
        public void ClassLayer_ReadsObjectsOfItsGeometryType_WithAttributeColumns()
        {
            // A class layer of a GIS view. Its geometry types come from the database.
            Assert.Equal(new[] { GeometryType.Point, GeometryType.Polygon }, _gisDb.ClassGeometries[1].OrderBy(g => g));

            // Of the class's two objects only public id 200 has a point, so the point layer yields
            // one row: Depth "12" at (10 20).
            var layer = new DbLayer(_gisDb, new LayerDef("x.idf", "Find", 1, GeometryType.Point), GeometryType.Point, true);
            var row = Assert.Single(Read(layer, "Depth"));
            Assert.Equal(200, row.publicId);
            Assert.Equal("12", row.value);
            Assert.Equal(new Coordinate(10, 20), row.geom.Coordinate);
            Assert.StartsWith("Find (", layer.Name);
            var depth = layer.ListColumns().Single(c => c.Name == "Depth");
            // Depth comes from AttributeDef MetaId 2, which is joined to class 1 through
            // AttributeMember.
            Assert.Equal((AttributeType.Class, 2), (depth.AttributeType, depth.MetaId));

            // A public-id filter keeps only the listed objects.
            var filtered = new LayerDef("x.idf", "Find", 1, GeometryType.Point) { FilterById = [201], FilterByIdIsPublicId = true };
            // Public id 201 has only a polygon, so filtering a point layer down to it leaves no
            // rows.
            Assert.Empty(Read(new DbLayer(_gisDb, filtered, GeometryType.Point, true)));
        }

        [Fact]
        public void HistoricLayer_FilteredByPublicId_ReadsThatObject()
        {
            // The historic point (11 21) belongs to object 1 through event 1, so the filter on 200
            // returns that object.
            var layerDef = new LayerDef("Find", true) { FilterById = [200], FilterByIdIsPublicId = true };
            var reader = new DbLayer(_gisDb, layerDef, GeometryType.Point, true).ReadLayer();
            reader.ExecuteSql();
            var publicIds = new List<int>();
            while (reader.Read())
                publicIds.Add(reader.GetInt32(reader.GetOrdinal("PublicId")));
            reader.Close();

            Assert.Equal(new[] { 200 }, publicIds);
        }

        [Fact]
        public void AllGeoObjectsLayer_ReadsEveryClassByGeoObjectType()
        {
            // The database view's layers of all geo objects, one per geo-object type.
            var layerDef = new LayerDef("x.idf", "All", 0, GeometryType.Polygon, SpecialLayerQuery.AllGeoObjectsInDb);
            // With type Polygon only geo object 4 qualifies, linked to public id 201. Its ring (0
            // 0, 4 0, 4 4) is a right triangle of area 4 × 4 / 2 = 8.
            var row = Assert.Single(Read(new DbLayer(_gisDb, layerDef, GeometryType.Polygon, true)));
            Assert.Equal(201, row.publicId);
            Assert.Equal(8, row.geom.Area);
        }
    }
}
