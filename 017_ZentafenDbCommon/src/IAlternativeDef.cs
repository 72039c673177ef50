/*
 * Describes one alternative Value of an IAttributeDef; IAlternativeMember refers to such defs
 * through both Selection and AlternativeDef, matching the two member lists here.
 */
using System.Collections.Generic;

namespace Zentafen.Db.Common;

public interface IAlternativeDef
{
  int MetaId { get; }
  string Value { get; set; }

  IList<IAlternativeMember> AlternativeMembersBySelection { get; }
  IList<IAlternativeMember> AlternativeMembersByAlternativeDef { get; }
  IAttributeDef AttributeDef { get; }
  IDefinition Definition { get; }

  bool IsEqual(IAlternativeDef alternativeDef);
}
