/*
 * Extends the NTS ShapeReader with a Read that takes a shape-type code from the stream and
 * dispatches to the base reader's per-type methods with XY or XYZM ordinates. Because Read is
 * declared new rather than override, a call made through a ShapeReader reference reaches the base
 * method instead.
 */
using System;
using System.IO;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;

namespace Zentafen.Geometry
{
    using Geometry = NetTopologySuite.Geometries.Geometry;

    public class ShapeDataReader : ShapeReader
    {
        public ShapeDataReader(GeometryFactory geometryFactory)
            : base(geometryFactory)
        { }

        public new Geometry Read(BinaryReader reader)
        {
            // BinaryReader.ReadInt32 consumes four little-endian bytes, so the reader must be
            // positioned at the type code, and the chosen method continues from just after it.
            var type = reader.ReadInt32();
            // Codes 1, 3, 5 and 8 are read as XY. Codes 11, 13, 15, 18 and 19 are read as XYZM. Any
            // other code throws.
            return type switch
            {
                1 => ReadPoint(reader, Ordinates.XY),
                3 => ReadLineString(reader, Ordinates.XY),
                5 => ReadPolygon(reader, Ordinates.XY),
                8 => ReadMultiPoint(reader, Ordinates.XY),
                11 => ReadPoint(reader, Ordinates.XYZM),
                13 => ReadLineString(reader, Ordinates.XYZM),
                15 => ReadPolygon(reader, Ordinates.XYZM),
                18 => ReadMultiPoint(reader, Ordinates.XYZM),
                19 => ReadPolygon(reader, Ordinates.XYZM),
                _ => throw new ApplicationException("Unsupported ShapeType: " + type)
            };
        }
    }
}
