using System.Collections;

namespace Zentafen.Db.Common;

/// <summary>
/// An Attribute can contain one (if multiple is not allowed) or multiple attribute values
/// </summary>
public interface IAttributeValue
{
    /// <summary>
    /// The primary key for this IAttributeValue.
    /// </summary>
    int AttributeValueId { get; }

    /// <summary>
    /// The unit (punteres to UnitDee).
    /// </summary>
    string? Unit { get; }

    /// <summary>
    /// The value for this IAttributeValue, is an output string as an input is made through a formatter.
    /// </summary>
    string? Value { get; set; }

    /// <summary>
    /// The primary key for the IAttribute this IAttributeValues is related to.
    /// </summary>
    int AttributeId { get; }

    /// <summary>
    /// The IATtribute for this IAttribute value.
    /// </summary>
    IAttribute Attribute { get; set; }

    /// <summary>
    /// The value and unit (if not null) in one string,
    /// </summary>
    string ValueWithUnit { get; }

    /// <summary>
    /// Compare the values of an object og '<paramref name="attributeValue"/>' using <see cref="Comparer.Default" />
    /// </summary>
    /// <param name="attributeValue">An IAttributeValue object to compare value with.</param>
    /// <returns>True if the values are equal, false otherwise.</returns>
    bool Equals(object? attributeValue);

    /// <summary>
    /// Compare an IAttributeValue with this IAttributeValue.
    /// </summary>
    /// <param name="attributeValue">An IAttributeValue to compare with.</param>
    /// <returns>True if the same, false otherwise.</returns>
    bool IsEqual(IAttributeValue attributeValue);
}
