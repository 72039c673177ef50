/*
 * Converts values into the forms the SQLite layer stores. Id, string and number arrays are packed
 * into Base64 text, and IdRef objects are reduced to a single key. Assorted values are reduced to
 * a SQLite boolean, and numbers or packed bytes become long arrays. The byte and boolean work is
 * delegated to ToByteArray, ToBoolean, ToBool and ToSQLiteBool extensions.
 */
using HistoricalCore.Lib;
using NHibernate.Mapping;

namespace Zentafen.Core.Db
{
    /// <summary>
    /// SQLite-specific value conversion for byte arrays to string and vice versa
    /// </summary>
    public class SQLiteValueConverter : DbValueConverter
    {
        /// <summary>
        /// Convert long[] or custom array values to SQLite text format and return as string
        /// </summary>
        public object ToStringArray(object value)
        {
            // Null passes through as null, not as an empty Base64 string.
            if (value == null) return null;

            List<byte> byteList = new();
            // Array elements are packed back to back with no separator or length prefix. For an
            // IdRef, Uniq is used when it is set, otherwise Id.
            if (value is long[] || value is string[] || value is IdRef[])
            {
                foreach (var val in (System.Collections.IEnumerable)value)
                {
                    if (val is IdRef idr)
                        byteList.AddRange((idr.Uniq ?? idr.Id).ToByteArray());
                    else if (val is string s)
                        byteList.AddRange(s.ToByteArray());
                    else
                    {
                        var typedValue = (long)val;
                        byteList.AddRange(typedValue.ToByteArray());
                    }
                }
            }
            else if (value is byte[])
            {
                var typedValue = (byte[])value;
                byteList.AddRange(typedValue);
            }
            else if (value is string)
                byteList.AddRange((value as string).ToByteArray());
            else if (value is long)
            {
                // Single value - convert to array
                byteList.AddRange(new[] { (long)value }.ToByteArray());
            }
            else if (value is int)
            {
                // Single value - convert to array
                byteList.AddRange(new[] { (long)((int)value) }.ToByteArray());
            }

            // A single long or int is packed as a one-element long array, matching the array
            // layout. Any other type leaves the list empty and yields an empty Base64 string.
            var array = byteList.ToArray();

            return Convert.ToBase64String(array);
        }


        /// <summary>
        /// Convert IdRef objects to SQLite foreign key values
        /// </summary>
        public object? ToIdRef(object? value)
        {
            if (value == null || value is not IdRef aaIdRef) return value;

            // Uniq wins over Id when both are set, and any non-IdRef value is returned unchanged.
            return aaIdRef.Uniq ?? aaIdRef.Id;
        }

        public object? ToGuidRef(object? value)
        {
            if (value == null || value is not IdRef aaIdRef) return value;

            // Unlike ToIdRef there is no fallback to Id, so an IdRef without Uniq gives null.
            return aaIdRef.Uniq;
        }

        public object? ToIsNotEmptyValue(object value)
        {
            // Null, blank strings and every DateTime give 0. All other values are turned into a
            // bool and then into the SQLite boolean form.
            if (value == null) return 0;

            // Handle empty strings and whitespace
            if (value is string strValue)
            {
                var trimmed = strValue.Trim();
                if (string.IsNullOrEmpty(trimmed)) return 0;

                // Handle custom text representations
                switch (trimmed.ToLower())
                {
                    // The yes/no case and the default case go through the same conversion.
                    case "yes":
                    case "no":
                        return trimmed.ToBoolean().ToSQLiteBool();
                    default:
                        // Try direct conversion
                        return trimmed.ToBoolean().ToSQLiteBool();
                }
            }
            else if (value is char)
            {
                return value.ToString().ToBoolean().ToSQLiteBool();
            }
            else if (value is DateTime)
            {
                return 0;
            }
            else if (value is decimal)
            {
                // Decimal and int values are converted through ToBool on the number rather than
                // through their text.
                return Convert.ToDecimal(value).ToBool().ToSQLiteBool();
            }
            else if (value is int)
            {
                return Convert.ToInt32(value).ToBool().ToSQLiteBool();
            }
            else if (value is bool)
            {
                return ((bool)value).ToSQLiteBool();
            }
            else
            {
                return value.ToString().ToBoolean().ToSQLiteBool();
            }

        }

        /// <summary>
        /// Convert numeric values to long[], and byte arrays or Base64 strings to a Base64 string of long values
        /// </summary>
        public object? ToNumeric(object value)
        {
            // Numeric scalars come back as a one-element long[]. Byte arrays and Base64 strings
            // are unpacked into longs and then returned re-encoded as Base64.
            if (value == null) return null;

            object result;

            if (value is byte[] bytes)
            {
                if (bytes.Length % 8 != 0)
                    throw new ArgumentException("Byte array length must be a multiple of 8.");

                // Use Buffer.BlockCopy for bulk conversion (fastest)
                long[] longs = new long[bytes.Length / 8];
                // Buffer.BlockCopy copies raw bytes, so each group of 8 bytes becomes one long in
                // the machine's byte order; 16 bytes give two longs.
                Buffer.BlockCopy(bytes, 0, longs, 0, bytes.Length);

                result = longs;
            }
            else if (value is string str)
            {
                if (string.IsNullOrEmpty(str)) return null;

                var decodedBytes = Convert.FromBase64String(str);
                // The check applies to the decoded bytes, not the text, so text that decodes to 12
                // bytes throws because 12 is not a multiple of 8.
                if (decodedBytes.Length % 8 != 0)
                    throw new ArgumentException("String length must be a multiple of 8.");

                long[] longs = new long[decodedBytes.Length / 8];
                Buffer.BlockCopy(decodedBytes, 0, longs, 0, decodedBytes.Length);

                result = longs;
            }
            else if (value is short)
            {
                result = new[] { (long)((short)value) };
            }
            else if (value is long)
            {
                result = new[] { (long)value };
            }
            else if (value is int)
            {
                result = new[] { (long)((int)value) };
            }
            else
            {
                throw new NotSupportedException($"This value type is not supported: {value.GetType().Name}");
            }

            // Only the scalar inputs return the long[] itself; the unpacked inputs are packed to
            // bytes again and Base64-encoded.
            if (value is short || value is long || value is int)
            {
                return result;
            }
            else
            {
                return Convert.ToBase64String(result.ToByteArray());
            }

        }
    }
}
