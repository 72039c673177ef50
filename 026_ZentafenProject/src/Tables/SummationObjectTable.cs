/*
 * Builds an in-memory attribute table for the child objects of a summation, with one row per
 * distinct child. Each row carries the ordinary object-table columns plus columns specific to the
 * summation. The constructor and ReloadSource both load the summation entities and set the field
 * list before any rows are written: InitFields does this on a fresh load and SetupFields on cached
 * entities. ReloadSource then indexes the summation records by child id, creates an empty table
 * and fills each row through SetTableData, SetSummationObjectTableData,
 * SetPublicIdAndClassSubClassFields and SetExternalTableFields. SetSummationObjectTableData
 * depends on that child-id index, and the row setters read the ClassDef and SubClassDef chosen
 * during field setup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Map.Entities;
using Zentafen.SystemUtils;
using Zentafen.Translations;

namespace Zentafen.Project.Tables
{
    /// <summary>
    /// The table kind for summation results. It is marked for both XML and data-contract
    /// serialization, which is why it has a parameterless constructor and restores state in
    /// OnDeserializedMethod.
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = "http://www.zalmerex.se/Intrasis")]
    [XmlInclude(typeof(ZentafenDataTable))]
    [DataContract(Name = "SummationObjectTable", Namespace = "http://www.zalmerex.se/Intrasis")]
    [KnownType(typeof(ZentafenDataTable))]
    public sealed class SummationObjectTable : ZentafenDataTable
    {
        /// <summary>
        /// The ObjectSummations list the child-id index was last built from. ReloadSource compares
        /// it by reference to decide whether the index is stale.
        /// </summary>
        private IList<ObjectSummationData> _summations;

        /// <summary>
        /// Groups summation records by ChildId, so a child with several parents maps to a list of
        /// records. SetSummationObjectTableData looks rows up here by the object's ObjectId.
        /// </summary>
        private SortedList<long, IList<ObjectSummationData>> _summationsByChildId;

        public SummationObjectTable()
            : base()
        {
            // Constructors needed for xml serialization
        }

        /// <summary>
        /// Creates a summation table from summation data. The source wraps the data with
        /// GeoObjectType.NotSet, and entities are loaded and fields defined before the base class
        /// initialises the table.
        /// </summary>
        public SummationObjectTable(IDynamicFactory dynamicFactory, IDbSession dbSession, string tableName, SummationData summationData)
            : base(dynamicFactory, dbSession, tableName, new GisSource(summationData, dbSession, GeoObjectType.NotSet), IntrasisObjectTableType.Summation)
        {
            // Reuses the session when it already is a DbaSession; otherwise it gets one from the
            // connection string and the file name of the session's IdfFile.
            var dbaSession = dbSession as DbaSession ?? DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);

            // Entities must be loaded first, because InitFields reads the children of
            // ObjectSummations to pick ClassDef and SubClassDef.
            SummationData.LoadEntities(dbaSession);

            InitFields(TableFieldProperties, dbaSession);

            IsCreated = false;

            // Runs only after the fields are defined, and receives the DbaSession rather than the
            // caller's session.
            base.Initialize(dynamicFactory, dbaSession);
        }

        [OnDeserialized]
        internal new void OnDeserializedMethod(StreamingContext context)
        {
            // The base state is restored first, and only then is the id column flag forced on.
            base.OnDeserializedMethod(context);
            HasZentafenIdColumn = true; // To keep compatibility with old cached summation data
        }

        /// <summary>
        /// Null when the table has no source; ReloadSource checks this before doing anything else.
        /// </summary>
        [XmlIgnore]
        public SummationData SummationData => Source?.SummationData;

        /// <summary>
        /// Rebuilds the table contents from the summation data and returns them wrapped in a
        /// TableSource. It returns null when there is no summation data, when the field list is too
        /// short, or when an exception occurs.
        /// </summary>
        public override TableSource ReloadSource(bool forceInMemory)
        {
            try
            {
                // When InitFields fills an empty list it adds five or seven external fields, so a
                // list filled by it never has fewer than four.
                if (SummationData == null || TableFieldProperties.ExternalFields.Count < 4)
                {
                    return null;
                }

                // If entities still need loading, they are loaded and the fields rebuilt by
                // InitFields. Otherwise the loaded entities are kept and SetupFields only
                // re-derives class definitions, visibility and external field types.
                if (SummationData.LoadEntitiesNeeded)
                {
                    SummationData.LoadEntities(DbSession);
                    InitFields(TableFieldProperties, DbSession);
                }
                else
                {
                    SetupFields();
                }

                if (SummationData.ObjectSummations.Any(objSumData => objSumData.Parent == null))
                {
                    // Old cached summation files might have null as parent in ObjectSummationData
                    SummationData.PerformSummation(DbSession);
                }

                // The child-id index is built again whenever ObjectSummations has been replaced
                // since it was last built, as a redone summation or a reload replaces it.
                if (_summations != Source.SummationData.ObjectSummations)
                {
                    _summations = Source.SummationData.ObjectSummations;
                    _summationsByChildId = new SortedList<long, IList<ObjectSummationData>>();
                    // Each record is appended under its ChildId. For example, records (child 7,
                    // parent A), (child 7, parent B) and (child 9, parent A) give key 7 → two
                    // records and key 9 → one record.
                    foreach (var summation in _summations)
                    {
                        if (!_summationsByChildId.ContainsKey(summation.ChildId))
                        {
                            _summationsByChildId.Add(summation.ChildId, new List<ObjectSummationData>());
                        }
                        _summationsByChildId[summation.ChildId].Add(summation);
                    }
                }

                // Distinct merges a child that appears in several summation records into one
                // entry. The row count therefore equals the number of distinct children, not the
                // number of records.
                var objs = SummationData.ObjectSummations.Select(osd => osd.Child).Distinct().ToList();
                var origVisibleSetting = TableFieldProperties.Id.IsVisible;
                // The Id field is made visible only while the empty table's columns are created.
                // This puts an Id column in the table and in slFieldIndex, and the previous
                // visibility is restored afterwards.
                TableFieldProperties.Id.IsVisible = true;
                var emptyTable = MakeEmptyTable("SummationObjectTable_{0}", out SortedList<string, int> slFieldIndex);
                TableFieldProperties.Id.IsVisible = origVisibleSetting;
                // rowIdx starts at 0 and is passed by reference, so both setters below write to
                // whatever row index the insert call leaves in it.
                var rowIdx = 0;
                foreach (var obj in objs)
                {
                    emptyTable.EditInsertRow(ref rowIdx);
                    // Same data as object table
                    SetTableData(emptyTable, rowIdx, slFieldIndex, obj);
                    // and then some specific data for the summation object table
                    SetSummationObjectTableData(emptyTable, rowIdx, slFieldIndex, obj);
                }

                // Released once after all rows are written, since the string setter may decode RTF
                // text in every row.
                DbUtils.DisposeRTFDecoder();
                return new TableSource(emptyTable);
            }
            catch (Exception e)
            {
                // Any failure discards the partly built table and returns null, the same result as
                // having no summation data.
                Kernel32.DebugLog(e.ToString());
                return null;
            }
        }

        public override GISTable Clone(ref SortedList<string, string> slTableIdMapping)
        {
            // Created through the serialization constructor and left empty. CloneTo then copies
            // this table's state into it, passing the id mapping list through by reference.
            SummationObjectTable retVal = new SummationObjectTable();

            CloneTo(retVal, ref slTableIdMapping);

            return retVal;
        }

        /// <summary>
        /// Re-derives the field definitions when the summation entities are already loaded. It
        /// makes the standard and attribute columns visible and resets the data types of the known
        /// external fields by name. Exceptions are only logged, so a failure can leave the fields
        /// partly updated.
        /// </summary>
        public void SetupFields()
        {
            try
            {
                HasZentafenIdColumn = true; // To keep compatibility with old cached summation data

                // Find ClassDef and SubClassDef
                List<IObject> objs = null;
                // Class definitions are looked up only when no file data is attached. With file
                // data, objs stays null and ClassDef and SubClassDef keep their current values.
                if (SummationData.FileData == null)
                {
                    objs = SummationData.ObjectSummations.Select(sum => sum.Child).Distinct().ToList();
                    var classIds = new HashSet<int>();
                    var subClassIds = new HashSet<int>();
                    // The flag turns true as soon as one non-null child has no subclass. From then
                    // on SubClassDef is not set, even if all other children share one subclass.
                    var allObjsHaveSubClass = false;
                    foreach (var obj in objs.Where(obj => obj != null))
                    {
                        classIds.Add(obj.ClassId);
                        if (obj.SubClassId.HasValue)
                        {
                            subClassIds.Add((int)obj.SubClassId);
                        }
                        else
                        {
                            allObjsHaveSubClass = true;
                        }
                    }
                    // ClassDef is set only when every non-null child has the same class. For
                    // example, class ids {3} lead to Get(3), while {3, 5} leave ClassDef
                    // unchanged.
                    if (classIds.Count == 1)
                    {
                        ClassDef = DbSession.DbFacade.Get<IClassDef>(classIds.ToArray()[0]);
                    }
                    if (subClassIds.Count == 1 && !allObjsHaveSubClass)
                    {
                        SubClassDef = DbSession.DbFacade.Get<ISubClassDef>(subClassIds.ToArray()[0]);
                    }
                }

                TableFieldProperties.Initialize(DbSession, HasZentafenIdColumn, ClassDef, SubClassDef, false, objs);
                // After Initialize, the Id, Name, Class and SubClass fields and every class and
                // subclass attribute field are forced visible, whatever visibility Initialize gave
                // them.
                TableFieldProperties.Id.IsVisible = true;
                TableFieldProperties.Name.IsVisible = true;
                TableFieldProperties.Class.IsVisible = true;
                TableFieldProperties.SubClass.IsVisible = true;
                foreach (var kvp in TableFieldProperties.ClassAttributes)
                {
                    kvp.Value.IsVisible = true;
                }
                foreach (var kvp in TableFieldProperties.SubClassAttributes)
                {
                    kvp.Value.IsVisible = true;
                }

                // Types are matched on the same Strings names that InitFields uses when it creates
                // these fields. A field whose name matches none of them, such as a column copied
                // from file data, keeps its type.
                foreach (var externalField in TableFieldProperties.ExternalFields)
                {
                    if (externalField.Name == Strings.Rel_object_Id)
                    {
                        externalField.DataType = TableFieldDataType.Int;
                    }
                    else if (externalField.Name == Strings.Rel_Class)
                    {
                        externalField.DataType = TableFieldDataType.String;
                    }
                    else if (externalField.Name == Strings.Rel_Subclass)
                    {
                        externalField.DataType = TableFieldDataType.String;
                    }
                    else if (externalField.Name == Strings.E_den)
                    {
                        externalField.DataType = TableFieldDataType.Double;
                    }
                    else if (externalField.Name == Strings.N_den)
                    {
                        externalField.DataType = TableFieldDataType.Double;
                    }
                    else if (externalField.Name == Strings.Pos_Id)
                    {
                        externalField.DataType = TableFieldDataType.Int;
                    }
                    else if (externalField.Name == Strings.Pos_class)
                    {
                        externalField.DataType = TableFieldDataType.String;
                    }
                    else if (externalField.Name == Strings.Pos_subclass)
                    {
                        externalField.DataType = TableFieldDataType.String;
                    }
                    else if (externalField.Name == Strings.Easting)
                    {
                        externalField.DataType = TableFieldDataType.Double;
                    }
                    else if (externalField.Name == Strings.Northing)
                    {
                        externalField.DataType = TableFieldDataType.Double;
                    }
                }
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
        }

        /// <summary>
        /// Defines the fields for a fresh load. It picks ClassDef and SubClassDef the same way
        /// SetupFields does and runs the base field initialisation. Only when there are no external
        /// fields yet does it add the summation columns followed by the file-data columns, so a
        /// second call leaves a filled external list unchanged.
        /// </summary>
        private void InitFields(TableFieldProperties tableFieldProperties, IDbSession dbSession)
        {
            HasZentafenIdColumn = true; // To keep compatibility with old cached summation data

            // Find ClassDef and SubClassDef
            if (SummationData.FileData == null)
            {
                // Distinct keeps a null child as a single entry, and the loop below skips it when
                // collecting ids.
                var objs = SummationData.ObjectSummations.Select(sum => sum.Child).Distinct().ToList();
                var classIds = new HashSet<int>();
                var subClassIds = new HashSet<int>();
                var allObjsHaveSubClass = false;
                foreach (var obj in objs.Where(obj => obj != null))
                {
                    classIds.Add(obj.ClassId);
                    if (obj.SubClassId.HasValue)
                    {
                        subClassIds.Add(obj.SubClassId.Value);
                    }
                    else
                    {
                        allObjsHaveSubClass = true;
                    }
                }
                if (classIds.Count == 1)
                {
                    ClassDef = DbSession.DbFacade.Get<IClassDef>(classIds.ToArray()[0]);
                }
                if (subClassIds.Count == 1 && !allObjsHaveSubClass)
                {
                    SubClassDef = DbSession.DbFacade.Get<ISubClassDef>(subClassIds.ToArray()[0]);
                }
            }

            tableFieldProperties.BaseInitialization(dbSession, true);
            // Only these four fields are forced visible here. Unlike SetupFields, attribute fields
            // keep the visibility BaseInitialization gave them.
            tableFieldProperties.Id.IsVisible = true;
            tableFieldProperties.Name.IsVisible = true;
            tableFieldProperties.Class.IsVisible = true;
            tableFieldProperties.SubClass.IsVisible = true;

            // Add fields specific for the summations object table
            if (tableFieldProperties.ExternalFields.Count == 0)
            {
                // Per-coordinate summations get density and position columns, and every other type
                // gets three columns describing the related object. The names added here are the
                // keys SetSummationObjectTableData later looks up in slFieldIndex.
                if (SummationData.SummationType != SummationType.PerCoordinate)
                {
                    tableFieldProperties.ExternalFields.Add(new TableField(Strings.Rel_object_Id, true, TableFieldDataType.Int, Strings.Rel_object_Id, 32));
                    tableFieldProperties.ExternalFields.Add(new TableField(Strings.Rel_Class, true, TableFieldDataType.String, Strings.Rel_Class, 50));
                    tableFieldProperties.ExternalFields.Add(new TableField(Strings.Rel_Subclass, true, TableFieldDataType.String, Strings.Rel_Subclass, 50));
                }
                else
                {
                    tableFieldProperties.ExternalFields.Add(new TableField(Strings.E_den, true, TableFieldDataType.Double, Strings.E_den, 18));
                    tableFieldProperties.ExternalFields.Add(new TableField(Strings.N_den, true, TableFieldDataType.Double, Strings.N_den, 18));
                    tableFieldProperties.ExternalFields.Add(new TableField(Strings.Pos_Id, true, TableFieldDataType.Int, Strings.Pos_Id, 32));
                    tableFieldProperties.ExternalFields.Add(new TableField(Strings.Pos_class, true, TableFieldDataType.String, Strings.Pos_class, 50));
                    tableFieldProperties.ExternalFields.Add(new TableField(Strings.Pos_subclass, true, TableFieldDataType.String, Strings.Pos_subclass, 50));
                }

                // Easting and Northing are added for every summation type. They hold the
                // coordinates GetMeanValues derives from each row's parents.
                tableFieldProperties.ExternalFields.Add(new TableField(Strings.Easting, true, TableFieldDataType.Double, Strings.Easting, 18));
                tableFieldProperties.ExternalFields.Add(new TableField(Strings.Northing, true, TableFieldDataType.Double, Strings.Northing, 18));

                // Without file data the external list ends here, with five fields (not per
                // coordinate) or seven (per coordinate).
                if (SummationData.FileData == null)
                {
                    return;
                }
                foreach (DataColumn col in SummationData.FileData.Columns)
                {
                    // The IntrasisId column only matches file rows to objects, so it gets no
                    // field. Every other column becomes a field named after it, with its type
                    // mapped from the .NET type and its MaxLength.
                    if (col.ColumnName != "IntrasisId")
                    {
                        tableFieldProperties.ExternalFields.Add(new TableField(col.ColumnName, true, col.DataType.FromNetType(), col.ColumnName, col.MaxLength));
                    }
                }
            }
        }

        /// <summary>
        /// Writes the summation-specific cells of one child's row: the related-object or position
        /// columns, then the object and file fields, then the coordinates derived from its parents.
        /// A child missing from the index or from every summation group raises an exception that is
        /// only logged, and the rest of the row stays unwritten.
        /// </summary>
        private void SetSummationObjectTableData(MapWinGIS.ITable table, int rowIdx, IReadOnlyDictionary<string, int> slFieldIndex, IObject rowObject)
        {
            try
            {
                // Looked up by ObjectId, which must equal the ChildId the index was built with. A
                // missing key throws and ends this method.
                var parentObjs = _summationsByChildId[rowObject.ObjectId].Select(sum => sum.Parent).ToList();
                if (parentObjs.Count == 0)
                {
                    throw new ApplicationException("Error ParentObject missing!");
                }
                // Only the first parent feeds the position columns, while density and
                // Easting/Northing use all parents.
                var parentObj = parentObjs[0];

                // The first group whose GroupedObjects contains the child is used, so a child in
                // several groups gets the values of the earliest one.
                var summationGroup = SummationData.SummationGroups.FirstOrDefault(sg => sg.GroupedObjects.Contains(rowObject));
                if (summationGroup == null)
                {
                    throw new ApplicationException($"Failed to find {nameof(SummationGroup)} for Child object: " + rowObject.DisplayName());
                }

                if (SummationData.SummationType != SummationType.PerCoordinate)
                {
                    // In this branch the related-object columns come from the group's
                    // GroupByObject, not from the parent records.
                    table.EditCellValue(slFieldIndex[Strings.Rel_object_Id], rowIdx, summationGroup.GroupByObject.PublicId);
                    table.EditCellValue(slFieldIndex[Strings.Rel_Class], rowIdx, summationGroup.GroupByObject.ClassName);
                    table.EditCellValue(slFieldIndex[Strings.Rel_Subclass], rowIdx, summationGroup.GroupByObject.SubClassName);

                    // Set the same fields as in the object table + external table fields
                    SetPublicIdAndClassSubClassFields(table, rowIdx, slFieldIndex, rowObject);
                    SetExternalTableFields(table, rowIdx, slFieldIndex, rowObject);
                }
                else
                {
                    // Add "density" columns
                    TableDataUtils.GetDenValues(out double eDen, out double nDen, parentObjs, SummationData.SummationCoordinateSquareSize);
                    table.EditCellValue(slFieldIndex[Strings.E_den], rowIdx, eDen);
                    table.EditCellValue(slFieldIndex[Strings.N_den], rowIdx, nDen);

                    // A null first parent yields 0 and an empty string instead of leaving the
                    // cells unset.
                    table.EditCellValue(slFieldIndex[Strings.Pos_Id], rowIdx, parentObj?.PublicId ?? 0);
                    table.EditCellValue(slFieldIndex[Strings.Pos_class], rowIdx, parentObj?.ClassName ?? string.Empty);
                    table.EditCellValue(slFieldIndex[Strings.Pos_subclass], rowIdx, parentObj?.SubClassName ?? string.Empty);

                    // Set the same fields as in the object table + external table fields
                    SetPublicIdAndClassSubClassFields(table, rowIdx, slFieldIndex, rowObject);
                    SetExternalTableFields(table, rowIdx, slFieldIndex, rowObject);
                }

                // Written after the branch-specific cells in both cases. An exception from the
                // lookups above therefore leaves Easting and Northing empty for this row.
                TableDataUtils.GetMeanValues(out double eMean, out double nMean, parentObjs);
                table.EditCellValue(slFieldIndex[Strings.Easting], rowIdx, eMean);
                table.EditCellValue(slFieldIndex[Strings.Northing], rowIdx, nMean);
            }
            catch (Exception e)
            {
                // The exception is only logged, so ReloadSource goes on to the next row.
                Kernel32.DebugLog(e.ToString());
            }
        }

        /// <summary>
        /// Fills the public id, name, class, subclass and attribute cells for one object. Each
        /// attribute value is converted to its column's type, and DBNull is used where there is no
        /// value. Class, subclass and attribute cells are written only when ClassDef is set.
        /// </summary>
        private void SetPublicIdAndClassSubClassFields(MapWinGIS.ITable table, int rowIdx, IReadOnlyDictionary<string, int> slFieldIndex, IObject obj)
        {
            try
            {
                // The public id column is required. If it is absent from slFieldIndex, the lookup
                // throws and the catch skips all remaining cells for the object.
                table.EditCellValue(slFieldIndex[TableFieldKeys.PublicId], rowIdx, obj.PublicId);
                if (slFieldIndex.ContainsKey(TableFieldKeys.Name))
                {
                    table.EditCellValue(slFieldIndex[TableFieldKeys.Name], rowIdx, obj.Name ?? (object)DBNull.Value);
                }
                if (ClassDef == null)
                {
                    return;
                }
                if (slFieldIndex.ContainsKey(TableFieldKeys.Class))
                {
                    table.EditCellValue(slFieldIndex[TableFieldKeys.Class], rowIdx, obj.ClassName);
                }
                // The subclass cell is left untouched when the object has no subclass.
                if (obj.SubClass != null && slFieldIndex.ContainsKey(TableFieldKeys.SubClass))
                {
                    table.EditCellValue(slFieldIndex[TableFieldKeys.SubClass], rowIdx, obj.SubClassName);
                }

                // Union merges the class and subclass attribute fields, dropping duplicate pairs.
                // Each field is matched to the object's attribute by MetaId.
                foreach (var attrField in TableFieldProperties.ClassAttributes.Union(TableFieldProperties.SubClassAttributes))
                {
                    var objAttr = obj.Attributes.FirstOrDefault(attr => attr.MetaId == attrField.Key);
                    // Container attributes, and attributes the object lacks, get DBNull so the
                    // cell is explicitly empty.
                    if (objAttr == null || objAttr.AttributeDef.ZentafenDataType == ZentafenDataType.Container)
                    {
                        table.EditCellValue(slFieldIndex[attrField.Value.Name], rowIdx, DBNull.Value);
                    }
                    else if (objAttr.AttributeDef.ZentafenDataType == ZentafenDataType.Date)
                    {
                        var dateTimeValue = objAttr.GetDateTimeValue();
                        table.EditCellValue(slFieldIndex[attrField.Value.Name], rowIdx, dateTimeValue == null ? DBNull.Value : dateTimeValue.Value);
                    }
                    else if (objAttr.AttributeDef.MultipleAllowed && attrField.Value.DataType == TableFieldDataType.String)
                    {
                        // Multi-valued string attributes are joined: values "red" and "blue" give
                        // "red | blue", and no values give DBNull.
                        var allValues = objAttr.GetStringValues().ToList();
                        table.EditCellValue(slFieldIndex[attrField.Value.Name], rowIdx, allValues.Any() ? string.Join(" | ", allValues) : DBNull.Value);
                    }
                    else
                    {
                        // Field types other than Double, Int, Short and String get no value
                        // written.
                        switch (attrField.Value.DataType)
                        {
                            case TableFieldDataType.Double:
                                // Double columns are filled from the attribute's decimal value.
                                var decValue = objAttr.GetDecimalValue();
                                table.EditCellValue(slFieldIndex[attrField.Value.Name], rowIdx, decValue == null ? DBNull.Value : decValue.Value);
                                break;
                            case TableFieldDataType.Int:
                            case TableFieldDataType.Short:
                                var intValue = objAttr.GetIntValue();
                                table.EditCellValue(slFieldIndex[attrField.Value.Name], rowIdx, intValue == null ? DBNull.Value : intValue.Value);
                                break;
                            case TableFieldDataType.String:
                                var strValue = objAttr.GetStringValue();
                                if (objAttr.AttributeDef.ZentafenDataType == ZentafenDataType.Text)
                                {
                                    // Text attributes are passed through DecodeRTF before being
                                    // written. The decoder is released at the end of ReloadSource.
                                    strValue = DbUtils.DecodeRTF(strValue);
                                }
                                table.EditCellValue(slFieldIndex[attrField.Value.Name], rowIdx, (object)strValue ?? DBNull.Value);
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
        }

        /// <summary>
        /// Copies the values of matching file-data rows into the table row, selecting file rows
        /// whose IntrasisId equals the object's PublicId. It does nothing without file data or
        /// without that column, and it skips file columns that have no entry in slFieldIndex.
        /// </summary>
        public void SetExternalTableFields(MapWinGIS.ITable table, int rowIdx, IReadOnlyDictionary<string, int> slFieldIndex, IObject parentObj)
        {
            try
            {
                if (SummationData.FileData == null)
                {
                    return;
                }
                var intrasisIdColIndex = SummationData.FileData.Columns.IndexOf("IntrasisId");
                if (intrasisIdColIndex == -1)
                {
                    return;
                }
                // Every row is scanned, so when several rows carry the same id, the later row's
                // values overwrite the earlier ones in the same cells.
                var numOfRows = SummationData.FileData.Rows.Count;
                for (int i = 0; i < numOfRows; i++)
                {
                    // The cell is converted to an invariant-culture string and parsed with
                    // NumberStyles.Float, so "12.0" is accepted as 12 while "12.5" is rejected.
                    var row = SummationData.FileData.Rows[i];
                    // A row with an empty or non-numeric IntrasisId belongs to no object and is
                    // skipped, so later rows are still copied for this object.
                    if (!int.TryParse(Convert.ToString(row[intrasisIdColIndex], CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out var intrasisId))
                    {
                        continue;
                    }
                    var applicableRow = intrasisId == parentObj.PublicId;
                    if (applicableRow)
                    {
                        foreach (DataColumn col in SummationData.FileData.Columns)
                        {
                            if (col.ColumnName != "IntrasisId" && slFieldIndex.ContainsKey(col.ColumnName))
                            {
                                // Values are copied exactly as stored in the file, including
                                // DBNull, with no conversion to the field type.
                                table.EditCellValue(slFieldIndex[col.ColumnName], rowIdx, row[col.Ordinal]);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure stops the copying for this object and is only logged.
                Kernel32.DebugLog(e.ToString());
            }
        }
    }
}
