/*
 * Presents a map feature layer, or an existing GIS table's source, as a table whose rows come from
 * the project database. Each constructor turns a plain DbSession into a DbaSession, looks up the
 * class and subclass definitions named by the source's layer definition, sets the id-column and
 * layer flags, and then calls Initialize. ReloadSource serves only SelectedObjects and ClassField
 * special layers. It copies class, subclass and id filters from the layer definition onto the
 * source, then either reloads the existing OGR layer or builds SQL and loads a new one into
 * GisTableData.Table. Clone and CloneTo copy the persistent settings and record the old-to-new
 * table id in the caller's mapping.
 */
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Project.Serialization;
using Zentafen.ProjectConversion;
using SpecialLayerQuery = Zentafen.Map.SpecialLayerQuery;
using Zentafen.SystemUtils;
using MapWinGIS;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Zentafen.Project.Tables
{
    /// <summary>
    /// The data-contract name is "IntrasisGISLayerTable", not the class name, and deserialization
    /// matches on that contract name.
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = ZentafenSerializer.IntrasisNamespace)]
    [DataContract(Name = "IntrasisGISLayerTable", Namespace = ZentafenSerializer.IntrasisNamespace)]
    public class ZentafenGISLayerTable : GISTable
    {
        /// <summary>
        /// Used by Clone to get an empty instance, which is then filled member by member.
        /// </summary>
        internal ZentafenGISLayerTable() { }


        public ZentafenGISLayerTable(IDynamicFactory dynamicFactory, IDbSession dbSession, GisSource source, WpfMapControl mapControl, string layerName, IFeatureLayer featureLayer)
            : base(dynamicFactory, layerName, source, TableType.ZentafenGISLayerTable)
        {
            // A plain Common.DbSession is replaced by the DbaSession from DbaSession.GetDbaSession
            // for the same connection string and IdfFile name. Both the definition lookups and
            // Initialize then use that session.
            if (dbSession is Common.DbSession)
            {
                dbSession = DataAccess.DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);
            }
            if (dbSession != null)
            {
                if (source?.LayerDef != null)
                {
                    // Ids of 0 or below mean no class or subclass, so no lookup is made for them.
                    if (source.LayerDef.ClassId > 0)
                    {
                        this.ClassDef = dbSession.DbFacade.Get<IClassDef>(source.LayerDef.ClassId);
                    }
                    if (source.LayerDef.SubClassId > 0)
                    {
                        this.SubClassDef = dbSession.DbFacade.Get<ISubClassDef>(source.LayerDef.SubClassId);
                    }
                }
            }

            // With no source, the constructor stops here, so HasLayer, the id-column flag and
            // Initialize are all left untouched.
            if (source == null)
                return;

            var specialLayer = source.LayerDef;
            // Only SelectedObjects layers set the flag here. It is true unless the source reads
            // from another database, so a layer with AsOtherDb set gets no id column.
            if (specialLayer != null && specialLayer.SpecialLayerQuery == SpecialLayerQuery.SelectedObjects)
            {
                this.HasZentafenIdColumn = !source.AsOtherDb;
            }
            // HasLayer records only whether a map control was supplied.
            this.HasLayer = mapControl != null;

            this.Initialize(dynamicFactory, dbSession, source.WspManager, mapControl, featureLayer);
        }

        /// <summary>
        /// Works like the GisSource constructor, but takes the source from an existing table and
        /// copies that table's field settings.
        /// </summary>
        public ZentafenGISLayerTable(IDynamicFactory dynamicFactory, IDbSession dbSession, GISTable gisTable, WpfMapControl mapControl, string layerName, IFeatureLayer featureLayer)
            : base(dynamicFactory, layerName, gisTable?.Source, TableType.ZentafenGISLayerTable)
        {
            if (dbSession is Common.DbSession)
            {
                dbSession = DataAccess.DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);
            }
            if (dbSession != null)
            {
                if (gisTable?.Source?.LayerDef != null)
                {
                    if (gisTable.Source.LayerDef.ClassId > 0)
                    {
                        this.ClassDef = dbSession.DbFacade.Get<IClassDef>(gisTable.Source.LayerDef.ClassId);
                    }
                    if (gisTable.Source.LayerDef.SubClassId > 0)
                    {
                        this.SubClassDef = dbSession.DbFacade.Get<ISubClassDef>(gisTable.Source.LayerDef.SubClassId);
                    }
                }
            }

            // The clone keeps field visibility or alias edits on the new table from reaching
            // gisTable. A null gisTable leaves TableFieldProperties null.
            this.TableFieldProperties = gisTable?.TableFieldProperties.Clone() as TableFieldProperties;

            if (gisTable?.Source == null)
                return;

            var specialLayer = gisTable.Source.LayerDef;
            if (specialLayer != null && specialLayer.SpecialLayerQuery == SpecialLayerQuery.SelectedObjects)
            {
                this.HasZentafenIdColumn = !gisTable.Source.AsOtherDb;
            }
            this.HasLayer = mapControl != null;

            this.Initialize(dynamicFactory, dbSession, gisTable.Source.WspManager, mapControl, featureLayer);
        }


        /// <summary>
        /// Takes the table name from featureLayer.AliasName and dereferences source without a null
        /// check, so both arguments must be non-null.
        /// </summary>
        public ZentafenGISLayerTable(IDynamicFactory dynamicFactory, IDbSession dbSession, GisSource source, WpfMapControl mapControl, IFeatureLayer featureLayer)
             : base(dynamicFactory, featureLayer.AliasName, source, TableType.ZentafenGISLayerTable)
        {
            if (dbSession is Common.DbSession)
            {
                dbSession = DataAccess.DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);
            }
            // Unlike the other constructors, this one sets the id-column flag for any layer
            // definition, not only for SelectedObjects layers, provided a session exists.
            if (dbSession != null && source.LayerDef != null)
            {
                if (source.LayerDef.ClassId > 0)
                {
                    this.ClassDef = dbSession.DbFacade.Get<IClassDef>(source.LayerDef.ClassId);
                }
                if (source.LayerDef.SubClassId > 0)
                {
                    this.SubClassDef = dbSession.DbFacade.Get<ISubClassDef>(source.LayerDef.SubClassId);
                }
                this.HasZentafenIdColumn = !source.AsOtherDb;
            }

            this.Initialize(dynamicFactory, dbSession, source.WspManager, mapControl, featureLayer);
        }

        /// <summary>
        /// Returns null for plain tables and for special layers other than SelectedObjects or
        /// ClassField. For those two kinds, it returns GisTableData.Table after reloading or
        /// replacing it.
        /// </summary>
        public override TableSource ReloadSource(bool forceInMemory)
        {
            var specialLayer = this.Source.LayerDef;
            if (specialLayer != null && (specialLayer.SpecialLayerQuery == SpecialLayerQuery.SelectedObjects || specialLayer.SpecialLayerQuery == SpecialLayerQuery.ClassField))
            {
                // GetTableSQL below needs Source.GisDb, so it is created from the current session
                // on first use.
                if (this.Source.GisDb == null)
                {
                    this.Source.InitGisDb(this.DbSession);
                }

                IntrasisObjectTableType tableType;
                // The table type follows from the layer ids. For example, ClassId 5 with
                // SubClassId 0 gives Class and sets Source.ClassId to 5. ClassId 5 with SubClassId
                // 9 gives SubClass. A ClassId of 0 gives Selection.
                if (this.Source.LayerDef.ClassId > 0)
                {
                    if (this.Source.LayerDef.SubClassId > 0)
                    {
                        tableType = IntrasisObjectTableType.SubClass;
                        this.Source.ClassId = this.Source.LayerDef.ClassId;
                        this.Source.SubClassId = this.Source.LayerDef.SubClassId;
                    }
                    else
                    {
                        tableType = IntrasisObjectTableType.Class;
                        this.Source.ClassId = this.Source.LayerDef.ClassId;
                    }
                }
                else
                {
                    tableType = IntrasisObjectTableType.Selection;
                }
                // The id filter is copied from the layer definition, so the generated SQL
                // restricts rows the same way the layer does.
                this.Source.FilterById = this.Source.LayerDef.FilterById; 
                this.Source.FilterByIdIsPublicId = this.Source.LayerDef.FilterByIdIsPublicId;

                // An existing OGR layer is refreshed in place, so GisTableData.Table keeps its
                // current object.
                if (this.GisTableData.OgrLayer != null)
                {
                    this.GisTableData.OgrLayer.ReloadFromSource();
                }
                else
                {
                    // An empty TableName is filled with the SQL for all geo objects of the layer
                    // definition, using the geometry column "the_geom". That string is only stored
                    // as the name, because the query that is loaded is rebuilt on the next step.
                    var sql = this.TableName;
                    if (string.IsNullOrEmpty(sql))
                    {
                        DbLayer.GetSqlForAllGeoObjectsInDb(this.Source.LayerDef, "the_geom", false, out sql);
                        this.TableName = sql;
                    }

                    // The added-field and column-provider outputs are discarded; only the SQL text
                    // is used.
                    sql = TableDataUtils.GetTableSQL(this.Source.GisDb, this.Source, tableType, true, false, out var addedGeoObjectFields, out _);
                    // The new layer is loaded through the session's OGR connection string, and its
                    // TableSource replaces GisTableData.Table.
                    var ogrLayer = MapUtils.LoadPgOgrLayer(this.DbSession.OgrConnectionString(), sql);
                    this.GisTableData.Table = new TableSource(ogrLayer);

                    var shp = this.GisTableData.Table.Shapefile;
                    Kernel32.DebugLog($"ReloadSource({this.TableName}) shp.NumShapes: {shp.NumShapes}");
                }
                return this.GisTableData.Table;
            }
            return null;
        }

        /// <summary>
        /// Throws ApplicationException unless the target is a ZentafenGISLayerTable. SortedList.Add
        /// also throws if this TableId is already in the mapping.
        /// </summary>
        public override void CloneTo(GISTable cloneTarget, ref SortedList<string, string> slTableIdMapping)
        {
            if (!(cloneTarget is ZentafenGISLayerTable newTable))
            {
                throw new System.ApplicationException("Wrong table type, cloneTarget is not of type ZentafenGISLayerTable!");
            }

            // Records the old-to-new id pair so the caller can remap LinkedTableId and join
            // references between cloned tables.
            slTableIdMapping.Add(this.TableId, newTable.TableId);
            newTable.Type = this.Type;
            newTable.TableName = this.TableName;
            // The source is deep-cloned, while DbSession is shared by reference between the two
            // tables.
            newTable.Source = this.Source.Clone() as GisSource;
            newTable.HasLayer = this.HasLayer;
            newTable.HasZentafenIdColumn = this.HasZentafenIdColumn;
            newTable.DbSession = this.DbSession;
            newTable.LinkedTableId = this.LinkedTableId;
            // The link is copied only when both key and value are non-null. Otherwise the target
            // gets the default pair (null, null).
            newTable.LinkField = this.LinkField.Key == null || this.LinkField.Value == null ? default(KeyValuePair<string, string>) : new KeyValuePair<string, string>(this.LinkField.Key, this.LinkField.Value);

            foreach (var tableJoin in this.TableJoins)
            {
                newTable.TableJoins.Add(tableJoin.Clone() as TableJoin);
            }
            newTable.TableFieldProperties = this.TableFieldProperties.Clone() as TableFieldProperties;
        }

        /// <summary>
        /// Repeats the CloneTo steps on a new instance rather than calling CloneTo, so any member
        /// added to one must also be added to the other.
        /// </summary>
        public override GISTable Clone(ref SortedList<string, string> slTableIdMapping)
        {
            var newTable = new ZentafenGISLayerTable();

            slTableIdMapping.Add(this.TableId, newTable.TableId);
            newTable.Type = this.Type;
            newTable.TableName = this.TableName;
            newTable.Source = this.Source.Clone() as GisSource;
            newTable.HasLayer = this.HasLayer;
            newTable.HasZentafenIdColumn = this.HasZentafenIdColumn;
            newTable.DbSession = this.DbSession;
            newTable.LinkedTableId = this.LinkedTableId;
            newTable.LinkField = this.LinkField.Key == null || this.LinkField.Value == null ? default(KeyValuePair<string, string>) : new KeyValuePair<string, string>(this.LinkField.Key, this.LinkField.Value);

            foreach (var tableJoin in this.TableJoins)
            {
                newTable.TableJoins.Add(tableJoin.Clone() as TableJoin);
            }
            newTable.TableFieldProperties = this.TableFieldProperties.Clone() as TableFieldProperties;

            return newTable;
        }

        /// <summary>
        /// Not serialized. It reads through to GisTableData, which holds the live layer.
        /// </summary>
        [IgnoreDataMember]
        public IFeatureLayer FeatureLayer
        {
            get { return this.GisTableData.FeatureLayer; }
        }

        public override void RefreshTableFromSource(bool forceInMemory = false)
        {
            // The flag is true when there is no source or the source has AsOtherDb false. It is
            // false only for a source with AsOtherDb true.
            this.HasZentafenIdColumn = !(this.Source is { AsOtherDb: true });
            base.RefreshTableFromSource(forceInMemory);
        }

        public override void CheckExistenceOfIntrasisIdColumn()
        {
            // The reload serves only as a check; a returned table is deleted only when it is not the live table.
            var table = this.ReloadSource(true);
            if (table != null && !ReferenceEquals(table, this.GisTableData.Table))
            {
                MapUtils.DeleteTable(table, true);
            }
        }

        /// <summary>
        /// A non-empty icon from the base class takes precedence; otherwise the fixed resource key
        /// for this table kind is used.
        /// </summary>
        internal override string GetTableIconResource()
        {
            var iconResource = base.GetTableIconResource();
            if (!string.IsNullOrEmpty(iconResource))
                return iconResource;

            return "TableIntrasisGisLayer";
        }
    }
}
