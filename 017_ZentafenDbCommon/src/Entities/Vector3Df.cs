using System;

namespace Zentafen.Db.Common.Entities
{
    /// <summary>
    /// A direction in 3D space in single precision (mesh normals); Point3Df differences give one.
    /// </summary>
    public struct Vector3Df
    {
        public Vector3Df(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        public static Vector3Df Cross(Vector3Df a, Vector3Df b)
        {
            return new Vector3Df(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        /// <summary>
        /// Scales to length 1; a zero vector becomes NaN (see HasNaN).
        /// </summary>
        public void Normalize()
        {
            float length = MathF.Sqrt(X * X + Y * Y + Z * Z);
            X /= length;
            Y /= length;
            Z /= length;
        }

        public bool HasNaN() => float.IsNaN(X) || float.IsNaN(Y) || float.IsNaN(Z);

        public float[] ToArray() => [X, Y, Z];

        public static Vector3Df operator *(float s, Vector3Df v) => new(s * v.X, s * v.Y, s * v.Z);
    }

    /// <summary>
    /// A texture coordinate (u = X, v = Y) of a mesh vertex.
    /// </summary>
    public struct TextureCoordinate
    {
        public TextureCoordinate(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }
        public float Y { get; set; }
    }
}
