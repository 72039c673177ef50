using System.Collections.Generic;

namespace Zentafen.Db.Common;

/// <summary>
/// Places an attribute definition on an object definition. AttributeOrder gives the display order.
/// </summary>
public interface IAttributeMember
{
  int AttributeMemberId { get; }
  int ObjectDefId { get; }
  int AttributeDefId { get; }
  short AttributeOrder { get; set; }
  bool IsVisible { get; set; }
  string?  DefaultValue { get; set; }

  /// <summary>
  /// Null means the member has no control attribute. GetAvailableAlternatives then returns an empty
  /// list.
  /// </summary>
  int? ControlAttributeId { get; }

  IObjectDef ObjectDef { get; }
  IAttributeDef AttributeDef { get; }

  /// <summary>
  /// When set attributes for attributemember corresponds to the alternatives of the control attributedef.
  /// When not the attribute itself is its own attributedef.
  /// </summary>
  IAttributeDef ControlAttributeDef { get; set; }
  IList<IAlternativeMember> AlternativeMembers { get; }

  /// <summary>
  /// Creates and returns the alternative member that joins this member to the given alternative.
  /// DisconnectAlternativeDef undoes that link.
  /// </summary>
  IAlternativeMember ConnectAlternativeDef(IAlternativeDef alternativeDef);
  void DisconnectAlternativeDef(IAlternativeDef alternativeDef);

  /// <summary>
  /// An attributeVale can be disabled by a control attribute.
  /// For instance if the value for the control attribute is no the attribute is disabled.
  /// The attribute and the control value must be disabled.
  /// </summary>
  bool IsDisabledByControlAttribute(IObject obj);

  /// <summary>
  /// An empty list is return if there are no control attribute.
  /// </summary>
  IList<IAlternativeMember> GetAvailableAlternatives(IObject obj);
  /// <summary>
  /// Typed comparison, separate from reference equality.
  /// </summary>
  bool IsEqual(IAttributeMember attributeMember);
}
