namespace Zentafen.Db.Common;

/// <summary>
/// An AlternativeDef is a table in an AttributeDef, The relation been Alternativemember and Selection is controlled
/// by a Control attribute sett up in the Classdef/Objectdef.
/// </summary>
public interface IAlternativeDef
{
    /// <summary>
    /// Primary key in meta database.
    /// </summary>
    int MetaId { get; }

    /// <summary>
    /// Value
    /// </summary>
    string Value { get; set; }

    /// <summary>
    /// AlternativeMembers where this AlternativeDef is a Selection.
    /// </summary>
    IList<IAlternativeMember> AlternativeMembersBySelection { get; }

    /// <summary>
    /// AlternativeMembers where this AlternativeDef is used AlternativeDef.
    /// </summary>
    IList<IAlternativeMember> AlternativeMembersByAlternativeDef { get; }

    /// <summary>
    /// ChildRelations for this AlternativeDef.
    /// </summary>
    IAttributeDef AttributeDef { get; }

    /// <summary>
    /// The organisation Definition.
    /// </summary>
    IDefinition Definition { get; }

    /// <summary>
    /// Compare if two alternative defs are of the same kind.
    /// </summary>
    /// <param name="alternativeDef">The Alternative Def to compare with.</param>
    /// <returns>True if the same, false otherwise.</returns>
    bool IsEqual(IAlternativeDef alternativeDef);
}
