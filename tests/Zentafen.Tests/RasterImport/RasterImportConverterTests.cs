/*
 * Checks the raster converter through its program entry point with arguments, through ConvertToWkb
 * called directly, and through PostGIS reading the output. The first test writes a TIF and a world
 * file, runs the converter and reads the PostGIS raster WKB header and first band by hand. It then
 * loads the bytes into a new database with ST_RastFromWKB. xUnit makes a new instance for each
 * test, so each test gets its own temporary folder, removed in Dispose.
 */
using BitMiracle.LibTiff.Classic;
using Npgsql;
using Xunit;
using Zentafen.RasterLib;

namespace Zentafen.Tests.RasterImport
{
    [Collection("postgres")]
    public class RasterImportConverterTests : IDisposable
    {
        private readonly PostgresFixture _pg;
        private readonly string _dir = Directory.CreateTempSubdirectory("raster").FullName;

        public RasterImportConverterTests(PostgresFixture pg) => _pg = pg;

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Calls the converter assembly's entry point with the arguments and returns its exit code,
        /// as the process would.
        /// </summary>
        private static int Run(params string[] args) => (int)typeof(RasterConverter).Assembly.EntryPoint.Invoke(null, new object[] { args });

        /// <summary>
        /// For column x and row y, sample 0 gives 100*y+x+1 and sample 1 its negative, so (2, 1)
        /// gives 103 and -103.
        /// </summary>
        private static short Value(int x, int y, int sample) => (short)((sample == 0 ? 1 : -1) * (100 * y + x + 1));

