namespace Zentafen.Db.Common;

/// <summary>
/// One stored value row of an attribute. Binary values share its id space.
/// </summary>
public interface IAttributeValue
{
  /// <summary>
  /// This Id is also the BinaryAttributeValueId is we talk about BinaryAttributeValue.
  /// </summary>
  int AttributeValueId { get; }
  string? Unit { get; }

  /// <summary>
  /// Datatypes decides if it is the publicname that should be stored instead of the values. In that case: 
  /// if hasValue and isPublicName  Value == publicNameId.
  /// if hasvalue and not isPublicName  Value == conceptId.
  /// if not hasValue  Value == null.
  /// </summary>
  string Value { get; set; }

  /// <summary>
  /// Foreign key to the owning attribute. Keep it consistent with the Attribute reference.
  /// </summary>
  int AttributeId { get; }

  IAttribute Attribute { get; set; }

  /// <summary>
  /// The value combined with Unit for display. Unit may be null.
  /// </summary>
  string ValueWithUnit { get; }

  bool Equals(object? attributeValue);
  bool IsEqual(IAttributeValue attributeValue);
}
