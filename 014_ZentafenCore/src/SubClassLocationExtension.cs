/*
 * Converts SubClassLocation values to and from localized labels. ToTranslatedName and FromString
 * use the same four Strings entries, so a label turns back into its value while the translation
 * stays the same. Both throw ApplicationException for anything outside those four.
 */
using Zentafen.Translations;
using System;
namespace Zentafen.Db.Common;

public static class SubClassLocationExtension
{
    /// <summary>Where to add SubClass name in file names.</summary>
    public static string ToTranslatedName(this SubClassLocation subClassLocation)
    {
        return subClassLocation switch
        {
            SubClassLocation.BeforeName => Strings.BeforeName,
            SubClassLocation.AfterName => Strings.AfterName,
            SubClassLocation.AfterClass => Strings.AfterClass,
            SubClassLocation.AfterClassAttributes => Strings.AfterClassAttributes,
            _ => throw new ApplicationException("Unsupported SubClassLocation: " + subClassLocation.ToString())
        };
    }
    /// <summary>
    /// The match uses exact, case-sensitive string equality against the current translation. A
    /// label saved under another language, or with extra spaces, throws rather than falling back to
    /// a default.
    /// </summary>
    public static SubClassLocation FromString(this string subClassLocation)
    {

        if (Strings.BeforeName == subClassLocation)
        {
            return SubClassLocation.BeforeName;
        }

        if (Strings.AfterName == subClassLocation)
        {
            return SubClassLocation.AfterName;
        }

        if (Strings.AfterClass == subClassLocation)
        {
            return SubClassLocation.AfterClass;
        }

        if (Strings.AfterClassAttributes == subClassLocation)
        {
            return SubClassLocation.AfterClassAttributes;
        }

        throw new ApplicationException("Unsupported SubClassLocation: " + subClassLocation);
    }
}
