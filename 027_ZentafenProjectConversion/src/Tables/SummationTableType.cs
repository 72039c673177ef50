/*
 * Stores the filter attribute and the chosen value or values for a summation table. A single value
 * is kept in _attributeValue and several in _attributeValues, and the two properties read and
 * write across both so older stored data still loads.
 */
using System.Collections.Generic;

namespace Zentafen.ProjectConversion.Tables;

public class SummationTableType
{
    public SummationTableType()
    {
        //Parameterless constructor needed for XML serialization.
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
        // With no attribute definition (id -1), an empty value is appended. Passing [A] gives [A,
        // ""], so AttributeValue reads "A|"; passing an empty list collapses to the single value
        // "".
        if (FilterAttribute.AttributeDefId == -1)
        {
            var values = AttributeValues;
            values.Add(string.Empty);
            AttributeValues = values;
            _attributeValue = string.Empty;
        }
    }

    public FilterAttribute FilterAttribute { get; set; }

    private string _attributeValue;
    public string AttributeValue
    {
        // Several values are joined with "|", so [A, B] reads as "A|B"; setting a value drops the
        // list.
        get => _attributeValues == null ? _attributeValue : string.Join("|", _attributeValues.ToList());
        set
        {
            _attributeValue = value;
            _attributeValues = null;
        }
    }
    //Field is added to activate backwards compatibility which is why both property and field exists
    private List<string> _attributeValues;
    public List<string> AttributeValues
    {
        // A single value reads back as a new one-element list, so adding to the returned list does
        // not change what is stored.
        get => _attributeValues ?? [_attributeValue];
        set
        {
            // A one-element list collapses into the single-value field, so only one form is
            // stored.
            if (value.Count == 1)
            {
                _attributeValue = value[0];
                _attributeValues = null;
                return;
            }
            _attributeValues = value;
        }
    }
}
