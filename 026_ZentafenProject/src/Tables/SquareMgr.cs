/*
 * Keeps one process-wide registry of SummationSquare objects, indexed first by X and then by Y in
 * nested sorted lists. GetSquare returns the registered square for a coordinate pair or creates
 * and registers one, and Clear empties the registry and resets the square id counter.
 */
using System.Collections.Generic;
using Zentafen.SystemUtils;

namespace Zentafen.Project.Tables;

internal class SquareMgr
{
    private readonly SortedList<double, SortedList<double, SummationSquare>> _slSquareToIds;

    private SquareMgr()
    {
        _slSquareToIds = new SortedList<double, SortedList<double, SummationSquare>>();
    }

    public static bool HaveMatchingSquare(double squareX, double squareY)
    {
        return Instance._slSquareToIds.ContainsKey(squareX) && Instance._slSquareToIds[squareX].ContainsKey(squareY);
    }

    public static void AddSquare(SummationSquare sSquare)
    {
        if (Instance._slSquareToIds.ContainsKey(sSquare.X))
        {
            // A second square at the same X and Y is not stored; the first is kept and its id is
            // logged.
            if (!Instance._slSquareToIds[sSquare.X].ContainsKey(sSquare.Y))
            {
                Instance._slSquareToIds[sSquare.X].Add(sSquare.Y, sSquare);
            }
            else
            {
                Kernel32.DebugLog("Have Square already with Id: {0}", Instance._slSquareToIds[sSquare.X][sSquare.Y].SquareId);
            }
        }
        else
        {
            Instance._slSquareToIds.Add(sSquare.X, new SortedList<double, SummationSquare>());
            Instance._slSquareToIds[sSquare.X].Add(sSquare.Y, sSquare);
        }
    }

    public static SummationSquare GetSquare(double squareX, double squareY, double squareSize)
    {
        // Keys match by exact double equality, and for an existing square the requested size is
        // ignored.
        if (HaveMatchingSquare(squareX, squareY))
        {
            return Instance._slSquareToIds[squareX][squareY];
        }
        var newSquare = new SummationSquare(squareX, squareY, squareSize);
        AddSquare(newSquare);
        return newSquare;
    }

    public static void Clear()
    {
        Instance._slSquareToIds.Clear();
        SummationSquare.ResetIdCount();
    }

    private static readonly SquareMgr Instance = new SquareMgr();
}
