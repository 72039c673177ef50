/*
 * Describes one filterable column, either a DataColumn with its index or an IDefinition with a
 * display name, and turns it into a FilterAttribute that carries the names of its selected values.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Zentafen.Db.Common;

namespace Zentafen.Project.Tables
{
    public class DefViewModel
    {
        public DefViewModel(DataColumn column, int columnIndex)
        {
            DataColumn = column;
            ColumnIndex = columnIndex;
            Name = column.ColumnName;
        }

        public DefViewModel(IDefinition def)
            : this(def, def.Name)
        {
        }

        public DefViewModel(IDefinition def, string name)
        {
            Name = name;
            Definition = def;
        }

        public string Name { get; }

        public IDefinition Definition { get; }

        /// <summary>
        /// Without a definition the column index stands in as the id, so a DataColumn at index 3
        /// gives MetaId 3.
        /// </summary>
        public int MetaId => Definition?.MetaId ?? ColumnIndex;

        public DataColumn DataColumn { get; }

        public int ColumnIndex { get; }

        public ObservableCollection<ValueViewModel> Values { get; set; }

        public FilterAttribute AsFilterAttribute()
        {
            // The definition wins over the column; a null Values collection gives an empty list,
            // and with neither source an empty filter is returned.
            if (Definition != null)
            {
                return new FilterAttribute(
                    Definition, Values?.ToList() ?? new List<ValueViewModel>());
            }

            if (DataColumn != null)
            {
                return new FilterAttribute(
                    DataColumn, Values?.ToList() ?? new List<ValueViewModel>());
            }

            return new FilterAttribute();
        }
    }
}
