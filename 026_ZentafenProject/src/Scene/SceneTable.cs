/*
 * Builds and maintains the attribute table shown for a scene layer. A table either owns its data
 * or wraps a summation or child-relations table. When it owns its data, RefreshTableFromSource
 * calls ReloadSource to run a layer SQL query into an in-memory table, loads the project's objects
 * by subclass, by class or all of them, and pairs each table row with the object whose PublicId
 * matches the row's id column. When it wraps, it rebuilds the wrapped table's underlying data,
 * refreshes that table and adopts its Rows and TableFieldProperties. Row-selection events from the
 * wrapped table are re-raised through this table's own trigger, and Clone and CloneTo copy
 * settings while recording old-to-new table ids in a shared mapping.
 */
using MapWinGIS;
using System;
using System.Linq;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.DataAccess;
using Zentafen.Project.Tables;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using NetTopologySuite.Geometries;
using Zentafen.Db.Common.Entities;
using Table = Zentafen.Project.Tables.Table;

namespace Zentafen.Project.Scene
{
    /// <summary>
    /// Attribute table behind a scene layer. It either builds its own rows from a layer query plus
    /// the project's objects, or wraps an ZentafenDataTable (summation or child relations) and
    /// shares its rows and field properties.
    /// </summary>
    [Serializable]
    [DataContract(Name = "SceneTable", Namespace = "http://www.zalmerex.se/Intrasis")]
    public class SceneTable : BaseSceneTable
    {
        /// <summary>
        /// Column metadata filled by SqlQueryToOgrLayer in the Selection/GeoObjects branch of
        /// ReloadSource; it stays null on every other path, so GetGeometryIndex then returns -1.
        /// </summary>
        private List<Column> _columns;

        /// <summary>
        /// Leaves all state unset; Clone assigns the fields itself, and deserialized instances get
        /// their missing collections from Init through OnDeserializedMethod.
        /// </summary>
        internal SceneTable() { }

        /// <summary>
        /// Self-built table: resolves class and subclass definitions from the layer definition,
        /// registers itself on the layer if no table is there yet, and loads its rows before
        /// returning.
        /// </summary>
        public SceneTable(SceneLayer sceneLayer, IDbSession dbSession, GisSource source, IDynamicFactory dynamicFactory)
          : base(dynamicFactory, sceneLayer.Name, source, TableType.SceneTable)
        {
            SceneLayer = sceneLayer;
            // A DbSession is swapped for the DbaSession obtained from its connection string and
            // IdfFile name; other session types pass through unchanged.
            if (dbSession is DbSession networkdbSession)
                dbSession = DbaSession.GetDbaSession(dbSession.ConnectionString, networkdbSession.IdfFile.FileName);
            if (dbSession != null && SceneLayer.LayerDef != null)
            {
                // Ids of zero or less mean no filter, so the definition stays null and the refresh
                // may fall back to listing all objects.
                if (SceneLayer.LayerDef.ClassId > 0)
                    ClassDef = dbSession.DbFacade.Get<IClassDef>(SceneLayer.LayerDef.ClassId);
                if (SceneLayer.LayerDef.SubClassId > 0)
                    SubClassDef = dbSession.DbFacade.Get<ISubClassDef>(SceneLayer.LayerDef.SubClassId);
            }
            if (SceneLayer.LayerDef is { SpecialLayerQuery: >= SpecialLayerQuery.Default and <= SpecialLayerQuery.GeoObjects })
                HasZentafenIdColumn = source.AsOtherDb;
            OnRowSelectionChanged += GisTable_OnRowSelectionChanged;
            HasLayer = true;
            DbSession = dbSession;
            HasZentafenIdColumn = true;
            // Rows starts as an empty grid source so it is never null, even when the refresh below
            // returns early because ReloadSource produced no table.
            Rows = new DynamicDataGridSource<TableRow>(new List<TableRow>(), new List<PropertyDescriptor>());
            // Only the first table built for a layer registers itself; an existing registration is
            // kept.
            if (sceneLayer.SceneTable == null)
                sceneLayer.SceneTable = this;
            RefreshTableFromSource();
        }

