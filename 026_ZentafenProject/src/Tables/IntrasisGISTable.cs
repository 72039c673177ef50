/*
 * Builds a table of database objects picked by a list of storage ids, whose meaning depends on
 * IntrasisObjectTableType. Object, Selection and Group treat the ids as public object ids used as
 * a filter, while Class and SubClass take the first id as a meta id. The constructors translate
 * the ids into class, subclass and filter settings on the GisSource and cache a GisDb for the
 * session's connection string in _gisDb. ReloadSource turns the source into SQL and runs it into
 * an in-memory workspace table. RefreshTableFromSource restores _gisDb and the definitions when an
 * instance was made by the serializer constructor or Clone. Clone(ref), CloneTo and Clone(string)
 * copy the table, but only Clone(string) goes through a constructor that initializes it.
 */
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Db.Common.Entities;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Project.Serialization;
using MapWinGIS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Zentafen.Project.Tables
{
    /// <summary>
    /// Serialized under the contract name "IntrasisGISTable". It also implements ICloneableTable
    /// through Clone(string).
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = ZentafenSerializer.IntrasisNamespace)]
    [DataContract(Name = "IntrasisGISTable", Namespace = ZentafenSerializer.IntrasisNamespace)]
    public class ZentafenGISTable : GISTable, ICloneableTable
    {
        /// <summary>
        /// Not marked as a DataMember. Clone(ref) and the serializer constructor leave it null, and
        /// RefreshTableFromSource fills it before any reload needs it.
        /// </summary>
        private GisDb _gisDb;

        internal ZentafenGISTable()
        {
            // needed by serializer
        }

        /// <summary>
        /// The source comes from TableDataUtils.GetGisSource for the table type and name. The
        /// switch below then fills class, subclass and filter settings from storageIds before
        /// Initialize runs.
        /// </summary>
        public ZentafenGISTable(IDynamicFactory dynamicFactory, IDbSession dbSession, string name,
             List<int> storageIds, IntrasisObjectTableType tableType, bool asOtherDb = false)
            : base(dynamicFactory, name, TableDataUtils.GetGisSource(dbSession, tableType, name), TableType.ZentafenGISTable)
        {
            this.Source.AsOtherDb = asOtherDb;
            this.IntrasisObjectTableType = tableType;
            this.StorageIds = storageIds;
            _gisDb = GisDb.GetGisDbForConnectionString(dbSession.ConnectionString);
            // An existing DbaSession is reused; any other session is exchanged for the DbaSession
            // with the same connection string and IdfFile name.
            var dbaSession = dbSession as DataAccess.DbaSession ?? DataAccess.DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);

            switch (tableType)
            {
                // The first id is a public object id, so an empty list throws on indexing. The
                // object's class and subclass become the table's definitions, and all ids filter
                // the rows.
                case IntrasisObjectTableType.Object:
                    {
                        var obj = dbaSession.DbFacade.GetObjectByPublicId(storageIds[0]);
                        this.ClassDef = obj.Class;
                        this.Source.ClassId = this.ClassDef.MetaId;
                        this.SubClassDef = obj.SubClass;
                        if (this.SubClassDef != null)
                            this.Source.SubClassId = this.SubClassDef.MetaId;
                        this.Source.FilterById = storageIds;
                        this.Source.FilterByIdIsPublicId = true;
                    }
                    break;
                // The first id is the class meta id; First() throws InvalidOperationException on
                // an empty list.
                case IntrasisObjectTableType.Class:
                    this.Source.ClassId = storageIds.First();
                    this.ClassDef = dbaSession.DbFacade.Get<IClassDef>((int)this.Source.ClassId);
                    break;
                // The first id is the subclass meta id, and the class is taken from that subclass.
                // For example, ids [12] set SubClassId to 12 and ClassId to the class of subclass
                // 12.
                case IntrasisObjectTableType.SubClass:
                    this.Source.SubClassId = storageIds.First();
                    this.SubClassDef = dbaSession.DbFacade.Get<ISubClassDef>((int)this.Source.SubClassId);
                    this.ClassDef = this.SubClassDef.Class;
                    this.Source.ClassId = this.ClassDef.MetaId;
                    break;
                // Selection and Group are handled alike: every id is a public id used as a row
                // filter. Any other table type leaves the source as GetGisSource built it.
                case IntrasisObjectTableType.Selection:
                    this.Source.FilterById = storageIds;
                    this.Source.FilterByIdIsPublicId = true;
                    break;
                case IntrasisObjectTableType.Group:
                    this.Source.FilterById = storageIds;
                    this.Source.FilterByIdIsPublicId = true;
                    break;
            }

            Initialize(dynamicFactory, dbaSession);
        }

        /// <summary>
        /// Uses the caller's source as is, adding only the public-id filter. StorageIds is not
        /// stored and no class or subclass lookup is made here.
        /// </summary>
        public ZentafenGISTable(IDynamicFactory dynamicFactory, IDbSession dbSession, string name,
             GisSource source, List<int> storageIds, IntrasisObjectTableType tableType)
            : base(dynamicFactory, name, source, TableType.ZentafenGISTable)
        {
            this.IntrasisObjectTableType = tableType;
            this.Source.FilterById = storageIds;
            this.Source.FilterByIdIsPublicId = true;
            _gisDb = GisDb.GetGisDbForConnectionString(dbSession.ConnectionString);
            var dbaSession = dbSession as DataAccess.DbaSession ?? DataAccess.DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);
            Initialize(dynamicFactory, dbaSession);
        }

        /// <summary>
        /// Backs Clone(string). The source, field properties and joins are cloned, while
        /// StorageIds, LinkedTable and the definitions are shared with the original table.
        /// </summary>
        private ZentafenGISTable(IDynamicFactory dynamicFactory, ZentafenGISTable table, string name) :
            base(dynamicFactory, name, (GisSource)table.Source.Clone(), TableType.ZentafenGISTable)
        {
            this.IntrasisObjectTableType = table.IntrasisObjectTableType;
            this.StorageIds = table.StorageIds;
            this.ClassDef = table.ClassDef;
            this.SubClassDef = table.SubClassDef;
            this.TableFieldProperties = (TableFieldProperties)table.TableFieldProperties.Clone();
            this.LinkedTable = table.LinkedTable;
            this.LinkField = table.LinkField;
            foreach (var tableJoin in table.TableJoins)
            {
                this.TableJoins.Add((TableJoin)tableJoin.Clone());
            }
            _gisDb = GisDb.GetGisDbForConnectionString(table.DbSession.ConnectionString);
            var dbaSession = table.DbSession as DataAccess.DbaSession ?? DataAccess.DbaSession.GetDbaSession(table.DbSession.ConnectionString, table.DbSession.IdfFile.FileName);
            Initialize(dynamicFactory, dbaSession);
        }

        [DataMember]
        public IntrasisObjectTableType IntrasisObjectTableType { get; set; }

        /// <summary>
        /// For Object, Selection and Group these are public object ids. For Class and SubClass,
        /// only the first element is read, as a meta id.
        /// </summary>
        [DataMember]
        public List<int> StorageIds { get; set; }

        public override void RefreshTableFromSource(bool forceInMemory = false)
        {
            // ZentafenDataTable subclasses keep their own id-column flag.
            if (this is not ZentafenDataTable)
            {
                this.HasZentafenIdColumn = !this.Source.AsOtherDb;
            }

            // A null _gisDb marks an instance that has not been through a full constructor. The
            // GisDb and the class and subclass definitions are then restored from the source ids
            // before the base refresh runs.
            if (_gisDb == null)
            {
                _gisDb = GisDb.GetGisDbForConnectionString(this.DbSession.ConnectionString);
                if (Source.ClassId.HasValue)
                {
                    this.ClassDef = this.DbSession.DbFacade.Get<IClassDef>(this.Source.ClassId.Value);
                }
                if (Source.SubClassId.HasValue)
                {
                    this.SubClassDef = this.DbSession.DbFacade.Get<ISubClassDef>(this.Source.SubClassId.Value);
                }
            }
            base.RefreshTableFromSource(forceInMemory);
        }

        private IList<IObject> GetObjectsForTable()
        {
            return null;
        }

        /// <summary>
        /// Builds SQL for the current source and table type and materializes it in the in-memory
        /// workspace, along with the extra columns and providers GetTableSQL reports. A null SQL
        /// string gives a null result.
        /// </summary>
        public override TableSource ReloadSource(bool forceInMemory)
        {
            string sql = TableDataUtils.GetTableSQL(_gisDb, this.Source, this.IntrasisObjectTableType, false, false, out var addedColumns, out var columnProviders);
            if (sql != null)
            {
                return TableDataUtils.SqlQueryToTable(sql, TableTarget.InMemoryWorkspace, addedColumns, columnProviders, _gisDb);
            }
            return null;
        }

        /// <summary>
        /// Throws for other table types. StorageIds goes into a new list, so later edits to either
        /// table's list stay separate, and null stays null.
        /// </summary>
        public override void CloneTo(GISTable cloneTarget, ref SortedList<string, string> slTableIdMapping)
        {
            if (cloneTarget is not ZentafenGISTable newTable)
            {
                throw new ApplicationException("Wrong table type, cloneTarget is not of type ZentafenGISTable!");
            }

            newTable.IntrasisObjectTableType = this.IntrasisObjectTableType;
            newTable.StorageIds = StorageIds != null ? new List<int>(StorageIds) : null;
            newTable.LinkedTableId = LinkedTableId;
            newTable.LinkField = this.LinkField.Key == null || this.LinkField.Value == null ? default(KeyValuePair<string, string>) : new KeyValuePair<string, string>(this.LinkField.Key, this.LinkField.Value);
            foreach (var tableJoin in this.TableJoins)
            {
                newTable.TableJoins.Add(tableJoin.Clone() as TableJoin);
            }
            newTable.TableFieldProperties = this.TableFieldProperties.Clone() as TableFieldProperties;

            // If this TableId is already in the mapping, the exception is raised after the target
            // has already received its joins and field properties.
            slTableIdMapping.Add(this.TableId, newTable.TableId);
            newTable.Type = this.Type;
            newTable.TableName = this.TableName;
            newTable.Source = this.Source.Clone() as GisSource;
            newTable.HasLayer = this.HasLayer;
            newTable.HasZentafenIdColumn = this.HasZentafenIdColumn;
            newTable.DbSession = this.DbSession;


        }

        /// <summary>
        /// The new instance gets no GisDb and no class or subclass definitions here;
        /// RefreshTableFromSource fills them when it finds _gisDb null.
        /// </summary>
        public override GISTable Clone(ref SortedList<string, string> slTableIdMapping)
        {
            var newTable = new ZentafenGISTable();

            slTableIdMapping.Add(this.TableId, newTable.TableId);
            newTable.Type = this.Type;
            newTable.TableName = this.TableName;
            newTable.Source = this.Source.Clone() as GisSource;
            newTable.HasLayer = this.HasLayer;
            newTable.HasZentafenIdColumn = this.HasZentafenIdColumn;
            newTable.DbSession = this.DbSession;
            newTable.LinkedTableId = LinkedTableId;
            newTable.LinkField = this.LinkField.Key == null || this.LinkField.Value == null ? default(KeyValuePair<string, string>) : new KeyValuePair<string, string>(this.LinkField.Key, this.LinkField.Value);

            foreach (var tableJoin in this.TableJoins)
            {
                newTable.TableJoins.Add(tableJoin.Clone() as TableJoin);
            }
            newTable.TableFieldProperties = this.TableFieldProperties.Clone() as TableFieldProperties;

            newTable.IntrasisObjectTableType = this.IntrasisObjectTableType;
            newTable.StorageIds = StorageIds != null ? new List<int>(StorageIds) : null;

            return newTable;
        }

        /// <summary>
        /// Unlike Clone(ref), this goes through the copy constructor, so the result is initialized
        /// and has its GisDb. No id mapping is recorded.
        /// </summary>
        public object Clone(string tableName)
        {
            return new ZentafenGISTable(this._dynamicFactory, this, tableName);
        }

        /// <summary>
        /// ReloadSource builds a new in-memory table on each call and nothing else keeps it, so the
        /// returned table is always deleted once the check is done.
        /// </summary>
        public override void CheckExistenceOfIntrasisIdColumn()
        {
            var table = this.ReloadSource(true);
            if (table != null)
            {
                MapUtils.DeleteTable(table, true);
            }
        }

        /// <summary>
        /// A non-empty base icon takes precedence; otherwise the fixed key for this table kind is
        /// used.
        /// </summary>
        internal override string GetTableIconResource()
        {
            var iconResource = base.GetTableIconResource();
            if (!string.IsNullOrEmpty(iconResource))
                return iconResource;

            return "TableIntrasisGis";
        }
    }
}