        [Fact]
        public void ConvertsATifAndItsWorldFileToARasterPostGisReads()
        {
            // A 3x2 TIF with two signed 16-bit samples per pixel; the world file gives pixel size
            // 2/-2, rotations 0.5/0.25 and the centre (100, 200) of the upper-left pixel.
            string tif = Path.Combine(_dir, "map.tif"), tfw = Path.Combine(_dir, "map.tfw"), wkb = Path.Combine(_dir, "map.wkb");
            using (var t = Tiff.Open(tif, "w"))
            {
                t.SetField(TiffTag.IMAGEWIDTH, 3);
                t.SetField(TiffTag.IMAGELENGTH, 2);
                t.SetField(TiffTag.SAMPLESPERPIXEL, 2);
                t.SetField(TiffTag.BITSPERSAMPLE, 16);
                t.SetField(TiffTag.SAMPLEFORMAT, SampleFormat.INT);
                t.SetField(TiffTag.PHOTOMETRIC, Photometric.MINISBLACK);
                t.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
                for (int y = 0; y < 2; y++)
                {
                    // Each row holds six shorts with x = i/2 and sample = i%2, interleaved as
                    // PLANARCONFIG CONTIG needs, so row 0 is 1, -1, 2, -2, 3, -3.
                    var row = Enumerable.Range(0, 6).SelectMany(i => BitConverter.GetBytes(Value(i / 2, y, i % 2))).ToArray();
                    t.WriteScanline(row, y);
                }
            }
            // The lines follow world-file order: x pixel size, y rotation, x rotation, y pixel
            // size, then the centre of the upper-left pixel.
            File.WriteAllLines(tfw, new[] { "2", "0.5", "0.25", "-2", "100", "200" });

            Assert.Equal(0, Run("-srid", "3006", "-i", tif, "-w", tfw, "-o", wkb));

            var bytes = File.ReadAllBytes(wkb);
            var r = new BinaryReader(new MemoryStream(bytes));
            // The header starts with byte order 1 (little endian), version 0 and two bands.
            Assert.Equal(new object[] { (byte)1, (ushort)0, (ushort)2 }, new object[] { r.ReadByte(), r.ReadUInt16(), r.ReadUInt16() });
            // Scales 2 and -2 come first, then the upper-left corner half a pixel from the centre:
            // x = 100 - 2/2 - 0.25/2 = 98.875 and y = 200 - 0.5/2 - (-2)/2 = 200.75. The skews
            // 0.25 and 0.5 follow.
            Assert.Equal(new[] { 2, -2, 98.875, 200.75, 0.25, 0.5 }, Enumerable.Range(0, 6).Select(_ => r.ReadDouble()));
            // SRID, then width 3 and height 2.
            Assert.Equal(new[] { 3006, 3, 2 }, new[] { r.ReadInt32(), r.ReadUInt16(), r.ReadUInt16() });
            Assert.Equal(5, r.ReadByte() & 0x0f);  // 16BSI
            r.ReadInt16();                          // nodata
            // Band 1 pixels come row by row, so Value gives 1, 2, 3 and then 101, 102, 103.
            Assert.Equal(new[] { 1, 2, 3, 101, 102, 103 }, Enumerable.Range(0, 6).Select(_ => (int)r.ReadInt16()));

            // Each run gets a fresh database, since the PostGIS extensions are created inside it
            // and it is dropped afterwards.
            string db = "zt_raster_" + Guid.NewGuid().ToString("N");
            using (var c = _pg.Open())
                new NpgsqlCommand($"CREATE DATABASE {db}", c).ExecuteNonQuery();
            try
            {
                using var c = _pg.Open(db);
                new NpgsqlCommand("CREATE EXTENSION postgis; CREATE EXTENSION postgis_raster", c).ExecuteNonQuery();
                using var cmd = new NpgsqlCommand(@"SELECT ST_SRID(r), ST_NumBands(r), ST_BandPixelType(r, 2), ST_Value(r, 2, 3, 2),
                    ST_X(ST_PixelAsCentroid(r, 1, 1)), ST_Y(ST_PixelAsCentroid(r, 1, 1)) FROM (SELECT ST_RastFromWKB(@w) AS r) q", c);
                cmd.Parameters.AddWithValue("w", bytes);
                using var rd = cmd.ExecuteReader();
                rd.Read();
                // ST_Value takes the 1-based column 3 and row 2, which is x=2, y=1 in band 2 and
                // gives -103. The centroid of pixel (1,1) gives back the world-file centre (100,
                // 200).
                Assert.Equal(new object[] { 3006, 2, "16BSI", -103.0, 100.0, 200.0 },
                    new object[] { rd.GetInt32(0), rd.GetInt32(1), rd.GetString(2), rd.GetDouble(3), rd.GetDouble(4), rd.GetDouble(5) });
            }
            finally
            {
                // Open pooled connections to the test database would block DROP DATABASE, so the
                // pools are cleared first.
                NpgsqlConnection.ClearAllPools();
                using var c = _pg.Open();
                new NpgsqlCommand($"DROP DATABASE IF EXISTS {db}", c).ExecuteNonQuery();
            }
        }

        [Fact]
        public void SplitsAPngIntoOneByteBandPerChannel()
        {
            // 2x1 RGBA: (10,20,30,40) (50,60,70,80); no world file puts it at the origin.
            string png = Path.Combine(_dir, "map.png");
            File.WriteAllBytes(png, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAABCAYAAAD0In+KAAAAEUlEQVR4nGPgEpHTMLJxCwAABLkBaQOdVjcAAAAASUVORK5CYII="));

            var wkb = new RasterConverter().ConvertToWkb(0, png, null);

            // Offset 3 is the band count, after the byte-order byte and the two-byte version.
            Assert.Equal(4, BitConverter.ToUInt16(wkb, 3));
            // Offsets 21 and 29 hold the upper-left x and y, after the two scale doubles (1 + 2 +
            // 2 + 16 = 21).
            Assert.Equal(new[] { 0.0, 0.0 }, new[] { BitConverter.ToDouble(wkb, 21), BitConverter.ToDouble(wkb, 29) });
            // Each band after the 61-byte header: pixel type 8BUI, nodata byte, two pixels.
            Assert.Equal(new byte[] { 4, 0, 10, 50, 4, 0, 20, 60, 4, 0, 30, 70, 4, 0, 40, 80 }, wkb.Skip(61));
        }

        [Fact]
        public void WithoutAnInputFileItPrintsTheUsageAndExits100()
        {
            Assert.Equal(100, Run("-srid", "3006", "-o", Path.Combine(_dir, "out.wkb")));
        }
    }
}
