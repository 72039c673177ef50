/*
 * Declares a factory that creates dynamic attribute view models and editable property descriptors.
 * Most overloads take a DynamicValueGetter, which receives a component and a ZentafenDataType and
 * returns an object.
 */
using System.ComponentModel;

namespace Zentafen.Db.Common.DynamicCollection
{
    public delegate object DynamicValueGetter(object component, ZentafenDataType zentafenDataType);

    /// <summary>
    /// Create a dycs instance
    /// </summary>
    public interface IDynamicFactory
    {
        IDynamicAttributeViewModel CreateDynamicAttributeViewModel(SessionBase session, DynamicValueGetter getDelegate, IObject obj, IAttributeDef attributeDef, IAttribute attribute, bool canEditFreeText = false);

        /// <summary>
        /// This overload builds a view model from a row and an index rather than from a session, an
        /// object and an attribute.
        /// </summary>
        IDynamicAttributeViewModel CreateDynamicAttributeViewModel(object row, int index);
        
        PropertyDescriptor CreateEditableDynamicPropertyDescriptor(string name, Type componentType, Type attributeType, DynamicValueGetter getDelegate, bool isReadonly);


        PropertyDescriptor CreateEditableDynamicPropertyDescriptor(string name, string displayName, Type componentType, Type attributeType, DynamicValueGetter getDelegate, bool isReadonly);
    }
}
