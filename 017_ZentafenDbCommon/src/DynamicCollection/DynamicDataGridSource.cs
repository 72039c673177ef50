/*
 * Wraps T items in proxies whose columns are property descriptors and puts a selection-filtered
 * view on top for a grid to bind to. The view copies the source's proxies into its own items. It
 * copies them again on every source collection change and, while only selected rows are shown,
 * whenever a proxy's IsSelected changes outside a selection batch. Column lookup and sorting go
 * straight to the source, so the view shares its columns. Setting DynamicCollection builds a new
 * view each time. A static event lets any listener hear of a finished grid selection change, with
 * the collection as sender.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Controls;

namespace Zentafen.Db.Common.DynamicCollection
{
    /// <summary>
    /// Base of the collections a dynamic grid shows; AfterSelectionChanged tells every listener,
    /// once a grid's selection change is complete, which collection it came from (the sender).
    /// </summary>
    public class SelectionEventHandler : ObservableCollection<object>
    {
        /// <summary>
        /// Static, so every grid's collection raises the same event; handlers tell the collections
        /// apart by the sender.
        /// </summary>
        public static event SelectionChangedEventHandler AfterSelectionChanged;

        public static void InvokeAfterSelectionEvent(SelectionEventHandler sender, SelectionChangedEventArgs e)
        {
            AfterSelectionChanged?.Invoke(sender, e);
        }
    }

    /// <summary>
    /// The proxies of a dynamic collection as a grid shows them: all, or only the selected ones.
    /// The columns and the sorting are the source collection's.
    /// </summary>
    public class SelectionFilteredCollection<T> : SelectionEventHandler, ISelectionFilteredCollection<T>, ITypedList, IDynamicObservableCollection
        where T : class
    {
        private readonly DynamicObservableCollection<T> _source;
        /// <summary>
        /// The proxies whose PropertyChanged this view handles, kept so the handlers can be taken
        /// off again before the next snapshot.
        /// </summary>
        private List<DynamicProxy> _watched = [];
        private bool _showOnlySelected;
        private bool _updatingSelection;

        public SelectionFilteredCollection(DynamicObservableCollection<T> source)
        {
            _source = source;
            _source.CollectionChanged += Source_CollectionChanged;
            // Called with nulls to take the first snapshot; the handler does not read its
            // arguments.
            Source_CollectionChanged(null, null);
        }

        public int SourceCount => _source.Count;

        public bool ShowOnlySelected
        {
            get => _showOnlySelected;
            set
            {
                // An unchanged value returns early, so bindings get no needless reset.
                if (_showOnlySelected == value) return;
                _showOnlySelected = value;
                Refilter();
            }
        }

        public bool UpdatingSelection
        {
            get => _updatingSelection;
            set
            {
                _updatingSelection = value;
                // Lets a caller set many proxies' IsSelected as a batch: proxy events are ignored
                // while the flag is true, and clearing it refilters once instead of once per
                // proxy.
                if (!value && _showOnlySelected) Refilter();
            }
        }

        private void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Handlers come off the old snapshot before the new one is taken, so removed proxies
            // stop triggering refilters and kept ones are not subscribed twice.
            foreach (var proxy in _watched) proxy.PropertyChanged -= Proxy_PropertyChanged;
            _watched = _source.Cast<DynamicProxy>().ToList();
            foreach (var proxy in _watched) proxy.PropertyChanged += Proxy_PropertyChanged;
            Refilter();
        }

        private void Proxy_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes leave the items as they are; only a selection change matters,
            // and only while filtering and not batching.
            if (e.PropertyName == DynamicProxy.IsSelectedProperty && _showOnlySelected && !_updatingSelection)
                Refilter();
        }

        private void Refilter()
        {
            // Rebuilds from scratch through Items, which raises no per-item events; the Count and
            // Item[] notices and one Reset at the end make bindings reload. With 5 watched
            // proxies, 2 of them selected and ShowOnlySelected true, Items ends with those 2 in
            // source order.
            Items.Clear();
            foreach (var proxy in _watched.Where(p => !_showOnlySelected || p.IsSelected))
                Items.Add(proxy);
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Columns come from the source, so the grid sees the same columns whichever view it binds.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) => _source.GetItemProperties(listAccessors);

        public string GetListName(PropertyDescriptor[] listAccessors) => _source.GetListName(listAccessors);

        /// <summary>
        /// Sorting acts on the source collection, not on this view's items.
        /// </summary>
        public void Sort(PropertyDescriptor propertyDescriptor, ListSortDirection direction) => _source.Sort(propertyDescriptor, direction);

        public void Sort(IEnumerable<Tuple<PropertyDescriptor, ListSortDirection>> descriptorDirectionTuples) => _source.Sort(descriptorDirectionTuples);
    }

    /// <summary>
    /// The rows of a table for its grid: the T items wrapped in proxies whose members are the
    /// columns (property descriptors), and the selection-filtered view the grid binds to.
    /// </summary>
    public class DynamicDataGridSource<T> : IDynamicDataGridSource<T> where T : class
    {
        private DynamicObservableCollection<T> _collection;

        public DynamicDataGridSource(IEnumerable<T> items, IEnumerable<PropertyDescriptor> propertyDescriptors, bool listenToPropertyChanged = false)
        {
            DynamicCollection = new DynamicObservableCollection<T>(items, propertyDescriptors, listenToPropertyChanged);
        }

        public ISelectionFilteredCollection<T> SelectionFilteredCollection { get; private set; }

        public IDynamicCollection<T> DynamicCollection
        {
            get => _collection;
            set
            {
                // A direct cast: an IDynamicCollection<T> that is not a
                // DynamicObservableCollection<T> throws InvalidCastException.
                _collection = (DynamicObservableCollection<T>)value;
                SelectionFilteredCollection = new SelectionFilteredCollection<T>(_collection);
            }
        }

        /// <summary>
        /// Builds new lists on each call; changing a returned list does not change the collection.
        /// </summary>
        public IList<T> UnwrappedItems => ProxyItems.Select(p => (T)p.ProxiedObject).ToList();

        public IList<DynamicProxy> ProxyItems => _collection.Cast<DynamicProxy>().ToList();

        public void AddSorted(T item) => _collection.AddSorted(item);
        public void Add(T item) => _collection.Add(item);
        public void AddRange(IEnumerable<T> items) => _collection.AddRange(items);
        public void Remove(T item) => _collection.RemoveProxiedItem(item);
        public void RemoveRange(IEnumerable<T> items) => _collection.RemoveRange(items);

        public void AddPropertyDescriptor(PropertyDescriptor pd) => _collection.AddPropertyDescriptorRange([pd]);
        public void AddPropertyDescriptorRange(IEnumerable<PropertyDescriptor> pds) => _collection.AddPropertyDescriptorRange(pds);
        public void ResetPropertyDescriptors(IEnumerable<PropertyDescriptor> pds) => _collection.ResetPropertyDescriptors(pds);
        public void RemovePropertyDescriptor(PropertyDescriptor pd) => _collection.RemovePropertyDescriptorRange([pd]);
        public void RemovePropertyDescriptorRange(IEnumerable<PropertyDescriptor> pds) => _collection.RemovePropertyDescriptorRange(pds);
        public IEnumerable<PropertyDescriptor> GetPropertyDescriptors() => _collection.GetPropertyDescriptors();
    }

    /// <summary>
    /// Reads the rows of a table from its source, whole or a range at a time.
    /// </summary>
    public abstract class TableRowProvider<T>
    {
        public abstract int FetchCount();
        public abstract IList<T> FetchRange(int startIndex, int count, HashSet<int> hsFilterItems);
        public abstract IEnumerator<T> GetEnumerator(HashSet<int> hsFilterItems);
        public abstract IEnumerator<T> GetEnumerator();
    }

    /// <summary>
    /// A grid source whose rows a row provider reads from the table's source.
    /// </summary>
    public class DynamicDataGridSourceEx<T> : DynamicDataGridSource<T> where T : class
    {
        /// <summary>
        /// The provider's unfiltered enumerator, wrapped by ReadAll, supplies the items; FetchCount
        /// and FetchRange are not used here.
        /// </summary>
        public DynamicDataGridSourceEx(TableRowProvider<T> rowProvider, IEnumerable<PropertyDescriptor> propertyDescriptors, bool listenToPropertyChanged = false)
            : base(ReadAll(rowProvider), propertyDescriptors, listenToPropertyChanged)
        {
        }

        /// <summary>
        /// Walks a fresh copy of all source proxies on each call, not only those the view shows.
        /// </summary>
        public int SelectedRowCount => ProxyItems.Count(p => p.IsSelected);

        /// <summary>
        /// An iterator: the provider's enumerator is fetched only when enumeration starts and is
        /// disposed when it ends or is abandoned.
        /// </summary>
        private static IEnumerable<T> ReadAll(TableRowProvider<T> rowProvider)
        {
            using var rows = rowProvider.GetEnumerator();
            while (rows.MoveNext())
                yield return rows.Current;
        }
    }
}
