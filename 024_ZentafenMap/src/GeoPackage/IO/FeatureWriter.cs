/*
 * Inserts features into a GeoPackage table through a prepared insert command and keeps the table's
 * R-tree index in step. The caller sets column values and the geometry on the shared insert
 * parameters, then calls Insert to get the new row id. That id and the geometry's envelope then go
 * to AddFeatureGeomIndexData, and Commit and Close finish the batch. One GpkgBinaryHeader is
 * reused for every geometry, with its extent overwritten on each SetGeometry call.
 */
using System;
using System.Data;
using System.Data.SQLite;
using Zentafen.SystemUtils;
using Zentafen.Map.GeoPackage.Entities;
using Zentafen.Map.GeoPackage.Geometry;
using NetTopologySuite;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;

namespace Zentafen.Map.GeoPackage.IO
{
  public class FeatureWriter
  {
    private SQLiteCommand _insertCmd;
    private SQLiteCommand _insertIdxCmd;
    private readonly GpkgBinaryHeader _header;

    /// <summary>
    /// Writes to the index table rtree_&lt;table&gt;_&lt;geometry column&gt;. The overload below
    /// takes the index table name directly and is otherwise identical.
    /// </summary>
    public FeatureWriter(GpkgContent gpkgContent, SQLiteCommand insertCmd, 
      WKBWriter wkbWriter, Ordinates ordinates = 0)
    {
      GpkgContent = gpkgContent;
      _insertCmd = insertCmd;
      WKBWriter = wkbWriter;
      
      var sql = $"INSERT INTO {QuoteIdentifier($"rtree_{gpkgContent.TableName}_{gpkgContent.GeometryColumn}")} VALUES(?, ?, ?, ?, ?);";
      _insertIdxCmd = new SQLiteCommand(sql, _insertCmd.Connection);
      // Parameters bind by position to the R-tree columns in the order id, minx, maxx, miny, maxy.
      // AddFeatureGeomIndexData fills them in the same order.
      _insertIdxCmd.Parameters.Add(_insertIdxCmd.CreateParameter("idxOid", DbType.Int64));
      _insertIdxCmd.Parameters.Add(_insertIdxCmd.CreateParameter("minx", DbType.Double));
      _insertIdxCmd.Parameters.Add(_insertIdxCmd.CreateParameter("maxx", DbType.Double));
      _insertIdxCmd.Parameters.Add(_insertIdxCmd.CreateParameter("miny", DbType.Double));
      _insertIdxCmd.Parameters.Add(_insertIdxCmd.CreateParameter("maxy", DbType.Double));

      // The default argument 0 is Ordinates.None, so by default headers are written without an
      // envelope.
      var envelopContentType = ordinates switch
      {
          Ordinates.XY => EnvelopContentType.xy32Bit,
          Ordinates.XYZ => EnvelopContentType.xyz48Bit,
          Ordinates.XYM => EnvelopContentType.xym48Bit,
          Ordinates.XYZM => EnvelopContentType.xyzm64Bit,
          _ => EnvelopContentType.NoEnvelop
      };

      _header = new GpkgBinaryHeader(gpkgContent.Srid, envelopContentType);
      Ordinates = ordinates;
    }
    
