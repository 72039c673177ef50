/*
 * Holds raster bytes and decodes a fixed header from their start, and an envelope can be computed
 * from that header. Every way of setting the bytes rebuilds Header, so the bytes and the header
 * stay in step. A null array gives a null Header and a ByteSize of 0.
 */
using System.IO;

namespace Zentafen.Db.Common
{
    public class Raster
    {
        public Raster() { }

        public Raster(byte[] bytes)
        {
            _bytes = bytes;

            Header = _bytes != null ? new RasterHeader(_bytes) : null;
        }

        public Raster(string hexWkb)
        {
            // The hex text is turned into bytes by CoreUtils.StringToByteArray before the header
            // is parsed from them.
            _bytes = CoreUtils.StringToByteArray(hexWkb);
            Header = _bytes != null ? new RasterHeader(_bytes) : null;
        }

        public void SetBytes(byte[] bytes)
        {
            // Header is rebuilt from the new bytes; a null array leaves it null.
            _bytes = bytes;
            Header = _bytes != null ? new RasterHeader(_bytes) : null;
        }

        public byte[] AsByteArray()
        {
            return _bytes;
        }

        public int ByteSize => _bytes?.Length ?? 0;

        public RasterHeader Header { get; private set; }

        private byte[] _bytes;
    }

    public class RasterHeader
    {
        public RasterHeader(byte[] bytes)
        {
            // Only a 66-byte window is read. The fields take 61 bytes in total: 1 endian byte, two
            // 2-byte fields, six 8-byte doubles, a 4-byte srid and two 2-byte sizes.
            MemoryStream memoryStream = new MemoryStream(bytes, 0, 66);
            BinaryReader memoryReader = new BinaryReader(memoryStream);

            Endiannes = (Endian)memoryReader.ReadByte();
            Version = memoryReader.ReadUInt16();
            Bands = memoryReader.ReadUInt16();
            ScaleX = memoryReader.ReadDouble();
            ScaleY = memoryReader.ReadDouble();
            IpX = memoryReader.ReadDouble();
            IpY = memoryReader.ReadDouble();
            SkewX = memoryReader.ReadDouble();
            SkewY = memoryReader.ReadDouble();
            Srid = memoryReader.ReadInt32();
            Width = memoryReader.ReadUInt16();
            Height = memoryReader.ReadUInt16();

            memoryReader.Close();
            memoryStream.Dispose();
        }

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

        public NetTopologySuite.Geometries.Envelope MakeEnvelope()
        {
            // The raster extends right and down from IpX and IpY. With IpX 100, ScaleX 2 and Width
            // 50, right is 200; with IpY 500, ScaleY 2 and Height 100, bottom is 300.
            double right = IpX + Width * ScaleX;
            double bottom = IpY - Height * ScaleY;

            return new NetTopologySuite.Geometries.Envelope(IpX, right, IpY, bottom);
        }
    }
}
