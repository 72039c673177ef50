/*
 * Wraps a GIS layer table so it can act as a scene table, passing cloning, source reloading, row
 * access and table lookup straight through to the wrapped GisTable. When it is built from a
 * child-relations layer table, it subscribes to that table's refresh and selection events and
 * re-raises the selection events through the base-class triggers, so selections made on the map or
 * in the grid reach scene listeners. A summation layer table is wrapped without any of these
 * subscriptions. Only the wrapped table is a data member for serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Map.Entities;
using Zentafen.Map.Utils;
using Zentafen.Project.Tables;
using MapWinGIS;
using Table = Zentafen.Project.Tables.Table;

namespace Zentafen.Project.Scene
{
    [Serializable]
    [DataContract(Name = "IntrasisSceneDataTable", Namespace = "http://www.heritage.example/Intrasis")]
    public class IntrasisSceneDataTable : BaseSceneTable
    {
        public IntrasisSceneDataTable(ChildRelationsLayerTable childRelationsLayerTable)
        {
            GisTable = childRelationsLayerTable;
            GisTable.OnRefreshed += GisTable_OnOnRefreshed;
            GisTable.OnRowSelectionChanged += GisTable_OnRowSelectionChanged;
            GisTable.OnSelectionChanged += GisTable_OnSelectionChanged;
        }

        /// <summary>
        /// No event handlers are attached here, so selection changes on a summation table are not
        /// forwarded by this wrapper.
        /// </summary>
        public IntrasisSceneDataTable(SummationLayerTable summationLayerTable)
        {
            GisTable = summationLayerTable;
        }

        public override GISTable Clone(ref SortedList<string, string> slTableIdMaping)
        {
            return GisTable.Clone(ref slTableIdMaping);
        }

        public override void CloneTo(GISTable cloneTarget, ref SortedList<string, string> slTableIdMaping)
        {
            GisTable.CloneTo(cloneTarget, ref slTableIdMaping);
        }

        [DataMember]
        public GISTable GisTable { get; set; }

        public override Map.Entities.TableSource ReloadSource(bool forceInMemory)
        {
            return GisTable.ReloadSource(forceInMemory);
        }

        internal override string GetTableIconResource()
        {
            return "Color3DCube16";
        }

        public DynamicDataGridSource<TableRow> Rows
        {
            get => GisTable.Rows;
            // Writes through to the wrapped table, then raises the change under the shared
            // Table.RowsProperty key so that bindings on this wrapper refresh.
            set
            {
                GisTable.Rows = value;
                OnPropertyChanged(Table.RowsProperty);
            }
        }

        private void GisTable_OnOnRefreshed(object sender, EventArgs eventArgs)
        {
        }

        public override ITable GetTable()
        {
            // Prefers the master table and falls back to the plain table only when MasterTable is
            // null.
            return GisTable.GisTableData.MasterTable ?? GisTable.GisTableData.Table;
        }

        public override void CheckExistenceOfIntrasisIdColumn()
        {
            // Forces an in-memory reload, then hands the result to MapUtils.DeleteTable. A null
            // source skips the delete.
            var tableSource = ReloadSource(true);
            if (tableSource != null)
            {
                MapUtils.DeleteTable(tableSource, true);
            }
        }

        private void GisTable_OnRowSelectionChanged(Table table, TableRow tableRow, bool selectionChangedFromMap)
        {
            TriggerOnRowSelectionChanged(tableRow, selectionChangedFromMap);
        }

        private void GisTable_OnSelectionChanged(
            Table table,
            SortedList<int, HashSet<int>> slClassPublicIds,
            SelectionChange selectionChange,
            bool selectionChangedFromMap)
        {
            TriggerOnSelectionChanged(slClassPublicIds, selectionChange, selectionChangedFromMap);
        }
    }
}
