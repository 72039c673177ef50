/*
 * Reads the rows of a GeoPackage feature table one at a time and decodes the geometry cell of the
 * current row into NetTopologySuite geometry. Read advances the data reader and clears the cached
 * binary, so ReadGpkgBinary or GetGeometry parses the new row on first use. The other getters pass
 * straight through by column index.
 */
using System.Data.SQLite;
using Zentafen.Map.GeoPackage.Entities;
using Zentafen.Map.GeoPackage.Geometry;
using Zentafen.SystemUtils;
using NetTopologySuite;
using NetTopologySuite.Geometries;

namespace Zentafen.Map.GeoPackage.IO
{
  public class FeatureReader
  {
    private readonly SQLiteDataReader _dataReader;
    private readonly GpkgStandardBinaryReader _binReader;

    public FeatureReader(GpkgContent gpkgContent)
    {
      GpkgContent = gpkgContent;

      // Doubles embedded double quotes so the table name stays a single quoted identifier.
      _dataReader = GpkgUtility.ExecuteReader(GpkgContent, "SELECT * FROM \"{0}\"", GpkgContent.TableName?.Replace("\"", "\"\""));

      // Runs before GeometryColumn is read. The geometry column's index is then resolved once and
      // used for every row.
      GpkgContent.LoadGeometryColumnInfo();
      IdxGeomColumn = _dataReader.GetOrdinal(GpkgContent.GeometryColumn);
      _binReader = new GpkgStandardBinaryReader(NtsGeometryServices.Instance);
    }
    
    public int IdxGeomColumn { get; }
    public GpkgContent GpkgContent { get; }
    public GpkgStandardBinary CurrentBinary { get; private set; }
    
    public bool Read()
    {
      CurrentBinary = null;
      return _dataReader.Read();
    }

    public GpkgStandardBinary ReadGpkgBinary()
    {
      // A NULL geometry cell comes back as DBNull, so rows without geometry yield no binary.
      if (_dataReader.IsDBNull(IdxGeomColumn))
      {
        CurrentBinary = null;
        return null;
      }
      var bytes = (byte[]) _dataReader.GetValue(IdxGeomColumn);
      CurrentBinary = _binReader.Read(bytes);
      return CurrentBinary;
    }

    public NetTopologySuite.Geometries.Geometry GetGeometry()
    {
      // Parses on the first call for each row and reuses the cached binary after that. Returns
      // null when the cell is NULL.
      if (CurrentBinary == null)
        ReadGpkgBinary();
      return CurrentBinary?.GetGeometry();
    }

    public int GetOrdinal(string name)
    {
      return _dataReader.GetOrdinal(name);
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
  }
}
