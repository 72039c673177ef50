namespace Zentafen.RasterLib
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using BitMiracle.LibTiff.Classic;
  using StbImageSharp;

  /// <summary>
  /// Turns a raster file (TIF, GIF, PNG, JPG) and its world file into a PostGIS raster in the
  /// well-known binary form: one band per channel of the file, each with the channel's pixel type.
  /// </summary>
  public class RasterConverter
  {
    /// <param name="srid">the srid written into the raster (0: unknown)</param>
    /// <param name="rasterFile">the raster; .tif/.tiff is read sample by sample, the other formats as 8-bit channels</param>
    /// <param name="worldFile">the world file; null puts the upper-left corner at the origin, with 1-unit pixels and rows going down</param>
    public byte[] ConvertToWkb(int srid, string rasterFile, string worldFile)
    {
      string extension = Path.GetExtension(rasterFile).ToLowerInvariant();
      var (width, height, bands) = extension == ".tif" || extension == ".tiff" ? ReadTiff(rasterFile) : ReadImage(rasterFile);

      // A world file holds A, D, B, E, C, F: pixel width, the two rotations, pixel height, and the
      // centre of the upper-left pixel.
      double[] world = worldFile == null
        ? new[] { 1, 0, 0, -1, 0.5, -0.5 }
        : File.ReadLines(worldFile).Where(l => l.Trim().Length > 0).Take(6)
            .Select(l => double.Parse(l.Trim(), CultureInfo.InvariantCulture)).ToArray();

      using var stream = new MemoryStream();
      using var writer = new BinaryWriter(stream);
      writer.Write((byte)1);            // little endian (NDR)
      writer.Write((ushort)0);          // format version
      writer.Write(checked((ushort)bands.Count));
      writer.Write(world[0]);           // scale X
      writer.Write(world[3]);           // scale Y
      writer.Write(world[4] - (world[0] + world[2]) / 2); // upper-left corner of the upper-left pixel
      writer.Write(world[5] - (world[1] + world[3]) / 2);
      writer.Write(world[2]);           // skew X
      writer.Write(world[1]);           // skew Y
      writer.Write(srid);
      writer.Write(checked((ushort)width));
      writer.Write(checked((ushort)height));
      foreach (var (pixelType, pixelSize, pixels) in bands)
      {
        // Flags (offline, has nodata, is nodata) stay clear: the band has no nodata value.
        writer.Write(pixelType);
        writer.Write(new byte[pixelSize]);
        writer.Write(pixels);
      }
      writer.Flush();
      return stream.ToArray();
    }

    /// <summary>GIF, PNG and JPG: one 8-bit unsigned band per channel the file holds.</summary>
    private static (int, int, List<(byte, int, byte[])>) ReadImage(string file)
    {
      ImageResult image;
      using (var stream = File.OpenRead(file))
      {
        image = ImageResult.FromStream(stream);
      }
      int channels = (int)image.Comp, count = image.Width * image.Height;
      var bands = Enumerable.Range(0, channels)
        .Select(c => ((byte)4, 1, Enumerable.Range(0, count).Select(i => image.Data[i * channels + c]).ToArray()))
        .ToList();
      return (image.Width, image.Height, bands);
    }

    /// <summary>TIF: one band per sample, with the samples' bit depth and format.</summary>
    private static (int, int, List<(byte, int, byte[])>) ReadTiff(string file)
    {
      using var tif = Tiff.Open(file, "r") ?? throw new IOException($"Cannot open {file}");
      int width = Field(tif, TiffTag.IMAGEWIDTH), height = Field(tif, TiffTag.IMAGELENGTH);
      int samples = Field(tif, TiffTag.SAMPLESPERPIXEL), bits = Field(tif, TiffTag.BITSPERSAMPLE);
      byte pixelType = PixelType(bits, (SampleFormat)Field(tif, TiffTag.SAMPLEFORMAT));
      int pixelSize = Math.Max(1, bits / 8);
      if ((Photometric)Field(tif, TiffTag.PHOTOMETRIC) == Photometric.YCBCR && (Compression)Field(tif, TiffTag.COMPRESSION) == Compression.JPEG)
      {
        tif.SetField(TiffTag.JPEGCOLORMODE, JpegColorMode.RGB);
      }

      // The file's rows, per plane: one plane of interleaved samples, or one plane per sample.
      bool separate = (PlanarConfig)Field(tif, TiffTag.PLANARCONFIG) == PlanarConfig.SEPARATE;
      int perPlane = separate ? 1 : samples, lineBytes = (width * perPlane * bits + 7) / 8;
      var planes = new byte[separate ? samples : 1][];
      for (short p = 0; p < planes.Length; p++)
      {
        planes[p] = new byte[height * lineBytes];
        if (!tif.IsTiled())
        {
          for (int y = 0; y < height; y++)
            tif.ReadScanline(planes[p], y * lineBytes, y, p);
          continue;
        }
        int tileWidth = Field(tif, TiffTag.TILEWIDTH), tileHeight = Field(tif, TiffTag.TILELENGTH), tileLine = tif.TileRowSize();
        var tile = new byte[tif.TileSize()];
        for (int ty = 0; ty < height; ty += tileHeight)
          for (int tx = 0; tx < width; tx += tileWidth)
          {
            tif.ReadTile(tile, 0, tx, ty, 0, p);
            int count = (Math.Min(tileWidth, width - tx) * perPlane * bits + 7) / 8;
            for (int r = 0; r < Math.Min(tileHeight, height - ty); r++)
              Buffer.BlockCopy(tile, r * tileLine, planes[p], (ty + r) * lineBytes + tx * perPlane * bits / 8, count);
          }
      }

      var bands = new List<(byte, int, byte[])>();
      for (int s = 0; s < samples; s++)
      {
        byte[] plane = planes[separate ? s : 0], pixels = new byte[width * height * pixelSize];
        for (int y = 0; y < height; y++)
          for (int x = 0; x < width; x++)
          {
            long bit = (long)y * lineBytes * 8 + (long)(x * perPlane + (separate ? 0 : s)) * bits;
            if (bits >= 8)
              Buffer.BlockCopy(plane, (int)(bit / 8), pixels, (y * width + x) * pixelSize, pixelSize);
            else
              pixels[y * width + x] = (byte)((plane[bit / 8] >> (int)(8 - bits - bit % 8)) & ((1 << bits) - 1));
          }
        bands.Add((pixelType, pixelSize, pixels));
      }
      return (width, height, bands);
    }

    private static int Field(Tiff tif, TiffTag tag) => (tif.GetFieldDefaulted(tag) ?? tif.GetField(tag))?[0].ToInt() ?? 0;

    /// <summary>The PostGIS pixel type of a sample of the given bit depth and format.</summary>
    private static byte PixelType(int bits, SampleFormat format) => (bits, format) switch
    {
      (1, _) => 0,
      (2, _) => 1,
      (4, _) => 2,
      (8, SampleFormat.INT) => 3,
      (8, _) => 4,
      (16, SampleFormat.INT) => 5,
      (16, _) => 6,
      (32, SampleFormat.INT) => 7,
      (32, SampleFormat.IEEEFP) => 10,
      (32, _) => 8,
      (64, SampleFormat.IEEEFP) => 11,
      _ => throw new NotSupportedException($"{bits}-bit {format} samples are not supported"),
    };
  }
}
