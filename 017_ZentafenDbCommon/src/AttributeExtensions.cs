/*
 * Converts stored attribute values between their string form and typed .NET values. The public
 * Get*Value and Get*Values wrappers fix the type argument and hand off to GetValue<T> or
 * GetValues<T>. Those methods read the definition's data type, take the first free text or
 * attribute value (or all values), and parse them with the StringTo* helpers. The TryStringTo*
 * helpers mirror those parsers as validity checks for IsValidValueType. The *ToString helpers
 * write dates as yyyy-MM-dd and numbers in the invariant culture, the forms the parsers read back.
 */
using System.Collections.Generic;
using System.Globalization;
using Zentafen.Translations;


namespace Zentafen.Db.Common;

/// <summary>
/// Extensions for strongly typed access of attribute's value(-s). Also provide utility methods for string conversions
/// representing the values.<br />
/// In practice use only the strongly typed extensions and make sure that the attribute's data type matches the used extension.
/// If the attribute contains multiple values only the following extensions are allowed: int[], decimal[] & string[]
/// </summary>
public static class AttributeExtensions
{
    /// <summary>
    /// With allowNull true, a missing or empty value yields null; with false, GetValue throws
    /// NullReferenceException instead.
    /// </summary>
    public static int? GetIntValue(this IAttribute attribute, bool allowNull = true)
    {
        return attribute.GetValue<int?>(allowNull);
    }
    /// <summary>
    /// Decimal attributes are exposed as double, not System.Decimal, and the stored text is parsed
    /// with a comma accepted as the decimal separator.
    /// </summary>
    public static double? GetDecimalValue(this IAttribute attribute, bool allowNull = true)
    {
        return attribute.GetValue<double?>(allowNull);
    }
    public static string GetStringValue(this IAttribute attribute, bool allowNull = true)
    {
        return attribute.GetValue<string>(allowNull);
    }
    public static DateTime? GetDateTimeValue(this IAttribute attribute, bool allowNull = true)
    {
        return attribute.GetValue<DateTime?>(allowNull);
    }
    public static bool? GetBoolValue(this IAttribute attribute, bool allowNull = true)
    {
        return attribute.GetValue<bool?>(allowNull);
    }

    /// <summary>
    /// Only Integer, Decimal and String attributes are accepted, and blank entries are dropped from
    /// the result because T is the non-nullable int.
    /// </summary>
    public static IEnumerable<int> GetIntValues(this IAttribute attribute)
    {
        return attribute.GetValues<int>();
    }
    public static IEnumerable<double> GetDecimalValues(this IAttribute attribute)
    {
        return attribute.GetValues<double>();
    }
    public static IEnumerable<string> GetStringValues(this IAttribute attribute)
    {
        return attribute.GetValues<string>();
    }

    /// <summary>
    /// Walks every stored value in order and converts each one according to the definition's data
    /// type. A type mismatch is detected per value, so an attribute with no values returns an empty
    /// list even for a wrong T. Example: Decimal values "1,5", " ", "2" read as double give [1.5,
    /// 2]; read as double? they give [1.5, null, 2].
    /// </summary>
    internal static IEnumerable<T> GetValues<T>(this IAttribute attribute)
    {
        var type = attribute.AttributeDef.ZentafenDataType;

        // Boolean, Date, Text and the remaining types are rejected before any value is read.
        if (type is not ZentafenDataType.Decimal and not ZentafenDataType.Integer and not ZentafenDataType.String)
            throw new ArgumentException("Datatype does not allow multiple values.");

        var ret = new List<T>();
        var values = attribute.AttributeValues.Select(attribValue => attribValue.Value);
        foreach (var value in values)
        {
            switch (type)
            {
                case ZentafenDataType.Decimal:
                    if (typeof(T) == typeof(string))
                    {
                        ret.Add((T)(object)value);
                    }
                    else
                        if (typeof(T) == typeof(double?) || typeof(T) == typeof(double))
                        {
                            double? decimalValue = StringToDecimal(value);
                            // A blank entry parses to null; it is kept only when the caller asked
                            // for a nullable element type and is skipped otherwise.
                            if (decimalValue != null || typeof(T) == typeof(double?))
                                ret.Add((T)(object)decimalValue);
                        }
                        else
                        {
                            throw new ArgumentException("Datatype mismatch.");
                        }
                    break;
                case ZentafenDataType.Integer:
                    if (typeof(T) == typeof(string))
                    {
                        ret.Add((T)(object)value);
                    }
                    else
                        if (typeof(T) == typeof(int?) || typeof(T) == typeof(int))
                        {
                            int? intValue = StringToInt(value);
                            if (intValue != null || typeof(T) == typeof(int?))
                                ret.Add((T)(object)intValue);
                        }
                        else
                        {
                            throw new ArgumentException("Datatype mismatch.");
                        }
                    break;
                case ZentafenDataType.String:
                    if (typeof(T) == typeof(string))
                    {
                        ret.Add((T)(object)value);
                    }
                    else
                    {
                        throw new ArgumentException("Datatype mismatch.");
                    }
                    break;
            }
        }

        return ret;
    }

