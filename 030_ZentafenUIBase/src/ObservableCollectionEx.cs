/*
 * Adds a batch of items with one Add notification instead of one per item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Zentafen.UIBase;

/// <summary>
/// An ObservableCollection that adds many items with one Add notification.
/// </summary>
public class ObservableCollectionEx<T> : ObservableCollection<T>
{
	public void AddRange(IEnumerable<T> items)
	{
		var added = items.ToList();
		if (added.Count == 0)
			return;
		// Throws when called from within a CollectionChanged handler, before any item is stored.
		CheckReentrancy();
		int index = Count;
		foreach (var item in added)
			Items.Add(item);
		OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
		OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
		// The index is the old Count, so adding three items to five reports them starting at 5.
		OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added, index));
	}
}
