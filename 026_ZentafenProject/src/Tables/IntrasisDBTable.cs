/*
 * Shows database objects as a grid table backed by an in-memory GIS table. The objects can be one
 * class, one subclass, a group, a selection, a single object or all objects. ReloadSource turns
 * Source into SQL and an in-memory table, and RefreshTableFromSource pairs each data row with its
 * database object by PublicId to build the TableRow collection in Rows. TryEditObjects decides
 * whether database edits concern this table; if so, RefreshFromUpdate patches Rows in place
 * instead of rebuilding it. UpdateSelectedRows applies outside selection changes through the
 * selection delegates and sets _selectionChangedFromMap while they run, so row events raised
 * meanwhile carry that origin.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;

using MapWinGIS;

using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;

namespace Zentafen.Project.Tables
{
    /// <summary>
    /// Serialized under a fixed contract name; in this class only IntrasisObjectTableType is a data
    /// member, so _table, the delegate and the database handle are not part of the serialized
    /// state.
    /// </summary>
    [DataContract(Name = "IntrasisDBTable", Namespace = "http://www.heritage.example/Intrasis")]
    public sealed class IntrasisDBTable : Table
    {
        #region Fields

        /// <summary>
        /// Last table returned by ReloadSource; null until the first reload, which FromOtherDb and
        /// GetFieldIndex treat as a table with no fields.
        /// </summary>
        private MapWinGIS.ITable _table;
        /// <summary>
        /// Replaced by a new empty dictionary each time CreatePropertyDescriptors runs.
        /// </summary>
        private IDictionary<int, IDynamicAttributeViewModel> DynamicAttributeVMs { get; set; }

        /// <summary>
        /// Called with null whenever the member list of a Group or Selection table is needed, so
        /// membership follows what it returns at that moment.
        /// </summary>
        private GetTableObjectsDelegate _getObjectsDelegate;
        /// <summary>
        /// Stays null when the second constructor gets no session; ReloadSource then resolves it
        /// from DbSession on first use.
        /// </summary>
        private GisDb _gisDb;
        /// <summary>
        /// Set only for the duration of UpdateSelectedRows and always reset afterwards;
        /// TableRow_PropertyChanged forwards it with each row selection event.
        /// </summary>
        private bool _selectionChangedFromMap = false;

        #endregion

        #region Properties

        [DataMember]
        public IntrasisObjectTableType IntrasisObjectTableType { get; private set; }
        
        public bool FromOtherDb
        {
            get
            {
                if (_table == null)
                    return false;

                // FindField returns -1 when the field is absent, so this is true only when the
                // loaded table carries the OtherDbId column.
                return (_table.FindField(TableFieldKeys.OtherDbId) != -1);
            }
        }

        /// <summary>
        /// While true, row IsSelected changes are not forwarded to selection listeners.
        /// </summary>
        public bool IgnoreRowSelectionChange { get; set; }

        #endregion

        /// <summary>
        /// Builds Group and Selection tables only. The type check runs after the base constructor
        /// has built the source. An empty object list is rejected because SetClassAndSubclass reads
        /// the first object.
        /// </summary>
        public IntrasisDBTable(IDynamicFactory dynamicFactory, IDbSession dbSession, string name, GetTableObjectsDelegate getObjectsDelegate, IntrasisObjectTableType type)
            : base(dynamicFactory, name, TableDataUtils.GetGisSource(dbSession, type, name), TableType.IntrasisDBTable)
        {
            _getObjectsDelegate = getObjectsDelegate;

            IntrasisObjectTableType = type;
            _gisDb = GisDb.GetGisDbForConnectionString(dbSession.ConnectionString);

            if (type != IntrasisObjectTableType.Group && type != IntrasisObjectTableType.Selection)
                throw new InvalidOperationException();

            var objects = getObjectsDelegate(null);
            if (!objects.Any())
                throw new InvalidOperationException();

            SetClassAndSubclass(objects);
            Initialize(dynamicFactory, dbSession);
        }

        /// <summary>
        /// Builds a table from an existing GisSource of any type; class and subclass definitions
        /// are loaded only for the ids the source holds.
        /// </summary>
        public IntrasisDBTable(IDynamicFactory dynamicFactory, IDbSession dbSession, string name, GisSource source, IntrasisObjectTableType type)
            : base(dynamicFactory, name, source, TableType.IntrasisDBTable)
        {
            IntrasisObjectTableType = type;

            // Without a session, ClassDef, SubClassDef and _gisDb stay unset.
            if (dbSession != null)
            {
                if (source.ClassId.HasValue)
                    ClassDef = dbSession.DbFacade.Get<IClassDef>(source.ClassId.Value);

                if (source.SubClassId.HasValue)
                    SubClassDef = dbSession.DbFacade.Get<ISubClassDef>(source.SubClassId.Value);

                _gisDb = GisDb.GetGisDbForConnectionString(dbSession.ConnectionString);
            }

            Initialize(dynamicFactory, dbSession);
        }

        private void SetClassAndSubclass(IList<IObject> objects)
        {
            switch (IntrasisObjectTableType)
            {
                case IntrasisObjectTableType.Group:
                case IntrasisObjectTableType.Selection:
                case IntrasisObjectTableType.Object:
                    // The filter holds internal ObjectId values, which is why the flag below marks
                    // them as not being public ids.
                    Source.FilterById = objects.Select(obj => obj.ObjectId).ToList();
                    Source.FilterByIdIsPublicId = false;
                    break;
            }

            switch (IntrasisObjectTableType)
            {
                case IntrasisObjectTableType.Root:
                    Source.ClassId = null;
                    Source.SubClassId = null;
                    break;
                case IntrasisObjectTableType.Selection:
                    // ClassId is set only when every object shares it; for example, classes
                    // [4,4,7] leave ClassId and SubClassId as they were. SubClassId additionally
                    // needs every subclass equal.
                    int firstClassId = objects.First().ClassId;
                    if (objects.All(o => o.ClassId == firstClassId))
                    {
                        Source.ClassId = firstClassId;

                        var firstSubClassId = objects.First().SubClassId;
                        if (objects.All(o => o.SubClassId == firstSubClassId))
                            Source.SubClassId = firstSubClassId;
                    }
                    break;
                default:
                        // The subclass is kept only if the first object has one and all others
                        // match: subclasses [5,5,null] give null, while [5,5,5] give 5. The class
                        // is always the first object's, and First() throws on an empty list.
                        var firstScd = objects.First().SubClassId;
                        if (!firstScd.HasValue || objects.Any(o => o.SubClassId != firstScd))
                            firstScd = null;

                        Source.ClassId = objects.First().ClassId;
                        Source.SubClassId = firstScd;
                        break;
            }
        }

        /// <summary>
        /// Patches the existing Rows collection against a fresh reload instead of replacing it.
        /// Deleted rows are dropped, new objects are inserted sorted, and every matched row gets
        /// its new source row.
        /// </summary>
        private void RefreshFromUpdate(IEnumerable<int> deletedObjectIds, IEnumerable<int> editedObjectIds)
        {
            // Fetch everything again
            _table = ReloadSource(false);
            
            foreach (var deletedObjectId in deletedObjectIds)
            {
                // First remove deleted rows
                var row = Rows.UnwrappedItems.FirstOrDefault(r => r.ZentafenObject.ObjectId == deletedObjectId);
                if (row != null)
                    Rows.DynamicCollection.Remove(row);
            }

            // A mutable copy, so each edited id triggers at most one reset and is then removed.
            List<int> edited = editedObjectIds.ToList();

            // Then update remaining rows
            if (_table != null && _table.NumRows != 0)
            {
                int publicIdFi = _table.FindField(TableFieldKeys.PublicId);

                // Only a direct MemTable is walked; any other reloaded table leaves the remaining
                // rows untouched.
                var memTable = _table as MemTable;
                if (memTable != null)
                {
                   // Starts at -1 so ++row below yields the 0-based position of each data row.
                   var row = -1;
                    foreach (var dataRow in memTable.DataTable.Rows.OfType<DataRow>())
                    {
                        var publicId = Convert.ToInt32(dataRow[publicIdFi]);

                        var feats = new FeatureRow(dataRow, ++row);
                        TableRow trow;
                        // Fast path: when the row at the same position already has this PublicId
                        // it is reused without a search; otherwise the whole collection is
                        // searched.
                        if ((Rows.UnwrappedItems.Count > row) && (Rows.UnwrappedItems[row].ZentafenObject.PublicId == publicId))
                        {
                            trow = Rows.UnwrappedItems[row];
                        }
                        else
                        {
                            trow = Rows.UnwrappedItems.FirstOrDefault(r => r.ZentafenObject.PublicId == publicId);
                            if (trow == null)
                            {
                                // A PublicId not yet in the grid is a newly added object; it gets
                                // a row wired to the selection handler like the rows built in
                                // RefreshTableFromSource.
                                var obj = DbSession.DbFacade.GetObjectByPublicId(publicId);
                                trow = new TableRow(_dynamicFactory, DbSession, feats, obj);
                                trow.SetPublicIdAsOid(publicId);
                                trow.PropertyChanged += TableRow_PropertyChanged;
                                Rows.AddSorted(trow);
                            }
                        }

                        // Every surviving row points at the freshly loaded data row, so later
                        // reads see current attribute values.
                        trow.SourceRow = feats;

                        int d = edited.IndexOf(trow.ZentafenObject.ObjectId);

                        if (d != -1)
                        {
                            // Only edited objects raise a reset, so the grid redraws just those
                            // rows. The index passed is the row's position in the grid collection.
                            Rows.DynamicCollection.ResetItem(Rows.UnwrappedItems.IndexOf(trow));
                            edited.RemoveAt(d);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds Rows from scratch. It lists the table's objects by type, reloads the GIS table,
        /// and keeps only data rows whose PublicId matches a listed object, ordered by PublicId.
        /// </summary>
        public override void RefreshTableFromSource(bool forceInMemory = false)
        {
            // Intrasis/selection tables are always with IntrasisId column!
            HasZentafenIdColumn = true;

            IList<IObject> objects = null;

            // Types without a branch, or Class and SubClass without the matching id, leave objects
            // null and end in the exception below.
            switch (IntrasisObjectTableType)
            {
                case IntrasisObjectTableType.Class:
                    if (Source != null && Source.ClassId.HasValue)
                        objects = DbSession.DbFacade.ListObjectsByClass(Source.ClassId.Value);
                    break;
                case IntrasisObjectTableType.SubClass:
                    if (Source != null && Source.SubClassId.HasValue)
                        objects = DbSession.DbFacade.ListObjectsBySubClass(Source.SubClassId.Value);
                    break;
                case IntrasisObjectTableType.Root:
                    objects = DbSession.DbFacade.ListEntitiesOfIType<IObject>();
                    break;
                case IntrasisObjectTableType.Object:
                    objects = new List<IObject>();
                    // An Object table holds a single id in FilterById[0], read as a public id or
                    // an internal id according to the flag.
                    if (Source.FilterByIdIsPublicId)
                        objects.Add(DbSession.DbFacade.GetObjectByPublicId(Source.FilterById[0]));
                    else
                        objects.Add(DbSession.DbFacade.Get<IObject>(Source.FilterById[0]));
                    break;
                case IntrasisObjectTableType.Group:
                case IntrasisObjectTableType.Selection:
                        objects = _getObjectsDelegate(null).Select(obj => obj).ToList();
                    break;
            }

            // Reloaded before the null check, so _table is replaced even when the method then
            // throws.
            _table = ReloadSource(forceInMemory);
            if (objects == null)
                throw new ApplicationException($"IntrasisDBTable.RefreshTableFromSource({forceInMemory}) objects is null!");

            // Class and subclass could be null if table has multiple layers
            SetClassAndSubclass(objects.ToList());

            // Add throws ArgumentException if two listed objects share a PublicId.
            var objsByPublicId = new SortedList<int, IObject>();
            foreach (var obj in objects)
                objsByPublicId.Add(obj.PublicId, obj);

            var propertyDescriptors = CreatePropertyDescriptors(_table);
            var rows = new List<TableRow>();

            // The reloaded table is used directly if it is a MemTable, otherwise through the
            // MemTable a TableSource wraps.
            MemTable memTable = _table as MemTable;
            if (memTable == null)
            {
                var tableSource = _table as TableSource;
                if (tableSource != null)
                    memTable = tableSource.Table as MemTable;
            }

            if (memTable != null)
            {
                int publicIdFi = memTable.GetFieldIndex(TableFieldKeys.PublicId, true);
                if (publicIdFi == -1)
                    throw new ApplicationException("Failed to find PublicId field!");

                // FeatureRow indices follow data-table order and keep it after the later sort:
                // public ids [30,10,20] get indices 0,1,2 but appear as 10,20,30.
                var row = 0;
                foreach (var dataRow in memTable.DataTable.Rows.OfType<DataRow>())
                {
                    int oid = Convert.ToInt32(dataRow[publicIdFi]);

                    IObject obj = null;
                    // Data rows with no listed object keep a null object and are filtered out
                    // below.
                    if (objsByPublicId.ContainsKey(oid))
                        obj = objsByPublicId[oid];

                    var gisRow = new FeatureRow(dataRow, row++);

                    TableRow iRow = new TableRow(_dynamicFactory, DbSession, gisRow, obj);
                    iRow.SetPublicIdAsOid(oid);
                    iRow.PropertyChanged += TableRow_PropertyChanged;

                    rows.Add(iRow);
                }
            }
            else
            {
                throw new NotSupportedException("Not based on MemTable!");
            }

            // Only rows with Intrasis-object.
            rows = rows.Where(y => y.ZentafenObject != null).OrderBy(y => y.ZentafenObject.PublicId).ToList();
            
            // A new grid source replaces the previous one, so listeners bound to the old Rows
            // collection are not updated.
            Rows = (new DynamicDataGridSource<TableRow>(rows, propertyDescriptors, true));
        }

        /// <summary>
        /// Builds the table SQL from Source and the table type, collecting attribute definitions,
        /// and runs it into an in-memory workspace table.
        /// </summary>
        public override TableSource ReloadSource(bool forceInMemory)
        {
            if (_gisDb == null)
                _gisDb = GisDb.GetGisDbForConnectionString(DbSession.ConnectionString);

            string sql = TableDataUtils.GetTableSQL(_gisDb, Source, IntrasisObjectTableType, false, false, out List<AttributeDef> attributeDefs, out List<AttributeDef> subAttributeDefs);
            if (sql != null)
                return TableDataUtils.SqlQueryToTable(sql, TableTarget.InMemoryWorkspace, attributeDefs, subAttributeDefs, _gisDb);

            // A null SQL string ends in an exception rather than a null return.
            throw new NullReferenceException();
        }

        /// <summary>
        /// Loads the table once and deletes it again; the check succeeds when ReloadSource
        /// completes without throwing.
        /// </summary>
        public override void CheckExistenceOfIntrasisIdColumn()
        {
            var tableWithId = ReloadSource(true);

            if (tableWithId != null)
                MapUtils.DeleteTable(tableWithId, true);
        }

        /// <summary>
        /// Runs the same SQL as ReloadSource but returns a plain DataTable and discards the
        /// attribute definitions. It uses _gisDb as is, so a session or an earlier ReloadSource
        /// must have set it.
        /// </summary>
        public DataTable ReloadTableFromSource()
        {
            string sql = TableDataUtils.GetTableSQL(_gisDb, Source, IntrasisObjectTableType, false, false, out _, out _);
            if (sql != null)
                return _gisDb.FetchDataTable(sql);

            throw new NullReferenceException();
        }

        /// <summary>
        /// Decides whether database edits affect this table and calls RefreshFromUpdate at most
        /// once. If no rule matches, the table is left as it is.
        /// </summary>
        public void TryEditObjects(IDbSession session, IEnumerable<int> enuDeletedObjectIds, IEnumerable<int> enuEditedObjectIds)
        {
            // Materialized once because both sequences are enumerated several times and passed on.
            List<int> deletedObjectIds = enuDeletedObjectIds.ToList();
            List<int> editedObjectIds = enuEditedObjectIds.ToList();

            // The Root table lists all objects, so any edit refreshes it.
            if (IntrasisObjectTableType == IntrasisObjectTableType.Root)
            {
                RefreshFromUpdate(deletedObjectIds, editedObjectIds);
                return;
            }

            // If row update fails, do a full table reload. Only implemented for class and subclass.
            foreach (int deletedObjectId in deletedObjectIds)
            {
                // Refresh if object is deleted
                if (Rows.UnwrappedItems.FirstOrDefault(r => r.ZentafenObject.ObjectId == deletedObjectId) != null)
                {
                    RefreshFromUpdate(deletedObjectIds, editedObjectIds);
                    return;
                }
            }

            var editedObjects = new List<IObject>();
            foreach (int editedObjectId in editedObjectIds)
            {
                // Objects are fetched one at a time and collected only until a rule below triggers
                // a refresh.
                var changedObject = session.DbFacade.GetObjectByObjectId(editedObjectId);
                editedObjects.Add(changedObject);

                // Class defs mactches
                if (IntrasisObjectTableType == IntrasisObjectTableType.Class && Source.ClassId != null && changedObject.ClassId == Source.ClassId 
                    || (IntrasisObjectTableType == IntrasisObjectTableType.SubClass && Source.SubClassId != null && changedObject.SubClassId == Source.SubClassId))
                {
                    RefreshFromUpdate(deletedObjectIds, editedObjectIds);
                    return;
                }

                // Refres if edited object already is in table
                if (Rows.UnwrappedItems.FirstOrDefault(r => r.ZentafenObject.ObjectId == editedObjectId) != null)
                {
                    RefreshFromUpdate(deletedObjectIds, editedObjectIds);
                    return;
                }
            }

            // Edited object didn't exist in table, but maybe actually should be there, so refresh
            if (IntrasisObjectTableType == IntrasisObjectTableType.SubClass || IntrasisObjectTableType == IntrasisObjectTableType.Group)
            {
                foreach (var editedObject in editedObjects)
                {
                    bool condition;
                    if (IntrasisObjectTableType == IntrasisObjectTableType.Group)
                        condition = _getObjectsDelegate(null).Select(obj => obj.PublicId).ToList().Contains(editedObject.PublicId);
                    else
                        condition = SubClassDef.MetaId == editedObject.SubClassId;

                    if (condition)
                    {
                        RefreshFromUpdate(deletedObjectIds, editedObjectIds);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Null or empty ids return early, so SelectAll and ClearAll also need a non-empty set even
        /// though they pass null to the delegates.
        /// </summary>
        public void UpdateSelectedRows(HashSet<int> hsPublicIds, SelectionChange selectionChange, bool selectionChangedFromMap)
        {
            try
            {
                if (hsPublicIds == null || hsPublicIds.Count == 0)
                    return;

                Kernel32.DebugLog("UpdateSelectedRows(Count: {0}, {1}, {2})", hsPublicIds.Count, selectionChange, _selectionChangedFromMap);

                // Row events raised synchronously by the delegates below read this flag through
                // TableRow_PropertyChanged.
                _selectionChangedFromMap = selectionChangedFromMap;

                // Each case runs its delegate synchronously on the UI dispatcher; when no delegate
                // is registered, only ReplaceSelectionForClass applies the change itself.
                switch (selectionChange)
                {
                    case SelectionChange.Added:
                        if (SelectionBoosterDelegate != null)
                            Application.Current.Dispatcher.Invoke(SelectionBoosterDelegate, System.Windows.Threading.DispatcherPriority.Normal, hsPublicIds, true, true);
                        break;
                    case SelectionChange.Removed:
                        if (DeselectionBoosterDelegate != null)
                            Application.Current.Dispatcher.Invoke(DeselectionBoosterDelegate, System.Windows.Threading.DispatcherPriority.Normal, true, hsPublicIds);
                        break;
                    case SelectionChange.ReplaceSelectionForClass: // Same class, but different include subclasses
                        if (SelectionBoosterDelegate != null)
                            Application.Current.Dispatcher.Invoke(SelectionBoosterDelegate, System.Windows.Threading.DispatcherPriority.Normal, hsPublicIds, true, false);
                        else
                        {
                            // Iterates a copy, so handlers fired by IsSelected can change the
                            // collection without breaking the loop; each row ends up selected
                            // exactly when its PublicId is in the set.
                            foreach (var row in Rows.UnwrappedItems.ToList())
                                row.IsSelected = hsPublicIds.Contains(row.ZentafenObject.PublicId);
                        }
                        break;
                    case SelectionChange.SelectAll:
                        if (SelectionBoosterDelegate != null)
                            Application.Current.Dispatcher.Invoke(SelectionBoosterDelegate, System.Windows.Threading.DispatcherPriority.Normal, null, false, false);
                        break;
                    case SelectionChange.ClearAll:
                        if (DeselectionBoosterDelegate != null)
                            Application.Current.Dispatcher.Invoke(DeselectionBoosterDelegate, System.Windows.Threading.DispatcherPriority.Normal, false, null);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so callers cannot see a failed selection
                // update.
                Kernel32.DebugLog(ex.ToString());
            }
            finally
            {
                // Reset in finally so later row events, from the grid itself, are never reported
                // as map-originated.
                _selectionChangedFromMap = false;
            }
        }

        internal override string GetTableIconResource()
        {
            return "TableIntrasisDb";
        }

        /// <summary>
        /// Forwards only IsSelected changes, carrying the current origin flag, and stays silent
        /// while IgnoreRowSelectionChange is set.
        /// </summary>
        internal void TableRow_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == TableRow.IsSelectedProperty)
            {
                if (!IgnoreRowSelectionChange)
                    TriggerOnRowSelectionChanged(sender as TableRow, _selectionChangedFromMap);
            }
        }

        /// <summary>
        /// Builds the grid columns: a colour column first, then the columns the MemTable describes.
        /// A missing or empty table yields no columns.
        /// </summary>
        private IList<PropertyDescriptor> CreatePropertyDescriptors(MapWinGIS.ITable table)
        {
            DynamicAttributeVMs = new Dictionary<int, IDynamicAttributeViewModel>();

            var propertyDescriptors = new List<PropertyDescriptor>();

            if (table == null || table.NumRows == 0)
                return propertyDescriptors;

            // The leading "#" column reads each row's Color.
            propertyDescriptors.Add(new DynamicPropertyDescriptor("#", typeof(TableRow), typeof(Color),
                new DynamicValueGetter(delegate(object x, ZentafenDataType _) { return ((TableRow)x).Color;}),
                true));

            var memTable = _table as MemTable;
            if (memTable != null)
            {
                propertyDescriptors.AddRange(
                    memTable.CreatePropertyDescriptors(_dynamicFactory, DbSession, true));

                return propertyDescriptors;
            }

            // Same column set when the MemTable is wrapped in a TableSource; other table shapes
            // throw below.
            var tableSource = _table as TableSource;
            if (tableSource != null)
            {
                var memSource = tableSource.Table as MemTable;
                if (memSource != null)
                {
                    propertyDescriptors.AddRange(
                        memSource.CreatePropertyDescriptors(_dynamicFactory, DbSession, true));

                    return propertyDescriptors;
                }
            }

            throw new ApplicationException("TODO: Fix, if actual needed");
        }

        /// <summary>
        /// Returns -1 when no table is loaded, matching FindField's result for an absent field.
        /// </summary>
        public override int GetFieldIndex(string name)
        {
            return _table == null ? -1 : _table.FindField(name);
        }
    }
}