    /// <summary>
    /// Reads a single value: Text attributes take the first free text, and all others take the
    /// first attribute value. Any data type may be read as a raw string. Otherwise T must be the
    /// exact nullable type for the data type, or ArgumentException is thrown. These are int? for
    /// Integer and Counter, double? for Decimal, bool? for Boolean and DateTime? for Date.
    /// </summary>
    internal static T GetValue<T>(this IAttribute attribute, bool allowNull)
    {
        // nullAllowed is true when the caller passed allowNull false; in that case each
        // missing-value branch below throws NullReferenceException instead of returning default.
        var nullAllowed = !allowNull;
        var type = attribute.AttributeDef.ZentafenDataType;
        switch (type)
        {
            case ZentafenDataType.BLOB:
                throw new NotSupportedException($"Reading BLOB value with GetValue<T>(..) is not supported!");
            case ZentafenDataType.Text:
                {
                    if (typeof(T) != typeof(string))
                        throw new ArgumentException("Datatype mismatch.");

                    var freeText = attribute.FreeTexts.FirstOrDefault();
                    if (freeText == null)
                    {
                        if (nullAllowed)
                        {
                            throw new NullReferenceException();
                        }
                        return default;
                    }
                    return (T)(object)freeText.Text;
                }
            default:
                if (attribute.AttributeValues.Count == 0)
                {
                    if (nullAllowed)
                    {
                        throw new NullReferenceException();
                    }
                    return default;
                }

                var attrValue = attribute.AttributeValues.First().Value;
                // An empty stored string counts as missing, the same as having no value row.
                if (string.IsNullOrEmpty(attrValue))
                {
                    if (nullAllowed)
                    {
                        throw new NullReferenceException();
                    }
                    return default;
                }
                // Returning the raw text here lets a string read succeed for every data type,
                // before the per-type checks below.
                if (typeof(T) == typeof(string))
                {
                    return (T)(object)attrValue;
                }

                switch (type)
                {
                    case ZentafenDataType.Boolean:
                        if (typeof(T) != typeof(bool?))
                            throw new ArgumentException("Datatype mismatch.");
                        return (T)(object)StringToBool(attrValue);
                    case ZentafenDataType.Date:
                        if (typeof(T) != typeof(DateTime?))
                            throw new ArgumentException("Datatype mismatch.");
                        return (T)(object)StringToDate(attrValue);
                    case ZentafenDataType.Decimal:
                        if (typeof(T) == typeof(string))
                        {
                            return (T)(object)attrValue;
                        }
                        if (typeof(T) != typeof(double?))
                            throw new ArgumentException("Datatype mismatch.");
                        return (T)(object)StringToDecimal(attrValue);
                    case ZentafenDataType.Counter:
                    case ZentafenDataType.Integer:
                        if (typeof(T) == typeof(string))
                        {
                            return (T)(object)attrValue;
                        }
                        if (typeof(T) != typeof(int?))
                            throw new ArgumentException("Datatype mismatch.");
                        return (T)(object)StringToInt(attrValue);
                    case ZentafenDataType.Password:
                    case ZentafenDataType.String:
                        if (typeof(T) != typeof(string))
                            throw new ArgumentException("Datatype mismatch.");
                        return (T)(object)attrValue;
                    case ZentafenDataType.Path:
                        if (typeof(T) != typeof(string))
                            throw new ArgumentException("Datatype mismatch.");
                        return (T)(object)attrValue;
                    // Reached for data types that have no conversion in this switch; BLOB and Text
                    // were handled earlier.
                    default:
                        throw new InvalidOperationException("Unknown datatype.");
                }
        }
    }

    /// <summary>
    /// Checks whether a raw string could be stored for a data type, using the TryStringTo* checks
    /// that mirror the parsers used on read. Counter and BLOB values are never accepted as strings,
    /// and unlisted types give false.
    /// </summary>
    public static bool IsValidValueType(this string value, ZentafenDataType type)
    {
        switch (type)
        {
            //All are valid for char values:
            case ZentafenDataType.Password:
            case ZentafenDataType.String:
            case ZentafenDataType.Text:
                return true;
            case ZentafenDataType.Counter:
            case ZentafenDataType.BLOB:
                return false;
            case ZentafenDataType.Boolean:
                return TryStringToBool(value);
            case ZentafenDataType.Integer:
                return TryStringToInt(value);
            case ZentafenDataType.Decimal:
                return TryStringToDecimal(value);
            case ZentafenDataType.Date:
                return TryStringToDate(value);
            //Not valid as attribute type but used for other places.
            case ZentafenDataType.Path:
                return UtilFunctions.IsPathValid(value);
            default:
                return false;
        }
    }

