/*
 * Adds a batch of items to an observable collection while raising change notifications once for
 * the whole batch instead of once per item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Zentafen.SystemUtils
{
    /// <summary>An ObservableCollection that adds many items with one Reset notification.</summary>
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            CheckReentrancy();
            // Adding to the inner Items list raises no events per item; CheckReentrancy first
            // throws if a CollectionChanged handler is still running.
            foreach (var item in items) Items.Add(item);
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
