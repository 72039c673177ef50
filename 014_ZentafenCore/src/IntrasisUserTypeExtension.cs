using Zentafen.Translations;

namespace Zentafen.Core;

/// <summary>
/// Maps each user role to its translated display label; any role not listed gets an empty string
/// rather than an exception.
/// </summary>
public static class IntrasisUserTypeExtension
{
    public static string GetName(this IntrasisUserType userType)
    {
        return userType switch
        {
            IntrasisUserType.Admin => Strings.Administrator,
            IntrasisUserType.Guest => Strings.Guest,
            IntrasisUserType.User => Strings.User,
            _ => string.Empty,
        };
    }
}
