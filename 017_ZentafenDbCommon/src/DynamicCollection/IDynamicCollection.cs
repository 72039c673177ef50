/*
 * Declares a collection of DynamicProxy rows that wrap T items and enumerate as plain objects. It
 * inherits the sort methods of IDynamicObservableCollection. Its columns are property descriptors
 * that can be added, removed or reset in bulk, and GetListName and GetItemProperties have the
 * signatures of the ITypedList members used in data binding. DescriptorDirectionTuples holds the
 * sort keys.
 */
using System.ComponentModel;

namespace Zentafen.Db.Common.DynamicCollection
{
    /// <summary>
    /// The rows of a grid: the proxies of the T items, enumerated as objects.
    /// </summary>
    public interface IDynamicCollection<T> : IEnumerable<object>, IDynamicObservableCollection
    {
        /// <summary>
        /// With params, callers can list descriptor and direction pairs directly instead of
        /// building an array.
        /// </summary>
        void Sort(params Tuple<PropertyDescriptor, ListSortDirection>[] descriptorDirectionTuples);
        bool Remove(object item);
        void ResetItem(int index);

        void AddPropertyDescriptorRange(IEnumerable<PropertyDescriptor> pds);
        void RemovePropertyDescriptorRange(IEnumerable<PropertyDescriptor> pds);
        void ResetPropertyDescriptors(IEnumerable<PropertyDescriptor> pds);
        IEnumerable<PropertyDescriptor> GetPropertyDescriptors();

        DynamicProxy CreateProxy(T item);
        void RemoveProxiedItem(T item);
        int Count { get; }

        void Clear();
        string GetListName(PropertyDescriptor[] listAccessors);
        PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors);

        IList<Tuple<PropertyDescriptor, ListSortDirection>> DescriptorDirectionTuples { get; }

        void AddSorted(T item);
        /// <summary>
        /// This method takes plain objects, while AddSorted takes a typed T item.
        /// </summary>
        void AddRangeSorted(IEnumerable<object> items);
    }
}
