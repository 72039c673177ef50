/*
 * Represents a filter source that is either a column of a source file or a database definition,
 * and turns itself into a FilterAttribute. The constructor used decides which one is set:
 * DataColumn and ColumnIndex, or Definition; the other stays null or zero.
 */
using System.Collections.ObjectModel;
using System.Data;
using Zentafen.Db.Common;

namespace Zentafen.ProjectConversion.Tables;

public class DefViewModel
{
    public DefViewModel(DataColumn column, int columnIndex)
    {
        DataColumn = column;
        ColumnIndex = columnIndex;
        Name = column.ColumnName;
    }

    public DefViewModel(IDefinition def) : this(def, def.Name) { }

    public DefViewModel(IDefinition def, string name)
    {
        Name = name;
        Definition = def;
    }

    public string Name { get; }

    public IDefinition Definition { get; }

    //MetaId is the column index in the source file if a column is selected.
    public int MetaId => Definition?.MetaId ?? ColumnIndex;

    public DataColumn DataColumn { get; }

    public int ColumnIndex { get; }

    public ObservableCollection<ValueViewModel> Values { get; set; }

    public bool IsSelected { get; set; }

    /// <summary>
    /// Definition wins over DataColumn. A null Values collection becomes an empty list, so
    /// FilterAttribute always gets a sequence. With neither source set, an empty attribute is
    /// returned.
    /// </summary>
    public FilterAttribute AsFilterAttribute()
    {
        if (Definition != null)
        {
            return new FilterAttribute(Definition,
                Values != null ? Values.ToList() : new List<ValueViewModel>());
        }

        if (DataColumn == null)
        {
            return new FilterAttribute();
        }

        return new FilterAttribute(DataColumn,
            Values != null ? Values.ToList() : new List<ValueViewModel>());
    }
}
