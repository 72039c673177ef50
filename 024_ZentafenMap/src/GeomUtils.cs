/*
 * Exports a DataTable of search hits to GeoPackage files. Rows are grouped by their Database
 * value, and each group gets a fresh file with the required metadata tables and its SRID. Each
 * file then gets one feature table per OGC geometry type, filled from the non-geometry columns and
 * the geometry, and the extent is gathered while inserting. Geometry values may be NTS geometries
 * or WKB bytes. The result is the comma-separated names of the files written, or the message of
 * the first exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using Zentafen.Map.GeoPackage;
using Zentafen.Map.GeoPackage.Entities;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;

namespace Zentafen.Map
{
    using Geometry = NetTopologySuite.Geometries.Geometry;

    /// <summary>
    /// Geometry helpers of the map library used by DatabaseSearch (004).
    /// </summary>
    public static class GeomUtils
    {
        /// <summary>
        /// Writes a search result over many databases to one GeoPackage per database (the rows'
        /// "Database" column) in <paramref name="folder"/>: a feature table per geometry type, in the
        /// database's SRID, the other columns as attributes (strings as long as the longest value
        /// found). Returns the status text, or the error.
        /// </summary>
        public static string ExportToGeoDatabases(object owner, DataTable table, string folder, SortedList<string, int> slDatabaseSrid, SortedList<int, int> slMaxLengths)
        {
            // The geometry column is the first one that holds an NTS Geometry type or is named
            // the_geom. Without it, or without a Database column, nothing is written and a
            // translated message is returned.
            var geomColumn = table.Columns.Cast<DataColumn>().FirstOrDefault(c => typeof(Geometry).IsAssignableFrom(c.DataType) || c.ColumnName == "the_geom");
            if (geomColumn == null || !table.Columns.Contains("Database"))
            {
                return Translations.Strings.GraphicsDoesNotContainAnyGeometries;
            }
            // Every other column becomes an attribute, Database included. Their order fixes the
            // value positions used in the insert loop.
            var columns = table.Columns.Cast<DataColumn>().Where(c => c != geomColumn).ToList();
            var reader = new WKBReader();
            var files = new List<string>();
            try
            {
                foreach (var database in table.Rows.Cast<DataRow>().GroupBy(r => r["Database"].ToString()))
                {
                    var path = Path.Combine(folder, UtilFunctions.MakeValidDirectoryName(database.Key) + ".gpkg");
                    // An existing file of the same name is removed so the schema is created anew;
                    // File.Delete does not throw when the file is absent.
                    File.Delete(path);
                    // Unknown or non-positive SRIDs fall back to 0. A database mapped to -1, or
                    // missing from slDatabaseSrid, is exported with srid 0, which CreateGeoPackage
                    // already registers.
                    var srid = slDatabaseSrid.TryGetValue(database.Key, out var s) && s > 0 ? s : 0;
                    CreateGeoPackage(path, srid);
                    // This query is lazy: geometries are parsed when the grouping below runs. Rows
                    // whose value is neither a geometry nor bytes, or whose geometry is empty, are
                    // dropped. A database without geometries therefore still yields a file that
                    // holds only metadata tables.
                    var rows = database.Select(r => (Row: r, Geometry: ReadGeometry(reader, r[geomColumn])))
                        .Where(r => r.Geometry != null && !r.Geometry.IsEmpty);
                    foreach (var type in rows.GroupBy(r => r.Geometry.OgcGeometryType))
                    {
                        var content = new GpkgContent(type.Key.ToString(), ContentType.Features, GpkgUtility.CreateConnectionString(path)) { Srid = srid };
                        foreach (var column in columns)
                        {
                            // slMaxLengths is keyed by the column's ordinal in the whole table.
                            // Only string columns with a positive maximum get a length; the others
                            // get null.
                            content.AddColumn(column.ColumnName, ToDbType(column.DataType), column.DataType == typeof(string) && slMaxLengths.TryGetValue(column.Ordinal, out var max) && max > 0 ? max : null);
                        }
                        content.BeginSaveTransaction();
                        var writer = content.CreateTable(new WKBWriter(), type.Key, "shape", srid);
                        var extent = new Envelope();
                        foreach (var (row, geometry) in type)
                        {
                            for (int i = 0; i < columns.Count; i++)
                            {
                                var value = row[columns[i]];
                                // Values go to positions starting at 1, in the order of the
                                // columns list. DBNull becomes null, and any column mapped to
                                // DbType.String, such as a Guid, is stored as its ToString text.
                                writer.SetValue(i + 1, value == DBNull.Value ? null : ToDbType(columns[i].DataType) == DbType.String ? value.ToString() : value);
                            }
                            writer.SetGeometry(geometry);
                            writer.Insert();
                            extent.ExpandToInclude(geometry.EnvelopeInternal);
                        }
                        content.Extent = extent;
                        writer.Commit();
                        content.Close();
                    }
                    files.Add(path);
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                // Files finished before the exception stay on disk; only the message is returned.
                return ex.Message;
            }
            finally
            {
                // Clearing the SQLite pools in finally, after an error as well, releases pooled
                // connections that could keep the written files open.
                SQLiteConnection.ClearAllPools();
            }
            return string.Join(", ", files.Select(Path.GetFileName));
        }

        private static Geometry ReadGeometry(WKBReader reader, object value) => value switch
        {
            Geometry geometry => geometry,
            byte[] bytes => reader.Read(bytes),
            _ => null
        };

        /// <summary>
        /// Maps CLR types to column types: short to Int32, float and decimal to Double, and
        /// anything unlisted, such as string or Guid, to String.
        /// </summary>
        private static DbType ToDbType(Type type) =>
            type == typeof(int) || type == typeof(short) ? DbType.Int32 :
            type == typeof(long) ? DbType.Int64 :
            type == typeof(double) || type == typeof(float) || type == typeof(decimal) ? DbType.Double :
            type == typeof(bool) ? DbType.Boolean :
            type == typeof(DateTime) ? DbType.DateTime : DbType.String;

        /// <summary>
        /// A new GeoPackage with the tables the standard requires and the SRID the features use.
        /// </summary>
        private static void CreateGeoPackage(string path, int srid)
        {
            using var connection = new SQLiteConnection(GpkgUtility.CreateConnectionString(path, mustExist: false)).OpenAndReturn();
            // Creates the four metadata tables and seeds the SRS rows -1, 0 and 4326. INSERT OR
            // IGNORE adds the export SRID only when it is not one of these, so srid 0 or 4326
            // leaves the seeded row as it is.
            using var cmd = new SQLiteCommand(
                "PRAGMA application_id = 1196444487; PRAGMA user_version = 10200;" +
                "CREATE TABLE gpkg_spatial_ref_sys (srs_name TEXT NOT NULL, srs_id INTEGER PRIMARY KEY, organization TEXT NOT NULL, organization_coordsys_id INTEGER NOT NULL, definition TEXT NOT NULL, description TEXT);" +
                "CREATE TABLE gpkg_contents (table_name TEXT NOT NULL PRIMARY KEY, data_type TEXT NOT NULL, identifier TEXT UNIQUE, description TEXT DEFAULT '', last_change DATETIME NOT NULL DEFAULT (strftime('%Y-%m-%dT%H:%M:%fZ','now')), min_x DOUBLE, min_y DOUBLE, max_x DOUBLE, max_y DOUBLE, srs_id INTEGER REFERENCES gpkg_spatial_ref_sys(srs_id));" +
                "CREATE TABLE gpkg_geometry_columns (table_name TEXT NOT NULL, column_name TEXT NOT NULL, geometry_type_name TEXT NOT NULL, srs_id INTEGER NOT NULL, z TINYINT NOT NULL, m TINYINT NOT NULL, PRIMARY KEY (table_name, column_name));" +
                "CREATE TABLE gpkg_extensions (table_name TEXT, column_name TEXT, extension_name TEXT NOT NULL, definition TEXT NOT NULL, scope TEXT NOT NULL);" +
                "INSERT INTO gpkg_spatial_ref_sys VALUES ('Undefined cartesian SRS', -1, 'NONE', -1, 'undefined', NULL), ('Undefined geographic SRS', 0, 'NONE', 0, 'undefined', NULL)," +
                " ('WGS 84 geodetic', 4326, 'EPSG', 4326, 'undefined', NULL);" +
                "INSERT OR IGNORE INTO gpkg_spatial_ref_sys VALUES ('EPSG:' || @srid, @srid, 'EPSG', @srid, 'undefined', NULL);", connection);
            cmd.Parameters.AddWithValue("@srid", srid);
            cmd.ExecuteNonQuery();
        }
    }
}
