/*
 * Builds a DynamicObservableCollection of plain rows with two property descriptors and checks it
 * the way a grid would see it. Columns come from GetItemProperties, and cells are read through
 * DynamicProxy members named after the descriptors. Sorting and sorted inserts happen in the
 * collection, and descriptors can be swapped and rows removed by their underlying objects. The
 * last test edits a DataTable row through a FeatureRow cell.
 */
using System.ComponentModel;
using System.Data;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Map;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using Xunit;

namespace Zentafen.Tests.UIComponents
{
    /// <summary>
    /// The table grid takes its columns from the rows' collection (ITypedList) and reads each cell
    /// through the column's getter; sorting is done by the collection.
    /// </summary>
    public class DynamicColumnsTests
    {
        public class Row
        {
            public Row(int id, string name) { Id = id; Name = name; }
            public int Id { get; }
            public string Name { get; }
        }

        /// <summary>
        /// Wraps a Row getter as a descriptor with an internal name, a display label, component
        /// type Row and value type T; the getter's second argument is ignored.
        /// </summary>
        private static DynamicPropertyDescriptor Column<T>(string name, string label, Func<Row, object> get) =>
            new(name, label, typeof(Row), typeof(T), (x, _) => get((Row)x), true);

        /// <summary>
        /// Rows start unsorted: 2b, 1a, 2a.
        /// </summary>
        private static DynamicObservableCollection<Row> Table() =>
            new([new Row(2, "b"), new Row(1, "a"), new Row(2, "a")],
                [Column<int>("_CA_1", "Id", r => r.Id), Column<string>("_CA_2", "Name", r => r.Name)]);

        [Fact]
        public void TheColumnsAreTheDescriptorsInOrderAndTheCellsComeFromTheirGetters()
        {
            var rows = Table();

            // A null accessor list asks ITypedList for the top-level item properties, here the two
            // descriptors in order.
            var columns = rows.GetItemProperties(null);
            Assert.Equal(["Id", "Name"], columns.Cast<PropertyDescriptor>().Select(c => c.DisplayName));
            // Items are DynamicProxy objects; dynamic member access resolves through the
            // descriptor names, not the labels.
            dynamic first = rows[0];
            Assert.Equal(2, (int)first._CA_1);
            Assert.Equal("b", (string)first._CA_2);
            Assert.Equal("b", columns[1].GetValue(((DynamicProxy)rows[0]).ProxiedObject));
        }

        [Fact]
        public void SortsByEveryColumnInTurnAndKeepsTheSortForNewRows()
        {
            var rows = Table();
            var columns = rows.GetItemProperties(null);

            // Id descending, then Name ascending for ties, turns 2b, 1a, 2a into 2a, 2b, 1a.
            rows.Sort(Tuple.Create(columns[0], ListSortDirection.Descending), Tuple.Create(columns[1], ListSortDirection.Ascending));
            // AddSorted inserts by the active sort, so Id 3 goes before every Id 2 row.
            rows.AddSorted(new Row(3, "c"));

            Assert.Equal(["3c", "2a", "2b", "1a"], rows.Cast<DynamicProxy>().Select(p => p.ProxiedObject).Cast<Row>().Select(r => $"{r.Id}{r.Name}"));
        }

        [Fact]
        public void ColumnsCanBeReplacedAndRowsRemovedByTheirObjects()
        {
            var rows = Table();
            // In insertion order the second item is Row(1, "a").
            var row = (Row)((DynamicProxy)rows[1]).ProxiedObject;

            rows.ResetPropertyDescriptors([Column<string>("_CA_2", "Name", r => r.Name)]);
            // Removal matches the underlying Row, not its proxy.
            rows.RemoveRange([row]);

            Assert.Equal(["Name"], rows.GetItemProperties(null).Cast<PropertyDescriptor>().Select(c => c.DisplayName));
            Assert.Equal(2, rows.Count);
            Assert.DoesNotContain(rows.Cast<DynamicProxy>(), p => p.ProxiedObject == row);
        }

        [Fact]
        public void AnEditedCellOfAFeatureRowIsStoredInItsRow()
        {
            // A grid cell without a database attribute edits its feature row (TableRow.DynamicAttributeViewModel).
            var data = new DataTable();
            data.Columns.Add("Name", typeof(string));
            data.Rows.Add("Pit");
            // A FeatureRow over the table's first row, with a cell for column 0.
            var cell = new DynamicAttributeViewModel(new FeatureRow(data.Rows[0], 0), 0);

            cell.EditingViewModel.SetSingleValue("Wall");
            cell.CommitChanges();

            Assert.Equal("Wall", data.Rows[0]["Name"]);
        }
    }
}
