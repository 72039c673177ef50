/*
 * Builds a two-row search result with PostGIS in a throwaway database, exports it to GeoPackage
 * files and reads one back. Each row carries a Database name, a Name and its geometry as EWKB: a
 * point on site a with SRID 3006, and a polygon on site b with SRID 3008. The export has to write
 * one .gpkg per database and list them in its status string. Site b's polygon table has to hold
 * only the Pit row, with SRID 3008.
 */
using System.Data;
using System.Data.SQLite;
using NetTopologySuite.Geometries;
using Npgsql;
using Xunit;
using Zentafen.Map;
using Zentafen.Map.GeoPackage;
using Zentafen.Map.GeoPackage.Entities;

namespace Zentafen.Tests.DatabaseSearch
{
    /// <summary>
    /// 004's export of a search result (MainWindowViewModel.ExportToGeodatabaseAction): rows filled
    /// from PostGIS, the geometry as ClassAttributeSearchViewModel selects it (EWKB); one GeoPackage per database.
    /// </summary>
    [Collection("postgres")]
    public class ExportToGeoDatabasesTests
    {
        [Fact]
        public void SearchResult_OneGeoPackagePerDatabase_WithItsSridAndRows()
        {
            var server = new PostgresFixture();
            var name = "zt_gdb_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var c = server.Open())
                new NpgsqlCommand($"CREATE DATABASE {name}", c).ExecuteNonQuery();
            var result = new DataTable();
            using (var c = server.Open(name))
            {
                new NpgsqlCommand("CREATE EXTENSION postgis", c).ExecuteNonQuery();
                // The DataTable is filled while the database exists; after that it is only an
                // in-memory table.
                new NpgsqlDataAdapter("SELECT 'site a' AS \"Database\", 'Find' AS \"Name\", ST_AsEWKB(ST_GeomFromText('POINT(150000 6500000)', 3006)) AS the_geom " +
                    "UNION ALL SELECT 'site b', 'Pit', ST_AsEWKB(ST_GeomFromText('POLYGON((0 0, 1 0, 1 1, 0 0))', 3008))", c).Fill(result);
            }
            // Pooled connections to the temporary database are cleared first, because PostgreSQL
            // refuses to drop a database that still has sessions.
            NpgsqlConnection.ClearAllPools();
            using (var c = server.Open())
                new NpgsqlCommand($"DROP DATABASE {name}", c).ExecuteNonQuery();
            string folder = Directory.CreateTempSubdirectory("zentafen-gdb-").FullName;
            try
            {
                // The first list maps each value of the Database column to the SRID its file
                // should carry.
                var status = GeomUtils.ExportToGeoDatabases(null, result, folder, new SortedList<string, int> { { "site a", 3006 }, { "site b", 3008 } },
                    new SortedList<int, int> { { 0, 6 }, { 1, 4 } });
                Assert.Equal("site a.gpkg, site b.gpkg", status);
                var content = new GpkgContent("Polygon", ContentType.Features, GpkgUtility.CreateConnectionString(Path.Combine(folder, "site b.gpkg")));
                var reader = content.ExecuteFeatureReader();
                Assert.True(reader.Read());
                Assert.Equal(OgcGeometryType.Polygon, reader.GetGeometry().OgcGeometryType);
                Assert.Equal(3008, reader.CurrentBinary.Header.SrsId);
                Assert.Equal("Pit", reader.GetString(reader.GetOrdinal("Name")));
                // The table holds just the Pit row.
                Assert.False(reader.Read());
                content.Close();
            }
            finally
            {
                // SQLite pools are cleared so no pooled connection keeps a .gpkg file open while
                // the folder is deleted.
                SQLiteConnection.ClearAllPools();
                Directory.Delete(folder, true);
            }
        }
    }
}
