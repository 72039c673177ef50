using System;
using System.Collections.Generic;
using System.Reflection;
using Zentafen.Translations;
using Zentafen.UIBase;

namespace Zentafen.DatabaseAdmin.ViewModels;

/// <summary>
/// Table property item with a choice of predetermined text or user input
/// </summary>
public class AlternativeTablePropertyItem : TablePropertyItem
{
    private bool _allowUserValues;

    public static string AllowUserValuesProperty => "AllowUserValues";

    /// <summary>
    /// The constructor will be typically called when constructing a table's
    /// property list for the <see cref="MetaDBViewModel"/>.
    /// </summary>
    /// <param name="name">The name of the property as it should be displayed to the user</param>
    /// <param name="isMandatory">True if the property must be assigned a value, defaults to false</param>
    /// <param name="isReadOnly">
    /// True if the property's value can't be modified by the user, defaults to false
    /// </param>
    /// <param name="allowUserValues">
    /// True if the user should be able to input text manually in the user interface for this property
    /// </param>
    /// <param name="maxLength">
    /// The maximum length that this property may have as a string value. User input
    /// that attempts to exceed the specified length will be prevented.
    /// </param>
    /// <param name="possibleValues">
    /// This is a list of strings that represent the possible values that this property may assume.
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
    public AlternativeTablePropertyItem(
        string name, bool isMandatory, bool isReadOnly, bool allowUserValues, int maxLength
        , IList<string> possibleValues, object? entity, string? field
    )
        : base(name, isMandatory, isReadOnly, entity, field)
    {
        // Value is set before PossibleValues, so SetNoneOption can later turn a blank value into
        // the none entry.
        Value = ConvertObjectToValue(_originalValue)!;
        PossibleValues = possibleValues;
        // The setter runs SetNoneOption when the value becomes true; the constructor then calls it
        // again for the false case.
        AllowUserValues = allowUserValues;
        MaxLength = maxLength;
        SetNoneOption();
    }

    /// <inheritdoc cref="TablePropertyItem._value"/>
    public string Value
    {
        get => (string)_value!;
        set => SetValue(value);
    }

    /// <summary>
    /// The maximum length that this property may have as a string value. User input
    /// that attempts to exceed the specified length will be prevented.
    /// </summary>
    public int MaxLength { get; set; }

    /// <summary>
    /// Queries or sets whether the user can manually enter a value for this property
    /// </summary>
    public bool AllowUserValues
    {
        get { return _allowUserValues; }
        set
        {
            if (_allowUserValues == value)
                return;
            _allowUserValues = value;
            // Allowing free text drops the none entry, and disallowing it brings the entry back if
            // the item is optional.
            SetNoneOption();
            OnPropertyChanged(AllowUserValuesProperty);
        }
    }

    /// <summary>
    /// This is a list of strings that represent the possible values that this property may assume.
    /// This list will be modified to include a [(None)] item at the top if the property isn't mandatory.
    /// </summary>
    public IList<string> PossibleValues { get; }

    /// <inheritdoc cref="IValueModifier.ApplyValue"/>
    public override bool ApplyValue(object entity)
    {
        PropertyInfo? propertyInfo = entity.GetType().GetProperty(Field!);
        if (propertyInfo == null)
            return false;
        string value = Value;
        // The none entry is stored as an empty string, never as its display text.
        if (string.Compare(value, Strings.None_Bracketed, StringComparison.CurrentCulture) == 0)
            value = string.Empty;
        propertyInfo.SetValue(entity, value);
        return true;
    }

    protected override bool GetIsModified()
    {
        string? originalValue = ConvertObjectToValue(_originalValue);
        // A blank original value and the none entry are treated as the same selection.
        if (string.IsNullOrWhiteSpace(originalValue)
            && (string.Compare(Value, Strings.None_Bracketed, StringComparison.CurrentCulture) == 0
                || string.IsNullOrWhiteSpace(Value)))
        {
            return false; // Default is already selected which is equivalent
        }
        return string.Compare(originalValue, Value, StringComparison.CurrentCulture) != 0;
    }

    protected override string GetValidationErrorString()
    {
        // Typed text that is not in the list counts as missing for a mandatory item, even when
        // free text is allowed.
        return IsMandatory && !PossibleValues.Contains(Value) ? Strings.MandatoryValueIsMissing : string.Empty;
    }

    private static string? ConvertObjectToValue(object? obj)
    {
        return obj?.ToString();
    }

    private void SetNoneOption()
    {
        bool noneOptionPresent = PossibleValues.Contains(Strings.None_Bracketed);
        // The caller's list is changed in place, and this runs again whenever AllowUserValues
        // changes.
        if (!IsMandatory && !AllowUserValues && !noneOptionPresent)
        {
            PossibleValues.Insert(0, Strings.None_Bracketed);
        }
        else if (noneOptionPresent)
        {
            // Assumes an existing none entry sits at index 0; any other item in that position
            // would be removed instead.
            PossibleValues.RemoveAt(0);
        }
        if (PossibleValues.Contains(Strings.None_Bracketed))
        {
            if (string.IsNullOrWhiteSpace(Value))
                Value = Strings.None_Bracketed;
        }
        else
        {
            if (string.Compare(Strings.None_Bracketed, Value, StringComparison.CurrentCulture) == 0)
                Value = string.Empty;
        }
    }
}
