// Ported from 027 (the old project model): the project's own copy, stored by DataContractSerializer.
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace Zentafen.Project.Tables
{
  [DataContract(Name = "SummationSquare", Namespace = Defines.IntrasisNamespace)]
  [Serializable]
  public class SummationSquare : IComparable<SummationSquare>
  {
    /// <summary>
    /// Shared by every square in the process; ResetIdCount returns it to 0, so the next square
    /// built with coordinates gets SquareId 1.
    /// </summary>
    private static int _nextSquareId = 0;
    
    /// <summary>
    /// Leaves SquareId at 0 and does not advance the counter.
    /// </summary>
    public SummationSquare()
    {
    }

    public SummationSquare(double x, double y, double size)
    {
      X = x;
      Y = y;
      Size = size;
      SquareId = ++_nextSquareId;
    }

    [DataMember]

    public double X { get; set; }

    [DataMember]

    public double Y { get; set; }

    [DataMember]

    public double Size { get; set; }

    [DataMember]

    public int SquareId { get; set; }

    /// <summary>The square as a polygon: (X, Y) is its lower left corner.</summary>
    public Polygon MakePolygon()
    {
      // Example: X 10, Y 20, Size 5 gives the ring (10,20), (10,25), (15,25), (15,20), closed by
      // repeating (10,20).
      return new GeometryFactory().CreatePolygon(new[]
      {
        new Coordinate(X, Y), new Coordinate(X, Y + Size), new Coordinate(X + Size, Y + Size),
        new Coordinate(X + Size, Y), new Coordinate(X, Y)
      });
    }

    /// <summary>The centre of the square.</summary>
    public Point MakePoint()
    {
      return new GeometryFactory().CreatePoint(new Coordinate(X + Size / 2, Y + Size / 2));
    }

    internal static void ResetIdCount()
    {
      _nextSquareId = 0;
    }

    /// <summary>
    /// Returns 1 when other is smaller on either axis, -1 when it is larger on either, and 0 only
    /// when both X and Y match; Size is not compared. Example: this (0,5), other (3,2) gives 1 from
    /// the Y test.
    /// </summary>
    public int CompareTo(SummationSquare other)
    {
      if (other == null)
        return 1;

      if (other.X < X || other.Y < Y)
        return 1;
      
      if (other.X > X || other.Y > Y)
        return -1;
      
      return 0;
    }
  }
}
