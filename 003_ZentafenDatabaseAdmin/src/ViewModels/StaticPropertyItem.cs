using System;
using Zentafen.UIBase;

namespace Zentafen.DatabaseAdmin.ViewModels;

/// <summary>
/// Table property item for values that are not to be changed
/// </summary>
public class StaticPropertyItem : TablePropertyItem
{
    /// <summary>
    /// The constructor will be typically called when constructing a table's
    /// property list for the <see cref="MetaDBViewModel"/>.
    /// </summary>
    /// <param name="name">The name of the property as it should be displayed to the user</param>
    /// <param name="value">The value of the property</param>
    public StaticPropertyItem(string name, string value)
        : base(name, false, true, null, null)
    {
        // The value is fixed here; the original value stays null and GetIsModified always reports
        // false.
        SetValue(value);
    }

    /// <inheritdoc cref="TablePropertyItem._value"/>
    public string? Value => _value?.ToString();

    /// <summary>
    /// The value for a static property item can't be modified, this method throws an exception
    /// </summary>
    /// <param name="entity"></param>
    /// <returns></returns>
    /// <exception cref="NotSupportedException"></exception>
    public override bool ApplyValue(object entity)
    {
        // Callers that apply every item to an entity must skip static items, or this throws.
        throw new NotSupportedException();
    }

    protected override string GetValidationErrorString()
    {
        // A static item never reports an error, so it never blocks a save.
        return string.Empty;
    }

    protected override bool GetIsModified()
    {
        return false;
    }

    public override string? ToString()
    {
        return Value;
    }
}
