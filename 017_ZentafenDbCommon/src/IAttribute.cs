using System.Collections.Generic;

namespace Zentafen.Db.Common;

/// <summary>
/// A stored attribute bound to one object through ObjectId. Its values are split into plain values,
/// binary values and free texts.
/// </summary>
public interface IAttribute
{
  /// <summary>
  /// Is unique for an attribute.
  /// </summary>
  int AttributeId { get; }

  /// <summary>
  /// If no specified label exists on attributemember the label on attributedef is used.
  /// Set to label on attributedef when saving.
  /// </summary>
  string Label { get; }

  /// <summary>
  /// This id is also known as AttributeMemberId.
  /// </summary>
  int? MetaId { get; }

  /// <summary>
  /// HasValue reports stored content. An attribute can exist on an object without any value.
  /// </summary>
  int ObjectId { get; }
  bool HasValue { get; }

  IAttributeDef AttributeDef { get; }
  IObject Object { get; }

  IList<IAttributeValue> AttributeValues { get; }
  IList<IBinaryAttributeValue> BinaryAttributeValues { get; }
  IList<IFreeText> FreeTexts { get; }

  /// <summary>
  /// Alternative is set to the attribute.
  /// </summary>
  bool IsValueSetToAlternative(IAlternativeDef alternativeDef);
  /// <summary>
  /// Declared next to IsEqual. Equals carries the object-level contract, and IsEqual takes a typed
  /// comparison.
  /// </summary>
  bool Equals(object? obj);
  bool IsEqual(IAttribute attribute);
}
