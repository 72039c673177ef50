using System.ComponentModel;

namespace Zentafen.Db.Common.DynamicCollection
{
    /// <summary>
    /// Unlike a list, this grid collection inherits enumerator members such as MoveNext and
    /// Current.
    /// </summary>
    public interface IDynamicCollection<T> : IEnumerator<T>
    {
        void ResetItem(int index);

        void AddPropertyDescriptorRange(IEnumerable<PropertyDescriptor> pds);
        void RemovePropertyDescriptorRange(IEnumerable<PropertyDescriptor> pds);
        /// <summary>
        /// This swaps the whole column set for the given descriptors instead of adding to it.
        /// </summary>
        void ResetPropertyDescriptors(IEnumerable<PropertyDescriptor> pds);
        IEnumerable<PropertyDescriptor> GetPropertyDescriptors();

        DynamicProxy CreateProxy(T item);
        void RemoveProxiedItem(T item);
        int Count { get; }

        void Clear();
        string GetListName(PropertyDescriptor[] listAccessors);
        PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors);

        /// <summary>
        /// Each tuple pairs a column with its direction, in the order the columns are sorted.
        /// </summary>
        IList<Tuple<PropertyDescriptor, ListSortDirection>> DescriptorDirectionTuples { get; }

        void AddSorted(T item);
        /// <summary>
        /// These items are typed as object rather than T.
        /// </summary>
        void AddRangeSorted(IEnumerable<object> items);
    }
}
