/*
 * Defines an object class with its editing flags, ordering, subclasses, symbols, info group, and
 * the relation rules where it is parent or child.
 */
using System;
using System.Collections.Generic;

namespace Zentafen.Db.Common;

/// <summary>
/// Being IComparable lets class definitions be sorted; Equals and IsEqual are separate equality
/// checks.
/// </summary>
public interface IClassDef: IComparable
{
  int MetaId { get; }
  string Name { get; }
  bool CanAddSubclass { get; set; }
  bool SpecialRegIsActive { get; set; }
  bool GetHighId { get; set; }
  bool IsUserEditable { get; set; }
  short ClassOrder { get; set; }

  bool CanSaveBlobs { get; }
  int InfoGroupDefId { get; }

  IDefinition SubClassDesignator { get; set; }
  IInfoGroupDef InfoGroupDef { get; }

  IObjectDef ObjectDef { get; }
  IAttributeDef ShowAsObjectInfo { get; }

  IList<ISubClassDef> SubClassDefs { get; }
  IList<ISymbolDef> SymbolDefs { get; }

  IEnumerable<ISymbolDef> DefaultSymbolDefs { get; }
  IList<IRelationRule> RelationRulesByParent { get; }
  IList<IRelationRule> RelationRulesByChild { get; }
  bool Equals(object? obj);
  bool IsEqual(IClassDef classDef);
}
