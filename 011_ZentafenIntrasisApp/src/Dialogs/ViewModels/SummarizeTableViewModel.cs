/*
 * Lets the user pick a column to group on and a column to sum from a table. It then builds a
 * three-column DataTable with one row per distinct group: the group text, the sum of the values
 * and how many rows were summed. The constructor fills both candidate lists, from the visible
 * field properties of a GISTable or otherwise from the rows' dynamic property descriptors. The OK
 * command cannot execute until both columns are selected. BuildTable reads those selections and
 * scans every row of the base table, logging any failure and returning null.
 */
namespace Zentafen.IntrasisApp.Dialogs.ViewModels;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Map.Entities;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using SummarizeGroup = Zentafen.IntrasisApp.Dialogs.ViewModels.SummarizeTableViewModel.SummarizeGroup;
using Strings = Zentafen.Translations.Strings;


public class SummarizeTableViewModel : BaseDialogViewModel
{
    public SummarizeTableViewModel(IDbSession dbSession, Table baseTable)
    {
        this._dbSession = dbSession;

        this._baseTable = baseTable;

        this.DialogTitle = $@"Summaraization for table ""{this._baseTable.TableName}""";

        this.MessageText = string.Empty;

        this.GroupByColumns = [];
        this.SummarizeColumns = [];
        // A GISTable offers only its visible fields. Every one of them can be grouped on, but only
        // string, 32-bit and 64-bit integer and double fields can be summed.
        if (this._baseTable is GISTable table)
        {
            foreach (var fld in table.TableFieldProperties.AllFields.Where(fld => fld.IsVisible).ToList())
            {
                this.GroupByColumns.Add(fld);

                if (fld.DataType is TableFieldDataType.String or
                    TableFieldDataType.Int32 or
                    TableFieldDataType.Int64 or
                    TableFieldDataType.Double)
                {
                    this.SummarizeColumns.Add(fld);
                }
            }
        }
        else
        {
            // Other tables have no field-property list, so a TableField is built from each dynamic
            // property descriptor, mapping its property type to a table field data type.
            foreach (DynamicPropertyDescriptor propertyDescriptor in baseTable.Rows.DynamicCollection.GetPropertyDescriptors().OfType<DynamicPropertyDescriptor>())
            {
                var netType = Table.GetColumnTypeFromPropertyType(propertyDescriptor.PropertyType, propertyDescriptor.DynamicAttributeType);
                var fld = new TableField(
                    propertyDescriptor.Name,
                    true,
                    netType.FromNetType(),
                    propertyDescriptor.DisplayName,
                    0);

                this.GroupByColumns.Add(fld);

                if (fld.DataType is TableFieldDataType.String or
                    TableFieldDataType.Int32 or
                    TableFieldDataType.Int64 or
                    TableFieldDataType.Double)
                {
                    this.SummarizeColumns.Add(fld);
                }
            }
        }

        // Both selections start empty, so TableName is "" and OK cannot execute yet.
        this.SelectedGroupByColumn = null;

        this.OkCommand = new RelayCommand(this.OkAction, _ => this.SelectedGroupByColumn != null && this.SelectedSummationColumn != null);
        this.CancelCommand = new RelayCommand(this.CancelAction);
    }

    public static string SelectedGroupByColumnProperty
    {
        get { return $"SelectedGroupByColumn"; }
    }

    public static string SelectedSummationColumnProperty
    {
        get { return $"SelectedSummationColumn"; }
    }

    public static string ShowTargetObjectSelectionProperty
    {
        get { return $"ShowTargetObjectSelection"; }
    }

    public static string ShowMoveGeoObjectButtonsProperty
    {
        get { return $"ShowMoveGeoObjectButtons"; }
    }

    public string DialogTitle { get; }

    public string MessageText { get; }

    public ObservableCollection<ITableField> GroupByColumns { get; }

    public ObservableCollection<ITableField> SummarizeColumns { get; }

    private ITableField _selectedGroupByColumn;

    public ITableField SelectedGroupByColumn
    {
        get { return this._selectedGroupByColumn; }
        set
        {
            this._selectedGroupByColumn = value;

            OnPropertyChanged(SelectedGroupByColumnProperty);
            // TableName depends on both selections, so each selection setter also raises its
            // change.
            OnPropertyChanged(nameof(TableName));
        }
    }

    private ITableField _selectedSummationColumn;

    public ITableField SelectedSummationColumn
    {
        get { return this._selectedSummationColumn; }
        set
        {
            this._selectedSummationColumn = value;

            OnPropertyChanged(SelectedSummationColumnProperty);
            OnPropertyChanged(nameof(TableName));
        }
    }

    public string TableName
    {
        get
        {
            // Only concrete TableField instances produce a title; a missing selection or any other
            // ITableField yields "". Example: with aliases "Type" and "Area" and table "Finds",
            // the title is: Summation of "Area" on "Type" from [Finds].
            if (this.SelectedGroupByColumn is not TableField columnTitle ||
                this.SelectedSummationColumn is not TableField columnValue)
            {
                return "";
            }

            return $@"Summation of ""{columnValue.Alias}"" on ""{columnTitle.Alias}"" from [{this._baseTable.TableName}]";
        }
    }

