using System.Collections.Generic;

namespace Zentafen.Db.Common;

/// <summary>
/// IAttributeDef differs from IAttribute in that it is just a definition and will not act as a storage unlike IAttribute that is linked to a certain object.
/// </summary>
public interface IAttributeDef
{
  /// <summary>
  /// MetaId is read-only and identifies the definition. Everything else here is editable metadata.
  /// </summary>
  int MetaId { get; }
  string Label { get; set; }
  /// <summary>
  /// MultipleAllowed decides whether AttributeValues may hold more than one entry. NotNull requires
  /// a value.
  /// </summary>
  bool MultipleAllowed { get; set; }
  bool FreeValueAllowed { get; set; }
  bool NotNull { get; set; }
  string DataType { get; set; }
  string? Unit { get; set; }
  short? Length { get; set; }
  ZentafenDataType ZentafenDataType { get; set; }

  IDefinition Definition { get; }
  IList<IAttributeMember> AttributeMembers { get; }
  IList<IAlternativeDef> AlternativeDefs { get; }

  /// <summary>
  /// The attribute members this attribute is a control attribute for.
  /// </summary>
  IList<IAttributeMember> ControlAttributeMembers { get; }
  /// <summary>
  /// Set alongside DataType. Its value relates to the public name storage rules on
  /// IAttributeValue.Value.
  /// </summary>
  string? PublicNameDataType { get; set; }
  bool IsEqual(IAttributeDef attributeDef);
}
