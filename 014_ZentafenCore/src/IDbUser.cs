namespace Zentafen.Core
{
    /// <summary>
    /// Identity and rights of a logged-in database user.
    /// </summary>
    public interface IDbUser
    {
        string Name { get; }
        string Signature { get; }
        int ObjectId { get; }
        int PublicId { get; }
        IntrasisUserType UserType { get; }
        string Pwd { get; }
        bool IsAdmin { get; }
    }
}
