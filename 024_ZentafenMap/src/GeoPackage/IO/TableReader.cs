/*
 * Reads any table of a GeoPackage row by row through SELECT *, returning typed values by column
 * index. Read must return true before any getter is called.
 */
using System.Data.SQLite;
using Zentafen.Map.GeoPackage.Entities;

namespace Zentafen.Map.GeoPackage.IO
{
  public class TableReader
  {
    private readonly SQLiteDataReader _dataReader;
    public GpkgContent GpkgContent { get; }

    public TableReader(GpkgContent gpkgContent)
    {
      GpkgContent = gpkgContent;
      // Embedded double quotes are doubled so the name stays a single identifier.
      _dataReader = GpkgUtility.ExecuteReader(GpkgContent, "SELECT * FROM \"{0}\"", GpkgContent.TableName?.Replace("\"", "\"\""));
    }
    
    public bool Read()
    {
      return _dataReader.Read();
    }
    
    public long GetInt64(int idx)
    {
      return _dataReader.GetInt64(idx);
    }

    public string GetString(int idx)
    {
      return _dataReader.GetString(idx);
    }
    
    public double GetDouble(int idx)
    {
      return _dataReader.GetDouble(idx);
    }
    
    public bool GetBoolean(int idx)
    {
      return _dataReader.GetBoolean(idx);
    }
    
    public int GetInt32(int idx)
    {
      return _dataReader.GetInt32(idx);
    }

  }
}
