/*
 * Holds one row of geometry column metadata, read by column position: table name, column name,
 * geometry type name, SRID, and the z and m flags.
 */
using System;
using NetTopologySuite.Geometries;
using System.Data.SQLite;

namespace Zentafen.Map.GeoPackage.Entities;

internal class GeometryColumn
{
    public GeometryColumn(SQLiteDataReader reader)
    {
        this.TableName = reader.GetString(0);
        this.ColumnName = reader.GetString(1);
        string geomType = reader.GetString(2);
        // If the name does not parse, GeometryType keeps the enum's default value.
        if (Enum.TryParse(typeof(OgcGeometryType), geomType, ignoreCase: true, out var gt))
        {
            this.GeometryType = (OgcGeometryType)gt;
        }
        this.Srid = reader.GetInt32(3);
        // Only 1 counts as true, so any other value, including 2, reads as false.
        this.HaveZ = (reader.GetInt32(4) == 1);
        this.HaveM = (reader.GetInt32(5) == 1);
    }

    public string TableName { get; }
    public string ColumnName { get; }
    public OgcGeometryType GeometryType { get; }
    public int Srid { get; }
    public bool HaveZ { get; }
    public bool HaveM { get; }
}
