/*
 * Reads and writes the string-stored values of an Attribute as typed values, using the data type
 * of its AttributeDef to pick the conversion. The single-value readers go through GetValue, and
 * the multi-value readers go through GetValues, which walks every AttributeValue. Both rely on the
 * StringTo* parsers, where a blank string becomes null. The *ToString writers produce text in the
 * form those parsers read back. The Try* methods check whether a string would convert, and
 * IsValidValueType uses them to validate input per data type.
 */
using System.Globalization;

namespace Zentafen.DbModel.Entities;

public static class AttributeExtensions
{
  /// <summary>
  /// Pass allowNull as false to get a NullReferenceException instead of null when the attribute has
  /// no value or an empty one.
  /// </summary>
  public static int? GetIntValue(this Attribute attribute, bool allowNull)
  {
    return GetValue<int?>(attribute, allowNull);
  }

  public static double? GetDecimalValue(this Attribute attribute, bool allowNull)
  {
    return GetValue<double?>(attribute, allowNull);
  }

  public static string GetStringValue(this Attribute attribute, bool allowNull)
  {
    return GetValue<string>(attribute, allowNull);
  }

  public static DateTime? GetDateTimeValue(this Attribute attribute, bool allowNull)
  {
    return GetValue<DateTime?>(attribute, allowNull);
  }

  public static bool? GetBoolValue(this Attribute attribute, bool allowNull)
  {
    return GetValue<bool?>(attribute, allowNull);
  }

  public static IEnumerable<int> GetIntValues(this Attribute attribute)
  {
    return attribute.GetValues<int>();
  }

  public static IEnumerable<double> GetDecimalValues(this Attribute attribute)
  {
    return attribute.GetValues<double>();
  }

  public static IEnumerable<string> GetStringValues(this Attribute attribute)
  {
    return attribute.GetValues<string>();
  }

