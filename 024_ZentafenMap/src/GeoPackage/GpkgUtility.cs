/*
 * Builds SQLite connection strings and runs SQL against a GeoPackage file: it creates the required
 * metadata tables, drops a user table along with everything tied to it, and answers existence
 * checks. The query helpers take a composite-format string and fill it with string.Format. Callers
 * therefore escape quotes in values themselves, and any literal brace in the SQL text must be
 * doubled. ExecuteScalar lets exceptions propagate, whereas ExecuteReader logs them and returns
 * null.
 */
using System;
using System.Data.SQLite;
using Zentafen.SystemUtils;
using Zentafen.Map.GeoPackage.Entities;
using System.Data.Common;

namespace Zentafen.Map.GeoPackage
{
  public static class GpkgUtility
  {
    /// <summary>
    ///   Create Connection String
    /// </summary>
    /// <param name="mustExist">the opened GeoPackage must exist, otherwise create new one, Default true</param>
    /// <param name="readOnly">Open with readOnly or Write Mode, Default false</param>
    public static string CreateConnectionString(string filename, string password = null, 
      bool mustExist = true, bool readOnly = false)
    {
      var connStrBuilder = new SQLiteConnectionStringBuilder
      {
        DataSource = filename,
        Version = 3
      };
      if (!string.IsNullOrWhiteSpace(password))
        connStrBuilder.Password = password;
      connStrBuilder.ReadOnly = readOnly;
      // Without FailIfMissing, SQLite creates a new empty file when the file does not exist. With
      // mustExist, opening fails instead.
      if (mustExist)
        connStrBuilder.FailIfMissing = true;
      return connStrBuilder.ConnectionString;
    }
    
