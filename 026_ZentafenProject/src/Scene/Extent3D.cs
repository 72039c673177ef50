using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zentafen.Common;
using Zentafen.Db.Common.Entities;

namespace Zentafen.Project.Scene;

/// <summary>
/// Axis-aligned 3D box in float coordinates. Empty means every min is float.MaxValue and every max
/// is float.MinValue, so the first Expand sets both ends to that point.
/// </summary>
public class Extent3D
{
    public float MinX { get; set; }
    public float MinY { get; set; }
    public float MinZ { get; set; }
    public float MaxX { get; set; }
    public float MaxY { get; set; }
    public float MaxZ { get; set; }
    /// <summary>
    /// No method shown reads Srid; Clone and the merging constructor leave it at 0.
    /// </summary>
    public int Srid { get; set; }

    /// <summary>
    /// Empty state
    /// </summary>
    public Extent3D()
    {
        // Start empty; the inverted bounds make the first expanded value both min and max.
        MinX = float.MaxValue;
        MinY = float.MaxValue;
        MinZ = float.MaxValue;
        MaxX = float.MinValue;
        MaxY = float.MinValue;
        MaxZ = float.MinValue;
    }

    /// <summary>        
    /// Constructs a new envelope with the given extent values.    
    /// </summary>    
    public Extent3D(float xMin, float xMax, float yMin, float yMax, float zMin, float zMax)
    {
        MinX = xMin;
        MaxX = xMax;
        MinY = yMin;
        MaxY = yMax;
        MinZ = zMin;
        MaxZ = zMax;
    }

    /// <summary>        
    /// Constructs a new envelope with the given extent values.    
    /// </summary>    
    public Extent3D(IReadOnlyList<float> values)
    {
        // Order is all mins then all maxes: MinX, MinY, MinZ, MaxX, MaxY, MaxZ, the same order
        // ToArray returns. The list needs at least six items.
        MinX = values[0];
        MinY = values[1];
        MinZ = values[2];
        MaxX = values[3];
        MaxY = values[4];
        MaxZ = values[5];
    }
    /// <summary>        
    /// Constructs a new envelope.    
    /// </summary>    
    public Extent3D(IReadOnlyList<double> bBox)
    {
        // Doubles are narrowed to float, so large projected coordinates lose precision, for
        // example 6543210.37 becomes 6543210.5.
        MinX = (float)bBox[0];
        MinY = (float)bBox[1];
        MinZ = (float)bBox[2];
        MaxX = (float)bBox[3];
        MaxY = (float)bBox[4];
        MaxZ = (float)bBox[5];
    }

    public Extent3D(IReadOnlyList<double> min, IReadOnlyList<double> max)
    {
        MinX = (float)min[0];
        MinY = (float)min[1];
        MinZ = (float)min[2];
        MaxX = (float)max[0];
        MaxY = (float)max[1];
        MaxZ = (float)max[2];
    }

    /// <summary>
    /// Constructs a new envelope.
    /// </summary>
    /// <param name="pt"></param>
    /// <param name="radius"></param>
    public Extent3D(Point3Df pt, float radius)
    {
        MinX = float.MaxValue;
        MinY = float.MaxValue;
        MinZ = float.MaxValue;
        MaxX = float.MinValue;
        MaxY = float.MinValue;
        MaxZ = float.MinValue;
        // Gives a cube of side 2 * radius around pt. A negative radius still gives a positive
        // size, because both ends go through Expand.
        ExpandX(pt.X + radius);
        ExpandX(pt.X - radius);
        ExpandY(pt.Y + radius);
        ExpandY(pt.Y - radius);
        ExpandZ(pt.Z + radius);
        ExpandZ(pt.Z - radius);
    }

    public Extent3D(IEnumerable<Extent3D> extent3Ds)
    {
        MinX = float.MaxValue;
        MinY = float.MaxValue;
        MinZ = float.MaxValue;
        MaxX = float.MinValue;
        MaxY = float.MinValue;
        MaxZ = float.MinValue;
        // Null extents are skipped. An empty input leaves this extent empty.
        foreach (var ext3D in extent3Ds.Where(ext3D => ext3D != null))
        {
            Expand(ext3D);
        }
    }

    public float CenterX => (MinX + MaxX) / 2;
    public float CenterY => (MinY + MaxY) / 2;
    public float CenterZ => (MinZ + MaxZ) / 2;
    public Vector3F Center => new Vector3F(CenterX, CenterY, CenterZ);

    /// <summary>
    /// Lower center
    /// </summary>
    public Vector3F BottomCenter => new(CenterX, CenterY, MinZ);
    /// <summary>
    /// Upper center
    /// </summary>
    public Vector3F TopCenter => new(CenterX, CenterY, MaxZ);

    /// <summary>
    /// Right center
    /// </summary>
    public Vector3F RightCenter => new(MaxX, CenterY, CenterZ);
    /// <summary>
    /// Left center
    /// </summary>
    public Vector3F LeftCenter => new(MinX, CenterY, CenterZ);

    /// <summary>
    /// Right center y
    /// </summary>
    public Vector3F RightYCenter => new(CenterX, MinY, CenterZ);
    /// <summary>
    /// Left center y
    /// </summary>
    public Vector3F LeftYCenter => new(CenterX, MaxY, CenterZ);

    public Vector3F MaxPos => new(MaxX, MaxY, MaxZ);

    public Vector3F MinPos => new(MinX, MinY, MinZ);