        /// <summary>
        /// Wrapping constructor: no rows are loaded here, they appear on the first
        /// RefreshTableFromSource call; selection changes in the wrapped table are forwarded.
        /// </summary>
        public SceneTable(SceneLayer sceneLayer, ChildRelationsLayerTable childRelationsLayerTable, IDbSession dbSession, GisSource source, IDynamicFactory dynamicFactory)
          : base(dynamicFactory, sceneLayer.Name, source, TableType.SceneTable)
        {
            SceneLayer = sceneLayer;
            ZentafenDataTable = childRelationsLayerTable;
            ZentafenDataTable.OnRowSelectionChanged += GisTable_OnRowSelectionChanged;
            HasLayer = true;
            DbSession = dbSession;
        }

        /// <summary>
        /// Same as the child-relations constructor but for a summation table; its data is rebuilt
        /// during refresh only when filtered objects exist.
        /// </summary>
        public SceneTable(SceneLayer sceneLayer, SummationLayerTable summationLayerTable, IDbSession dbSession, GisSource source, IDynamicFactory dynamicFactory)
          : base(dynamicFactory, sceneLayer.Name, source, TableType.SceneTable)
        {
            SceneLayer = sceneLayer;
            ZentafenDataTable = summationLayerTable;
            ZentafenDataTable.OnRowSelectionChanged += GisTable_OnRowSelectionChanged;
            HasLayer = true;
            DbSession = dbSession;
        }


        /// <summary>
        /// The data member name differs from the property name; changing it would stop earlier
        /// serialized projects from restoring this value.
        /// </summary>
        [DataMember(Name = "IntrasisDataTable")]
        public ZentafenDataTable ZentafenDataTable { get; set; }

