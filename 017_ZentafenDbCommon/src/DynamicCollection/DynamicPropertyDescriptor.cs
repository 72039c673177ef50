using System.ComponentModel;

namespace Zentafen.Db.Common.DynamicCollection
{
    /// <summary>
    /// A column of a dynamic table: its value is read from a row object through a getter, not
    /// from a property of the row's class.
    /// </summary>
    public partial class DynamicPropertyDescriptor : PropertyDescriptor
    {
        private readonly string _displayName;
        private readonly Type _componentType;
        private readonly Type _propertyType;
        private readonly DynamicValueGetter _getter;
        private readonly bool _isReadOnly;

        public DynamicPropertyDescriptor(string name, Type componentType, Type propertyType, DynamicValueGetter getter, bool isReadOnly = true)
            : this(name, null, componentType, propertyType, getter, isReadOnly, ZentafenDataType.NotSet)
        {
        }

        public DynamicPropertyDescriptor(string name, string displayName, Type componentType, Type propertyType, DynamicValueGetter getter, bool isReadOnly)
            : this(name, displayName, componentType, propertyType, getter, isReadOnly, ZentafenDataType.NotSet)
        {
        }

        public DynamicPropertyDescriptor(string name, string displayName, Type componentType, Type propertyType, DynamicValueGetter getter,
            bool isReadOnly, ZentafenDataType zentafenDataType)
            : base(name, null)
        {
            _displayName = displayName;
            _componentType = componentType;
            _propertyType = propertyType;
            _getter = getter;
            _isReadOnly = isReadOnly;
            ZentafenDataType = zentafenDataType;
        }

        /// <summary>
        /// The data type the getter is asked for.
        /// </summary>
        public ZentafenDataType ZentafenDataType { get; }

        /// <summary>
        /// The value type behind a column whose property type is an attribute view model.
        /// </summary>
        public Type DynamicAttributeType { get; set; }

        /// <summary>
        /// The column's place in the grid, as the grid last reported it.
        /// </summary>
        public int DisplayIndex { get; set; }

        /// <summary>
        /// Longer texts are cut for display; 0 shows them whole.
        /// </summary>
        public int MaxDisplayLength { get; set; }

        public string StringFormat { get; set; }

        public override string DisplayName => _displayName ?? Name;
        public override Type ComponentType => _componentType;
        public override Type PropertyType => _propertyType;
        public override bool IsReadOnly => _isReadOnly;

        public override object GetValue(object component) => _getter(component, ZentafenDataType);

        /// <summary>
        /// The column has no setter; values are edited through the attribute view model it gives.
        /// </summary>
        public override void SetValue(object component, object value) => throw new NotSupportedException($"Column {Name} cannot be set.");

        public override bool CanResetValue(object component) => false;
        public override void ResetValue(object component) { }
        public override bool ShouldSerializeValue(object component) => false;
    }

    /// <summary>
    /// The columns all proxies of one dynamic collection share, by name.
    /// </summary>
    public class DynamicProxyDescriptors
    {
        public DynamicProxyDescriptors(IEnumerable<PropertyDescriptor> propertyDescriptors)
        {
            foreach (var pd in propertyDescriptors)
            {
                AddPropertyDescriptor(pd);
            }
        }

        public Dictionary<string, PropertyDescriptor> PropertyDescriptorsDictionary { get; } = new();

        public void AddPropertyDescriptor(PropertyDescriptor pd) => PropertyDescriptorsDictionary[pd.Name] = pd;

        public void RemovePropertyDescriptor(PropertyDescriptor pd) => PropertyDescriptorsDictionary.Remove(pd.Name);
    }
}
