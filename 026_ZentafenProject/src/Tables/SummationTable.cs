/*
 * Builds an in-memory attribute table from a SummationData source, with one row per parent object
 * or, for per-coordinate summations, one row per summation group. The parameterized constructor
 * loads the summation entities, builds the external column list through InitFields and then
 * initializes once. ReloadSource later refreshes the entities, regroups the child summations by
 * parent id and fills a fresh table through the two SetSummationTableData overloads. Column labels
 * come from translated strings, and the label-to-index map from MakeEmptyTable is looked up by
 * those same strings, so InitFields and the row writers must produce identical labels. The
 * _constructed and _initialized flags gate Initialize, and ReloadSource returns null until
 * initialization has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zentafen.Common;
using Zentafen.Geometry;
using Zentafen.Map.Entities;
using Zentafen.SystemUtils;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using MapWinGIS;
using Zentafen.Map.Interfaces;
using SortedList = System.Collections.Generic.SortedList<string, string>;
using Strings = Zentafen.Translations.Strings;

namespace Zentafen.Project.Tables
{
    /// <summary>
    /// Serialized both as XML and as a data contract; the data members declared in this class are
    /// Description and FilterAttributeValue, while SummationData is derived from Source and
    /// excluded from XML.
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = "http://www.heritage-board.example/Intrasis")]
    [XmlInclude(typeof(ZentafenDataTable))]
    [DataContract(Name = "SummationTable", Namespace = "http://www.heritage-board.example/Intrasis")]
    [KnownType(typeof(ZentafenDataTable))]
    public class SummationTable : ZentafenDataTable
    {
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Read through Source on every access and null whenever Source is null, so every use of
        /// SummationData in this class depends on Source being set.
        /// </summary>
        [XmlIgnore]
        public SummationData SummationData => Source?.SummationData;

        /// <summary>
        /// A null or whitespace value turns off row filtering in ReloadSource. Outside
        /// SingleLayersTables it may hold several values joined by '|'. In SeveralFields mode a
        /// null value selects every filter value when columns and cells are generated. It is also
        /// written to the Summation_for cell of each per-object row.
        /// </summary>
        [DataMember]
        public string FilterAttributeValue { get; set; }

        // Summation data
        private IList<ObjectSummationData> _summations;
        /// <summary>
        /// Keyed by parent ObjectId and refilled by BuildSummationsByParentId on each reload; the
        /// per-object row writer indexes it directly by rowObject.ObjectId.
        /// </summary>
        private SortedList<long, IList<ObjectSummationData>> _summationsByParentId;

        /// <summary>
        /// Set by both constructors and after deserialization; Initialize does nothing while it is
        /// false.
        /// </summary>
        private bool _constructed;
        /// <summary>
        /// Set once by Initialize; ReloadSource returns null while it is false.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Readonly, so it can only be set in a constructor; ReloadSource checks it before
        /// rerunning the summation.
        /// </summary>
        private readonly bool _performSummationOnReload;

        /// <summary>
        /// Used by Clone; only marks the instance as constructed, so fields, source and
        /// initialization still have to be supplied by the caller.
        /// </summary>
        public SummationTable()
        {
            _constructed = true;
        }
        /// <summary>
        /// The summation data is wrapped in a GisSource with GeoObjectType.NotSet and passed on as
        /// a Summation table. The order matters: entities are loaded before InitFields, which reads
        /// the summations' parent objects to find class and subclass definitions, and _constructed
        /// is set before Initialize, which otherwise returns at once.
        /// </summary>
        public SummationTable(IDynamicFactory dynamicFactory, IDbSession dbSession, string tableName, SummationData summationData, string filterAttributeValue) :
            base(dynamicFactory, dbSession, tableName, new GisSource(summationData, dbSession, GeoObjectType.NotSet), IntrasisObjectTableType.Summation)
        {
            SummationData.LoadEntities(dbSession);
            FilterAttributeValue = filterAttributeValue;
            InitFields(TableFieldProperties, dbSession);
            _constructed = true;
            _performSummationOnReload = false;
            Initialize(dynamicFactory, dbSession);
        }

        /// <summary>
        /// After deserialization the table counts as constructed but not initialized, so
        /// ReloadSource returns null until Initialize is called again with a factory and a session.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            base.OnDeserializedMethod(context);
            _constructed = true;
            _initialized = false;
        }

        /// <summary>
        /// Returns null while uninitialized or when any step throws. Otherwise it returns the new
        /// TableSource, after storing it in GisTableData.Table. Non-PerCoordinate summations
        /// produce one row per distinct parent object, optionally filtered; PerCoordinate
        /// summations produce one row per summation group.
        /// </summary>
        public override Zentafen.Map.Entities.TableSource ReloadSource(bool forceInMemory)
        {
            HasZentafenIdColumn = false;
            try
            {
                if (!_initialized)
                    return null;
                // Entities are reloaded only when SummationData reports that a load is needed.
                if (Source.SummationData.LoadEntitiesNeeded)
                {
                    Source.SummationData.LoadEntities(DbSession);
                }
                // Columns are rebuilt only while the external field list is empty; InitFields also
                // returns early when it is not empty.
                if (TableFieldProperties.ExternalFields.Count == 0)
                {
                    InitFields(TableFieldProperties, DbSession);
                }
                if (_performSummationOnReload)
                {
                    SummationData.PerformSummation(DbSession);
                }
                // The parent-id lookup is rebuilt on every reload from the current summations.
                // SetSummationTableData reads it by ObjectId, so each parent id maps to all of its
                // child summations. For example, three children of parent 7 give a list of three
                // under key 7.
                BuildSummationsByParentId();
                // Per-object path: each distinct parent object yields at most one row.
                if (Source.SummationData.SummationType != SummationType.PerCoordinate)
                {
                    var allObjs = SummationData.ObjectSummations.Select(osd => osd.Parent).Distinct().ToList();
                    // When any summation has no parent object, the summation is rerun and both the
                    // lookup and the parent list are rebuilt, because the row writer reads parent
                    // properties and indexes the lookup by parent ObjectId.
                    if (allObjs.Any(obj => obj == null))
                    {
                        SummationData.PerformSummation(DbSession);
                        BuildSummationsByParentId();
                        allObjs = SummationData.ObjectSummations.Select(osd => osd.Parent).Distinct().ToList();
                    }
                    ProcessObjectEqualityAndSetupLists(allObjs, true);

                    // Same grouping as the parent-id lookup, used here only for filtering.
                    var summationsGroupedByParentId = new SortedList<int, List<ObjectSummationData>>();
                    foreach (var sum in SummationData.ObjectSummations)
                    {
                        if (!summationsGroupedByParentId.ContainsKey(sum.ParentId))
                        {
                            summationsGroupedByParentId.Add(sum.ParentId, new List<ObjectSummationData>());
                        }
                        summationsGroupedByParentId[sum.ParentId].Add(sum);
                    }
                    var slTablename = "SummationTable_{0}";
                    // Returns the empty table together with a map from column label to column
                    // index; that map is passed to every row write.
                    var table = MakeEmptyTable(slTablename, out var fieldMapping);
                    foreach (var rowObject in allObjs)
                    {
                        // An object with no entry in the grouping skips the filter entirely and
                        // still gets a row.
                        if (!string.IsNullOrWhiteSpace(FilterAttributeValue))
                        {
                            if (summationsGroupedByParentId.TryGetValue(rowObject.ObjectId, out var summations))
                            {
                                // With a mapped data column the definition id is not known in
                                // advance. It is found by matching each child's attribute labels
                                // to DataColumnName without regard to case, and the first child
                                // whose matching attribute has a MetaId supplies it. If nothing
                                // matches, the id stays -1.
                                if (SummationData.FilterAttribute.DataColumn != null)  //mappad summeringsattribut
                                {
                                    int filterAttrDefId = -1;
                                    foreach (var objectSummationData in summations)
                                    {
                                        var filterAttribute = objectSummationData.Child.Attributes.FirstOrDefault(attr =>
                                            string.Compare(attr.Label,
                                                SummationData.FilterAttribute.DataColumnName,
                                                StringComparison.OrdinalIgnoreCase) == 0);
                                        if (filterAttribute?.MetaId != null)
                                        {
                                            filterAttrDefId = filterAttribute.MetaId.Value;
                                            break;
                                        }
                                    }
                                    bool rowValid = false;
                                    // A row is kept when any child matches. Booleans compare
                                    // against whether FilterAttributeValue equals the translated
                                    // Yes, multi-valued attributes accept any value equal to the
                                    // filter, and other attributes compare the single string
                                    // value. Children that lack the attribute are skipped.
                                    if (SummationData.ValueHandling == ValueHandlingType.SingleLayersTables)
                                    {
                                        foreach (var summationDataObject in summations)
                                        {
                                            var filterAttr = summationDataObject.Child.GetAttribute(filterAttrDefId);
                                            if (filterAttr != null)
                                            {
                                                if (filterAttr.AttributeDef.ZentafenDataType == ZentafenDataType.Boolean)
                                                {
                                                    var value = summationDataObject.Child.BooleanAttributeValues[
                                                        filterAttrDefId];
                                                    var booleanValue = FilterAttributeValue == Strings.Yes;
                                                    rowValid = value == booleanValue;
                                                }
                                                else if (filterAttr.AttributeDef.MultipleAllowed)
                                                {
                                                    rowValid = filterAttr.AttributeValues.Any(av => av.Value == FilterAttributeValue);
                                                }
                                                else
                                                {
                                                    rowValid = summationDataObject.Child.StringAttributeValues[
                                                                   filterAttrDefId] == FilterAttributeValue;
                                                }
                                                if (rowValid)
                                                    break;
                                            }
                                        } 
                                    }
                                    else
                                    {
                                        // Outside SingleLayersTables the filter holds
                                        // alternatives: "A|B" accepts a child whose string value
                                        // is A or B.
                                        var attributeValues = FilterAttributeValue.Split('|').ToList();
                                        rowValid = summations.Any(
                                            sumObj => attributeValues.Contains(
                                                sumObj.Child.StringAttributeValues[filterAttrDefId]));
                                    }
                                    // Rows that fail the filter are skipped before any table row
                                    // is inserted.
                                    if (!rowValid)
                                        continue;
                                }
                                else
                                {
                                    // Without a mapped data column the filter's own AttributeDefId
                                    // is used; the label search runs only when that id is -1.
                                    var filterAttrDefId = SummationData.FilterAttribute.AttributeDefId;
                                    if (filterAttrDefId == -1)
                                    {
                                        foreach (var objectSummationData in summations)
                                        {
                                            var filterAttribute = objectSummationData.Child.Attributes.FirstOrDefault(attr =>
                                                string.Compare(attr.Label,
                                                    SummationData.FilterAttribute.DataColumnName,
                                                    StringComparison.OrdinalIgnoreCase) == 0);
                                            if (filterAttribute?.MetaId != null)
                                            {
                                                filterAttrDefId = filterAttribute.MetaId.Value;
                                                break;
                                            }
                                        }
                                    }

                                    bool rowValid;
                                    if (SummationData.ValueHandling == ValueHandlingType.SingleLayersTables)
                                    {
                                        // Here the comparison kind follows the filter attribute's
                                        // definition rather than each child's attribute. A null
                                        // AttributeDef falls through to the plain string
                                        // comparison.
                                        if (SummationData.FilterAttribute.AttributeDef?.ZentafenDataType ==
                                            ZentafenDataType.Boolean)
                                        {
                                            rowValid = summations.Any(sumObj =>
                                            {
                                                var value = sumObj.Child.BooleanAttributeValues[filterAttrDefId];
                                                var booleanValue = FilterAttributeValue == Strings.Yes;
                                                return value == booleanValue;
                                            });
                                        }
                                        else
                                        {
                                            rowValid = false;

                                            // A child that lacks the attribute counts as a
                                            // non-match through the ?? false, and the loop stops
                                            // at the first match.
                                            if (SummationData.FilterAttribute.AttributeDef?.MultipleAllowed ?? false)
                                            {
                                                foreach (var objectSummationData in summations)
                                                {
                                                    rowValid = objectSummationData.Child.GetAttribute(filterAttrDefId)
                                                        ?.AttributeValues.Any(
                                                            av => av.Value == FilterAttributeValue) ?? false;
                                                    if (rowValid)
                                                    {
                                                        break;
                                                    }
                                                }

                                            }
                                            else
                                            {
                                                rowValid = summations.Any(sumObj =>
                                                    sumObj.Child.StringAttributeValues[filterAttrDefId] ==
                                                    FilterAttributeValue);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        var attributeValues = FilterAttributeValue.Split('|').ToList();
                                        rowValid = summations.Any(sumObj =>
                                            attributeValues.Contains(sumObj.Child.StringAttributeValues[filterAttrDefId]));
                                    }
                                    if (!rowValid)
                                        continue;
                                }
                            }
                        }
                        // Reached when there is no filter, when the object has no summations in
                        // the grouping, or when the filter has passed.
                        SetSummationTableData(table, fieldMapping, rowObject);
                    } 
                    GisTableData.Table = new Zentafen.Map.Entities.TableSource(table);
                    return GisTableData.Table;
                }

                // Per-coordinate path: one row for each summation group, built with the group
                // overload of SetSummationTableData.
                var slName = "SummationTable_{0}";
                var attTable = MakeEmptyTable(slName, out var slFieldIndex);
                foreach (var sumGroupRow in SummationData.SummationGroups)
                {
                    var tempRow = new TableRow(_dynamicFactory, DbSession);
                    tempRow.PropertyChanged += TableRow_PropertyChanged;
                    SetSummationTableData(attTable, slFieldIndex, sumGroupRow);
                } 
                GisTableData.Table = new Zentafen.Map.Entities.TableSource(attTable);

                return GisTableData.Table;
            }
            catch (Exception e)
            {
                // Every failure is logged, and the caller gets null in the same way as for an
                // uninitialized table.
                Kernel32.DebugLog(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// A parameterless instance is handed to CloneTo together with the id mapping, and then the
        /// two properties declared in this class are copied. The clone has _initialized false, so
        /// its ReloadSource returns null until Initialize is called on it.
        /// </summary>
        public override GISTable Clone(ref SortedList slTableIdMapping)
        {
            var clone = new SummationTable();
            CloneTo(clone, ref slTableIdMapping);
            clone.Description = this.Description;
            clone.FilterAttributeValue = this.FilterAttributeValue;
            return clone;
        }

        /// <summary>
        /// Takes the current summations and groups them by parent id.
        /// </summary>
        private void BuildSummationsByParentId()
        {
            // _summations keeps the current list so that per-coordinate rows can count summations
            // by square.
            _summations = SummationData.ObjectSummations;
            _summationsByParentId = new SortedList<long, IList<ObjectSummationData>>();
            foreach (var sum in _summations)
            {
                if (!_summationsByParentId.ContainsKey(sum.ParentId))
                {
                    _summationsByParentId.Add(sum.ParentId, new List<ObjectSummationData>());
                }
                _summationsByParentId[sum.ParentId].Add(sum);
            }
        }

        /// <summary>
        /// Runs the base initialization at most once and only after construction. The flag is set
        /// before the base call, so a reentrant call made during base initialization returns at
        /// once.
        /// </summary>
        internal sealed override void Initialize(IDynamicFactory dynamicFactory, IDbSession dbSession)
        {
            if (!_constructed || _initialized)
                return;
            _initialized = true;
            base.Initialize(dynamicFactory, dbSession);
        }

        /// <summary>
        /// Makes every class and subclass attribute visible and reassigns the data type of each
        /// external field by matching its alias; fields with any other alias keep their type.
        /// </summary>
        public void SetupFields()
        {
            foreach (var kvp in TableFieldProperties.ClassAttributes)
            {
                kvp.Value.IsVisible = true; //See InitFields and Translate fieldnames
            }
            foreach (var kvp in TableFieldProperties.SubClassAttributes)
            {
                kvp.Value.IsVisible = true; //See InitFields and Translate fieldnames
            }
            // Formatting Sum_0 with an empty name leaves only the text that comes before the
            // placeholder, so the StartsWith test below matches every column that InitFields
            // labels with Sum_0.
            var slSubString = string.Format(Strings.Sum_0, string.Empty);
            foreach (TableField attr in TableFieldProperties.ExternalFields)
            {
                if (attr.Alias == Strings.Rel_Id)
                {
                    attr.DataType = TableFieldDataType.Int;
                    continue;
                }
                if (attr.Alias == Strings.Rel_Class)
                {
                    attr.DataType = TableFieldDataType.String;
                    continue;
                }
                if (attr.Alias == Strings.Rel_Subclass)
                {
                    attr.DataType = TableFieldDataType.String;
                    continue;
                }
                if (attr.Alias == Strings.GeoObjId)
                {
                    attr.DataType = TableFieldDataType.Int;
                    continue;
                }
                if (attr.Alias == Strings.Geo_object)
                {
                    attr.DataType = TableFieldDataType.String;
                    continue;
                }
                if (attr.Alias == Strings.Count)
                {
                    attr.DataType = TableFieldDataType.Int;
                    continue;
                }
                if (attr.Alias == Strings.Class)
                {
                    attr.DataType = TableFieldDataType.String;
                    continue;
                }
                if (attr.Alias == Strings.Subclass)
                {
                    attr.DataType = TableFieldDataType.String;
                    continue;
                }
                if (attr.Alias == Strings.Summation_for)
                {
                    attr.DataType = TableFieldDataType.String;
                    continue;
                }
                if (attr.Alias == Strings.Count_GeoObj)
                {
                    attr.DataType = TableFieldDataType.Int;
                    continue;
                }

                if (attr.Alias == Strings.Easting)
                {
                    attr.DataType = TableFieldDataType.Double;
                    continue;
                }
                if (attr.Alias == Strings.Northing)
                {
                    attr.DataType = TableFieldDataType.Double;
                    continue;
                }

                //for SeveralFields
                if (attr.Alias.StartsWith(slSubString))
                {
                    attr.DataType = TableFieldDataType.Double;
                    continue;
                }
            }
        }

        /// <summary>
        /// Writes one row for a parent object. It inserts a row at the index held in index,
        /// starting from 0, and writes every cell at that index. Any failure, including a missing
        /// label or a missing parent id, is logged and leaves the row as far as it got.
        /// </summary>
        private void SetSummationTableData(ITable table, IReadOnlyDictionary<string, int> slFieldIndex, IObject rowObject)
        {
            try
            {
                int index = 0;
                table.EditInsertRow(ref index);

                // Count is the number of child summations under this parent in the lookup built by
                // BuildSummationsByParentId.
                var sumList = _summationsByParentId[rowObject.ObjectId];
                table.EditCellValue(slFieldIndex[Strings.Rel_Id], index, rowObject.PublicId);
                table.EditCellValue(slFieldIndex[Strings.Rel_Class], index, rowObject.ClassName);
                table.EditCellValue(slFieldIndex[Strings.Rel_Subclass], index, rowObject.SubClassName);
                // Uses the public id of the first geo relation's object, or null when the object
                // has no relations.
                table.EditCellValue(slFieldIndex[Strings.GeoObjId], index, rowObject.GeoRels.Count > 0 ? rowObject.GeoRels[0].GeoObject.Object.PublicId : null);
                table.EditCellValue(slFieldIndex[Strings.Count], index, sumList.Count);
                table.EditCellValue(slFieldIndex[Strings.Class], index, SummationData.Class != null ? SummationData.Class.Name : string.Empty);
                // The Subclass column exists only when a subclass is set in InitFields' per-object
                // branch, so writing it without this check would fail the label lookup.
                if (SummationData.SubClass != null)
                {
                    table.EditCellValue(slFieldIndex[Strings.Subclass], index, SummationData.SubClass.Name);
                }
                table.EditCellValue(slFieldIndex[Strings.Summation_for], index, FilterAttributeValue);

                // The group is found by matching the group object's public id to the row object's;
                // when none matches, every sum cell below is written as 0 or left empty.
                var sumGroup = SummationData.SummationGroups.FirstOrDefault(sGrp => sGrp.GroupByObject?.PublicId == rowObject.PublicId);
                switch (SummationData.ValueHandling)
                {
                    case ValueHandlingType.SingleLayersTables:
                        {
                            //values for each numerical attribute
                            foreach (var defVw in SummationData.NumericalAttributes)
                            {
                                // The sum key is the definition's MetaId, or the column index when
                                // there is no definition.
                                var adid = defVw.Definition?.MetaId ?? defVw.ColumnIndex;
                                double sumValue = 0;
                                // Keyed by attribute id and filter value, with "" standing for a
                                // null filter; sumValue stays 0 when there is no group or no
                                // entry.
                                sumGroup?.SummedAttributes.TryGetValue(adid, FilterAttributeValue ?? "", out sumValue);

                                table.EditCellValue(slFieldIndex[string.Format(Strings.Sum_0, defVw.Name)], index, sumValue);
                            }
                        }
                        break;
                    case ValueHandlingType.SeveralFields:
                        {
                            //sum of the attribute for objekts with filter attr value..
                            //for each numerical attribute attr.Value.NumericalAttributeName ("Sum_0_of_1")
                            foreach (var defVw in SummationData.NumericalAttributes)
                            {
                                var adid = defVw.Definition?.MetaId ?? defVw.ColumnIndex;
                                if (sumGroup != null)
                                    if (sumGroup.SummedAttributes.ContainsKey(adid))
                                    {
                                        // One cell per filter value: every value when
                                        // FilterAttributeValue is null, otherwise only the one
                                        // equal to it. Labels must match the Sum_0_of_1 labels
                                        // from InitFields; a missing combination is written as 0.
                                        // When the group lacks the attribute, these cells are not
                                        // written at all.
                                        foreach (var filter in SummationData.FilterAttribute.Values.Where(aValue => FilterAttributeValue == null || FilterAttributeValue == aValue))
                                        {
                                            var label = string.Format(Strings.Sum_0_of_1, defVw.Name, filter);
                                            var hasSumValue = sumGroup.SummedAttributes.TryGetValue(adid, filter,
                                                out var sumValue);
                                            table.EditCellValue(slFieldIndex[label], index, hasSumValue ? sumValue : 0);
                                        }
                                    }
                            }
                        }
                        break;
                    // Same lookup and column labels as SingleLayersTables.
                    case ValueHandlingType.SingleField:
                        {
                            foreach (var defVw in SummationData.NumericalAttributes)
                            {
                                var adid = defVw.Definition?.MetaId ?? defVw.ColumnIndex;
                                double sumValue = 0;
                                sumGroup?.SummedAttributes.TryGetValue(adid, FilterAttributeValue ?? "", out sumValue);
                                table.EditCellValue(slFieldIndex[string.Format(Strings.Sum_0, defVw.Name)], index, sumValue);
                            }
                        }
                        break;
                }
                // Written last as the translated Yes or No, depending on whether the object has
                // any geo relation.
                table.EditCellValue(slFieldIndex[Strings.Geo_object], index, rowObject.GeoRels.Count > 0 ? Strings.Yes : Strings.No);

            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
        }

        /// <summary>
        /// Writes one row for a per-coordinate summation group. Any other summation type raises an
        /// exception, which the handler below logs.
        /// </summary>
        private void SetSummationTableData(ITable table, IReadOnlyDictionary<string, int> slFieldIndex, SummationGroup sumGroup)
        {
            try
            {
                int index = 0;
                table.EditInsertRow(ref index);
                if (SummationData.SummationType != SummationType.PerCoordinate)
                {
                    throw new ApplicationException("SetSummationTableData() Only SummationType: PerCoordinate is valid for this function, Invalid value SummationType:" + SummationData.SummationType);
                }

                var sumSquare = sumGroup.GroupBySquare;

                // Counts the summations whose square has the same SquareId as the group's square.
                var sums = _summations.Where(sum => sum.Square.SquareId == sumSquare.SquareId).ToList();
                table.EditCellValue(slFieldIndex[Strings.Class], index, SummationData.Class != null ? SummationData.Class.Name : string.Empty);
                if (SummationData.SubClass != null)
                {
                    table.EditCellValue(slFieldIndex[Strings.Subclass], index, SummationData.SubClass.Name);
                }
                // Lists every filter value regardless of FilterAttributeValue; for example, values
                // A and B give "A, B".
                table.EditCellValue(slFieldIndex[Strings.Summation_for], index, string.Join(", ", SummationData.FilterAttribute.Values.ToArray()));
                if (SummationData.ValueHandling != ValueHandlingType.SeveralFields)
                {
                    //values for each numerical attribute
                    foreach (var defVw in SummationData.NumericalAttributes)
                    {
                        // The key is taken from Definition.MetaId alone, with no column-index
                        // fallback as in the per-object writer.
                        var adid = defVw.Definition.MetaId;
                        // When no entry exists, the out value is the default 0.
                        sumGroup.SummedAttributes.TryGetValue(adid, FilterAttributeValue, out var sumValue);
                        table.EditCellValue(slFieldIndex[string.Format(Strings.Sum_0, defVw.Name)], index, sumValue);
                    }
                }
                else
                {
                    //sum of the attribute for objekts with filter attr value..
                    //for each numerical attribute attr.Value.NumericalAttributeName ("Sum_0_of_1")
                    foreach (var defVw in SummationData.NumericalAttributes)
                    {
                        var adid = defVw.Definition.MetaId;
                        if (sumGroup.SummedAttributes.ContainsKey(adid))
                        {
                            foreach (var filter in SummationData.FilterAttribute.Values.Where(aValue => FilterAttributeValue == null || FilterAttributeValue == aValue))
                            {
                                var label = string.Format(Strings.Sum_0_of_1, defVw.Name, filter);
                                var hasSumValue = sumGroup.SummedAttributes.TryGetValue(adid, filter,
                                    out var sumValue);
                                table.EditCellValue(slFieldIndex[label], index, hasSumValue ? sumValue : 0);
                            }
                        }
                    }
                }
                
                table.EditCellValue(slFieldIndex[Strings.Count], index, sums.Count);
                // Distinct parents that have at least one geo relation. Count_GeoObj totals their
                // relations, so objects with 1 and 3 relations give 4.
                var gisObjects = sums.Select(os => os.Parent).Distinct().Where(o => o.GeoRels.Count > 0).ToList();
                table.EditCellValue(slFieldIndex[Strings.Count_GeoObj], index, gisObjects.Sum(obj => obj.GeoRels.Count));
                // Mean easting and northing are computed by TableDataUtils over the same objects
                // that are counted above.
                TableDataUtils.GetMeanValues(out var easting,
                    out var northing, gisObjects);
                table.EditCellValue(slFieldIndex[Strings.Easting], index, easting);
                table.EditCellValue(slFieldIndex[Strings.Northing], index, northing);
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
        }

        /// <summary>
        /// Builds the external column list once, returning early when columns already exist; it
        /// also stores the session. The callers shown pass the same TableFieldProperties that the
        /// method reads directly.
        /// </summary>
        private void InitFields(TableFieldProperties tableFieldProperties, IDbSession dbSession)
        {
            HasZentafenIdColumn = false;
            DbSession = dbSession;
            if (TableFieldProperties.ExternalFields.Count != 0)
                return;

            if (SummationData.SummationType != SummationType.PerCoordinate)
            {
                // ClassDef and SubClassDef are set only when all non-null parents share a single
                // id; parents from classes 3 and 5 leave ClassDef unchanged.
                var sumObjects = SummationData.ObjectSummations.Select(osd => osd.Parent)
                    .Distinct()
                    .ToList();
                //Find ClassDef
                var allClassIds = new HashSet<int>();
                var allSubClassIds = new HashSet<int>();
               
                foreach (var obj in sumObjects.Where(obj => obj != null))
                {
                    allClassIds.Add(obj.ClassId);
                    if (obj.SubClassId != null) 
                        allSubClassIds.Add(obj.SubClassId.Value);
                }

                if (allClassIds.Count == 1)
                {
                    ClassDef = DbSession.DbFacade.Get<IClassDef>(allClassIds.ToArray()[0]);
                }

                if (allSubClassIds.Count == 1)
                {
                    SubClassDef =
                        DbSession.DbFacade.Get<ISubClassDef>(allSubClassIds.ToArray()[0]);
                }
            }

            // Base initialization runs before the visibility flags are set and the external
            // columns are appended.
            tableFieldProperties.BaseInitialization(dbSession);
            foreach (var kvp in TableFieldProperties.ClassAttributes)
            {
                kvp.Value.IsVisible = true; //See InitFields and Translate fieldnames
            }
            foreach (var kvp in TableFieldProperties.SubClassAttributes)
            {
                kvp.Value.IsVisible = true; //See InitFields and Translate fieldnames
            }
            if (SummationData.SummationType != SummationType.PerCoordinate)
            {
                // Per-object column order: relation id, class and subclass, geo object id, count,
                // class, optional subclass, summation target, sums, then the geo-object flag. The
                // last argument is the field width.
                TableFieldProperties.ExternalFields.Add(new TableField(Strings.Rel_Id, true, TableFieldDataType.Int, Strings.Rel_Id, 32));
                TableFieldProperties.ExternalFields.Add(new TableField(Strings.Rel_Class, true, TableFieldDataType.String, Strings.Rel_Class, 50));
                TableFieldProperties.ExternalFields.Add(new TableField(Strings.Rel_Subclass, true, TableFieldDataType.String, Strings.Rel_Subclass, 50));
                TableFieldProperties.ExternalFields.Add(new TableField(Strings.GeoObjId, true, TableFieldDataType.Int, Strings.GeoObjId, 16));
                TableFieldProperties.ExternalFields.Add(new TableField(Strings.Count, true, TableFieldDataType.Int, Strings.Count, 32));
                TableFieldProperties.ExternalFields.Add(new TableField(Strings.Class, true, TableFieldDataType.String, Strings.Class, 50));
                if (SummationData.SubClass != null)
                {
                    TableFieldProperties.ExternalFields.Add(new TableField(Strings.Subclass, true, TableFieldDataType.String, Strings.Subclass, 50));
                }
                TableFieldProperties.ExternalFields.Add(new TableField(Strings.Summation_for, true, TableFieldDataType.String, Strings.Summation_for, 60));
                // Outside SeveralFields, one Double column per numerical attribute, ordered by
                // MetaId.
                if (SummationData.ValueHandling != ValueHandlingType.SeveralFields)
                {
                    //Add columns 
                    //values for each numerical attribute
                    foreach (var fieldName in SummationData.NumericalAttributes.OrderBy(numAttr => numAttr.MetaId).Select(numAttr => string.Format(Strings.Sum_0, numAttr.Name)))
                    {
                        TableFieldProperties.ExternalFields.Add(new TableField(fieldName, true, TableFieldDataType.Double, fieldName, 18));
                    }
                }
                else
                {
                    //Add columns
                    //sum of the attribute for objekts with filter attr value..
                    //for each numerical attribute attr.Value.NumericalAttributeName ("Sum_0_of_1")
                    foreach (var attributeValue in SummationData.FilterAttribute.Values.Where(aValue => FilterAttributeValue == null || FilterAttributeValue == aValue))
                    {
                        foreach (var label in SummationData.NumericalAttributes.OrderBy(numAttr => numAttr.MetaId).Select(numAttr => string.Format(Strings.Sum_0_of_1, numAttr.Name, attributeValue)))
                        {
                            TableFieldProperties.ExternalFields.Add(new TableField(label, true, TableFieldDataType.Double, label, 60));
                        }
                    }
                }
                TableFieldProperties.ExternalFields.Add(new TableField(Strings.Geo_object, true, TableFieldDataType.String, Strings.Geo_object, 10));
            }
            else
            {
                // Per-coordinate columns always include Subclass, because the group writer is the
                // only writer for this layout and it still checks for a subclass before writing
                // it.
                TableFieldProperties.ExternalFields.Add(new TableField(Strings.Class, true, TableFieldDataType.String, Strings.Class, 50));
                TableFieldProperties.ExternalFields.Add(new TableField(Strings.Subclass, true, TableFieldDataType.String, Strings.Subclass, 50));
                TableFieldProperties.ExternalFields.Add(new TableField(Strings.Summation_for, true, TableFieldDataType.String, Strings.Summation_for, 60));
                if (SummationData.ValueHandling != ValueHandlingType.SeveralFields)
                {
                    //Add columns 
                    //values for each numerical attribute
                    foreach (var fieldName in SummationData.NumericalAttributes.OrderBy(numAttr => numAttr.MetaId).Select(numAttr => string.Format(Strings.Sum_0, numAttr.Name)))
                    {
                        TableFieldProperties.ExternalFields.Add(new TableField(fieldName, true, TableFieldDataType.Double, fieldName, 18));
                    }
                }
                else
                {
                    //Add columns
                    //sum of the attribute for objekts with filter attr value..
                    //for each numerical attribute attr.Value.NumericalAttributeName ("Sum_0_of_1")
                    foreach (var attributeValue in SummationData.FilterAttribute.Values.Where(aValue => FilterAttributeValue == null || FilterAttributeValue == aValue))
                    {
                        foreach (var label in SummationData.NumericalAttributes.OrderBy(numAttr => numAttr.MetaId).Select(numAttr => string.Format(Strings.Sum_0_of_1, numAttr.Name, attributeValue)))
                        {
                            TableFieldProperties.ExternalFields.Add(new TableField(label, true, TableFieldDataType.Double, label, 60));
                        }
                    }
                }
                // Count, geo-object count and mean coordinates come last and are filled by the
                // group writer.
                TableFieldProperties.ExternalFields.Add(new TableField(Strings.Count, true, TableFieldDataType.Int, Strings.Count, 16));
                TableFieldProperties.ExternalFields.Add(new TableField(Strings.Count_GeoObj, true, TableFieldDataType.Int, Strings.Count_GeoObj, 16));
                TableFieldProperties.ExternalFields.Add(new TableField(Strings.Easting, true, TableFieldDataType.Double, Strings.Easting, 18));
                TableFieldProperties.ExternalFields.Add(new TableField(Strings.Northing, true, TableFieldDataType.Double, Strings.Northing, 18));
            }
        }
    }
}
