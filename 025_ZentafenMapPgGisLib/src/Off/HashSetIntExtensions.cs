/*
 * Copies an int set into a new set that holds the same values.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zentafen.Map.PgGis.Lib.Off;

public static class HashSetIntExtensions
{
    public static HashSet<int> Clone(this HashSet<int> hashSet)
    {
        var ret = new HashSet<int>();
        // ToArray takes a snapshot, so the loop walks a fixed copy of the keys.
        foreach (var key in hashSet.ToArray())
        {
            ret.Add(key);
        }

        return ret;
    }
}
