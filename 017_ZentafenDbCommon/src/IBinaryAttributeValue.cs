namespace Zentafen.Db.Common;

/// <summary>
/// Binary content described by MimeType and an optional Reference, attached to an attribute.
/// </summary>
public interface IBinaryAttributeValue
{
  /// <summary>
  /// AttributsId is the same as AttributvalueId in AttributeValue, because
  /// the binaryAttributeValue inherits from AttributeValue.
  /// </summary>
  public int AttributeId { get; }
  string MimeType { get; }
  string? Reference { get; }
  /// <summary>
  /// When HasValue is false the attribute holds no binary content.
  /// </summary>
  bool HasValue { get; } 

  IAttribute Attribute { get; set; }
  bool IsEqual(IBinaryAttributeValue binaryAttributeValue);
}
