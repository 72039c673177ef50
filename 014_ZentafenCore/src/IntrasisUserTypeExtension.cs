/*
 * Returns the localized label for Admin, Guest or User; any other user type gets an empty string
 * instead of an exception.
 */
using Zentafen.Translations;

namespace Zentafen.Db.Common;

public static class IntrasisUserTypeExtension
{
    public static string GetName(this ZentafenUserType userType)
    {
        return userType switch
        {
            ZentafenUserType.Admin => Strings.Administrator,
            ZentafenUserType.Guest => Strings.Guest,
            ZentafenUserType.User => Strings.User,
            _ => string.Empty,
        };
    }
}
