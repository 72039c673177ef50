using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Zentafen.Translations;
using Zentafen.UIBase;

namespace Zentafen.DatabaseAdmin.ViewModels;

/// <summary>
/// Table property item of type back-reference
/// </summary>
public class AlternativeIdTablePropertyItem : TablePropertyItem
{
    private readonly string _backRefField;

    /// <summary>
    /// The constructor will be typically called when constructing a table's
    /// property list for the <see cref="MetaDBViewModel"/>.
    /// </summary>
    /// <param name="name">The name of the property as it should be displayed to the user</param>
    /// <param name="isMandatory">True if the property must be assigned a value, defaults to false</param>
    /// <param name="isReadOnly">
    /// True if the property's value can't be modified by the user, defaults to false
    /// </param>
    /// <param name="possibleValues">
    /// This is a list of objects that represent the possible values that this property may assume.
    /// This list will be modified to include a [(None)] item at the top if the property isn't mandatory.
    /// </param>
    /// <param name="entity">
    /// The underlying object that this property relates to, the object will be type checked using reflection
    /// and an exception will be thrown if a type mismatch is detected.
    /// </param>
    /// <param name="field">
    /// The underlying object field that this property relates to, the is used in combination with a
    /// type check against the provided entity, an exception will be thrown if a type mismatch is detected.
    /// </param>
    /// <param name="backRefField">The name of the field in the underlying listing that holds the back-reference</param>
    public AlternativeIdTablePropertyItem(
        string name, bool isMandatory, bool isReadOnly, IList<KeyValuePair<object?, string>> possibleValues
        , object entity, string? field, string backRefField
    )
        : base(name, isMandatory, isReadOnly, entity, field)
    {
        _backRefField = backRefField;
        PossibleValues = possibleValues;
        // The none entry has a null key, so choosing it assigns null to the reference.
        if (!IsMandatory)
            PossibleValues.Insert(0, new KeyValuePair<object?, string>(null, Strings.None_Bracketed));
        Value = _originalValue;
    }

    /// <inheritdoc cref="TablePropertyItem._value"/>
    public object? Value
    {
        get => _value;
        set => SetValue(value);
    }

    /// <summary>
    /// This is a list of objects that represent the possible values that this property may assume.
    /// This list will be modified to include a [(None)] item at the top if the property isn't mandatory.
    /// </summary>
    public IList<KeyValuePair<object?, string>> PossibleValues { get; }

    /// <inheritdoc cref="IValueModifier.ApplyValue"/>
    public override bool ApplyValue(object entity)
    {
        PropertyInfo? propertyInfo = entity.GetType().GetProperty(Field!);
        if (propertyInfo == null)
            return false;
        // The reference is set first, then the entity is moved from the old target's
        // back-reference list to the new one's.
        propertyInfo.SetValue(entity, Value);
        if (_originalValue != null)
        {
            // _originalValue is not updated afterwards, so a second apply would try to remove the
            // entity again and throw.
            PropertyInfo? propertyInfoOrig = _originalValue.GetType().GetProperty(_backRefField);
            if (propertyInfoOrig != null)
            {
                var backRefList = (IList?)propertyInfoOrig.GetValue(_originalValue);
                // The old target must already list this entity; a mismatch throws before the new
                // target is touched.
                if (backRefList!.Contains(entity))
                    backRefList.Remove(entity);
                else
                    throw new ArgumentException("List of back-reference does not contain reference to current entity.");
            }
        }

        if (Value != null)
        {
            PropertyInfo? propertyInfoNew = Value.GetType().GetProperty(_backRefField);
            if (propertyInfoNew != null)
            {
                var backRefList = (IList?)propertyInfoNew.GetValue(Value);
                // Adding the entity twice is refused, to keep the back-reference list free of
                // duplicates.
                if (!backRefList!.Contains(entity))
                    backRefList.Add(entity);
                else
                    throw new ArgumentException("List of back-reference already contain reference to current entity.");
            }
        }
        return true;
    }

    protected override bool GetIsModified()
    {
        // Reference equality: only a different target object counts as a change.
        return !(_originalValue == Value);
    }

    protected override string? GetValidationErrorString()
    {
        // Compared by reference against the keys, so a mandatory item needs one of the listed
        // objects exactly.
        bool validationError = IsMandatory && PossibleValues.All(x => x.Key != Value);
        return validationError ? Strings.MandatoryValueIsMissing : string.Empty;
    }
}
