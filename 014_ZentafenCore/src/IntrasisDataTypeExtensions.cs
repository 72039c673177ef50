using Zentafen.Translations;
using System;
namespace Zentafen.Core;

/// <summary>
/// Helpers for attribute data types: length support, visibility, translated names and the matching
/// .NET type.
/// </summary>
public static class IntrasisDataTypeExtensions
{
    /// <summary>
    /// Only these types accept a length setting; BLOB, Boolean, Date, Text and NotSet do not.
    /// </summary>
    public static bool CanHaveLength(this IntrasisDataType val)
    {
        return val switch
        {
            IntrasisDataType.Counter or
            IntrasisDataType.Decimal or
            IntrasisDataType.Integer or
            IntrasisDataType.Password or
            IntrasisDataType.String or
            IntrasisDataType.Path
                => true,
            _ => false,
        };
    }
    /// <summary>
    /// Password is the only type treated as not public; every other value, including NotSet, counts
    /// as public.
    /// </summary>
    public static bool IsPublic(this IntrasisDataType val)
    {
        return val != IntrasisDataType.Password;
    }

    public static string PublicName(this IntrasisDataType val)
    {
        // Types without a translation fall back to the enum member name.
        return val switch
        {
            IntrasisDataType.BLOB => Strings.BLOBPublicName,
            IntrasisDataType.Boolean => Strings.BooleanPublicName,
            IntrasisDataType.Counter => Strings.CounterPublicName,
            IntrasisDataType.Date => Strings.DatePublicName,
            IntrasisDataType.Decimal => Strings.DecimalPublicName,
            IntrasisDataType.Integer => Strings.IntegerPublicName,
            IntrasisDataType.Password => Strings.PasswordPublicName,
            IntrasisDataType.String => Strings.StringPublicName,
            IntrasisDataType.Text => Strings.TextPublicName,
            IntrasisDataType.Path => Strings.PathPublicName,
            _ => val.ToString()
        };
    }

    /// <summary>
    /// Reverses PublicName against the current translation. Input that is null or does not match
    /// returns NotSet instead of throwing.
    /// </summary>
    public static IntrasisDataType IntrasisDataTypeFromPublicName(string publicName, bool ignoreCase)
    {

        if (string.Compare(publicName, Strings.BLOBPublicName, ignoreCase) == 0)
            return IntrasisDataType.BLOB;

        if (string.Compare(publicName, Strings.BooleanPublicName, ignoreCase) == 0)
            return IntrasisDataType.Boolean;

        if (string.Compare(publicName, Strings.CounterPublicName, ignoreCase) == 0)
            return IntrasisDataType.Counter;

        if (string.Compare(publicName, Strings.DatePublicName, ignoreCase) == 0)
            return IntrasisDataType.Date;

        if (string.Compare(publicName, Strings.DecimalPublicName, ignoreCase) == 0)
            return IntrasisDataType.Decimal;

        if (string.Compare(publicName, Strings.IntegerPublicName, ignoreCase) == 0)
            return IntrasisDataType.Integer;

        if (string.Compare(publicName, Strings.PasswordPublicName, ignoreCase) == 0)
            return IntrasisDataType.Password;

        if (string.Compare(publicName, Strings.StringPublicName, ignoreCase) == 0)
            return IntrasisDataType.String;

        if (string.Compare(publicName, Strings.TextPublicName, ignoreCase) == 0)
            return IntrasisDataType.Text;

        if (string.Compare(publicName, Strings.PathPublicName, ignoreCase) == 0)
            return IntrasisDataType.Path;

        return IntrasisDataType.NotSet;
    }


    /// <summary>
    /// Decimal maps to double, not decimal. Counter has no CLR type and throws, as do NotSet and
    /// unknown values.
    /// </summary>
    public static Type IntrasisDataTypeToType(this IntrasisDataType val)
    {
        return val switch
        {
            IntrasisDataType.BLOB => typeof(byte[]),
            IntrasisDataType.Boolean => typeof(bool),
            IntrasisDataType.Counter => throw new InvalidCastException("IntrasisDataType.Counter cant be cast to Type"),
            IntrasisDataType.Date => typeof(DateTime),
            IntrasisDataType.Decimal => typeof(double),
            IntrasisDataType.Integer => typeof(int),
            IntrasisDataType.Password => typeof(string),
            IntrasisDataType.String => typeof(string),
            IntrasisDataType.Text => typeof(string),
            IntrasisDataType.Path => typeof(string),
            _ => throw new InvalidCastException($"Cant cast {val}"),
        };
    }
}
