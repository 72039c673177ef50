/*
 * Groups geometries into per-key lists, kept in key order by SortedList's comparer.
 */
namespace Zentafen.Import;

using NetTopologySuite.Geometries;
using System.Collections.Generic;

class SortedGeometryList : SortedList<FileImport.IntrasisCodeContainer, List<Geometry>>
{
    public void AddSingleObject(FileImport.IntrasisCodeContainer key, Geometry value)
    {
        if (Keys.Contains(key))
        {
            this[key].Add(value);
        }
        else
        {
            // The first geometry for a key starts a new one-item list.
            List<Geometry> newList = new();
            newList.Add(value);
            Add(key, newList);
        }
    }
}