        /// <summary>
        /// Rebuilds Rows and field properties from the wrapped table when there is one, otherwise
        /// from a fresh query plus the database objects.
        /// </summary>
        public sealed override void RefreshTableFromSource(bool forceInMemory = false)
        {
            // The old native table is deleted before any reload so repeated refreshes do not leave
            // it allocated.
            if (GisTableData.Table != null)
                MapUtils.DeleteTable(GisTableData.Table, true);
            if (ZentafenDataTable != null)
            {
                HasZentafenIdColumn = ZentafenDataTable.HasZentafenIdColumn;
                if (ZentafenDataTable.GisTableData.Table != null)
                    MapUtils.DeleteTable(ZentafenDataTable.GisTableData.Table, true);
                ZentafenDataTable.GisTableData.Table = null;
                if (ZentafenDataTable is SummationLayerTable summationLayerTable)
                {
                    // Summation data is rebuilt only when filtered objects exist: entities are
                    // unloaded, result lists reset, entities reloaded, the filter rerun and sums
                    // recomputed in that order, since each step consumes the previous one's
                    // output.
                    if (summationLayerTable.Source.SummationData.FilteredObjects != null && summationLayerTable.Source.SummationData.FilteredObjects.Any())
                    {
                        summationLayerTable.Source.SummationData.UnLoadEntities();
                        summationLayerTable.Source.SummationData.ObjectSummations = new List<ObjectSummationData>();
                        summationLayerTable.Source.SummationData.FilteredObjects = new List<IObject>();
                        summationLayerTable.Source.SummationData.LoadEntities(summationLayerTable.DbSession);
                        summationLayerTable.Source.SummationData.RunObjectFilter(summationLayerTable.DbSession, null);
                        summationLayerTable.Source.SummationData.PerformSummation(summationLayerTable.DbSession);
                        summationLayerTable.FromRefreshLayer = true;
                    }
                }
                else if (ZentafenDataTable is ChildRelationsLayerTable childRelationsLayerTable)
                {
                    // A missing input object only shows a message; its data is not reloaded, yet
                    // the wrapped table is still refreshed below from what it already holds.
                    if (childRelationsLayerTable.ChildRelationsData.InputObjectIsMissing)
                    {
                        childRelationsLayerTable.ChildRelationsData.ShowInputObjectMissingMessage();
                    }
                    else if (childRelationsLayerTable.ChildRelationsData.InputObjects != null && childRelationsLayerTable.ChildRelationsData.InputObjects.Any())
                    {
                        childRelationsLayerTable.ChildRelationsData.UnLoadEntities();
                        childRelationsLayerTable.ChildRelationsData.LoadEntities(childRelationsLayerTable.DbSession);
                        childRelationsLayerTable.ChildRelationsData.GetChildRelations(true);
                        childRelationsLayerTable.FromRefreshLayer = true;
                    }
                }
                // After the wrapped table rebuilds, this table shares the same Rows and
                // TableFieldProperties objects, so changes made through either are seen by both.
                ZentafenDataTable.RefreshTableFromSource(forceInMemory);
                Rows = ZentafenDataTable.Rows;
                TableFieldProperties = ZentafenDataTable.TableFieldProperties;
                // If the first row's Oid is above FirstRowOid, every row's Oid is shifted down by
                // one; e.g. FirstRowOid 0 and a first Oid of 1 turns Oids 1,2,3 into 0,1,2. With
                // no rows firstOid is null, the comparison is false and nothing shifts.
                var firstOid = Rows.UnwrappedItems.FirstOrDefault()?.Oid;
                if (FirstRowOid < firstOid)
                    foreach (var row in (IEnumerable<TableRow>)Rows.UnwrappedItems)
                        row.AdjustOid(-1);
            }
            else
            {
                // The log session brackets the reload, recording the table name and the
                // forceInMemory flag.
                using (new AutoLogSession("SceneTable[\"{0}\"].RefreshTableFromSource({1}) -> ReloadSource({1})", TableName, forceInMemory))
                {
                    GisTableData.Table = ReloadSource(forceInMemory);
                    // The master table is deleted unless it is the same table as the new one, and
                    // the reference is cleared either way, so a new master table is made further
                    // down on every refresh.
                    if (!MapUtils.IsTablesEqual(GisTableData.Table, GisTableData.MasterTable))
                        MapUtils.DeleteTable(GisTableData.MasterTable, true);
                    GisTableData.MasterTable = null;
                    // A null table (no layer definition, an unsupported query type or an exception
                    // caught in ReloadSource) leaves Rows as they were.
                    if (GisTableData.Table == null)
                        return;
                }
                var tableRowList = new List<TableRow>();
                var sortedList = new SortedList<int, IObject>();
                // The source's subclass id wins over its class id, and ClassDef is taken from that
                // subclass so the two match; both overwrite what the constructor resolved.
                if (Source.SubClassId.HasValue)
                {
                    SubClassDef = DbSession.DbFacade.Get<ISubClassDef>(Source.SubClassId.Value);
                    ClassDef = SubClassDef.Class;
                }
                else if (Source.ClassId.HasValue)
                {
                    ClassDef = DbSession.DbFacade.Get<IClassDef>(Source.ClassId.Value);
                }
                IList<IObject> objects;
                if (SubClassDef != null)
                    objects = DbSession.DbFacade.ListObjectsBySubClass(SubClassDef.MetaId);
                else if (ClassDef != null)
                    objects = DbSession.DbFacade.ListObjectsByClass(ClassDef.MetaId);
                else
                    objects = DbSession.DbFacade.ListEntitiesOfIType<IObject>().ToList();
                if (objects == null)
                    throw new ApplicationException("No objects loaded!");
                // Objects are keyed by PublicId for row matching; SortedList.Add throws if two
                // objects share a PublicId.
                foreach (IObject iobject in (IEnumerable<IObject>)objects)
                    sortedList.Add(iobject.PublicId, iobject);
                // MasterTable was cleared above, so it is rebuilt here from the keyed objects, and
                // the lookup below reads it in preference to Table.
                if (GisTableData.MasterTable == null)
                    MakeMasterTable(sortedList);
                ITable table = GisTableData.MasterTable ?? GisTableData.Table;
                // Non-external tables look for the PublicId key column first and "IntrasisId"
                // second; external tables search in the opposite order. Index -1 means neither
                // exists.
                int index = Type != TableType.ExternalTable ? table.FindField(TableFieldKeys.PublicId) : table.FindField("IntrasisId");
                if (index == -1)
                    index = Type == TableType.ExternalTable ? table.FindField(TableFieldKeys.PublicId) : table.FindField("IntrasisId");
                if (index != -1)
                    HasZentafenIdColumn = true;
                // Every native row becomes a TableRow, matched or not; an unmatched row carries a
                // null object. Convert.ToInt32 turns a null cell into 0 and throws on non-numeric
                // text.
                for (var row = 0; row < table.NumRows; ++row)
                {
                    IObject intrasisObject = null;
                    if (index != -1)
                    {
                        var publicId = Convert.ToInt32(table.CellValue[index, row]);
                        if (sortedList.TryGetValue(publicId, out var iobject))
                            intrasisObject = iobject;
                    }
                    // The feature is bound to the shapefile, the table chosen above and the row
                    // index.
                    var tablerow = new TableRow(_dynamicFactory, DbSession, new OgcFeature(GisTableData.Shapefile, table, row), intrasisObject);
                    tablerow.PropertyChanged += new PropertyChangedEventHandler(TableRow_PropertyChanged);
                    tableRowList.Add(tablerow);
                }
                // Relation fields receive the full object list, not only the matched objects.
                if (TableFieldProperties.NeedRelationFieldsInit)
                    TableFieldProperties.RelationFieldsInit(DbSession, objects);
                // The data source string is built once and kept on later refreshes.
                if (Source.DataSourceInfo == null)
                    Source.DataSourceInfo = DbUtils.BuildDataSourceString(DbSession);
                // Field properties are initialized from matched objects only on the first build or
                // after an external table update; clearing the flag lets later refreshes keep the
                // existing field settings.
                if (!IsCreated || ResetFieldsAfterExternalTableUpdate)
                {
                    TableFieldProperties.Initialize(DbSession, HasZentafenIdColumn, ClassDef, SubClassDef, true, tableRowList.Where(r => r.ZentafenObject != null).Select(r => r.ZentafenObject).ToList(), GisTableData.Table);
                    ResetFieldsAfterExternalTableUpdate = false;
                }
                // External fields are read from the table only for other-database sources that
                // have none defined yet.
                if (Source != null && Source.AsOtherDb && TableFieldProperties.ExternalFields.Count == 0)
                    TableFieldProperties.InitializeExternalFields(GisTableData.Table);
                var xmlFieldsFromXmlFields = GetPropertyDescriptorsFromXMLFields();
                // The grid source uses descriptors from the XML field definitions; setting
                // IsCreated makes the next refresh skip field initialization.
                Rows = new DynamicDataGridSource<TableRow>(tableRowList, xmlFieldsFromXmlFields);
                IsCreated = true;
                TableFieldProperties.ClearDirtyFlags();
            }
        }

