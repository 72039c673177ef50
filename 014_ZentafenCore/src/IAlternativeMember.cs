namespace Zentafen.Db.Common;

/// <summary>
/// This called between on AlternativeDef and an AttributeMember and is controled
/// by a control relation.
/// </summary>
public interface IAlternativeMember
{
    /// <summary>
    /// The primarykey of this alternative member.
    /// </summary>
    int AlternativeMemberId { get; }

    /// <summary>
    /// True if this alternative is visible, otherwise - false.
    /// </summary>
    bool IsVisible { get; set; }

    /// <summary>
    /// The Selection AlternativeDef for this AlternativeMember, the Selection is controlled from another AlternativeDef (AlternativeDef).
    /// </summary>
    IAlternativeDef Selection { get; set; }

    /// <summary>
    /// The used AlternativeDef for this AlternativeMember.
    /// </summary>
    IAlternativeDef AlternativeDef { get; }

    /// <summary>
    /// The used attributeMember for this AlternativeMember.
    /// </summary>
    IAttributeMember AttributeMember { get; }

    /// <summary>
    /// Change the current selection to another selection.
    /// </summary>
    /// <param name="selection">The new IAlternativeDef selection</param>
    void ChangeSelection(IAlternativeDef selection);

    /// <summary>
    /// Compare if two Alternative Members are of the same kind.
    /// </summary>
    /// <param name="alternativeMember">The IAlternativeMember to compare with.</param>
    /// <returns>True if the same, false otherwise.</returns>
    bool IsEqual(IAlternativeMember alternativeMember);
}
