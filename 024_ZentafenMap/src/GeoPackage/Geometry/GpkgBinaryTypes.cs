namespace Zentafen.Map.GeoPackage.Geometry;

/// <summary>
/// Envelope contents indicator of the GeoPackage binary header (http://www.geopackage.org/spec/#gpb_format).
/// The names give the envelope size in bytes; the header codes of xyzm64Bit (4) and xym48Bit (3)
/// are mapped in HeaderFlagsExtensions.
/// </summary>
public enum EnvelopContentType : byte
{
    NoEnvelop = 0,
    xy32Bit = 1,
    xyz48Bit = 2,
    xyzm64Bit = 3,
    xym48Bit = 4,
}

/// <summary>Empty geometry flag (bit 4 of the header flags).</summary>
public enum EmptyGeometryType : byte
{
    NonEmptyGeometry = 0,
    EmptyGeometry = 1,
}

/// <summary>GeoPackageBinary type flag (bit 5 of the header flags).</summary>
public enum GeoPackageBinaryType : byte
{
    Standard = 0,
    Extended = 1,
}

/// <summary>The parts of the header flags byte.</summary>
public enum FlagPart
{
    BitOrder,
    EnvelopeContentsIndicatorCode,
    EmptyGeometry,
    GeoPackageBinaryType,
}
