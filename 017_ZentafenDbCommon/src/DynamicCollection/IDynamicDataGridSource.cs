/*
 * Declares a grid data source over T items. It exposes the same items both unwrapped and as
 * DynamicProxy rows, together with the row collection and the selection-filtered view. Items and
 * property descriptors can be added or removed one at a time or as ranges.
 */
using System.Collections;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Zentafen.Db.Common.DynamicCollection
{
    public interface IDynamicDataGridSource<T>
    {
        ISelectionFilteredCollection<T> SelectionFilteredCollection { get; }
        /// <summary>
        /// This is the only collection here with a setter, so the row collection can be replaced as
        /// a whole.
        /// </summary>
        IDynamicCollection<T> DynamicCollection { get; set; }
        IList<T> UnwrappedItems { get; }
        IList<DynamicProxy> ProxyItems { get; }

        void AddSorted(T item);
        void Add(T item);
        void AddRange(IEnumerable<T> items);
        void Remove(T item);
        void RemoveRange(IEnumerable<T> items);
        void AddPropertyDescriptor(PropertyDescriptor pd);

        void AddPropertyDescriptorRange(IEnumerable<PropertyDescriptor> pds);

        void ResetPropertyDescriptors(IEnumerable<PropertyDescriptor> pds);
        void RemovePropertyDescriptor(PropertyDescriptor pd);
        void RemovePropertyDescriptorRange(IEnumerable<PropertyDescriptor> pds);
        IEnumerable<PropertyDescriptor> GetPropertyDescriptors();
    }
}
