using System.ComponentModel;

namespace Zentafen.Db.Common.DynamicCollection
{
    /// <summary>
    /// A grid column over row objects: its value is read through a delegate, so a column need not
    /// be a property of the row type. DisplayIndex follows the column's place in the grid;
    /// DynamicAttributeType is the attribute's own type when the value is an attribute view model.
    /// </summary>
    public class DynamicPropertyDescriptor : PropertyDescriptor
    {
        private readonly string _displayName;
        private readonly Type _componentType;
        private readonly Type _propertyType;
        private readonly DynamicValueGetter _getDelegate;
        private readonly bool _isReadOnly;

        public DynamicPropertyDescriptor(string name, Type componentType, Type propertyType, DynamicValueGetter getDelegate, bool isReadonly)
            : this(name, name, componentType, propertyType, getDelegate, isReadonly)
        {
        }

        public DynamicPropertyDescriptor(string name, string displayName, Type componentType, Type propertyType, DynamicValueGetter getDelegate, bool isReadonly,
            ZentafenDataType zentafenDataType = ZentafenDataType.None)
            : base(name, null)
        {
            _displayName = displayName;
            _componentType = componentType;
            _propertyType = propertyType;
            _getDelegate = getDelegate;
            _isReadOnly = isReadonly;
            ZentafenDataType = zentafenDataType;
        }

        public ZentafenDataType ZentafenDataType { get; set; }
        public Type DynamicAttributeType { get; set; }
        public int DisplayIndex { get; set; }
        public string StringFormat { get; set; }
        public int MaxDisplayLength { get; set; }

        public override string DisplayName => _displayName;
        public override Type ComponentType => _componentType;
        public override Type PropertyType => _propertyType;
        public override bool IsReadOnly => _isReadOnly;

        public override object GetValue(object component) => _getDelegate(component, ZentafenDataType);

        /// <summary>
        /// Values come from the getter only; edits go through the attribute view model a value
        /// holds, so a value cannot be set through the descriptor.
        /// </summary>
        public override void SetValue(object component, object value) =>
            throw new NotSupportedException($"Column {Name} has no setter");

        public override bool CanResetValue(object component) => false;
        public override void ResetValue(object component) { }
        public override bool ShouldSerializeValue(object component) => false;
    }

    /// <summary>
    /// The column set that all proxies of one collection share, by name, in the order added.
    /// </summary>
    public class DynamicProxyDescriptors
    {
        public DynamicProxyDescriptors(IEnumerable<PropertyDescriptor> propertyDescriptors)
        {
            foreach (var pd in propertyDescriptors)
                AddPropertyDescriptor(pd);
        }

        public OrderedDictionary<string, PropertyDescriptor> PropertyDescriptorsDictionary { get; } = new();

        public void AddPropertyDescriptor(PropertyDescriptor pd) => PropertyDescriptorsDictionary[pd.Name] = pd;

        public void RemovePropertyDescriptor(PropertyDescriptor pd) => PropertyDescriptorsDictionary.Remove(pd.Name);
    }
}
