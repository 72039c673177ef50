using System;
using System.Collections.Generic;
using System.Linq;
using Zentafen.Translations;
using Zentafen.UIBase;

namespace Zentafen.DatabaseAdmin.ViewModels;

/// <summary>
/// Table property item for string enumeration types
/// <para>
/// This variant has its list of possible values managed externally and outside of
/// the normal MetaDb object hieararchy.<br></br>
/// The underlying data for the property value will be set from the owner viewmodel.
/// </para>
/// </summary>
public class EnumAlternativePropertyItem : TablePropertyItem
{
    /// <summary>
    /// The constructor will be typically called when constructing a table's
    /// property list for the <see cref="MetaDBViewModel"/>.
    /// </summary>
    /// <param name="name">The name of the property as it should be displayed to the user</param>
    /// <param name="isMandatory">True if the property must be assigned a value, defaults to false</param>
    /// <param name="isReadOnly">
    /// True if the property's value can't be modified by the user, defaults to false
    /// </param>
    /// <param name="maxLength">
    /// The maximum length that this property may have as a string value. User input
    /// that attempts to exceed the specified length will be prevented.
    /// </param>
    /// <param name="possibleValues">
    /// This is a list of strings that represent the possible values that this property may assume.
    /// This list will be modified to include a [(None)] item at the top if the property isn't mandatory.
    /// </param>
    /// <param name="value">
    /// This is the current value of the property, if property isn't to have
    /// any value assigned, an empty string or null should be passed.
    /// </param>
    public EnumAlternativePropertyItem(
        string name, bool isMandatory, bool isReadOnly, int maxLength, IList<string> possibleValues, string? value
    )
        : base(name, isMandatory, isReadOnly, null, null)
    {
        MaxLength = maxLength;
        PossibleValues = possibleValues;
        // The original and current values start equal, so the item begins unmodified.
        _originalValue = value;
        _value = value;
        // Must run after Value is set, because it may replace a blank value with the none entry.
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
    /// Until user-defined alternative values are supported this property will always return
    /// as being false.
    /// </summary>
    public bool AllowUserValues => false;

    /// <summary>
    /// This is a list of strings that represent the possible values that this property may assume.
    /// This list will be modified to include a [(None)] item at the top if the property isn't mandatory.
    /// </summary>
    public IList<string> PossibleValues { get; }

    /// <summary>
    /// Not supported, returns <c>false</c>
    /// </summary>
    public override bool ApplyValue(object entity)
    {
        // Always false; the owning view model reads Value and stores it itself.
        return false;
    }

    protected override bool GetIsModified()
    {
        string? originalValue = ConvertObjectToValue(_originalValue);
        // A blank original value and the none entry are treated as the same selection.
        if (string.IsNullOrWhiteSpace(originalValue) && (string.Compare(Value, Strings.None_Bracketed, StringComparison.CurrentCulture) == 0
                                                        || string.IsNullOrWhiteSpace(Value)))
        {
            return false; // Default is already selected which is equivalent
        }
        return string.Compare(originalValue, Value, StringComparison.CurrentCulture) != 0;
    }

    protected override string? GetValidationErrorString()
    {
        // Any value that is not in the list, including blank input, counts as missing for a
        // mandatory item.
        return IsMandatory && !PossibleValues.Contains(Value) ? Strings.MandatoryValueIsMissing : string.Empty;
    }

    private static string? ConvertObjectToValue(object? obj)
    {
        return obj?.ToString();
    }

    private void SetNoneOption()
    {
        // The caller's list is changed in place, so a list shared with other items is changed for
        // them too.
        bool noneOptionPresent = PossibleValues.Contains(Strings.None_Bracketed);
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
            // When a none entry exists, a blank value is shown as that entry.
            if (string.IsNullOrWhiteSpace(Value))
                Value = Strings.None_Bracketed;
        }
        else
        {
            // When there is no none entry, the none text is cleared back to empty.
            if (string.Compare(Strings.None_Bracketed, Value, StringComparison.CurrentCulture) == 0)
                Value = string.Empty;
        }
    }
}
