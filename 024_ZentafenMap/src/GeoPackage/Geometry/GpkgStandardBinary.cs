/*
 * Holds a GeoPackage binary geometry, which is a header followed by WKB bytes. Read parses the
 * header from the stream and then takes all of the remaining bytes as WKB. Write and GetBytes
 * output the header followed by the stored bytes. GetGeometry decodes the WKB, applies the
 * header's SRS id and, when the header's M range is bounded, its extent.
 */
using System.IO;
using NetTopologySuite.IO;
using NetTopologySuite.DataStructures;
using NetTopologySuite.Geometries;

namespace Zentafen.Map.GeoPackage.Geometry;

/// <summary>
/// http://www.geopackage.org/spec/#gpb_format
/// </summary>
public class GpkgStandardBinary
{
    /// <summary>
    /// This unbounded interval is compared against the header's MRange in GetGeometry.
    /// </summary>
    private static readonly Interval Full = Interval.Create(double.MinValue, double.MaxValue);
    private WKBReader _wkbReader;

    public GpkgStandardBinary()
    {
    }

    public GpkgStandardBinary(NetTopologySuite.Geometries.Geometry geometry, GpkgBinaryHeader header, WKBWriter wkWriter)
    {
        this.Header = header;
        // The geometry is encoded once, when the object is built, and the bytes are kept.
        this.WellKnownBytes = wkWriter.Write(geometry);
    }

    public GpkgBinaryHeader Header;
    public byte[] WellKnownBytes;

    public static GpkgStandardBinary Read(BinaryReader reader, WKBReader wkbReader)
    {
        var file = new GpkgStandardBinary();
        file.Header = GpkgBinaryHeader.Read(reader);
        // WKB Geometry
        file.WellKnownBytes = reader.ReadBytes((int)(reader.BaseStream.Length - reader.BaseStream.Position));

        // GetGeometry uses this reader, and only Read sets it; instances built with the
        // constructors fall back to a default reader.
        file._wkbReader = wkbReader;
        return file;
    }

    public void Write(BinaryWriter writer)
    {
        this.Header.Write(writer);
        writer.Write(this.WellKnownBytes);
    }

    public byte[] GetBytes()
    {
        using (var ms = new MemoryStream())
        using (var writer = new BinaryWriter(ms))
        {
            Write(writer);
            return ms.ToArray();
        }
    }

    public NetTopologySuite.Geometries.Geometry GetGeometry()
    {
        var geom = (_wkbReader ?? new WKBReader()).Read(this.WellKnownBytes);
        geom.SRID = this.Header.SrsId;
        // The extent is copied only when MRange differs from the full interval.
        if (this.Header.MRange != Full)
        {
            geom.SetExtent(this.Header.Extent);
        }

        return geom;
    }
}