    /// <summary>
    /// Negative on an empty extent, for example float.MinValue - float.MaxValue, so callers should
    /// test IsEmpty first.
    /// </summary>
    public float WidthX => MaxX - MinX;

    public float WidthY => MaxY - MinY;

    public float Height => MaxZ - MinZ;

    /// <summary>
    /// Gets the maximum side of the extent, will be always >=0.
    /// </summary>
    public float MaxSide
    {
        // Equals the largest of WidthX, WidthY and Height, for example 3, 5 and 2 gives 5. It can
        // be negative when the extent is empty.
        get
        {
            var wx = WidthX;
            if (wx > WidthY)
            {
                return Math.Max(wx, Height);
            }

            return Math.Max(WidthY, Height);
        }
    }

    /// <summary>
    /// Y is not tested; an extent that was only grown along Y still counts as empty.
    /// </summary>
    public bool IsEmpty => MinX == float.MaxValue && MaxX == float.MinValue && MinZ == float.MaxValue && MaxZ == float.MinValue;

    public string GetCenterPos()
    {
        return $"[{ToText(CenterX)},{ToText(CenterY)},{ToText(CenterZ)}]";
    }

    public string GetMinPos()
    {
        return $"[{ToText(MinX)},{ToText(MinY)},{ToText(MinZ)}]";
    }

    public string GetMaxPos()
    {
        return $"[{ToText(MaxX)},{ToText(MaxY)},{ToText(MaxZ)}]";
    }

    public Extent3D Clone()
    {
        // Copies by merging into a fresh empty extent; Srid is not copied.
        return new Extent3D(new[] { this });
    }

    /// <summary>
    /// Expands the extent to include the given point.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    public void Expand(float x, float y, float z)
    {
        ExpandX(x);
        ExpandY(y);
        ExpandZ(z);

    }
    /// <summary>
    /// Expands the extent by the given value.
    /// The larger the value, the larger the extent; the smaller the value, the smaller the extent.
    /// </summary>
    public void Expand(float dx, float dy, float dz, bool asRation)
    {
        // When asRation is set, the values are scale factors: 1 leaves a side unchanged, 2 doubles
        // it (each side moves out by half the width), 0.5 halves it. Otherwise they are absolute
        // amounts added on each side. Negative amounts, or factors below 1, shrink the extent and
        // can invert it.
        if (asRation)
        {
            dx = WidthX * (dx - 1) / 2;
            dy = WidthY * (dy - 1) / 2;
            dz = Height * (dz - 1) / 2;
        }

        MinX -= dx;
        MaxX += dx;
        MinY -= dy;
        MaxY += dy;
        MinZ -= dz;
        MaxZ += dz;
    }

    public void Expand(Extent3D extent3D)
    {
        Expand(extent3D.MinX, extent3D.MinY, extent3D.MinZ);
        Expand(extent3D.MaxX, extent3D.MaxY, extent3D.MaxZ);
    }

    public void Expand(Point3Df pt)
    {
        Expand(pt.X, pt.Y, pt.Z);
    }

    public void ExpandX(float x)
    {
        if (MinX > x)
        {
            MinX = x;
        }
        if (MaxX < x)
        {
            MaxX = x;
        }
    }
    public void ExpandY(float y)
    {
        if (MinY > y)
        {
            MinY = y;
        }
        if (MaxY < y)
        {
            MaxY = y;
        }
    }
    public void ExpandZ(float z)
    {
        if (MinZ > z)
        {
            MinZ = z;
        }
        if (MaxZ < z)
        {
            MaxZ = z;
        }
    }
    public void Expand(Vector3F vector)
    {
        ExpandX(vector.X);
        ExpandY(vector.Y);
        ExpandZ(vector.Z);
    }

    /// <summary>
    /// Expands extent to cover the provided points.
    /// </summary>
    /// <param name="points"></param>
    public void Expand(List<Point3Df> points)
    {
        foreach (var p in points)
        {
            Expand(p.X, p.Y, p.Z);
        }
    }

    /// <summary>
    /// Expands extent to cover the provided point with the given size. 
    /// </summary>
    /// <param name="pt"></param>
    /// <param name="size"></param>
    public void Expand(Point3Df pt, float size)
    {
        // size is the full edge length, so each side grows by half of it; size 4 around x = 10
        // covers 8 to 12.
        var d = size / 2;
        Expand(pt.X + d, pt.Y + d, pt.Z + d);
        Expand(pt.X - d, pt.Y - d, pt.Z - d);
    }

    /// <summary>        
    /// Expand this envelope to enclose the given envelope.    
    /// </summary>    
    public void Union(Extent3D extent3D)
    {
        Expand(extent3D);
    }

    public string ToText()
    {
        // Uses the current culture, so decimal separators can vary. Use ToTextArray for text that
        // must parse back.
        return $"MinX: {MinX.ToString()}, MaxX: {MaxX.ToString()}, MinY: {MinY.ToString()}, MaxY: {MaxY.ToString()}, MinZ: {MinZ.ToString()}, MaxZ: {MaxZ.ToString()}";
    }

    public float[] ToArray()
    {
        return new[] { MinX, MinY, MinZ, MaxX, MaxY, MaxZ };
    }

    public string ToTextArray()
    {
        return $"[{ToText(MinX)},{ToText(MinY)},{ToText(MinZ)},{ToText(MaxX)},{ToText(MaxY)},{ToText(MaxZ)}]";
    }

    private static string ToText(float value)
    {
        // Invariant culture keeps "." as the decimal separator, so the output reads back the same
        // on any locale.
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
