/*
 * Converts a project read in the older ProjectConversion format into the current Project model.
 * Conversion starts at the GISViewContent converter, which turns each view table with
 * BaseConvertToNew and each layer with the layer converter. It then makes a second pass that
 * rebuilds table joins and linked tables. BaseConvertToNew picks a specialised converter by
 * runtime type. Each of those builds a GisSource, copies shared members through
 * Converter.CloneGisTable, and registers the result with TableMgr, storing the old table, the new
 * table, the joins and the linked table. The second pass reads that registry, so it must run only
 * after every table and layer has been converted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Map;
using Zentafen.Project.Tables;
using Zentafen.ProjectConversion;
using Zentafen.ProjectConversion.Project;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using MapWinGIS;
using GeoObjectType = Zentafen.Db.Common.GeoObjectType;
using TableType = Zentafen.ProjectConversion.Tables.TableType;
using LayerDef = Zentafen.Map.LayerDef;
using SpecialLayerQuery = Zentafen.Map.SpecialLayerQuery;


namespace Zentafen.Project
{
    /// <summary>
    /// Extension methods, all named ConvertToNew. Each maps one old-format type onto its current
    /// counterpart, so nested members are converted by calling ConvertToNew on them in turn.
    /// </summary>
    public static class GenericConversionExtensions
    {
        /// <summary>
        /// Builds the new view in two stages: first it converts tables and layers, then it
        /// reconnects joins and linked tables through the TableMgr registry. The idfFileName is
        /// handed to every layer so that each converted LayerDef gets the same idf file.
        /// </summary>
        public static GisViewContent ConvertToNew(this GISViewContent gvContent, IDbSession dbSession, string idfFileName)
        {
            var newGvc = new GisViewContent();

            newGvc.Name = gvContent.Name;
            // The workspace geodatabase name is not carried over, so the converted view starts
            // without one.
            newGvc.WorkspaceGdbFileName = null;
            newGvc.CreationDate = gvContent.CreationDate;
            newGvc.CoordinateSystemSrid = gvContent.CoordinateSystemSrid;
            newGvc.MapUnit = gvContent.MapUnit;
            newGvc.MapFileName = gvContent.MapFileName;
            // Both the layout and the extent converters return null for a null input, so a view
            // missing either one keeps null in the new model.
            newGvc.LayoutContent = gvContent.LayoutContent.ConvertToNew();
            newGvc.MapExtent = gvContent.MapExtent.ConvertToNew();

            // View tables are converted with a null layer. Because of that, GisSource conversion
            // creates no LayerDef for them and takes the class and subclass ids only from the
            // table itself.
            foreach (var table in gvContent.Tables)
            {
                GISTable tab = table.BaseConvertToNew(null, dbSession);
                newGvc.Tables.Add(tab);
            }

            foreach (var layer in gvContent.Layers)
            {
                newGvc.Layers.Add(layer.ConvertToNew(dbSession, idfFileName));
            }

            // Union yields each table once, under GISTable's equality. This keeps a table that is
            // both a view table and a layer table from getting its joins added twice.
            var tablesInLayers = newGvc.Tables.Union(newGvc.Layers.Select(lyr => lyr.GISTable));

            foreach (var table in tablesInLayers)
            {
                // The lookup is by the new table id, which BaseConvertToNew recorded when it
                // registered the table. A null result skips the table, and the table then gets no
                // joins or link.
                var ti = TableMgr.GetTableInfo(null, table.TableId);

                if (ti != null)
                {
                    foreach (var tableJoin in ti.TableJoins)
                    {
                        // The join target is found by its old table name. If no table with that
                        // name was registered during conversion, the join is dropped without
                        // notice.
                        var convertedTable = TableMgr.GetTableInfo(tableJoin.JoinTable.TableName, null);

                        if (convertedTable != null)

                        {
                            var myField = tableJoin.MyField;
                            var otherField = tableJoin.OtherField;

                            // A KeyValuePair with a null Key means the old join named no field. In
                            // that case the public id field is used, labelled with the IntrasisId
                            // string. The other side of the join is handled the same way.
                            if (myField.Key == null) myField = new KeyValuePair<string, string>(TableFieldKeys.PublicId, Strings.IntrasisId);

                            if (otherField.Key == null) otherField = new KeyValuePair<string, string>(TableFieldKeys.PublicId, Strings.IntrasisId);

                            // The new join points at the converted target table (NewTable), not
                            // the old one, and keeps the name and the KeepAllRows flag unchanged.
                            var newTableJoin = new Project.Tables.TableJoin(
                                convertedTable.NewTable,
                                myField,
                                otherField,
                                tableJoin.Name,
                                tableJoin.KeepAllRows);

                            table.TableJoins.Add(newTableJoin);
                        }
                    }

                    if (ti.LinkedTable != null)
                    {
                        // The linked table is resolved the same way as join targets, by old table
                        // name. A link to a table that was not converted is dropped.
                        var convertedTable = TableMgr.GetTableInfo(ti.LinkedTable.TableName, null);

                        if (convertedTable != null)
                        {
                            // The link field comes from the old table stored in the registry, and
                            // it falls back to the public id field when its key is null.
                            var linkedFieldName = ti.OldTable.LinkField;
                            if (linkedFieldName.Key == null) linkedFieldName = new KeyValuePair<string, string>(TableFieldKeys.PublicId, Strings.IntrasisId);
                            table.LinkField = linkedFieldName;
                            table.LinkedTable = convertedTable.NewTable;
                        }
                    }
                }
            }

            return newGvc;
        }

        /// <summary>
        /// A null extent stays null. Otherwise the four bounds are copied unchanged.
        /// </summary>
        public static MapExtent ConvertToNew(this ProjectConversion.Project.MapExtent mapExtent)
        {
            if (mapExtent != null)
            {
                return new MapExtent(mapExtent.XMin, mapExtent.YMin, mapExtent.XMax, mapExtent.YMax);
            }

            return null;
        }

        /// <summary>
        /// Only the layout name is carried over.
        /// </summary>
        public static LayoutContent ConvertToNew(this ProjectConversion.Project.LayoutContent layoutContent)
        {
            if (layoutContent == null) return null;

            return new LayoutContent { Name = layoutContent.Name };
        }

        /// <summary>
        /// Converts a layer. The table is converted first, with this layer passed in, so its source
        /// gets a LayerDef. An external layer table then gets a fresh LayerDef built from its data,
        /// and every other layer converts its old LayerDef. Whichever LayerDef results is given the
        /// view's idf file and is set both on the layer and on its table's source.
        /// </summary>
        public static Project.Tables.GISLayer ConvertToNew(this
            ProjectConversion.Tables.GISLayer gisLayer, IDbSession dbSession, string idfFileName)
        {
            // The layer is passed here so that GisSource conversion can build a LayerDef and pick
            // up class ids from it.
            Project.Tables.GISTable myNewGisTable1 = gisLayer.GISTable.BaseConvertToNew(gisLayer, dbSession);

            var externalLayerTable = gisLayer.GISTable as ProjectConversion.Tables.ExternalLayerTable;

            LayerDef myNewLayerDef1;


            if (externalLayerTable != null)
            {
                // An external layer's definition comes from its table name and the data at the
                // source path, not from the old LayerDef.
                myNewLayerDef1 = new LayerDef(externalLayerTable.TableName, false);
                myNewLayerDef1.SpecialLayerQuery = SpecialLayerQuery.ExternalDataSource;

                List<Project.Tables.TableField> oldTableFields;
                // Besides the geo object type, the fields found in the data come back through the
                // out parameter. Null there means they could not be read, which leads to the
                // fallback below.
                myNewLayerDef1.GeoObjectType = Converter.GetGeoObjectTypeFromPath(myNewGisTable1.Source.Path, out oldTableFields);
                // The geometry type is derived from the geo object type just read, so the two stay
                // consistent.
                myNewLayerDef1.GeometryType = myNewLayerDef1.GeoObjectType.ToGeometryType();

                myNewGisTable1.Source.LayerDef = myNewLayerDef1;

                if (oldTableFields != null)
                {
                    // Fields to drop are collected first and removed after the loop, because
                    // removing from ExternalFields while enumerating it would break the foreach.
                    var externalFieldsToRemove = new List<Project.Tables.TableField>();

                    foreach (var extField in myNewGisTable1.TableFieldProperties.ExternalFields)
                    {
                        // A match on either the name or the alias is enough. External fields with
                        // no counterpart in the data are removed, so the table lists only fields
                        // that can be read.
                        var oldFld = oldTableFields.FirstOrDefault(fld => fld.Name == extField.Name || fld.Alias == extField.Alias); //old table need not be able to connect all fields to new table

                        if (oldFld != null)
                        {
                            // Data type and length come from the data itself, which overrides
                            // whatever the cloned field properties held.
                            extField.DataType = oldFld.DataType; //These were unknown when makig the external table field properties new
                            extField.Length = oldFld.Length;
                        }
                        else
                        {
                            externalFieldsToRemove.Add(extField);
                        }
                    }

                    foreach (var fldToRemove in externalFieldsToRemove)
                    {
                        myNewGisTable1.TableFieldProperties.ExternalFields.Remove(fldToRemove);
                    }
                }
                else
                {
                    // When the fields cannot be read, no field is removed, and every external
                    // field is typed as String so that each still has a usable type.
                    Kernel32.DebugLog("GISLayer ConvertToNew() with externalLayerTable, could not read fields!");

                    foreach (var extField in myNewGisTable1.TableFieldProperties.ExternalFields)
                    {
                        extField.DataType = TableFieldDataType.String; //These were unknown when makig the external table field properties new
                    }
                }
            }
            else
            {
                myNewLayerDef1 = gisLayer.LayerDef.ConvertToNew(gisLayer);
            }

            // The LayerDef can be null only when the old layer had none, because the converter
            // returns null for null. In that case the table source keeps whatever BaseConvertToNew
            // gave it.
            if (myNewLayerDef1 != null)
            {
                // The view's idf file replaces any idf file that the old definition held.
                myNewLayerDef1.IdfFile = idfFileName; // some layers don't have this idf file set but should.
                myNewGisTable1.Source.LayerDef = myNewLayerDef1;
            }

            // The layer type is mapped by member name, not by number. An old value named X becomes
            // the new member X. If the new enum has no member with that name, Enum.Parse throws.
            return new Project.Tables.GISLayer
            {
                Name = gisLayer.Name,

                LayerDef = myNewLayerDef1,

                GisLayerType = Enum.Parse<Project.Tables.GisLayerType>(gisLayer.GisLayerType.ToString()),

                GISTable = myNewGisTable1
            };
        }

        /// <summary>
        /// Picks the converter from the table's runtime type, testing ZentafenGISTable,
        /// ZentafenGISLayerTable, ExternalTable and ExternalLayerTable in that order. The first
        /// type that matches wins. Afterwards it sets the table type and name and registers the
        /// table with TableMgr once. The GisViewContent converter later reads that registration to
        /// restore joins and links.
        /// </summary>
        public static Project.Tables.GISTable BaseConvertToNew(this ProjectConversion.Tables.GISTable gisTable,
            ProjectConversion.Tables.GISLayer gisLayer, IDbSession dbSession)
        {
            Project.Tables.GISTable newGisTable = null;

            var externalTable = gisTable as ProjectConversion.Tables.ExternalTable;
            var externalLayerTable = gisTable as ProjectConversion.Tables.ExternalLayerTable;
            var intrasisGisTable = gisTable as ProjectConversion.Tables.ZentafenGISTable;
            var intrasisGisLayerTable = gisTable as ProjectConversion.Tables.ZentafenGISLayerTable;

            if (intrasisGisTable != null)
            {
                newGisTable = intrasisGisTable.ConvertToNew(gisLayer, dbSession);
            }
            else if (intrasisGisLayerTable != null)
            {
                newGisTable = intrasisGisLayerTable.ConvertToNew(gisLayer, dbSession);
            }
            else if (externalTable != null)
            {
                newGisTable = externalTable.ConvertToNew(dbSession);
            }
            else if (externalLayerTable != null)
            {
                newGisTable = externalLayerTable.ConvertToNew(gisLayer, dbSession);
            }

            // A table of any other type cannot be converted, and the whole conversion stops here.
            if (newGisTable == null) throw new ApplicationException("Failed to convert GISTable!");

            // These two are set after the specialised converter has run, so for every subtype they
            // come from the old table's own Type and TableName.
            newGisTable.Type = gisTable.Type.ConvertToNew(gisTable);
            newGisTable.TableName = gisTable.TableName;

            // A table is registered only if neither its name nor its id is known yet. AddTableInfo
            // returns the id under which it was stored, and the new table takes that id. If the
            // table is already registered, the existing entry is left as it is.
            if (TableMgr.HaveTableInfo(newGisTable.TableName, newGisTable.TableId) == false)
            {
                var newId = TableMgr.AddTableInfo(newGisTable.TableName, newGisTable.TableId);
                newGisTable.TableId = newId;


                // The entry is filled right away. It keeps the old table for its link field, the
                // new table as the target for joins, and the old joins and linked table for the
                // second pass in the view conversion.
                var newTi = TableMgr.GetTableInfo(null, newGisTable.TableId);
                newTi.NewTable = newGisTable;
                newTi.OldTable = gisTable;
                newTi.TableJoins = gisTable.TableJoins;
                newTi.LinkedTable = gisTable.LinkedTable;
            }

            return newGisTable;
        }


        /// <summary>
        /// External tables are converted without a layer, so their source gets no LayerDef. Members
        /// shared by all tables are then copied by Converter.CloneGisTable.
        /// </summary>
        public static Project.Tables.ExternalTable ConvertToNew(this
            ProjectConversion.Tables.ExternalTable externalTable, IDbSession dbSession)
        {
            var newExternalTable = new Project.Tables.ExternalTable();

            newExternalTable.Source = externalTable.Source.ConvertToNew(externalTable, null, dbSession);

            Converter.CloneGisTable(externalTable, newExternalTable, dbSession);

            return newExternalTable;
        }


        /// <summary>
        /// An external layer table becomes a plain ExternalTable in the new model. The layer is
        /// passed through so that its source can carry a LayerDef.
        /// </summary>
        public static Project.Tables.ExternalTable
               ConvertToNew(this ProjectConversion.Tables.ExternalLayerTable externalLayerTable,
                            ProjectConversion.Tables.GISLayer gisLayer, IDbSession dbSession)
        {
            var newExternalTable = new Project.Tables.ExternalTable();

            newExternalTable.Source = externalLayerTable.Source.ConvertToNew(externalLayerTable, gisLayer, dbSession);

            Converter.CloneGisTable(externalLayerTable, newExternalTable, dbSession);

            return newExternalTable;
        }


        /// <summary>
        /// Passes child-relations and summation tables to their own converters and otherwise
        /// creates a plain ZentafenGISTable. For all of them it then sets the object table type,
        /// the storage ids and the source from the ZentafenGISTable data.
        /// </summary>
        public static Project.Tables.ZentafenGISTable
               ConvertToNew(this ProjectConversion.Tables.ZentafenGISTable intrasisGisTable,
                            ProjectConversion.Tables.GISLayer gisLayer, IDbSession dbSession)
        {
            Project.Tables.ZentafenGISTable newIntrasisGisTable;

            var childRelationsTable = intrasisGisTable as ProjectConversion.Tables.ChildRelationsTable;
            var summationTable = intrasisGisTable as ProjectConversion.Tables.SummationTable;
            var summationObjectTable = intrasisGisTable as ProjectConversion.Tables.SummationObjectTable;

            if (childRelationsTable != null)
            {
                newIntrasisGisTable = childRelationsTable.ConvertToNew(gisLayer, dbSession);
            }
            else if (summationTable != null)
            {
                newIntrasisGisTable = summationTable.ConvertToNew(gisLayer, dbSession);
            }
            else if (summationObjectTable != null)
            {
                newIntrasisGisTable = summationObjectTable.ConvertToNew(gisLayer, dbSession);
            }
            else
            {
                newIntrasisGisTable = new Project.Tables.ZentafenGISTable();
            }

            // This mapping throws for any object table type it does not list, so the table
            // conversion fails too.
            newIntrasisGisTable.IntrasisObjectTableType = intrasisGisTable.ZentafenObjectTableType.ConvertToNew();

            newIntrasisGisTable.StorageIds = intrasisGisTable.StorageIds;

            // This replaces any Source already set by the subtype converter, so the final source
            // is always built for the ZentafenGISTable view of the table.
            newIntrasisGisTable.Source = intrasisGisTable.Source.ConvertToNew(intrasisGisTable, gisLayer, dbSession);

            return newIntrasisGisTable;
        }

        /// <summary>
        /// Converts a child-relations table: source, description and shared members first, then the
        /// child-relation fields are set up.
        /// </summary>
        public static Project.Tables.ChildRelationsTable
               ConvertToNew(this ProjectConversion.Tables.ChildRelationsTable childRelationsTable,
                            ProjectConversion.Tables.GISLayer gisLayer, IDbSession dbSession)
        {
            var newChildRelationsTable = new Project.Tables.ChildRelationsTable();


            newChildRelationsTable.Source = childRelationsTable.Source.ConvertToNew(childRelationsTable, gisLayer, dbSession);

            // The old table's description is carried over here.
            newChildRelationsTable.Description = childRelationsTable.Description;


            Converter.CloneGisTable(childRelationsTable, newChildRelationsTable, dbSession);


            // SetupFields runs after CloneGisTable so that it works on the external fields the
            // clone produced.
            Project.Tables.ChildRelationsTable.SetupFields(newChildRelationsTable.TableFieldProperties.ExternalFields);

            return newChildRelationsTable;
        }

        /// <summary>
        /// Converts a summation table. The description and the filter attribute value are copied,
        /// and the summation fields are set up after the shared members have been cloned.
        /// </summary>
        public static Project.Tables.SummationTable
               ConvertToNew(this ProjectConversion.Tables.SummationTable summationTable,
                            ProjectConversion.Tables.GISLayer gisLayer, IDbSession dbSession)
        {
            var newSummationTable = new Project.Tables.SummationTable();


            newSummationTable.Source = summationTable.Source.ConvertToNew(summationTable, gisLayer, dbSession);

            newSummationTable.Description = summationTable.Description;
            newSummationTable.FilterAttributeValue = summationTable.FilterAttributeValue;


            Converter.CloneGisTable(summationTable, newSummationTable, dbSession);


            // SetupFields runs last, so it sees the source and the cloned fields that were set
            // above.
            newSummationTable.SetupFields();

            return newSummationTable;
        }

        /// <summary>
        /// Converts a summation object table. The object table type and storage ids are set here,
        /// and the calling converter sets them again from the same old values.
        /// </summary>
        public static Project.Tables.SummationObjectTable
               ConvertToNew(this ProjectConversion.Tables.SummationObjectTable summationObjectTable,
                            ProjectConversion.Tables.GISLayer gisLayer, IDbSession dbSession)
        {
            var newSummationObjectTable = new Project.Tables.SummationObjectTable();


            newSummationObjectTable.Source = summationObjectTable.Source.ConvertToNew(summationObjectTable, gisLayer, dbSession);

            newSummationObjectTable.IntrasisObjectTableType = summationObjectTable.ZentafenObjectTableType.ConvertToNew();
            newSummationObjectTable.StorageIds = summationObjectTable.StorageIds;


            Converter.CloneGisTable(summationObjectTable, newSummationObjectTable, dbSession);


            newSummationObjectTable.SetupFields();

            return newSummationObjectTable;
        }


        /// <summary>
        /// Converts an object layer table. The source is built once, before the subtype is chosen,
        /// and then replaces any source the subtype converter set. Shared members are cloned here
        /// only for the plain case, because the subtype converters clone their own.
        /// </summary>
        public static Project.Tables.GISTable
               ConvertToNew(this ProjectConversion.Tables.ZentafenGISLayerTable intrasisGisLayerTable,
                            ProjectConversion.Tables.GISLayer gisLayer, IDbSession dbSession)
        {
            Project.Tables.GISTable newGisTable;

            var childRelationsLayerTable = intrasisGisLayerTable as ProjectConversion.Tables.ChildRelationsLayerTable;
            var summationLayerTable = intrasisGisLayerTable as ProjectConversion.Tables.SummationLayerTable;

            // The layer is passed in here, so this source can carry a LayerDef. That is why it is
            // kept over the sources the subtype converters build.
            var source = intrasisGisLayerTable.Source.ConvertToNew(intrasisGisLayerTable, gisLayer, dbSession);

            if (childRelationsLayerTable != null)
            {
                newGisTable = childRelationsLayerTable.ConvertToNew(dbSession);
            }
            else if (summationLayerTable != null)
            {
                newGisTable = summationLayerTable.ConvertToNew(gisLayer, dbSession);
            }
            else
            {
                newGisTable = new Project.Tables.ZentafenGISLayerTable();

                // Only a plain object layer table marks its LayerDef as IntrasisGISLayer. The
                // subtypes keep the query set during GisSource conversion.
                if (source.LayerDef != null)
                {
                    source.LayerDef.SpecialLayerQuery = SpecialLayerQuery.IntrasisGISLayer;
                }
            }

            newGisTable.Source = source;


            // Subtype converters have already run CloneGisTable, so it is not repeated for them.
            if (childRelationsLayerTable == null && summationLayerTable == null)
            {
                Converter.CloneGisTable(intrasisGisLayerTable, newGisTable, dbSession);
            }

            return newGisTable;
        }

        /// <summary>
        /// Converts a child-relations layer table. The source here is built without a layer, and
        /// the calling converter replaces it. The object table type is always ChildRel.
        /// </summary>
        public static Project.Tables.ChildRelationsLayerTable
               ConvertToNew(this ProjectConversion.Tables.ChildRelationsLayerTable childRelationsLayerTable, IDbSession dbSession)
        {
            var newChildRelationsLayerTable = new Project.Tables.ChildRelationsLayerTable();

            newChildRelationsLayerTable.Source = childRelationsLayerTable.Source.ConvertToNew(childRelationsLayerTable, null, dbSession);

            newChildRelationsLayerTable.LayerName = childRelationsLayerTable.LayerName;
            newChildRelationsLayerTable.GeoObjectType = childRelationsLayerTable.GeoObjectType;
            newChildRelationsLayerTable.IntrasisObjectTableType = IntrasisObjectTableType.ChildRel;

            Converter.CloneGisTable(childRelationsLayerTable, newChildRelationsLayerTable, dbSession);
            Project.Tables.ChildRelationsTable.SetupFields(newChildRelationsLayerTable.TableFieldProperties.ExternalFields);

            return newChildRelationsLayerTable;
        }

        /// <summary>
        /// Converts a summation layer table, copying its layer name, geo object type, class break
        /// field and filter value. The object table type is always Summation, and the fields are
        /// set up after the clone.
        /// </summary>
        public static Project.Tables.SummationLayerTable
               ConvertToNew(this ProjectConversion.Tables.SummationLayerTable summationLayerTable,
                            ProjectConversion.Tables.GISLayer gisLayer, IDbSession dbSession)
        {
            var newSummationLayerTable = new Project.Tables.SummationLayerTable();

            newSummationLayerTable.Source = summationLayerTable.Source.ConvertToNew(summationLayerTable, gisLayer, dbSession);

            newSummationLayerTable.LayerName = summationLayerTable.LayerName;
            newSummationLayerTable.GeoObjectType = summationLayerTable.GeoObjectType;
            newSummationLayerTable.ClassBreakSymbolField = summationLayerTable.ClassBreakSymbolField;
            newSummationLayerTable.FilterAttributeValue = summationLayerTable.FilterAttributeValue;
            newSummationLayerTable.IntrasisObjectTableType = IntrasisObjectTableType.Summation;           

            Converter.CloneGisTable(summationLayerTable, newSummationLayerTable, dbSession);


            newSummationLayerTable.SetupFields();

            return newSummationLayerTable;
        }

        /// <summary>
        /// Maps the old table type. SnLst becomes ZentafenGISTable, Cache becomes
        /// ZentafenGISLayerTable, and both Table and any unlisted value become ExternalTable, so
        /// this mapping never throws.
        /// </summary>
        public static Project.Tables.TableType ConvertToNew(this TableType tableType, ProjectConversion.Tables.GISTable gisTable)
        {
            switch (tableType)
            {
                case TableType.Table:
                    return Project.Tables.TableType.ExternalTable;
                case TableType.ZentafenGISTable:
                    return Project.Tables.TableType.ZentafenGISTable;
                case TableType.ZentafenGISLayerTable:
                    return Project.Tables.TableType.ZentafenGISLayerTable;
                case TableType.IntrasisDBTable:
                    return Project.Tables.TableType.IntrasisDBTable;
                case TableType.SnLst:
                    return Project.Tables.TableType.ZentafenGISTable;
                case TableType.Cache:
                    return Project.Tables.TableType.ZentafenGISLayerTable;
                default:
                    return Project.Tables.TableType.ExternalTable;
            }
        }

        /// <summary>
        /// Both summation kinds (table and object) map to the single Summation type. Any value
        /// not listed throws instead of being guessed.
        /// </summary>
        public static Project.Tables.IntrasisObjectTableType ConvertToNew(this
            ProjectConversion.Tables.ZentafenObjectTableType intrasisObjectTableType)
        {
            // ChildRelationWizard maps to ChildRel. The other non-summation members map to the
            // member with the same name.
            switch (intrasisObjectTableType)
            {
                case ProjectConversion.Tables.ZentafenObjectTableType.Root:
                    return Project.Tables.IntrasisObjectTableType.Root;
                case ProjectConversion.Tables.ZentafenObjectTableType.Class:
                    return Project.Tables.IntrasisObjectTableType.Class;
                case ProjectConversion.Tables.ZentafenObjectTableType.SubClass:
                    return Project.Tables.IntrasisObjectTableType.SubClass;
                case ProjectConversion.Tables.ZentafenObjectTableType.Group:
                    return Project.Tables.IntrasisObjectTableType.Group;
                case ProjectConversion.Tables.ZentafenObjectTableType.Selection:
                    return Project.Tables.IntrasisObjectTableType.Selection;
                case ProjectConversion.Tables.ZentafenObjectTableType.Object:
                    return Project.Tables.IntrasisObjectTableType.Object;
                case ProjectConversion.Tables.ZentafenObjectTableType.ChildRelationWizard:
                    return Project.Tables.IntrasisObjectTableType.ChildRel;
                case ProjectConversion.Tables.ZentafenObjectTableType.SummationWizard:
                case ProjectConversion.Tables.ZentafenObjectTableType.SummationObjectWizard:
                    return Project.Tables.IntrasisObjectTableType.Summation;

                default:
                    throw new ApplicationException(String.Format("Failed to convert IntrasisObjectTableType: {0} to new format!", intrasisObjectTableType));
            }
        }


        /// <summary>
        /// Builds the new source. Path and data source info are copied, and the class and subclass
        /// ids are worked out from the table, from the storage ids, or from the layer. A LayerDef
        /// is attached only when a layer is given. Ids found in a LayerDef override ids found
        /// earlier. Example: a table with no ClassDef, of type SubClass, with StorageIds starting
        /// at 42, gets SubClassId 42 and the ClassId of subclass 42 read from the database.
        /// </summary>
        public static Project.Tables.GisSource ConvertToNew(this
            ProjectConversion.Tables.GisSource gisSource, ProjectConversion.Tables.Table table,
            ProjectConversion.Tables.GISLayer gisLayer, IDbSession dbSession)
        {
            var newGisSource = new Project.Tables.GisSource();

            newGisSource.Path = gisSource.Path;
            newGisSource.DataSourceInfo = gisSource.DataSourceInfo;

            int? classId = table.ClassDef?.MetaId;
            int? subClassId = table.SubClassDef?.MetaId;

            LayerDef conversionLayerDef = null;

            // Storage ids and layer definitions are consulted only when the table has no ClassDef.
            if (classId == null)
            {
                var intrasisGisTable = table as ProjectConversion.Tables.ZentafenGISTable;
                var intrasisGisLayerTable = table as ProjectConversion.Tables.ZentafenGISLayerTable;

                if (intrasisGisTable != null)
                {
                    if (intrasisGisTable.ZentafenObjectTableType == ProjectConversion.Tables.ZentafenObjectTableType.Class)
                    {
                        // For a class table, the first storage id is taken as the class id.
                        classId = intrasisGisTable.StorageIds[0];
                    }
                    else if (intrasisGisTable.ZentafenObjectTableType == ProjectConversion.Tables.ZentafenObjectTableType.SubClass)
                    {
                        subClassId = intrasisGisTable.StorageIds[0];
                        // The class id is read from the subclass definition in the database. A
                        // subclass that is not found leaves the class id null.
                        classId = dbSession.DbFacade.Get<ISubClassDef>(subClassId.Value)?.Class.MetaId;
                    }
                }
                else if (intrasisGisLayerTable != null && gisLayer != null)
                {
                    if (gisLayer.LayerDef != null)
                    {
                        conversionLayerDef = gisLayer.LayerDef.ConvertToNew(gisLayer);
                    }
                    else
                    {
                        // With no old definition, a LayerDef is built from the table name, with an
                        // empty id filter.
                        conversionLayerDef = new LayerDef(intrasisGisLayerTable.TableName, false);
                        conversionLayerDef.FilterById = new List<int>();
                        conversionLayerDef.FilterByIdIsPublicId = false;

                        // Summation data and child-relations data both select the Summation
                        // special query.
                        if (table.Source.SummationData != null || table.Source.ChildRelationsData != null)
                        {
                            conversionLayerDef.SpecialLayerQuery = SpecialLayerQuery.Summation;
                        }

                        var summationLayerTable = table as ProjectConversion.Tables.SummationLayerTable;
                        var childRelationsLayerTable = table as ProjectConversion.Tables.ChildRelationsLayerTable;

                        // NotSet stands for no geo object type. It is kept only when the
                        // table is neither a summation nor a child-relations layer table.
                        GeoObjectType geoObjectType = GeoObjectType.NotSet;

                        if (summationLayerTable != null) geoObjectType = summationLayerTable.GeoObjectType;
                        if (childRelationsLayerTable != null) geoObjectType = childRelationsLayerTable.GeoObjectType;

                        conversionLayerDef.GeoObjectType = geoObjectType;

                        // Removes a trailing " (Type)" from the base name. Example: with
                        // GeoObjectType X, the name "Finds (X)" becomes "Finds". A name without
                        // that suffix is left as it is.
                        if (geoObjectType != GeoObjectType.NotSet)
                        {
                            string typePart = $" ({conversionLayerDef.GeoObjectType})";
                            if (conversionLayerDef.BaseName.EndsWith(typePart))
                                conversionLayerDef.BaseName = conversionLayerDef.BaseName.Substring(
                                   0, conversionLayerDef.BaseName.IndexOf(typePart, StringComparison.Ordinal));
                        }


                        // The geometry type is derived from the geo object type, including when it
                        // is NotSet.
                        conversionLayerDef.GeometryType = conversionLayerDef.GeoObjectType.ToGeometryType();
                    }

                    // Only positive ids in the layer definition replace the ids found so far. Zero
                    // or negative values are ignored.
                    if (conversionLayerDef.ClassId > 0) classId = conversionLayerDef.ClassId;
                    if (conversionLayerDef.SubClassId > 0) subClassId = conversionLayerDef.SubClassId;
                }
            }

            newGisSource.ClassId = classId;
            newGisSource.SubClassId = subClassId;
            // Both data converters return null for null input, so tables without such data keep
            // null here.
            newGisSource.ChildRelationsData = gisSource.ChildRelationsData.ConvertToNew();
            newGisSource.SummationData = gisSource.SummationData.ConvertToNew();


            if (gisLayer != null)
            {
                // The LayerDef built above is reused. Otherwise the layer's own definition is
                // converted, which gives null when the layer has none.
                newGisSource.LayerDef = conversionLayerDef ?? gisLayer.LayerDef.ConvertToNew(gisLayer);

                if (newGisSource.LayerDef != null)
                {
                    // The id filter is taken from the LayerDef, and the LayerDef's positive class
                    // and subclass ids override the ones set just above.
                    newGisSource.FilterById = newGisSource.LayerDef.FilterById;
                    newGisSource.FilterByIdIsPublicId = newGisSource.FilterByIdIsPublicId;

                    if (newGisSource.LayerDef.ClassId > 0) newGisSource.ClassId = newGisSource.LayerDef.ClassId;
                    if (newGisSource.LayerDef.SubClassId > 0) newGisSource.SubClassId = newGisSource.LayerDef.SubClassId;
                }
            }

            return newGisSource;
        }

        /// <summary>
        /// Copies a layer definition and sets its special query. LayoutQuery becomes
        /// InvalidLayoutQuery, a layer whose table type is ZentafenGISLayerTable gets
        /// IntrasisGISLayer, and everything else gets Default. Returns null for null.
        /// </summary>
        public static LayerDef ConvertToNew(this ProjectConversion.LayerDef layerDef, ProjectConversion.Tables.GISLayer gisLayer)
        {
            if (layerDef == null) return null;

            var newLayerDef = new LayerDef();

            newLayerDef.BaseName = layerDef.BaseName;
            newLayerDef.IdfFile = layerDef.IdfFile;
            if (layerDef.SpecialLayerQuery == ProjectConversion.SpecialLayerQuery.LayoutQuery)
            {
                newLayerDef.SpecialLayerQuery = SpecialLayerQuery.InvalidLayoutQuery;
            }
            else if (gisLayer?.GISTable.Type == TableType.ZentafenGISLayerTable)
            {
                newLayerDef.SpecialLayerQuery = SpecialLayerQuery.IntrasisGISLayer;
            }
            else
            {
                newLayerDef.SpecialLayerQuery = SpecialLayerQuery.Default;
            }


            newLayerDef.ClassId = layerDef.ClassId;
            newLayerDef.SubClassId = layerDef.SubClassId;
            newLayerDef.GeometryType = layerDef.GeometryType;
            newLayerDef.GeoObjectType = layerDef.GeoObjectType;
            newLayerDef.HistoricGeoObjects = layerDef.HistoricGeoObjects;
            newLayerDef.WhereFilter = layerDef.WhereFilter;
            newLayerDef.FilterById = layerDef.FilterById;
            // Whatever the old definition held, the converted id filter is never marked as public
            // ids.
            newLayerDef.FilterByIdIsPublicId = false;

            // The workspace string is rebuilt by WorkspaceString.ToWksString and not copied as
            // text.
            newLayerDef.WksString = WorkspaceString.ToWksString(layerDef.WksString);
            newLayerDef.RebuildFields = layerDef.RebuildFields;

            return newLayerDef;
        }


        /// <summary>
        /// A null input gives null. Otherwise the input object ids, the filter meta ids and the
        /// input table name are copied.
        /// </summary>
        public static ChildRelationsData ConvertToNew(this ProjectConversion.Tables.ChildRelationsData crData)
        {
            if (crData == null) return null;

            return new ChildRelationsData
            {
                InputObjectIds = crData.InputObjectIds,
                RelationTypeFilterMetaId = crData.RelationTypeFilterMetaId,
                RelationFilterMetaId = crData.RelationFilterMetaId,
                ClassFilterMetaId = crData.ClassFilterMetaId,
                SubClassFilterMetaId = crData.SubClassFilterMetaId,
                InputTableName = crData.InputTableName
            };
        }

        /// <summary>
        /// Only the alias, the name and visibility are carried into the new field.
        /// </summary>
        public static TableField ConvertToNew(this ProjectConversion.Tables.TableField field)
        {
            return new TableField(field.Alias, field.Name) { IsVisible = field.IsVisible };
        }

        public static InfoGroupRelationTableFields
               ConvertToNew(this ProjectConversion.Tables.InfoGroupRelationFieldsXML
                                infoGroupRelationFieldsXml)
        {
            return null;
        }


        /// <summary>
        /// Copies summation data. Nested collections are rebuilt element by element with their own
        /// converters, and enum values are cast by number. A null input gives null.
        /// </summary>
        public static SummationData ConvertToNew(this ProjectConversion.Tables.SummationData sumData)
        {
            if (sumData == null) return null;

            var newSumData = new SummationData();

            newSumData.FileData = sumData.FileData;
            newSumData.FileDataPath = sumData.FileDataPath;
            newSumData.IdxIntrasisId = sumData.IdxZentafenId;
            newSumData.ClassId = sumData.ClassId;
            newSumData.SubClassId = sumData.SubClassId;
            newSumData.RelationTypeDefId = sumData.RelationTypeDefId;
            newSumData.RelationDefId = sumData.RelationDefId;

            newSumData.FilterAttribute = sumData.FilterAttribute.ConvertToNew();

            newSumData.AdditionalFilterAttributes = new List<FilterAttribute>();
            foreach (var additionalFilterAttribute in sumData.AdditionalFilterAttributes)
            {
                newSumData.AdditionalFilterAttributes.Add(additionalFilterAttribute.ConvertToNew());
            }

            newSumData.NumericalFilterAttributes = new List<FilterAttribute>();
            foreach (var numFilterAttribute in sumData.NumericalFilterAttributes)
            {
                newSumData.NumericalFilterAttributes.Add(numFilterAttribute.ConvertToNew());
            }

            // These casts keep the underlying number. Old value 2 becomes the new member whose
            // value is 2, whatever its name.
            newSumData.ValueHandling = (Project.Tables.ValueHandlingType)sumData.ValueHandling;
            newSumData.SummationType = (Project.Tables.SummationType)sumData.SummationType;
            newSumData.ObjectRepresentedByMoreThanOneGeoObject = sumData.ObjectRepresentedByMoreThanOneGeoObject;

            newSumData.SummationGroups = new List<SummationGroup>();
            foreach (var summationGroup in sumData.SummationGroups)
            {
                newSumData.SummationGroups.Add(summationGroup.ConvertToNew());
            }

            newSumData.SummationClassIds = sumData.SummationClassIds;
            newSumData.SummationSubClassIds = sumData.SummationSubClassIds;
            newSumData.SummationInfoGroupDefId = sumData.SummationInfoGroupDefId;
            newSumData.SummationCoordinateSquareSize = sumData.SummationCoordinateSquareSize;
            newSumData.GeographicSummationType = (Project.Tables.GeographicSummationType)sumData.GeographicSummationType;

            // The filtered ids are assigned as they are, while the object summations are rebuilt
            // through their converter.
            newSumData.FilteredObjectIds = sumData.FilteredObjectIds;
            newSumData.ObjectSummations = new List<ObjectSummationData>();
            foreach (var objSum in sumData.ObjectSummations)
            {
                newSumData.ObjectSummations.Add(objSum.ConvertToNew());
            }


            return newSumData;
        }


        /// <summary>
        /// Copies one object summation. A null square stays null, because the square converter
        /// checks for null.
        /// </summary>
        public static ObjectSummationData ConvertToNew(this ProjectConversion.Tables.ObjectSummationData objSumData)
        {
            return new ObjectSummationData
            {
                ChildId = objSumData.ChildId,
                ParentId = objSumData.ParentId,
                Square = objSumData.Square.ConvertToNew(),
                RelationDefId = objSumData.RelationDefId
            };
        }


        /// <summary>
        /// Copies a summation group. The square and the summed attributes go through their
        /// converters, and the object ids are assigned.
        /// </summary>
        public static SummationGroup ConvertToNew(this ProjectConversion.Tables.SummationGroup sumGrp)
        {
            return new SummationGroup
            {
                GroupBySquare = sumGrp.GroupBySquare.ConvertToNew(),
                GroupByObjectId = sumGrp.GroupByObjectId,
                GroupedObjectIds = sumGrp.GroupedObjectIds,
                SummedAttributes = sumGrp.SummedAttributes.ConvertToNew()
            };
        }

        /// <summary>
        /// Rebuilds the summed attribute list by converting each old entry, in order.
        /// </summary>
        public static SummedAttributes ConvertToNew(this ProjectConversion.Tables.SummedAttributes summedAttributes)
        {
            var res = new SummedAttributes();

            foreach (var oldSumAttribute in summedAttributes.SummedAttributeList)
            {
                res.SummedAttributeList.Add(oldSumAttribute.ConvertToNew());
            }

            return res;
        }

        /// <summary>
        /// Copies the attribute id and the default sum, then converts each name and value pair.
        /// </summary>
        public static SummedAttribute ConvertToNew(this ProjectConversion.Tables.SummedAttribute summedAttribute)
        {
            var res = new SummedAttribute();
            res.AttributeDefId = summedAttribute.AttributeDefId;
            res.DefaultSum = summedAttribute.DefaultSum;

            foreach (var oldNameValue in summedAttribute.AttributeNameValues)
            {
                res.AttributeNameValues.Add(oldNameValue.ConvertToNew());
            }

            return res;
        }

        public static NameDoubleValue ConvertToNew(this ProjectConversion.Tables.NameDoubleValue nameDblValue)
        {
            return new NameDoubleValue(nameDblValue.Name, nameDblValue.Value);
        }


        /// <summary>
        /// Copies the square's position, size and id. A null square gives null.
        /// </summary>
        public static SummationSquare ConvertToNew(this ProjectConversion.Tables.SummationSquare square)
        {
            if (square == null) return null;

            return new SummationSquare(square.X, square.Y, square.Size) { SquareId = square.SquareId };
        }

        /// <summary>
        /// Picks the constructor from which data is present. A data column wins over a definition,
        /// and a definition is used with its name only when the name is not null. If neither is
        /// present, it throws.
        /// </summary>
        public static DefViewModel ConvertToNew(this ProjectConversion.Tables.DefViewModel defViewModel)
        {
            if (defViewModel.DataColumn != null)
                return new DefViewModel(defViewModel.DataColumn, defViewModel.ColumnIndex);
            if (defViewModel.Definition != null)
            {
                if (defViewModel.Name != null)
                    return new DefViewModel(defViewModel.Definition, defViewModel.Name);
                return new DefViewModel(defViewModel.Definition);
            }

            throw new ApplicationException("Failed to convert DefViewModel to new format!");
        }

        /// <summary>
        /// Copies a filter attribute member by member. The values are assigned, not rebuilt.
        /// </summary>
        public static FilterAttribute ConvertToNew(this ProjectConversion.Tables.FilterAttribute filtAttr)
        {
            return new FilterAttribute
            {
                AttributeDefId = filtAttr.AttributeDefId,
                ColumnIndex = filtAttr.ColumnIndex,
                DataColumn = filtAttr.DataColumn,
                DataColumnName = filtAttr.DataColumnName,
                Values = filtAttr.Values
            };
        }


        /// <summary>
        /// Converts database view content. The name, unselected layers and idf file are copied, and
        /// each class visibility and class grouping is converted into the new lists.
        /// </summary>
        public static DatabaseViewContent ConvertToNew(this ProjectConversion.Project.DatabaseViewContent dbViewCont)
        {
            var newDbVc = new DatabaseViewContent();
            newDbVc.Name = dbViewCont.Name;

            newDbVc.UnselectedLayers = dbViewCont.UnselectedLayers;
            newDbVc.IdfFileName = dbViewCont.IdfFileName;

            foreach (var vcl in dbViewCont.VisibleClassLayers)
            {
                newDbVc.VisibleClassLayers.Add(vcl.ConvertToNew()); //ClassVisibility
            }


            foreach (var cg in dbViewCont.ClassGroupings)
            {
                newDbVc.ClassGroupings.Add(cg.ConvertToNew()); //ClassGrouping
            }

            return newDbVc;
        }


        /// <summary>
        /// Copies the class id and each visibility flag for every geometry kind.
        /// </summary>
        public static ClassVisibility ConvertToNew(this ProjectConversion.Project.ClassVisibility classVisibility)
        {
            return new ClassVisibility(classVisibility.ClassId)
            {
                ClassVisible = classVisibility.ClassVisible,
                PointVisible = classVisibility.PointVisible,
                MultiPointVisible = classVisibility.MultiPointVisible,
                PolylinePointVisible = classVisibility.PolylinePointVisible,
                PolygonVisible = classVisibility.PolygonVisible,
                SquareVisible = classVisibility.SquareVisible,
                RasterVisible = classVisibility.RasterVisible
            };
        }

        /// <summary>
        /// Converts a grouping by converting both its primary and its secondary group attribute.
        /// </summary>
        public static ClassGrouping ConvertToNew(this ProjectConversion.Project.ClassGrouping clsGrp)
        {
            return new ClassGrouping(clsGrp.ClassId, clsGrp.PrimaryGroupAttribute.ConvertToNew(), clsGrp.SecondaryGroupAttribute.ConvertToNew());
        }

        public static GroupAttribute ConvertToNew(this ProjectConversion.Project.GroupAttribute groupAttribute)
        {
            // Copies the group attribute's type and attribute definition id.
            return new GroupAttribute(groupAttribute.Type, groupAttribute.AttributeDefId);
        }
    }
}
