/*
 * Loads a GIS attribute table from its source, matches each row to a database object through a
 * PublicId or "ZentafenId" column, and exposes the result as TableRow items with generated, typed
 * columns. Initialize resolves the session, map layer, class and subclass, and sets up the field
 * settings. RefreshTableFromSource then builds the rows, using MakeMasterTable to create join
 * tables of object and geo-object values from which the master table is built.
 * GetPropertyDescriptorsFromXMLFields turns the visible field settings into the ordered column
 * list. Map selection reaches the rows through UpdateSelectedRows, and row selection reaches a
 * linked table through TableRow_PropertyChanged. Shared state lives in GisTableData and
 * TableFieldProperties, which Init recreates after construction and after deserialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zentafen.Common;
using Zentafen.Common.Utils;
using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Db.Common.Entities;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using MapWinGIS;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Field = MapWinGIS.Field;

namespace Zentafen.Project.Tables
{
    /// <summary>
    /// The KnownType list lets the data contract serializer read and write each listed subclass
    /// wherever a GISTable is declared. A new serializable subclass needs its own entry here, or
    /// the serializer rejects it as an unknown type.
    /// </summary>
    [DataContract(Namespace = "http://schemas.example/Zentafen", Name = "GISTable")]
    [KnownType(typeof(ZentafenGISTable))]
    [KnownType(typeof(ZentafenGISLayerTable))]
    [KnownType(typeof(ZentafenDataTable))]
    [KnownType(typeof(ChildRelationsTable))]
    [KnownType(typeof(ChildRelationsLayerTable))]
    [KnownType(typeof(SummationTable))]
    [KnownType(typeof(SummationLayerTable))]
    [KnownType(typeof(SummationObjectTable))]
    [KnownType(typeof(ExternalTable))]
    [KnownType(typeof(SummarizeTable))]
    [KnownType(typeof(NorthEastLayerTable))]
    public abstract class GISTable : Tables.Table
    {
        #region Protected fields

        /// <summary>
        /// True only while UpdateSelectedRows is applying a map selection. TableRow_PropertyChanged
        /// passes it to the selection-changed triggers, so listeners can tell changes that came
        /// from the map from changes made on the rows directly.
        /// </summary>
        private bool _selectionChangedFromMap;

        /// <summary>
        /// Backing field for LinkedTable. It is not serialized itself; only the table's id is kept,
        /// through LinkedTableId.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GISTable _linkedTable;

        /// <summary>
        /// Backing field for LinkField. Its Key is the column name for this side of a link, which
        /// Link looks up by name among the row property descriptors.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private KeyValuePair<string, string> _linkField;

        #endregion

        public abstract void CloneTo(GISTable cloneTarget, ref SortedList<string, string> slTableIdMapping);

        public abstract GISTable Clone(ref SortedList<string, string> slTableIdMapping);

        /// <summary>
        /// These are the property names that the LinkedTable and LinkField setters pass to
        /// OnPropertyChanged, so bindings can compare against them instead of repeating the
        /// literals.
        /// </summary>
        public static string LinkedTableProperty => "LinkedTable";

        public static string LinkFieldProperty => "LinkField";

        /// <summary>
        /// Raised at the end of every Refresh call, including one whose reload threw and was only
        /// logged, so the event alone does not show whether the reload succeeded.
        /// </summary>
        public event EventHandler OnRefreshed;

        #region Init

        /// <summary>
        /// Both constructors end in Init. As a result, the field settings, table data and join list
        /// exist before any other member runs.
        /// </summary>
        internal GISTable()
        {
            Init();
        }

        /// <summary>
        /// Row and feature oid start values. SetupFirstOids recalculates them on every Init, and
        /// XML serialization ignores them.
        /// </summary>
        [XmlIgnore]
        public int FirstRowOid { get; protected set; }

        [XmlIgnore]
        public int FirstFtOid { get; protected set; }

        internal GISTable(IDynamicFactory dynamicFactory, string name, GisSource source, TableType tableType)
            : base(dynamicFactory, name, source, tableType)
        {
            Init();
        }

        /// <summary>
        /// Uses ??= so that values restored by deserialization, or set earlier, are kept and only
        /// missing objects are created. The oid setup runs last, after Source and the other state
        /// are in place.
        /// </summary>
        private void Init()
        {
            // Every column builder and join-table builder in this class dereferences
            // TableFieldProperties without a null check, so it must exist from here on.
            TableFieldProperties ??= new TableFieldProperties();

            GisTableData ??= new GISTableData();

            // GetTableIconResource calls Any on this list, so it must never be null.
            TableJoins ??= new List<TableJoin>();

            SetupFirstOids();
        }

        /// <summary>
        /// Init calls this on construction and after deserialization. It is public, so it can be
        /// run again once Source changes. The branches choose start values by table subtype and by
        /// the layer's SpecialLayerQuery. The Summation case is further split by whether the
        /// data-table or scene-table source carries child-relation or summation data.
        /// </summary>
        public void SetupFirstOids()
        {
            FirstRowOid = 1;
            FirstFtOid = 0;

            if (this is ExternalTable || this is Scene.ExternalSceneTable)
            {
                FirstRowOid = 0;
                FirstFtOid = 0;
            }
            else if (this is NorthEastLayerTable)
            {
                FirstRowOid = 0;
                FirstFtOid = 1;
            }
            else if (Source?.LayerDef != null)
            {
                // Null unless this table is a scene table. Only the PublicId and Summation cases
                // read it.
                var sceneTable = this as Scene.SceneTable;

                switch (Source.LayerDef.SpecialLayerQuery)
                {
                    case SpecialLayerQuery.ObjectId:
                        FirstRowOid = 1;
                        FirstFtOid = 0;
                        break;

                    case SpecialLayerQuery.Default:
                        FirstRowOid = 0;
                        FirstFtOid = 0;
                        break;

                    case SpecialLayerQuery.PublicId:
                        FirstRowOid = sceneTable != null ? 1 : 0;
                        FirstFtOid = 1;
                        break;

                    case SpecialLayerQuery.Summation:
                        var intTable = this as ZentafenDataTable;
                        if (intTable?.Source?.ChildRelationsData != null || intTable?.Source?.SummationData != null)
                        {
                            FirstRowOid = 0;
                            FirstFtOid = 1;
                        }
                        else if (sceneTable?.Source?.ChildRelationsData != null || sceneTable?.Source?.SummationData != null)
                        {
                            FirstRowOid = 0;
                            FirstFtOid = 0;
                        }
                        else
                        {
                            FirstRowOid = 1;
                            FirstFtOid = 0;
                        }
                        break;

                    case SpecialLayerQuery.InfoGroupRelation:
                        FirstRowOid = 0;
                        FirstFtOid = 0;
                        break;

                    default:
                        FirstRowOid = 1;
                        FirstFtOid = 0;
                        break;
                }
            }

            FirstRowOid = 0;
            FirstFtOid = 0;
        }


        /// <summary>
        /// The data contract serializer creates the object without running a constructor, so Init
        /// is called here to rebuild what is not serialized. Because of new, this method hides the
        /// base handler, so the base handler is called explicitly and first, before Init reads any
        /// restored state.
        /// </summary>
        [OnDeserialized]
        internal new void OnDeserializedMethod(StreamingContext context)
        {
            base.OnDeserializedMethod(context);
            Init();
        }
        #endregion

        /// <summary>
        /// This property is not a data member. After deserialization Init recreates it empty, and
        /// Initialize and RefreshTableFromSource fill it again.
        /// </summary>
        [XmlIgnore]
        public GISTableData GisTableData { get; protected set; }

        /// <summary>
        /// Serialized settings for field visibility, names and relations. Column layout, join
        /// tables and row matching all read from it.
        /// </summary>
        [DataMember]
        public TableFieldProperties TableFieldProperties { get; set; }

        [IgnoreDataMember]
        public bool HasExternalZentafenIdColumn
        {
            get
            {
                // True only when the PublicId column exists and a "ZentafenId" field comes from
                // the external source.
                return HasZentafenIdColumn && TableFieldProperties?.ExternalFields.Any(f => f.Name == "ZentafenId") == true;
            }
        }

        /// <summary>
        /// Rebuilds only the column descriptors of the current Rows from the field settings,
        /// without reloading any rows. Rows must already exist, as RefreshTableFromSource sets it.
        /// </summary>
        protected virtual void PopulatePropertyDescriptorsFromLists()
        {
            List<PropertyDescriptor> propertyDescriptors = GetPropertyDescriptorsFromXMLFields();
            Rows.ResetPropertyDescriptors(propertyDescriptors);
        }

        /// <summary>
        /// Mirrors the map layer's selection onto the rows and returns the selected shape indexes.
        /// It returns an empty set when the table has no layer, when nothing is selected, or when
        /// the layer is not valid. It throws ApplicationException when the layer is not an
        /// IFeatureLayer.
        /// </summary>
        public HashSet<int> UpdateSelectedRows(ILayer layer, int? firstOid = null)
        {
            var selectedOids = new HashSet<int>();

            // A table without a layer never reads the map selection, and no row is touched.
            if (!HasLayer)
            {
                return selectedOids;
            }

            // The as cast yields null for any other layer type, which is reported as an exception
            // rather than ignored.
            var featureLayer = layer as IFeatureLayer;
            if (featureLayer == null)
            {
                throw new ApplicationException("Failed to cast ILayer to IFeatureLayer!");
            }

            // The flag stays set for the whole update, so every IsSelected change below is
            // reported as coming from the map.
            _selectionChangedFromMap = true;

            // An empty map selection clears every row. That branch returns an empty set, as does a
            // layer that has a selection but is not valid.
            if (featureLayer.Shapefile.NumSelected == 0)
            {
                // When a deselection delegate is set, it replaces the per-row loop and receives
                // false and null.
                if (DeselectionBoosterDelegate != null)
                {
                    DeselectionBoosterDelegate(false, null);
                }
                else if (Rows != null)
                {
                    foreach (var r in Rows.UnwrappedItems)
                    {
                        r.IsSelected = false;
                    }
                }
            }
            else if (featureLayer.Valid)
            {
                Kernel32.DebugLog("Selected Layer: {0}", featureLayer.Name);

                // The selected indexes are compared with each row's Oid, so row Oids must share
                // the shape index numbering. For example, a selection of {2, 5} marks only the
                // rows whose Oid is 2 or 5 and clears all the others.
                selectedOids = featureLayer.GetSelectedIndexes();

                // When set, the selection delegate receives the whole index set and the two false
                // flags, instead of the row loop running here.
                if (SelectionBoosterDelegate != null)
                {
                    SelectionBoosterDelegate(selectedOids, false, false);
                }
                else
                {
                    // Each row is both set and cleared here, so rows that were selected before but
                    // are not in the new set lose their selection.
                    foreach (var r in Rows.UnwrappedItems)
                    {
                        r.IsSelected = selectedOids.Contains(r.Oid);
                    }
                }
            }

            // Reset after the update, so later changes made on the rows are not reported as coming
            // from the map.
            _selectionChangedFromMap = false;

            return selectedOids;
        }

        #region Linking

        [XmlIgnore]
        public bool CanLink => LinkedTable == null;

        /// <summary>
        /// Links two tables in both directions and precomputes the matching rows. Each row here is
        /// compared with every row of the other table by the values of myField.Key and
        /// otherField.Key. Matches are added to LinkedRows on both rows, so one row can link to
        /// many. For example, rows A and B here with key 7, and one row there with "7", give that
        /// row two linked rows.
        /// </summary>
        public void Link(GISTable linkTable, KeyValuePair<string, string> myField, KeyValuePair<string, string> otherField)
        {
            // Both sides are set before rows are compared, because the lookups below reach the
            // other table through LinkedTable.
            LinkedTable = linkTable;
            LinkField = myField;

            // Setting the reverse side goes through the other table's setter, so that table also
            // updates its id and raises its own change notifications.
            linkTable.LinkedTable = this;
            linkTable.LinkField = otherField;

            // Single throws when the column name is missing or appears more than once among the
            // descriptors, and that exception ends the link after both tables were already marked
            // as linked.
            PropertyDescriptor thisField = Rows.GetPropertyDescriptors().Single(p => p.Name == myField.Key);
            PropertyDescriptor otherTableField = LinkedTable.Rows.GetPropertyDescriptors().Single(p => p.Name == otherField.Key);

            // The other table's lists are reset first, because the loop below only adds to them.
            // Without the reset, matches from an earlier link would remain.
            foreach (var r in LinkedTable.Rows.UnwrappedItems)
            {
                r.LinkedRows = new List<TableRow>();
            }

            // Every pair of rows is compared, so the work grows with the product of the two row
            // counts.
            foreach (var row in Rows.UnwrappedItems)
            {
                row.LinkedRows = new List<TableRow>();
                var val = thisField.GetValue(row);

                foreach (var otherRow in LinkedTable.Rows.UnwrappedItems)
                {
                    var otherVal = otherTableField.GetValue(otherRow);

                    // The comparison goes through ToString, so values of different types with the
                    // same text match, such as an int 7 and the string "7". A null value matches
                    // only another null.
                    if (val == null && otherVal == null || otherVal != null && val != null && otherVal.ToString() == val.ToString())
                    {
                        row.LinkedRows.Add(otherRow);
                        otherRow.LinkedRows.Add(row);
                    }
                }
            }

            // Raises a change notification for IsModifiedProperty, so that establishing a link
            // shows up as a modification of this table.
            OnPropertyChanged(IsModifiedProperty);
        }

        /// <summary>
        /// Removes the link from both sides, and throws InvalidOperationException when this table
        /// is not linked. The other table is cleared first, while LinkedTable still points to it.
        /// </summary>
        public void Unlink()
        {
            if (LinkedTable == null)
            {
                throw new InvalidOperationException("Table is not linked.");
            }

            // Clearing through the other table's setter also nulls that table's LinkedTableId and
            // raises its notifications.
            LinkedTable.LinkedTable = null;
            LinkedTable.LinkField = default(KeyValuePair<string, string>);

            LinkedTable = null;
            LinkField = default(KeyValuePair<string, string>);
        }

        /// <summary>
        /// Serialized id of the linked table. The LinkedTable setter keeps it in step, and it
        /// becomes null when the link is removed.
        /// </summary>
        [DataMember]
        public string LinkedTableId { get; internal set; }

        /// <summary>
        /// Setting this property updates LinkedTableId and raises LinkedTableProperty. It does not
        /// touch the other table; Link and Unlink update both sides themselves.
        /// </summary>
        [IgnoreDataMember]
        public GISTable LinkedTable
        {
            get => _linkedTable;
            set
            {
                // Assigning the field directly skips the setter logic, so the id and the
                // notification below must follow.
                _linkedTable = value;

                // A null table gives a null id, so an unlinked table serializes no id.
                LinkedTableId = _linkedTable?.TableId;

                OnPropertyChanged(LinkedTableProperty);
            }
        }

        /// <summary>
        /// Serialized together with LinkedTableId. RefreshTableFromSource passes it back into Link
        /// to rebuild the row matches after the rows are replaced.
        /// </summary>
        [DataMember]
        public KeyValuePair<string, string> LinkField
        {
            get => _linkField;
            set
            {
                _linkField = value;
                OnPropertyChanged(LinkFieldProperty);
            }
        }

        #endregion

        #region TableJoin

        /// <summary>
        /// Serialized join definitions. GetTableIconResource shows the joint icon whenever this
        /// list has at least one entry.
        /// </summary>
        [DataMember]
        public List<TableJoin> TableJoins { get; set; }

        #endregion

        #region Methods for composing the data table from shapefile and internal

        /// <summary>
        /// Full reload: clears the joined fields and the master table, so that
        /// RefreshTableFromSource rebuilds the master table from the base table. Any exception is
        /// written to the debug log and swallowed, and OnRefreshed is raised either way.
        /// </summary>
        public void Refresh()
        {
            try
            {
                // The list is cleared in place; the null-conditional skips this step when the list
                // is null.
                TableFieldProperties.JoinedFields?.Clear();

                // The log session wraps only the reload, so the time it records covers
                // RefreshTableFromSource alone and not the event raised afterwards.
                using (new AutoLogSession("GISTable[\"{0}\"].Refresh() -> RefreshTableFromSource()", TableName))
                {
                    Kernel32.LogThreadInfo("GISTable.Refresh()");
                    // Clearing the master table is what makes RefreshTableFromSource call
                    // MakeMasterTable again. Without this step, the old master table and its join
                    // values would be reused.
                    GisTableData.MasterTable = null;
                    this.RefreshTableFromSource();
                }
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }

            // Raised outside the try, so listeners run even after a failed reload. Their own
            // exceptions are not caught here.
            OnRefreshed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Set after an external table changes. The next RefreshTableFromSource then rebuilds all
        /// field settings and clears this flag.
        /// </summary>
        internal bool ResetFieldsAfterExternalTableUpdate { get; set; }

        /// <summary>
        /// Refreshes the data of the table from its source.
        /// </summary>
        public override void RefreshTableFromSource(bool forceInMemory = false)
		{
			// The base table is reloaded only when it is missing or has no fields, and a reload
			// also drops the master table. If the reload returns null, the method returns early
			// and Rows keeps its previous contents.
			if (GisTableData.Table == null || GisTableData.Table.NumFields == 0)
			{
                using (new AutoLogSession("GISTable[\"{0}\"].RefreshTableFromSource({1}) -> ReloadSource({1})", TableName, forceInMemory))
                {
				    // ReloadSource receives forceInMemory unchanged. Its result becomes the base
				    // table that the master table and the rows are built from.
				    GisTableData.Table = ReloadSource(forceInMemory);
                }
                GisTableData.MasterTable = null;

                if (GisTableData.Table == null)
                {
                    return;
                }
            }

            // objects stays null when there is no session or no id column. That null later decides
            // whether relation fields are refreshed.
            IList<IObject> objects = null;
            List<TableRow> rows = new List<TableRow>();

            // Database objects keyed by PublicId, used to match rows to objects. SortedList.Add
            // throws on a duplicate key, so two objects with the same PublicId end the refresh
            // with an exception.
            SortedList<int, IObject> slObjects = new SortedList<int, IObject>();
            if (DbSession != null)
            {
                // Objects are loaded only for tables with an object id column. The list is
                // narrowed to the subclass if one is set, otherwise to the class, otherwise all
                // objects are used.
                if (HasZentafenIdColumn)
                {
                    if (SubClassDef != null)
                    {
                        objects = DbSession.DbFacade.ListObjectsBySubClass(SubClassDef.MetaId);
                    }
                    else if (ClassDef != null)
                    {
                        objects = DbSession.DbFacade.ListObjectsByClass(ClassDef.MetaId);
                    }
                    else
                    {
                        // With neither a class nor a subclass, every object in the database is
                        // loaded, which can be large.
                        objects = DbSession.DbFacade.ListEntitiesOfIType<IObject>().ToList();
                    }
                }

                // External scene tables get the full object list even without an id column, so
                // that rows matched through the ObjPublicId fallback below can still find their
                // objects.
                if (objects == null && this is Scene.ExternalSceneTable)
                {
                    //a bit special case
                    objects = DbSession.DbFacade.ListEntitiesOfIType<IObject>().ToList();
                }

                if (objects != null)
                {
                    foreach (var item in objects)
                    {
                        // Each object is keyed by its PublicId, which is the value compared with
                        // the id cells of the rows below.
                        slObjects.Add(item.PublicId, item);
                    }
                }
            }

            // MakeMasterTable may leave MasterTable null when no join column exists. In that case,
            // rows are read directly from the base table.
            if (GisTableData.MasterTable == null)
            {
                MakeMasterTable(slObjects);
            }
            // The master table takes precedence, so row values and field lookups use the joined
            // columns whenever a master table exists.
            ITable table = GisTableData.MasterTable ?? GisTableData.Table;
            ITable iTable = table;


            if (table == null)
            {
                throw new ApplicationException("table is null!");
            }

            IShapefile ss = GisTableData.Shapefile;

            // Normal tables look for the PublicId key first and external tables look for
            // "ZentafenId" first. Each falls back to the other name, and an external scene table
            // also tries "ObjPublicId".
            int idx = Type != TableType.ExternalTable
                ? table.FindField(TableFieldKeys.PublicId)
                : table.FindField("ZentafenId");

            // Falls back to the other id name. For example, an external table that has only a
            // PublicId column ends up using that column.
            if (idx == -1)
            {
                idx = Type == TableType.ExternalTable
                ? table.FindField(TableFieldKeys.PublicId)
                    : table.FindField("ZentafenId");
            }

            // ObjPublicId is tried only for external scene tables, and only after both other names
            // have failed.
            if (idx == -1 && this is Scene.ExternalSceneTable)
            {
                idx = table.FindField("ObjPublicId");
            }

			// Creates one TableRow per source row, in table order. A row gets its object only when
			// its id cell is not DBNull and the id is in slObjects; otherwise its object is null.
			for (int i = 0; i < iTable.NumRows; i++)
			{
				IObject iobj = null;
				if (idx != -1)
				{
					object cellValue = iTable.get_CellValue(idx, i);
					// Convert.ToInt32 throws for a cell that is not numeric, and that ends the
					// whole refresh.
					if (cellValue != DBNull.Value && slObjects.ContainsKey(Convert.ToInt32(cellValue)))
					{
						iobj = slObjects[Convert.ToInt32(cellValue)];
					}
				}

                TableRow row = new TableRow(_dynamicFactory, DbSession, new OgcFeature(ss, iTable, i), iobj);
				// Each row reports its changes to TableRow_PropertyChanged, which raises the
				// selection events and keeps a linked table in step.
				row.PropertyChanged += TableRow_PropertyChanged;
				rows.Add(row);
			}

            #region Populating external fields array

            // Field settings are fully rebuilt on first creation or after an external table
            // update. Otherwise, only the relation fields are refreshed, and only when objects
            // were loaded.
            bool reset = !IsCreated || ResetFieldsAfterExternalTableUpdate;
            if (reset)
            {
                // Only rows that found an object contribute objects to the full initialization.
                // Rows whose id matched nothing do not affect the field settings.
                TableFieldProperties.Initialize(DbSession, HasZentafenIdColumn, ClassDef, SubClassDef, this is ZentafenGISLayerTable, rows.Where(r => r.ZentafenObject != null).Select(r => r.ZentafenObject).ToList(), GisTableData.Table);
                ResetFieldsAfterExternalTableUpdate = false;
            }
            else if(objects != null)
            {
                // The true argument is passed on the refresh path, whereas Initialize passes
                // false.
                TableFieldProperties.RelationFieldsInit(DbSession, objects, true);
            }
            #endregion

            // Tables marked AsOtherDb take their external fields from the base table when none are
            // configured yet.
            if (Source?.AsOtherDb == true && TableFieldProperties.ExternalFields.Count == 0)
            {
                TableFieldProperties.InitializeExternalFields(GisTableData.Table);
            }

            // Columns are built only after the field settings are final, because the builder reads
            // them.
            List<PropertyDescriptor> propertyDescriptors = GetPropertyDescriptorsFromXMLFields();

            // Replaces the whole row source. The previous rows are no longer held by this table.
            Rows = new DynamicDataGridSource<TableRow>(rows, propertyDescriptors, true);

            // Must follow the assignment of Rows, because the date check reads its values from
            // Rows.
            CheckDateTimeFormat(propertyDescriptors);

            // Called after columns and formats are derived, so settings changed during this
            // refresh are not reported as edits.
            TableFieldProperties.ClearDirtyFlags();

            // After the rebuild, the old LinkedRows lists point to discarded rows, so the link is
            // rebuilt. A linked table with no rows is initialized if needed and loaded first, so
            // that Link has rows on both sides.
            if (LinkedTable != null)
            {
                if (LinkedTable.Rows == null)
                {
                    if (LinkedTable.DbSession == null)
                    {
                        LinkedTable.Initialize(_dynamicFactory, DbSession);
                    }
                    LinkedTable.RefreshTableFromSource();
                }
                // Relinks with the stored field pairs. Link also resets and refills LinkedRows on
                // the other table.
                Link(LinkedTable, LinkField, LinkedTable.LinkField); 
            }
        }

        /// <summary>
        /// Decides, for each date column, whether to show only the date or the date and time. A
        /// column gets the short date pattern when every DateTime has hour, minute and second at
        /// zero and every string has at most 10 characters. Null and other values are ignored, so a
        /// table with no rows gets the date-only pattern.
        /// </summary>
        internal void CheckDateTimeFormat(IEnumerable<PropertyDescriptor> propertyDescriptors)
        {
            foreach (DynamicPropertyDescriptor d in propertyDescriptors.OfType<DynamicPropertyDescriptor>().Where(pd => pd.DynamicAttributeType == typeof(DateTime)|| pd.PropertyType == typeof(DateTime?)))
            {
                // The descriptor's Tag holds the source column index that SourceRow.GetValue
                // reads.
                int index = Convert.ToInt32(d.Tag);

                var hasDate = true;
                // The scan stops at the first value that shows a time part, so a single such value
                // switches the whole column to date and time.
                foreach (var r in Rows.UnwrappedItems)
                {
                    var value = r.SourceRow.GetValue(index);

                    if (value is DateTime)
                    {
                        var v = (DateTime)value;
                        // Only hour, minute and second are checked, so a value whose only time
                        // part is milliseconds still counts as date-only.
                        if (v.Hour == 0 && v.Minute == 0 && v.Second == 0)
                        {
                            continue;
                        }

                        hasDate = false;
                        break;
                    }
                    else
                    {
                        var v = value as string;
                        // Strings are judged by length alone. A 10-character date text keeps the
                        // date-only pattern, while a 16-character text with hours and minutes does
                        // not.
                        if (!string.IsNullOrWhiteSpace(v) && v.Length > 10)
                        {
                            hasDate = false;
                            break;
                        }
                    }
                }

                // The patterns come from the current culture, so the same data can display
                // differently on machines with different culture settings.
                if (hasDate)
                {
                    d.StringFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                }
                else
                {
                    d.StringFormat = CultureInfo.CurrentCulture.DateTimeFormat.GetShortDateTimePattern();
                }
            }
        }

        /// <summary>
        /// Prepares the table once; it returns immediately when IsCreated is already set. It
        /// resolves the session, map layer, raw attribute table, class and subclass. When the raw
        /// table has a PublicId column, it loads the objects whose ids occur there and initializes
        /// the field settings from them. Finally, it hands over to the two-argument Initialize
        /// overload.
        /// </summary>
        internal void Initialize(IDynamicFactory dynamicFactory, IDbSession dbSession, IWspManager wspManager, WpfMapControl mapControl, IFeatureBasedLayer featureBaseLayer)
        {
            if (IsCreated)
            {
                return;
            }

            // HasLayer is only switched on here, never off, so a table that had a layer keeps that
            // flag.
            if (HasLayer == false)
            {
                HasLayer = featureBaseLayer != null;
            }

            if (DbSession == null)
            {
                // An existing DbaSession is reused. Any other session is replaced by one looked up
                // from its connection string and its id file name.
                DbaSession dbaSession = (dbSession as DbaSession) ?? DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);
                DbSession = dbaSession;
            }

            // The map control and feature layer are stored before the table work, so later
            // selection and plugin updates can reach the map.
            GisTableData.MapControl = mapControl;
            GisTableData.FeatureLayer = featureBaseLayer as IFeatureLayer;

            // The workspace manager is passed to the source before any source path is read below.
            Source.WspManager = wspManager;

            ITable rawTable = featureBaseLayer?.Table;
            // Without a layer table, a file geodatabase path is expected to have exactly two parts
            // separated by '|', which are passed to CreateTableFromGdb. Any other number of parts
            // leaves rawTable null.
            if (rawTable == null && MapUtils.IsFileGdbPath(Source.Path, false))
            {
                var gdbUriParts = Source.Path.Split('|');
                if (gdbUriParts.Length == 2)
                {
                    rawTable = MapUtils.CreateTableFromGdb(gdbUriParts[0], gdbUriParts[1]);
                }
            }

            IList<IObject> objects = null;

            // A subclass id takes precedence and also sets ClassDef from the subclass's class. A
            // class id alone sets only ClassDef.
            if (Source.SubClassId.HasValue)
            {
                SubClassDef = DbSession.DbFacade.Get<ISubClassDef>(Source.SubClassId.Value);
                // The class is taken from the subclass definition, so the two can never disagree.
                ClassDef = SubClassDef.Class;
            }
            else if (Source.ClassId.HasValue)
            {
                ClassDef = DbSession.DbFacade.Get<IClassDef>(Source.ClassId.Value);
            }

            // The PublicId column decides HasZentafenIdColumn. When it is absent, objects stays
            // null and the field settings are initialized without objects.
            int index = rawTable != null ? rawTable.FindField(TableFieldKeys.PublicId) : -1;
            if (index != -1 && rawTable != null)
            {
                HasZentafenIdColumn = true;
                #region Set all objects

                if (SubClassDef != null)
                {
                    objects = DbSession.DbFacade.ListObjectsBySubClass(SubClassDef.MetaId);
                }
                else if (ClassDef != null)
                {
                    objects = DbSession.DbFacade.ListObjectsByClass(ClassDef.MetaId);
                }
                else
                {
                    objects = DbSession.DbFacade.ListEntitiesOfIType<IObject>().ToList();
                }

                // Collects the distinct non-null ids of the raw table. For example, cells 4,
                // DBNull, 4 and 9 give {4, 9}, and only objects with PublicId 4 or 9 are kept.
                HashSet<int> hsPublicIds = new HashSet<int>();

                for (int i = 0; i < rawTable.NumRows; i++)
                {
                    var val = rawTable.get_CellValue(index, i);
                    if (val != DBNull.Value)
                    {
                        int intval = Convert.ToInt32(val);
                        if (!hsPublicIds.Contains(intval))
                        {
                            hsPublicIds.Add(Convert.ToInt32(val));
                        }
                    }
                }

                // The filtered list is materialized here, so later readers see a fixed list rather
                // than a query.
                objects = objects.Where((IObject obj) => hsPublicIds.Contains(obj.PublicId)).ToList();

                #endregion

                // Relation fields are initialized only when the settings flag asks for it, using
                // the filtered objects.
                if (TableFieldProperties.NeedRelationFieldsInit)
                {
                    TableFieldProperties.RelationFieldsInit(dbSession, objects, false);
                }
            }

            // A data-source string is built from the session only when the source has none yet, so
            // a stored string is kept.
            if (Source.DataSourceInfo == null)
            {
                Source.DataSourceInfo = DbUtils.BuildDataSourceString(DbSession);
            }

            // Runs for every table. When no id column was found, objects is null and
            // HasZentafenIdColumn keeps its previous value.
            TableFieldProperties.Initialize(DbSession, HasZentafenIdColumn, ClassDef, SubClassDef, this is ZentafenGISLayerTable, objects, rawTable);

            Initialize(dynamicFactory, DbSession);
        }

        /// <summary>
        /// Stores the factory used to create rows and editable column descriptors. While it is
        /// null, Text attributes fall back to plain string columns.
        /// </summary>
        internal void Initialize(IDynamicFactory dynamicFactory)
        {
            _dynamicFactory = dynamicFactory;
        }

        /// <summary>
        /// Returns the objects whose PublicId occurs in the table's PublicId column, or null when
        /// the table is null or has no such column. As a side effect, it sets HasZentafenIdColumn.
        /// </summary>
        internal IEnumerable<IObject> ListObjects(ITable table)
        {
            // A missing table and a missing column both give -1, so the single check below covers
            // both.
            int index = (table != null) ? table.FindField(TableFieldKeys.PublicId) : -1;
            if (index != -1 && table != null)
            {
                HasZentafenIdColumn = true;
                IList<IObject> objects;
                if (SubClassDef != null)
                {
                    objects = DbSession.DbFacade.ListObjectsBySubClass(SubClassDef.MetaId);
                }
                else if (ClassDef != null)
                {
                    objects = DbSession.DbFacade.ListObjectsByClass(ClassDef.MetaId);
                }
                else
                {
                    objects = DbSession.DbFacade.ListEntitiesOfIType<IObject>().ToList();
                }

                HashSet<int> hsPublicIds = new HashSet<int>();

                for (int i = 0; i < table.NumRows; i++)
                {
                    object cellValue = table.get_CellValue(index, i);
                    if (cellValue != DBNull.Value)
                    {
                        // HashSet.Add ignores repeats, so each id is kept once.
                        hsPublicIds.Add(Convert.ToInt32(cellValue));
                    }
                }

                // The result is a deferred LINQ query over the list loaded above. Filtering
                // happens each time the result is enumerated.
                return objects.Where(obj => hsPublicIds.Contains(obj.PublicId));
            }
            return null;
        }

        /// <summary>
        /// Returns the icon resource name only for tables that have at least one join, and null
        /// otherwise.
        /// </summary>
        internal override string GetTableIconResource()
        {
            if (TableJoins.Any() == false)
            {
                return null;
            }
            return "TableJoint";
        }

        /// <summary>
        /// Builds the ordered column list from the field settings. Object columns are produced only
        /// when the table has an id column and a session. Each built-in field is skipped when an
        /// external field with the same key exists. Visible external fields come first for tables
        /// that are not ZentafenDataTable, followed by ids and names, attributes, object, misc,
        /// measure and relation fields, then joined and parent-relation fields.
        /// </summary>
        public List<PropertyDescriptor> GetPropertyDescriptorsFromXMLFields()
        {
            List<PropertyDescriptor> pdFields = new List<PropertyDescriptor>();
            List<PropertyDescriptor> pdAttributes = new List<PropertyDescriptor>();
            List<PropertyDescriptor> pdMeasureFields = new List<PropertyDescriptor>();
            List<PropertyDescriptor> pdMiscFields = new List<PropertyDescriptor>();
            List<PropertyDescriptor> pdObjectFields = new List<PropertyDescriptor>();
            List<PropertyDescriptor> pdRelationFields = new List<PropertyDescriptor>();

            // Measure columns do not depend on the id column. They are added whenever they are
            // visible and are placed after the misc columns.
            if (TableFieldProperties.NCoordinate.IsVisible)
            {
                pdMeasureFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.NCoordinate, null, null));
            }

            if (TableFieldProperties.ECoordinate.IsVisible)
            {
                pdMeasureFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.ECoordinate, null, null));
            }

            if (TableFieldProperties.MaxHeight.IsVisible)
            {
                pdMeasureFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.MaxHeight, null, null));
            }

            if (TableFieldProperties.MinHeight.IsVisible)
            {
                pdMeasureFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.MinHeight, null, null));
            }

            if (TableFieldProperties.Area.IsVisible)
            {
                pdMeasureFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.Area, null, null));
            }

            if (TableFieldProperties.LengthPerimeter.IsVisible)
            {
                pdMeasureFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.LengthPerimeter, null, null));
            }

            // Everything in this block needs both the object id column and a session, because
            // labels and types are read from database definitions.
            if (HasZentafenIdColumn && DbSession != null)
            {
                #region Zentafen Id, Name etc.

                // The HaveExternalField check makes an external column with the same key replace
                // the generated one, so the value never appears twice.
                if (TableFieldProperties.Id.IsVisible && !TableFieldProperties.HaveExternalField(TableFieldKeys.PublicId))
                {
                    pdFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.Id, null));
                }

                if (TableFieldProperties.Name.IsVisible && !TableFieldProperties.HaveExternalField(TableFieldKeys.Name))
                {
                    pdFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.Name, null));
                }

                if (TableFieldProperties.Class.IsVisible && !TableFieldProperties.HaveExternalField(TableFieldKeys.Class))
                {
                    pdFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.Class, null));
                }

                if (TableFieldProperties.SubClass.IsVisible && !TableFieldProperties.HaveExternalField(TableFieldKeys.SubClass))
                {
                    pdFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.SubClass, null));
                }

                if (TableFieldProperties.CountOfGeoObjects.IsVisible && !TableFieldProperties.HaveExternalField(TableFieldKeys.CountOfGeoObjects))
                {
                    pdObjectFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.CountOfGeoObjects, null));
                }

                if (TableFieldProperties.HasBinaryAttribute.IsVisible && !TableFieldProperties.HaveExternalField(TableFieldKeys.HasBinaryAttribute))
                {
                    pdObjectFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.HasBinaryAttribute, null));
                }

                if (TableFieldProperties.HasText.IsVisible && !TableFieldProperties.HaveExternalField(TableFieldKeys.HasText))
                {
                    pdObjectFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.HasText, null));
                }

                if (TableFieldProperties.Created.IsVisible && !TableFieldProperties.HaveExternalField(TableFieldKeys.Created))
                {
                    pdObjectFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.Created, null));
                }

                if (TableFieldProperties.Creator.IsVisible && !TableFieldProperties.HaveExternalField(TableFieldKeys.Creator))
                {
                    pdObjectFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.Creator, null));
                }

                if (TableFieldProperties.LastEdited.IsVisible && !TableFieldProperties.HaveExternalField(TableFieldKeys.LastEdited))
                {
                    pdObjectFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.LastEdited, null));
                }

                if (TableFieldProperties.LastEditedBy.IsVisible && !TableFieldProperties.HaveExternalField(TableFieldKeys.LastEditedBy))
                {
                    pdObjectFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.LastEditedBy, null));
                }

                if (TableFieldProperties.Origin.IsVisible && !TableFieldProperties.HaveExternalField(TableFieldKeys.Origin))
                {
                    pdObjectFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.Origin, null));
                }

                if (TableFieldProperties.GeoInfoDerivedFrom.IsVisible && !TableFieldProperties.HaveExternalField(TableFieldKeys.GeoInfoDerivedFrom))
                {
                    pdMiscFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.GeoInfoDerivedFrom, null));
                }

                #endregion

                #region GeoObject fields

                // Geo-object columns apply only to tables with a map layer. They are filtered by
                // visibility but not by external fields.
                if (HasLayer)
                {
                    if (TableFieldProperties.GeoObjectId.IsVisible)
                    {
                        pdMiscFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.GeoObjectId, null));
                    }
                    if (TableFieldProperties.GeoObjectName.IsVisible)
                    {
                        pdMiscFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.GeoObjectName, null));
                    }
                    if (TableFieldProperties.GeoObjectTypeName.IsVisible)
                    {
                        pdMiscFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.GeoObjectTypeName, null));
                    }
                    if (TableFieldProperties.SymbolName.IsVisible)
                    {
                        pdMiscFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.SymbolName, null));
                    }
                    if (TableFieldProperties.SymbolId.IsVisible)
                    {
                        pdMiscFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.SymbolId, null));
                    }
                    if (TableFieldProperties.GeoObjectOrigin.IsVisible)
                    {
                        pdMiscFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.GeoObjectOrigin, null));
                    }
                    if (TableFieldProperties.GeoObjectCreated.IsVisible)
                    {
                        pdMiscFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.GeoObjectCreated, null));
                    }
                    if (TableFieldProperties.GeoObjectCreatedBy.IsVisible)
                    {
                        pdMiscFields.Add(GetDynamicPropertyDescriptor(TableFieldProperties.GeoObjectCreatedBy, null));
                    }
                }

                #endregion

                #region Class Attribute

                // Each visible class attribute loads its definition by key; the definition
                // supplies the label and the data type. The column binds to the Name from the
                // settings.
                if (TableFieldProperties.ClassAttributes != null)
                {
                    foreach (var ca in TableFieldProperties.ClassAttributes.Where(ca => ca.Value.IsVisible))
                    {
                        string n = ca.Value.Name;
                        IAttributeDef d = DbSession.DbFacade.Get<IAttributeDef>(ca.Key);
                        string label = d.Label;
                        pdAttributes.Add(GetDynamicPropertyDescriptor(label, d, n));
                    }
                }

                #endregion

                #region Subclass Attribute

                if (TableFieldProperties.SubClassAttributes != null)
                {
                    foreach (var sca in TableFieldProperties.SubClassAttributes.Where(ca => ca.Value.IsVisible))
                    {
                        string n = sca.Value.Name;
                        IAttributeDef d = DbSession.DbFacade.Get<IAttributeDef>(sca.Key);
                        string label = d.Label;
                        pdAttributes.Add(GetDynamicPropertyDescriptor(label, d, n));
                    }
                }

                #endregion

                #region CountOfRelations 

                // The indexer is the Name from the settings. The label is the localized text with
                // the relation type's label inserted.
                if (TableFieldProperties.CountOfParentRel != null)
                {
                    foreach (var r in TableFieldProperties.CountOfParentRel.Where(r => r.Value.IsVisible))
                    {
                        var indexer = r.Value.Name;
                        // Avoid duplication of columns
                        if (!TableFieldProperties.HaveExternalField(indexer))
                        {
                            var n = DbSession.DbFacade.Get<IRelationTypeDef>(r.Key).Label;
                            var label = string.Format(Strings.CountOfParent_0_relations, n);
                            // The -1 length argument means the descriptor carries no maximum
                            // length.
                            pdRelationFields.Add(GetDynamicPropertyDescriptor<int?>(label, indexer, -1));

                        }
                    }
                }

                if (TableFieldProperties.CountOfChildRel != null)
                {
                    foreach (var r in TableFieldProperties.CountOfChildRel.Where(r => r.Value.IsVisible))
                    {
                        var indexer = r.Value.Name;
                        // Avoid duplication of columns
                        if (!TableFieldProperties.HaveExternalField(indexer))
                        {
                            var n = DbSession.DbFacade.Get<IRelationTypeDef>(r.Key).Label;
                            var label = string.Format(Strings.CountOfChild_0_relations, n);
                            pdRelationFields.Add(GetDynamicPropertyDescriptor<int?>(label, indexer, -1));

                        }
                    }
                }
                #endregion

                #region Relation fields

				// Creating columns fo relation fields
				if (TableFieldProperties.RelationFields != null)
                {
                    // Each relation adds up to three fixed columns: id, name and subclass. Their
                    // labels combine the related class name with the relation's child text. One
                    // column is added for each visible class attribute and each visible subclass
                    // attribute.
                    foreach (RelationTableFields relationFields in TableFieldProperties.RelationFields)
                    {
                        int relDefId = relationFields.RelationDefId;
                        int clsId = relationFields.ClassDefId;

                        // Both definitions are loaded once per relation entry, before the columns
                        // that use them.
                        string clsname = DbSession.DbFacade.Get<IClassDef>(clsId).Name;
                        string relname = DbSession.DbFacade.Get<IRelationDef>(relDefId).ChildText;

                        if (relationFields.Id.IsVisible)
                        {
                            var indexer = relationFields.Id.Name;
                            var label = string.Format(Strings._0_1_IdS, clsname, relname);
                            pdRelationFields.Add(GetDynamicPropertyDescriptor<string>(label, indexer, -1));
                        }

                        if (relationFields.Name.IsVisible)
                        {
                            var indexer = relationFields.Name.Name;
                            var label = string.Format(Strings._0_1_Name, clsname, relname);
                            pdRelationFields.Add(GetDynamicPropertyDescriptor<string>(label, indexer, -1));
                        }

                        if (relationFields.Subclass.IsVisible)
                        {
                            var indexer = relationFields.Subclass.Name;
                            var label = string.Format(Strings._0_1_Subclass, clsname, relname);
                            pdRelationFields.Add(GetDynamicPropertyDescriptor<string>(label, indexer, -1));
                        }

                        foreach (var classAttribute in relationFields.ClassAttributes.Where(ca => ca.Value.IsVisible))
                        {
                            var indexer = classAttribute.Value.Name;
                            var d = DbSession.DbFacade.Get<IAttributeDef>(classAttribute.Key);
                            // An example label: class Pit, relation text "cuts" and alias Depth
                            // give "Pit (cuts) Depth".
                            var label = clsname + " (" + relname + ") " + classAttribute.Value.Alias;
                            pdRelationFields.Add(GetDynamicPropertyDescriptor(label, d, indexer));
                        }

                        // The outer key is a subclass id, whose name is inserted into the labels
                        // of that subclass's attributes.
                        foreach (var relationAttributes in relationFields.SubclassAttributesList)
                        {
                            // Subclass attribute
                            var subclassId = relationAttributes.Key;
                            var subclassname = DbSession.DbFacade.Get<ISubClassDef>(subclassId).Name;

                            foreach (var relationAttribute in relationAttributes.Value.Where(ca => ca.Value.IsVisible))
                            {
                                var indexer = relationAttribute.Value.Name;
                                var d = DbSession.DbFacade.Get<IAttributeDef>(relationAttribute.Key);
                                // Follows the same pattern with the subclass inserted: "Pit -
                                // Large (cuts) Depth".
                                var label = clsname + " - " + subclassname + " (" + relname + ") " + relationAttribute.Value.Alias;
                                pdRelationFields.Add(GetDynamicPropertyDescriptor(label, d, indexer));
                            }
                        }
                    }
                }

                #endregion

                #region InfoGroup

				if (TableFieldProperties.InfoGroupRelationFields != null)
                {
                    // Info-group columns use the info group's definition name and the relation's
                    // child text in their localized labels.
                    foreach (InfoGroupRelationTableFields infoGroupFields in TableFieldProperties.InfoGroupRelationFields)
                    {
                        int infoGroupDefId = infoGroupFields.InfoGroupId;
                        int relationDefId = infoGroupFields.RelationDefId;

                        // The name is read through the definition object of the info group.
                        string infoGroupName = DbSession.DbFacade.Get<IInfoGroupDef>(infoGroupDefId).Definition.Name;
                        string relationName = DbSession.DbFacade.Get<IRelationDef>(relationDefId).ChildText;

                        if (infoGroupFields.Id.IsVisible)
                        {
                            var indexer = infoGroupFields.Id.Name;
                            var label = string.Format(Strings.InfoGroup_0_1_idS, infoGroupName, relationName);
                            pdRelationFields.Add(GetDynamicPropertyDescriptor<string>(label, indexer, -1));
                        }

                        if (infoGroupFields.Class.IsVisible)
                        {
                            var indexer = infoGroupFields.Class.Name;
                            var label = string.Format(Strings.InfoGroup_0_1_class, infoGroupName, relationName);
                            pdRelationFields.Add(GetDynamicPropertyDescriptor<string>(label, indexer, -1));
                        }

                        if (infoGroupFields.SubClass.IsVisible)
                        {
                            var indexer = infoGroupFields.SubClass.Name;
                            var label = string.Format(Strings.InfoGroup_0_1_subclass, infoGroupName, relationName);
                            pdRelationFields.Add(GetDynamicPropertyDescriptor<string>(label, indexer, -1));
                        }
                    }
                }
                #endregion
            }
            #region External Fields

            // For data tables, the external fields sit right after the id and name columns, inside
            // pdFields.
            if (this is ZentafenDataTable)
            {
                foreach (TableField f in TableFieldProperties.ExternalFields.Where(f => f.IsVisible))
                {
                    pdFields.Add(GetDynamicPropertyDescriptor(f));
                }
            }

            #endregion

            // Sets the group order of the returned list; changing it changes the default column
            // order.
            var ret = pdFields
                .Concat(pdAttributes)
                .Concat(pdObjectFields)
                .Concat(pdMiscFields)
                .Concat(pdMeasureFields)
                .Concat(pdRelationFields).ToList();

            // Other tables get their visible external fields inserted at the front, in their own
            // order. With external fields A and B, the list starts A, B and then the groups above.
            if (this is not ZentafenDataTable)
            {
                int i = 0;
                foreach (TableField f in TableFieldProperties.ExternalFields.Where(f => f.IsVisible))
                {
                    // The index advances with each insert, so the fields keep their configured
                    // order rather than reversing.
                    ret.Insert(i++, GetDynamicPropertyDescriptor(f));
                }
            }


            #region Joined fields

            // JoinedFields and ParentRelations are iterated without a null check, so both must be
            // set.
            foreach (JoinedField joinedField in TableFieldProperties.JoinedFields.Where(f => f.IsVisible))
            {
                ret.Add(GetDynamicPropertyDescriptor(joinedField));
            }
            #endregion

            #region Parent relations

            // Counts repeats of a field name across parent relations, so that each repeat gets a
            // distinct indexer and alias.
            var countDictionary = new Dictionary<string, int>();

            foreach (var parentRelation in TableFieldProperties.ParentRelations)
            {
                foreach (var field in parentRelation.Fields)
                {
                    string indexer = field.Name;
                    string alias = field.Alias;
                    // The first use stores 0 and keeps the plain name; later uses get a suffix.
                    // For example, three parent relations that each have a field Name give Name,
                    // Name_1 and Name_2, with aliases Name, Name (1) and Name (2).
                    if (countDictionary.TryGetValue(field.Name, out var count))
                    {
                        count++;
                        indexer = $"{field.Name}_{count}";
                        alias = $"{field.Alias} ({count})";
                        countDictionary[field.Name] = count;
                    }
                    else
                    {
                        countDictionary.Add(field.Name, 0);
                    }
                    // The renamed indexer and alias override the field's own values, so repeated
                    // fields bind to distinct columns.
                    PropertyDescriptor pd = GetDynamicPropertyDescriptor(field, indexer, alias);
                    ret.Add(pd);
                }
            }
            #endregion

            return ret;
        }

        /// <summary>
        /// Maps an attribute definition to a typed column. Integers and counters become int?,
        /// decimals become double?, and dates become DateTime? with the short date format. Text
        /// attributes get an editable descriptor through the factory when one is set. Unknown data
        /// types throw NotSupportedException.
        /// </summary>
        protected PropertyDescriptor GetDynamicPropertyDescriptor(string label, IAttributeDef attributeDef, string indexer)
        {
            // Attributes that allow several values always become string columns, whatever their
            // data type.
            if (attributeDef.MultipleAllowed)
            {
                return GetDynamicPropertyDescriptor<string>(label, indexer, -1);
            }

            DynamicPropertyDescriptor p;

            switch (attributeDef.ZentafenDataType)
            {
                case ZentafenDataType.Integer:
                case ZentafenDataType.Counter:
                    return GetDynamicPropertyDescriptor<int?>(label, indexer, -1);
                case ZentafenDataType.Decimal:
                    return GetDynamicPropertyDescriptor<double?>(label, indexer, -1);
                case ZentafenDataType.Date:
                    // The date column gets the culture's short date pattern directly, with no scan
                    // of the data.
                    p = GetDynamicPropertyDescriptor<DateTime?>(label, indexer, -1);
                    p.StringFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                    return p;
                case ZentafenDataType.String:
                    return GetDynamicPropertyDescriptor<string>(label, indexer, -1);
                case ZentafenDataType.ZentafenSelection:
                    // Selection attributes pass their data type on to the descriptor builder.
                    return GetDynamicPropertyDescriptor<string>(label, indexer, -1, false, attributeDef.ZentafenDataType);
                case ZentafenDataType.BLOB:
                    return GetDynamicPropertyDescriptor<string>(label, indexer, -1, true);
                case ZentafenDataType.Text:
                    if (_dynamicFactory != null)
                    {
                        int index = GetFieldIndex(indexer);
                        // An indexer starting with "_R" makes the column read-only, and the
                        // indexer is then also passed into the value lookup.
                        bool isReadonly = indexer.StartsWith("_R");
                        // The value getter asks each row for a view model of the attribute, using
                        // the attribute's MetaId and the column index found above.
                        p = _dynamicFactory.CreateEditableDynamicPropertyDescriptor(indexer, label, typeof(TableRow), typeof(string),
                            (x, _) => ((TableRow)x).DynamicAttributeViewModel(attributeDef.MetaId, index, false, isReadonly ? indexer : null),
                            isReadonly) as DynamicPropertyDescriptor;
                    }
                    else
                    {
                        p = GetDynamicPropertyDescriptor<string>(label, indexer, -1);
                    }

                    // The as cast yields null when the factory returns a different descriptor
                    // type, and null is then returned.
                    if (p == null)
                    {
                        return null;
                    }

                    p.MaxDisplayLength = 40;
                    // Attribute lengths above 50 are kept; otherwise the limit is 5000. For
                    // example, Length 200 gives 200, while Length 30 or no length gives 5000.
                    p.MaxLength = attributeDef.Length.HasValue && attributeDef.Length.Value > 50 ? attributeDef.Length.Value : 5000;
                    return p;
                default:
                    throw new NotSupportedException("ZentafenDataType '" + attributeDef.DataType + "' is not supported in tables.");
            }
        }

        /// <summary>
        /// Maps a table field type to a nullable column type. The name and alias arguments override
        /// the field's own, as for renamed parent-relation columns. Only string columns carry a
        /// maximum length, which is -1 when the field has none. Any other data type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected PropertyDescriptor GetDynamicPropertyDescriptor(ITableField field, string name = null, string alias = null)
        {
            switch (field.DataType)
            {
                case TableFieldDataType.Short:
                    return GetDynamicPropertyDescriptor<short?>(alias ?? field.Alias, name ?? field.Name, -1);
                case TableFieldDataType.Int:
                    return GetDynamicPropertyDescriptor<int?>(alias ?? field.Alias, name ?? field.Name, -1);
                case TableFieldDataType.Single:
                    return GetDynamicPropertyDescriptor<float?>(alias ?? field.Alias, name ?? field.Name, -1);
                case TableFieldDataType.Double:
                    return GetDynamicPropertyDescriptor<double?>(alias ?? field.Alias, name ?? field.Name, -1);
                case TableFieldDataType.String:
                    return GetDynamicPropertyDescriptor<string>(alias ?? field.Alias, name ?? field.Name, field.MaxLength ?? -1);
                case TableFieldDataType.DateTime:
                    return GetDynamicPropertyDescriptor<DateTime?>(alias ?? field.Alias, name ?? field.Name, -1);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Looks up a name in the master table, else the layer table, else the base table, and
        /// returns -1 when none of these exists.
        /// </summary>
        public override int GetFieldIndex(string name)
        {
            int index;
            ITable table = GisTableData.MasterTable ?? GisTableData.LayerTable;
            if (table != null)
            {
                // When the master or layer table exists, only that table is searched, even if the
                // base table has the name.
                index = table.FindField(name);
            }
            else if (GisTableData.Table != null)
            {
                index = GisTableData.Table.FindField(name);
            }
            else
            {
                index = -1;
            }

            if (index == -1 && table != null)
            {
                // A miss in the master or layer table writes that table's fields through
                // DumpFieldsEx, with the name as context. A miss in the base table does not.
                table.DumpFieldsEx("GetFieldIndex(" + name + ")");
            }

            return index;
        }

        /// <summary>
        /// Turns a row's IsSelected change into a selection event, then updates a linked table.
        /// Each row there becomes selected exactly when one of its LinkedRows is selected, and an
        /// event is raised for a linked row only when its state actually changed.
        /// </summary>
        protected void TableRow_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == TableRow.IsSelectedProperty)
            {
                // The flag passed here tells listeners whether the change came from
                // UpdateSelectedRows.
                TriggerOnRowSelectionChanged(sender as TableRow, _selectionChangedFromMap);
            }

            // Rows with IsLinking set were changed by this synchronization, so their changes are
            // not passed on again. This stops the two tables from updating each other without end.
            if (LinkedTable != null && e.PropertyName == TableRow.IsSelectedProperty && ((TableRow)sender).IsLinking == false)
            {
                foreach (var item in LinkedTable.Rows.UnwrappedItems)
                {
                    // The flag is set before IsSelected changes, so that row's handler in the
                    // linked table sees it, and it is cleared afterwards.
                    item.IsLinking = true;
                    bool selected = item.LinkedRows.Any(r => r.IsSelected);
                    var changeProperty = !(item.IsSelected == selected);
                    item.IsSelected = selected;
                    item.IsLinking = false;
                    if (changeProperty)
                    {
                        TriggerOnRowSelectionChanged(LinkedTable, item, _selectionChangedFromMap);
                    }
                }
            }
        }
        #endregion

        #region Master table related

        /// <summary>
        /// Sets ClassDef when all objects share the first object's class. Sets SubClassDef when
        /// they also share its subclass and ignoreSubClass is false. Both start as null, and an
        /// empty list leaves both null. For example, class/subclass pairs 5/1, 5/2 and 5/1 set only
        /// ClassDef; any object of class 6 stops the scan and leaves both null.
        /// </summary>
        protected void ProcessObjectEqualityAndSetupLists(IList<IObject> objects, bool ignoreSubClass)
        {
            ClassDef = null;
            SubClassDef = null;

            bool allObjectsAreSameClass = objects.Any();
            bool allObjectsAreSameSubClass = objects.Any();

            int? firstlyClassProcessed = null;
            int? firstlySubClassProcessed = null;

            // Set once, to the first object; every later object is compared with that first one.
            IObject lastProcessed = null;
            foreach (var rootGeoObject in objects)
            {
                if (lastProcessed == null)
                {
                    lastProcessed = rootGeoObject;
                    firstlyClassProcessed = lastProcessed.ClassId;
                    firstlySubClassProcessed = lastProcessed.SubClassId;
                }
                else
                {
                    // A different class also rules out a shared subclass, so the scan stops.
                    if (rootGeoObject.ClassId != firstlyClassProcessed)
                    {
                        allObjectsAreSameClass = false;
                        allObjectsAreSameSubClass = false;
                        break;
                    }

                    // A different subclass does not stop the scan, because a later object may
                    // still differ in class.
                    if (rootGeoObject.SubClassId != firstlySubClassProcessed)
                    {
                        allObjectsAreSameSubClass = false;
                    }
                }
            }

            if (allObjectsAreSameClass)
            {
                ClassDef = objects.First().Class;
            }

            if (allObjectsAreSameSubClass && !ignoreSubClass)
            {
                SubClassDef = objects.First().SubClass;
            }
        }

        /// <summary>
        /// True when the base table already has a column with the field's name, so the join table
        /// does not duplicate base columns. A missing base table counts as not having the column.
        /// </summary>
        private bool BaseTableHaveField(TableField field)
        {
            if (GisTableData.Table == null)
            {
                return false;
            }
            return GisTableData.Table.FindField(field.Name) != -1;
        }

        /// <summary>
        /// Builds the PublicId and geo-object join tables and then the master table from them. The
        /// join column is PublicId or "ZentafenId", in the same order as RefreshTableFromSource,
        /// and summation tables may also use "Rel_Id". With no join column it returns and
        /// MasterTable stays null.
        /// </summary>
        protected void MakeMasterTable(SortedList<int, IObject> slObjects)
        {
            // The distinct non-null join ids of the base table; these become the rows of a new
            // PublicId join table.
            HashSet<int> hsIds = new HashSet<int>();
            var joinindex = Type != TableType.ExternalTable
                ? GisTableData.Table.FindField(TableFieldKeys.PublicId)
                : GisTableData.Table.FindField("ZentafenId");

            if (joinindex == -1)
            {
                joinindex = Type == TableType.ExternalTable
                    ? GisTableData.Table.FindField(TableFieldKeys.PublicId)
                    : GisTableData.Table.FindField("ZentafenId");
            }

            #region Join field for Summation Tables

            if (joinindex == -1)
            {
                if (this is SummationTable || this is SummationLayerTable)
                {
                    // Summation tables may join on Rel_Id when neither id column exists. If Rel_Id
                    // is missing too, no master table is built.
                    joinindex = GisTableData.Table.FindField("Rel_Id");
                }

                if (joinindex == -1)
                {
                    return;
                }
            }
            #endregion

            var t = GisTableData.Table;
            for (int i = 0; i < t.NumRows; i++)
            {
                object cellValue = t.get_CellValue(joinindex, i);
                // A DBNull join cell adds nothing. Any other value goes through Convert.ToInt32,
                // which throws for a value that is not numeric.
                if (cellValue != DBNull.Value)
                {
                    hsIds.Add(Convert.ToInt32(cellValue));
                }
            }

            // Both join tables are stored before BuildMasterTable is called with this table, and
            // either may be null. Each builder first reads the join table already stored, so an
            // earlier one is reused and adjusted rather than rebuilt.
            GisTableData.PublicIdJoinTable = BuildPublicIdTable(hsIds.ToList(), slObjects);
            GisTableData.GeoObjectIdJoinTable = BuildGeoObjectIdTable();

            // The builder receives the session, this table and the object list; its result becomes
            // the master table used for rows.
            var master = GisTableData.BuildMasterTable(DbSession, this, slObjects);
            GisTableData.MasterTable = master;
        }

        /// <summary>
        /// Builds or updates the table of object values keyed by PublicId. An existing join table
        /// keeps its matching columns, loses unwanted ones and gains missing ones; otherwise a new
        /// table is built with one row per id. Returns null when there is no id column, when
        /// nothing is wanted and no table exists, or when any step throws, which is logged.
        /// </summary>
        private ITable BuildPublicIdTable(IList<int> publicIds, SortedList<int, IObject> slObjects)
        {
            if (!HasZentafenIdColumn)
            {
                return null;
            }

            ITable retVal;

            try
            {
                #region Which fields do we want this join table to contain?

                List<string> wantedFields = new List<string>();

                // Name, class and subclass are wanted only when the base table lacks them; the
                // other object fields are wanted whenever they are visible.
                if (TableFieldProperties.Name?.IsVisible == true && !BaseTableHaveField(TableFieldProperties.Name))
                {
                    wantedFields.Add(TableFieldProperties.Name.Name);
                }
                if (TableFieldProperties.Class?.IsVisible == true && !BaseTableHaveField(TableFieldProperties.Class))
                {
                    wantedFields.Add(TableFieldProperties.Class.Name);
                }
                if (TableFieldProperties.SubClass?.IsVisible == true && !BaseTableHaveField(TableFieldProperties.SubClass))
                {
                    wantedFields.Add(TableFieldProperties.SubClass.Name);
                }

                // These columns are never in the base table, so only visibility decides whether
                // they are wanted.
                if (TableFieldProperties.CountOfGeoObjects?.IsVisible == true)
                {
                    wantedFields.Add(TableFieldProperties.CountOfGeoObjects.Name);
                }
                if (TableFieldProperties.HasBinaryAttribute?.IsVisible == true)
                {
                    wantedFields.Add(TableFieldProperties.HasBinaryAttribute.Name);
                }
                if (TableFieldProperties.HasText?.IsVisible == true)
                {
                    wantedFields.Add(TableFieldProperties.HasText.Name);
                }
                if (TableFieldProperties.Created?.IsVisible == true)
                {
                    wantedFields.Add(TableFieldProperties.Created.Name);
                }
                if (TableFieldProperties.Creator?.IsVisible == true)
                {
                    wantedFields.Add(TableFieldProperties.Creator.Name);
                }
                if (TableFieldProperties.Origin?.IsVisible == true)
                {
                    wantedFields.Add(TableFieldProperties.Origin.Name);
                }
                if (TableFieldProperties.LastEdited?.IsVisible == true)
                {
                    wantedFields.Add(TableFieldProperties.LastEdited.Name);
                }
                if (TableFieldProperties.LastEditedBy?.IsVisible == true)
                {
                    wantedFields.Add(TableFieldProperties.LastEditedBy.Name);
                }

                // Relation count columns are wanted by the names stored in the settings; each
                // visible relation type adds one.
                if (TableFieldProperties.CountOfParentRel != null)
                {
                    wantedFields.AddRange(TableFieldProperties.CountOfParentRel.Values.Where(cpr => cpr.IsVisible).Select(cpr => cpr.Name));
                }

                if (TableFieldProperties.CountOfChildRel != null)
                {
                    wantedFields.AddRange(TableFieldProperties.CountOfChildRel.Values.Where(cpr => cpr.IsVisible).Select(cpr => cpr.Name));
                }
                #endregion

                List<string> fieldNames = new List<string>();
                List<string> unwantedFieldNames = new List<string>();

                #region Find out what is given, what do we want, what to remove from given table

                // Columns already in the existing table are struck from wantedFields, so only
                // missing ones are added below. The PublicId key column is never removed.
                if (GisTableData.PublicIdJoinTable != null)
                {
                    for (int i = 0; i < GisTableData.PublicIdJoinTable.NumFields; i++)
                    {
                        Field fld = GisTableData.PublicIdJoinTable.get_Field(i);
                        fieldNames.Add(fld.Name);
                    }


                    foreach (string name in fieldNames.Where(name => name != TableFieldKeys.PublicId))
                    {
                        if (!wantedFields.Contains(name))
                        {
                            unwantedFieldNames.Add(name);
                        }
                        else
                        {
                            wantedFields.Remove(name);
                        }
                    }
                }

                else if (wantedFields.Count == 0)
                {
                    // With no existing table and nothing wanted, no join table is needed at all.
                    return null;
                }
                #endregion

                // Each deleted field's COM object is released before the next lookup.
                if (unwantedFieldNames.Count > 0 && GisTableData.PublicIdJoinTable != null)
                {
                    foreach (string name in unwantedFieldNames)
                    {
                        int index = GisTableData.PublicIdJoinTable.FindField(name);
                        Field fld = GisTableData.PublicIdJoinTable.get_Field(index);
                        GisTableData.PublicIdJoinTable.EditDeleteField(index, MapCallback.Instance);
                        fld.ReleaseComObject();
                    }
                    // A full collection runs once after all deletions, not once per field.
                    GC.Collect();
                }

                #region make ret

                SortedList<int, int> parentRelationIndexes = new SortedList<int, int>();
                SortedList<int, int> childRelationIndexes = new SortedList<int, int>();

                SortedList<int, string> slUserIds = new SortedList<int, string>();
                HashSet<int> hsBinaries = new HashSet<int>();
                HashSet<int> hsText = new HashSet<int>();
                SortedList<int, SortedList<int,int >> parentRelationCounts = new SortedList<int, SortedList<int, int>>();
                SortedList<int, SortedList<int, int>> childRelationCounts = new SortedList<int, SortedList<int, int>>();
                SortedList<int, DateTimeInfo> slCreateInfo = new SortedList<int, DateTimeInfo>();
                SortedList<int, DateTimeInfo> slEditInfo = new SortedList<int, DateTimeInfo>();
                SortedList<int, int> slOrigins = new SortedList<int, int>();

                // Each index is -1 when its column is not wanted, and the fill loops skip those
                // columns.
                int indexName, indexClassName, indexSubClassName, indexCountOfGeoObjects, indexHasBinaryAttribute, indexHasText;
                int indexCreated, indexCreator, indexLastEdited, indexLastEditedBy, indexOrigin;

                ITable retFinal = GisTableData.PublicIdJoinTable;

                // For a new table, PublicId is always column 0 and each wanted field gets the next
                // position in the list as its index.
                if (retFinal == null)
                {
                    #region new one

                    List<GisTableField> fields = new List<GisTableField>();
                    // The key column is added unconditionally, so the new table always has a
                    // PublicId column to join on.
                    GisTableField ntf = new GisTableField(TableFieldKeys.PublicId, Strings.ZentafenId, FieldType.INTEGER_FIELD);
                    fields.Add(ntf);

                    indexName = AddFieldIfWanted(ref fields, wantedFields, TableFieldKeys.Name, Strings.Name, FieldType.STRING_FIELD);
                    indexClassName = AddFieldIfWanted(ref fields, wantedFields, TableFieldKeys.Class, Strings.Class, FieldType.STRING_FIELD);
                    indexSubClassName = AddFieldIfWanted(ref fields, wantedFields, TableFieldKeys.SubClass, Strings.Subclass, FieldType.STRING_FIELD);

                    indexCountOfGeoObjects = AddFieldIfWanted(ref fields, wantedFields, TableFieldKeys.CountOfGeoObjects, Strings.CountOfGeoObjects, FieldType.INTEGER_FIELD);
                    indexHasBinaryAttribute = AddFieldIfWanted(ref fields, wantedFields, TableFieldKeys.HasBinaryAttribute, Strings.HasBinaryAttribute, FieldType.STRING_FIELD);
                    indexHasText = AddFieldIfWanted(ref fields, wantedFields, TableFieldKeys.HasText, Strings.HasText, FieldType.STRING_FIELD);

                    if (TableFieldProperties.CountOfParentRel != null)
                    {
                        foreach (var relTypeId in TableFieldProperties.CountOfParentRel.Keys)
                        {
                            var key = TableFieldKeys.GetCountOfParentRelFieldKey(relTypeId);
                            var alias = string.Format(Strings.CountOfParent_0_relations, DbSession.DbFacade.Get<IRelationTypeDef>(relTypeId).Label);
                           
                            var propIndex = AddFieldIfWanted(ref fields, wantedFields, key, alias, FieldType.INTEGER_FIELD);
                            // For a new table, every configured relation type gets an entry, which
                            // is -1 when its column is not wanted.
                            parentRelationIndexes.Add(relTypeId, propIndex);
                        }
                    }

                    if (TableFieldProperties.CountOfChildRel != null)
                    {
                        foreach (var relTypeId in TableFieldProperties.CountOfChildRel.Keys)
                        {
                            var key = TableFieldKeys.GetCountOfChildRelFieldKey(relTypeId);
                            var alias = string.Format(Strings.CountOfChild_0_relations, DbSession.DbFacade.Get<IRelationTypeDef>(relTypeId).Label);
                      
                            var propIndex = AddFieldIfWanted(ref fields, wantedFields, key, alias, FieldType.INTEGER_FIELD);
                            childRelationIndexes.Add(relTypeId, propIndex);
                        }
                    }

                    // Lookup sets and counts are loaded from the database only for columns that
                    // exist. They are narrowed to the source class when ClassId is above 0, and
                    // are unfiltered otherwise.
                    if (indexHasBinaryAttribute != -1)
                    {
                        hsBinaries = DbSession.DbFacade.ListObjectsWithBlobAttributes(this.Source.ClassId > 0 ? this.Source.ClassId : null);
                    }

                    if (indexHasText != -1)
                    {
                        hsText = DbSession.DbFacade.ListObjectsWithFreeTextAttributes(this.Source.ClassId > 0 ? this.Source.ClassId : null);
                    }

                    if (parentRelationIndexes.Count > 0)
                    {
                        parentRelationCounts = DbSession.DbFacade.ListObjectParentRelationCounts(this.Source.ClassId > 0 ? this.Source.ClassId : null);
                    }
                    if (childRelationIndexes.Count > 0)
                    {
                        childRelationCounts = DbSession.DbFacade.ListObjectChildRelationCounts(this.Source.ClassId > 0 ? this.Source.ClassId : null);
                    }

                    indexCreated = AddFieldIfWanted(ref fields, wantedFields, TableFieldKeys.Created, Strings.Created, FieldType.DATE_FIELD);
                    indexCreator = AddFieldIfWanted(ref fields, wantedFields, TableFieldKeys.Creator, Strings.Creator, FieldType.STRING_FIELD);
                    indexLastEdited = AddFieldIfWanted(ref fields, wantedFields, TableFieldKeys.LastEdited, Strings.LastEdited, FieldType.DATE_FIELD);
                    indexLastEditedBy = AddFieldIfWanted(ref fields, wantedFields, TableFieldKeys.LastEditedBy, Strings.LastEditedBy, FieldType.STRING_FIELD);

                    indexOrigin = AddFieldIfWanted(ref fields, wantedFields, TableFieldKeys.Origin, Strings.Origin, FieldType.INTEGER_FIELD);
                    #region DateTimeInfos
                    if (indexCreated != -1 || indexCreator != -1)
                    {
                        // Creation info serves both the Created and Creator columns, so one query
                        // covers both.
                        slCreateInfo = DbSession.DbFacade.ListObjectCreateInfo(this.Source.ClassId > 0 ? this.Source.ClassId : null, false);
                    }

                    if (indexLastEdited != -1 || indexLastEditedBy != -1)
                    {
                        slEditInfo = DbSession.DbFacade.ListObjectLastEditInfo(this.Source.ClassId > 0 ? this.Source.ClassId : null);
                    }

                    // User display names are fetched once per user id across creation and edit
                    // info, so a user who appears in both is queried only once.
                    foreach (var userInfo in slCreateInfo.Values.Union(slEditInfo.Values))
                    {
                        if (!slUserIds.ContainsKey(userInfo.UserId))
                        {
                            var user = DbSession.DbFacade.Get<IObject>(userInfo.UserId);
                            slUserIds.Add(userInfo.UserId, user.DisplayName());
                        }
                    }
                    #endregion

                    // A new GUID per call gives each empty table a distinct context name.
                    var context = $"PublicIdTable_{Guid.NewGuid():N}";
                    retFinal = TableDataUtils.MakeEmptyTable(fields, context);

                    #endregion
                }
                else
                {
                    #region Some attributes are just missing
                    // An existing table with nothing missing is returned unchanged, and its cell
                    // values are not rewritten.
                    if (wantedFields.Count == 0)
                    {
                        return retFinal;
                    }

                    #region add the fields we want now
                    indexName = AddFieldIfWanted(ref retFinal, wantedFields, TableFieldKeys.Name, Strings.Name, FieldType.STRING_FIELD);
                    indexClassName = AddFieldIfWanted(ref retFinal, wantedFields, TableFieldKeys.Class, Strings.Class, FieldType.STRING_FIELD);
                    indexSubClassName = AddFieldIfWanted(ref retFinal, wantedFields, TableFieldKeys.SubClass, Strings.Subclass, FieldType.STRING_FIELD);

                    indexCountOfGeoObjects = AddFieldIfWanted(ref retFinal, wantedFields, TableFieldKeys.CountOfGeoObjects, Strings.CountOfGeoObjects, FieldType.INTEGER_FIELD);
                    indexHasBinaryAttribute = AddFieldIfWanted(ref retFinal, wantedFields, TableFieldKeys.HasBinaryAttribute, Strings.HasBinaryAttribute, FieldType.STRING_FIELD);
                    indexHasText = AddFieldIfWanted(ref retFinal, wantedFields, TableFieldKeys.HasText, Strings.HasText, FieldType.STRING_FIELD);

                    if(TableFieldProperties.CountOfParentRel != null)
                    {
                        foreach (var relTypeId in TableFieldProperties.CountOfParentRel.Keys)
                        {
                            var key = TableFieldKeys.GetCountOfParentRelFieldKey(relTypeId);
                            var alias = string.Format(Strings.CountOfParent_0_relations, DbSession.DbFacade.Get<IRelationTypeDef>(relTypeId).Label);
              
                            var propIndex = AddFieldIfWanted(ref retFinal, wantedFields, key, alias, FieldType.INTEGER_FIELD);
                            // Only relation columns added now get an index, so the fill loop below
                            // writes counts only for those.
                            if (propIndex != -1)
                            {
                                parentRelationIndexes.Add(relTypeId, propIndex);
                            }
                        }
                    }
  
                    if( TableFieldProperties.CountOfChildRel != null)
                    {
                        foreach (var relTypeId in TableFieldProperties.CountOfChildRel.Keys)
                        {
                            var key = TableFieldKeys.GetCountOfChildRelFieldKey(relTypeId);
                            var alias = string.Format(Strings.CountOfChild_0_relations, DbSession.DbFacade.Get<IRelationTypeDef>(relTypeId).Label);
               
                            var propIndex = AddFieldIfWanted(ref retFinal, wantedFields, key, alias, FieldType.INTEGER_FIELD);
                            if (propIndex != -1)
                            {
                                childRelationIndexes.Add(relTypeId, propIndex);
                            }
                        }
                    }

                    if (indexHasBinaryAttribute != -1)
                    {
                        hsBinaries = DbSession.DbFacade.ListObjectsWithBlobAttributes(this.Source.ClassId > 0 ? this.Source.ClassId : null);
                    }

                    if (indexHasText != -1)
                    {
                        hsText = DbSession.DbFacade.ListObjectsWithFreeTextAttributes(this.Source.ClassId > 0 ? this.Source.ClassId : null);
                    }

                    if (parentRelationIndexes.Count > 0)
                    {
                        parentRelationCounts = DbSession.DbFacade.ListObjectParentRelationCounts(this.Source.ClassId > 0 ? this.Source.ClassId : null);
                    }
                    if (childRelationIndexes.Count > 0)
                    {
                        childRelationCounts = DbSession.DbFacade.ListObjectChildRelationCounts(this.Source.ClassId > 0 ? this.Source.ClassId : null);
                    }

                    indexCreated = AddFieldIfWanted(ref retFinal, wantedFields, TableFieldKeys.Created, Strings.Created, FieldType.DATE_FIELD);
                    indexCreator = AddFieldIfWanted(ref retFinal, wantedFields, TableFieldKeys.Creator, Strings.Creator, FieldType.STRING_FIELD);
                    indexLastEdited = AddFieldIfWanted(ref retFinal, wantedFields, TableFieldKeys.LastEdited, Strings.LastEdited, FieldType.DATE_FIELD);
                    indexLastEditedBy = AddFieldIfWanted(ref retFinal, wantedFields, TableFieldKeys.LastEditedBy, Strings.LastEditedBy, FieldType.STRING_FIELD);
                    
                    indexOrigin = AddFieldIfWanted(ref retFinal, wantedFields, TableFieldKeys.Origin, Strings.Origin, FieldType.INTEGER_FIELD);
                    #region DateTimeInfos
                    if (indexCreated != -1 || indexCreator != -1)
                    {
                        slCreateInfo = DbSession.DbFacade.ListObjectCreateInfo(this.Source.ClassId > 0 ? this.Source.ClassId : null, false);
                    }

                    if (indexLastEdited != -1 || indexLastEditedBy != -1)
                    {
                        slEditInfo = DbSession.DbFacade.ListObjectLastEditInfo(this.Source.ClassId > 0 ? this.Source.ClassId : null);
                    }

                    foreach (var userInfo in slCreateInfo.Values.Union(slEditInfo.Values))
                    {
                        if (!slUserIds.ContainsKey(userInfo.UserId))
                        {
                            var user = DbSession.DbFacade.Get<IObject>(userInfo.UserId);
                            slUserIds.Add(userInfo.UserId, user.DisplayName());
                        }
                    }
                    #endregion
                    #endregion
                    #endregion
                }

                int publicIndex = retFinal.FindField(TableFieldKeys.PublicId);

                // A new table gets one row per id. An object not in slObjects gives an empty name,
                // class and subclass and a null object count, while the yes/no and relation count
                // columns are still filled from the id.
                if (GisTableData.PublicIdJoinTable == null)
                {
                    foreach (int publicId in publicIds)
                    {
                        int row = 0;
                        retFinal.EditInsertRow(ref row);

                        retFinal.EditCellValue(publicIndex, row, publicId);

                        // Ids from the base table with no loaded object still get a row here,
                        // unlike the existing-table path below, which throws for them.
                        var obj = slObjects.ContainsKey(publicId) ? slObjects[publicId] : null;

                        if (indexName != -1)
                        {
                            retFinal.EditCellValue(indexName, row, obj != null ? obj.Name : string.Empty);
                        }

                        if (indexClassName != -1)
                        {
                            retFinal.EditCellValue(indexClassName, row, obj != null ? obj.ClassName : string.Empty);
                        }

                        if (indexSubClassName != -1)
                        {
                            retFinal.EditCellValue(indexSubClassName, row, obj != null ? obj.SubClassName : string.Empty);
                        }

                        if (indexCountOfGeoObjects != -1)
                        {
                            // The null-conditional writes a null count when the object is missing.
                            retFinal.EditCellValue(indexCountOfGeoObjects, row, obj?.GeoRels.Count);
                        }

                        if (indexHasBinaryAttribute != -1)
                        {
                            retFinal.EditCellValue(indexHasBinaryAttribute, row, hsBinaries.Contains(publicId) ? Strings.Yes : Strings.No);
                        }

                        if (indexHasText != -1)
                        {
                            retFinal.EditCellValue(indexHasText, row, hsText.Contains(publicId) ? Strings.Yes : Strings.No);
                        }

                        if (TableFieldProperties.CountOfParentRel != null)
                        {
                            // Counts default to 0 when the id or the relation type has no entry.
                            // For example, an object with two parent relations of type 3 and none
                            // of type 4 gets 2 and 0.
                            foreach (var relTypeId in TableFieldProperties.CountOfParentRel.Where(r => r.Value.IsVisible).Select(s => s.Key))
                            {
                                var count = (parentRelationCounts.ContainsKey(publicId) && parentRelationCounts[publicId].ContainsKey(relTypeId)) ? parentRelationCounts[publicId][relTypeId] : 0;
                                retFinal.EditCellValue(parentRelationIndexes[relTypeId], row, count);
                            }
                        }

                        if (TableFieldProperties.CountOfChildRel != null)
                        {
                            foreach (var relTypeId in TableFieldProperties.CountOfChildRel.Where(r => r.Value.IsVisible).Select(s => s.Key))
                            {
                                var count = (childRelationCounts.ContainsKey(publicId) && childRelationCounts[publicId].ContainsKey(relTypeId)) ? childRelationCounts[publicId][relTypeId] : 0;
                                retFinal.EditCellValue(childRelationIndexes[relTypeId], row, count);
                            }
                        }

                        // A missing entry leaves the timestamp and user cells null, rather than
                        // empty strings.
                        var createdInfo = slCreateInfo.ContainsKey(publicId) ? slCreateInfo[publicId] : null;
                        var editInfo = slEditInfo.ContainsKey(publicId) ? slEditInfo[publicId] : null;

                        if (indexCreated != -1)
                        {
                            retFinal.EditCellValue(indexCreated, row, createdInfo?.Timestamp);
                        }

                        if (indexCreator != -1)
                        {
                            retFinal.EditCellValue(indexCreator, row, createdInfo != null && slUserIds.ContainsKey(createdInfo.UserId) ? slUserIds[createdInfo.UserId] : null);
                        }

                        if (indexLastEdited != -1)
                        {
                            retFinal.EditCellValue(indexLastEdited, row, editInfo?.Timestamp);
                        }

                        if (indexLastEditedBy != -1)
                        {
                            retFinal.EditCellValue(indexLastEditedBy, row, editInfo != null && slUserIds.ContainsKey(editInfo.UserId) ? slUserIds[editInfo.UserId] : null);
                        }


                        // Origin ids are resolved to the origin object's PublicId and cached by
                        // origin id. A lookup that returns null is not cached, and the cell stays
                        // null.
                        if (indexOrigin != -1)
                        {
                            object origin = null;
                            if (obj?.Origin != null)
                            {
                                if (!slOrigins.ContainsKey(obj.Origin.Value))
                                {
                                    var originObj = DbSession.DbFacade.Get<IObject>(obj.Origin.Value);
                                    if (originObj != null)
                                    {
                                        slOrigins.Add(obj.Origin.Value, originObj.PublicId);
                                        origin = originObj.PublicId;
                                    }
                                }
                                else
                                {
                                    origin = slOrigins[obj.Origin.Value];
                                }
                            }
                            retFinal.EditCellValue(indexOrigin, row, origin);
                        }
                    }
                }
                else
                {
                    // On an existing table, every row must have its object in slObjects; otherwise
                    // an ApplicationException is thrown, and the catch below turns it into a
                    // logged null result.
                    for (int row = 0; row < retFinal.NumRows; row++)
                    {
                        // The id is read back from the table's own key column, so the rows keep
                        // the order of the existing table.
                        int publicId = Convert.ToInt32(retFinal.get_CellValue(publicIndex, row));
                        if (!slObjects.ContainsKey(publicId))
                        {
                            throw new ApplicationException($"Table rows does not have object with PublicId: {publicId}");
                        }

                        IObject obj = slObjects[publicId];

                        if (indexName != -1)
                        {
                            retFinal.EditCellValue(indexName, row, obj != null ? obj.Name : string.Empty);
                        }
                        if (indexClassName != -1)
                        {
                            retFinal.EditCellValue(indexClassName, row, obj != null ? obj.ClassName : string.Empty);
                        }
                        if (indexSubClassName != -1)
                        {
                            retFinal.EditCellValue(indexSubClassName, row, obj != null ? obj.SubClassName : string.Empty);
                        }
                        if (indexCountOfGeoObjects != -1)
                        {
                            retFinal.EditCellValue(indexCountOfGeoObjects, row, obj.GeoRels.Count);
                        }
                        if (indexHasBinaryAttribute != -1)
                        {
                            retFinal.EditCellValue(indexHasBinaryAttribute, row, hsBinaries.Contains(publicId) ? Strings.Yes : Strings.No);
                        }
                        if (indexHasText != -1)
                        {
                            retFinal.EditCellValue(indexHasText, row, hsText.Contains(publicId) ? Strings.Yes : Strings.No);
                        }

                        if (TableFieldProperties.CountOfParentRel != null)
                        {
                            // Only relation types with an index recorded above are written.
                            foreach (var relTypeId in TableFieldProperties.CountOfParentRel.Keys.Where(parentRelationIndexes.ContainsKey))
                            {
                                var count = parentRelationCounts.ContainsKey(obj.PublicId) && parentRelationCounts[obj.PublicId].ContainsKey(relTypeId) ? parentRelationCounts[obj.PublicId][relTypeId] : 0;
                                retFinal.EditCellValue(parentRelationIndexes[relTypeId], row, count);
                            }
                        }
                        if (TableFieldProperties.CountOfChildRel != null)
                        {
                            foreach (var relTypeId in TableFieldProperties.CountOfChildRel.Keys.Where(childRelationIndexes.ContainsKey))
                            {
                                var count = childRelationCounts.ContainsKey(obj.PublicId) && childRelationCounts[obj.PublicId].ContainsKey(relTypeId) ? childRelationCounts[obj.PublicId][relTypeId] : 0;
                                retFinal.EditCellValue(childRelationIndexes[relTypeId], row, count);

                            }
                        }

                        var createdInfo = slCreateInfo.ContainsKey(publicId) ? slCreateInfo[publicId] : null;
                        var editInfo = slEditInfo.ContainsKey(publicId) ? slEditInfo[publicId] : null;

                        if (indexCreated != -1)
                        {
                            retFinal.EditCellValue(indexCreated, row, createdInfo?.Timestamp);
                        }

                        if (indexCreator != -1)
                        {
                            retFinal.EditCellValue(indexCreator, row, createdInfo != null && slUserIds.ContainsKey(createdInfo.UserId) ? slUserIds[createdInfo.UserId] : null);
                        }

                        if (indexLastEdited != -1)
                        {
                            retFinal.EditCellValue(indexLastEdited, row, editInfo?.Timestamp);
                        }

                        if (indexLastEditedBy != -1)
                        {
                            retFinal.EditCellValue(indexLastEditedBy, row, editInfo != null && slUserIds.ContainsKey(editInfo.UserId) ? slUserIds[editInfo.UserId] : null);
                        }

                        if (indexOrigin != -1)
                        {
                            object origin = null;
                            if (obj?.Origin != null)
                            {
                                if (!slOrigins.ContainsKey(obj.Origin.Value))
                                {
                                    var originObj = DbSession.DbFacade.Get<IObject>(obj.Origin.Value);
                                    if (originObj != null)
                                    {
                                        slOrigins.Add(obj.Origin.Value, originObj.PublicId);
                                        origin = originObj.PublicId;
                                    }
                                }
                                else
                                {
                                    origin = slOrigins[obj.Origin.Value];
                                }
                            }
                            retFinal.EditCellValue(indexOrigin, row, origin);
                        }

                    }
                }

                retVal = retFinal;

                #endregion
            }
            catch (Exception e)
            {
                // Any failure is logged and null is returned, and MakeMasterTable then stores null
                // for this join table.
                Kernel32.DebugLog(e.ToString());
                retVal = null;
            }
            return retVal;
        }

        /// <summary>
        /// Builds or updates the join table of geo-object values keyed by the geo object's
        /// PublicId. It follows the same keep, delete and add rules as BuildPublicIdTable, for the
        /// visible geo-object fields. A new table holds one row for every geo object in the
        /// database, not only those of this table. Returns null when nothing is wanted and no table
        /// exists, or when a logged exception occurs.
        /// </summary>
        private ITable BuildGeoObjectIdTable()
        {
            ITable retVal;

            try
            {
                #region Which fields do we want this join table to contain?
                var wantedFields = new List<string>();

                if (TableFieldProperties.GeoObjectName?.IsVisible == true)
                {
                    wantedFields.Add(TableFieldProperties.GeoObjectName.Name);
                }

                if (TableFieldProperties.GeoObjectTypeName?.IsVisible == true)
                {
                    wantedFields.Add(TableFieldProperties.GeoObjectTypeName.Name);
                }

                if (TableFieldProperties.SymbolName?.IsVisible == true)
                {
                    wantedFields.Add(TableFieldProperties.SymbolName.Name);
                }

                if (TableFieldProperties.GeoObjectOrigin?.IsVisible == true)
                {
                    wantedFields.Add(TableFieldProperties.GeoObjectOrigin.Name);
                }
                if (TableFieldProperties.GeoObjectCreated?.IsVisible == true)
                {
                    wantedFields.Add(TableFieldProperties.GeoObjectCreated.Name);
                }
                if (TableFieldProperties.GeoObjectCreatedBy?.IsVisible == true)
                {
                    wantedFields.Add(TableFieldProperties.GeoObjectCreatedBy.Name);
                }
                #endregion

                var fieldNames = new List<string>();
                var unwantedFieldNames = new List<string>();

                #region Find out what is given, what do we want, what to remove from given table

                // The GeoObjectId key column is kept, and existing wanted columns are struck from
                // the wanted list.
                if (GisTableData.GeoObjectIdJoinTable != null)
                {
                    for (int i = 0; i < GisTableData.GeoObjectIdJoinTable.NumFields; i++)
                    {
                        Field fld = GisTableData.GeoObjectIdJoinTable.get_Field(i);
                        fieldNames.Add(fld.Name);
                    }

                    foreach (string name in fieldNames.Where(name => name != TableFieldKeys.GeoObjectId))
                    {
                        if (!wantedFields.Contains(name))
                        {
                            unwantedFieldNames.Add(name);
                        }
                        else
                        {
                            wantedFields.Remove(name);
                        }
                    }
                }

                else if (wantedFields.Count == 0)
                {
                    // With no existing table and nothing wanted, no geo-object join table is
                    // built.
                    return null;
                }
                #endregion

                // unwantedFieldNames is filled only when an existing table is present, so the
                // table here is never null.
                if (unwantedFieldNames.Count > 0)
                {
                    foreach (string name in unwantedFieldNames)
                    {
                        int index = GisTableData.GeoObjectIdJoinTable.FindField(name);
                        GisTableData.GeoObjectIdJoinTable.EditDeleteField(index, MapCallback.Instance);
                    }
                    // Unused COM objects are cleaned up before the collection, because the deleted
                    // fields were not released one by one.
                    Marshal.CleanupUnusedObjectsInCurrentContext();
                    GC.Collect();
                }

                #region make ret

                SortedList<int, int> slOrigins = new SortedList<int, int>();
                SortedList<int, string> slUserIds = new SortedList<int, string>();
                SortedList<int, DateTimeInfo> slCreateInfo = new SortedList<int, DateTimeInfo>();

                int indexName, indexTypeName, indexSymbolName, indexOrigin, indexCreated, indexCreatedBy;

                ITable retFinal = GisTableData.GeoObjectIdJoinTable;

                // For a new table, GeoObjectId is column 0 and the wanted fields follow in list
                // order.
                if (retFinal == null)
                {
                    #region new ret

                    List<GisTableField> fields = new List<GisTableField>();

                    fields.Add(new GisTableField(TableFieldKeys.GeoObjectId, Strings.GeoObjectId, FieldType.INTEGER_FIELD));

                    indexName = AddFieldIfWanted(ref fields, wantedFields, TableFieldKeys.GeoObjectName, Strings.GeoObjectName, FieldType.STRING_FIELD);
                    indexTypeName = AddFieldIfWanted(ref fields, wantedFields, TableFieldKeys.GeoObjectTypeName, Strings.GeoObjectTypeName, FieldType.STRING_FIELD);
                    indexSymbolName = AddFieldIfWanted(ref fields, wantedFields, TableFieldKeys.SymbolName, Strings.SymbolName, FieldType.STRING_FIELD);

                    indexOrigin = AddFieldIfWanted(ref fields, wantedFields, TableFieldKeys.GeoObjectOrigin, Strings.GeoObjectOrigin, FieldType.INTEGER_FIELD);
                    indexCreated = AddFieldIfWanted(ref fields, wantedFields, TableFieldKeys.GeoObjectCreated, Strings.GeoObjectCreated, FieldType.DATE_FIELD);
                    indexCreatedBy = AddFieldIfWanted(ref fields, wantedFields, TableFieldKeys.GeoObjectCreatedBy, Strings.GeoObjectCreatedBy, FieldType.STRING_FIELD);

                    #region set up lists needed for processing

                    // Origins arrive as a single id map from the database.
                    if (indexOrigin != -1)
                    {
                        slOrigins = DbSession.DbFacade.ListOriginIds();
                    }

                   
                    if (indexCreated != -1 || indexCreatedBy != -1)
                    {
                        // Creation info is requested with the flag set to true here, whereas
                        // BuildPublicIdTable passes false.
                        slCreateInfo = DbSession.DbFacade.ListObjectCreateInfo(this.Source.ClassId > 0 ? this.Source.ClassId : null, true);
                    }

                    foreach (var userInfo in slCreateInfo.Values)
                    {
                        if (!slUserIds.ContainsKey(userInfo.UserId))
                        {
                            var user = DbSession.DbFacade.Get<IObject>(userInfo.UserId);
                            slUserIds.Add(userInfo.UserId, user.DisplayName());
                        }
                    }

                    #endregion

                    var context = $"GeoObjIdTable_{Guid.NewGuid():N}";
                    retFinal = TableDataUtils.MakeEmptyTable(fields, context);

                    #endregion
                }
                else
                {
                    #region Some attributes are just missing

                    // An existing table with nothing missing is returned unchanged.
                    if (wantedFields.Count == 0)
                    {
                        return retFinal;
                    }

                    indexName = AddFieldIfWanted(ref retFinal, wantedFields, TableFieldKeys.GeoObjectName, Strings.GeoObjectName, FieldType.STRING_FIELD);
                    indexTypeName = AddFieldIfWanted(ref retFinal, wantedFields, TableFieldKeys.GeoObjectTypeName, Strings.GeoObjectTypeName, FieldType.STRING_FIELD);
                    indexSymbolName = AddFieldIfWanted(ref retFinal, wantedFields, TableFieldKeys.SymbolName, Strings.SymbolName, FieldType.STRING_FIELD);

                    indexOrigin = AddFieldIfWanted(ref retFinal, wantedFields, TableFieldKeys.GeoObjectOrigin, Strings.GeoObjectOrigin, FieldType.INTEGER_FIELD);
                    indexCreated = AddFieldIfWanted(ref retFinal, wantedFields, TableFieldKeys.GeoObjectCreated, Strings.GeoObjectCreated, FieldType.DATE_FIELD);
                    indexCreatedBy = AddFieldIfWanted(ref retFinal, wantedFields, TableFieldKeys.GeoObjectCreatedBy, Strings.GeoObjectCreatedBy, FieldType.STRING_FIELD);

                    #region set up lists needed for processing

                    if (indexOrigin != -1)
                    {
                        slOrigins = DbSession.DbFacade.ListOriginIds();
                    }

                    if (indexCreated != -1 || indexCreatedBy != -1)
                    {
                        slCreateInfo = DbSession.DbFacade.ListObjectCreateInfo(this.Source.ClassId > 0 ? this.Source.ClassId : null, true);
                    }

                    foreach (var userInfo in slCreateInfo.Values)
                    {
                        if (!slUserIds.ContainsKey(userInfo.UserId))
                        {
                            var user = DbSession.DbFacade.Get<IObject>(userInfo.UserId);
                            slUserIds.Add(userInfo.UserId, user.DisplayName());
                        }
                    }

                    #endregion

                    #endregion
                }

                var geoObjIdIdx = retFinal.FindField(TableFieldKeys.GeoObjectId);

                if (GisTableData.GeoObjectIdJoinTable == null)
                {
                    #region Set cell values
                    // Rows are keyed by the PublicId of each geo object's own object. Unknown
                    // creators give an empty string, and unknown origins give null.
                    foreach (var geoObj in this.DbSession.DbFacade.ListEntitiesOfIType<IGeoObject>())
                    {
                        int row = 0;
                        retFinal.EditInsertRow(ref row);

                        var geoObjIdVal = geoObj.Object.PublicId;
                        retFinal.EditCellValue(geoObjIdIdx, row, geoObjIdVal);

                        // Creation info is looked up by the same PublicId used as the row key.
                        var timeInfo = slCreateInfo.ContainsKey(geoObjIdVal) ? slCreateInfo[geoObjIdVal] : null;

                        if (indexName != -1)
                        {
                            retFinal.EditCellValue(indexName, row, geoObj.Object.Name);
                        }

                        if (indexTypeName != -1)
                        {
                            retFinal.EditCellValue(indexTypeName, row, geoObj.Meta.Definition.Name);
                        }

                        if (indexSymbolName != -1)
                        {
                            retFinal.EditCellValue(indexSymbolName, row, geoObj.Symbol?.Definition.Name);
                        }

                        if (indexOrigin != -1)
                        {
                            retFinal.EditCellValue(indexOrigin, row, geoObj.Object.Origin != null && slOrigins.ContainsKey(geoObj.Object.Origin.Value) ? slOrigins[geoObj.Object.Origin.Value] : null);
                        }

                        if (indexCreated != -1)
                        {
                            retFinal.EditCellValue(indexCreated, row, timeInfo?.Timestamp);
                        }

                        if (indexCreatedBy != -1)
                        {
                            retFinal.EditCellValue(indexCreatedBy, row, timeInfo != null && slUserIds.ContainsKey(timeInfo.UserId) ? slUserIds[timeInfo.UserId] : string.Empty);
                        }
                    }
                    #endregion
                }
                else
                {
                    #region Set cell values

                    var geoObjects = this.DbSession.DbFacade.ListEntitiesOfIType<IGeoObject>();
                    // SortedList.Add throws on a repeated PublicId, which the catch turns into a
                    // null result.
                    var geoObjectMap = new SortedList<int, IGeoObject>();
                    foreach (var geoObj in geoObjects)
                    {
                        geoObjectMap.Add(geoObj.Object.PublicId, geoObj);
                    }

                    for (int row = 0; row < retFinal.NumRows; row++)
                    {
                        // A row whose id has no geo object throws, and the catch then drops the
                        // existing table.
                        var geoObj = geoObjectMap.ContainsKey(Convert.ToInt32(retFinal.get_CellValue(geoObjIdIdx, row))) ? geoObjectMap[Convert.ToInt32(retFinal.get_CellValue(geoObjIdIdx, row))] : null;

                        if (geoObj == null)
                        {
                            throw new ApplicationException($"Table rows does not have geoObject with GeoObject.PublicId: {Convert.ToInt32(retFinal.get_CellValue(geoObjIdIdx, row))}");
                        }

                        // Creation info is keyed by the object's PublicId, the same value as the
                        // row's key.
                        var timeInfo = slCreateInfo.ContainsKey(geoObj.Object.PublicId) ? slCreateInfo[geoObj.Object.PublicId] : null;
                        var obj = geoObj.Object;

                        if (indexName != -1)
                        {
                            retFinal.EditCellValue(indexName, row, obj != null ? obj.Name : string.Empty);
                        }
                        if (indexTypeName != -1)
                        {
                            retFinal.EditCellValue(indexTypeName, row, geoObj.Meta.Definition.Name);
                        }
                        if (indexSymbolName != -1)
                        {
                            retFinal.EditCellValue(indexSymbolName, row, geoObj.Symbol?.Definition.Name);
                        }

                        if (indexOrigin != -1)
                        {
                            // Missing origins are written as DBNull.Value here, whereas the
                            // new-table path writes null.
                            retFinal.EditCellValue(indexOrigin, row, 
                                geoObj.Object.Origin != null && slOrigins.ContainsKey(geoObj.Object.Origin.Value) ? 
                                slOrigins[geoObj.Object.Origin.Value] : DBNull.Value);
                        }
                        if (indexCreated != -1)
                        {
                            retFinal.EditCellValue(indexCreated, row, timeInfo?.Timestamp);
                        }
                        if (indexCreatedBy != -1)
                        {
                            retFinal.EditCellValue(indexCreatedBy, row, 
                                timeInfo != null && slUserIds.ContainsKey(timeInfo.UserId) ? 
                                slUserIds[timeInfo.UserId] : string.Empty);
                        }
                    }

                    #endregion
                }

                retVal = retFinal;

                #endregion
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
                retVal = null;
            }
            return retVal;
        }

        /// <summary>
        /// Adds the field to the list only when it is wanted, and returns its index, which is its
        /// position. With PublicId already at 0, a wanted Name returns 1; an unwanted field returns
        /// -1 and adds nothing.
        /// </summary>
        public static int AddFieldIfWanted(ref List<GisTableField> fields, List<string> wantedFields, string internalName, string aliasName, FieldType fieldType)
        {
            // The match is exact, so the internal name must equal the Name from the settings that
            // was put into wantedFields.
            if (wantedFields.Contains(internalName))
            {
                var field = new GisTableField(internalName, aliasName, fieldType);
                fields.Add(field);
                return fields.Count - 1;
            }
            return -1;
        }

        /// <summary>
        /// Adds the column to the live table, with precision and width derived from the field type,
        /// and sets its alias. Returns the index that EditAddField reports, or -1 when the field is
        /// not wanted.
        /// </summary>
        public static int AddFieldIfWanted(ref ITable table, List<string> wantedFields, string internalName, string aliasName, FieldType fieldType)
        {
            if (wantedFields.Contains(internalName))
            {
                // The alias is set on the field object after the column exists, because
                // EditAddField takes only the internal name.
                int idx = table.EditAddField(internalName, fieldType, fieldType.ToPrecision(), fieldType.ToWidth());
                table.get_Field(idx).Alias = aliasName;
                return idx;
            }
            return -1;
        }

        /// <summary>
        /// Unconditional form of AddFieldIfWanted for a field list.
        /// </summary>
        public static int AddField(ref List<GisTableField> fields, string internalName, string aliasName, FieldType fieldType)
        {
            var field = new GisTableField(internalName, aliasName, fieldType);
            fields.Add(field);
            return fields.Count - 1;
        }

        /// <summary>
        /// Unconditional form of AddFieldIfWanted for a live table.
        /// </summary>
        public static int AddField(ref ITable table, string internalName, string name, FieldType fieldType)
        {
            int idx = table.EditAddField(internalName, fieldType, fieldType.ToPrecision(), fieldType.ToWidth());
            table.get_Field(idx).Alias = name;
            return idx;
        }

        #endregion

        #region Plugins

        /// <summary>
        /// Replaces the map layer's shapefile with the one behind the master table of the matching
        /// layer in the view. It returns without change when this table has no feature layer, no
        /// view layer matches, or that layer's master table is not a TableSource. With doRefresh,
        /// it first reloads this table and reads the master table again. Exceptions are logged and
        /// swallowed.
        /// </summary>
        public void UpdatePluginForLayer(GisViewContent gisViewContent, bool doRefresh = true)
        {
            try
            {
                if (GisTableData.FeatureLayer == null)
                {
                    return;
                }

                // Layers are matched with MapUtils.IsLayersEqual rather than by reference.
                var gl = gisViewContent.Layers.FirstOrDefault(layer => MapUtils.IsLayersEqual(layer.Layer, GisTableData.FeatureLayer));

                // The as cast leaves newTable null for any master table that is not a TableSource,
                // and the method then stops.
                var newTable = gl?.GISTable.GisTableData.MasterTable as TableSource;

                if(newTable ==null)  return;

                if (doRefresh)
                {
                    // After the reload, the master table is read again, because Refresh replaces
                    // it.
                    Refresh();
                    newTable = gl.GISTable.GisTableData.MasterTable as TableSource;
                    if (newTable == null) return;
                }

                // The Key values are labels written onto the old shapefile, the master table and
                // the new shapefile before the swap.
                var oldShapefile = GisTableData.MapControl.Map.get_Shapefile(GisTableData.FeatureLayer.LayerHandle);
                oldShapefile.Key = "oldShapefile";

                gl.GISTable.GisTableData.MasterTable.Key = "MasterTable.Key";
                newTable.Shapefile.Key = "new Shapefile";
                GisTableData.FeatureLayer.UpdateShapefile(newTable.Shapefile, null, null);
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
        }

        #endregion
    
        /// <summary>
        /// The program's name for HasZentafenIdColumn: the table has a column with the object ids.
        /// </summary>
        public bool HasExternalIntrasisIdColumn => HasZentafenIdColumn;
    }
}
