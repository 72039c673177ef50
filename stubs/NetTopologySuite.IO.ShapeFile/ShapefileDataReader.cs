// Stand-in for NetTopologySuite.IO.ShapeFile (no registry serves it): ShapefileDataReader as the
// code calls it, reading the .shp/.dbf pair through NetTopologySuite.IO.Esri.Shapefile.
using System;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri.Shapefiles.Readers;

namespace NetTopologySuite.IO
{
    public class ShapefileHeader
    {
        public ShapeGeometryType ShapeType { get; internal set; }
    }

    /// <summary>Reads a shapefile record by record: the geometry and its attribute values.</summary>
    public class ShapefileDataReader : IDisposable
    {
        private readonly ShapefileReader reader;

        public ShapefileDataReader(string filename, GeometryFactory geometryFactory)
        {
            reader = Esri.Shapefile.OpenRead(filename, new ShapefileReaderOptions { Factory = geometryFactory });
            ShapeHeader = new ShapefileHeader { ShapeType = (ShapeGeometryType)(int)reader.ShapeType };
        }

        public ShapefileHeader ShapeHeader { get; }
        public Geometry Geometry => reader.Geometry;
        public bool Read() => reader.Read();
        public int GetOrdinal(string name)
        {
            for (int i = 0; i < reader.Fields.Count; i++)
                if (string.Equals(reader.Fields[i].Name, name, StringComparison.OrdinalIgnoreCase)) return i;
            throw new IndexOutOfRangeException(name);
        }
        public object GetValue(int i) => reader.Fields[i].Value;
        public int GetInt32(int i) => Convert.ToInt32(GetValue(i));
        public string GetString(int i) => Convert.ToString(GetValue(i));
        public void Dispose() => reader.Dispose();
    }
}
