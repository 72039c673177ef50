/*
 * Represents a grid square of a geographic summation by its X, Y and Size. A process-wide registry
 * maps each X/Y pair to a single SummationSquare. SquareMgr.GetSquare returns the registered
 * square for a corner, or creates, numbers and registers a new one. Clear empties the registry and
 * restarts numbering.
 */
using System;
using System.Collections.Generic;

namespace Zentafen.ProjectConversion.Tables
{
  [Serializable]
  public class SummationSquare : IComparable<SummationSquare>
  {
    /// <summary>
    /// Only the three-argument constructor draws from this counter, so ids start at 1 after a
    /// reset. The parameterless constructor leaves SquareId at 0 until its setter runs.
    /// </summary>
    private static int _nextSquareId = 0;
    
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

    public double X { get; set; }

    public double Y { get; set; }

    public double Size { get; set; }

    public int SquareId { get; set; }

    internal static void ResetIdCount()
    {
      _nextSquareId = 0;
    }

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

  class SquareMgr
  {
    /// <summary>
    /// Outer key is X, inner key is Y. Lookups need exact double equality, so coordinates must be
    /// computed the same way each time to hit an existing square.
    /// </summary>
    private readonly SortedList<double, SortedList<double, SummationSquare>> _slSquareToIds;

    private static readonly SquareMgr Instance = new SquareMgr();

    private SquareMgr()
    {
      _slSquareToIds = new SortedList<double, SortedList<double, SummationSquare>>();
    }

    public static bool HaveMatchingSquare(double squareX, double squareY)
    {
      return Instance._slSquareToIds.ContainsKey(squareX) && Instance._slSquareToIds[squareX].ContainsKey(squareY);
    }

    /// <summary>
    /// A second square at an X and Y already in use is not stored; only a debug message with the
    /// existing square's id is written.
    /// </summary>
    public static void AddSquare(SummationSquare sSquare)
    {
      if (Instance._slSquareToIds.ContainsKey(sSquare.X))
      {
        if (!Instance._slSquareToIds[sSquare.X].ContainsKey(sSquare.Y))
          Instance._slSquareToIds[sSquare.X].Add(sSquare.Y, sSquare);
        else
          SystemUtils.Kernel32.DebugLog("Have Square already with Id: {0}", Instance._slSquareToIds[sSquare.X][sSquare.Y].SquareId);
      }
      else
      {
        Instance._slSquareToIds.Add(sSquare.X, new SortedList<double, SummationSquare>());
        Instance._slSquareToIds[sSquare.X].Add(sSquare.Y, sSquare);
      }
    }

    /// <summary>
    /// squareSize is used only for a new square; an existing square is returned with its own Size.
    /// </summary>
    public static SummationSquare GetSquare(double squareX, double squareY, double squareSize)
    {
      if (HaveMatchingSquare(squareX, squareY))
        return Instance._slSquareToIds[squareX][squareY];
      
      SummationSquare sSquare = new SummationSquare(squareX, squareY, squareSize);
      AddSquare(sSquare);
      return sSquare;
    }

    public static void Clear()
    {
      Instance._slSquareToIds.Clear();
      SummationSquare.ResetIdCount();
    }
  }
}
