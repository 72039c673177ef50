/*
 * Reads command-line flags, turns a raster file and its world file into WKB bytes with
 * RasterConverter, writes them to the chosen output or a temp file, and prints the path written.
 */
namespace RasterImportConverter
{
  using System;
  using System.IO;
  using Zentafen.RasterLib;

  class Program
  {
    static int Main(string[] args)
    {
      int srid = 0;
      string inputRasterFile = null;
      string worldFile = null;
      string outputWkbFile = null;

      // Each flag takes the next argument as its value, so a flag given last is ignored, and a
      // repeated flag keeps its last value.
      for (int i = 0, n = args.Length; i < n; i++)
      {
        string arg = args[i];
        if (string.Compare(arg, "-srid", StringComparison.CurrentCultureIgnoreCase) == 0 && i + 1 < n)
        {
          arg = args[++i];
          // A non-numeric value leaves srid at 0.
          if (int.TryParse(arg, out int value))
            srid = value;
        }
        if (string.Compare(arg, "-i", StringComparison.CurrentCultureIgnoreCase) == 0 && i + 1 < n)
          inputRasterFile = args[++i];
        if (string.Compare(arg, "-w", StringComparison.CurrentCultureIgnoreCase) == 0 && i + 1 < n)
          worldFile = args[++i];
        if (string.Compare(arg, "-o", StringComparison.CurrentCultureIgnoreCase) == 0 && i + 1 < n)
          outputWkbFile = args[++i];
      }

      // Only -i is required here; -w may still be null.
      if (inputRasterFile == null)
      {
        Console.WriteLine("Usage: <converter.exe> [-srid <srid>] -i <rasterfile> -w worldFile [-o <wkb outputfile>]");
        return 100;
      }

      var wkbBytes = new RasterConverter().ConvertToWkb(srid, inputRasterFile, worldFile);

      // Without -o, a fresh temp file receives the bytes.
      string wkb = outputWkbFile ?? Path.GetTempFileName();
      File.WriteAllBytes(wkb, wkbBytes);
      Console.WriteLine(wkb);
      return 0;
    }
  }
}
