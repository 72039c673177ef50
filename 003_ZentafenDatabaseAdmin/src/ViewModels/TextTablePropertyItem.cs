using System;
using System.ComponentModel;
using System.Reflection;
using Zentafen.Translations;
using Zentafen.UIBase;

namespace Zentafen.DatabaseAdmin.ViewModels;

/// <summary>
/// Table property item with a free text value
/// </summary>
public class TextTablePropertyItem : TablePropertyItem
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
    /// <param name="textBoxMaskType">Format mask to apply. Default format is plain text.</param>
    /// <param name="entity">
    /// The underlying object that this property relates to, the object will be type checked using reflection
    /// and an exception will be thrown if a type mismatch is detected.
    /// </param>
    /// <param name="field">
    /// The underlying object field that this property relates to, the is used in combination with a
    /// type check against the provided entity, an exception will be thrown if a type mismatch is detected.
    /// </param>
    public TextTablePropertyItem(
        string name, bool isMandatory, bool isReadOnly, int maxLength, TextBoxMaskType textBoxMaskType, object? entity, string? field
    )
        : base(name, isMandatory, isReadOnly, entity, field)
    {
        TextBoxMaskType = textBoxMaskType;
        // TextBoxMaskType must be set first, because the conversion depends on it for a null
        // original value.
        Value = ConvertObjectToValue(_originalValue);
        MaxLength = maxLength;
    }

    public static string MaxValueProperty => "MaxValue";

    private double _maxValue = double.NaN;

    /// <summary>
    /// The underlying text value
    /// </summary>
    public string? Value
    {
        // A disabled item reads as empty, so ApplyValue writes null or an empty string for it.
        get => IsEnabled ? (string?)_value : String.Empty;
        set => SetValue(value);
    }

    /// <summary>
    /// The maximum length that this property may have as a string value. User input
    /// that attempts to exceed the specified length will be prevented.
    /// </summary>
    public int MaxLength { get; set; }

    /// <summary>
    /// This value will be used when the <see cref="TextBoxMaskType"/> if set to numeric or date/time values.
    /// It is used to enforce a maximum input value.
    /// </summary>
    public double MaxValue
    {
        get { return _maxValue; }
        set
        {
            if (_maxValue == value)
                return;
            _maxValue = value;
            OnPropertyChanged(MaxValueProperty);
        }
    }

    /// <summary>
    /// Format mask to apply.
    /// </summary>
    public TextBoxMaskType TextBoxMaskType { get; set; }

    /// <inheritdoc cref="IValueModifier.ApplyValue"/>
    public override bool ApplyValue(object entity)
    {
        PropertyInfo? propertyInfo = entity.GetType().GetProperty(Field!);
        if (propertyInfo == null)
            return false;
        Type valueType = propertyInfo.PropertyType;
        // Blank input becomes null for nullable targets, an empty string for string targets, and
        // throws for any other type.
        if (string.IsNullOrWhiteSpace(Value))
        {
            if (valueType.IsGenericType && valueType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                propertyInfo.SetValue(entity, null);
                return true;
            }
            if (valueType != typeof(string))
                throw new InvalidOperationException();
            propertyInfo.SetValue(entity, string.Empty);
            return true;
        }
        // Only Nullable<T> is expected as a generic target; its converter parses the text, for
        // example "12" into 12 for an int? property.
        if (valueType.IsGenericType)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(Nullable.GetUnderlyingType(valueType)!);
            propertyInfo.SetValue(entity, converter.ConvertFrom(Value));
            return true;
        }
        // Conversion uses the current culture, so a malformed number throws here.
        propertyInfo.SetValue(entity, Convert.ChangeType(Value, valueType));
        return true;
    }

    protected override string? GetValidationErrorString()
    {
        return IsMandatory && string.IsNullOrWhiteSpace(Value) ? Strings.MandatoryValueIsMissing : string.Empty;
    }

    protected override bool GetIsModified()
    {
        // Ordinal comparison, so a change of letter case counts as a modification.
        bool valueChanged = string.CompareOrdinal(ConvertObjectToValue(_originalValue), Value) != 0;
        // Blank input against a null stored value is not a change, even when the texts differ, for
        // example "" against null.
        bool defaultValue = _originalValue == null && string.IsNullOrWhiteSpace(Value);
        return !(!valueChanged || defaultValue);
    }

    private string? ConvertObjectToValue(object? obj)
    {
        if (obj == null)
            return TextBoxMaskType != TextBoxMaskType.Integer ? string.Empty : null;
        return obj.ToString();
    }
}
