/*
 * Builds a derived table that groups the rows of a base table by one field and sums a second
 * field, giving one row per distinct group value with its sum and the number of rows summed. The
 * constructor records the base table and both fields, registers the three output fields and then
 * calls Initialize. ReloadSource later reloads the base table, finds both columns, collects
 * non-null values into a sorted list keyed by the group value's text, and writes each group into a
 * freshly made table. FindBaseTable swaps BaseTable for the table of the same name in a given
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zentafen.Common.Utils;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;

namespace Zentafen.Project.Tables;

[Serializable]
[XmlRoot(Namespace = "http://www.heritage.example/Intrasis")]
[XmlInclude(typeof(ZentafenDataTable))]
[DataContract(Name = "SummarizeTable", Namespace = "http://www.heritage.example/Intrasis")]
[KnownType(typeof (ZentafenDataTable))]
public class SummarizeTable : ZentafenDataTable
{
    private bool _initialized;
    public SummarizeTable(
        Zentafen.Db.Common.IDbSession dbSession, Table baseTable, TableField groupField, 
        TableField summarizeField
    )
    {
        // For example, summarize alias "Area", group alias "Type" and base table "Finds" give:
        // Summation of "Area" on "Type" from [Finds].
        TableName = $"Summation of \"{summarizeField.Alias}\" on \"{groupField.Alias}\" from [{baseTable.TableName}]";
        BaseTable = baseTable;
        GroupField = groupField;
        SummarizeField = summarizeField;
        Source = baseTable.Source;
        // GroupField and SummarizeField must already be set here, because InitFields copies their
        // names, types and aliases.
        InitFields(TableFieldProperties, dbSession);
        
        IsCreated = false;

        Initialize(null, dbSession);
        _initialized = true;
    }

    [DataMember]
    public Table BaseTable { get; set; }
    
    [DataMember]
    public TableField GroupField { get; private set; }
    
    [DataMember]
    public TableField SummarizeField { get; private set; }
    

    public override void RefreshTableFromSource(bool forceInMemory = false)
    {
        HasZentafenIdColumn = false;
        base.RefreshTableFromSource(forceInMemory);
    }

    public override TableSource ReloadSource(bool forceInMemory)
    {
        try 
        {
            // This is false while the constructor is still running and also for an instance built
            // without its constructor, as DataContract deserialization does. In those cases
            // SetupFields reapplies the output field types first.
            if (!_initialized)
            {
                SetupFields();
                
                _initialized = true;
            }
            this.BaseTable.ReloadSource(forceInMemory);  
            SortedList<string, SummarizeGroup> _Groups = new();

            // find indexes
            var groupFieldIndex = this.BaseTable.GetFieldIndex(GroupField.Name);
            // If the stored name is not a column name, this looks for a field info whose
            // InternalName matches and uses its Name. If nothing matches, the argument passed is
            // null.
            if(groupFieldIndex == -1)
            {
                groupFieldIndex = this.BaseTable.GetFieldIndex(this.BaseTable.GetTableFieldInfos().Cast<Zentafen.Project.Tables.FieldInfo>().FirstOrDefault(n => n.InternalName == GroupField.Name)?.Name);
            }

            var summarizeFieldIndex = this.BaseTable.GetFieldIndex(SummarizeField.Name);
            if(summarizeFieldIndex == -1)
            {
                summarizeFieldIndex = this.BaseTable.GetFieldIndex(this.BaseTable.GetTableFieldInfos().Cast<Zentafen.Project.Tables.FieldInfo>().FirstOrDefault(n => n.InternalName == SummarizeField.Name)?.Name);
            }
            IList<TableRow> rows = this.BaseTable.Rows.UnwrappedItems;
            // If either column is not found, no rows are grouped and the result table has no rows.
            if (groupFieldIndex >= 0 && summarizeFieldIndex >= 0)
            {
                foreach (TableRow tableRow in rows)
                {
                    object o1 = tableRow.SourceRow.GetValue(groupFieldIndex);
                    // A row is skipped when either of its two cells is null or DBNull, so it
                    // counts toward no group.
                    if(o1 is null || (DBNull.Value == o1))
                        continue;

                    object o2 = tableRow.SourceRow.GetValue(summarizeFieldIndex);
                    if(o2 is null || (DBNull.Value == o2))
                        continue;
                    
                    var s1 = Convert.ToString(o1);
                    // A value that cannot be converted to double throws. The catch below then logs
                    // the error and the whole reload returns null.
                    var d2 = Convert.ToDouble(o2);

                    // Groups are keyed by the text of the group value and kept in default
                    // string-comparer order. For example, the rows (A,2), (B,1), (A,3) give A with
                    // values [2,3], sum 5 and count 2, then B with sum 1 and count 1.
                    if(!_Groups.ContainsKey(s1))
                    {
                        _Groups.Add(s1, new(s1, d2));
                    }
                    else
                    {
                        _Groups[s1].Values.Add(d2);
                    }
                    
                }
            }

            var table = MakeEmptyTable("SummarizeTable_{0}", out var fields, false, false);
            // Looking up a name that is missing from fields throws, which also ends in a null
            // result.
            var groupFieldNameIndex = fields[GroupField.Name];
            var summarizeFieldNameIndex = fields[SummarizeField.Name];
            var countIndex = fields[Strings.Count];
            int rowIndex = 0;
            foreach(var summarizeGroup in _Groups.Values)
            {
                table.EditInsertRow(ref rowIndex);
                table.EditCellValue(groupFieldNameIndex, rowIndex, summarizeGroup.GroupName);
                table.EditCellValue(summarizeFieldNameIndex, rowIndex, summarizeGroup.Values.Sum());
                table.EditCellValue(countIndex, rowIndex, summarizeGroup.Count);
            }

            return new TableSource(table);
        }
        catch(Exception ex)
        {
            // Callers receive null instead of an exception when grouping or table building fails.
            Kernel32.DebugLog(ex.ToString());
            return null;
        }
    }

    private void InitFields(TableFieldProperties tableFieldProperties, Zentafen.Db.Common.IDbSession dbSession)
    {
        // Fields are added only when the list is empty, so calling this again does not add
        // duplicate output columns.
        if(tableFieldProperties.ExternalFields.Count != 0)
            return;

        HasZentafenIdColumn = false;

        tableFieldProperties.BaseInitialization(dbSession, true, false);
        this.TableFieldProperties.ExternalFields.Add(new TableField(GroupField.Name, true, GroupField.DataType, GroupField.Alias, 32));
        this.TableFieldProperties.ExternalFields.Add(new TableField(SummarizeField.Name, true, TableFieldDataType.Double, SummarizeField.Alias, 18));
        this.TableFieldProperties.ExternalFields.Add(new TableField(Strings.Count, true, TableFieldDataType.Int, Strings.Count, 16));
    }

    /// <summary>
    /// This resets the type and length of matching fields that already exist. The group field keeps
    /// whatever length it already has.
    /// </summary>
    private void SetupFields()
    {
        foreach (TableField field in this.TableFieldProperties.ExternalFields)
        {
            if(field.Name == GroupField.Name)
            {
                field.DataType = GroupField.DataType;
            }
            else if(field.Name == SummarizeField.Name)
            {
                field.DataType = TableFieldDataType.Double;
                field.Length = 18;
            }
            else if(field.Name == Strings.Count)
            {
                field.DataType = TableFieldDataType.Int;
                field.Length = 16;
            }
        }
    }

    internal void FindBaseTable(TrulyObservableCollection<GISTable> tables)
    {
        // If no table in the collection has the same name, BaseTable becomes null.
        BaseTable = tables.FirstOrDefault(t => t.TableName == this.BaseTable?.TableName);
    }

    /// <summary>
    /// Holds one group's raw values so that both the sum and Count, the number of values, can be
    /// read from them.
    /// </summary>
    internal class SummarizeGroup
    {
        public SummarizeGroup(string groupName)
        {
            GroupName = groupName;
            Values = [];
        }
        
        public SummarizeGroup(string groupName, double value)
        {
            GroupName = groupName;
            Values = [];
            Values.Add(value);
        }
        
        public string GroupName { get; set; }
        public List<double> Values { get; set; }
        public int Count => Values.Count;

        public double GetSummarizedValue()
        {
            return Values.Sum();
        }
    }
}
