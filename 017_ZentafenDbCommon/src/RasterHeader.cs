/*
 * Parses the fixed header at the start of raster bytes into properties; MakeEnvelope then turns
 * the origin, pixel scale and pixel count into a bounding envelope.
 */
using System.IO;

namespace Zentafen.Db.Common
{
  #region BigEndian/LittleEndian stuff

  public enum Endian
  {
    BigEndian = 0x00,
    LittleEndian = 0x01
  }
  #endregion

  public class RasterHeader
  {
    #region Constructor

    /// <summary>
    /// Reads the fixed 61-byte header at the start of the raster.
    /// </summary>
    public RasterHeader(byte[] bytes)
    {
      // 61 = 1 endian byte + two 2-byte ushorts + six 8-byte doubles + 4-byte SRID + two 2-byte
      // ushorts; an array shorter than 61 bytes makes MemoryStream throw.
      var ms = new MemoryStream(bytes, 0, 61);
      var br = new BinaryReader(ms);
      Endiannes = (Endian)br.ReadByte();
      Version = br.ReadUInt16();
      Bands = br.ReadUInt16();
      ScaleX = br.ReadDouble();
      ScaleY = br.ReadDouble();
      IpX = br.ReadDouble();
      IpY = br.ReadDouble();
      SkewX = br.ReadDouble();
      SkewY = br.ReadDouble();
      Srid = br.ReadInt32();
      Width = br.ReadUInt16();
      Height = br.ReadUInt16();
      br.Close();
      ms.Dispose();
    }

    #endregion

    #region Properties

    public Endian Endiannes { get; set; }
    public ushort Version { get; set; }
    public ushort Bands { get; set; }
    public double ScaleX { get; set; }
    public double ScaleY { get; set; }
    public double IpX { get; set; }
    public double IpY { get; set; }
    public double SkewX { get; set; }
    public double SkewY { get; set; }
    public int Srid { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
    #endregion

    #region Methods

    public NetTopologySuite.Geometries.Envelope MakeEnvelope() {
      // IpY is treated as the top edge; example: IpX 100, ScaleX 2, Width 10 give maxX 120, and
      // IpY 50, ScaleY 0.5, Height 20 give minY 40.
      double maxX = IpX + Width * ScaleX;
      double minY = IpY - Height * ScaleY;
      return new NetTopologySuite.Geometries.Envelope(IpX, maxX, minY, IpY); 
    }

    #endregion
  }
}
