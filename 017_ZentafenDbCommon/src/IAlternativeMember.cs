namespace Zentafen.Db.Common;

/// <summary>
/// Links an alternative definition to an attribute member. IsVisible is per member, and Selection
/// can be reassigned.
/// </summary>
public interface IAlternativeMember
{
  /// <summary>
  /// This alternativeMemberId is also used for reference in Definition files.
  /// </summary>
  int AlternativeMemberId { get; }
  bool IsVisible { get; set; }

  IAlternativeDef Selection { get; set; }
  IAlternativeDef AlternativeDef { get; }
  IAttributeMember AttributeMember { get; }

  /// <summary>
  /// Changes the Selection through a method, unlike the plain setter.
  /// </summary>
  void ChangeSelection(IAlternativeDef selection);
  bool IsEqual(IAlternativeMember alternativeMember);
}