  /// <summary>
  /// Only Decimal, Integer and ZentafenSelection may hold several values; every other data type
  /// throws before any value is read.
  /// </summary>
  internal static IEnumerable<T> GetValues<T>(this Attribute attribute)
  {
    Db.Common.ZentafenDataType dataType = attribute.AttributeDef.ZentafenDataType;
    switch (dataType)
    {
      case Db.Common.ZentafenDataType.Decimal:
      case Db.Common.ZentafenDataType.Integer:
      case Db.Common.ZentafenDataType.ZentafenSelection:
        break;
      default:
        throw new ArgumentException("DataType does not allow multiple values.");
    }

    // The result is filled eagerly, so type mismatches surface on the call itself and not during
    // later enumeration.
    List<T> values = new List<T>();
    foreach (AttributeValue attributeValue in attribute.AttributeValues)
    {
      string value = attributeValue.Value;
      switch (dataType)
      {
        case Db.Common.ZentafenDataType.Decimal:
          // Asking for string returns the stored text unchanged, with no parsing.
          if (typeof(T) == typeof(string))
          {
            values.Add((T)(object)value);
          }
          else if (typeof(T) == typeof(double?) || typeof(T) == typeof(double))
          {
            double? decimalValue = StringToDecimal(value);
            // Blank entries parse to null and are kept only for a nullable T; for example "1,5",
            // "" and "2" give [1.5, 2] as double but [1.5, null, 2] as double?.
            if (decimalValue != null || typeof(T) == typeof(double?))
              values.Add((T)(object)decimalValue);
          }
          else
          {
            throw new ArgumentException("DataType mismatch.");
          }

          break;

        case Db.Common.ZentafenDataType.Integer:
          if (typeof(T) == typeof(string))
          {
            values.Add((T)(object)value);
          }
          else if (typeof(T) == typeof(int?) || typeof(T) == typeof(int))
          {
            int? intValue = StringToInt(value);
            if (intValue != null || typeof(T) == typeof(int?))
              values.Add((T)(object)intValue);
          }
          else
          {
            throw new ArgumentException("DataType mismatch.");
          }

          break;

        case Db.Common.ZentafenDataType.ZentafenSelection:
          // Selection values are only returned as text; any other T throws.
          if (typeof(T) != typeof(string))
            throw new ArgumentException("DataType mismatch.");
          values.Add((T)(object)value);
          break;
      }
    }
    return values;
  }
  /// <summary>
  /// Returns a value of the requested type.
  /// </summary>
  /// <param name="allowNull">set allowNull = false, if we want to throw an exception in case of null value</param>
  internal static T GetValue<T>(this Attribute attribute, bool allowNull)
  {
    bool throwIfNull = !allowNull;
    Db.Common.ZentafenDataType dataType = attribute.AttributeDef.ZentafenDataType;

    // BLOB values are not read here; they throw at once.
    if (dataType == Db.Common.ZentafenDataType.BLOB)
      throw new NotSupportedException("Reading BLOB value with GetValue<T>(..) is not supported!");

    // Text attributes keep their content in FreeTexts, not AttributeValues, so only the first
    // FreeText is read, and only as a string.
    if (dataType == Db.Common.ZentafenDataType.Text)
    {
      if (typeof(T) != typeof(string))
        throw new ArgumentException("DataType mismatch.");
      FreeText? ft = attribute.FreeTexts.FirstOrDefault();
      if (ft == null)
      {
        if (throwIfNull)
        {
          throw new NullReferenceException();
        }

        return default(T);
      }

      return (T)(object)ft.Text;
    }
    else if (attribute.AttributeValues.Count == 0)
    {
      if (throwIfNull)
      {
        throw new NullReferenceException();
      }
      return default(T);
    }

    // Only the first AttributeValue is used; any further values are ignored here and are read
    // through GetValues instead.
    string? value = attribute.AttributeValues.First().Value;
    if (string.IsNullOrEmpty(value))
    {
      if (throwIfNull)
      {
        throw new NullReferenceException();
      }
      return default(T);
    }
    // A string request returns the raw text for any data type, including Boolean and Date, before
    // any conversion is tried.
    if (typeof(T) == typeof(string))
      return (T)(object)value;

    switch (dataType)
    {
      case Db.Common.ZentafenDataType.Boolean:
        if (typeof(T) != typeof(bool?))
          throw new ArgumentException("DataType mismatch.");
        return (T)(object)StringToBool(value);

      case Db.Common.ZentafenDataType.Date:
        if (typeof(T) != typeof(DateTime?))
          throw new ArgumentException("DataType mismatch.");
        return (T)(object)StringToDate(value);

      case Db.Common.ZentafenDataType.Decimal:
        if (typeof(T) == typeof(string))
          return (T)(object)value;
        else if (typeof(T) != typeof(double?))
          throw new ArgumentException("DataType mismatch.");
        return (T)(object)StringToDecimal(value);

      // Path values are stored and parsed like integers.
      case Db.Common.ZentafenDataType.Path:
      case Db.Common.ZentafenDataType.Integer:
        if (typeof(T) == typeof(string))
          return (T)(object)value;
        else if (typeof(T) != typeof(int?))
          throw new ArgumentException("DataType mismatch.");
        return (T)(object)StringToInt(value);

      case Db.Common.ZentafenDataType.ZentafenObjectLink:
      case Db.Common.ZentafenDataType.ZentafenSelection:
      case Db.Common.ZentafenDataType.String:
        if (typeof(T) != typeof(string))
          throw new ArgumentException("DataType mismatch.");
        return (T)(object)value;
    }
    // Reached for data types with no case above, for example Text or BLOB values that were not
    // handled earlier.
    throw new InvalidOperationException("Unknown dataType.");
  }
  /// <summary>
  /// Blank input counts as valid for the numeric and date checks, since those converters turn it
  /// into null.
  /// </summary>
  public static bool IsValidValueType(string value, Db.Common.ZentafenDataType type)
  {
    switch (type)
    {
      case Db.Common.ZentafenDataType.ZentafenSelection:
      case Db.Common.ZentafenDataType.ZentafenObjectLink:
      case Db.Common.ZentafenDataType.Text:
        // everything is allowed
        return true;

      case Db.Common.ZentafenDataType.Boolean:
        return TryStringToBool(value);

      case Db.Common.ZentafenDataType.Integer:
        return TryStringToInt(value);

      case Db.Common.ZentafenDataType.Decimal:
        return TryStringToDecimal(value);

      case Db.Common.ZentafenDataType.Date:
        return TryStringToDate(value);

      case Db.Common.ZentafenDataType.BLOB:
      case Db.Common.ZentafenDataType.Path:
        return false;

      case Db.Common.ZentafenDataType.String:
        return Db.Common.UtilFunctions.IsPathValid(value);
      default:
        return false;
    }
  }

