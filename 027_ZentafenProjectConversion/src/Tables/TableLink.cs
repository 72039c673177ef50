/*
 * Links another GISTable through MyField and OtherField, each a string key/value pair; unlike
 * TableJoin it has no name, row flag or parameterless constructor.
 */
using System.Collections.Generic;

namespace Zentafen.ProjectConversion.Tables
{
    public class TableLink
    {
        public TableLink(GISTable linkedTable, KeyValuePair<string, string> myField, KeyValuePair<string, string> otherField)
        {
            LinkedTable = linkedTable;
            MyField = myField;
            OtherField = otherField;
        }

        public GISTable LinkedTable { get; set; }

        public KeyValuePair<string, string> MyField { get; set; }

        public KeyValuePair<string, string> OtherField { get; set; }
    }
}
