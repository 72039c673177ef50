/*
 * Immutable grid cell with value equality on X and Y, so NodeGrid's hash set treats two instances
 * for the same cell as one, and a fresh instance finds a stored one.
 */
using System;

namespace Zentafen.IntrasisApp.GraphWindow.ViewModels
{
    public class Coordinate : IEquatable<Coordinate>
    {
        public Coordinate(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; }
        public int Y { get; }

        public bool Equals(Coordinate other)
        {
            return other != null && X == other.X && Y == other.Y;
        }

        public override bool Equals(object obj)
        {
            return obj is Coordinate c && Equals(c);
        }

        public override int GetHashCode()
        {
            return X * 397 ^ Y;
        }
    }
}