    /// <summary>
    /// Collects the values for one distinct group key. Count is the number of values added, and
    /// their sum is what BuildTable writes.
    /// </summary>
    internal class SummarizeGroup
    {
        public SummarizeGroup(string groupName)
        {
            this.GroupName = groupName;
            this.Values = [];
        }

        public SummarizeGroup(string groupName, double value)
        {
            this.GroupName = groupName;
            this.Values = [value];
        }

        public string GroupName { get; set; }

        public List<double> Values { get; set; }

        public int Count => this.Values.Count;

        public double GetSummarizedValue()
        {
            return this.Values.Sum();
        }
    }

    public ICommand OkCommand { get; }

    public ICommand CancelCommand { get; }

    /// <summary>
    /// Returns null when either selection is missing or when any step throws.
    /// </summary>
    public DataTable BuildTable()
    {
        try
        {
            ITableField columnTitle = this.SelectedGroupByColumn;
            ITableField columnValue = this.SelectedSummationColumn;
            if (columnTitle == null || columnValue == null)
            {
                return null;
            }

            // A fresh GUID in "N" form (32 hex digits, no hyphens) gives each result table a
            // distinct name.
            var dataTable = new DataTable($"SummarizeTable_{Guid.NewGuid():N}");
            // The group column takes the group field's type and rejects nulls. Rows with a null
            // group are skipped below, so every added row fills this column.
            var dataColumn = new DataColumn(columnTitle.Alias, columnTitle.DataType.ToNetType())
            {
                AllowDBNull = false,
            };
            if (dataColumn.DataType == typeof(string))
            {
                // A longer group text makes adding its row throw, which the outer catch turns into
                // a null result.
                dataColumn.MaxLength = 100; // GIS-200
            }
            int titleColumnIndex = dataTable.Columns.Count;
            dataTable.Columns.Add(dataColumn);
            // The third column is always named Strings.Count, and DataTable column names must be
            // unique. A value field whose alias equals that name is therefore given the name
            // SummarizeField#Count instead.
            if (columnValue.Alias != Strings.Count)
            {
                dataColumn = new DataColumn(columnValue.Alias, typeof(double))
                {
                    Caption = columnValue.Name,
                };
            }
            else
            {
                dataColumn = new DataColumn(Strings.SummarizeField + "#" + Strings.Count, typeof(double))
                {
                    Caption = Strings.SummarizeField + "#" + Strings.Count,
                };
            }

            int valueColumnIndex = dataTable.Columns.Count;
            dataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn(Strings.Count, typeof(int));
            int numberCountColumnIndex = dataTable.Columns.Count;
            dataTable.Columns.Add(dataColumn);

            // A SortedList keyed by group text merges duplicate keys and orders the output rows by
            // that text with the default string comparer, so "10" comes before "9".
            var sumData = new SortedList<string, SummarizeGroup>();

            // Both field indexes are looked up once by field name and reused for every row.
            int nTitleFieldIndex = this._baseTable.GetFieldIndex(columnTitle.Name);
            int nValueFieldIndex = this._baseTable.GetFieldIndex(columnValue.Name);
            foreach (var row in this._baseTable.Rows.UnwrappedItems)
            {
                // Rows with a null or DBNull group or value are left out entirely and are not
                // counted.
                object titleValueObject = row.SourceRow.GetValue(nTitleFieldIndex);
                if (titleValueObject == null || DBNull.Value == titleValueObject)
                {
                    continue;
                }

                object titleValue = row.SourceRow.GetValue(nValueFieldIndex);
                if (titleValue == null || DBNull.Value == titleValue)
                {
                    continue;
                }

                string titleString = Convert.ToString(titleValueObject);
                double summationValue;
                // Only a FormatException skips the row; any other conversion exception reaches the
                // outer catch and discards the whole table.
                try
                {
                    summationValue = Convert.ToDouble(titleValue);
                }
                catch (FormatException)
                {
                    continue;
                }
                // Example: rows (A, 2), (B, 5), (A, 3) give group A with values [2, 3] and group B
                // with [5]. The output rows are then A, 5, 2 and B, 5, 1.
                if (!sumData.ContainsKey(titleString))
                {
                    sumData.Add(titleString, new SummarizeGroup(titleString, summationValue));
                }
                else
                {
                    sumData[titleString].Values.Add(summationValue);
                }
            }

            foreach (SummarizeGroup titleData in sumData.Values)
            {
                var row = dataTable.NewRow();
                row[titleColumnIndex] = titleData.GroupName;
                // Gives the same result as GetSummarizedValue.
                row[valueColumnIndex] = titleData.Values.Sum();
                row[numberCountColumnIndex] = titleData.Count;
                dataTable.Rows.Add(row);
            }

            return dataTable;
        }
        catch (Exception ex)
        {
            // The exception is logged through Kernel32.DebugLog and not rethrown. Callers
            // therefore get null both for a failure and for a missing selection.
            Kernel32.DebugLog(ex.ToString());
            return null;
        }
    }

    private void OkAction(object param)
    {
        this.DialogResult = true;
    }

    private void CancelAction(object obj)
    {
        this.DialogResult = false;
    }

    #region 變數宣告

    private IDbSession _dbSession;
    private readonly Table _baseTable;

    #endregion 變數宣告
}
