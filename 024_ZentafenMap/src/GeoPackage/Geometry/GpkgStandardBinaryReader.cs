/*
 * Turns a GeoPackage geometry blob into a header plus geometry. One WKBReader, built from the
 * given geometry services, is reused for every call.
 */
using System.IO;
using NetTopologySuite;
using NetTopologySuite.IO;

namespace Zentafen.Map.GeoPackage.Geometry;

/// <summary>
/// Reads GeoPackageBinary blobs (header + WKB) into GpkgStandardBinary objects.
/// </summary>
public class GpkgStandardBinaryReader
{
    private readonly WKBReader _wkbReader;

    public GpkgStandardBinaryReader(NtsGeometryServices services)
    {
        _wkbReader = new WKBReader(services);
    }

    public GpkgStandardBinary Read(byte[] bytes)
    {
        using var reader = new BinaryReader(new MemoryStream(bytes));
        return GpkgStandardBinary.Read(reader, _wkbReader);
    }
}
