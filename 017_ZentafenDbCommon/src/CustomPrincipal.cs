using System.Security.Principal;


namespace Zentafen.Db.Common;

/// <summary>
/// Custom principal containing user's login name, public id and some other useful
/// </summary>
[Serializable]
public class CustomPrincipal : IPrincipal
{
    /// <summary>
    /// Non-admin principal with no name, id or identity set.
    /// </summary>
    public CustomPrincipal()
    {
        IsAdmin = false;
    }

    /// <summary>
    ///	Creates the custom generic principal
    /// </summary>
    public CustomPrincipal(bool isAdmin, string name, int publicId, IIdentity identity)
    {
        IsAdmin = isAdmin;
        UserName = name;
        PublicId = publicId;
        Identity = identity;
    }

    public bool IsAdmin { get; set; }

    public string UserName { get; set; }

    /// <summary>
    /// This is public id of the employee. It's only int value (usualy user can insert any IDs)
    /// </summary>
    public int PublicId { get; set; }
    public IIdentity Identity { get; }

    /// <summary>
    /// Returns true for every role when the principal is an admin.
    /// </summary>
    public bool IsInRole(string role)
    {
        return IsAdmin;
    }
}
