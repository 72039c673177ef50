/*
 * A mutable 3D point with float coordinates that can be built from flat vertex arrays, converted
 * to the WPF Point3D or to Vector3Df, and written as culture-invariant text. Point arithmetic
 * returns Vector3Df when two points are combined, and returns Point3Df when a point is offset or
 * scaled by a vector.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Media.Media3D;

namespace Zentafen.Db.Common.Entities
{
    [DebuggerDisplay("X={X}, Y={Y}, Z={Z}")]
    public class Point3Df
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        public Point3Df(float x, float y, float z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        /// <summary>
        /// Reads through an index list: the vertex number at vertexIndex[idxStart] is multiplied by
        /// 3 to find its x,y,z triple. For example, vertexIndex[idxStart] = 4 reads positions 12,
        /// 13 and 14.
        /// </summary>
        public Point3Df(List<float> vertexPositions, List<int> vertexIndex, int idxStart)
        {
            int idx = vertexIndex[idxStart];
            this.X = vertexPositions[idx*3];
            this.Y = vertexPositions[idx*3 + 1];
            this.Z = vertexPositions[idx*3 + 2];
        }

        /// <summary>
        /// Here idx is already a float offset and is not multiplied; idx = 3 reads positions 3, 4
        /// and 5.
        /// </summary>
        public Point3Df(List<float> vertexPositions, int idx)
        {
            this.X = vertexPositions[idx];
            this.Y = vertexPositions[idx + 1];
            this.Z = vertexPositions[idx + 2];
        }

        /// <summary>
        /// Narrows each double to float, so large or very precise coordinates lose precision.
        /// </summary>
        public Point3Df(double[] position)
        {
            this.X = (float)position[0];
            this.Y = (float)position[1];
            this.Z = (float)position[2];
        }

        public Point3D ToPoint3D()
        {
            return new Point3D(this.X, this.Y, this.Z);
        }

        public Vector3Df ToVector()
        {
            return new Vector3Df(this.X, this.Y, this.Z);
        }

        public Point3Df Clone()
        {
            return new Point3Df(this.X, this.Y, this.Z);
        }

        public Point3Df Clone(float xDiff, float yDiff, float zDiff)
        {
            return new Point3Df(this.X + xDiff, this.Y + yDiff, this.Z + zDiff);
        }

        /// <summary>
        /// Same output as ToText(true).
        /// </summary>
        public override string ToString()
        {
            return $"[{ToText(this.X)},{ToText(this.Y)},{ToText(this.Z)}]";
        }

        public string ToText(bool withBrackets = false)
        {
            if (withBrackets)
                return $"[{ToText(this.X)},{ToText(this.Y)},{ToText(this.Z)}]";
            else
                return $"{ToText(this.X)},{ToText(this.Y)},{ToText(this.Z)}";
        }

        /// <summary>
        /// Invariant culture always gives '.' as the decimal separator, so the comma separators
        /// above stay unambiguous in any locale.
        /// </summary>
        public static string ToText(float value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Euclidean distance computed in double and then narrowed; (0,0,0) to (3,4,0) gives 5.
        /// </summary>
        public float DistanceTo(Point3Df p)
        {
            double sqrt1 = Math.Pow(this.X - p.X, 2);
            double sqrt2 = Math.Pow(this.Y - p.Y, 2);
            double sqrt3 = Math.Pow(this.Z - p.Z, 2);
            double sum = sqrt1 + sqrt2 + sqrt3;
            return (float)Math.Sqrt(sum);
        }


        /// <summary>
        /// Exact float comparison without tolerance, so values that differ only by rounding are not
        /// equal. This is a separate method, not an override of Equals.
        /// </summary>
        public bool Equal(Point3Df a)
        {
            if (ReferenceEquals(this, a))
            {
                return true;
            }
            if (a is null)
            {
                return false;
            }
            return this.X == a.X && this.Y == a.Y && this.Z == a.Z;
        }

        public static Vector3Df operator -(Point3Df a, Point3Df b)
        {
            return new Vector3Df(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }
        /// <summary>
        /// Component-wise sum of two points, returned as a vector.
        /// </summary>
        public static Vector3Df operator +(Point3Df a, Point3Df b)
        {
            return new Vector3Df(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }
        public static Point3Df operator +(Point3Df pt, Vector3Df v)
        {
            return new Point3Df(pt.X + v.X, pt.Y + v.Y, pt.Z + v.Z);
        }
        public static Point3Df operator -(Point3Df pt, Vector3Df v)
        {
            return new Point3Df(pt.X - v.X, pt.Y - v.Y, pt.Z - v.Z);
        }
        /// <summary>
        /// Component-wise scaling, not a dot or cross product; (2,3,4) * (1,0,2) gives (2,0,8).
        /// </summary>
        public static Point3Df operator *(Point3Df pt, Vector3Df v)
        {
            return new Point3Df(pt.X * v.X, pt.Y * v.Y, pt.Z * v.Z);
        }
    }
}
