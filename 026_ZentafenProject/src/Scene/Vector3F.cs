/*
 * A mutable three-component float vector that writes itself as invariant-culture text, parses from
 * already split text, measures straight-line distance and converts to Point3Df and the WPF
 * Vector3D.
 */
using System;
using System.Globalization;
using Zentafen.Db.Common.Entities;

namespace Zentafen.Project.Scene;

public class Vector3F
{
    public Vector3F(float x, float y, float z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public float X { get; set; }
    public float Y { get; set; }
    public float Z { get; set; }

    /// <summary>
    /// Always bracketed, giving the same text as ToText(true).
    /// </summary>
    public override string ToString()
    {
        return $"[{ToText(X)},{ToText(Y)},{ToText(Z)}]";
    }

    public string ToText(bool withBrackets = false)
    {
        return withBrackets
            ? $"[{ToText(X)},{ToText(Y)},{ToText(Z)}]"
            : $"{ToText(X)},{ToText(Y)},{ToText(Z)}";
    }

    /// <summary>
    /// The invariant culture keeps a point as the decimal separator, so the comma between
    /// components cannot be mistaken for part of a number.
    /// </summary>
    public static string ToText(float value)
    {
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    public float[] ToArray()
    {
        return new[] { X, Y, Z };
    }
    public Vector3F Clone()
    {
        return new Vector3F(X, Y, Z);
    }
    /// <summary>
    /// Returns an offset copy and leaves this vector unchanged.
    /// </summary>
    public Vector3F Clone(float xDiff, float yDiff, float zDiff)
    {
        return new Vector3F(X + xDiff, Y + yDiff, Z + zDiff);
    }

    /// <summary>
    /// Calculate the distance between two vectors.
    /// </summary>
    /// <param name="v">the other vector</param>
    /// <returns></returns>
    public float DistanceTo(Vector3F v)
    {
        // Squares the component differences, adds them and takes the root: from (0,0,0) to (3,4,0)
        // that is 9 + 16 + 0 = 25, giving 5.
        var squareDiffX = Math.Pow((X - v.X), 2);
        var squareDiffY = Math.Pow((Y - v.Y), 2);
        var squareDiffZ = Math.Pow((Z - v.Z), 2);

        return (float)Math.Sqrt(squareDiffX + squareDiffY + squareDiffZ);
    }

    public Point3Df ToPoint3D()
    {
        return new Point3Df(X, Y, Z);
    }
    public System.Windows.Media.Media3D.Vector3D ToVector3D()
    {
        return new System.Windows.Media.Media3D.Vector3D(X, Y, Z);
    }

    /// <summary>
    /// Create a vector from text.
    /// </summary>
    /// <param name="values">Text in format: x,y,z</param>
    /// <returns></returns>
    public static Vector3F ParseFromText(string[] values)
    {
        // Takes text already split into parts; fewer than three parts throws, and any extra parts
        // are ignored.
        var x = float.Parse(values[0], CultureInfo.InvariantCulture);
        var y = float.Parse(values[1], CultureInfo.InvariantCulture);
        var z = float.Parse(values[2], CultureInfo.InvariantCulture);
        return new Vector3F(x, y, z);
    }
}
