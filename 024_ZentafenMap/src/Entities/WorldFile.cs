namespace Zentafen.Map.Entities;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Zentafen.Db.Common;

using MapWinGIS;

using Size = System.Windows.Size;

public class WorldFile
{
    /// <summary>
    /// World file lines are in the order A, D, B, E, C, F, not alphabetical. Unparseable lines
    /// become 0.
    /// </summary>
    private WorldFile(IReadOnlyList<string> lines, Size rasterSize)
    {
        this.A = lines[0].ToDouble(0);
        this.D = lines[1].ToDouble(0);
        this.B = lines[2].ToDouble(0);
        this.E = lines[3].ToDouble(0);
        this.C = lines[4].ToDouble(0);
        this.F = lines[5].ToDouble(0);
        this.CalculateExtents(rasterSize);
    }

    public double A { get; set; }
    public double B { get; set; }
    public double C { get; set; }
    public double D { get; set; }
    public double E { get; set; }
    public double F { get; set; }

    public double XMin { get; private set; }
    public double YMin { get; private set; }
    public double XMax { get; private set; }
    public double YMax { get; private set; }

    public Extents? Extents { get; set; }

    /// <summary>
    /// This gives the angle of the pixel x-axis in degrees. For example, A=1 and D=1 give 45.
    /// </summary>
    public double Rotation()
    {
        return Math.Atan(this.D / this.A) * (180.0 / Math.PI);
    }

    public static WorldFile Read(string worldFile, Size rasterSize)
    {
        // Blank lines are ignored. Fewer than six remaining lines returns null.
        var lines = File.ReadAllLines(worldFile).Where(ln => !string.IsNullOrWhiteSpace(ln)).ToArray();
        if (lines.Length < 6)
        {
            return null;
        }
        var rasterWorldFile = new WorldFile(lines, rasterSize);
        return rasterWorldFile;
    }

    private void CalculateExtents(Size rasterSize)
    {
        // The extents (in map coordinate space) covered by the raster
        var xmin = this.A * 0 + this.B * 0 + this.C;
        var ymin = this.D * 0 + this.E * 0 + this.F;
        // For example, with A=2, B=0, C=100 and a width of 10, xmax = 2·10 + 0 + 100 = 120.
        var xmax = this.A * rasterSize.Width + this.B * rasterSize.Height + this.C;
        var ymax = this.D * rasterSize.Width + this.E * rasterSize.Height + this.F;

        this.XMin = xmin;
        this.YMin = ymin;
        this.XMax = xmax;
        this.YMax = ymax;
        var extents = new ExtentsClass();
        extents.SetBounds(xmin, ymin, 0, xmax, ymax, 0);
        this.Extents = extents;
    }
}
