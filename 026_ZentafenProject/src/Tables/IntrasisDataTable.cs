/*
 * Abstract base for in-memory data tables. It builds empty MapWinGIS shapefiles and attribute
 * tables from the column settings in TableFieldProperties, fills their standard cells from object
 * rows, and copies its settings onto a clone. MakeEmptyShapefile and MakeEmptyTable add fields in
 * a fixed order and record each field's index by name in slFieldIndex. SetTableData later writes
 * cells through that map, so a table must be built by one of them before its rows are filled.
 * These build methods, like MakeShapefile, log and return null when the library cannot create the
 * object or start editing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using MapWinGIS;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Zentafen.Project.Tables
{
    /// <summary>
    /// The XmlInclude and KnownType lists name the derived table types so the XML and data contract
    /// serializers can write and read them when the declared type is this base class.
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = "http://www.heritage.example/Intrasis")]
    [XmlInclude(typeof(ChildRelationsTable))]
    [XmlInclude(typeof(SummationTable))]
    [XmlInclude(typeof(SummationLayerTable))]
    [XmlInclude(typeof(SummationObjectTable))]
    [XmlInclude(typeof(SummarizeTable))]
    [DataContract(Namespace = "http://www.heritage.example/Intrasis", Name = "IntrasisDataTable")]
    [KnownType(typeof(ChildRelationsTable))]
    [KnownType(typeof(SummationTable))]
    [KnownType(typeof(SummationLayerTable))]
    [KnownType(typeof(SummationObjectTable))]
    [KnownType(typeof(SummarizeTable))]
    [KnownType(typeof(NorthEastLayerTable))]
    public abstract class ZentafenDataTable : ZentafenGISTable
    {
        /// <summary>
        /// Creates an instance with every member left at its default, without a database session or
        /// source.
        /// </summary>
        protected ZentafenDataTable()
        {

        }

        /// <summary>
        /// Passes a new empty list of ints to the base constructor along with the other arguments,
        /// so each instance starts with its own list.
        /// </summary>
        protected ZentafenDataTable(IDynamicFactory dynamicFactory, IDbSession dbSession, string name, GisSource source, IntrasisObjectTableType type)
            : base(dynamicFactory, dbSession, name, source, new List<int>(), type)
        {

        }

        /// <summary>
        /// Creates a shapefile with an empty file name, so it exists only in memory, and tags it
        /// with nameMask as its Key. The given fields are added in list order with their aliases.
        /// Unlike MakeEmptyShapefile it records no field indexes and sets no projection.
        /// </summary>
        protected IShapefile MakeShapefile(string nameMask, List<GisTableField> fields, ShpfileType shpFileType, int? srid = null)
        {
            var ret = new ShapefileClass
            {
                GlobalCallback = MapCallback.Instance
            };

            if (!ret.CreateNew("", shpFileType))
            {
                Kernel32.DebugLog("shp.CreateNew(\"\") failed");
                return null;
            }

            ret.Key = nameMask;

            // Table editing must be started before EditAddField can add fields, so a failure here
            // ends the build.
            if (!ret.StartEditingTable(MapCallback.Instance))
            {
                Kernel32.DebugLog("shp.StartEditingTable() failed");
                return null;
            }

            foreach (var field in fields)
            {
                var addFieldIdx = ret.EditAddField(field.Name, field.FieldType, field.ToPrecision(),
                    field.ToWidth());
                ret.get_Field(addFieldIdx).Alias = field.Alias;
            }

            return ret;
        }

        /// <summary>
        /// Field order: external fields when addExternalFieldsFirst; then the visible Id, Name,
        /// Class and SubClass; every class attribute; every subclass attribute; external fields
        /// when not placed first; the visible GeoObjectId and SymbolId; and, with
        /// addGeoInformationFields, the visible coordinate, height, area, length and derived-from
        /// fields. A name added twice through Add throws ArgumentException, while external fields
        /// are stored by indexer and overwrite.
        /// </summary>
        protected IShapefile MakeEmptyShapefile(string nameMask,
            out SortedList<string, int> slFieldIndex,
            bool addExternalFieldsFirst = false,
            bool addGeoInformationFields = false,
            int? srid = null,
            ShpfileType shpFileType = ShpfileType.SHP_NULLSHAPE)
        {
            slFieldIndex = new SortedList<string, int>();
            var ret = new ShapefileClass
            {
                GlobalCallback = MapCallback.Instance
            };

            if (!ret.CreateNew("", shpFileType))
            {
                Kernel32.DebugLog("shp.CreateNew(\"\") failed");
                return null;
            }

            ret.Key = nameMask;

            if (!ret.StartEditingTable(MapCallback.Instance))
            {
                Kernel32.DebugLog("shp.StartEditingTable() failed");
                return null;
            }

            // The projection stays unset when no srid is given or GetSpatialReference returns
            // null.
            var spatialReference = srid.HasValue ? MapUtils.GetSpatialReference(srid.Value) : null;
            if (spatialReference != null)
            {
                ret.GeoProjection = spatialReference.GeoProjection;
            }

            ret.CollisionMode = tkCollisionMode.AllowCollisions;

            if (addExternalFieldsFirst)
            {
                AddExternalFields(slFieldIndex, ret);
            }

            // Standard columns are added only when configured visible, so their positions shift
            // with the configuration; look them up in slFieldIndex rather than by position.
            AddTableFieldIfVisible(slFieldIndex, ret, TableFieldProperties.Id,  FieldType.INTEGER_FIELD);
            AddTableFieldIfVisible(slFieldIndex, ret, TableFieldProperties.Name, FieldType.STRING_FIELD);
            AddTableFieldIfVisible(slFieldIndex, ret, TableFieldProperties.Class, FieldType.STRING_FIELD);
            AddTableFieldIfVisible(slFieldIndex, ret, TableFieldProperties.SubClass, FieldType.STRING_FIELD);



            // Class and subclass attributes are added whatever their visibility, with width and
            // precision taken from the field type rather than from any configured length.
            foreach (var tableField in TableFieldProperties.ClassAttributes.Values)
            {
                var fieldType = tableField.DataType.ToFieldType();
                var precision = fieldType.ToPrecision();
                var width = fieldType.ToWidth();
                var addFieldIdx = ret.EditAddField(tableField.Name, fieldType, precision, width);
                var addField = ret.get_Field(addFieldIdx);
                slFieldIndex.Add(tableField.Name, addFieldIdx);
                addField.Alias = tableField.Alias;
            }

            foreach (var tableField in TableFieldProperties.SubClassAttributes.Values)
            {
                var fieldType = tableField.DataType.ToFieldType();
                var precision = fieldType.ToPrecision();
                var width = fieldType.ToWidth();
                var addFieldIdx = ret.EditAddField(tableField.Name, fieldType, precision, width);
                var addField = ret.get_Field(addFieldIdx);
                slFieldIndex.Add(tableField.Name, addFieldIdx);
                addField.Alias = tableField.Alias;
            }


            if (!addExternalFieldsFirst)
            {
                AddExternalFields(slFieldIndex, ret);
            }

            AddTableFieldIfVisible(slFieldIndex, ret, TableFieldProperties.GeoObjectId, FieldType.INTEGER_FIELD);
            AddTableFieldIfVisible(slFieldIndex, ret, TableFieldProperties.SymbolId, FieldType.INTEGER_FIELD);

            if (addGeoInformationFields)
            {
                AddTableFieldIfVisible(slFieldIndex, ret, TableFieldProperties.NCoordinate, FieldType.DOUBLE_FIELD);
                AddTableFieldIfVisible(slFieldIndex, ret, TableFieldProperties.ECoordinate, FieldType.DOUBLE_FIELD);
                AddTableFieldIfVisible(slFieldIndex, ret, TableFieldProperties.MaxHeight, FieldType.DOUBLE_FIELD);
                AddTableFieldIfVisible(slFieldIndex, ret, TableFieldProperties.MinHeight, FieldType.DOUBLE_FIELD);
                AddTableFieldIfVisible(slFieldIndex, ret, TableFieldProperties.Area, FieldType.DOUBLE_FIELD);
                AddTableFieldIfVisible(slFieldIndex, ret, TableFieldProperties.LengthPerimeter, FieldType.DOUBLE_FIELD);
                AddTableFieldIfVisible(slFieldIndex, ret, TableFieldProperties.GeoInfoDerivedFrom, FieldType.STRING_FIELD);
            }

            return ret;
        }

        /// <summary>
        /// Builds an attribute table without geometry, using the same field order and the same
        /// index rules as MakeEmptyShapefile.
        /// </summary>
        protected ITable MakeEmptyTable(string nameMask, out SortedList<string, int> slFieldIndex, bool addExternalFieldsFirst = false, bool addGeoInformationFields = false, int? srid = null)
        {
            slFieldIndex = new SortedList<string, int>();
            var table = new TableClass
            {
                GlobalCallback = MapCallback.Instance
            };

            if (!table.CreateNew("")) // no filename
            {
                Kernel32.DebugLog("table.CreateNew(\"\") failed");
                return null;
            }


            table.Key = nameMask;

            if (!table.StartEditingTable(MapCallback.Instance))
            {
                Kernel32.DebugLog("table.StartEditingTable() failed");
                return null;
            }


            if (addExternalFieldsFirst)
            {
                AddExternalFields(slFieldIndex, table);
            }

            AddTableFieldIfVisible(slFieldIndex, table, TableFieldProperties.Id, FieldType.INTEGER_FIELD);
            AddTableFieldIfVisible(slFieldIndex, table, TableFieldProperties.Name, FieldType.STRING_FIELD);
            AddTableFieldIfVisible(slFieldIndex, table, TableFieldProperties.Class, FieldType.STRING_FIELD);
            AddTableFieldIfVisible(slFieldIndex, table, TableFieldProperties.SubClass, FieldType.STRING_FIELD);



            foreach (var tableField in TableFieldProperties.ClassAttributes.Values)
            {
                var fieldType = tableField.DataType.ToFieldType();
                var precision = fieldType.ToPrecision();
                var width = fieldType.ToWidth();
                var addFieldIdx = table.EditAddField(tableField.Name, fieldType, precision, width);
                var addField = table.get_Field(addFieldIdx);
                // Attribute fields here are keyed by the name the table reports for the new field,
                // whereas MakeEmptyShapefile keys them by the configured name.
                slFieldIndex.Add(addField.Name, addFieldIdx);
                addField.Alias = tableField.Alias;
            }

            foreach (var tableField in TableFieldProperties.SubClassAttributes.Values)
            {
                var fieldType = tableField.DataType.ToFieldType();
                var precision = fieldType.ToPrecision();
                var width = fieldType.ToWidth();
                var addFieldIdx = table.EditAddField(tableField.Name, fieldType, precision, width);
                var addField = table.get_Field(addFieldIdx);
                slFieldIndex.Add(addField.Name, addFieldIdx);
                addField.Alias = tableField.Alias;
            }


            if (!addExternalFieldsFirst)
            {
                AddExternalFields(slFieldIndex, table);
            }

            AddTableFieldIfVisible(slFieldIndex, table, TableFieldProperties.GeoObjectId, FieldType.INTEGER_FIELD);
            AddTableFieldIfVisible(slFieldIndex, table, TableFieldProperties.SymbolId, FieldType.INTEGER_FIELD);

            // Without geo information fields the table ends after SymbolId.
            if (!addGeoInformationFields)
                return table;

            AddTableFieldIfVisible(slFieldIndex, table, TableFieldProperties.NCoordinate, FieldType.DOUBLE_FIELD);
            AddTableFieldIfVisible(slFieldIndex, table, TableFieldProperties.ECoordinate, FieldType.DOUBLE_FIELD);
            AddTableFieldIfVisible(slFieldIndex, table, TableFieldProperties.MaxHeight, FieldType.DOUBLE_FIELD);
            AddTableFieldIfVisible(slFieldIndex, table, TableFieldProperties.MinHeight, FieldType.DOUBLE_FIELD);
            AddTableFieldIfVisible(slFieldIndex, table, TableFieldProperties.Area, FieldType.DOUBLE_FIELD);
            AddTableFieldIfVisible(slFieldIndex, table, TableFieldProperties.LengthPerimeter, FieldType.DOUBLE_FIELD);
            AddTableFieldIfVisible(slFieldIndex, table, TableFieldProperties.GeoInfoDerivedFrom, FieldType.STRING_FIELD);

            return table;
        }

        /// <summary>
        /// Null or hidden fields are skipped, so they get no entry in slFieldIndex and SetTableData
        /// must not write them. Width comes from Length, or from the field type when Length is 0.
        /// For example, an integer field of length 0 takes fieldType.ToWidth(), and one of length
        /// 10 takes 10.
        /// </summary>
        private static void AddTableFieldIfVisible(IDictionary<string, int> slFieldIndex, ITable table, TableField tableField, FieldType fieldType)
        {
            if (tableField == null || !tableField.IsVisible)
                return;

            var precision = fieldType.ToPrecision();
            var width = tableField.Length == 0 ? fieldType.ToWidth() : tableField.Length;

            var index = table.EditAddField(tableField.Name, fieldType, precision, width);
            table.get_Field(index).Alias = tableField.Alias;
            slFieldIndex.Add(tableField.Name, index);
        }

        /// <summary>
        /// Starts from Length and precision 0, then lets TableDataUtils.GetDefaultFieldConfig
        /// change both for the field type before the field is added.
        /// </summary>
        private static void AddTableFieldIfVisible(IDictionary<string, int> slFieldIndex, IShapefile shp, TableField tableField, FieldType fieldType)
        {
            if (tableField == null || !tableField.IsVisible)
                return;

            var precision = 0;
            var width = tableField.Length;
            TableDataUtils.GetDefaultFieldConfig(fieldType, ref width, ref precision);

            var index = shp.EditAddField(tableField.Name, fieldType, precision, width);
            shp.get_Field(index).Alias = tableField.Alias;
            slFieldIndex.Add(tableField.Name, index);
        }

        /// <summary>
        /// Adds only visible external fields. Short and Int map to integer; Single and Double map
        /// to double with precision 12 and width 18, replacing Length; DateTime maps to date and
        /// String to string. Any other data type stays integer. Apart from double fields, width is
        /// the field's Length.
        /// </summary>
        void AddExternalFields(IDictionary<string, int> slFieldIndex, ITable table)
        {
            var externalFields = TableFieldProperties.ExternalFields.Where(fld => fld.IsVisible);
            foreach (var tableField in externalFields)
            {
                var fieldType = FieldType.INTEGER_FIELD;
                var precision = 0;
                var width = tableField.Length;

                switch (tableField.DataType)
                {
                    case TableFieldDataType.Short:
                    case TableFieldDataType.Int:
                        fieldType = FieldType.INTEGER_FIELD;
                        break;
                    case TableFieldDataType.Single:
                    case TableFieldDataType.Double:
                        fieldType = FieldType.DOUBLE_FIELD;
                        precision = 12;
                        width = 18;
                        break;
                    case TableFieldDataType.DateTime:
                        fieldType = FieldType.DATE_FIELD;
                        break;
                    case TableFieldDataType.String:
                        fieldType = FieldType.STRING_FIELD;
                        break;
                }

                // The index is taken as NumFields before adding, which is the position an appended
                // field receives. For example, with 6 fields the new field is recorded as 6. An
                // existing entry of the same name is overwritten.
                slFieldIndex[tableField.Name] = table.NumFields;
                // OBS: Always add field to end, otherwise will the dependent fields mess things up... we use field.Name to get index, not index alone
                int addFieldIdx = table.EditAddField(tableField.Name, fieldType, precision, width);
                // A failed add is only logged, and the loop goes on to the next field.
                if (addFieldIdx == -1)
                {
                    Kernel32.DebugLog($"IntrasisDataTable.AddExternalFields() failed to add filed: {tableField.Name}, Type: {fieldType} precision: {precision}, width: {width}");
                }

                table.get_Field(addFieldIdx).Alias = tableField.Alias;
            }
        }


        /// <summary>
        /// Uses the same type mapping and index rule as the table overload. Here the alias is set
        /// only when get_Field returns a field.
        /// </summary>
        void AddExternalFields(IDictionary<string, int> slFieldIndex, IShapefile shp)
        {
            var externalFields = TableFieldProperties.ExternalFields.Where(fld => fld.IsVisible);
            foreach (var tableField in externalFields)
            {
                var fieldType = FieldType.INTEGER_FIELD;
                var precision = 0;
                var width = tableField.Length;

                switch (tableField.DataType)
                {
                    case TableFieldDataType.Short:
                    case TableFieldDataType.Int:
                        fieldType = FieldType.INTEGER_FIELD;
                        break;
                    case TableFieldDataType.Single:
                    case TableFieldDataType.Double:
                        fieldType = FieldType.DOUBLE_FIELD;
                        precision = 12;
                        width = 18;
                        break;
                    case TableFieldDataType.DateTime:
                        fieldType = FieldType.DATE_FIELD;
                        break;
                    case TableFieldDataType.String:
                        fieldType = FieldType.STRING_FIELD;
                        break;
                }

                slFieldIndex[tableField.Name] = shp.NumFields;
                // OBS: Always add field to end, otherwise will the dependent fields mess things up... we use field.Name to get index, not index alone
                int addFieldId = shp.EditAddField(tableField.Name, fieldType, precision, width);
                Field field = shp.get_Field(addFieldId);
                if (field != null)
                {
                    field.Alias = tableField.Alias;
                }
            }
        }

        /// <summary>
        /// Writes the visible Id, Name, Class and SubClass cells of one row, looking each column up
        /// by a TableFieldKeys constant. The visible fields must have been added under those names,
        /// or the SortedList indexer throws KeyNotFoundException. A null Name or SubClassName is
        /// written as an empty string, and ClassName is written as it is.
        /// </summary>
        protected void SetTableData(ITable table, int rowIdx, SortedList<string, int> slFieldIndex, IObject rowObject)
        {
            if (TableFieldProperties.Id.IsVisible)
                table.EditCellValue(slFieldIndex[TableFieldKeys.PublicId], rowIdx, rowObject.PublicId);

            if (TableFieldProperties.Name.IsVisible)
                table.EditCellValue(slFieldIndex[TableFieldKeys.Name], rowIdx, rowObject.Name ?? "");

            if (TableFieldProperties.Class.IsVisible)
                table.EditCellValue(slFieldIndex[TableFieldKeys.Class], rowIdx, rowObject.ClassName);

            if (TableFieldProperties.SubClass.IsVisible)
                table.EditCellValue(slFieldIndex[TableFieldKeys.SubClass], rowIdx, rowObject.SubClassName ?? "");
        }

        /// <summary>
        /// Shapefile counterpart with the same rules, where shpIdx is the index of the shape whose
        /// cells are written.
        /// </summary>
        protected void SetTableData(IShapefile shp, int shpIdx, SortedList<string, int> slFieldIndex, IObject rowObject)
        {
            if (TableFieldProperties.Id.IsVisible)
                shp.EditCellValue(slFieldIndex[TableFieldKeys.PublicId], shpIdx, rowObject.PublicId);

            if (TableFieldProperties.Name.IsVisible)
                shp.EditCellValue(slFieldIndex[TableFieldKeys.Name], shpIdx, rowObject.Name ?? "");

            if (TableFieldProperties.Class.IsVisible)
                shp.EditCellValue(slFieldIndex[TableFieldKeys.Class], shpIdx, rowObject.ClassName);

            if (TableFieldProperties.SubClass.IsVisible)
                shp.EditCellValue(slFieldIndex[TableFieldKeys.SubClass], shpIdx, rowObject.SubClassName ?? "");
        }

        /// <summary>
        /// Looks the name up in the master table when one is set, else in the base table; returns
        /// -1 when neither is set.
        /// </summary>
        public override int GetFieldIndex(string name)
        {
            return (GisTableData.MasterTable != null ? GisTableData.MasterTable.FindField(name) : (GisTableData.Table != null ? GisTableData.Table.FindField(name) : -1));
        }

        /// <summary>
        /// Prefers the master table over the base table; returns null when neither is set.
        /// </summary>
        public ITable GetTable()
        {
            return GisTableData.MasterTable ?? GisTableData.Table;
        }

        /// <summary>
        /// Copies settings onto an existing ZentafenDataTable and records the old-to-new TableId
        /// pair in slTableIdMapping; any other target type throws ApplicationException. StorageIds
        /// is copied into a new collection, while joins, field properties and the source are
        /// cloned. DbSession is shared by reference, and table data in GisTableData is not copied.
        /// </summary>
        public override void CloneTo(GISTable cloneTarget, ref SortedList<string, string> slTableIdMapping)
        {
            if (cloneTarget is not ZentafenDataTable typedTarget)
            {
                throw new System.ApplicationException("Wrong table type, cloneTarget is not of type ZentafenDataTable!");
            }

            typedTarget.IntrasisObjectTableType = IntrasisObjectTableType;
            typedTarget.StorageIds = StorageIds != null ? new(StorageIds) : null;
            typedTarget.LinkedTableId = LinkedTableId;
            // LinkField is copied only when both key and value are non-null; otherwise the target
            // gets a default pair with a null key and value.
            typedTarget.LinkField = LinkField.Key != null && LinkField.Value != null
                ? new KeyValuePair<string, string>(LinkField.Key, LinkField.Value)
                : new KeyValuePair<string, string>();

            // Joins are appended to the target's existing list, so a target that already has joins
            // keeps them.
            foreach (var tableJoin in TableJoins)
                typedTarget.TableJoins.Add(tableJoin.Clone() as TableJoin);

            typedTarget.TableFieldProperties = TableFieldProperties.Clone() as TableFieldProperties;

            // SortedList.Add throws ArgumentException when this TableId is already mapped, for
            // example when the same table is cloned twice with one mapping.
            slTableIdMapping.Add(TableId, typedTarget.TableId);
            typedTarget.Type = Type;
            typedTarget.TableName = TableName;
            typedTarget.Source = Source.Clone() as GisSource;
            typedTarget.HasLayer = HasLayer;
            typedTarget.HasZentafenIdColumn = HasZentafenIdColumn;
            typedTarget.DbSession = DbSession;
        }
    }
}
