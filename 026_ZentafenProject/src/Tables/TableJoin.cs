/*
 * Holds the settings for joining another GISTable: the table, a key/value field pair for each
 * side, a name and a KeepAllRows flag. TableJoin is serialized by data contract and stores only
 * the joined table's id. TableLink is an unserialized variant without name or flag.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Zentafen.Project.Tables
{
    [Serializable]
    [DataContract(Name = "TableJoin", Namespace = "http://www.zalmerex.se/Intrasis")]
    public class TableJoin : ICloneable
    {
        /// <summary>
        /// Leaves all properties unset.
        /// </summary>
        TableJoin()
        {
        }

        public TableJoin(GISTable joinTable, 
            KeyValuePair<string, string> myField, 
            KeyValuePair < string, string > otherField, string name, bool keepAllRows) 
        {
            JoinTable = joinTable;
            MyField = myField;
            OtherField = otherField;
            Name = name;
            KeepAllRows = keepAllRows;
        }

        /// <summary>
        /// Only this id is serialized; JoinTable stays null after deserialization until the
        /// internal setter assigns it, and that setter is the only place this id is written.
        /// </summary>
        [DataMember]
        public string JoinTableId { get; private set; }

        GISTable _joinTable;
        [IgnoreDataMember]
        public GISTable JoinTable 
        {
            get
            {
                return _joinTable;
            }

            internal set
            {
                _joinTable = value;
                // Setting null keeps the previous JoinTableId.
                if (_joinTable != null)
                    JoinTableId = _joinTable.TableId;
            }  
            
        }

        [DataMember(Name = "MyField")]
        public KeyValuePair<string, string> MyField { get; private set; }

        [DataMember(Name = "OtherField")]
        public KeyValuePair<string, string> OtherField { get; private set; }

        [DataMember(Name = "Name")]
        public string Name { get; private set; }

        [DataMember(Name = "KeepAllRows")]
        public bool KeepAllRows { get; private set; }

        /// <summary>
        /// The clone shares the same GISTable instance; because it goes through the public
        /// constructor, JoinTableId is recomputed from JoinTable and stays null if JoinTable is
        /// null.
        /// </summary>
        public object Clone()
        {
            return new TableJoin(JoinTable, new KeyValuePair<string, string>(MyField.Key, MyField.Value),  new KeyValuePair<string, string>(OtherField.Key, OtherField.Value), Name, KeepAllRows);
        }
    }

    /// <summary>
    /// Pairs a linked table with the field on each side, all publicly settable and not serialized.
    /// </summary>
    public class TableLink
    {
        public TableLink(GISTable linkedTable, KeyValuePair<string, string> myField, KeyValuePair<string, string> otherField)
        {
            this.LinkedTable = linkedTable;
            this.MyField = myField;
            this.OtherField = otherField;
        }

        /// <summary>
        /// The LinkTable the table is joined with
        /// </summary>
        public GISTable LinkedTable { get; set; }

        /// <summary>
        /// TableId + FieldName for the LinkedTable table, primary field, foreign key
        /// </summary>
        public KeyValuePair<string, string> MyField { get; set; }

        /// <summary>
        /// ObjectId + FieldName for the LinkedTable table, foreign key value/id
        /// </summary>
        public KeyValuePair<string, string> OtherField { get; set; }

    }
}