    /// <summary>
    /// Makes the tables every GeoPackage holds (spec 1.2, Annex C): spatial reference systems
    /// with the undefined cartesian and geographic rows and WGS 84, contents, geometry columns
    /// and extensions.
    /// </summary>
    internal static void CreateGeoPackageTables(SQLiteConnection cn)
    {
      // All statements are sent as one command text and run in order. The text still passes
      // through string.Format, so it must not contain unescaped braces.
      ExecuteScalar(cn, @"PRAGMA application_id = 1196444487; PRAGMA user_version = 10200;
CREATE TABLE gpkg_spatial_ref_sys (srs_name TEXT NOT NULL, srs_id INTEGER PRIMARY KEY, organization TEXT NOT NULL, organization_coordsys_id INTEGER NOT NULL, definition TEXT NOT NULL, description TEXT);
INSERT INTO gpkg_spatial_ref_sys VALUES ('Undefined cartesian SRS', -1, 'NONE', -1, 'undefined', 'undefined cartesian coordinate reference system'),
 ('Undefined geographic SRS', 0, 'NONE', 0, 'undefined', 'undefined geographic coordinate reference system'),
 ('WGS 84 geodetic', 4326, 'EPSG', 4326, 'GEOGCS[""WGS 84"",DATUM[""WGS_1984"",SPHEROID[""WGS 84"",6378137,298.257223563]],PRIMEM[""Greenwich"",0],UNIT[""degree"",0.0174532925199433]]', '');
CREATE TABLE gpkg_contents (table_name TEXT NOT NULL PRIMARY KEY, data_type TEXT NOT NULL, identifier TEXT UNIQUE, description TEXT DEFAULT '', last_change DATETIME NOT NULL DEFAULT (strftime('%Y-%m-%dT%H:%M:%fZ','now')), min_x DOUBLE, min_y DOUBLE, max_x DOUBLE, max_y DOUBLE, srs_id INTEGER REFERENCES gpkg_spatial_ref_sys(srs_id));
CREATE TABLE gpkg_geometry_columns (table_name TEXT NOT NULL, column_name TEXT NOT NULL, geometry_type_name TEXT NOT NULL, srs_id INTEGER NOT NULL, z TINYINT NOT NULL, m TINYINT NOT NULL, PRIMARY KEY (table_name, column_name));
CREATE TABLE gpkg_extensions (table_name TEXT, column_name TEXT, extension_name TEXT NOT NULL, definition TEXT NOT NULL, scope TEXT NOT NULL, UNIQUE (table_name, column_name, extension_name));");
    }

    /// <summary>Drops a table with its R-tree index and its rows in the GeoPackage tables.</summary>
    internal static void DropTable(SQLiteConnection cn, string tableName)
    {
      // Collects the R-tree index names first, one rtree_<table>_<column> per registered geometry
      // column. The reader is disposed before any DROP statement runs.
      var rtrees = new List<string>();
      using (var cmd = new SQLiteCommand("SELECT column_name FROM gpkg_geometry_columns WHERE table_name = ?;", cn))
      {
        cmd.Parameters.AddWithValue(null, tableName);
        using var rdr = cmd.ExecuteReader();
        while (rdr.Read())
          rtrees.Add($"rtree_{tableName}_{rdr.GetString(0)}");
      }
      // Index tables are dropped first and the data table last. IF EXISTS skips any table that is
      // missing, and string.Format places each name inside brackets.
      foreach (var name in rtrees.Append(tableName))
        ExecuteScalar(cn, "DROP TABLE IF EXISTS [{0}];", name);
      // Metadata rows are deleted through a bound parameter, so the table name needs no escaping
      // here.
      foreach (var gpkgTable in new[] { "gpkg_contents", "gpkg_geometry_columns", "gpkg_extensions" })
      {
        using var cmd = new SQLiteCommand($"DELETE FROM {gpkgTable} WHERE table_name = ?;", cn);
        cmd.Parameters.AddWithValue(null, tableName);
        cmd.ExecuteNonQuery();
      }
    }

    #region implementation
    
    /// <summary>
    /// Doubles single quotes so the name fits inside the SQL literal. A non-null count above zero
    /// means the table is registered in gpkg_contents.
    /// </summary>
    internal static bool HaveGpkgContent(this SQLiteConnection cn, GpkgContent gpkgContent)
    {
      var obj = ExecuteScalar(cn, "SELECT COUNT(*) FROM gpkg_contents WHERE table_name = '{0}';", gpkgContent.TableName?.Replace("'", "''"));
      return obj != null && Convert.ToInt32(obj) > 0;
    }
    
    /// <summary>
    /// Runs the same check against gpkg_geometry_columns: the result is true when at least one
    /// geometry column is registered for the table.
    /// </summary>
    internal static bool HaveGeometryColumnDef(this SQLiteConnection cn, GpkgContent gpkgContent)
    {
      var obj = ExecuteScalar(cn, "SELECT COUNT(*) FROM gpkg_geometry_columns WHERE table_name = '{0}';", gpkgContent.TableName?.Replace("'", "''"));
      return obj != null && Convert.ToInt32(obj) > 0;
    }
    
    public static SQLiteDataReader ExecuteReader(GpkgContent gpkgContent, string format, params object[] args)
    {
      return ExecuteReader(gpkgContent.GetConnection(), format, args);
    }

    /// <summary>
    /// On any failure, the exception text goes to Kernel32.DebugLog and null is returned. Callers
    /// must test the result before reading from it.
    /// </summary>
    internal static SQLiteDataReader ExecuteReader(SQLiteConnection cn, string format, params object[] args)
    {
      try
      {
        var cmd = new SQLiteCommand(string.Format(format, args), cn);
        return cmd.ExecuteReader();
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return null;
      }
    }

    /// <summary>
    /// The command is disposed here, and exceptions are not caught.
    /// </summary>
    internal static object ExecuteScalar(SQLiteConnection cn, string format, params object[] args)
    {
      using (var cmd = new SQLiteCommand(string.Format(format, args), cn))
        return cmd.ExecuteScalar();
    }
    
    #endregion
  }
}
