/*
 * Describes a join of another GISTable: the joined table, the matching field on each side as
 * string key/value pairs, a name and a KeepAllRows flag.
 */
using System.Collections.Generic;

namespace Zentafen.ProjectConversion.Tables
{
    public class TableJoin
    {
        /// <summary>
        /// Usable only inside the assembly; it leaves MyField and OtherField as default pairs with
        /// null key and value.
        /// </summary>
        internal TableJoin()
        {
        }

        public TableJoin(GISTable joinTable, KeyValuePair<string, string> myField, KeyValuePair<string, string> otherField, string name, bool keepAllRows)
        {
            JoinTable = joinTable;
            MyField = myField;
            OtherField = otherField;
            Name = name;
            KeepAllRows = keepAllRows;
        }

        public GISTable JoinTable { get; set; }

        public KeyValuePair<string, string> MyField { get; set; }

        public KeyValuePair<string, string> OtherField { get; set; }

        public string Name { get; set; }

        public bool KeepAllRows { get; set; }
    }
}