    public FeatureWriter(GpkgContent gpkgContent, SQLiteCommand insertCmd, 
      WKBWriter wkbWriter, string idxTableName, Ordinates ordinates = 0)
    {
      GpkgContent = gpkgContent;
      _insertCmd = insertCmd;
      WKBWriter = wkbWriter;
      
      var sql = $"INSERT INTO {QuoteIdentifier(idxTableName)} VALUES(?, ?, ?, ?, ?);";
      _insertIdxCmd = new SQLiteCommand(sql, _insertCmd.Connection);
      _insertIdxCmd.Parameters.Add(_insertIdxCmd.CreateParameter("idxOid", DbType.Int64));
      _insertIdxCmd.Parameters.Add(_insertIdxCmd.CreateParameter("minx", DbType.Double));
      _insertIdxCmd.Parameters.Add(_insertIdxCmd.CreateParameter("maxx", DbType.Double));
      _insertIdxCmd.Parameters.Add(_insertIdxCmd.CreateParameter("miny", DbType.Double));
      _insertIdxCmd.Parameters.Add(_insertIdxCmd.CreateParameter("maxy", DbType.Double));

      var envelopContentType = ordinates switch
      {
          Ordinates.XY => EnvelopContentType.xy32Bit,
          Ordinates.XYZ => EnvelopContentType.xyz48Bit,
          Ordinates.XYM => EnvelopContentType.xym48Bit,
          Ordinates.XYZM => EnvelopContentType.xyzm64Bit,
          _ => EnvelopContentType.NoEnvelop
      };

      _header = new GpkgBinaryHeader(gpkgContent.Srid, envelopContentType);
      Ordinates = ordinates;
    }

    private static string QuoteIdentifier(string name)
    {
      // Wraps the name in double quotes and doubles any quotes inside it, so a"b becomes "a""b".
      return "\"" + name?.Replace("\"", "\"\"") + "\"";
    }

    public GpkgContent GpkgContent { get; }
    public WKBWriter WKBWriter { get; }
    public Ordinates Ordinates { get; }
    
    public void SetGeometry(NetTopologySuite.Geometries.Geometry geometry)
    {
      // Only XY gets an envelope, taken from the geometry's internal envelope. Any other value
      // except None throws ApplicationException.
      if (Ordinates != Ordinates.None)
      {
        _header.Extent = Ordinates switch { Ordinates.XY => geometry.EnvelopeInternal, _ => throw new ApplicationException("Unsupported Ordinates: " + Ordinates)};
      }

      var gpkgData = new GpkgStandardBinary(geometry, _header, WKBWriter);
      // The encoded bytes go to the insert parameter at GpkgContent.IdxGeometryColumn. Nothing is
      // written to the database until Insert runs.
      _insertCmd.Parameters[GpkgContent.IdxGeometryColumn].Value = gpkgData.GetBytes();
    }
    
    /// <summary>
    /// index is the parameter's position in the insert command. The value stays set for later
    /// inserts until it is overwritten.
    /// </summary>
    public void SetValue(int index, int? value)
    {
      _insertCmd.Parameters[index].Value = value;
    }
    
    public void SetValue(int index, long? value)
    {
      _insertCmd.Parameters[index].Value = value;
    }
    
    public void SetValue(int index, string value)
    {
      _insertCmd.Parameters[index].Value = value;
    }
    
    public void SetValue(int index, double? value)
    {
      _insertCmd.Parameters[index].Value = value;
    }
    
    public void SetValue(int index, object value)
    {
      _insertCmd.Parameters[index].Value = value;
    }
    
    public long Insert()
    {
      _insertCmd.ExecuteNonQuery();
      // The row id is read from the connection, so pass it to AddFeatureGeomIndexData before any
      // other insert runs on that connection.
      return _insertCmd.Connection.LastInsertRowId;
    }

    public void AddFeatureGeomIndexData(long oid, Envelope env)
    {
      _insertIdxCmd.Parameters[0].Value = oid;
      _insertIdxCmd.Parameters[1].Value = env.MinX;
      _insertIdxCmd.Parameters[2].Value = env.MaxX;
      _insertIdxCmd.Parameters[3].Value = env.MinY;
      _insertIdxCmd.Parameters[4].Value = env.MaxY;
      _insertIdxCmd.ExecuteNonQuery();
    }
    
    public void Commit()
    {
      GpkgContent.CommitSaveTransaction();
    }
    
    public void Close()
    {
      // Both commands share one connection, so closing it through the first command also closes it
      // for the index command.
      _insertCmd?.Connection?.Close();
      _insertCmd?.Dispose();
      _insertCmd = null;

      _insertIdxCmd?.Connection?.Close();
      _insertIdxCmd?.Dispose();
      _insertIdxCmd = null;
    }
  }
}
