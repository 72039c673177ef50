/*
 * Declares a public class with no members, fields or behavior.
 */
namespace Zentafen.DbModel.Entities {
  public class AttrMemberAlterMemberResolver {
  }
}
