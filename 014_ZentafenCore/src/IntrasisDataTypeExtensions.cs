/*
 * Maps ZentafenDataType values to whether they take a length, whether they are public, their
 * localized display names and their CLR types. PublicName and IntrasisDataTypeFromPublicName read
 * the same Strings entries, so for the ten listed types a name from one is turned back into its
 * type by the other. Unknown names give NotSet. IntrasisDataTypeToType throws for Counter and for
 * unlisted values, so callers that need a CLR type must rule those out first.
 */
using Zentafen.Translations;
using System;
namespace Zentafen.Db.Common;

public static class IntrasisDataTypeExtensions
{
    /// <summary>
    /// Counter, Decimal, Integer, Password, String and Path accept a length. BLOB, Boolean, Date,
    /// Text and any other value return false.
    /// </summary>
    public static bool CanHaveLength(this ZentafenDataType val)
    {
        return val switch
        {
            ZentafenDataType.Counter or
            ZentafenDataType.Decimal or
            ZentafenDataType.Integer or
            ZentafenDataType.Password or
            ZentafenDataType.String or
            ZentafenDataType.Path
                => true,
            _ => false,
        };
    }
    /// <summary>
    /// Only Password counts as not public. Every other value, including NotSet and unlisted ones,
    /// returns true.
    /// </summary>
    public static bool IsPublic(this ZentafenDataType val)
    {
        return val != ZentafenDataType.Password;
    }

    /// <summary>
    /// An unlisted value falls back to its enum identifier from ToString rather than a translated
    /// label. That text is not one of the names IntrasisDataTypeFromPublicName checks.
    /// </summary>
    public static string PublicName(this ZentafenDataType val)
    {
        return val switch
        {
            ZentafenDataType.BLOB => Strings.BLOBPublicName,
            ZentafenDataType.Boolean => Strings.BooleanPublicName,
            ZentafenDataType.Counter => Strings.CounterPublicName,
            ZentafenDataType.Date => Strings.DatePublicName,
            ZentafenDataType.Decimal => Strings.DecimalPublicName,
            ZentafenDataType.Integer => Strings.IntegerPublicName,
            ZentafenDataType.Password => Strings.PasswordPublicName,
            ZentafenDataType.String => Strings.StringPublicName,
            ZentafenDataType.Text => Strings.TextPublicName,
            ZentafenDataType.Path => Strings.PathPublicName,
            _ => val.ToString()
        };
    }

    /// <summary>
    /// Names are tested in a fixed order and the first equal one wins; ignoreCase is passed
    /// straight to string.Compare. A name matching none of the ten labels returns NotSet rather
    /// than throwing.
    /// </summary>
    public static ZentafenDataType IntrasisDataTypeFromPublicName(string publicName, bool ignoreCase)
    {

        if (string.Compare(publicName, Strings.BLOBPublicName, ignoreCase) == 0)
            return ZentafenDataType.BLOB;

        if (string.Compare(publicName, Strings.BooleanPublicName, ignoreCase) == 0)
            return ZentafenDataType.Boolean;

        if (string.Compare(publicName, Strings.CounterPublicName, ignoreCase) == 0)
            return ZentafenDataType.Counter;

        if (string.Compare(publicName, Strings.DatePublicName, ignoreCase) == 0)
            return ZentafenDataType.Date;

        if (string.Compare(publicName, Strings.DecimalPublicName, ignoreCase) == 0)
            return ZentafenDataType.Decimal;

        if (string.Compare(publicName, Strings.IntegerPublicName, ignoreCase) == 0)
            return ZentafenDataType.Integer;

        if (string.Compare(publicName, Strings.PasswordPublicName, ignoreCase) == 0)
            return ZentafenDataType.Password;

        if (string.Compare(publicName, Strings.StringPublicName, ignoreCase) == 0)
            return ZentafenDataType.String;

        if (string.Compare(publicName, Strings.TextPublicName, ignoreCase) == 0)
            return ZentafenDataType.Text;

        if (string.Compare(publicName, Strings.PathPublicName, ignoreCase) == 0)
            return ZentafenDataType.Path;

        return ZentafenDataType.NotSet;
    }


    /// <summary>
    /// Decimal maps to double, not decimal. Password, String, Text and Path all map to string, so a
    /// Type cannot be mapped back to one data type. Counter and any unlisted value throw
    /// InvalidCastException.
    /// </summary>
    public static Type IntrasisDataTypeToType(this ZentafenDataType val)
    {
        return val switch
        {
            ZentafenDataType.BLOB => typeof(byte[]),
            ZentafenDataType.Boolean => typeof(bool),
            ZentafenDataType.Counter => throw new InvalidCastException("ZentafenDataType.Counter cant be cast to Type"),
            ZentafenDataType.Date => typeof(DateTime),
            ZentafenDataType.Decimal => typeof(double),
            ZentafenDataType.Integer => typeof(int),
            ZentafenDataType.Password => typeof(string),
            ZentafenDataType.String => typeof(string),
            ZentafenDataType.Text => typeof(string),
            ZentafenDataType.Path => typeof(string),
            _ => throw new InvalidCastException($"Cant cast {val}"),
        };
    }
}