  public static bool TryStringToInt(string value)
  {
    // An empty or whitespace value is accepted, matching StringToInt, which returns null for it.
    if (string.IsNullOrWhiteSpace(value))
    {
      return true;
    }

    return int.TryParse(value, out int intValue);
  }
  public static bool TryStringToDecimal(string value)
  {
    if (string.IsNullOrWhiteSpace(value))
    {
      return true;
    }

    // A comma is swapped for a dot and parsed with the invariant culture, so "3,25" and "3.25"
    // both pass the check.
    return double.TryParse(value.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out double decimalValue);
  }
  public static bool TryStringToDate(string value)
  {
    // Values shorter than ten characters are rejected, since StringToDate turns them into null.
    if (string.IsNullOrWhiteSpace(value))
    {
      return true;
    }
    if (value.Length < 10)
    {
      return false;
    }


    return DateTime.TryParseExact(value.Substring(0, 10), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateValue);
  }

  public static bool TryStringToBool(string value)
  {
    // Trues can be: "-1"  (Access reference), "true", "True", "yes", "Yes"
    return true;
  }

  /// <summary>
  /// A blank value returns null; any other text that is not an integer makes int.Parse throw.
  /// </summary>
  public static int? StringToInt(this string value)
  {
    if (string.IsNullOrWhiteSpace(value))
    {
      return null;
    }

    return int.Parse(value);
  }

  public static double? StringToDecimal(this string value)
  {
    if (string.IsNullOrWhiteSpace(value))
    {
      return null;
    }

    // The comma becomes a dot before the invariant parse, so "3,25" returns 3.25; DecimalToString
    // writes the dot form back.
    return double.Parse(value.Replace(',', '.'), CultureInfo.InvariantCulture);
  }

  public static DateTime? StringToDate(this string value)
  {
    // Strings shorter than ten characters return null instead of throwing.
    if (string.IsNullOrWhiteSpace(value) || value.Length < 10)
    {
      return null;
    }

    // Only the first ten characters are parsed as yyyy-MM-dd, so any trailing time part is
    // dropped; a malformed date throws.
    return DateTime.ParseExact(value.Substring(0, 10), "yyyy-MM-dd", CultureInfo.InvariantCulture);
  }

  public static bool? StringToBool(this string value)
  {
    if (string.IsNullOrWhiteSpace(value))
    {
      return null;
    }

    // The value "-1" must match exactly, while "true" and "yes" match in any casing; any other
    // non-blank text gives false.
    return
      string.CompareOrdinal(value, "-1") == 0
      || string.Compare(value, "true", StringComparison.OrdinalIgnoreCase) == 0
      || string.Compare(value, "yes", StringComparison.OrdinalIgnoreCase) == 0
      ;
  }

  /// <summary>
  /// Null becomes an empty string, which StringToInt reads back as null.
  /// </summary>
  public static string IntToString(this int? value)
  {
    if (value == null)
    {
      return string.Empty;
    }
    return value.ToString()!;
  }

  public static string DecimalToString(this double? value)
  {
    // The invariant culture keeps the dot as the decimal separator, so the text parses back
    // through StringToDecimal.
    return value?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
  }

  public static string DateToString(this DateTime? value)
  {
    if (value == null)
    {
      return string.Empty;
    }
    // Writes the same yyyy-MM-dd form that StringToDate reads.
    return value.Value.ToString("yyyy-MM-dd");
  }

  public static string BoolToString(this bool? value)
  {
    if (value == null)
    {
      return string.Empty;
    }

    // Lowercase "true" and "false" are written; StringToBool reads both back to the same value.
    if (!value.Value) return "false";
    return "true";

  }
}
