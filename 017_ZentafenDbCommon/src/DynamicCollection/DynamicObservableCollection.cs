/*
 * Keeps a bindable list of T items, each wrapped in a DynamicProxy that shares one set of property
 * descriptors, and exposes those descriptors through ITypedList. Plain items are wrapped whenever
 * they are inserted or replaced, so the underlying list holds proxies. Sorting builds an
 * OrderBy/ThenBy chain over the proxied objects, remembers it for ReSort, and rebuilds the list
 * through AddRange. Bulk operations silence CollectionChanged while adding and finish with a
 * single Reset notification. The _collectionChangedDisabled flag ties AddRange, the two event
 * helpers and the OnCollectionChanged override together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using Zentafen.SystemUtils;

namespace Zentafen.Db.Common.DynamicCollection
{
    /// <summary>
    /// The class constraint on T lets an IEnumerable&lt;T&gt; pass as IEnumerable&lt;object&gt; to
    /// AddRange, as the constructors do.
    /// </summary>
    public class DynamicObservableCollection<T> : ObservableCollection<object>, ITypedList, IDynamicObservableCollection, IDynamicCollection<T> where T : class
    {
        #region Fields
        /// <summary>
        /// Every proxy this collection creates shares this object. Only InitDescriptors replaces
        /// it; the range methods change it in place.
        /// </summary>
        private DynamicProxyDescriptors _proxyDescriptors;
        private readonly bool _listenToPropertyChanged;
        /// <summary>
        /// While true, the OnCollectionChanged override drops notifications.
        /// ForceDeselectAndDisableCollectionChangedEvent sets it and EnableCollectionChangedEvent
        /// clears it.
        /// </summary>
        private bool _collectionChangedDisabled;
        #endregion

        #region Constructors
        public DynamicObservableCollection(bool listenToPropertyChanged = false)
        {
            _listenToPropertyChanged = listenToPropertyChanged;
            InitDescriptors(null);
        }

        public DynamicObservableCollection(IEnumerable<PropertyDescriptor> propertyDescriptors, bool listenToPropertyChanged = false)
        {
            _listenToPropertyChanged = listenToPropertyChanged;
            InitDescriptors(propertyDescriptors);
        }

        public DynamicObservableCollection(IEnumerable<T> items, bool listenToPropertyChanged = false)
        {
            _listenToPropertyChanged = listenToPropertyChanged;
            InitDescriptors(null);
            // Items go through AddRange, so construction raises a single Reset rather than one Add
            // per item.
            AddRange(items);
        }

        public DynamicObservableCollection(IEnumerable<T> items, IEnumerable<PropertyDescriptor> propertyDescriptors, bool listenToPropertyChanged = false)
        {
            _listenToPropertyChanged = listenToPropertyChanged;
            InitDescriptors(propertyDescriptors);
            AddRange(items);
        }
        #endregion

        public void ResetItem(int index)
        {
            // ElementAt throws for an out-of-range index. A non-proxy element is skipped, but the
            // list is still re-sorted.
            var typedItem = this.ElementAt(index) as DynamicProxy;
            if (typedItem != null)
            {
                typedItem.Reset();
            }
            // Re-sorting moves a changed item to its place under the remembered sort. It does
            // nothing if Sort was never called.
            ReSort();
        }

        #region Management of property descriptors
        private void InitDescriptors(IEnumerable<PropertyDescriptor> initialPropertyDescriptors)
        {
            // Get list of descriptors either from supplied parameter or from T type
            var pdList = initialPropertyDescriptors?.ToList() ?? new List<PropertyDescriptor>();
            // A null or empty argument falls back to every property TypeDescriptor reports for T.
            if (!pdList.Any())
            {
                PropertyDescriptorCollection allProperties = TypeDescriptor.GetProperties(typeof(T));
                for (int i = 0; i < allProperties.Count; i++)
                {
                    pdList.Add(allProperties[i]);
                }
            }

            _proxyDescriptors = new DynamicProxyDescriptors(pdList);
        }

        public void AddPropertyDescriptorRange(IEnumerable<PropertyDescriptor> pds)
        {
            foreach (var pd in pds)
            {
                _proxyDescriptors.AddPropertyDescriptor(pd);
            }
        }

        public void RemovePropertyDescriptorRange(IEnumerable<PropertyDescriptor> pds)
        {
            foreach (var pd in pds)
            {
                _proxyDescriptors.RemovePropertyDescriptor(pd);
            }
        }

        public void ResetPropertyDescriptors(IEnumerable<PropertyDescriptor> pds)
        {
            // Unlike the constructors, an empty pds here leaves no descriptors at all instead of
            // falling back to T's properties.
            _proxyDescriptors.PropertyDescriptorsDictionary.Clear();
            AddPropertyDescriptorRange(pds);
        }

        public IEnumerable<PropertyDescriptor> GetPropertyDescriptors()
        {
            return _proxyDescriptors.PropertyDescriptorsDictionary.Values;
        }
        #endregion

        public DynamicProxy CreateProxy(T item)
        {
            // Every proxy receives the same descriptor object, so adding or removing descriptors
            // goes through one shared instance.
            return new DynamicProxy(_proxyDescriptors, item, _listenToPropertyChanged);
        }

        #region Items management
        protected override void InsertItem(int index, object item)
        {
            var typedItem = item as DynamicProxy;
            if (typedItem != null)
            {
                base.InsertItem(index, typedItem);
            }
            else
            {
                // The dynamic cast binds CreateProxy(T) at runtime. An item that is neither a
                // DynamicProxy nor a T therefore fails here with a runtime binder exception.
                base.InsertItem(index, (DynamicProxy)CreateProxy((dynamic)item));
            }
        }

        protected override void SetItem(int index, object item)
        {
            var typedItem = item as DynamicProxy;
            if (typedItem != null)
            {
                base.SetItem(index, typedItem);
            }
            else
            {
                // Uses the same wrapping as InsertItem, so replacing by index also stores a proxy.
                base.SetItem(index, (DynamicProxy)CreateProxy((dynamic)item));
            }
        }

        public void RemoveProxiedItem(T item)
        {
            // Finds the proxy whose ProxiedObject equals item under ==. SingleOrDefault throws if
            // more than one proxy matches.
            dynamic proxy = this.Items.SingleOrDefault(x => ((DynamicProxy)(dynamic)x).ProxiedObject == item);
            this.Remove(proxy);
        }
        #endregion

        #region ITypedList implementation
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // Built from a fresh array, so the returned collection is a snapshot of the
            // descriptors at call time.
            return new PropertyDescriptorCollection(_proxyDescriptors.PropertyDescriptorsDictionary.Values.ToArray());
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Sorting stuff
        /// <summary>
        /// Null until the first Sort call; ReSort replays this list.
        /// </summary>
        public IList<Tuple<PropertyDescriptor, ListSortDirection>> DescriptorDirectionTuples { get; private set; }

        public void AddSorted(T item)
        {
            // Add goes through InsertItem, so the item is wrapped before re-sorting.
            this.Add(item);
            ReSort();
        }

        public void AddRangeSorted(IEnumerable<object> items)
        {
            this.AddRange(items);
            ReSort();
        }

        public void Sort(PropertyDescriptor propertyDescriptor, ListSortDirection direction)
        {
            Sort(new List<Tuple<PropertyDescriptor, ListSortDirection>>() { new Tuple<PropertyDescriptor, ListSortDirection>(propertyDescriptor, direction) });
        }

        public void Sort(params Tuple<PropertyDescriptor, ListSortDirection>[] descriptorDirectionTuples)
        {
            Sort(descriptorDirectionTuples.ToList());
        }

        public void ReSort()
        {
            if (DescriptorDirectionTuples is null)
            {
                return;
            }
            Sort(DescriptorDirectionTuples);
        }

        public void Sort(IEnumerable<Tuple<PropertyDescriptor, ListSortDirection>> descriptorDirectionTuples)
        {
            try
            {
                // Stored before sorting, so later ReSort calls replay it even if the sort below
                // fails.
                this.DescriptorDirectionTuples = descriptorDirectionTuples.ToList();

                // A deferred query over the live Items; nothing is read until ApplySort calls
                // ToList.
                IEnumerable<DynamicProxy> sortedItems = this.Items.Select(x => (DynamicProxy)(dynamic)x);

                foreach (Tuple<PropertyDescriptor, ListSortDirection> tuple in DescriptorDirectionTuples)
                {
                    PropertyDescriptor pd = tuple.Item1;
                    // The first tuple starts the chain with OrderBy, and each later tuple sees an
                    // IOrderedEnumerable and adds ThenBy, so tuples are keys in priority order.
                    // For example, (Name, Ascending), (Age, Descending) sorts by Name and breaks
                    // ties by descending Age.
                    var isIOrderedEnumerableSorted = sortedItems is IOrderedEnumerable<DynamicProxy>;
                    bool isDescending = tuple.Item2 != ListSortDirection.Ascending;

                    // Descriptors whose values are IDynamicAttributeViewModel sort on a value
                    // converted by GetValueForSort; all others sort on the raw property value.
                    bool isDynamicAttributeViewModel = typeof(IDynamicAttributeViewModel).IsAssignableFrom(pd.PropertyType) && pd is DynamicPropertyDescriptor;
                    DynamicPropertyDescriptor dynamicPropertyDescriptor = isDynamicAttributeViewModel ? pd as DynamicPropertyDescriptor : null;
                    // pd and dynamicPropertyDescriptor are declared inside the loop, so each
                    // deferred selector keeps its own descriptor when the query runs later.
                    Func<DynamicProxy, object> keySelector = isDynamicAttributeViewModel ? (x => GetValueForSort(dynamicPropertyDescriptor, x.ProxiedObject)) : (x => pd.GetValue(x.ProxiedObject));

                    if (isIOrderedEnumerableSorted)
                    {
                        var orderedItems = (IOrderedEnumerable<DynamicProxy>)sortedItems;
                        sortedItems = isDescending ? orderedItems.ThenByDescending(keySelector) : orderedItems.ThenBy(keySelector);
                    }
                    else
                    {
                        sortedItems = isDescending ? sortedItems.OrderByDescending(keySelector) : sortedItems.OrderBy(keySelector);
                    }
                }
                // An empty tuple list still clears the items and re-adds them in their current
                // order.
                ApplySort(sortedItems);
            }
            catch (Exception exception)
            {
                // Any failure, including a parse error in GetValueForSort, is only logged. It
                // surfaces during ToList in ApplySort, before Clear, so the list keeps its
                // previous order.
                Kernel32.DebugLog(exception.ToString());
            }
        }

        private object GetValueForSort(DynamicPropertyDescriptor pd, object proxiedObject)
        {
            // A value that is null or not an IDynamicAttributeViewModel sorts as null, which the
            // default comparer places before any value in ascending order.
            var dav = pd.GetValue(proxiedObject) as IDynamicAttributeViewModel;
            if (dav is null)
            {
                return null;
            }

            // Maps the attribute's declared type to a comparable key so numbers compare as numbers
            // rather than as text. For example, StaticValue "10" and "9" of an int attribute
            // become 10L and 9L, so 9 sorts first.
            if (pd.DynamicAttributeType == typeof(string) || pd.DynamicAttributeType == typeof(bool) || pd.DynamicAttributeType == typeof(bool?))
            {
                // Strings and booleans compare as their StaticValue text.
                return dav.StaticValue;
            }
            else if (pd.DynamicAttributeType == typeof(DateTime) || pd.DynamicAttributeType == typeof(DateTime?))
            {
                return dav.GetValue(true);
            }
            else if (pd.DynamicAttributeType == typeof(int) || pd.DynamicAttributeType == typeof(long) || pd.DynamicAttributeType == typeof(short))
            {
                // long.Parse uses the current culture and throws on an empty or non-numeric
                // StaticValue, which ends the whole Sort.
                return long.Parse(dav.StaticValue);
            }
            else if (pd.DynamicAttributeType == typeof(double) || pd.DynamicAttributeType == typeof(float))
            {
                return double.Parse(dav.StaticValue);
            }
            else if (pd.DynamicAttributeType == typeof(int?) || pd.DynamicAttributeType == typeof(long?) || pd.DynamicAttributeType == typeof(short?))
            {
                var value = dav.StaticValue;
                // An empty value gives null, which sorts before the numbers; any other value is
                // parsed as long and cast to int.
                return string.IsNullOrEmpty(value) ? default(int?) : (int)long.Parse(value);
            }
            else if (pd.DynamicAttributeType == typeof(double?) || pd.DynamicAttributeType == typeof(float?))
            {
                var value = dav.StaticValue;
                return string.IsNullOrEmpty(value) ? default(double?) : double.Parse(value);
            }
            else
            {
                // Any other attribute type yields null for every item. That key ties them all, and
                // because OrderBy is stable, their order is left to earlier keys or the current
                // order.
                return null;
            }
        }

        private void ApplySort(IEnumerable<DynamicProxy> sortedItems)
        {
            // Materialized before Clear, because sortedItems reads this.Items lazily and would be
            // empty after clearing.
            var sortedItemsList = sortedItems.ToList();

            this.Clear();
            // The items are already proxies, so InsertItem stores them as they are.
            this.AddRange(sortedItemsList);
        }
        #endregion

        #region Bulk operations
        public void AddRange(IEnumerable<object> items)
        {
            // Clears and silently refills the list, then keeps notifications off while the new
            // items are added.
            ForceDeselectAndDisableCollectionChangedEvent();

            foreach (dynamic item in items)
            {
                // Each Add passes through InsertItem and wraps plain items. PropertyChanged for
                // Count is still raised per item, since only CollectionChanged is suppressed.
                this.Add(item);
            }

            EnableCollectionChangedEvent();
            // Calls base directly to send one Reset for the whole batch.
            base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void RemoveRange(IEnumerable<object> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            // Enumerate the items that are going to be removed
            var toRemove = items.ToList();

            // If there's nothing to remove, stop
            if (toRemove.Count == 0)
            {
                return;
            }

            // Snapshot the proxies before Clear, which raises its own Reset because notifications
            // are still on here.
            List<object> allItems = this.Items.ToList();
            this.Clear();

            // Holds the underlying T objects, compared with their own Equals and GetHashCode.
            // Proxies are matched by ProxiedObject, so callers pass unwrapped items.
            var proxiedItemsToRemoveHashSet = new HashSet<object>();

            foreach (dynamic item in toRemove)
            {
                proxiedItemsToRemoveHashSet.Add(item);
            }

            List<object> itemsAfterRemoveAction = new List<object>();
            // For proxies over A, B and C with items [B], A and C remain in their original order.
            itemsAfterRemoveAction.AddRange(allItems.Where(t => !proxiedItemsToRemoveHashSet.Contains(((DynamicProxy)(dynamic)t).ProxiedObject)));

            // The survivors are proxies, so AddRange re-adds them without wrapping and ends with
            // one Reset.
            AddRange(itemsAfterRemoveAction);
        }
        #endregion
        /// <summary>
        /// Suppresses only the events routed through this override. The class calls
        /// base.OnCollectionChanged directly when it must notify regardless of the flag.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            if (!_collectionChangedDisabled)
            {
                base.OnCollectionChanged(args);
            }
        }

        private void ForceDeselectAndDisableCollectionChangedEvent()
        {
            // Returns early when notifications are already disabled, so the list is not cleared
            // twice.
            if (_collectionChangedDisabled)
            {
                return;
            }

            List<object> allItems = this.Items.ToList();
            // Clear runs before the flag is set, so subscribers receive a Reset for the emptied
            // list. Re-adding after that is silent.
            this.Clear();
            _collectionChangedDisabled = true;

            foreach (dynamic item in allItems)
            {
                this.Add(item);
            }
            // A second Reset tells subscribers the restored items are back. The caller's additions
            // stay silent until EnableCollectionChangedEvent.
            base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void EnableCollectionChangedEvent()
        {
            if (!_collectionChangedDisabled)
            {
                return;
            }
            // Only clears the flag; the caller raises the closing Reset itself.
            _collectionChangedDisabled = false;
        }
    }
}
