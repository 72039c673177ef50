/*
 * Implements IDynamicFactory by building the grid's concrete types: DynamicAttributeViewModel for
 * cell values and DynamicPropertyDescriptor for columns. One shared instance is handed out through
 * Instance and created on first access; the private constructor prevents any other.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Map;

namespace Zentafen.UIComponents.Components.DynamicDataGrid
{
    public class DynamicFactory : IDynamicFactory
    {
        private static IDynamicFactory _instance;

        private DynamicFactory()
        { }

        public static IDynamicFactory Instance
        {
            [DebuggerStepThrough]
            get
            {
                if (_instance != null)
                    return _instance;

                _instance = new DynamicFactory();
                return _instance;
            }
        }

        public IDynamicAttributeViewModel CreateDynamicAttributeViewModel(
            SessionBase session,
            DynamicValueGetter getDelegate,
            IObject obj,
            IAttributeDef attributeDef,
            IAttribute attribute,
            bool canEditFreeText = false)
        {
            return new DynamicAttributeViewModel(
                session, 
                getDelegate,
                obj,
                attributeDef,
                attribute,
                canEditFreeText);
        }

        public IDynamicAttributeViewModel CreateDynamicAttributeViewModel(object row, int index)
        {
            // A row that is not an IFeatureRow is passed on as null.
            return new DynamicAttributeViewModel(row as IFeatureRow, index);
        }
        
        public PropertyDescriptor CreateEditableDynamicPropertyDescriptor(
            string name,
            Type componentType,
            Type attributeType,
            DynamicValueGetter getDelegate,
            bool isReadonly)
        {
            // The property type is fixed as DynamicAttributeViewModel, which makes
            // PropertyDescriptorBoundColumn render these columns through the template selectors;
            // the real attribute type is kept separately in DynamicAttributeType.
            return new DynamicPropertyDescriptor(
                name,
                componentType,
                typeof(DynamicAttributeViewModel),
                getDelegate,
                isReadonly)
            {
                DynamicAttributeType = attributeType
            };
        }

        public PropertyDescriptor CreateEditableDynamicPropertyDescriptor(
            string name, 
            string displayName, 
            Type componentType,
            Type attributeType,
            DynamicValueGetter getDelegate,
            bool isReadonly)
        {
            // Same as the overload above, but with a separate display name, which
            // OnAutoGeneratingColumn uses as the header, and with the data type left at NotSet.
            return new DynamicPropertyDescriptor(
                name,
                displayName,
                componentType,
                typeof(DynamicAttributeViewModel),
                getDelegate,
                isReadonly,
                ZentafenDataType.NotSet)
            {
                DynamicAttributeType = attributeType
            };
        }
    }
}
