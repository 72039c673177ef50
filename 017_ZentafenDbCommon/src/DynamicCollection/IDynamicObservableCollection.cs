/*
 * Declares sorting by a single property descriptor and direction, or by a sequence of descriptor
 * and direction pairs.
 */
using System.ComponentModel;

namespace Zentafen.Db.Common.DynamicCollection
{
    public interface IDynamicObservableCollection
    {
        void Sort(PropertyDescriptor propertyDescriptor, ListSortDirection direction);
        void Sort(IEnumerable<Tuple<PropertyDescriptor, ListSortDirection>> descriptorDirectionTuples);
    }
}
