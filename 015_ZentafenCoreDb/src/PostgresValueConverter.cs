/*
 * Converts values between .NET objects and PostgreSQL column forms: IdRef to key values, empty
 * strings to null, several boolean encodings, 'Y'/'N' text flags, money to two-decimal numbers,
 * and long or byte arrays to JSON-quoted Base64 text. Each method takes a plain object and
 * branches on its runtime type.
 */
using HistoricalCore.Lib;
using NHibernate.Mapping;

namespace Zentafen.Core.Db
{
    public class PostgresValueConverter : DbValueConverter
    {
        /// <summary>
        /// Convert IdRef objects to PostgreSQL foreign key values
        /// </summary>
        public object? ToIdRef(object? value)
        {
            if (value == null || value is not IdRef aaIdRef) return value;
            
            // Uses Uniq and falls back to Id only when Uniq is null.
            return aaIdRef.Uniq ?? aaIdRef.Id;
        }

        public object? ToValue(object? value)
        {
            // Only values whose ToString is empty become null; null stays null, and
            // whitespace-only strings pass through unchanged.
            if (value?.ToString() == string.Empty) return null;

            return value;
        }

        public object? ToGuidRef(object? value)
        {
            if (value == null || value is not IdRef aaIdRef) return value;
            
            // Unlike ToIdRef, this returns Uniq even when it is null, with no fallback to Id.
            return aaIdRef.Uniq;
        }

        public object? FromDbBoolean(object? value)
        {
            // Null reads as false rather than null.
            if (value == null) return false;

            // Handle empty strings and whitespace
            if (value is string strValue)
            {
                var trimmed = strValue.Trim();
                if (string.IsNullOrEmpty(trimmed)) return false;
                
                // Handle custom text representations
                switch (trimmed.ToLower())
                {
                    // Every case of this switch, including "yes" and "no", passes the trimmed text
                    // to ToBoolean.
                    case "yes":
                    case "no":
                        return trimmed.ToBoolean();
                    default:
                        // Try direct conversion
                        return trimmed.ToBoolean();
                }
            }
            else if (value is char)
            {
                return value.ToString().ToBoolean();
            }
            else if (value is DateTime)
            {
                // Any DateTime reads as false.
                return false;
            }
            else if (value is decimal)
            {
                return Convert.ToDecimal(value).ToBool();
            }
            else if (value is int)
            {
                return Convert.ToInt32(value).ToBool();
            }
            else if (value is bool)
            {
                return (bool)value;
            }
            else
            {
                // Other types, such as long or double, are converted through their string form.
                return value.ToString().ToBoolean();
            }
        }

        public char? ToTextBoolean(object? value)
        {
            if (value == null)
                return null!;

            // Convert.ToBoolean decides here, so true or a non-zero number gives 'Y', while a
            // string such as "Y" throws FormatException.
            return Convert.ToBoolean(value) ? 'Y' : 'N';
        }

        public bool FromTextBoolean(object? value)
        {
            if (value == null) return false;
            if (value is bool)
            {
                return (bool)value;
            }
            else
            {
                var s = value.ToString();

                // Only "Y" in either case counts as true; "yes", "1" and "true" all give false.
                if (s.ToUpper() == "Y") return true;
                return false;
            }
        }

        public decimal FromMoney(object? value)
        {
            // Null becomes 0; decimals, and the string form of any other value, go through the
            // two-decimal ToDecimal extension.
            if (value == null) return 0;
            if (value is decimal)
            {
                var b = (decimal)value; ;
                return b.ToDecimal(2);
            }
            else
            {
                var s = value.ToString();

                return s.ToDecimal(2);
            }
        }

        /// <summary>
        /// Convert long[], byte[] or long values to bytes and return them serialized as a JSON string
        /// </summary>
        public object? StringFromArray(object? value)
        {
            if (value == null) return null;

            List<byte> byteList = new();
            // Long arrays go through ToByteArray, byte arrays are added as they are, and a single
            // long is first wrapped in a one-element array; any other type leaves the list empty.
            if (value is long[])
            {
                var typedValue = (long[])value;
                byteList.AddRange(typedValue.ToByteArray());
            }
            else if (value is byte[])
            {
                var typedValue = (byte[])value;
                byteList.AddRange(typedValue);
            }
            else if (value is long)
            {
                // Single value - convert to array
                byteList.AddRange(new[] { (long)value }.ToByteArray());
            }

            // System.Text.Json writes a byte[] as a Base64 string, not as an array of numbers, so
            // the bytes 1, 2, 3 become "AQID" in quotes and an empty list becomes "".
            var array = byteList.ToArray();

            // Serialize the byte[] as JSON
            return System.Text.Json.JsonSerializer.Serialize(array);
        }
    }
}
