/*
 * Stores the attribute filter and the value or values a summation table is built for, with
 * SummationLayerTableType adding a GeoObjectType. Values live either as one string or as a list:
 * the list wins when present, and a one-element list is collapsed into the single string.
 */
using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common;

namespace Zentafen.Project.Tables
{
    public class SummationTableType
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _attributeValue;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<string> _attributeValues;

        public SummationTableType()
        {
        }

        public SummationTableType(FilterAttribute filterAttribute, string attributeValue)
        {
            FilterAttribute = filterAttribute;
            AttributeValue = attributeValue;
        }

        public SummationTableType(FilterAttribute filterAttribute, List<string> attributeValues)
        {
            FilterAttribute = filterAttribute;
            AttributeValues = attributeValues;
            // With neither an attribute id nor a data column, the single value becomes an empty
            // string.
            if (FilterAttribute.AttributeDefId == -1
                && filterAttribute.DataColumn == null)
            {
                // Have nothing
                AttributeValues.Add(string.Empty);
                _attributeValue = string.Empty;
            }
            else if (filterAttribute.DataColumn != null
                     && AttributeValues.Count == 0
                     && AttributeValue == "")
            {
                // Then no need to filter by attribute.
                _attributeValues = null;
                _attributeValue = null;
            }
        }

        public FilterAttribute FilterAttribute { get; set; }

        public string AttributeValue
        {
            get
            {
                // A list is joined with a vertical bar, so values a and b give "a|b"; otherwise
                // the single string is returned, which may be null.
                string attributeValue = _attributeValues != null ? string.Join("|", _attributeValues.ToList()) : null;
                attributeValue ??= _attributeValue;
                return attributeValue;
            }
            set
            {
                // Setting one value drops any stored list.
                _attributeValue = value;
                _attributeValues = null;
            }
        }

        public List<string> AttributeValues
        {
            get
            {
                var attributeValues = _attributeValues;
                // With only a single string held, a new one-element list is built on each call, so
                // changes made to it are not kept.
                if (attributeValues == null)
                {
                    attributeValues = new List<string> { _attributeValue };
                }
                return attributeValues;
            }
            set
            {
                // The value must not be null; a one-element list such as x is stored as the string
                // x, and any other list is stored as the list itself.
                if (value.Count == 1)
                {
                    _attributeValue = value[0];
                    _attributeValues = null;
                }
                else
                {
                    _attributeValues = value;
                }
            }
        }
    }

    public class SummationLayerTableType : SummationTableType
    {
        public SummationLayerTableType(GeoObjectType geoObjectType)
        {
            GeoObjectType = geoObjectType;
        }

        public SummationLayerTableType(FilterAttribute filterAttribute, string attributeValue, GeoObjectType geoObjectType)
            : base(filterAttribute, attributeValue)
        {
            GeoObjectType = geoObjectType;
        }

        public SummationLayerTableType(FilterAttribute filterAttribute, List<string> attributeValues, GeoObjectType geoObjectType)
            : base(filterAttribute, attributeValues)
        {
            GeoObjectType = geoObjectType;
        }

        public GeoObjectType GeoObjectType { get; set; }
    }

}
