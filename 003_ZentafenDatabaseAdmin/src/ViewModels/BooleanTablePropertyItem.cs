using System.Reflection;

namespace Zentafen.DatabaseAdmin.ViewModels;

/// <summary>
/// Table property item with a boolean value
/// </summary>
public class BooleanTablePropertyItem : TablePropertyItem
{
    /// <summary>
    /// The constructor will be typically called when constructing a table's
    /// property list for the <see cref="MetaDBViewModel"/>.
    /// </summary>
    /// <param name="name">The name of the property as it should be displayed to the user</param>
    /// <param name="isReadOnly">
    /// True if the property's value can't be modified by the user, defaults to false
    /// </param>
    /// <param name="invertStoredValue">True if the view model should translate the input value</param>
    /// <param name="entity">
    /// The underlying object that this property relates to, the object will be type checked using reflection
    /// and an exception will be thrown if a type mismatch is detected.
    /// </param>
    /// <param name="field">
    /// The underlying object field that this property relates to, the is used in combination with a
    /// type check against the provided entity, an exception will be thrown if a type mismatch is detected.
    /// </param>
    public BooleanTablePropertyItem(string name, bool isReadOnly, bool invertStoredValue, object? entity, string? field)
        : base(name, false, isReadOnly, entity, field)
    {
        InvertStoredValue = invertStoredValue;
        Value = ConvertObjectToValue(_originalValue);
    }

    public bool Value
    {
        // Throws if _value is ever null; the constructor always sets a bool.
        get { return IsEnabled && (bool)_value!; }
        set { SetValue(value); }
    }

    public bool InvertStoredValue { get; }

    /// <inheritdoc cref="IValueModifier.ApplyValue"/>
    public override bool ApplyValue(object entity)
    {
        PropertyInfo? propertyInfo = entity.GetType().GetProperty(Field!);
        if (propertyInfo == null)
            return false;
        // With InvertStoredValue the stored flag is the negation of the checkbox; for example, a
        // ticked box stores false.
        bool valueOut = (InvertStoredValue) ? !Value : Value;
        propertyInfo.SetValue(entity, valueOut);
        return true;
    }

    protected override string GetValidationErrorString()
    {
        return string.Empty;
    }

    protected override bool GetIsModified()
    {
        // Both sides are compared in display form, after the inversion.
        return !Equals(ConvertObjectToValue(_originalValue), Value);
    }

    private bool ConvertObjectToValue(object? obj)
    {
        // A null stored value reads as false before inversion, so with inversion it shows as
        // ticked.
        bool value = obj != null && (bool)obj;
        return InvertStoredValue ? !value : value;
    }
}
