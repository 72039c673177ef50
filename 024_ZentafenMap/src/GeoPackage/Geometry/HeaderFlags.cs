/*
 * Encodes and decodes the flags byte of a GeoPackage geometry header: bit 0 holds the byte order,
 * bits 1–3 the envelope contents code, bit 4 the empty-geometry flag and bit 5 the binary type.
 * HeaderFlagsExtensions extracts each field with shifts and masks, and turns enum values back into
 * their bit positions. HeaderFlags decodes a byte into its properties and rebuilds a byte by ORing
 * the shifted parts together.
 */
using NetTopologySuite.IO;

namespace Zentafen.Map.GeoPackage.Geometry
{
  public static class HeaderFlagsExtensions
  {
    /// <summary>
    /// Each field comes back right-aligned. For example, 0x23 gives byte order 1, envelope code
    /// (0x23 &gt;&gt; 1) &amp; 0x07 = 1, empty flag 0 and binary type 1. Any other FlagPart throws
    /// ApplicationException.
    /// </summary>
    public static byte GetFlagPart(byte b, FlagPart flagPart)
    {
      return flagPart switch
      {
          FlagPart.BitOrder => (byte)(b & 0x01),
          FlagPart.EnvelopeContentsIndicatorCode => (byte)((b >> 1) & 0x07),
          FlagPart.EmptyGeometry => (byte)((b >> 4) & 0x01),
          FlagPart.GeoPackageBinaryType => (byte)((b >> 5) & 0x01),
          _ => throw new System.ApplicationException("Invalid FlagPart: " + flagPart)
      };
    }
    
    /// <summary>
    /// xym and xyzm are written from their codes 3 and 4, already shifted (0x06 and 0x08). The
    /// other three members shift their own enum value left by one into bits 1–3.
    /// </summary>
    public static byte ToByteValue(this EnvelopContentType encCont)
    {
      return encCont switch
      {
          EnvelopContentType.xyzm64Bit => 0x08,
          EnvelopContentType.xym48Bit => 0x06,
          EnvelopContentType.NoEnvelop => (byte)((byte)encCont << 1),
          EnvelopContentType.xy32Bit => (byte)((byte)encCont << 1),
          EnvelopContentType.xyz48Bit => (byte)((byte)encCont << 1),
          _ => throw new System.ApplicationException("Invalid EnvelopContentType: " + encCont)
      };
    }
    
    public static byte ToByteValue(this EmptyGeometryType emptyGeomType)
    {
      return (byte)((byte)emptyGeomType << 4);
    }

    public static byte ToByteValue(this GeoPackageBinaryType geoPackType)
    {
      return (byte)((byte)geoPackType << 5);
    }

    public static ByteOrder GetByteOrder(byte b) 
    {
      return (ByteOrder)GetFlagPart(b, FlagPart.BitOrder);
    }

    /// <summary>
    /// Codes 3 and 4 are mapped by hand to the xym and xyzm members. Every other code, 5 to 7
    /// included, is cast straight to the enum.
    /// </summary>
    public static EnvelopContentType GetEnvelopContentType(byte b)
    {
      var enc = GetFlagPart(b, FlagPart.EnvelopeContentsIndicatorCode);
      return enc switch
      {
        0x03 => EnvelopContentType.xym48Bit,
        0x04 => EnvelopContentType.xyzm64Bit,
        _ => (EnvelopContentType)enc
      };
    }
  }

  public class HeaderFlags
  {
    public HeaderFlags(byte b)
    {
      DecodeByteValue(b);
    }
    
    public ByteOrder ByteOrder { get; set; }
    public EnvelopContentType EnvelopContentType { get; set; }
    public GeoPackageBinaryType GeoPackageBinaryType { get; set; }
    public EmptyGeometryType EmptyGeometry { get; set; }
    /// <summary>
    /// Holds the byte last given to DecodeByteValue and does not follow later property changes.
    /// GetByteValue returns the current encoding.
    /// </summary>
    public byte ByteValue { get; set; }

    public static byte BuildByteValue(ByteOrder byteOrder, EnvelopContentType envelopContentType,
      EmptyGeometryType emptyGeometry, GeoPackageBinaryType geoPackageBinaryType)
    {
      // For a little-endian header with an xyzm envelope, the first two parts give 0x01 | 0x08 =
      // 0x09. The empty and binary-type bits then land in bits 4 and 5.
      return (byte) ((byte) ((byte) ((byte) byteOrder
                                     | envelopContentType.ToByteValue())
                             | emptyGeometry.ToByteValue())
                     | geoPackageBinaryType.ToByteValue());
    }
    
    public byte GetByteValue()
    {
      return BuildByteValue(this.ByteOrder, this.EnvelopContentType, this.EmptyGeometry, this.GeoPackageBinaryType);
    }

    public void DecodeByteValue(byte b)
    {
      this.ByteOrder = (HeaderFlagsExtensions.GetFlagPart(b, FlagPart.BitOrder) == 0x01) ? ByteOrder.LittleEndian : ByteOrder.BigEndian;
      this.EnvelopContentType = HeaderFlagsExtensions.GetEnvelopContentType(b);
      this.EmptyGeometry = (HeaderFlagsExtensions.GetFlagPart(b, FlagPart.EmptyGeometry) == 0x01) ? EmptyGeometryType.EmptyGeometry : EmptyGeometryType.NonEmptyGeometry;
      this.GeoPackageBinaryType = (HeaderFlagsExtensions.GetFlagPart(b, FlagPart.GeoPackageBinaryType) == 0x01) ? GeoPackageBinaryType.Extended : GeoPackageBinaryType.Standard;
      this.ByteValue = b;
    }
  }
}
