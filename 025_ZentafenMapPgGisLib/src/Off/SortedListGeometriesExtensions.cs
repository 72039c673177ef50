/*
 * Copies a sorted list of geometry lists and gives each key its own new list, so changing a list
 * in the copy leaves the source lists as they were.
 */
using System.Collections.Generic;
using Zentafen.Db.Common.Entities;

namespace Zentafen.Map.PgGis.Lib.Off;

public static class SortedListGeometriesExtensions
{
    public static SortedList<int, List<GeometryType>> Clone(this SortedList<int, List<GeometryType>> slGeometries)
    {
        var ret = new SortedList<int, List<GeometryType>>();
        foreach (var key in slGeometries.Keys)
        {
            // Source keys are unique, so Add cannot meet a duplicate here.
            ret.Add(key, []);
            foreach (var val in slGeometries[key])
            {
                ret[key].Add(val);
            }
        }

        return ret;
    }
}
