/*
 * Deep-copies a map from int keys to geometry-type lists.
 */
using Zentafen.Db.Common.Entities;

namespace Zentafen.Map;

public static class SortedListGeometriesExtensions
{
	public static SortedList<int, List<GeometryType>> Clone(this SortedList<int, List<GeometryType>> slGeometries)
	{
		var clone = new SortedList<int, List<GeometryType>>();

		foreach (var key in slGeometries.Keys)
		{
			// Each key gets a new list, so edits to a list in the copy do not reach the source.
			clone.Add(key, new List<GeometryType>());
			foreach (var gt in slGeometries[key])
			{
				clone[key].Add(gt);
			}
		}

		return clone;
	}
}
