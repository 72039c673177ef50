namespace Zentafen.Map;

public static class HashSetIntExtensions
{
	public static HashSet<int> Clone(this HashSet<int> hashSet)
	{
		var clone = new HashSet<int>();

		// The set is copied through an array snapshot; the clone uses the default comparer, not
		// the source's.
		foreach (var value in hashSet.ToArray())
		{
			clone.Add(value);
		}

		return clone;
	}

	/// <summary>
	/// Removes every value of <paramref name="values"/> from the set itself.
	/// </summary>
	public static void Remove(this HashSet<int> hashSet, HashSet<int> values) => hashSet.ExceptWith(values);

	/// <summary>
	/// A new set of the values both sets hold; neither set changes.
	/// </summary>
	public static HashSet<int> Intersect(this HashSet<int> hashSet, HashSet<int> values)
	{
		var result = hashSet.Clone();
		result.IntersectWith(values);
		return result;
	}

	/// <summary>One set holding the values of all the sets.</summary>
	public static HashSet<int> CombineToSingleHashSet(this IEnumerable<HashSet<int>> hashSets)
	{
		var result = new HashSet<int>();
		foreach (var hashSet in hashSets)
			result.UnionWith(hashSet);
		return result;
	}
}
