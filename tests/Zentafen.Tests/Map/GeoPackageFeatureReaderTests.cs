/*
 * Builds small GeoPackage files by hand in the temp folder and reads them back through
 * GpkgContent's feature reader. MakeGeoPackage writes a geometry_columns row for Roads only,
 * creates a second table, Plain, with no such row, and inserts one Roads feature. The tests read
 * that feature's geometry, srs id and name, expect Plain to be refused as a feature table, and
 * check that a null geometry reads back as null. Each test closes its content and clears the
 * SQLite pools before deleting the file.
 */
using System.Data.SQLite;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using Xunit;
using Zentafen.Map.GeoPackage;
using Zentafen.Map.GeoPackage.Entities;
using Zentafen.Map.Utils;

namespace Zentafen.Tests.Map
{
    public class GeoPackageFeatureReaderTests
    {
        // A GeoPackage as another program writes it (the geometry through NetTopologySuite's own
        // GeoPackage writer): the geometry-columns row and one feature table.
        private static string MakeGeoPackage(NetTopologySuite.Geometries.Geometry geometry, string name)
        {
            // A fresh GUID in the name keeps each call's file apart from the others.
            var path = Path.Combine(Path.GetTempPath(), $"zentafen-{Guid.NewGuid():N}.gpkg");
            // mustExist: false lets opening the connection create the file.
            using var cn = new SQLiteConnection(GpkgUtility.CreateConnectionString(path, mustExist: false)).OpenAndReturn();
            using var cmd = cn.CreateCommand();
            cmd.CommandText = "CREATE TABLE gpkg_geometry_columns (table_name TEXT, column_name TEXT, geometry_type_name TEXT, srs_id INTEGER, z TINYINT, m TINYINT);" +
                "INSERT INTO gpkg_geometry_columns VALUES ('Roads', 'geom', 'LINESTRING', 3006, 0, 0);" +
                "CREATE TABLE Roads (fid INTEGER PRIMARY KEY, name TEXT, geom BLOB);" +
                "CREATE TABLE Plain (fid INTEGER PRIMARY KEY);" +
                "INSERT INTO Roads (name, geom) VALUES (@name, @geom);";
            cmd.Parameters.AddWithValue("@name", name);
            // A null geometry is stored as SQL NULL rather than a blob, which the second test
            // reads back as no geometry.
            cmd.Parameters.AddWithValue("@geom", geometry == null ? DBNull.Value : new GeoPackageGeoWriter().Write(geometry));
            // All five statements run in one command; the two parameters bind to the final INSERT.
            cmd.ExecuteNonQuery();
            return path;
        }

        [Fact]
        public void FeaturesOfAGeoPackageTableReadBackWithGeometryAndAttributes()
        {
            var line = new LineString(new[] { new Coordinate(150000, 6500000), new Coordinate(150100, 6500250) }) { SRID = 3006 };
            var path = MakeGeoPackage(line, "Storgatan");
            var content = new GpkgContent("Roads", ContentType.Features, GpkgUtility.CreateConnectionString(path));
            try
            {
                var reader = content.ExecuteFeatureReader();
                // Exactly one row was inserted, so this Read succeeds and the second one below
                // returns false.
                Assert.True(reader.Read());
                Assert.Equal(line, reader.GetGeometry());
                Assert.Equal(3006, reader.CurrentBinary.Header.SrsId);
                Assert.Equal("Storgatan", reader.GetString(reader.GetOrdinal("name")));
                Assert.False(reader.Read());

                // A table without a geometry-columns row is no feature table.
                Assert.True(MapUtils.IsGpkgSpatial(path + "|Roads"));
                Assert.False(MapUtils.IsGpkgSpatial(path + "|Plain"));
                var plain = new GpkgContent("Plain", ContentType.Features, GpkgUtility.CreateConnectionString(path));
                // Opening a feature reader on a table with no geometry-columns row is expected to
                // throw.
                Assert.Throws<GeoPackageException>(() => plain.ExecuteFeatureReader());
                plain.Close();
            }
            finally
            {
                content.Close();
                // Pooled connections can keep the file open, so the pools are cleared before
                // File.Delete.
                SQLiteConnection.ClearAllPools();
                File.Delete(path);
            }
        }

        [Fact]
        public void AFeatureWithoutGeometryReadsBackWithNone()
        {
            var path = MakeGeoPackage(null, "Unplaced");
            var content = new GpkgContent("Roads", ContentType.Features, GpkgUtility.CreateConnectionString(path));
            try
            {
                var reader = content.ExecuteFeatureReader();
                Assert.True(reader.Read());
                Assert.Null(reader.GetGeometry());
            }
            finally
            {
                content.Close();
                SQLiteConnection.ClearAllPools();
                File.Delete(path);
            }
        }
    }
}
