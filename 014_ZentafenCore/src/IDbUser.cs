/*
 * A read-only view of a database user: names, object and public ids, role as ZentafenUserType, the
 * Pwd string and an IsAdmin flag.
 */
namespace Zentafen.Db.Common
{
    public interface IDbUser
    {
        string Name { get; }
        string Signature { get; }
        int ObjectId { get; }
        int PublicId { get; }
        ZentafenUserType UserType { get; }
        string Pwd { get; }
        bool IsAdmin { get; }
    }
}
