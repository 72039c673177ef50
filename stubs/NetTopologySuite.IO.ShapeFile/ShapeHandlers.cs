// Stand-in for NetTopologySuite.IO.ShapeFile (no registry serves it): the shape record handlers,
// ShapeReader, ShapeGeometryType and BigEndianBinaryReader that the code calls. The records are
// read and written by NetTopologySuite.IO.Esri.Shapefile, over a one-record shapefile in memory.
using System;
using System.IO;
using System.Text;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Shapefiles.Readers;
using NetTopologySuite.IO.Esri.Shp;
using NetTopologySuite.IO.Esri.Shp.Writers;

namespace NetTopologySuite.IO
{
    public enum ShapeGeometryType
    {
        NullShape = 0, Point = 1, LineString = 3, Polygon = 5, MultiPoint = 8,
        PointZM = 11, LineStringZM = 13, PolygonZM = 15, MultiPointZM = 18,
        PointM = 21, LineStringM = 23, PolygonM = 25, MultiPointM = 28
    }

    /// <summary>Reads the big-endian words of shapefile headers; other values stay little-endian.</summary>
    public class BigEndianBinaryReader : BinaryReader
    {
        public BigEndianBinaryReader(Stream stream) : base(stream) { }
        public BigEndianBinaryReader(Stream input, Encoding encoding) : base(input, encoding) { }
        public int ReadInt32BE() => System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(ReadInt32());
        public double ReadDoubleBE() => BitConverter.Int64BitsToDouble(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(ReadInt64()));
    }

    /// <summary>Moves one record body (type word first) between bytes and a geometry.</summary>
    internal static class ShpRecord
    {
        /// <summary>Writes the geometry as a one-record .shp and returns the record body.</summary>
        public static byte[] Write(Geometry geometry, ShapeType type)
        {
            using var shp = new MemoryStream();
            using var shx = new MemoryStream();
            if (type.IsPoint()) Write(new ShpPointWriter(shp, shx, type), (Point)geometry);
            else if (type.IsMultiPoint()) Write(new ShpMultiPointWriter(shp, shx, type), (MultiPoint)geometry);
            else if (type.IsPolyLine()) Write(new ShpPolyLineWriter(shp, shx, type), geometry as MultiLineString ?? new MultiLineString(new[] { (LineString)geometry }, geometry.Factory));
            else Write(new ShpPolygonWriter(shp, shx, type), geometry as MultiPolygon ?? new MultiPolygon(new[] { (Polygon)geometry }, geometry.Factory));
            return shp.ToArray()[108..];
        }

        private static void Write<T>(ShpWriter<T> writer, T geometry) where T : Geometry
        {
            using (writer) writer.Write(geometry);
        }

        /// <summary>
        /// Reads a record body through a one-record .shp built around it; a polygon record with
        /// one shell is a Polygon (the reader gives every polygon record as a MultiPolygon).
        /// </summary>
        public static Geometry Read(byte[] body, GeometryFactory factory)
        {
            var type = (ShapeType)BitConverter.ToInt32(body, 0);
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            void be(int v) => w.Write(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(v));
            be(9994);
            for (int i = 0; i < 5; i++) w.Write(0);
            be((108 + body.Length) / 2);
            w.Write(1000);
            w.Write((int)type);
            for (int i = 0; i < 8; i++) w.Write(0.0);
            be(1);
            be(body.Length / 2);
            w.Write(body);
            ms.Position = 0;
            using var reader = Shp.OpenRead(ms, new ShapefileReaderOptions { Factory = factory });
            if (!reader.Read()) return null;
            return reader.Geometry is MultiPolygon { NumGeometries: 1 } polygons ? polygons.GetGeometryN(0) : reader.Geometry;
        }

        /// <summary>Reads the rest of a record whose type word has been read already.</summary>
        public static byte[] ReadBody(BinaryReader reader, int type)
        {
            var st = (ShapeType)type;
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(type);
            int dims = (st.HasZ() ? 1 : 0) + (st.HasM() ? 1 : 0);
            if (st.IsPoint()) { w.Write(reader.ReadBytes(16 + 8 * dims)); return ms.ToArray(); }
            w.Write(reader.ReadBytes(32));
            int numParts = st.IsMultiPoint() ? 0 : reader.ReadInt32();
            int numPoints = reader.ReadInt32();
            if (!st.IsMultiPoint()) w.Write(numParts);
            w.Write(numPoints);
            w.Write(reader.ReadBytes(4 * numParts + 16 * numPoints + dims * (16 + 8 * numPoints)));
            return ms.ToArray();
        }
    }
}

namespace NetTopologySuite.IO.Handlers
{
    /// <summary>Reads and writes the body of one shape record of its type.</summary>
    public abstract class ShapeHandler
    {
        protected ShapeHandler(ShapeGeometryType type) => ShapeType = type;

        public ShapeGeometryType ShapeType { get; }

        /// <summary>Reads totalRecordLength bytes of record body (type word first).</summary>
        public Geometry Read(BigEndianBinaryReader file, int totalRecordLength, GeometryFactory factory) =>
            ShpRecord.Read(file.ReadBytes(totalRecordLength), factory);

        /// <summary>Writes the geometry as a record body of this handler's type.</summary>
        public void Write(Geometry geometry, BinaryWriter writer, GeometryFactory factory) =>
            writer.Write(ShpRecord.Write(geometry, (ShapeType)ShapeType));
    }

    public class PointHandler : ShapeHandler
    {
        public PointHandler() : base(ShapeGeometryType.Point) { }
        public PointHandler(ShapeGeometryType type) : base(type) { }
    }

    public class MultiPointHandler : ShapeHandler
    {
        public MultiPointHandler() : base(ShapeGeometryType.MultiPoint) { }
        public MultiPointHandler(ShapeGeometryType type) : base(type) { }
    }

    public class MultiLineHandler : ShapeHandler
    {
        public MultiLineHandler() : base(ShapeGeometryType.LineString) { }
        public MultiLineHandler(ShapeGeometryType type) : base(type) { }
    }

    public class PolygonHandler : ShapeHandler
    {
        public PolygonHandler() : base(ShapeGeometryType.Polygon) { }
        public PolygonHandler(ShapeGeometryType type) : base(type) { }
    }
}

namespace NetTopologySuite.IO
{
    /// <summary>Reads shape record bodies whose type word the caller has read.</summary>
    public class ShapeReader
    {
        private readonly GeometryFactory factory;

        public ShapeReader(GeometryFactory factory) => this.factory = factory;

        private Geometry Read(BinaryReader reader, ShapeGeometryType xy, ShapeGeometryType xyzm, Ordinates ordinates) =>
            ShpRecord.Read(ShpRecord.ReadBody(reader, (int)((ordinates & Ordinates.Z) != 0 ? xyzm : xy)), factory);

        public Geometry ReadPoint(BinaryReader reader, Ordinates ordinates) => Read(reader, ShapeGeometryType.Point, ShapeGeometryType.PointZM, ordinates);
        public Geometry ReadLineString(BinaryReader reader, Ordinates ordinates) => Read(reader, ShapeGeometryType.LineString, ShapeGeometryType.LineStringZM, ordinates);
        public Geometry ReadPolygon(BinaryReader reader, Ordinates ordinates) => Read(reader, ShapeGeometryType.Polygon, ShapeGeometryType.PolygonZM, ordinates);
        public Geometry ReadMultiPoint(BinaryReader reader, Ordinates ordinates) => Read(reader, ShapeGeometryType.MultiPoint, ShapeGeometryType.MultiPointZM, ordinates);
    }
}
