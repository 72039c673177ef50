/*
 * Attribute values are stored as strings, and these helpers read and write them as typed values.
 * GetValue and GetValues use the definition's data type to choose the list to read (binary values
 * for BLOB, free texts for Text, plain values otherwise), reject a requested type that does not
 * fit, and parse the stored string. The public typed wrappers fix the type parameter, the Try
 * methods validate input strings, and the ToString helpers write values in the invariant formats
 * the parsers read back: dates as yyyy-MM-dd and decimals with a dot.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Zentafen.DataAccess.Entities
{
    public static class AttributeExtensions
    {
        public static int? GetIntValue(this Attribute attribute, bool allowNull)
        {
            // Works for Integer and Enum attributes; for other data types GetValue throws
            // "DataType mismatch." unless the type has its own rule.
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
            return GetValues<int>(attribute);
        }

        public static IEnumerable<double> GetDecimalValues(this Attribute attribute)
        {
            return GetValues<double>(attribute);
        }

        public static IEnumerable<string> GetStringValues(this Attribute attribute)
        {
            return GetValues<string>(attribute);
        }

        internal static IEnumerable<T> GetValues<T>(this Attribute attribute)
        {
            Db.Common.ZentafenDataType type = attribute.AttributeDef.ZentafenDataType;
            // Only Decimal, Integer and EnumMultiple allow list reads; any other type throws
            // before a value is read.
            if (type != Db.Common.ZentafenDataType.Decimal && type != Db.Common.ZentafenDataType.Integer &&
                type != Db.Common.ZentafenDataType.EnumMultiple) throw new ArgumentException("DataType does not allow multiple values.");
            List<T> values = new();

            foreach (AttributeValue value in attribute.AttributeValues)
            {
                string val = value.Value;
                switch (type)
                {
                    case Db.Common.ZentafenDataType.Decimal:
                        if (typeof(T) == typeof(string))
                            values.Add((T) (object) val);
                        else if (typeof(T) == typeof(double?) || typeof(T) == typeof(double))
                        {
                            double? number = StringToDecimal(val);
                            // A non-nullable request drops values that cannot be parsed, and a
                            // nullable one keeps them as null. Example: ["1,5", "x"] read as
                            // double gives [1.5].
                            if (number.HasValue || typeof(T) == typeof(double?)) values.Add((T) (object) number);
                        }
                        else
                            throw new ArgumentException("DataType mismatch.");
                        break;
                    case Db.Common.ZentafenDataType.Integer:
                        if (typeof(T) == typeof(string))
                            values.Add((T) (object) val);
                        else if (typeof(T) == typeof(int?) || typeof(T) == typeof(int))
                        {
                            int? number = StringToInt(val);
                            if (number.HasValue || typeof(T) == typeof(int?)) values.Add((T) (object) number);
                        }
                        else
                            throw new ArgumentException("DataType mismatch.");
                        break;
                    case Db.Common.ZentafenDataType.EnumMultiple:
                        // EnumMultiple values are returned only as their raw strings.
                        if (typeof(T) != typeof(string)) throw new ArgumentException("DataType mismatch.");
                        values.Add((T) (object) val);
                        break;
                }
            }

            // The list is built in full before it is returned, so any mismatch exception is thrown
            // during the call, not while enumerating.
            return values;
        }

        internal static T GetValue<T>(this Attribute attribute, bool allowNull)
        {
            bool nullNotAllowed = !allowNull;
            Db.Common.ZentafenDataType type = attribute.AttributeDef.ZentafenDataType;
            switch (type)
            {
                case Db.Common.ZentafenDataType.BLOB:
                {
                    // Only the first binary value is read.
                    if (typeof(T) != typeof(byte[])) throw new ArgumentException("DataType mismatch.");
                    BinaryAttributeValue binaryValue = attribute.BinaryAttributeValues.FirstOrDefault();
                    if (binaryValue == null)
                    {
                        // With allowNull false, a missing value throws NullReferenceException;
                        // with allowNull true, default is returned (null for the reference and
                        // nullable types used here).
                        if (nullNotAllowed) throw new NullReferenceException();
                        return default;
                    }

                    // A null byte array in the first binary value is returned as is, whatever
                    // allowNull says.
                    return (T) (object) binaryValue.Value;
                }
                case Db.Common.ZentafenDataType.Text:
                {
                    if (typeof(T) != typeof(string)) throw new ArgumentException("DataType mismatch.");
                    // Only the first free text is read.
                    FreeText textValue = attribute.FreeTexts.FirstOrDefault();
                    if (textValue == null)
                    {
                        if (nullNotAllowed) throw new NullReferenceException();
                        return default;
                    }

                    return (T) (object) textValue.Text;
                }
            }

            // For the remaining types only the first plain value counts, and an empty or null
            // string is treated the same as a missing value.
            if (attribute.AttributeValues.Count == 0)
            {
                if (nullNotAllowed) throw new NullReferenceException();
                return default;
            }

            string value = attribute.AttributeValues.First().Value;
            if (string.IsNullOrEmpty(value))
            {
                if (nullNotAllowed) throw new NullReferenceException();
                return default;
            }

            // Any remaining data type can be read as its raw string, before the type-specific
            // checks.
            if (typeof(T) == typeof(string)) return (T) (object) value;

            switch (type)
            {
                case Db.Common.ZentafenDataType.Boolean:
                    if (typeof(T) != typeof(bool?)) throw new ArgumentException("DataType mismatch.");
                    // Example: "-1", "TRUE" and "yes" give true, while "1" and "no" give false.
                    return (T) (object) StringToBool(value);
                case Db.Common.ZentafenDataType.Date:
                    if (typeof(T) != typeof(DateTime?)) throw new ArgumentException("DataType mismatch.");
                    // StringToDate throws FormatException when the first ten characters are not
                    // yyyy-MM-dd.
                    return (T) (object) StringToDate(value);
                case Db.Common.ZentafenDataType.Decimal:
                    if (typeof(T) == typeof(string))
                        return (T) (object) value;
                    if (typeof(T) != typeof(double?))
                        throw new ArgumentException("DataType mismatch.");
                    // A string that cannot be parsed gives null here, even when allowNull is
                    // false.
                    return (T) (object) StringToDecimal(value);
                case Db.Common.ZentafenDataType.Integer:
                // Enum values are read as integers.
                case Db.Common.ZentafenDataType.Enum:
                    if (typeof(T) == typeof(string))
                        return (T) (object) value;
                    if (typeof(T) != typeof(int?))
                        throw new ArgumentException("DataType mismatch.");
                    return (T) (object) StringToInt(value);
                case Db.Common.ZentafenDataType.Link:
                case Db.Common.ZentafenDataType.EnumMultiple:
                case Db.Common.ZentafenDataType.Path:
                    if (typeof(T) != typeof(string)) throw new ArgumentException("DataType mismatch.");
                    return (T) (object) value;
                default:
                    throw new InvalidOperationException("Unknown DataType.");
            }
        }

        /// <summary>
        /// Link, EnumMultiple and Text accept any string, and BLOB and Enum accept none. Integer,
        /// Decimal and Date accept empty or whitespace input.
        /// </summary>
        public static bool IsValidValueType(string value, Db.Common.ZentafenDataType type)
        {
            switch (type)
            {
                case Db.Common.ZentafenDataType.Link:
                case Db.Common.ZentafenDataType.EnumMultiple:
                case Db.Common.ZentafenDataType.Text:
                    return true;
                case Db.Common.ZentafenDataType.BLOB:
                case Db.Common.ZentafenDataType.Enum:
                    return false;
                case Db.Common.ZentafenDataType.Boolean:
                    return TryStringToBool(value);
                case Db.Common.ZentafenDataType.Integer:
                    return TryStringToInt(value);
                case Db.Common.ZentafenDataType.Decimal:
                    return TryStringToDecimal(value);
                case Db.Common.ZentafenDataType.Date:
                    return TryStringToDate(value);
                case Db.Common.ZentafenDataType.Path:
                    return Db.Common.UtilFunctions.IsPathValid(value);
                default:
                    return false;
            }
        }

        public static bool TryStringToInt(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return true;
            // Parses with the default integer style, so "1,000" is rejected here, although
            // StringToInt reads it as 1000.
            return int.TryParse(value, out _);
        }

        public static bool TryStringToDecimal(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return true;
            // Commas become dots before parsing, so "3,14" validates as 3.14.
            return double.TryParse(value.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out _);
        }

        public static bool TryStringToDate(string value)
        {
            // Strings shorter than 10 characters are rejected, since StringToDate returns null
            // for them. Only the first 10 characters are checked, so
            // "2020-01-31T10:00" is valid.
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

        public static int? StringToInt(this string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;
            // NumberStyles.Any allows thousands separators and a decimal point with zero fraction:
            // "1,000" gives 1000, "1.0" gives 1 and "1.5" gives null.
            if (int.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out int num))
                return num;
            return null;
        }

        public static double? StringToDecimal(this string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;
            // Example: with a "." culture, "2,5" becomes "2.5"; with a "," culture, the comma is
            // replaced by a dot. Either way the result is parsed as 2.5.
            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                value = value.Replace(',', '.');
            else
                value = value.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");

            if (double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out double num))
                return num;
            return null;
        }

        public static DateTime? StringToDate(this string value)
        {
            if (string.IsNullOrWhiteSpace(value) || value.Length < 10)
                return null;
            // Only the date part is kept, so "2020-01-31T10:00" gives midnight on 2020-01-31.
            return DateTime.ParseExact(value.Substring(0, 10), "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        public static bool? StringToBool(this string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;
            // "-1" must match exactly, while "true" and "yes" match in any letter case; every
            // other non-empty string gives false.
            return string.CompareOrdinal(value, "-1") == 0 ||
                   string.Compare(value, "true", StringComparison.OrdinalIgnoreCase) == 0 ||
                   string.Compare(value, "yes", StringComparison.OrdinalIgnoreCase) == 0;
        }

        public static string IntToString(this int? value)
        {
            // An empty string is what StringToInt reads back as null.
            if (!value.HasValue)
                return string.Empty;
            return value.Value.ToString(CultureInfo.InvariantCulture);
        }

        public static string DecimalToString(this double? value)
        {
            if (!value.HasValue)
                return string.Empty;
            // The invariant culture writes 2.5 as "2.5", which StringToDecimal reads back in any
            // current culture.
            return value.Value.ToString(CultureInfo.InvariantCulture);
        }

        public static string DateToString(this DateTime? value)
        {
            if (!value.HasValue)
                return string.Empty;
            // Uses the invariant culture's Gregorian calendar. BoolToString writes "true" and "false", which
            // StringToBool reads back.
            return value.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        public static string BoolToString(this bool? value)
        {
            if (!value.HasValue)
                return string.Empty;
            // Written in lower case.
            return value.Value ? "true" : "false";
        }
    }
}
