/*
 * Reads and writes the fixed header that comes before the WKB of a GeoPackage geometry blob. Read
 * checks the two magic bytes and takes the byte order from the flags. It then reads the srs id and
 * as many envelope doubles as the envelope indicator asks for. Write always emits little endian in
 * the same layout, so a header read from a big-endian blob is written back little endian.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using Zentafen.Map.GeoPackage.Entities;
using NetTopologySuite.DataStructures;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;

namespace Zentafen.Map.GeoPackage.Geometry;

/// <summary>
/// Header of a GeoPackageBinary geometry: magic "GP", version, flags, srs_id and the optional
/// envelope (http://www.geopackage.org/spec/#gpb_format).
/// </summary>
public class GpkgBinaryHeader
{
    /// <summary>
    /// The default Z and M range when the envelope carries none; it spans all finite doubles.
    /// </summary>
    private static readonly Interval Full = Interval.Create(double.MinValue, double.MaxValue);

    public GpkgBinaryHeader()
    {
    }

    public GpkgBinaryHeader(int srsId, EnvelopContentType envelopContentType)
    {
        SrsId = srsId;
        // New headers are little endian, non-empty and standard, which matches what Write emits.
        Flags = new HeaderFlags(HeaderFlags.BuildByteValue(ByteOrder.LittleEndian, envelopContentType,
            EmptyGeometryType.NonEmptyGeometry, GeoPackageBinaryType.Standard));
    }

    public byte Version { get; set; }
    public HeaderFlags Flags { get; set; }
    public int SrsId { get; set; }
    public Envelope Extent { get; set; }
    public Interval ZRange { get; set; } = Full;
    public Interval MRange { get; set; } = Full;

    public static GpkgBinaryHeader Read(BinaryReader reader)
    {
        if (reader.ReadByte() != (byte)'G' || reader.ReadByte() != (byte)'P')
            throw new GeoPackageException("Not a GeoPackage binary geometry");
        var header = new GpkgBinaryHeader { Version = reader.ReadByte(), Flags = new HeaderFlags(reader.ReadByte()) };
        bool little = header.Flags.ByteOrder == ByteOrder.LittleEndian;
        // The flags byte decides the byte order of every number that follows, so it has to be read
        // before the srs id and the envelope.
        header.SrsId = little ? BinaryPrimitives.ReadInt32LittleEndian(reader.ReadBytes(4)) : BinaryPrimitives.ReadInt32BigEndian(reader.ReadBytes(4));
        double Next() => little ? BinaryPrimitives.ReadDoubleLittleEndian(reader.ReadBytes(8)) : BinaryPrimitives.ReadDoubleBigEndian(reader.ReadBytes(8));
        var enc = header.Flags.EnvelopContentType;
        if (enc == EnvelopContentType.NoEnvelop)
            return header;
        // The XY envelope order is minX, maxX, minY, maxY, not the min corner followed by the max
        // corner.
        double minX = Next(), maxX = Next(), minY = Next(), maxY = Next();
        header.Extent = new Envelope(minX, maxX, minY, maxY);
        // Z comes before M, so an xyzm envelope reads eight doubles in all: XY, then Z min/max,
        // then M min/max.
        if (enc is EnvelopContentType.xyz48Bit or EnvelopContentType.xyzm64Bit)
            header.ZRange = Interval.Create(Next(), Next());
        if (enc is EnvelopContentType.xym48Bit or EnvelopContentType.xyzm64Bit)
            header.MRange = Interval.Create(Next(), Next());
        return header;
    }

    /// <summary>Writes little endian; the envelope holds as many ranges as the flags name.</summary>
    public void Write(BinaryWriter writer)
    {
        // The flags are rebuilt with LittleEndian because BinaryWriter always writes little
        // endian, which keeps the flag true to the bytes that follow.
        var flags = HeaderFlags.BuildByteValue(ByteOrder.LittleEndian, Flags.EnvelopContentType, Flags.EmptyGeometry, Flags.GeoPackageBinaryType);
        writer.Write((byte)'G');
        writer.Write((byte)'P');
        writer.Write(Version);
        writer.Write(flags);
        writer.Write(SrsId);
        var enc = Flags.EnvelopContentType;
        if (enc == EnvelopContentType.NoEnvelop)
            return;
        // A missing Extent still writes four doubles, so the header length matches the indicator.
        var env = Extent ?? new Envelope();
        writer.Write(env.MinX);
        writer.Write(env.MaxX);
        writer.Write(env.MinY);
        writer.Write(env.MaxY);
        if (enc is EnvelopContentType.xyz48Bit or EnvelopContentType.xyzm64Bit)
        {
            writer.Write(ZRange.Min);
            writer.Write(ZRange.Max);
        }
        if (enc is EnvelopContentType.xym48Bit or EnvelopContentType.xyzm64Bit)
        {
            writer.Write(MRange.Min);
            writer.Write(MRange.Max);
        }
    }
}
