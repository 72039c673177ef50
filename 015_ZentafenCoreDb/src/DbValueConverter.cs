/*
 * Parses a data-type-size string into a list of array element type names or a dictionary's key and
 * value types, depending on its prefix.
 */
using HistoricalCore.Lib;
using NHibernate.Mapping;

namespace Zentafen.Core.Db
{
    /// <summary>
    /// Shared base class for database value conversion.
    /// Provides common type conversion functions used by both SQLite and PostgreSQL implementations.
    /// </summary>
    public class DbValueConverter
    {
        public Type DictionaryKeyType { get; set; }

        public Type DictionaryValueType { get; set; }

        public IEnumerable<string> ToArray { get; set; }

        public DbValueConverter Initialize(string dataTypeSize)
        {
            if (dataTypeSize != null)
            {
                if (dataTypeSize.StartsWith("array "))
                {
                    // For "array a,b" the text after the first five characters, " a,b", is split
                    // on commas into " a" and "b".
                    var arrayType = dataTypeSize.Substring(5);
                    ToArray = arrayType.Split(',');
                }
                else if (dataTypeSize.StartsWith("dictionary "))
                {
                    // Dropping the ten characters of "dictionary" leaves " K,V"; element 0 gives
                    // the key type and element 1 the value type.
                    var arrayType = dataTypeSize.Substring(10);
                    string[] arrayTypes = arrayType.Split(',');
                    DictionaryKeyType = arrayTypes[0].TypeFromTypeName();
                    DictionaryValueType = arrayTypes[1].TypeFromTypeName();
                }
            }
            return this;
        }
    }
}
