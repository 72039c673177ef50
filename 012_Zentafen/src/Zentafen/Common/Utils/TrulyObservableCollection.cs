/*
 * The four overrides are the only ways items enter or leave the collection, and they keep a
 * PropertyChanged subscription for each present item. A removed or replaced item therefore stops
 * forwarding. Items without INotifyPropertyChanged are stored but never forward. An item added
 * twice is subscribed twice, so it raises twice until both copies are gone.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Zentafen.Common.Utils
{
    /// <summary>
    /// An ObservableCollection that also passes on the PropertyChanged events of its items, as
    /// ChildPropertyChanged with the collection as sender.
    /// </summary>
    public class TrulyObservableCollection<T> : ObservableCollection<T>
    {
        public event PropertyChangedEventHandler ChildPropertyChanged;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (item is INotifyPropertyChanged n) n.PropertyChanged += Item_PropertyChanged;
        }

        protected override void SetItem(int index, T item)
        {
            // The old item is detached before the replacement, otherwise it would keep forwarding.
            if (this[index] is INotifyPropertyChanged old) old.PropertyChanged -= Item_PropertyChanged;
            base.SetItem(index, item);
            if (item is INotifyPropertyChanged n) n.PropertyChanged += Item_PropertyChanged;
        }

        protected override void RemoveItem(int index)
        {
            if (this[index] is INotifyPropertyChanged old) old.PropertyChanged -= Item_PropertyChanged;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Each item is detached before base.ClearItems, which raises only a Reset without the
            // removed items.
            foreach (var item in this)
                if (item is INotifyPropertyChanged old) old.PropertyChanged -= Item_PropertyChanged;
            base.ClearItems();
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sender is the collection, so a handler cannot tell from it which item changed.
            ChildPropertyChanged?.Invoke(this, e);
        }
    }
}