        /// <summary>
        /// Produces a fresh native table for this table's source, or null; any exception is written
        /// to the debug log and null is returned.
        /// </summary>
        public override TableSource ReloadSource(bool forceInMemory)
        {
            try
            {
                if (Source.LayerDef == null)
                    return null;
                // A wrapping table defers entirely to the wrapped table's query.
                if (ZentafenDataTable != null)
                    return ZentafenDataTable.ReloadSource(forceInMemory);
                var ogcGeometryType = MapUtils.ToOgcGeometryType(Source.LayerDef.GeometryType);
                string eSql;
                string query;
                // Selection and GeoObjects layers run their SQL into an in-memory OGR layer. The
                // object table type needs both ids above zero for SubClass; e.g. ClassId 5 with
                // SubClassId 0 gives Class and leaves Source.SubClassId unchanged; no class id
                // gives Selection.
                if (Source.LayerDef.SpecialLayerQuery is SpecialLayerQuery.Selection or SpecialLayerQuery.GeoObjects)
                {
                    if (Source.GisDb == null)
                        Source.InitGisDb(DbSession);
                    IntrasisObjectTableType tableType;
                    if (Source.LayerDef.ClassId > 0)
                    {
                        if (Source.LayerDef.SubClassId > 0)
                        {
                            tableType = IntrasisObjectTableType.SubClass;
                            Source.ClassId = Source.LayerDef.ClassId;
                            Source.SubClassId = Source.LayerDef.SubClassId;
                        }
                        else
                        {
                            tableType = IntrasisObjectTableType.Class;
                            Source.ClassId = Source.LayerDef.ClassId;
                        }
                    }
                    else
                        tableType = IntrasisObjectTableType.Selection;
                    // Filter settings are copied from the layer definition onto the source before
                    // the SQL is built, because the SQL builder reads them from the source.
                    Source.FilterById = Source.LayerDef.FilterById;
                    Source.FilterByIdIsPublicId = Source.LayerDef.FilterByIdIsPublicId;
                    Source.FilterByGeoObjectId = Source.LayerDef.FilterByGeoObjectId;
                    Source.InvertFilter = Source.LayerDef.InvertFilter;
                    List<AttributeDef> existingAttributes;
                    List<AttributeDef> denormilsedAttributes;
                    // GeoObjects queries use no attribute lists, and the built SQL is also stored
                    // back on the layer definition.
                    if (Source.LayerDef.SpecialLayerQuery == SpecialLayerQuery.GeoObjects)
                    {
                        existingAttributes = new List<AttributeDef>();
                        denormilsedAttributes = new List<AttributeDef>();
                        eSql = DbLayer.GetSqlForAllGeoObjectsInDb(Source.LayerDef, "the_geom", false, out var _);
                        Source.LayerDef.Sql = eSql;
                    }
                    else
                        eSql = TableDataUtils.GetTableSQL(Source.GisDb, Source, tableType, true, false, out existingAttributes, out denormilsedAttributes);
                    if (eSql == null)
                        throw new ApplicationException("Failed to build SQL for table!");
                    // The returned table is GisTableData.Table, which is expected to follow from
                    // the OGR layer assigned here; _columns receives the column metadata.
                    GisTableData.OgrLayer = TableDataUtils.SqlQueryToOgrLayer(eSql, TableTarget.InMemoryWorkspace, ogcGeometryType, existingAttributes, denormilsedAttributes, true, Source.GisDb, out _columns);
                    List<string> edbNames;
                    List<string> denormalizedDbNames;
                    MapUtils.ReadFields(existingAttributes, denormilsedAttributes, GisTableData.Shapefile, out edbNames, out denormalizedDbNames);
                    return GisTableData.Table;
                }
                // Default layers query either current geo objects or, for historic layers, a
                // historic query filtered by geometry type and ordered by PublicId.
                if (Source.LayerDef.SpecialLayerQuery == SpecialLayerQuery.Default)
                {
                    query = null;
                    if (!Source.LayerDef.HistoricGeoObjects)
                    {
                        Source.FilterById = Source.LayerDef.FilterById;
                        Source.FilterByIdIsPublicId = Source.LayerDef.FilterByIdIsPublicId;
                        query = DbLayer.GetSqlForAllGeoObjectsInDb(Source.LayerDef, "the_geom", true, out var _);
                    }
                    else
                    {
                        // Point maps to POINT, AreaSymbol to MULTIPOINT, Polyline to LINESTRING or
                        // MULTILINESTRING and Polygon to POLYGON or MULTIPOLYGON; any other type
                        // leaves query null and the method returns null.
                        var historicQuerySql = GisDb.BuildHistoricLayerQuerySql(Source.LayerDef);
                        if (Source.LayerDef.GeoObjectType == GeoObjectType.Point)
                            query = historicQuerySql + " WHERE upper(geometrytype(\"the_geom\")) IN ('POINT')" + " ORDER BY o.\"PublicId\" ASC";
                        else if (Source.LayerDef.GeoObjectType == GeoObjectType.AreaSymbol)
                            query = historicQuerySql + " WHERE upper(geometrytype(\"the_geom\")) IN ('MULTIPOINT')" + " ORDER BY o.\"PublicId\" ASC";
                        else if (Source.LayerDef.GeoObjectType == GeoObjectType.Polyline)
                            query = historicQuerySql + " WHERE upper(geometrytype(\"the_geom\")) IN ('LINESTRING','MULTILINESTRING')" + " ORDER BY o.\"PublicId\" ASC";
                        else if (Source.LayerDef.GeoObjectType is GeoObjectType.Polygon or GeoObjectType.Polygon)
                            query = historicQuerySql + " WHERE upper(geometrytype(\"the_geom\")) IN ('POLYGON','MULTIPOLYGON')" + " ORDER BY o.\"PublicId\" ASC";
                    }
                    if (query != null)
                    {
                        int error;
                        int numRows;
                        return TableDataUtils.SqlQueryToFeatureClass(query, TableTarget.InMemoryWorkspace, ogcGeometryType, new List<AttributeDef>(), new List<AttributeDef>(), Source.GisDb, out error, out numRows);
                    }
                }
                // Any other special query type yields no table.
                return null;
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Runs an in-memory reload for what it sets on the source and this table, then deletes the
        /// resulting table at once; nothing happens when the reload yields null.
        /// </summary>
        public override void CheckExistenceOfIntrasisIdColumn()
        {
            var table = ReloadSource(true);
            if (table == null)
                return;
            MapUtils.DeleteTable(table, true);
        }

        /// <summary>
        /// Prefers the wrapped table's table, then MasterTable, then Table.
        /// </summary>
        public override ITable GetTable()
        {
            var table = ZentafenDataTable?.GetTable();
            if (table == null)
            {
                table = GisTableData.MasterTable;
                if (table == null)
                    table = GisTableData.Table;
            }
            return table;
        }

        /// <summary>
        /// Copies settings into an existing SceneTable, throwing for any other type; SortedList.Add
        /// throws if this TableId is already mapped. The wrapped table is cloned through the same
        /// mapping, while DbSession is shared. LinkField becomes (null, null) unless both its parts
        /// are set.
        /// </summary>
        public override void CloneTo(GISTable cloneTarget, ref SortedList<string, string> slTableIdMapping)
        {
            var sceneTable = cloneTarget as SceneTable;
            if (sceneTable == null)
                throw new ApplicationException("Wrong table type, cloneTarget is not of type SceneTable!");
            slTableIdMapping.Add(TableId, sceneTable.TableId);
            sceneTable.Type = Type;
            sceneTable.TableName = TableName;
            sceneTable.Source = Source.Clone() as GisSource;
            sceneTable.HasLayer = HasLayer;
            sceneTable.HasZentafenIdColumn = HasZentafenIdColumn;
            sceneTable.DbSession = DbSession;
            sceneTable.ZentafenDataTable = ZentafenDataTable?.Clone(ref slTableIdMapping) as ZentafenDataTable;
            sceneTable.LinkedTableId = LinkedTableId;
            sceneTable.LinkField = LinkField.Key == null || LinkField.Value == null ? new KeyValuePair<string, string>(null, null) : new KeyValuePair<string, string>(LinkField.Key, LinkField.Value);
            foreach (var tableJoin in TableJoins)
                sceneTable.TableJoins.Add(tableJoin.Clone() as TableJoin);
            sceneTable.TableFieldProperties = TableFieldProperties.Clone() as TableFieldProperties;
        }

        /// <summary>
        /// Same copying as CloneTo into a new instance, plus SetupFirstOids, called once the
        /// wrapped clone has been assigned.
        /// </summary>
        public override GISTable Clone(ref SortedList<string, string> slTableIdMapping)
        {
            var cloneTarget = new SceneTable();
            slTableIdMapping.Add(TableId, cloneTarget.TableId);
            cloneTarget.Type = Type;
            cloneTarget.TableName = TableName;
            cloneTarget.Source = Source.Clone() as GisSource;
            cloneTarget.HasLayer = HasLayer;
            cloneTarget.HasZentafenIdColumn = HasZentafenIdColumn;
            cloneTarget.DbSession = DbSession;
            cloneTarget.ZentafenDataTable = ZentafenDataTable?.Clone(ref slTableIdMapping) as ZentafenDataTable;
            cloneTarget.SetupFirstOids();
            cloneTarget.LinkedTableId = LinkedTableId;
            cloneTarget.LinkField = LinkField.Key == null || LinkField.Value == null ? new KeyValuePair<string, string>(null, null) : new KeyValuePair<string, string>(LinkField.Key, LinkField.Value);
            foreach (var tableJoin in TableJoins)
                cloneTarget.TableJoins.Add(tableJoin.Clone() as TableJoin);
            cloneTarget.TableFieldProperties = TableFieldProperties.Clone() as TableFieldProperties;
            return cloneTarget;
        }

        internal override string GetTableIconResource()
        {
            return "Color3DCube16";
        }

        /// <summary>
        /// Passes the session to the wrapped table before the base class so both layers use the
        /// same session.
        /// </summary>
        internal override void SetDbSession(IDbSession dbSession)
        {
            DbSession = dbSession;
            ZentafenDataTable?.SetDbSession(dbSession);
            base.SetDbSession(dbSession);
        }

        /// <summary>
        /// Subscribes to the same event source the matching constructor used: the wrapped table's
        /// event, or this table's own.
        /// </summary>
        internal override void Initialize(IDynamicFactory dynamicFactory, IDbSession dbSession)
        {
            if (ZentafenDataTable != null)
                ZentafenDataTable.OnRowSelectionChanged += GisTable_OnRowSelectionChanged;
            else
                OnRowSelectionChanged += GisTable_OnRowSelectionChanged;
            base.Initialize(dynamicFactory, dbSession);
        }

        /// <summary>
        /// Restores collections that may be missing after deserialization and marks the table as
        /// layer-backed.
        /// </summary>
        private void Init()
        {
            if (TableFieldProperties == null)
                TableFieldProperties = new TableFieldProperties();
            if (GisTableData == null)
                GisTableData = new GISTableData();
            if (TableJoins == null)
                TableJoins = new List<TableJoin>();
            HasLayer = true;
        }

        /// <summary>
        /// Events raised by a SceneTable, including this one's own subscription to itself, are
        /// ignored so re-raising cannot loop; events with no row are dropped too.
        /// </summary>
        private void GisTable_OnRowSelectionChanged(Table table, TableRow tableRow, bool selectionChangedFromMap)
        {
            if (table is SceneTable || tableRow == null)
                return;
            TriggerOnRowSelectionChanged(tableRow, selectionChangedFromMap);
        }

        /// <summary>
        /// Base restoration runs first so Init only fills what it left unset.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            base.OnDeserializedMethod(context);
            Init();
        }

        /// <summary>
        /// Before saving, the Oids of the wrapped table's selected rows are stored; self-built
        /// tables leave the stored selection untouched.
        /// </summary>
        [OnSerializing]
        private void OnSerializing(StreamingContext ctx)
        {
            if (ZentafenDataTable == null)
                return;
            _selectedObjectIds = ZentafenDataTable.Rows.UnwrappedItems.Where(r => r.IsSelected).Select(tr => tr.Oid).ToList();
        }

        /// <summary>
        /// Index of the first geometry column in the query result, or -1 when there are no columns
        /// or none is geometry.
        /// </summary>
        public int GetGeometryIndex()
        {
            return _columns?.FirstOrDefault(col => col.ColumnType == ColumnDataType.Geometry)?.DbColumnIndex ?? -1;
        }
    }
}
