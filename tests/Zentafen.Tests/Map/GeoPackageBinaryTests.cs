/*
 * Checks the GeoPackage geometry blob header against bytes written by the code and bytes laid out
 * by hand. RoundTrip writes a header into memory and reads it back from those same bytes, so each
 * theory case checks both the raw prefix and length and the decoded fields. The other tests push a
 * whole line through the standard binary writer and reader, decode a big-endian header, and expect
 * an exception for bytes that do not start with the GP magic.
 */
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using Xunit;
using Zentafen.Map.GeoPackage.Geometry;

namespace Zentafen.Tests.Map
{
    public class GeoPackageBinaryTests
    {
        /// <summary>
        /// Hands back the written bytes as well as the decoded header, so one write serves both the
        /// layout checks and the parsed-value checks.
        /// </summary>
        private static GpkgBinaryHeader RoundTrip(GpkgBinaryHeader header, out byte[] bytes)
        {
            using (var ms = new MemoryStream())
            using (var w = new BinaryWriter(ms))
            {
                header.Write(w);
                bytes = ms.ToArray();
            }
            return GpkgBinaryHeader.Read(new BinaryReader(new MemoryStream(bytes)));
        }

        /// <summary>
        /// Worked example: xyz48Bit has envelope code 2, so its flags are 2 &lt;&lt; 1 | 1 = 0x05,
        /// and its six bounds give 8 + 6 × 8 = 56 bytes; NoEnvelop writes only the 8 fixed bytes.
        /// </summary>
        [Theory]
        // flags byte: little endian (1) | envelope code << 1; header length 8 + 8 bytes per bound
        [InlineData(EnvelopContentType.NoEnvelop, 0x01, 8)]
        [InlineData(EnvelopContentType.xy32Bit, 0x03, 40)]
        [InlineData(EnvelopContentType.xyz48Bit, 0x05, 56)]
        [InlineData(EnvelopContentType.xym48Bit, 0x07, 56)]
        [InlineData(EnvelopContentType.xyzm64Bit, 0x09, 72)]
        public void WritesTheEnvelopeCodeOfTheSpecAndReadsItBack(EnvelopContentType type, byte flags, int length)
        {
            var header = new GpkgBinaryHeader(3006, type) { Extent = new Envelope(1, 2, 3, 4) };
            var read = RoundTrip(header, out var bytes);

            Assert.Equal(new byte[] { (byte)'G', (byte)'P', 0, flags }, bytes.Take(4));
            Assert.Equal(length, bytes.Length);
            Assert.Equal(type, read.Flags.EnvelopContentType);
            Assert.Equal(3006, read.SrsId);
            // With no envelope the header carries no bounds, so the extent set before writing
            // reads back as null.
            Assert.Equal(type == EnvelopContentType.NoEnvelop ? null : new Envelope(1, 2, 3, 4), read.Extent);
        }

        [Fact]
        public void AGeometryWrittenAsGeoPackageBinaryReadsBackWithItsSrid()
        {
            var line = new LineString(new[] { new Coordinate(100, 200), new Coordinate(110, 215) });
            var header = new GpkgBinaryHeader(3006, EnvelopContentType.xy32Bit) { Extent = line.EnvelopeInternal };
            var bytes = new GpkgStandardBinary(line, header, new WKBWriter()).GetBytes();

            var read = new GpkgStandardBinaryReader(NetTopologySuite.NtsGeometryServices.Instance).Read(bytes);

            Assert.Equal(line, read.GetGeometry());
            // The line was built without an SRID, so 3006 here can only come from the srs_id in
            // the header.
            Assert.Equal(3006, read.GetGeometry().SRID);
            Assert.Equal(line.EnvelopeInternal, read.Header.Extent);
        }

        [Fact]
        public void ReadsABigEndianHeader()
        {
            // GP, version 0, flags 0x02 (big endian, xy envelope), srs_id 4326, minx maxx miny maxy
            var bytes = new byte[] { (byte)'G', (byte)'P', 0, 0x02, 0, 0, 0x10, 0xE6 }
                .Concat(new[] { 1.0, 2.0, 3.0, 4.0 }.SelectMany(d => BitConverter.GetBytes(d).Reverse())).ToArray();

            // The srs_id bytes 0x00 0x00 0x10 0xE6 give 0x10E6 = 4326 only when read big endian,
            // and each bound's BitConverter bytes are reversed, so the cleared low flag bit must
            // govern every later read.
            var header = GpkgBinaryHeader.Read(new BinaryReader(new MemoryStream(bytes)));

            Assert.Equal(ByteOrder.BigEndian, header.Flags.ByteOrder);
            Assert.Equal(4326, header.SrsId);
            Assert.Equal(new Envelope(1, 2, 3, 4), header.Extent);
        }

        [Fact]
        public void RejectsBlobsThatAreNotGeoPackageGeometries()
        {
            // The first two bytes are 1, 1 instead of 'G', 'P', and the read is expected to throw.
            Assert.Throws<Zentafen.Map.GeoPackage.Entities.GeoPackageException>(() =>
                GpkgBinaryHeader.Read(new BinaryReader(new MemoryStream(new byte[] { 1, 1, 0, 0, 0, 0, 0, 0 }))));
        }
    }
}
