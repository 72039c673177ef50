namespace Zentafen.Map.Entities;

using System;
using System.Collections.Generic;
using System.Globalization;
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

    /// <summary>
    /// A world file of the given coefficients, in the file's line order A, D, B, E, C, F: a pixel
    /// (column, row) lies at X = A·column + B·row + C, Y = D·column + E·row + F, (0, 0) being the
    /// centre of the upper-left pixel.
    /// </summary>
    public WorldFile(double a, double d, double b, double e, double c, double f)
    {
        this.A = a;
        this.D = d;
        this.B = b;
        this.E = e;
        this.C = c;
        this.F = f;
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
        return new WorldFile(lines, rasterSize);
    }

    private void CalculateExtents(Size rasterSize) => this.CalculateExtents(rasterSize.Width, rasterSize.Height);

    /// <summary>
    /// The extents (in map coordinate space) covered by a raster of that many columns and rows:
    /// the box around its four outer corners, half a pixel beyond the corner pixels' centres.
    /// </summary>
    public Extents CalculateExtents(double width, double height)
    {
        var corners = new[] { this.ToMap(-0.5, -0.5), this.ToMap(width - 0.5, -0.5), this.ToMap(-0.5, height - 0.5), this.ToMap(width - 0.5, height - 0.5) };
        this.XMin = corners.Min(p => p.X);
        this.YMin = corners.Min(p => p.Y);
        this.XMax = corners.Max(p => p.X);
        this.YMax = corners.Max(p => p.Y);
        var extents = new ExtentsClass();
        extents.SetBounds(this.XMin, this.YMin, 0, this.XMax, this.YMax, 0);
        this.Extents = extents;
        return extents;
    }

    /// <summary>The map point of a pixel position (column, row).</summary>
    public (double X, double Y) ToMap(double column, double row)
    {
        return (this.A * column + this.B * row + this.C, this.D * column + this.E * row + this.F);
    }

    /// <summary>The pixel position (column, row) of a map point, the inverse of ToMap.</summary>
    public (double Column, double Row) ToPixel(double x, double y)
    {
        var determinant = this.A * this.E - this.B * this.D;
        return ((this.E * (x - this.C) - this.B * (y - this.F)) / determinant, (this.A * (y - this.F) - this.D * (x - this.C)) / determinant);
    }

    /// <summary>Writes the six lines in the order A, D, B, E, C, F.</summary>
    public void Write(string worldFile)
    {
        File.WriteAllLines(worldFile, new[] { this.A, this.D, this.B, this.E, this.C, this.F }.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));
    }

    /// <summary>
    /// The north-up world file of a raster of that many columns and rows drawn over the extents.
    /// </summary>
    public static WorldFile FromExtents(Extents extents, double width, double height)
    {
        var a = extents.Width / width;
        var e = -extents.Height / height;
        return new WorldFile(a, 0, 0, e, extents.xMin + a / 2, extents.yMax + e / 2);
    }

    /// <summary>
    /// The world file that carries the control points' pixel positions to their map points, by
    /// the least-squares polynomial of the order given: order 1 is the affine fit (three points
    /// or more), order 0 keeps the scale and rotation of the current world file and shifts it (one
    /// point or more). Null when there are too few points or they lie on one line.
    /// </summary>
    public static WorldFile FromControlPoints(IReadOnlyList<(double Column, double Row, double X, double Y)> points, int order, WorldFile current)
    {
        if (order == 0)
        {
            if (points.Count == 0)
            {
                return null;
            }

            return new WorldFile(current.A, current.D, current.B, current.E,
                points.Average(p => p.X - current.A * p.Column - current.B * p.Row),
                points.Average(p => p.Y - current.D * p.Column - current.E * p.Row));
        }

        if (points.Count < 3)
        {
            return null;
        }

        // The normal equations of X (and of Y) = a·column + b·row + c, solved by Cramer's rule.
        double scc = 0, scr = 0, sc = 0, srr = 0, sr = 0, n = points.Count, sxc = 0, sxr = 0, sx = 0, syc = 0, syr = 0, sy = 0;
        foreach (var p in points)
        {
            scc += p.Column * p.Column; scr += p.Column * p.Row; sc += p.Column;
            srr += p.Row * p.Row; sr += p.Row;
            sxc += p.X * p.Column; sxr += p.X * p.Row; sx += p.X;
            syc += p.Y * p.Column; syr += p.Y * p.Row; sy += p.Y;
        }

        static double Det(double a1, double b1, double c1, double a2, double b2, double c2, double a3, double b3, double c3)
            => a1 * (b2 * c3 - b3 * c2) - b1 * (a2 * c3 - a3 * c2) + c1 * (a2 * b3 - a3 * b2);

        var det = Det(scc, scr, sc, scr, srr, sr, sc, sr, n);
        if (Math.Abs(det) < 1e-12)
        {
            return null;
        }

        double Solve(double v1, double v2, double v3, int column) => column switch
        {
            0 => Det(v1, scr, sc, v2, srr, sr, v3, sr, n) / det,
            1 => Det(scc, v1, sc, scr, v2, sr, sc, v3, n) / det,
            _ => Det(scc, scr, v1, scr, srr, v2, sc, sr, v3) / det
        };

        return new WorldFile(Solve(sxc, sxr, sx, 0), Solve(syc, syr, sy, 0), Solve(sxc, sxr, sx, 1), Solve(syc, syr, sy, 1),
            Solve(sxc, sxr, sx, 2), Solve(syc, syr, sy, 2));
    }
}
