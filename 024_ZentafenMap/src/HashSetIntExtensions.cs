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
}