    /// <summary>
    /// Null or whitespace input counts as valid because StringToInt turns it into null rather than
    /// failing.
    /// </summary>
    public static bool TryStringToInt(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
            return true;
        return int.TryParse(value, out _);
    }
    /// <summary>
    /// The comma is swapped for a dot, so "3,5" validates the same way StringToDecimal parses it;
    /// blank input is valid for the same reason as in TryStringToInt.
    /// </summary>
    public static bool TryStringToDecimal(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
            return true;
        return double.TryParse(value.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out _);
    }
    public static bool TryStringToDate(string value)
    {
        // Strings shorter than 10 characters are rejected, since StringToDate returns null for
        // them. Only the first 10 characters are checked: "2021-05-04T10:00" passes on
        // "2021-05-04".
        if (string.IsNullOrWhiteSpace(value))
            return true;
        if (value.Length < 10)
            return false;
        return DateTime.TryParseExact(value.Substring(0, 10), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
    }
    public static bool TryStringToBool(string value)
    {
        return true;
    }

    public static int? StringToInt(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
            return null;
        // int.Parse uses the current culture and throws on text such as "12a" or "3000000000";
        // TryStringToInt can be used to check the text first.
        return int.Parse(value);
    }
    public static double? StringToDecimal(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
            return null;
        // Example: "2,75" becomes "2.75" and parses to 2.75 under the invariant culture.
        return double.Parse(value.Replace(',', '.'), CultureInfo.InvariantCulture);
    }
    public static DateTime? StringToDate(string value)
    {
        if (string.IsNullOrWhiteSpace(value) || value.Length < 10)
            return null;
        // Only the leading yyyy-MM-dd part is parsed, so any time suffix is ignored and the result
        // carries a midnight time.
        return DateTime.ParseExact(value.Substring(0, 10), "yyyy-MM-dd", CultureInfo.InvariantCulture);
    }
    public static bool? StringToBool(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
            return null;
        // Matches exactly "-1", or "true", "yes" or the translated Strings.Yes in any case. Any
        // other text, including "1" or "false", yields false rather than null.
        return string.CompareOrdinal(value, "-1") == 0
            || string.Compare(value, "true", StringComparison.OrdinalIgnoreCase) == 0
            || string.Compare(value, "yes", StringComparison.OrdinalIgnoreCase) == 0
            || string.Compare(value, Strings.Yes, StringComparison.OrdinalIgnoreCase) == 0;
    }

    /// <summary>
    /// null and DBNull give defaultValue, and a boxed double is returned as is. Any other object
    /// goes through its ToString text and StringToDouble, so an int 5 becomes "5" and then 5.0.
    /// </summary>
    public static double ObjectToDouble(this object value, double defaultValue = 0)
    {
        if (value == null || value == DBNull.Value)
        {
            return defaultValue;
        }
        else if (value is double d)
        {
            return d;
        }
        else
        {
            var s = value.ToString();
            return string.IsNullOrWhiteSpace(s) ? defaultValue : StringToDouble(s, defaultValue);
        }
    }
    public static double StringToDouble(this string value, double defaultValue = 0)
    {
        // Unlike StringToDecimal this never throws: null or unparseable text such as "n/a" gives
        // defaultValue. NumberStyles.Any also accepts signs, exponents and surrounding whitespace
        // once the comma is turned into a dot.
        return value == null
            ? defaultValue
            : !double.TryParse(value.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out double ret) ? defaultValue : ret;
    }

    /// <summary>
    /// Null maps to an empty string, the same form the StringTo* parsers read back as null.
    /// </summary>
    public static string IntToString(int? value)
    {
        return !value.HasValue ? string.Empty : value.Value.ToString(CultureInfo.InvariantCulture);
    }
    public static string DecimalToString(double? value)
    {
        return !value.HasValue ? string.Empty : value.Value.ToString(CultureInfo.InvariantCulture);
    }
    public static string DateToString(DateTime? value)
    {
        return value == null ? string.Empty : value.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }
    public static string BoolToString(bool? value, bool defaultToNo = false)
    {
        // A null value gives an empty string, or the translated No when defaultToNo is set. True
        // and false map to the translated Yes and No, which StringToBool reads back as true and
        // false.
        return value == null ? (defaultToNo ? Strings.No : string.Empty) : value.Value ? Strings.Yes : Strings.No;
    }

    /// <summary>
    /// Convenience method to call the correct ToString method of the value.
    /// Uses <see cref="double.ToString()"/>, <see cref="DateTime.ToString()"/>, <see cref="int.ToString()"/> & <see cref="bool.ToString()"/>.<br />
    /// Can be used for universally converting the value of <see cref="IAttributeValue.Value"/> to 'string' value.<br />
    /// Uses <see cref="AttributeExtensions.DecimalToString"/>, <see cref="AttributeExtensions.DateToString"/>,
    /// <see cref="AttributeExtensions.IntToString"/> & <see cref="AttributeExtensions.BoolToString"/>.
    /// </summary>
    public static string ObjectToString(object value)
    {
        // Picks the formatter by runtime type; other values use their own ToString, and null gives
        // an empty string.
        return value is double d ? DecimalToString(d)
            : value is DateTime dt ? DateToString((DateTime?)dt)
            : value is int i ? IntToString(i)
            : value is bool b ? BoolToString(b)
            : value?.ToString() ?? "";
    }
}
