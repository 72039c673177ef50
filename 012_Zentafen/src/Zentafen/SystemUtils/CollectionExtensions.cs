using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Zentafen.SystemUtils
{
    /// <summary>
    /// Conversions of sequences into the collection types the callers keep.
    /// </summary>
    public static class CollectionExtensions
    {
        public static SortedList<TKey, TValue> ToSortedList<TSource, TKey, TValue>(this IEnumerable<TSource> source,
            Func<TSource, TKey> keySelector, Func<TSource, TValue> valueSelector)
        {
            var list = new SortedList<TKey, TValue>();
            foreach (var item in source)
                list.Add(keySelector(item), valueSelector(item));
            return list;
        }

        /// <summary>
        /// The items in order; with distinct, a repeated item is queued once.
        /// </summary>
        public static Queue<T> ToQueue<T>(this IEnumerable<T> source, bool distinct)
        {
            return new Queue<T>(distinct ? source.Distinct() : source);
        }

        /// <summary>
        /// With changeCollectionReference false the collection is a copy, so adding or removing
        /// items does not change the source; with true a List source is filled from the collection
        /// on every change.
        /// </summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source, bool changeCollectionReference = false)
        {
            var collection = new ObservableCollection<T>(source);
            if (changeCollectionReference && source is List<T> list)
            {
                collection.CollectionChanged += (_, _) =>
                {
                    list.Clear();
                    list.AddRange(collection);
                };
            }
            return collection;
        }

        /// <summary>
        /// A repeated item is kept once; with nullIfEmpty an empty source gives null (read by the
        /// searches as "no restriction").
        /// </summary>
        public static HashSet<T> ToHashSet<T>(this IEnumerable<T> source, bool nullIfEmpty)
        {
            var set = new HashSet<T>(source);
            return nullIfEmpty && set.Count == 0 ? null : set;
        }
    }
}
