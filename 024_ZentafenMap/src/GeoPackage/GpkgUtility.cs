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
      // Version 3 selects the SQLite 3 file format that GeoPackage files use.
      var connStrBuilder = new SQLiteConnectionStringBuilder
      {
        DataSource = filename,
        Version = 3
      };
      // A null or whitespace password opens the file without encryption.
      if (!string.IsNullOrWhiteSpace(password))
        connStrBuilder.Password = password;
      connStrBuilder.ReadOnly = readOnly;
      // When mustExist is false, FailIfMissing stays off and SQLite creates an empty file at the
      // path.
      if (mustExist)
        connStrBuilder.FailIfMissing = true;
      return connStrBuilder.ConnectionString;
    }
    
    #region implementation
    
    internal static bool HaveGpkgContent(this SQLiteConnection cn, GpkgContent gpkgContent)
    {
      // Single quotes are doubled because the name is placed inside a SQL string literal, e.g.
      // O'Brien becomes O''Brien.
      var obj = ExecuteScalar(cn, "SELECT COUNT(*) FROM gpkg_contents WHERE table_name = '{0}';", gpkgContent.TableName?.Replace("'", "''"));
      return obj != null && Convert.ToInt32(obj) > 0;
    }
    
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
    /// Any failure is logged and returns null, so callers must handle a null reader. The command is
    /// not disposed because the returned reader still uses it.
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
    /// Unlike ExecuteReader, exceptions propagate to the caller, and the command is disposed once
    /// the scalar has been read.
    /// </summary>
    internal static object ExecuteScalar(SQLiteConnection cn, string format, params object[] args)
    {
      using (var cmd = new SQLiteCommand(string.Format(format, args), cn))
        return cmd.ExecuteScalar();
    }
    
    #endregion
  }
}
