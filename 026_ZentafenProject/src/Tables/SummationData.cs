/*
 * Holds one summation job: it picks input objects, ties each one to a parent object or a
 * coordinate square, sums chosen numeric attributes per group and per filter value, and turns the
 * groups into geometry rows for layers and tables. RunObjectFilter fills FilteredObjects.
 * PerformSummation then builds ObjectSummations and from them SummationGroups. GenerateRowValues
 * caches the rows in _slRowValues, which GetRowValues and GetLayerTypesToCreate read. Each entity
 * reference has a matching id field: UnLoadEntities copies references into ids before
 * serialization, and LoadEntities rebuilds the references afterwards, rerunning the summation when
 * no sums were stored.
 */
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;

namespace Zentafen.Project.Tables
{
    /// <summary>
    /// Serialized by the data contract serializer, which writes only members marked DataMember, so
    /// the loaded entity properties marked XmlIgnore travel only through their id properties. The
    /// class implements IComparer for its own type, so any instance can order two others; Compare
    /// never reads the instance it is called on.
    /// </summary>
    [Serializable, DataContract(Name = "SummationData", Namespace = "http://www.zalmerex.se/Intrasis")]
    public class SummationData : IComparer<SummationData>
    {
        // Following are Data and Instance members
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? _classId = null;

        /// <summary>
        /// Each nullable id field like this one holds a MetaId while the matching entity reference
        /// is unloaded. Null means no id was ever stored, and the public id property then reports
        /// -1. LoadEntities resolves only the ids that are not null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? _subClassId = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? _relationTypeDefId = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? _relationDefId = null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? _summationInfoGroupDefId = null;

        /// <summary>
        /// Serializable twin of NumericalAttributes. The NumericalFilterAttributes getter fills it
        /// once from NumericalAttributes, and LoadEntities turns it back into DefViewModel entries
        /// after deserialization.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<FilterAttribute> _numericalFilterAttributes = null;

        /// <summary>
        /// Ids of SummationClasses, set by deserialization or by UnLoadEntities. LoadEntities walks
        /// this list, so it must not be null when that runs. UnLoadEntities always leaves a list
        /// here, empty when no classes were loaded.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<int> _summationClassIds = null;

        /// <summary>
        /// Same role as _summationClassIds, for SummationSubClasses, with the same non-null
        /// requirement in LoadEntities.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<int> _summationSubClassIds = null;

        /// <summary>
        /// Ids of FilteredObjects kept across serialization. LoadEntities resolves each id again
        /// and logs and drops any id whose object is no longer found.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<int> _filteredObjectIds = null;

        /// <summary>
        /// Filled on the first read of CreatedDateTime rather than at construction, so the stamp
        /// records the first access.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DateTime? _createdDateTime = null;

        /// <summary>
        /// Row cache written by RefreshRowValues. The outer key is the geometry type of the output
        /// shape and the inner key is the filter value string passed in, with null stored as "".
        /// Each value is a list holding one dictionary per output row, mapping column names to
        /// values, with the geometry under "Shape". The field stays null until the first refresh
        /// that does not fail.
        /// </summary>
        private SortedList<GeoObjectType, SortedList<string, List<Dictionary<string, object>>>> _slRowValues;

        /// <summary>
        /// Time of the last refresh that stored rows. One timestamp serves every filter value, so
        /// refreshing one value also renews the 20-second window of values cached earlier.
        /// </summary>
        private DateTime? _lastRowValuesRefresh = null;

        /// <summary>
        /// Number of seconds during which RefreshRowValues reuses cached rows for a filter value
        /// instead of rebuilding them. The field is static and not readonly, so a change affects
        /// every instance.
        /// </summary>
        private static int MINIMUM_SECONDS_BETWEEN_REFRESH = 20;

        /// <summary>
        /// Memo for GetGeoObjectTypes, keyed by non-null filter value. Nothing in this class clears
        /// it, so once a value has been computed, later calls return that same list object.
        /// </summary>
        private SortedList<string, List<GeoObjectType>> _slGeoObjectTypes;

        // Following are Construction
        public SummationData()
        {
            // The parameterless path marks entities as needing a load, so LoadEntities will
            // resolve the stored ids. SummationErrors is not created here; OnDeserializing creates
            // it when the instance is deserialized.
            LoadEntitiesNeeded = true;
            // Gives each instance a fresh identity. OnDeserializedMethod assigns one again when
            // deserialization leaves it empty.
            SumDataGuid = Guid.NewGuid();
        }

        /// <summary>
        /// The string argument is never read; it only selects this overload. Instances built this
        /// way count as already loaded, and their error list exists from the start.
        /// </summary>
        public SummationData(string ignored)
        {
            // False makes LoadEntities return at once, without touching the references set through
            // the properties.
            LoadEntitiesNeeded = false;
            // PerformSummation adds error codes to this list, so the list has to exist before a
            // summation runs.
            SummationErrors = new List<int>();
            SumDataGuid = Guid.NewGuid();
        }

        // Following are Events
        public event ProgressChangedEventHandler ProgressChanged;

        /// <summary>
        /// Handlers get a percentage from 0 to 100 plus a composite format with its arguments,
        /// passed unformatted. An example is Strings.Progress_0_of_1_objects with the current index
        /// and the total.
        /// </summary>
        public delegate void ProgressChangedEventHandler(int progressPercentage, string format, params object[] args);

        public event CurrentStepChangedEventHandler CurrentStepChanged;

        /// <summary>
        /// Receives a message describing the step now running. GenerateRowValues passes null when
        /// it finishes.
        /// </summary>
        public delegate void CurrentStepChangedEventHandler(string currentStepMessage);

        // Following are Event Helpers
        private void SetProgress(int progressPercentage, string format, params object[] args)
        {
            // Raises ProgressChanged from inside the long loops. A failing handler must not abort
            // a summation that is under way.
            try
            {
                ProgressChanged?.Invoke(progressPercentage, format, args);
            }
            catch (Exception)
            {
                // Setting the event field to null inside the class removes every subscriber at
                // once. After one handler throws, no further progress is reported by this
                // instance, not even to handlers that worked.
                ProgressChanged = null;
            }
        }

        /// <summary>
        /// Same pattern as SetProgress, for step messages: the first exception from any handler
        /// removes all CurrentStepChanged subscribers.
        /// </summary>
        private void SetCurrentStep(string currentStepMessage)
        {
            try
            {
                CurrentStepChanged?.Invoke(currentStepMessage);
            }
            catch (Exception)
            {
                CurrentStepChanged = null; // Just in case event target is missing
            }
        }

        // Following are Public Properties
        [XmlIgnore] public Guid SumDataGuid { get; internal set; }
        
        /// <summary>
        /// Not serialized. The first read stamps the current local time, and later reads return
        /// that same value.
        /// </summary>
        [XmlIgnore]
        public DateTime CreatedDateTime
        {
            get
            {
                if (!_createdDateTime.HasValue)
                {
                    _createdDateTime = DateTime.Now;
                }

                return _createdDateTime.Value;
            }
        }

        /// <summary>
        /// Holds SummationErrorType values cast to int, which IsFatalError(int) reads back.
        /// PerformSummation appends MulitpleRelationsOnSameLevel when a parent search is ambiguous:
        /// once per run in the nearest-geo-object path, and once per ambiguous entry in the
        /// per-coordinate path.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<int> SummationErrors { get; private set; }

        /// <summary>
        /// When this table is set, RunObjectFilter takes input objects from its rows instead of
        /// listing a class. SumNumericalAttributes_FromFileData reads the numbers from its columns
        /// when Class is null.
        /// </summary>
        [DataMember] public DataTable FileData { get; set; }

        /// <summary>
        /// Used here only as an ordering key in Compare; nothing in this class reads a file at this
        /// path.
        /// </summary>
        [DataMember] public string FileDataPath { get; set; }

        /// <summary>
        /// Column index into FileData of the public-id column read by
        /// SumNumericalAttributes_FromFileData. RunObjectFilter locates that column by name on its
        /// own and does not write this property, so the caller has to keep the two consistent.
        /// </summary>
        [DataMember] public int IdxIntrasisId { get; set; }

        /// <summary>
        /// Loaded class reference, which ClassId prefers over the stored id. It is not serialized,
        /// so LoadEntities rebuilds it.
        /// </summary>
        [XmlIgnore] public IClassDef Class { get; set; }

        [DataMember(IsRequired = false, Name = "ClassId")]
        public int ClassId
        {
            // Resolution order: loaded entity, then stored id, then -1. For example, a Class with
            // MetaId 7 gives 7 even if _classId holds 3. With Class null and _classId null the
            // result is -1, which Compare then uses as the ordering key.
            get => Class?.MetaId ?? _classId ?? -1;
            // Only the stored id changes. While Class is loaded the getter keeps returning
            // Class.MetaId; LoadEntities later loads the class for this id.
            set => _classId = value;
        }

        /// <summary>
        /// Loaded subclass. When it is set, the filter lists the objects of this subclass instead
        /// of the whole class.
        /// </summary>
        [XmlIgnore] public ISubClassDef SubClass { get; set; }

        [DataMember(IsRequired = false, Name = "SubClassId")]
        public int SubClassId
        {
            // Same resolution order as ClassId: loaded SubClass, then stored id, then -1.
            get => SubClass?.MetaId ?? _subClassId ?? -1;
            set => _subClassId = value;
        }

        /// <summary>
        /// Relation type whose links are followed in the parent searches. PerformSummation stops
        /// with an exception when it is not loaded.
        /// </summary>
        [XmlIgnore] public IRelationTypeDef RelationType { get; set; }

        [DataMember(IsRequired = false, Name = "RelationTypeDefId")]
        public int RelationTypeDefId
        {
            // Same resolution order, for the relation type. PerformSummation needs the loaded
            // RelationType, not just this id.
            get => RelationType?.MetaId ?? _relationTypeDefId ?? -1;
            set => _relationTypeDefId = value;
        }

        /// <summary>
        /// Optional relation definition that narrows the links followed during the searches.
        /// </summary>
        [XmlIgnore] public IRelationDef Relation { get; set; }

        [DataMember(IsRequired = false)]
        public int RelationDefId
        {
            // Same resolution order, for the optional relation definition. PerformSummation itself
            // reads Relation, and a null Relation there accepts any relation of the chosen type.
            get => Relation?.MetaId ?? _relationDefId ?? -1;
            set => _relationDefId = value;
        }

        /// <summary>The attribute filtering input objects</summary>
        [DataMember]
        public FilterAttribute FilterAttribute { get; set; }

        /// <summary>The additional attribute filtering input objects(Will be combined using AND)</summary>
        [DataMember]
        public List<FilterAttribute> AdditionalFilterAttributes { get; set; }

        /// <summary>The attributes for summation</summary>
        [XmlIgnore]
        public List<DefViewModel> NumericalAttributes { get; set; }

        [DataMember]
        public List<FilterAttribute> NumericalFilterAttributes
        {
            get
            {
                // Returns null only when neither the stored list nor NumericalAttributes exists.
                // Otherwise the stored list wins; if it is missing, it is built from
                // NumericalAttributes once and kept, so later edits to NumericalAttributes do not
                // reach this list while the field stays set.
                if (_numericalFilterAttributes == null && NumericalAttributes == null)
                {
                    return null;
                }

                return _numericalFilterAttributes ??= NumericalAttributes.Select(dfVm => dfVm.AsFilterAttribute())
                    .ToList();
            }
            // Setting replaces the cached list; LoadEntities converts it back into
            // NumericalAttributes.
            set => _numericalFilterAttributes = value;
        }

        /// <summary>
        /// Chooses how filter values become outputs. SingleLayersTables gives one layer and one
        /// table per filter value, SingleField gives one set of sum columns for all selected
        /// values, and SeveralFields gives one sum column per attribute and value.
        /// </summary>
        [DataMember]
        public ValueHandlingType ValueHandling { get; set; }

        /// <summary>
        /// Selects how PerformSummation ties each input object to a summation target, and which row
        /// builder RefreshRowValues uses.
        /// </summary>
        [DataMember] public SummationType SummationType { get; set; }

        /// <summary>
        /// A counter fed from two places. The ClassSubclass summation sets it to the number of
        /// inputs matched to more than one parent, and each row build adds one for every parent row
        /// made from more than one geo object.
        /// </summary>
        [DataMember] public int ObjectRepresentedByMoreThanOneGeoObject { get; set; }

        /// <summary>
        /// Result of the summation: one group per parent object or square, each with sums per
        /// numeric attribute and filter value. LoadEntities takes any group with sums as a sign
        /// that the summation already ran.
        /// </summary>
        [DataMember]
        public List<SummationGroup> SummationGroups { get; set; }

        /// <summary>The Classes containing the objects to summarize</summary>
        [XmlIgnore]
        public List<IClassDef> SummationClasses { get; set; }

        [DataMember]
        public List<int> SummationClassIds
        {
            // While classes are loaded, the ids come from them as a new list on each read, so
            // changes to the returned list are not kept. Otherwise the stored list itself is
            // returned.
            get => SummationClasses?.Select(cd => cd.MetaId).ToList() ?? _summationClassIds;
            set => _summationClassIds = value;
        }

        /// <summary>The SubClasses containing the objects to summarize</summary>
        [XmlIgnore]
        public List<ISubClassDef> SummationSubClasses { get; set; }

        [DataMember]
        public List<int> SummationSubClassIds
        {
            // Same rule as SummationClassIds: a fresh list from loaded subclasses, or else the
            // stored list.
            get => SummationSubClasses?.Select(scd => scd.MetaId).ToList() ?? _summationSubClassIds;
            set => _summationSubClassIds = value;
        }

        /// <summary>
        /// Info group whose classes bound the parent search in the InfoGroup summation type.
        /// PerformSummation passes it to SearchParentAndParentsForInfoGroup, which reads its
        /// ClassDefs, so it must be loaded for that type.
        /// </summary>
        [XmlIgnore] public IInfoGroupDef SummationInfoGroupDef { get; set; }

        [DataMember(IsRequired = false, Name = "SummationInfoGroupDefId")]
        public int SummationInfoGroupDefId
        {
            // Same resolution order as ClassId.
            get => SummationInfoGroupDef?.MetaId ?? _summationInfoGroupDefId ?? -1;
            set => _summationInfoGroupDefId = value;
        }

        /// <summary>Size in meters of one side of a square to summarize within.</summary>
        [DataMember]
        public double SummationCoordinateSquareSize { get; set; }

        /// <summary>
        /// Decides the output geometry of each row. GeoObject keeps the kind of the parents' own
        /// geometry, PointCentroid reduces it to a mean point, and Polygon keeps only polygon
        /// geometry.
        /// </summary>
        [DataMember] public GeographicSummationType GeographicSummationType { get; set; }

        /// <summary>When true, layer will be created.</summary>
        [XmlIgnore]
        public bool OutputLayer { get; set; }

        /// <summary>When true, layer table will be created.</summary>
        [XmlIgnore]
        public bool OutputTable { get; set; }

        /// <summary>When true, object table will be created.</summary>
        [XmlIgnore]
        public bool OutputObjectTable { get; set; }

        /// <summary>Objects matching input filter.</summary>
        [XmlIgnore]
        public IList<IObject> FilteredObjects { get; set; }

        [DataMember]
        public List<int> FilteredObjectIds
        {
            // Ids of the loaded FilteredObjects, rebuilt on each read while they are loaded. After
            // UnLoadEntities the stored ids are returned instead.
            get => FilteredObjects?.Select(obj => obj.ObjectId).ToList() ?? _filteredObjectIds;
            set => _filteredObjectIds = value;
        }

        /// <summary>
        /// One entry per pairing of an input object (Child) with the parent object or square it is
        /// summed under. An input can appear in more than one entry, for example when it has its
        /// own geometry and also a matching parent in the class/subclass search.
        /// </summary>
        [DataMember] public List<ObjectSummationData> ObjectSummations { get; set; }

        /// <summary>
        /// True while entity references must still be resolved from stored ids. UnLoadEntities and
        /// deserialization set it, and LoadEntities clears it.
        /// </summary>
        [XmlIgnore] public bool LoadEntitiesNeeded { get; private set; }

        /// <summary>Must run after XML deserialization and RunObjectFilter.</summary>
        public void LoadEntities(IDbSession dbSession)
        {
            // Rebuilds every entity reference from the stored ids, resolves the nested groups and
            // object pairs, and reruns the summation when no stored sums exist. Timing covers the
            // early return too, so the finally block logs a duration even when nothing was loaded.
            Stopwatch sw = Stopwatch.StartNew();

            try
            {
                if (!LoadEntitiesNeeded)
                {
                    return;
                }

                // Only ids that were stored are resolved; a reference whose id is null keeps its
                // current value.
                if (_classId != null) Class = dbSession.DbFacade.Get<IClassDef>(_classId.Value);
                if (_subClassId != null) SubClass = dbSession.DbFacade.Get<ISubClassDef>(_subClassId.Value);
                if (_relationTypeDefId != null)
                    RelationType = dbSession.DbFacade.Get<IRelationTypeDef>(_relationTypeDefId.Value);
                if (_relationDefId != null) Relation = dbSession.DbFacade.Get<IRelationDef>(_relationDefId.Value);
                // The filter attributes resolve their own definitions; null entries in the
                // additional list are skipped.
                FilterAttribute?.LoadEntity(dbSession);
                AdditionalFilterAttributes?.ForEach(addAttr => addAttr?.LoadEntity(dbSession));

                // SummationGroups, _summationClassIds, _summationSubClassIds, _filteredObjectIds
                // and ObjectSummations are iterated without null checks. A null one throws, the
                // catch below only logs it, and LoadEntitiesNeeded stays true.
                foreach (SummationGroup sg in SummationGroups)
                {
                    sg.LoadEntities(dbSession);
                }

                // The reference lists are rebuilt in the order of the stored ids.
                SummationClasses = new List<IClassDef>();
                foreach (int classId in _summationClassIds)
                {
                    SummationClasses.Add(dbSession.DbFacade.Get<IClassDef>(classId));
                }

                SummationSubClasses = new List<ISubClassDef>();
                foreach (int subClassId in _summationSubClassIds)
                {
                    SummationSubClasses.Add(dbSession.DbFacade.Get<ISubClassDef>(subClassId));
                }

                if (_summationInfoGroupDefId != null)
                    SummationInfoGroupDef = dbSession.DbFacade.Get<IInfoGroupDef>(_summationInfoGroupDefId.Value);
                // Objects are resolved one by one. An id with no object is logged and skipped, so
                // FilteredObjects may hold fewer items than the id list.
                FilteredObjects = new List<IObject>();
                foreach (int objectId in _filteredObjectIds)
                {
                    IObject obj = dbSession.DbFacade.Get<IObject>(objectId);
                    if (obj != null)
                        FilteredObjects.Add(obj);
                    else
                        Kernel32.DebugLog("Warning could not find object for ObjectId: {0}", objectId);
                }

                // Entries whose LoadEntities reports false are collected first and removed after
                // the loop, because removing from a List while foreach enumerates it throws
                // InvalidOperationException.
                List<ObjectSummationData> objectsToRemove = new List<ObjectSummationData>();
                foreach (ObjectSummationData objSumData in ObjectSummations)
                {
                    if (!objSumData.LoadEntities(dbSession))
                        objectsToRemove.Add(objSumData);
                }

                foreach (ObjectSummationData objSumData in objectsToRemove)
                {
                    ObjectSummations.Remove(objSumData);
                }

                // Stored numeric attributes are loaded and turned into view models. With none
                // stored, NumericalAttributes becomes an empty list, so the summation steps that
                // iterate it still run.
                if (_numericalFilterAttributes?.Count > 0)
                {
                    foreach (FilterAttribute fAttr in _numericalFilterAttributes)
                    {
                        fAttr.LoadEntity(dbSession);
                    }

                    NumericalAttributes = _numericalFilterAttributes.Select(fAttr => fAttr.AsDefViewModel()).ToList();
                }
                else
                {
                    NumericalAttributes = new List<DefViewModel>();
                }

                // Cleared before the summation check, so that a failing or skipped
                // PerformSummation does not make the next call load everything again.
                LoadEntitiesNeeded = false;

                // If any group has a summed attribute, the stored results are reused and the
                // costly summation is skipped. Otherwise the sums are recomputed from the
                // FilteredObjects just loaded.
                if (SummationGroups.Any(sg => sg.SummedAttributes.Count > 0))
                    return; // Already summated, no need to perform the summation again.

                using (new AutoLogSession("LoadEntities() PerformSummation()"))
                    PerformSummation(dbSession);
            }
            catch (Exception exc)
            {
                // Errors are logged and swallowed. A caller can spot a load that failed early only
                // through LoadEntitiesNeeded still being true.
                Kernel32.DebugLog(exc.ToString());
            }
            finally
            {
                sw.Stop();
                // Milliseconds become seconds with one decimal; for example, 2345 ms is logged as
                // 2.3.
                double sec = sw.ElapsedMilliseconds / 1000d;
                Kernel32.DebugLog("LoadEntities() done in {0} seconds", sec.ToString("0.0"));
            }
        }

        /// <summary>To be able to serialize the SummationData you need to unload loaded entities.</summary>
        public void UnLoadEntities()
        {
            // Replaces entity references with their ids throughout, including the nested groups
            // and object pairs, so only plain data remains to serialize.
            Stopwatch sw = Stopwatch.StartNew();
            // Each loaded reference writes its MetaId into its id field before being cleared. When
            // the reference is already null, the id field keeps whatever it held.
            if (Class != null) _classId = Class.MetaId;
            Class = null;
            if (SubClass != null) _subClassId = SubClass.MetaId;
            SubClass = null;
            if (RelationType != null) _relationTypeDefId = RelationType.MetaId;
            RelationType = null;
            if (Relation != null) _relationDefId = Relation.MetaId;

            FilterAttribute?.UnLoadEntity();

            // SummationGroups and ObjectSummations must not be null here, since neither loop
            // checks.
            foreach (SummationGroup sg in SummationGroups)
            {
                sg.UnLoadEntities();
            }

            // A null reference list turns into an empty id list, which LoadEntities can iterate
            // after a round trip.
            _summationClassIds = SummationClasses?.Select(cd => cd.MetaId).ToList() ?? new List<int>();
            SummationClasses = null;

            _summationSubClassIds = SummationSubClasses?.Select(scd => scd.MetaId).ToList() ?? new List<int>();
            SummationSubClasses = null;

            if (SummationInfoGroupDef != null)
                _summationInfoGroupDefId = SummationInfoGroupDef.MetaId;
            SummationInfoGroupDef = null;
            // A null FilteredObjects leaves the stored ids unchanged.
            if (FilteredObjects != null)
                _filteredObjectIds = FilteredObjects.Select(obj => obj.ObjectId).ToList();
            FilteredObjects = null;

            foreach (ObjectSummationData objSumData in ObjectSummations)
            {
                objSumData.UnLoadEntities();
            }

            // Guarded by NumericalAttributes, but the loop reads NumericalFilterAttributes. That
            // getter builds and caches the filter list from the view models if needed, and the
            // cached list is what gets serialized.
            if (NumericalAttributes != null)
            {
                foreach (FilterAttribute fltAttr in NumericalFilterAttributes)
                {
                    fltAttr.UnLoadEntity();
                }
            }

            // Marks the instance for reloading, which LoadEntities expects before the references
            // are used again.
            LoadEntitiesNeeded = true;
            sw.Stop();
            double sec = sw.ElapsedMilliseconds / 1000d;
            Kernel32.DebugLog("UnLoadEntities() done in {0} seconds", sec.ToString("0.0"));
        }

        /// <summary>
        /// Lists the output geometry types that the parents in ObjectSummations will produce,
        /// optionally only for parents whose children carry the given filter value. Each distinct
        /// parent contributes the type of the first geo relation chosen by FindGeoRel, mapped
        /// through GeographicSummationType. For PointCentroid and Polygon the scan stops at the
        /// first qualifying parent, so the list holds at most one type.
        /// </summary>
        public List<GeoObjectType> GetGeoObjectTypes(string filterAttributeValue = null)
        {
            // Only non-null values are memoized; a null filter value is recomputed on every call.
            if (filterAttributeValue != null && _slGeoObjectTypes != null &&
                _slGeoObjectTypes.ContainsKey(filterAttributeValue))
            {
                return _slGeoObjectTypes[filterAttributeValue];
            }

            List<GeoObjectType> geoObjTypes = new List<GeoObjectType>();
            // Distinct parents in order of first appearance. FilterAttribute must be set because
            // its AttributeDefId is read below. parentObjs[0] is read whenever that id is -1,
            // which throws on an empty ObjectSummations because this method has no catch.
            List<IObject> parentObjs = ObjectSummations.Select(objSumData => objSumData.Parent).Distinct().ToList();
            // Groups the summation entries by parent id, so each parent's children can be checked
            // together.
            SortedList<int, List<ObjectSummationData>> slObjSumLookup = new SortedList<int, List<ObjectSummationData>>();
            foreach (ObjectSummationData objSumData in ObjectSummations)
            {
                if (!slObjSumLookup.ContainsKey(objSumData.ParentId))
                {
                    slObjSumLookup.Add(objSumData.ParentId, new List<ObjectSummationData>());
                }

                slObjSumLookup[objSumData.ParentId].Add(objSumData);
            }

            // An id of -1 means the filter attribute has no definition, as with a file column. The
            // id is then found by matching the attribute labels of the first parent's children
            // against DataColumnName, ignoring case. For example, column "material" matches an
            // attribute labelled "Material".
            int filterAttrDefId = FilterAttribute.AttributeDefId;
            if (filterAttrDefId == -1 && slObjSumLookup.TryGetValue(parentObjs[0].ObjectId, out List<ObjectSummationData> lObjSumData))
            {
                foreach (ObjectSummationData objSumData in lObjSumData)
                {
                    IAttribute attr = objSumData.Child.Attributes.FirstOrDefault(attr =>
                        string.Compare(attr.Label, FilterAttribute.DataColumnName, StringComparison.OrdinalIgnoreCase) == 0);
                    if (attr?.MetaId != null)
                    {
                        filterAttrDefId = attr.MetaId.Value;
                        break;
                    }
                }
            }

            // Declared outside the loop so that a type found just before a break is still added
            // after the loop.
            GeoObjectType geoObjType = GeoObjectType.NotSet;
            foreach (IObject parentObj in parentObjs)
            {
                IGeoObject geoObj = null;
                geoObjType = GeoObjectType.NotSet;

                if (slObjSumLookup.TryGetValue(parentObj.ObjectId, out lObjSumData))
                {
                    // Parents without usable geometry are skipped, and only the first relation
                    // returned by FindGeoRel decides the type.
                    List<IGeoRel> geoRels = FindGeoRel(lObjSumData[0].Parent);
                    if (geoRels.Count == 0)
                        continue;

                    // The value check applies only when a value is given and the filter is an
                    // attribute rather than a file column.
                    if (!string.IsNullOrWhiteSpace(filterAttributeValue) && FilterAttribute.DataColumn == null)
                    {
                        bool accept = false;
                        if (ValueHandling != ValueHandlingType.SingleLayersTables)
                        {
                            // Outside single-layer mode, the value is a '|'-joined list as built
                            // by GenerateRowValues. A parent passes if any child holds any value
                            // of the filter attribute that is in the list; for example, "Oak|Pine"
                            // accepts a child whose value is "Pine".
                            List<string> attrValues = filterAttributeValue.Split('|').ToList();
                            accept = lObjSumData.SelectMany(sumObj =>
                                    sumObj.Child.Attributes.Where(attr => attr.MetaId == filterAttrDefId))
                                .Any(attr => attr.AttributeValues.Any(attrValue => attrValues.Contains(attrValue.Value)));
                        }
                        else
                        {
                            // For a boolean filter attribute, the value text is compared with
                            // Strings.Yes, and a parent passes when any child's boolean value
                            // equals that result.
                            if (FilterAttribute.AttributeDef?.ZentafenDataType == ZentafenDataType.Boolean)
                            {
                                accept = lObjSumData.Any(sumObj =>
                                    sumObj.Child.BooleanAttributeValues[filterAttrDefId] ==
                                    (filterAttributeValue == Strings.Yes));
                            }
                            else
                            {
                                // Other single-layer filters need one stored value to match the
                                // whole filter value exactly.
                                accept = lObjSumData.SelectMany(sumObj =>
                                        sumObj.Child.Attributes.Where(attr => attr.MetaId == filterAttrDefId))
                                    .Any(attr =>
                                        attr.AttributeValues.Any(attrValue =>
                                            attrValue.Value == filterAttributeValue));
                            }
                        }

                        if (!accept)
                            continue;
                    }

                    geoObj = geoRels[0].GeoObject;
                }

                // MultiPolygon is folded into Polygon, so both shapes share one layer.
                if (GeographicSummationType == GeographicSummationType.GeoObject)
                {
                    if (geoObj != null)
                    {
                        geoObjType = geoObj.Meta.GeoObjectType;
                        if (geoObjType == GeoObjectType.MultiPolygon)
                            geoObjType = GeoObjectType.Polygon;
                    }
                }
                else if (GeographicSummationType == GeographicSummationType.PointCentroid)
                {
                    // A parent counts when its chosen geometry has an area or is a point; lines
                    // have zero area and do not count. One hit settles the answer, so the loop
                    // ends.
                    if (geoObj != null && (geoObj.Geometry.Area > 0 ||
                                           geoObj.Meta?.GeoObjectType == GeoObjectType.Point))
                    {
                        geoObjType = GeoObjectType.Point;
                        break;
                    }
                }
                else if (GeographicSummationType == GeographicSummationType.Polygon)
                {
                    // Only geometries whose metadata says Polygon count here; MultiPolygon does
                    // not.
                    if (geoObj != null &&
                        geoObj.Meta.GeoObjectType == GeoObjectType.Polygon)
                    {
                        geoObjType = geoObj.Meta.GeoObjectType;
                        break;
                    }
                }

                if (geoObjType != GeoObjectType.NotSet && !geoObjTypes.Contains(geoObjType))
                    geoObjTypes.Add(geoObjType);
            }

            // Adds the type found just before a break. After a full loop the variable holds the
            // last parent's type, which the Contains check keeps from being added twice.
            if (geoObjType != GeoObjectType.NotSet && !geoObjTypes.Contains(geoObjType))
                geoObjTypes.Add(geoObjType);

            // Orders the types with GeoObjectTypeExtensions.CompareReverse, so callers see them in
            // a fixed order whatever the parent order.
            geoObjTypes.Sort(GeoObjectTypeExtensions.CompareReverse);

            if (filterAttributeValue != null)
            {
                // Memoizes the result for this value. The early return above guarantees the key is
                // new, so Add does not meet a duplicate.
                _slGeoObjectTypes ??= new SortedList<string, List<GeoObjectType>>();
                _slGeoObjectTypes.Add(filterAttributeValue, geoObjTypes);
            }

            return geoObjTypes;
        }

        public List<SummationLayerTableType> GetLayerTypesToCreate()
        {
            // Describes the layers to create: one per output geometry type, or in single-layer
            // mode one per filter value and geometry type. Once rows exist, types without rows are
            // dropped.
            List<SummationLayerTableType> layerTableTypes = new List<SummationLayerTableType>();
            switch (ValueHandling)
            {
                case ValueHandlingType.SeveralFields:
                case ValueHandlingType.SingleField:
                    var geoObjTypes = GetGeoObjectTypes();
                    // _slRowValues is keyed by geometry type across all filter values, so a type
                    // with rows for any value passes this check.
                    if (_slRowValues?.Count > 0)
                    {
                        geoObjTypes = geoObjTypes.Where(geoObjectType =>
                            _slRowValues.ContainsKey(geoObjectType)).ToList();
                    }

                    // Every selected filter value goes into each layer description.
                    layerTableTypes.AddRange(geoObjTypes.Select(geoObjectType =>
                        new SummationLayerTableType(FilterAttribute, FilterAttribute.Values, geoObjectType)));
                    break;

                case ValueHandlingType.SingleLayersTables:
                    foreach (string fltAttrValue in FilterAttribute.Values)
                    {
                        // Each value gets its own geometry types, which GetGeoObjectTypes memoizes
                        // per value.
                        geoObjTypes = GetGeoObjectTypes(fltAttrValue);
                        if (_slRowValues?.Count > 0)
                        {
                            geoObjTypes = geoObjTypes.Where(geoObjectType =>
                                _slRowValues.ContainsKey(geoObjectType)).ToList();
                        }

                        layerTableTypes.AddRange(geoObjTypes.Select(geoObjectType =>
                            new SummationLayerTableType(FilterAttribute, fltAttrValue, geoObjectType)));
                    }

                    break;
            }

            return layerTableTypes;
        }

        public List<SummationTableType> GetTableTypesToCreate()
        {
            // Single-layer mode gives one table description per filter value, SeveralFields one
            // without a filter, and SingleField one carrying all values. Any other ValueHandling
            // gives an empty list. FilterAttribute must be set for the first and last cases.
            List<SummationTableType> summationTableTypes = new List<SummationTableType>();

            switch (ValueHandling)
            {
                case ValueHandlingType.SingleLayersTables:
                    summationTableTypes.AddRange(FilterAttribute.Values.Select(fltAttrValue =>
                        new SummationTableType(FilterAttribute, fltAttrValue)));
                    break;

                case ValueHandlingType.SeveralFields:
                    summationTableTypes.Add(new SummationTableType());
                    break;

                case ValueHandlingType.SingleField:
                    summationTableTypes.Add(new SummationTableType(FilterAttribute, FilterAttribute.Values));
                    break;
            }

            return summationTableTypes;
        }

        public List<Dictionary<string, object>> GetRowValues(GeoObjectType geoObjectType, string filterAttributeValue)
        {
            // Reads the row cache built by GenerateRowValues; null maps to the "" key used when
            // the rows were stored. Returns null when no rows exist for the pair. _slRowValues
            // must already exist, so this has to follow at least one refresh that stored rows.
            if (!_slRowValues.ContainsKey(geoObjectType) ||
                !_slRowValues[geoObjectType].ContainsKey(filterAttributeValue ?? ""))
                return null;
            return _slRowValues[geoObjectType][filterAttributeValue ?? ""];
        }

        public int RunObjectFilter(IDbSession dbSession, CurrentStepChangedEventHandler progressOutputHandler)
        {
            // Finds the input objects, stores them in FilteredObjects and returns their count. The
            // filter attributes become one expression that joins values of one attribute by OR and
            // different attributes by AND. Without FileData the expression runs over the class or
            // subclass objects through a dynamic LINQ projection. With FileData it selects table
            // rows whose public ids are looked up in the database. Any exception is logged and
            // gives an empty result with count 0.
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                StringBuilder sbFilter = new StringBuilder();
                // AdditionalFilterAttributes must not be null, because ToArray on it throws and
                // the whole filter then yields no objects. The main FilterAttribute is appended
                // last, and the loop skips null entries.
                List<FilterAttribute> filterAttributes = new List<FilterAttribute>(AdditionalFilterAttributes.ToArray())
                {
                    FilterAttribute
                };
                foreach (FilterAttribute fltAttr in filterAttributes.Where(fa => fa != null))
                {
                    // An attribute with neither a database definition nor a file column adds
                    // nothing to the filter.
                    if (fltAttr.DataColumn != null || fltAttr.AttributeDef != null)
                    {
                        StringBuilder sbSubFilter = new StringBuilder();
                        if (fltAttr.Values != null)
                        {
                            string fltAttrColumnName;
                            bool addAttr;
                            if (fltAttr.AttributeDef != null)
                            {
                                // Only string, text and date values are quoted; numbers and
                                // booleans are written bare.
                                switch (fltAttr.AttributeDef.ZentafenDataType)
                                {
                                    case ZentafenDataType.String:
                                    case ZentafenDataType.Text:
                                    case ZentafenDataType.Date:
                                        addAttr = true;
                                        break;

                                    default:
                                        addAttr = false;
                                        break;
                                }

                                // Spaces become underscores so the name works as an identifier.
                                // The projection below builds its aliases by the same rule, which
                                // keeps the two names equal.
                                fltAttrColumnName = fltAttr.AttributeDef.Label.Replace(' ', '_');
                            }
                            else if (fltAttr.DataColumn != null)
                            {
                                // For file columns, string and DateTime columns are quoted.
                                addAttr = fltAttr.DataColumn.DataType == typeof(string) ||
                                          fltAttr.DataColumn.DataType == typeof(DateTime);
                                fltAttrColumnName = fltAttr.DataColumn.ColumnName;
                            }
                            else
                            {
                                throw new ApplicationException("Invalid Attribute: " + fltAttr);
                            }

                            foreach (string fltAttrValue in fltAttr.Values)
                            {
                                // For example, the value Oak of a string attribute becomes "Oak",
                                // quotes included.
                                string fltSubAttrVal = addAttr ? "\"" + fltAttrValue + "\"" : fltAttrValue;
                                if (fltAttr.AttributeDef?.ZentafenDataType == ZentafenDataType.Boolean)
                                {
                                    // Booleans are unquoted, so the raw value is compared with
                                    // Strings.Yes and replaced by true or false.
                                    fltSubAttrVal = fltSubAttrVal == Strings.Yes ? "true" : "false";
                                }

                                if (fltAttr.AttributeDef?.MultipleAllowed == true)
                                {
                                    // Inserting before the closing quote first keeps index 1 valid
                                    // for the second insert, so "Oak" becomes "%Oak%". The result
                                    // is a like test such as [Find_type] like "%Oak%", used for
                                    // attributes that may hold several values.
                                    fltSubAttrVal = fltSubAttrVal.Insert(fltSubAttrVal.Length - 1, "%")
                                        .Insert(1, "%");
                                    sbSubFilter.AppendFormat(
                                        sbSubFilter.Length > 0 ? " OR [{0}] like {1}" : "[{0}] like {1}",
                                        fltAttrColumnName, fltSubAttrVal);
                                }
                                else
                                {
                                    // Single-valued attributes use equality; two values give
                                    // [Find_type] = "Oak" OR [Find_type] = "Pine".
                                    sbSubFilter.AppendFormat(
                                        sbSubFilter.Length > 0 ? " OR [{0}] = {1}" : "[{0}] = {1}",
                                        fltAttrColumnName, fltSubAttrVal);
                                }
                            }

                            // Several values are wrapped in parentheses so their OR binds before
                            // the AND with the next attribute, as in ([A] = "x" OR [A] = "y") AND
                            // [B] = 5.
                            if (fltAttr.Values.Count > 1)
                            {
                                sbFilter.AppendFormat(sbFilter.Length == 0 ? "({0})" : " AND ({0})", sbSubFilter);
                            }
                            else
                            {
                                sbFilter.AppendFormat(sbFilter.Length == 0 ? "{0}" : " AND {0}", sbSubFilter);
                            }
                        }
                    }
                }

                var filter = sbFilter.ToString();

                IList<IObject> foundObjects = new List<IObject>();

                if (FileData == null)
                {
                    // An empty filter takes every object of the subclass when one is set,
                    // otherwise of the class; Class must then be loaded.
                    if (string.IsNullOrWhiteSpace(filter))
                    {
                        if (SubClass != null)
                            foundObjects = dbSession.DbFacade.ListObjectsBySubClass(SubClass.MetaId);
                        else
                            foundObjects = dbSession.DbFacade.ListObjectsByClass(Class.MetaId);
                    }
                    else
                    {

                        // Builds a dynamic LINQ (System.Linq.Dynamic.Core) projection holding the object itself plus
                        // one typed member per attribute named in the filter. Example for MetaId
                        // 12: new (it as Object, StringAttributeValues[12] as Find_type).
                        StringBuilder sbSelect = new StringBuilder("new (it as Object");

                        // Attribute members of the class and, if present, the subclass are
                        // combined. Only those whose bracketed name occurs in the filter get a
                        // projected member. The brackets make the match exact, so [Type] does not
                        // match [Type_2].
                        IList<IAttributeMember> objAttrDefMs = SubClass?.ObjectDef.AttributeMembers ?? new List<IAttributeMember>();
                        foreach (IAttributeMember objAttrDefM in Class.ObjectDef.AttributeMembers.Union(objAttrDefMs))
                        {
                            string fltAttrColumnName = "[" + objAttrDefM.AttributeDef.Label.Replace(' ', '_') + "]";
                            if (filter.Contains(fltAttrColumnName))
                            {
                                // The alias is the bare name, which must equal the names left in
                                // the filter once its brackets are stripped below.
                                string selectAsName = fltAttrColumnName.Replace("[", "").Replace("]", "");
                                switch (objAttrDefM.AttributeDef.ZentafenDataType)
                                {
                                    case ZentafenDataType.Text:
                                    case ZentafenDataType.String:
                                        sbSelect.Append($", StringAttributeValues[{objAttrDefM.AttributeDef.MetaId}] as {selectAsName}");
                                        break;

                                    case ZentafenDataType.Integer:
                                    case ZentafenDataType.Long:
                                        sbSelect.Append($", IntAttributeValues[{objAttrDefM.AttributeDef.MetaId}] as {selectAsName}");
                                        break;

                                    case ZentafenDataType.Boolean:
                                        sbSelect.Append($", BooleanAttributeValues[{objAttrDefM.AttributeDef.MetaId}] as {selectAsName}");
                                        break;

                                    case ZentafenDataType.Date:
                                        sbSelect.Append($", DateTimeAttributeValues[{objAttrDefM.AttributeDef.MetaId}] as {selectAsName}");
                                        break;

                                    case ZentafenDataType.Decimal:
                                        sbSelect.Append($", DecimalAttributeValues[{objAttrDefM.AttributeDef.MetaId}] as {selectAsName}");
                                        break;

                                    // Any other data type aborts the filter with an exception,
                                    // which the outer catch turns into zero objects.
                                    default:
                                        throw new ApplicationException("Unsupported DataType: " + objAttrDefM.AttributeDef.ZentafenDataType);
                                }
                            }
                        }
                        sbSelect.Append(")");

                        // The projection string is parsed at run time. Each result is an object of
                        // a generated type with an Object member and one member per attribute
                        // used.
                        var objs = (SubClass != null)
                            ? dbSession.DbFacade.ListObjectsBySubClass(SubClass.MetaId).AsQueryable()
                                .Select(sbSelect.ToString())
                            : dbSession.DbFacade.ListObjectsByClass(Class.MetaId).AsQueryable()
                                .Select(sbSelect.ToString());
                        // Brackets are removed so the filter refers directly to the projected
                        // aliases; double-quoted values stay string literals.
                        filter = filter.Replace("[", "").Replace("]", "");
                        var dynamicResultSet = objs.Where(filter);
                        // Every result shares the generated type, so the property lookup is done
                        // only once.
                        PropertyInfo objectPropInfo = null;
                        foreach (var dynamicResult in dynamicResultSet)
                        {
                            if (objectPropInfo == null)
                            {
                                objectPropInfo = dynamicResult.GetType().GetProperty("Object");
                            }

                            IObject dynamicFoundObject = objectPropInfo?.GetValue(dynamicResult) as IObject;
                            // A result without an object aborts the filter through the outer
                            // catch.
                            if (dynamicFoundObject == null)
                                throw new ApplicationException("obj is null, Invalid Object property in result!");
                            foundObjects.Add(dynamicFoundObject);

                            // Progress is reported for each found object, with the running count.
                            if (progressOutputHandler != null)
                                progressOutputHandler.Invoke(string.Format(Strings._0_ObjectsFoundForSummation,
                                    foundObjects.Count));
                        }
                    }
                }
                else
                {
                    //FileData must contain a column titled "IntrasisId" which holds the Intrasis Public Id.
                    int iIntrasisId = -1;
                    // The id column is found by name, ignoring case, and the first match wins.
                    // Without it the filter fails with an exception and returns 0.
                    for (int i = 0; i < FileData.Columns.Count; i++)
                    {
                        if (string.Compare(FileData.Columns[i].ColumnName, "IntrasisId", true,
                                CultureInfo.CurrentCulture) == 0)
                        {
                            iIntrasisId = i;
                            break;
                        }
                    }

                    if (iIntrasisId == -1)
                    {
                        throw new ApplicationException("Failed to find IntrasisId in FileData!");
                    }

                    DataTable filteredTable;
                    if (!string.IsNullOrWhiteSpace(filter))
                    {
                        // DataTable expressions take single-quoted strings, so [Find_type] = "Oak"
                        // becomes Find_type = 'Oak'. CopyToDataTable throws when no row matches,
                        // which ends in an empty result.
                        filter = filter.Replace("[", "").Replace("]", "").Replace("\"", "'");
                        filteredTable = FileData.Select(filter).CopyToDataTable();
                    }
                    else
                    {
                        filteredTable = FileData;
                    }

                    foreach (DataRow dataRow in filteredTable.Rows)
                    {
                        // The column must convert to an Int32 public id. Rows with an empty or
                        // non-numeric id, or whose id has no object in the database, are skipped.
                        if (!int.TryParse(Convert.ToString(dataRow[iIntrasisId], CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out int intrasisId))
                            continue;
                        // Only objects that are found raise progress, so the reported count
                        // matches what goes into FilteredObjects.
                        IObject foundObj = dbSession.DbFacade.GetObjectByPublicId(intrasisId);
                        if (foundObj != null)
                        {
                            foundObjects.Add(foundObj);
                            if (progressOutputHandler != null)
                                progressOutputHandler.Invoke(string.Format(Strings._0_ObjectsFoundForSummation,
                                    foundObjects.Count));
                        }
                    }
                }

                // FilteredObjects is replaced only after a complete run.
                FilteredObjects = foundObjects;
            }
            catch (Exception exc)
            {
                Kernel32.DebugLog(exc.ToString());
                // Guarantees that the Count read below is always available.
                FilteredObjects = new List<IObject>();
            }
            finally
            {
                sw.Stop();
                double sec = sw.ElapsedMilliseconds / 1000d;
                Kernel32.DebugLog("RunObjectFilter() done in {0} seconds", sec.ToString("0.0"));
            }

            return FilteredObjects.Count;
        }

        public void PerformSummation(IDbSession dbSession)
        {
            // Pairs every filtered object with the target it is summed under, according to
            // SummationType, in a fresh ObjectSummations list, then replaces SummationGroups with
            // the sums. FilteredObjects and RelationType must be present. Exceptions are logged
            // and swallowed; a failure once pairing has started leaves ObjectSummations partly
            // built and SummationGroups as before.
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                if (FilteredObjects == null) throw new ApplicationException("FilteredObjects is null!");

                IRelationTypeDef relationTypeDef = RelationType;
                IRelationDef relationDef = Relation;
                // Checked for every summation type, even though the nearest-geo-object search
                // itself accepts any relation type when given null.
                if (relationTypeDef == null)
                {
                    throw new ApplicationException("Mandatory RelationTypeDef missing!");
                }

                ObjectSummations = new List<ObjectSummationData>();
                // SummationClasses and SummationSubClasses must be loaded here. An empty choice
                // gives null, which the searches read as "no restriction".
                HashSet<int> hsClassIds = SummationClasses
                    .Select(cd => cd.MetaId).ToHashSet(true); // classId count should be a small list...
                HashSet<int> hsSubClassIds = SummationSubClasses
                    .Select(scd => scd.MetaId).ToHashSet(true); // subClassId count should be a small list...
                // Null accepts any relation of the chosen type.
                int? relationDefId = relationDef?.MetaId;
                int i = 0;
                // Progress is reported every n objects; see CalculateUpdateInterval.
                int updateInterval = CalculateUpdateInterval(FilteredObjects.Count);

                switch (SummationType)
                {
                    // Objects with their own geometry are their own target; the others take the
                    // nearest ancestor with geometry. Objects with no such ancestor are left out
                    // of the summation.
                    case SummationType.NearestGeoObject:
                        SetCurrentStep(Strings.SearchingForParentObjectWithGeoObject);
                        SetProgress(0, string.Empty);
                        foreach (IObject fObj in FilteredObjects)
                        {
                            if (fObj.GeoRels.Any()) // If the input object already have a GeoObject, then handle it...
                            {
                                ObjectSummations.Add(new ObjectSummationData(fObj, fObj));
                            }
                            else
                            {
                                ObjectSummationData objSumData = SearchParentAndParentsForGeoObject(relationTypeDef,
                                    relationDef, hsClassIds, hsSubClassIds, null, fObj);
                                if (objSumData != null)
                                    ObjectSummations.Add(objSumData);
                            }

                            // Example with 750 objects: the interval is 10, so progress is
                            // reported at 10, 20 and onwards, and object 750 reports 100 percent.
                            if (++i % updateInterval == 0)
                            {
                                int progress = (int)((double)i / FilteredObjects.Count * 100);
                                SetProgress(progress, Strings.Progress_0_of_1_objects, i, FilteredObjects.Count);
                            }
                        }

                        SetProgress(100, string.Empty);
                        // A single ambiguous pairing is enough to record the error, and it is
                        // recorded once for the whole run.
                        if (ObjectSummations.Any(objSum => objSum.HaveMultipleParentRelations))
                        {
                            Kernel32.DebugLog("SummationError: {0}",
                                Strings.SeveralRelatedObjectsWithTheSameRelationalLevelFoundWithinTheSameTargetClass_pleaseCorrectYourData);
                            SummationErrors.Add((int)SummationErrorType.MulitpleRelationsOnSameLevel);
                        }

                        break;

                    // An object with its own geometry is paired with itself and is also searched
                    // through its parents, so it can contribute two entries.
                    case SummationType.ClassSubclass:
                        SetCurrentStep(Strings.SearchingForParentObjectOfGiveClass_SubClass);
                        SetProgress(0, string.Empty);

                        int nrOfObjectRepresentedMoreThanOneGeoObject_Given_RelationType = 0;

                        foreach (IObject fObj in FilteredObjects)
                        {
                            if (fObj.GeoRels.Any()) // If the input object already have a GeoObject, then handle it...
                            {
                                ObjectSummations.Add(new ObjectSummationData(fObj, fObj));
                            }

                            // Direct parent relations are tried in order, and the first one that
                            // yields any match ends the search. Every match from that relation is
                            // kept, so an input that reaches two matching ancestors through it
                            // gets two entries and adds one to the counter below.
                            foreach (IObjectRel oRel in fObj.Parent)
                            {
                                List<ObjectSummationData> foundObjSumDatas = SearchParentAndParents(
                                    relationTypeDef.MetaId, relationDefId, hsClassIds, hsSubClassIds, oRel, fObj, null);
                                if (foundObjSumDatas != null && foundObjSumDatas.Count > 0)
                                {
                                    if (foundObjSumDatas.Count > 1)
                                        nrOfObjectRepresentedMoreThanOneGeoObject_Given_RelationType++;

                                    ObjectSummations.AddRange(foundObjSumDatas);
                                    break;
                                }
                            }
                            
                            if (++i % updateInterval == 0)
                            {
                                int progress = (int) ((double) i / FilteredObjects.Count * 100);
                                SetProgress(progress, Strings.Progress_0_of_1_objects, i, FilteredObjects.Count);
                            }
                        }

                        // Overwrites any earlier value, including the increments made by earlier
                        // row builds.
                        this.ObjectRepresentedByMoreThanOneGeoObject = nrOfObjectRepresentedMoreThanOneGeoObject_Given_RelationType;
                        SetProgress(100, string.Empty);
                        break;

                    // An object with geometry is paired with itself and also with the first
                    // ancestor found whose class belongs to the info group.
                    case SummationType.InfoGroup:
                        SetCurrentStep(Strings.SearchingForParentObjectWithinGivenInfoGroup);
                        SetProgress(0, string.Empty);
                        foreach (IObject fObj in FilteredObjects)
                        {
                            if (fObj.GeoRels.Any()) // If the input object already have a GeoObject, then handle it...
                            {
                                ObjectSummations.Add(new ObjectSummationData(fObj, fObj));
                            }

                            ObjectSummationData objSumData = SearchParentAndParentsForInfoGroup(relationTypeDef.MetaId,
                                relationDefId, hsClassIds, hsSubClassIds, null, fObj, SummationInfoGroupDef);
                            if (objSumData != null)
                            {
                                ObjectSummations.Add(objSumData);
                            }

                            if (++i % updateInterval == 0)
                            {
                                int progress = (int)((double)i / FilteredObjects.Count * 100);
                                SetProgress(progress, Strings.Progress_0_of_1_objects, i, FilteredObjects.Count);
                            }
                        }

                        SetProgress(100, string.Empty);
                        break;

                    // SquareMgr.Clear runs before SearchSquare requests any square for this run.
                    case SummationType.PerCoordinate:
                        SquareMgr.Clear();

                        #region Step 1: find parent objects
                        // Step 1 adds a self-pairing for objects with geometry and at most one
                        // nearest-geometry ancestor per object.
                        SetCurrentStep(Strings.SearchingForParentObjectWithinGivenInfoGroup);
                        SetProgress(0, string.Empty);
                        foreach (IObject fObj in FilteredObjects)
                        {
                            if (fObj.GeoRels.Any()) // If the input object already have a GeoObject, then handle it...
                            {
                                ObjectSummations.Add(new ObjectSummationData(fObj, fObj));
                            }

                            foreach (ObjectSummationData objSumData in FilteredObjects.Select(obj => SearchParentAndParentsForGeoObject(relationTypeDef, relationDef, hsClassIds, hsSubClassIds, null, fObj)))
                            {
                                if (objSumData == null)
                                {
                                    break;
                                }

                                ObjectSummations.Add(objSumData);
                                break;
                            }

                            if (++i % updateInterval == 0)
                            {
                                int progress = (int)((double)i / FilteredObjects.Count * 100);
                                SetProgress(progress, Strings.Progress_0_of_1_objects, i, FilteredObjects.Count);
                            }
                        }
                        SetProgress(100, string.Empty);
                        #endregion

                        #region Step 2: Count
                        // -1 marks a minimum not yet set; with non-negative coordinates the first
                        // centroid replaces it.
                        double minX = -1;
                        double minY = -1;
                        // A size of 0 gives each object a square at its own centroid; see
                        // SearchSquare.
                        double squareSize = SummationCoordinateSquareSize;
                        updateInterval = CalculateUpdateInterval(ObjectSummations.Count);
                        SetCurrentStep(Strings.BuildSquares);
                        foreach (ObjectSummationData objSumData in ObjectSummations)
                        {
                            if (objSumData.HaveMultipleParentRelations)
                            {
                                Kernel32.DebugLog("SummationError: {0}",
                                    Strings.SeveralRelatedObjectsWithTheSameRelationalLevelFoundWithinTheSameTargetClass_pleaseCorrectYourData);
                                SummationErrors.Add((int)SummationErrorType.MulitpleRelationsOnSameLevel);
                            }

                            // FindGeoRel keeps only the parent's highest-ranked geometry kind, and
                            // the minima are taken over the centroids of those geometries.
                            List<IGeoRel> geoRels = FindGeoRel(objSumData.Parent);
                            // just to get started, as we need to know the absolute minimum x & y.
                            if (geoRels.Count > 0 && squareSize > 0)
                            {
                                foreach (IGeoRel geoRel in geoRels)
                                {
                                    double x = geoRel.GeoObject.Geometry.Centroid.X;
                                    double y = geoRel.GeoObject.Geometry.Centroid.Y;
                                    if (minX < 0 || x < minX)
                                        minX = x;
                                    if (minY < 0 || y < minY)
                                        minY = y;
                                }
                            }

                            if (++i % updateInterval == 0)
                            {
                                int progress = (int)((double)i / ObjectSummations.Count * 100);
                                SetProgress(progress, Strings.Progress_0_of_1_objects, i, ObjectSummations.Count);
                            }
                        }

                        // The minima are snapped down to the grid so squares line up on multiples
                        // of the size; for example, 1287 with size 100 becomes 1200. With size 0
                        // the division gives NaN, which SearchSquare never reads because it takes
                        // its zero-size branch.
                        minX = GetNearestMultipleUnderInput(minX, squareSize);
                        minY = GetNearestMultipleUnderInput(minY, squareSize);
                        SetProgress(100, string.Empty);
                        #endregion

                        #region Step 3: group by square
                        SetCurrentStep(Strings.GroupBySquare);
                        // The counter restarts for this step's progress.
                        i = 0;
                        List<ObjectSummationData> objSumDataToRemove = new List<ObjectSummationData>();
                        foreach (ObjectSummationData objSumData in ObjectSummations)
                        {
                            List<IGeoRel> geoRels = new List<IGeoRel>();
                            // Parents without geo relations get no square and are removed below.
                            if (objSumData.Parent.GeoRels.Count > 0)
                                geoRels = FindGeoRel(objSumData.Parent);

                            // Every geometry of the parent is mapped to a square, and each
                            // assignment overwrites the last, so the square of the last geometry
                            // in FindGeoRel order is kept.
                            foreach (SummationSquare summationSquare in geoRels.Select(gRel => SearchSquare(gRel, squareSize, minX, minY)))
                            {
                                objSumData.Square = summationSquare;
                            }

                            if (objSumData.Square == null)
                            {
                                objSumDataToRemove.Add(objSumData);
                            }
                            
                            if (++i % updateInterval == 0)
                            {
                                int progress = (int)((double)i / ObjectSummations.Count * 100);
                                SetProgress(progress, Strings.Progress_0_of_1_objects, i, ObjectSummations.Count);
                            }
                        }

                        // Removal waits until after the loop because a List cannot change while
                        // foreach enumerates it.
                        foreach (ObjectSummationData objSumData in objSumDataToRemove)
                        {
                            ObjectSummations.Remove(objSumData);
                        }
                        
                        SetProgress(100, string.Empty);
                        #endregion
                        break;
                }

                // Groups are rebuilt from the new pairings for every summation type.
                SummationGroups = SumNumericalAttributes();
            }
            catch (Exception exc)
            {
                // An exception in SumNumericalAttributes is rethrown there and ends here, leaving
                // SummationGroups unchanged.
                Kernel32.DebugLog(exc.ToString());
            }
            finally
            {
                sw.Stop();
                double sec = sw.ElapsedMilliseconds / 1000d;
                Kernel32.DebugLog("PerformSummation() done in {0} seconds", sec.ToString("0.0"));
            }
        }
        
        public int GenerateRowValues()
        {
            // Builds the output rows for every filter value key the layers will ask for, and
            // returns the total number of rows across all geometry types and keys. In single-layer
            // mode each selected value is refreshed on its own. Otherwise the values are joined
            // with '|' into one key; for example, Oak and Pine give "Oak|Pine". Without a usable
            // filter attribute or without values, the key is the empty string.
            SetCurrentStep(Strings.CreatingObjectsForLayers);
            if (FilterAttribute?.Values != null)
            {
                // The filter counts as usable when it has a definition id or a file column.
                if (FilterAttribute.AttributeDefId != -1 || FilterAttribute.DataColumn != null)
                {
                    if (ValueHandling == ValueHandlingType.SingleLayersTables)
                    {
                        SetProgress(0, string.Empty);
                        for (int i = 0; i < FilterAttribute.Values.Count; i++)
                        {
                            string value = FilterAttribute.Values[i];
                            RefreshRowValues(value);
                            // Progress after each value; for example, 3 values give 33, 66 and 100
                            // percent.
                            int currStep = (int)((i + 1) / Convert.ToDouble(FilterAttribute.Values.Count) * 100);
                            SetProgress(currStep, Strings.ObjectsGeneratedFor_0, value);
                        }
                    }
                    else
                    {
                        RefreshRowValues(string.Join("|", FilterAttribute.Values.ToArray()));
                    }
                }
                else
                {
                    RefreshRowValues(string.Empty);
                }
            }
            else
            {
                RefreshRowValues(string.Empty);
            }

            SetProgress(100, string.Empty);

            int createdRowValues = 0;
            try
            {
                // If no refresh ever stored rows, the cache is null. The exception is swallowed
                // and 0 is returned.
                createdRowValues = _slRowValues.Values.SelectMany(lyr => lyr.Values).Sum(dicValues => dicValues.Count);
            }
            catch(Exception){}
            
            SetCurrentStep(null);
            return createdRowValues;
        }

        #region Private Methods
        internal void RefreshRowValues(string filterAttributeValue)
        {
            // Rebuilds the cached rows for one filter value key with the builder for the current
            // SummationType. The rebuild is skipped when some geometry type already has rows for
            // the key and the last refresh of any key was at most 20 seconds ago. For example,
            // after refreshing "Oak" at 0 s and "Pine" at 15 s, a call for "Oak" at 30 s is still
            // served from the cache.
            if (_slRowValues != null && _slRowValues.Values.Any(sl => sl.ContainsKey(filterAttributeValue ?? "")) && _lastRowValuesRefresh.HasValue)
            {
                TimeSpan timeSpanFromLastCheckUntilNow = DateTime.Now - _lastRowValuesRefresh.Value;
                if (_slRowValues != null && timeSpanFromLastCheckUntilNow.TotalSeconds <= MINIMUM_SECONDS_BETWEEN_REFRESH)
                {
                    return; //cache is valid
                }
            }

            SortedList<GeoObjectType, List<Dictionary<string, object>>> dictionary = null;
            // Each builder returns rows grouped by output geometry type, or null on failure.
            switch (SummationType)
            {
                case SummationType.ClassSubclass:
                    dictionary = RefreshValuesFor_ClassSubclass(filterAttributeValue);
                    break;

                case SummationType.InfoGroup:
                    dictionary = RefreshValuesFor_InfoGroup(filterAttributeValue);
                    break;

                case SummationType.NearestGeoObject:
                    dictionary = RefreshValuesFor_NearestGeoObject(filterAttributeValue);
                    break;

                case SummationType.PerCoordinate:
                    dictionary = RefreshValuesFor_PerCoordinate(filterAttributeValue);
                    break;
            }

            // A failed build leaves both the cache and the refresh time untouched, so the next
            // call tries again.
            if (dictionary == null)
                return;
            _slRowValues ??= new SortedList<GeoObjectType, SortedList<string, List<Dictionary<string, object>>>>();
            // Only geometry types present in the new result are written; rows cached earlier for
            // this key under other types stay.
            foreach (GeoObjectType geoObjectType in dictionary.Keys)
            {
                if (!_slRowValues.ContainsKey(geoObjectType))
                {
                    _slRowValues.Add(geoObjectType,
                        new SortedList<string, List<Dictionary<string, object>>>());
                }

                if (!_slRowValues[geoObjectType].ContainsKey(filterAttributeValue ?? ""))
                {
                    _slRowValues[geoObjectType].Add(filterAttributeValue ?? "", dictionary[geoObjectType]);
                }
                else
                {
                    // Replaces the rows of an existing key, so a refresh never duplicates rows.
                    _slRowValues[geoObjectType][filterAttributeValue ?? ""] = dictionary[geoObjectType];
                }
            }
            this._lastRowValuesRefresh = DateTime.Now;
        }
        
        private static double GetNearestMultipleUnderInput(double input, double multipleOf)
        {
            // Returns the largest multiple of multipleOf not above input, for a positive
            // multipleOf. Rounding may land one step too high and is then corrected: 1287 / 100
            // rounds to 13, 1300 exceeds 1287, so 1200 is returned. For 1234.7 the quotient rounds
            // to 12, and 1200 is kept.
            double x = Math.Round(input / multipleOf);
            x *= multipleOf;
            if (x > input)
                x -= multipleOf;
            return x;
        }

        private List<SummationGroup> SumNumericalAttributes()
        {
            // A job without a loaded class counts as file based, so its numbers are read from
            // FileData rows instead of database attributes.
            if (Class == null)
            {
                return SumNumericalAttributes_FromFileData();
            }
            else
            {
                return SumNumericalAttributes_FromDb();
            }
        }
        
        private List<SummationGroup> SumNumericalAttributes_FromDb()
        {
            // Adds the numeric attributes of each entry's child into summation groups. An entry
            // joins every existing group with the same parent object id, square id or relation
            // definition. If none matches, it starts a new group keyed by its square, or else by
            // its parent. Sums are held per attribute MetaId and per filter value of the child,
            // which is the empty string when the child has no filter attribute.
            try
            {
                List<SummationGroup> summationGroups = new List<SummationGroup>();
                int i = 0;
                int updateInterval = CalculateUpdateInterval(this.ObjectSummations.Count);
                SetCurrentStep(Strings.AttributeSummations);
                foreach (ObjectSummationData objSumData in ObjectSummations)
                {
                    double attrValue;
                    int idxFound = -1;
                    if (summationGroups.Count > 0)
                    {
                        foreach (SummationGroup summationGroup in summationGroups)
                        {
                            // A group that matches on any one of the three keys counts, and an
                            // entry matching several groups is added to each of them.
                            if ((objSumData.Parent != null &&
                                 summationGroup.GroupByObject?.ObjectId == objSumData.Parent.ObjectId) ||
                                (objSumData.Square != null &&
                                 summationGroup.GroupBySquare?.SquareId == objSumData.Square.SquareId) ||
                                (objSumData.RelationDef != null && summationGroup.GroupByRelationDef?.MetaId ==
                                    objSumData.RelationDefId))
                            {
                                string filterAttributeValue = string.Empty;
                                IAttribute attr =
                                    objSumData.Child.GetAttribute(FilterAttribute.AttributeDefId,
                                        AttributeHandling.ActiveAndDormant);
                                if (attr != null)
                                {
                                    // Only the first stored value of the filter attribute decides
                                    // the sum bucket.
                                    filterAttributeValue = attr.AttributeValues.FirstOrDefault().Value;
                                    if (FilterAttribute.AttributeDef.ZentafenDataType == ZentafenDataType.Boolean)
                                    {
                                        // Boolean filter values are normalized to Strings.Yes or
                                        // Strings.No, the texts that the boolean filter checks in
                                        // the row builders compare with; anything not read as true
                                        // becomes No.
                                        bool? val32 = AttributeExtensions.StringToBool(filterAttributeValue);
                                        filterAttributeValue = val32 != null && val32.Value
                                            ? Strings.Yes
                                            : Strings.No;
                                    }
                                }

                                foreach (DefViewModel numericalAttribute in NumericalAttributes)
                                {
                                    int attrDefMetaId = numericalAttribute.Definition.MetaId;
                                    // Each attribute instance of the definition adds its value, so
                                    // an attribute stored twice on one child is counted twice.
                                    foreach (IAttribute attrDef in objSumData.Child.Attributes.Where(attr =>
                                                 attr.AttributeDef.MetaId == attrDefMetaId))
                                    {
                                        // Missing or blank values count as 0. For example, values
                                        // 2.5 and "" on two children of one parent give a sum of
                                        // 2.5.
                                        attrValue = !attrDef.AttributeValues.Any() ||
                                                    string.IsNullOrWhiteSpace(attrDef.AttributeValues.First().Value)
                                            ? 0.0
                                            : attrDef.AttributeValues.First().Value.StringToDouble();
                                        // Existing groups only receive attribute ids they already
                                        // hold; a group gets its ids from the entry that created
                                        // it.
                                        if (summationGroup.SummedAttributes.ContainsKey(attrDefMetaId))
                                        {
                                            if (summationGroup.SummedAttributes[attrDefMetaId]
                                                .ContainsKey(filterAttributeValue))
                                            {
                                                summationGroup.SummedAttributes[attrDefMetaId][
                                                        filterAttributeValue] +=
                                                    attrValue;
                                            }
                                            else
                                            {
                                                summationGroup.SummedAttributes[attrDefMetaId].Add(
                                                    filterAttributeValue, attrValue);
                                            }
                                        }
                                    }
                                }

                                // The child is recorded in the group even when it has none of the
                                // numeric attributes.
                                summationGroup.GroupedObjects.Add(objSumData.Child);
                                // Used only as a found flag: any value of 0 or more means at least
                                // one group took the entry.
                                idxFound++;
                            }
                        }
                    }

                    if (idxFound < 0)
                    {
                        // A square takes precedence as the group key, which is how per-coordinate
                        // summations group by cell.
                        SummationGroup newSg = objSumData.Square == null
                            ? new SummationGroup(objSumData.Parent, objSumData.Child)
                            : new SummationGroup(objSumData.Square, objSumData.Child);
                        foreach (DefViewModel numericalAttribute in NumericalAttributes)
                        {
                            int attrDefMetaId = numericalAttribute.Definition.MetaId;
                            foreach (IAttribute attrDef in objSumData.Child.Attributes.Where(attr =>
                                         attr.AttributeDef.MetaId == attrDefMetaId))
                            {
                                attrValue = !attrDef.AttributeValues.Any() ||
                                            string.IsNullOrWhiteSpace(attrDef.AttributeValues.First().Value)
                                    ? 0.0
                                    : attrDef.AttributeValues.First().Value.StringToDouble();
                                // The filter value is worked out again for each attribute
                                // instance, with the same Boolean normalization as above.
                                string filterAttributeValue = string.Empty;
                                IAttribute attr = objSumData.Child.GetAttribute(FilterAttribute.AttributeDefId,
                                    AttributeHandling.ActiveAndDormant);
                                if (attr != null)
                                {
                                    // First() throws when the attribute has no values, which
                                    // aborts the whole summation through the rethrow below.
                                    filterAttributeValue = attr.AttributeValues.First().Value;
                                    if (FilterAttribute.AttributeDef.ZentafenDataType == ZentafenDataType.Boolean)
                                    {
                                        bool? val32 = AttributeExtensions.StringToBool(filterAttributeValue);
                                        filterAttributeValue = val32 != null && val32.Value
                                            ? Strings.Yes
                                            : Strings.No;
                                    }
                                }

                                if (newSg.SummedAttributes.ContainsKey(attrDefMetaId))
                                {
                                    if (newSg.SummedAttributes[attrDefMetaId].ContainsKey(filterAttributeValue))
                                    {
                                        newSg.SummedAttributes[attrDefMetaId][filterAttributeValue] +=
                                            attrValue;
                                    }
                                    else
                                    {
                                        newSg.SummedAttributes[attrDefMetaId].Add(filterAttributeValue, attrValue);
                                    }
                                }
                                else
                                {
                                    // The first value for an attribute id creates its entry in the
                                    // group's sums.
                                    newSg.SummedAttributes.Add(numericalAttribute, filterAttributeValue, attrValue);
                                }
                            }
                        }

                        summationGroups.Add(newSg);
                    }

                    // Progress is reported every interval entries; the two lines after this run
                    // only for those entries.
                    if (++i % updateInterval != 0) continue;
                    int progress = (int)((double)i / ObjectSummations.Count * 100);
                    SetProgress(progress, Strings.Progress_0_of_1_objects, i, ObjectSummations.Count);
                }

                SetProgress(100, Strings.Done);

                return summationGroups;
            }
            catch (Exception exc)
            {
                Kernel32.DebugLog(exc.ToString());
                // Rethrown, so PerformSummation's catch logs it again and keeps the old groups.
                throw;
            }
        }

        private List<SummationGroup> SumNumericalAttributes_FromFileData()
        {
            // File-based counterpart of the database sums. Numbers come from FileData columns
            // instead of attributes and are keyed by column index. Groups match by reference to
            // the same parent or square object, or by relation definition. The filter bucket is
            // the text in the filter column, or empty when the filter is not a file column.
            List<SummationGroup> summationGroups = new List<SummationGroup>();
            int i = 0;
            int updateInterval = CalculateUpdateInterval(this.ObjectSummations.Count);
            SetCurrentStep(Strings.AttributeSummations);

            HashSet<int> hsIntrasisIds =
                ObjectSummations.Select(objSum => objSum.ChildId).Distinct().ToHashSet(false);
            List<DataRow> dataRows = new List<DataRow>();
            foreach (DataRow dataRow in this.FileData.Rows)
            {
                // A row with an empty or non-numeric IntrasisId belongs to no object and is skipped.
                if (int.TryParse(Convert.ToString(dataRow[this.IdxIntrasisId], CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out int intrasisId) &&
                    hsIntrasisIds.Contains(intrasisId))
                {
                    dataRows.Add(dataRow);
                }
            }

            foreach (ObjectSummationData objSumData in ObjectSummations)
            {
                double dvalue;
                int idxFound = -1;

                // The row is found again by public id; for example, PublicId 42 gives the
                // expression [IntrasisId] = 42. The column must have exactly that name. A child
                // without a row makes [0] throw, which ends in PerformSummation's catch.
                DataRow dataRow = this.FileData.Select($"[IntrasisId] = {objSumData.Child.PublicId}")[0];
                if (summationGroups.Count > 0)
                {
                    foreach (SummationGroup summationGroup in summationGroups)
                    {
                        // Groups are matched by reference here, not by id as in the database path.
                        if ((objSumData.Parent != null &&
                             summationGroup.GroupByObject == objSumData.Parent) ||
                            (objSumData.Square != null &&
                             summationGroup.GroupBySquare == objSumData.Square) ||
                            (objSumData.RelationDef != null && summationGroup.GroupByRelationDef != null &&
                             summationGroup.GroupByRelationDef.MetaId == objSumData.RelationDefId))
                        {
                            foreach (DefViewModel numericalAttribute in this.NumericalAttributes)
                            {
                                // The attribute's ColumnIndex is both the column read from the row
                                // and the key of the sum.
                                dvalue = dataRow[numericalAttribute.ColumnIndex].ObjectToDouble();
                                // The bucket is the filter column's text as given by
                                // Convert.ToString; a DBNull cell becomes the empty string.
                                string filterAttributeValue = this.FilterAttribute.DataColumn != null ? Convert.ToString(dataRow[this.FilterAttribute.ColumnIndex]) : string.Empty;
                                
                                // Existing groups are indexed by column directly, so a group must
                                // already hold this column from the entry that created it.
                                if (summationGroup.SummedAttributes[numericalAttribute.ColumnIndex]
                                    .ContainsKey(filterAttributeValue))
                                {
                                    summationGroup.SummedAttributes[numericalAttribute.ColumnIndex]
                                            [filterAttributeValue] +=
                                        dvalue;
                                }
                                else
                                {
                                    summationGroup.SummedAttributes[numericalAttribute.ColumnIndex]
                                        .Add(filterAttributeValue, dvalue);
                                }
                            }

                            summationGroup.GroupedObjects.Add(objSumData.Child);
                            idxFound++;
                        }
                    }
                }

                if (idxFound < 0)
                {
                    SummationGroup newSg = objSumData.Square == null
                        ? new SummationGroup(objSumData.Parent, objSumData.Child)
                        : new SummationGroup(objSumData.Square, objSumData.Child);
                    foreach (DefViewModel numericalAttribute in NumericalAttributes)
                    {
                        dvalue = dataRow[numericalAttribute.ColumnIndex].ObjectToDouble();
                        string filterAttributeValue = this.FilterAttribute.DataColumn != null ? Convert.ToString(dataRow[this.FilterAttribute.ColumnIndex]) : string.Empty;

                        if (newSg.SummedAttributes.ContainsKey(numericalAttribute.ColumnIndex))
                        {
                            if (newSg.SummedAttributes[numericalAttribute.ColumnIndex]
                                .ContainsKey(filterAttributeValue))
                            {
                                newSg.SummedAttributes[numericalAttribute.ColumnIndex]
                                    [filterAttributeValue] += dvalue;
                            }
                            else
                            {
                                newSg.SummedAttributes[numericalAttribute.ColumnIndex]
                                    .Add(filterAttributeValue, dvalue);
                            }
                        }
                        else
                        {
                            newSg.SummedAttributes.Add(numericalAttribute, filterAttributeValue, dvalue);
                        }
                    }

                    summationGroups.Add(newSg);
                }

                if (++i % updateInterval != 0) continue;
                int progress = (int)((double)i / ObjectSummations.Count * 100);
                SetProgress(progress, Strings.Progress_0_of_1_objects, i, ObjectSummations.Count);
            }
            SetCurrentStep(string.Empty);
            SetProgress(100, Strings.Done);
            return summationGroups;
        }
        
        public static List<ObjectSummationData> SearchParentAndParents(int relationTypeDefId, int? relationDefId,
            HashSet<int> classIdFilter, HashSet<int> subClassIdFilter, IObjectRel parentObjRel,
            IObject inputObject, HashSet<int> hsSearchStackHistory)
        {
            // Depth-first search up the parent relations of one type for ancestors in the allowed
            // classes and subclasses. The object at the far end of parentObjRel is accepted when
            // it passes the class filter, has a subclass in the subclass filter (objects without a
            // subclass fail unless that filter is null), matches the relation type and matches the
            // relation definition if one is given. Acceptance ends that branch; otherwise every
            // parent relation of the same type is followed, so several matches can come back.
            // parentObjRel must not be null.
            IObject obj = parentObjRel.Parent;
            if ((classIdFilter == null || classIdFilter.Contains(obj.ClassId)) &&
                (subClassIdFilter == null ||
                 (obj.SubClassId != null && subClassIdFilter.Contains(obj.SubClassId.Value))) &&
                (parentObjRel.Meta.RelationTypeDef.MetaId == relationTypeDefId) &&
                (!relationDefId.HasValue || parentObjRel.MetaId == relationDefId.Value))
            {
                IRelationDef relationDef = parentObjRel.Meta;
                // The pair records the relation definition of the link that reached the match.
                ObjectSummationData returnObjData = new ObjectSummationData(inputObject, obj, relationDef);
                return new List<ObjectSummationData>() {returnObjData};
            }

            // The set holds the object ids on the current path. Adding before recursing and
            // removing afterwards cuts cycles but lets a shared ancestor be reached from separate
            // branches, in which case it is returned once per branch.
            hsSearchStackHistory ??= new HashSet<int>(); // setup new
            hsSearchStackHistory.Add(obj.ObjectId);

            List<ObjectSummationData> returnObjSumDataList = new List<ObjectSummationData>();
            // Only relations of the searched type are walked, and parents already on the path are
            // skipped.
            foreach (IObjectRel oRel in obj.Parent.Where(oRel =>
                         oRel.Meta.RelationTypeDef.MetaId == relationTypeDefId)
                         .Where(oRel => !hsSearchStackHistory.Contains(oRel.ParentId)))
            {
                List<ObjectSummationData> objSumDatas = SearchParentAndParents(relationTypeDefId, relationDefId,
                    classIdFilter, subClassIdFilter, oRel, inputObject, hsSearchStackHistory);
                if (objSumDatas != null && objSumDatas.Count > 0)
                {
                    returnObjSumDataList.AddRange(objSumDatas);
                }
            }

            hsSearchStackHistory.Remove(obj.ObjectId);
            return returnObjSumDataList;
        }
        
        /// <summary>
        /// Searches the parent relations recursively for the nearest parent object having a GeoObject,
        /// protected from cyclic relations. Returns null if no such parent object is found.
        /// </summary>
        private static ObjectSummationData SearchParentAndParentsForGeoObject(IRelationTypeDef relationTypeFilter,
            IRelationDef relationFilter, IReadOnlySet<int> classIdFilter, IReadOnlySet<int> subClassIdFilter,
            IObjectRel parentObjRel, IObject inputObject, HashSet<int> hsSearchStackHistory = null,
            HashSet<int> hsNullMatchObject = null)
        {
            // On the first call parentObjRel is null, and the search begins at the input object's
            // own parents.
            IObject parent = parentObjRel?.Parent;
            // Objects without a subclass pass the subclass filter, and either relation filter may
            // be null to accept any. The object must have at least one geo relation. An accepted
            // object ends its branch, so each branch yields its nearest qualifying ancestor.
            if (parent != null && (classIdFilter == null || classIdFilter.Contains(parent.ClassId)) &&
                ((subClassIdFilter == null || parent.SubClassId == null) ||
                 parent.SubClassId != null && subClassIdFilter.Contains(parent.SubClassId.Value)) &&
                (relationTypeFilter == null || parentObjRel?.Meta.RelationTypeDef.MetaId == relationTypeFilter.MetaId) &&
                (relationFilter == null || parentObjRel?.MetaId == relationFilter.MetaId) &&
                parent.GeoRels.Count != 0)
            {
                return new ObjectSummationData(inputObject, parent);
            }

            // Both sets are created once, on the top call, and shared by the whole recursion.
            if (hsSearchStackHistory == null)
            {
                hsSearchStackHistory = new HashSet<int>();
                hsNullMatchObject = new HashSet<int>();
            }

            if (parent == null)
            {
                parent = inputObject;
                hsSearchStackHistory.Add(parent.ObjectId);
            }
            else
            {
                hsSearchStackHistory.Add(parent.ObjectId);
            }

            SortedList<GeoObjectType, List<IObject>> slParentObjs = new SortedList<GeoObjectType, List<IObject>>();
            // Only the relation definition filter limits the walk; the relation type is checked
            // only when a candidate is accepted. Parents on the current path are skipped, and so
            // are parents that already returned nothing, which stay in hsNullMatchObject for the
            // rest of the search.
            foreach (IObjectRel pObjRel in parent.Parent.Where(pObjRel => pObjRel != null)
                         .Where(pObjRel => relationFilter == null || pObjRel.MetaId == relationFilter.MetaId)
                         .Where(pObjRel =>
                             !hsSearchStackHistory.Contains(pObjRel.ParentId) &&
                             !hsNullMatchObject.Contains(pObjRel.ParentId)))
            {
                // Every branch is searched, and each success is collected under the geometry type
                // of its target's first geo relation.
                ObjectSummationData objSumData = SearchParentAndParentsForGeoObject(relationTypeFilter, relationFilter,
                    classIdFilter, subClassIdFilter, pObjRel, inputObject, hsSearchStackHistory, hsNullMatchObject);
                if (objSumData == null)
                    hsNullMatchObject.Add(pObjRel.ParentId);
                else
                {
                    GeoObjectType geoObjType = objSumData.Parent.GeoRels[0].GeoObject.Meta.GeoObjectType;
                    if (!slParentObjs.ContainsKey(geoObjType))
                    {
                        slParentObjs.Add(geoObjType, new List<IObject>());
                    }

                    slParentObjs[geoObjType].Add(objSumData.Parent);
                }
            }

            hsSearchStackHistory.Remove(parent.ObjectId);
            // The result comes from the lowest GeoObjectType key in the sorted list and the first
            // target found for it. When that type has more than one target, the pairing is marked
            // ambiguous, and PerformSummation records this as an error.
            if (slParentObjs.Count > 0)
                return new ObjectSummationData(inputObject, slParentObjs.Values[0][0])
                {
                    HaveMultipleParentRelations = slParentObjs.Values[0].Count > 1
                };
            
            return null;
        }

        
        private static ObjectSummationData SearchParentAndParentsForInfoGroup(int relationTypeDefId,
            int? relationDefId, IReadOnlySet<int> classIdFilter, IReadOnlySet<int> subClassIdFilter,
            IObjectRel parentObjRel, IObject inputObject, IInfoGroupDef summationInfoGroup,
            HashSet<int> hsSearchStackHistory = null)
        {
            // Depth-first search through relations of one type for the first ancestor whose class
            // belongs to the info group and passes the class, subclass and relation filters. It
            // returns at the first success instead of comparing branches. On the first call
            // parentObjRel is null and the walk starts at the input object.
            IObject parent = parentObjRel?.Parent;
            // The info group's class ids are computed again at every level of the recursion.
            List<int> includedClassDefIds =
                summationInfoGroup.ClassDefs.Select(cd => cd.MetaId).ToList(); // classId count should be a small list...
            
            if (parent != null && (classIdFilter == null || classIdFilter.Contains(parent.ClassId)) &&
                ((subClassIdFilter == null || parent.SubClassId == null) ||
                 (parent.SubClassId != null && subClassIdFilter.Contains(parent.SubClassId.Value))) &&
                (parentObjRel.Meta.RelationTypeDef.MetaId == relationTypeDefId) &&
                (!relationDefId.HasValue || parentObjRel.MetaId == relationDefId.Value) &&
                includedClassDefIds.Contains(parent.ClassId))
            {
                // The pair stores the matched object's own first upward relation of this type and
                // definition, not the link that led to it. When the object has no such relation,
                // the pair carries a null definition.
                IObjectRel parentRel = parent.Parent.FirstOrDefault(oRel =>
                    oRel.Meta.RelationTypeDef.MetaId == relationTypeDefId &&
                    (!relationDefId.HasValue || oRel.MetaId == relationDefId.Value));
                return new ObjectSummationData(inputObject, parent, parentRel?.Meta);
            }

            if (parent == null)
             parent = inputObject;

            if (hsSearchStackHistory == null)
                hsSearchStackHistory = new HashSet<int>();
            // Path tracking works as in the other searches, so cycles end.
            hsSearchStackHistory.Add(parent.ObjectId);
            
            foreach (IObjectRel oRel in parent.Parent.Where(oRel =>
                         oRel.Meta.RelationTypeDef.MetaId == relationTypeDefId)
                         .Where(oRel => !hsSearchStackHistory.Contains(oRel.ParentId)))
            {
                ObjectSummationData objSumData = SearchParentAndParentsForInfoGroup(relationTypeDefId, relationDefId,
                    classIdFilter, subClassIdFilter, oRel, inputObject, summationInfoGroup, hsSearchStackHistory);
                if (objSumData != null)
                {
                    // The path entry is removed before returning, keeping the shared set correct
                    // for the caller's other branches.
                    hsSearchStackHistory.Remove(parent.ObjectId);
                    return objSumData;
                }
            }

            hsSearchStackHistory.Remove(parent.ObjectId);
            return null;
        }

        private static SummationSquare SearchSquare(IGeoRel geoRel, double squareSize, double minX, double minY)
        {
            // Finds the grid cell of a geometry's centroid. With size 0 the cell sits at the
            // centroid itself. Otherwise the corner steps up from the grid minimum in whole sizes
            // until the centroid lies within one size of it, so a cell covers corner < x ≤ corner
            // + size. Example: minimum 1200, size 100, x 1437 steps to 1300, then 1400, and stops;
            // x exactly 1400 stays in the 1300 cell.
            double myMinX, myMinY;

            double myX = geoRel.GeoObject.Geometry.Centroid.X;
            double myY = geoRel.GeoObject.Geometry.Centroid.Y;

            // Zero is tested against a tolerance of 1e-10 rather than for exact equality.
            if (Math.Abs(squareSize - 0.0) < 1e-10)
            {
                myMinX = myX;
                myMinY = myY;
            }
            else
            {
                myMinX = minX;
                myMinY = minY;
                while (myX - squareSize > myMinX)
                {
                    myMinX += squareSize;
                }

                while (myY - squareSize > myMinY)
                {
                    myMinY += squareSize;
                }
            }

            // SquareMgr.GetSquare returns the square for this corner and size.
            return SquareMgr.GetSquare(myMinX, myMinY, squareSize);
        }

        private SortedList<GeoObjectType, List<Dictionary<string, object>>> RefreshValuesFor_NearestGeoObject(
            string filterAttributeValue)
        {
            // Builds one row per distinct parent that has geometry, passes the filter value check
            // and has at least one non-zero sum. Each row carries parent identifiers, the child
            // count, class and filter description, the sums from the parent's summation group, and
            // a "Shape" geometry derived from GeographicSummationType. Rows are grouped by the
            // type of that geometry. Returns null after logging any exception.
            try
            {
                Kernel32.DebugLog("RefreshValuesFor_NearestGeoObject({0})",
                    filterAttributeValue != null ? "\"" + filterAttributeValue + "\"" : "<null>");
                List<IObject> parentObjs = new List<IObject>();
                parentObjs.AddRange(
                    ObjectSummations.Select(objSumData => objSumData.Parent).Distinct());
                SortedList<int, List<ObjectSummationData>> slObjSumLookup =
                    new SortedList<int, List<ObjectSummationData>>();
                foreach (ObjectSummationData objSumData in ObjectSummations)
                {
                    if (!slObjSumLookup.ContainsKey(objSumData.ParentId))
                    {
                        slObjSumLookup.Add(objSumData.ParentId, new List<ObjectSummationData>());
                    }

                    slObjSumLookup[objSumData.ParentId].Add(objSumData);
                }

                int rowCounter = 0;
                SortedList<GeoObjectType, List<Dictionary<string, object>>> slv =
                    new SortedList<GeoObjectType, List<Dictionary<string, object>>>();
                foreach (IObject obj in parentObjs)
                {
                    List<IGeoObject> geoObjects = null;
                    // The geometries come from the parent of the first entry, which is the same
                    // object as obj.
                    if (slObjSumLookup.TryGetValue(obj.ObjectId, out List<ObjectSummationData> objSumDatas))
                    {
                        geoObjects = objSumDatas[0].Parent.GeoRels.Count > 0
                            ? objSumDatas[0].Parent.GeoRels.Select(geoRel => geoRel.GeoObject).ToList()
                            : null;
                    }

                    if (geoObjects == null || geoObjects.Count == 0)
                    {
                        // Skipped parents still advance rowCounter, so later progress percentages
                        // count them.
                        rowCounter++;
                        continue;
                    }

                    if (geoObjects.Count > 0 && (GeographicSummationType == GeographicSummationType.GeoObject))
                    {
                        // In GeoObject mode, mixed kinds are reduced to one kind, ranked polygon
                        // or multipolygon first, then polyline, then NotSet, then point. When
                        // Polygon is chosen, only geometries whose type is exactly Polygon remain,
                        // since RemoveAll compares for equality.
                        if (geoObjects.Count > 1 && geoObjects.Any(go => go.Meta.GeoObjectType != geoObjects[0].Meta.GeoObjectType))
                        {
                            GeoObjectType geoObjType;
                            if (geoObjects.Any(go => go.Meta.GeoObjectType is GeoObjectType.Polygon or GeoObjectType.MultiPolygon))
                            {
                                geoObjType = GeoObjectType.Polygon;
                            }
                            else if (geoObjects.Any(go => go.Meta.GeoObjectType == GeoObjectType.Polyline))
                            {
                                geoObjType = GeoObjectType.Polyline;
                            }
                            else if (geoObjects.Any(go => go.Meta.GeoObjectType == GeoObjectType.NotSet))
                            {
                                geoObjType = GeoObjectType.NotSet;
                            }
                            else
                            {
                                geoObjType = GeoObjectType.Point;
                            }

                            geoObjects.RemoveAll(go => go.Meta.GeoObjectType != geoObjType);
                        }
                    }
                    else if (geoObjects.Count > 0 && GeographicSummationType == GeographicSummationType.Polygon)
                    {
                        // Polygon mode keeps polygons and multipolygons only.
                        geoObjects.RemoveAll(go => go.Meta.GeoObjectType != GeoObjectType.Polygon && go.Meta.GeoObjectType != GeoObjectType.MultiPolygon);
                    }

                    if (GeographicSummationType == GeographicSummationType.Polygon)
                    {
                        if (geoObjects.All(go => go.Meta.GeoObjectType != GeoObjectType.Polygon &&
                                                 go.Meta.GeoObjectType != GeoObjectType.MultiPolygon))
                        {
                            rowCounter++;
                            continue;
                        }
                    }

                    // There is nothing to draw when every geometry is missing.
                    if (geoObjects.Count == 0 || geoObjects.All(go => go.Geometry == null))
                    {
                        rowCounter++;
                        continue;
                    }

                    if (!string.IsNullOrWhiteSpace(filterAttributeValue) && FilterAttribute.DataColumn == null)
                    {
                        int filterAttrDefId = FilterAttribute.AttributeDefId;
                        if (filterAttrDefId == -1)
                        {
                            foreach (ObjectSummationData objSumData in objSumDatas)
                            {
                                IAttribute attr = objSumData.Child.Attributes.FirstOrDefault(attr =>
                                    string.Compare(attr.Label, FilterAttribute.DataColumnName, StringComparison.OrdinalIgnoreCase) == 0);
                                if (attr?.MetaId != null)
                                {
                                    filterAttrDefId = attr.MetaId.Value;
                                    break;
                                }
                            }
                        }

                        bool accept;
                        if (ValueHandling != ValueHandlingType.SingleLayersTables)
                        {
                            List<string> attrValues = filterAttributeValue.Split('|').ToList();
                            // Here the multi-value check reads the child's single string value
                            // through StringAttributeValues instead of all stored values.
                            accept = objSumDatas.Any(sumObj =>
                                attrValues.Contains(sumObj.Child.StringAttributeValues[filterAttrDefId]));
                        }
                        else
                        {
                            if (FilterAttribute.AttributeDef?.ZentafenDataType == ZentafenDataType.Boolean)
                            {
                                accept = objSumDatas.Any(sumObj =>
                                    sumObj.Child.BooleanAttributeValues[filterAttrDefId] ==
                                    (filterAttributeValue == Strings.Yes));
                            }
                            else
                            {
                                List<string> attrValues = filterAttributeValue.Split('|').ToList();
                                accept = objSumDatas.SelectMany(sumObj =>
                                        sumObj.Child.Attributes.Where(attr => attr.MetaId == filterAttrDefId))
                                    .Any(attr => attr.AttributeValues.Any(attrValue => attrValues.Contains(attrValue.Value)));
                            }
                        }

                        if (!accept)
                        {
                            rowCounter++;
                            continue;
                        }
                    }

                    // The group is found by the parent's public id. With no group every sum is 0,
                    // and the row is dropped below.
                    SummationGroup sg =
                        SummationGroups.FirstOrDefault(sGrp => sGrp.GroupByObject?.PublicId == obj.PublicId);
                    List<NameDoubleValue> nameValues;
                    GetSumNameValue(filterAttributeValue, sg, out nameValues);
                    // A parent whose sums are all 0, or that has no sum columns, produces no row.
                    if (nameValues.Count == 0 || nameValues.All(nv => nv.Value == 0))
                    {
                        continue;
                    }

                    Dictionary<string, object> keyValuePairs = new Dictionary<string, object>();
                    keyValuePairs.Add(Strings.Rel_Id, obj.PublicId);
                    keyValuePairs.Add(Strings.Rel_Class, obj.ClassName);
                    keyValuePairs.Add(Strings.Rel_Subclass, obj.SubClassName);
                    // GeoObjId is the public id of the object that owns the parent's first geo
                    // object.
                    keyValuePairs.Add(Strings.GeoObjId, obj.GeoRels.Count > 0
                        ? obj.GeoRels[0].GeoObject.Object.PublicId
                        : null);

                    keyValuePairs.Add(Strings.Count, objSumDatas.Count);

                    keyValuePairs.Add(Strings.Class, Class != null ? Class.Name : string.Empty);
                    if (SubClass != null) keyValuePairs.Add(Strings.Subclass, SubClass.Name);
                    // With a null filter value, the description lists all selected values
                    // separated by ", ".
                    keyValuePairs.Add(Strings.Summation_for,
                        filterAttributeValue ?? string.Join(", ", FilterAttribute.Values.ToArray()));
                    foreach (NameDoubleValue nv in nameValues)
                    {
                        keyValuePairs.Add(nv.Name, nv.Value);
                    }

                    GeoObjectType targetGeoObjectType = GeoObjectType.NotSet;
                    if (geoObjects.Count > 1)
                    {
                        // Each parent drawn from several geo objects adds one to the shared
                        // counter.
                        ObjectRepresentedByMoreThanOneGeoObject++;
                    }

                    if (GeographicSummationType == GeographicSummationType.GeoObject)
                    {
                        NetTopologySuite.Geometries.Geometry newGeometry;
                        // Non-point geometries are combined by ToGeometry, and the row takes the
                        // kind of the combined geometry; points are averaged into one mean point.
                        if (geoObjects[0].Meta.GeoObjectType != GeoObjectType.Point)
                        {
                            GeometryConverter.ToMeanPoint(geoObjects);
                            newGeometry = GeometryConverter.ToGeometry(geoObjects);
                            targetGeoObjectType = newGeometry.OgcGeometryType.ToGeoObjectType();
                        }
                        else
                        {
                            newGeometry = GeometryConverter.ToMeanPoint(geoObjects);
                            targetGeoObjectType = GeoObjectType.Point;
                        }

                        keyValuePairs["Shape"] = newGeometry;
                    }
                    else if (GeographicSummationType == GeographicSummationType.PointCentroid)
                    {
                        Point centroid = GeometryConverter.ToMeanPoint(geoObjects);
                        keyValuePairs["Shape"] = centroid;
                        targetGeoObjectType = GeoObjectType.Point;
                    }
                    else if (GeographicSummationType == GeographicSummationType.Polygon)
                    {
                        NetTopologySuite.Geometries.Geometry polygon = GeometryConverter.ToGeometry(geoObjects);
                        keyValuePairs["Shape"] = polygon;
                        targetGeoObjectType = GeoObjectType.Polygon;
                    }

                    // Rows are bucketed by their final geometry type, which becomes the layer key
                    // in the cache.
                    if (!slv.ContainsKey(targetGeoObjectType))
                    {
                        slv.Add(targetGeoObjectType, new List<Dictionary<string, object>>());
                    }

                    slv[targetGeoObjectType].Add(keyValuePairs);
                    rowCounter++;

                    int progress = (int)((double)rowCounter / parentObjs.Count * 100);
                    SetProgress(progress, Strings.Progress_0_of_1_objects, rowCounter, parentObjs.Count);
                }

                SetProgress(100, Strings.Progress_0_of_1_objects, parentObjs.Count, parentObjs.Count);
                return slv;
            }
            catch (Exception exc)
            {
                Kernel32.DebugLog(exc.ToString());
                // A null result tells RefreshRowValues to keep its old cache.
                return null;
            }
        }

        private void GetSumNameValue(string filterAttributeValue, SummationGroup sumGroup,
            out List<NameDoubleValue> nameValues)
        {
            // Produces the sum columns of one row from a summation group. The sum key is the
            // attribute's MetaId, or its ColumnIndex for a file column, matching how the two
            // summing methods stored them. SeveralFields gives one column per attribute and
            // selected filter value, in FilterAttribute.Values order. The other modes give one
            // column per attribute, read for the given value. A null group gives 0 for single
            // columns and no columns for SeveralFields.
            nameValues = new List<NameDoubleValue>();
            switch (ValueHandling)
            {
                case ValueHandlingType.SeveralFields:
                    foreach (DefViewModel aValue in NumericalAttributes)
                    {
                        int attrDefMetaId = aValue.Definition?.MetaId ?? aValue.ColumnIndex;
                        if (sumGroup != null && sumGroup.SummedAttributes.ContainsKey(attrDefMetaId))
                        {
                            // The key is split on '|' so that only values chosen in this refresh
                            // get columns. For example, key "Oak|Pine" with Values Oak, Ash and
                            // Pine yields columns for Oak and Pine.
                            HashSet<string> hsFltAttrValues = filterAttributeValue != null
                                ? filterAttributeValue.Split('|').ToHashSet(false)
                                : new HashSet<string>();
                            foreach (string fltAtrValue in FilterAttribute.Values.Where(aValue => hsFltAttrValues.Contains(aValue)))
                            {
                                string sumName = string.Format(Strings.Sum_0_of_1, aValue.Name, fltAtrValue);
                                double summedValue;
                                if (!sumGroup.SummedAttributes.TryGetValue(attrDefMetaId, fltAtrValue,
                                        out summedValue))
                                    summedValue = 0;
                                nameValues.Add(new NameDoubleValue(sumName, summedValue));
                            }
                        }
                    }

                    break;

                case ValueHandlingType.SingleField:
                    foreach (DefViewModel aValue in NumericalAttributes)
                    {
                        int attrDefMetaId = aValue.Definition?.MetaId ?? aValue.ColumnIndex;

                        double summedValue = 0.0;
                        if (sumGroup != null)
                        {
                            // A null value asks the sums for their default entry through
                            // TryGetDefaultValue; any other value is looked up as an exact bucket.
                            if (filterAttributeValue == null)
                                sumGroup.SummedAttributes.TryGetDefaultValue(attrDefMetaId, null, out summedValue);
                            else
                                sumGroup.SummedAttributes.TryGetValue(attrDefMetaId, filterAttributeValue,
                                    out summedValue);
                        }

                        nameValues.Add(new NameDoubleValue(string.Format(Strings.Sum_0, aValue.Name), summedValue));
                    }

                    break;

                case ValueHandlingType.SingleLayersTables:
                    foreach (DefViewModel aValue in NumericalAttributes)
                    {
                        int attrDefMetaId = aValue.Definition?.MetaId ?? aValue.ColumnIndex;

                        double summedValue = 0.0;
                        if (sumGroup != null)
                        {
                            if (filterAttributeValue == null)
                                sumGroup.SummedAttributes.TryGetDefaultValue(attrDefMetaId, filterAttributeValue,
                                    out summedValue);
                            else
                                sumGroup.SummedAttributes.TryGetValue(attrDefMetaId, filterAttributeValue,
                                    out summedValue);
                        }

                        string name = string.Format(Strings.Sum_0, aValue.Name);
                        nameValues.Add(new NameDoubleValue(name, summedValue));
                    }

                    break;
            }
        }

        private SortedList<GeoObjectType, List<Dictionary<string, object>>> RefreshValuesFor_PerCoordinate(
            string filterAttributeValue)
        {
            try
            {
                // Builds one row per summation group, that is, per square, for the given filter
                // value. Each row holds class and filter description, sum columns, entry and geo
                // object counts, mean coordinates, and a "Shape". The shape is the square polygon
                // or its centre point, or for size 0 a point or a sample geometry. Returns null
                // after logging any exception.
                Kernel32.DebugLog("RefreshValuesFor_PerCoordinate({0})",
                    filterAttributeValue != null ? "\"" + filterAttributeValue + "\"" : "<null>");
                SortedList<int, List<ObjectSummationData>> slObjSumLookup =
                    new SortedList<int, List<ObjectSummationData>>();

                // Entries are grouped by square id; the per-coordinate summation removed every
                // entry without a square.
                foreach (int squareId in ObjectSummations.Where(objSumData => objSumData.Square != null)
                             .Select(objSumData => objSumData.Square.SquareId).Distinct().ToList())
                {
                    List<ObjectSummationData> squareObjSumDatas = ObjectSummations
                        .Where(objSumData => objSumData.Square != null && objSumData.Square.SquareId == squareId)
                        .ToList();
                    if (slObjSumLookup.ContainsKey(squareId))
                    {
                        slObjSumLookup[squareId].AddRange(squareObjSumDatas);
                    }
                    else
                    {
                        slObjSumLookup.Add(squareId, squareObjSumDatas);
                    }
                }

                int rowCounter = 0;
                SortedList<GeoObjectType, List<Dictionary<string, object>>> slv =
                    new SortedList<GeoObjectType, List<Dictionary<string, object>>>();

                foreach (SummationGroup group in SummationGroups)
                {
                    SummationSquare summationSquare = group.GroupBySquare;
                    // Every group must have a square, and a group whose square has no entries is
                    // skipped.
                    if (!slObjSumLookup.ContainsKey(summationSquare.SquareId))
                    {
                        rowCounter++;
                        continue;
                    }

                    List<ObjectSummationData> objSumDatas = slObjSumLookup[summationSquare.SquareId];

                    if (!string.IsNullOrWhiteSpace(filterAttributeValue) && FilterAttribute.DataColumn == null)
                    {
                        int filterAttrDefId = FilterAttribute.AttributeDefId;
                        if (filterAttrDefId == -1)
                        {
                            foreach (ObjectSummationData objSumData in objSumDatas)
                            {
                                IAttribute attribute = objSumData.Child.Attributes.FirstOrDefault(attr =>
                                    string.Compare(attr.Label, FilterAttribute.DataColumnName, StringComparison.OrdinalIgnoreCase)
                                    == 0);
                                if (attribute?.MetaId != null)
                                {
                                    filterAttrDefId = attribute.MetaId.Value;
                                    break;
                                }
                            }
                        }

                        bool accept;
                        if (ValueHandling != ValueHandlingType.SingleLayersTables)
                        {
                            List<string> attrValues = filterAttributeValue.Split('|').ToList();
                            accept = objSumDatas.SelectMany(sumObj =>
                                    sumObj.Child.Attributes.Where(attr => attr.MetaId == filterAttrDefId))
                                .Any(attr => attr.AttributeValues.Any(attrValue => attrValues.Contains(attrValue.Value)));
                        }
                        else
                        {
                            if (FilterAttribute.AttributeDef?.ZentafenDataType == ZentafenDataType.Boolean)
                            {
                                accept = objSumDatas.Any(sumObj =>
                                    sumObj.Child.BooleanAttributeValues[filterAttrDefId] ==
                                    (filterAttributeValue == Strings.Yes));
                            }
                            else
                            {
                                // Single-layer string filters compare the child's single string
                                // value with the filter value.
                                accept = objSumDatas.Any(sumObj =>
                                    sumObj.Child.StringAttributeValues[filterAttrDefId] ==
                                    filterAttributeValue);
                            }
                        }

                        if (!accept)
                        {
                            rowCounter++;
                            continue;
                        }
                    }

                    Dictionary<string, object> keyValuePairs = new Dictionary<string, object>();
                    keyValuePairs.Add(Strings.Class, Class != null ? Class.Name : string.Empty);
                    keyValuePairs.Add(Strings.Subclass, SubClass != null ? SubClass.Name : string.Empty);
                    // The description always lists every selected value, whichever key is being
                    // built.
                    keyValuePairs.Add(Strings.Summation_for,
                        string.Join(", ", FilterAttribute.Values.ToArray()));

                    // Outside SeveralFields there is one column per attribute, keyed by
                    // Definition.MetaId, which must therefore be set.
                    if (ValueHandling != ValueHandlingType.SeveralFields)
                    {
                        foreach (DefViewModel attrDef in NumericalAttributes)
                        {
                            int attrDefMetaId = attrDef.Definition.MetaId;

                            double summedValue;
                            if (filterAttributeValue == null)
                            {
                                group.SummedAttributes.TryGetDefaultValue(attrDefMetaId, filterAttributeValue,
                                    out summedValue);
                            }
                            else
                            {
                                group.SummedAttributes.TryGetValue(attrDefMetaId, filterAttributeValue,
                                    out summedValue);
                            }

                            keyValuePairs.Add(string.Format(Strings.Sum_0, attrDef.Name), summedValue);
                        }
                    }
                    else
                    {
                        foreach (DefViewModel attrDef in NumericalAttributes)
                        {
                            int attrDefMetaId = attrDef.Definition.MetaId;

                            if (group.SummedAttributes.ContainsKey(attrDefMetaId))
                            {
                                HashSet<string> hsFltAttrValues = filterAttributeValue != null
                                    ? filterAttributeValue.Split('|').ToHashSet(false)
                                    : new HashSet<string>();
                                // Only values in the '|' key get columns, each defaulting to 0.0
                                // when the group has no sum for it.
                                foreach (string fltAtrValue in FilterAttribute.Values.Where(aValue => hsFltAttrValues.Contains(aValue)))
                                {
                                    string sumName =
                                        string.Format(Strings.Sum_0_of_1, attrDef.Name, fltAtrValue);
                                    if (group.SummedAttributes.TryGetValue(attrDefMetaId, fltAtrValue,
                                            out double summedValue))
                                    {
                                        keyValuePairs.Add(sumName, summedValue);
                                    }
                                    else
                                    {
                                        keyValuePairs.Add(sumName, 0.0);
                                    }
                                }
                            }
                        }
                    }

                    keyValuePairs.Add(Strings.Count, objSumDatas.Count);
                    // Distinct parents with geometry. Count_GeoObj totals their geo relations; for
                    // example, two parents with one and three geo objects give 4.
                    List<IObject> objList = objSumDatas.Select(os => os.Parent).Distinct().Where(o => o.GeoRels.Count > 0).ToList();
                    keyValuePairs.Add(Strings.Count_GeoObj, objList.Sum(obj => obj.GeoRels.Count));

                    // The mean coordinates of those parents are written as Easting and Northing.
                    TableDataUtils.GetMeanValues(out double meanX, out double meanY, objList);
                    keyValuePairs.Add(Strings.Easting, meanX);
                    keyValuePairs.Add(Strings.Northing, meanY);

                    GeoObjectType targetGeoObjectType = GeoObjectType.NotSet;
                    // Sized squares are drawn from the square itself, independent of the member
                    // geometries.
                    if (summationSquare.Size > 0)
                    {
                        NetTopologySuite.Geometries.Geometry polygon = summationSquare.MakePolygon();
                        if (GeographicSummationType == GeographicSummationType.PointCentroid)
                        {
                            targetGeoObjectType = GeoObjectType.Point;
                            Point centroid = GeometryConverter.GeomFact.CreatePoint(polygon.Centroid.Coordinate);
                            
                            //If polygon: Add Z level - otherwise joins between points
                            double min = polygon.Coordinates.Min(c => c.Z);
                            double max = polygon.Coordinates.Max(c => c.Z);
                            // For example, corner heights of 10 and 14 give the point a Z of 12.
                            double avg = (min + max) / 2;
                            centroid.Z = avg;

                            keyValuePairs["Shape"] = centroid;
                        }
                        else
                        {
                            targetGeoObjectType = GeoObjectType.Polygon;
                            keyValuePairs["Shape"] = polygon;
                        }
                    }
                    else
                    {
                        // With size 0 the cell is a point, so PointCentroid takes the square's
                        // point. Other modes borrow the first matching member geometry, limited to
                        // polygons in Polygon mode.
                        if (GeographicSummationType == GeographicSummationType.PointCentroid)
                        {
                            targetGeoObjectType = GeoObjectType.Point;
                            Point centroid = summationSquare.MakePoint();
                            keyValuePairs["Shape"] = centroid;
                        }
                        else
                        {
                            IGeoObject sample = null;
                            foreach (IGeoRel geoRel in
                                     from obj in objList
                                     from geoRel in obj.GeoRels.Where(geoRel =>
                                         GeographicSummationType != GeographicSummationType.Polygon ||
                                         geoRel.GeoObject.Meta.GeoObjectType == GeoObjectType.Polygon)
                                     select geoRel)
                            {
                                sample = geoRel.GeoObject;
                                break;
                            }

                            // Without a usable sample the group gets no row.
                            if (sample == null)
                            {
                                rowCounter++;
                                continue;
                            }

                            keyValuePairs["Shape"] = sample.Geometry;
                            targetGeoObjectType = sample.Meta.GeoObjectType;
                        }
                    }

                    if (!slv.ContainsKey(targetGeoObjectType))
                    {
                        slv.Add(targetGeoObjectType, new List<Dictionary<string, object>>());
                    }

                    slv[targetGeoObjectType].Add(keyValuePairs);
                    rowCounter++;

                    // Progress is relative to the number of groups.
                    int progress = (int)((double)rowCounter / SummationGroups.Count * 100);
                    SetProgress(progress, Strings.Progress_0_of_1_objects, rowCounter, SummationGroups.Count);
                }

                SetProgress(100, Strings.Progress_0_of_1_objects, SummationGroups.Count, SummationGroups.Count);
                return slv;
            }
            catch (Exception exc)
            {
                Kernel32.DebugLog(exc.ToString());
                return null;
            }
        }

        private SortedList<GeoObjectType, List<Dictionary<string, object>>> RefreshValuesFor_ClassSubclass(
            string filterAttributeValue)
        {
            try
            {
                // Builds one row per distinct parent with the same filtering and geometry steps as
                // the nearest-geo-object builder, but keeps rows whose sums are zero. The sum
                // columns come from the group whose GroupByObject has the parent's public id.
                // Every group must have a GroupByObject; otherwise the lookup throws and the whole
                // build returns null.
                Kernel32.DebugLog("RefreshValuesFor_ClassSubclass({0})",
                    filterAttributeValue != null ? "\"" + filterAttributeValue + "\"" : "<null>");
                List<IObject> parentObjs = new List<IObject>();
                parentObjs.AddRange(
                    ObjectSummations.Select(objSumData => objSumData.Parent).Distinct());
                SortedList<int, List<ObjectSummationData>> slObjSumLookup =
                    new SortedList<int, List<ObjectSummationData>>();
                foreach (ObjectSummationData objSumData in ObjectSummations)
                {
                    if (!slObjSumLookup.ContainsKey(objSumData.ParentId))
                    {
                        slObjSumLookup.Add(objSumData.ParentId, new List<ObjectSummationData>());
                    }

                    slObjSumLookup[objSumData.ParentId].Add(objSumData);
                }

                int rowCounter = 0;
                SortedList<GeoObjectType, List<Dictionary<string, object>>> slv =
                    new SortedList<GeoObjectType, List<Dictionary<string, object>>>();
                foreach (IObject obj in parentObjs)
                {
                    List<IGeoObject> geoObjects = null;
                    GeoObjectType targetGeoObjectType = GeoObjectType.NotSet;
                    if (slObjSumLookup.TryGetValue(obj.ObjectId, out List<ObjectSummationData> objSumDatas))
                    {
                        geoObjects = objSumDatas[0].Parent.GeoRels.Count > 0
                            ? objSumDatas[0].Parent.GeoRels.Select(geoRel => geoRel.GeoObject).ToList()
                            : null;
                    }

                    if (geoObjects == null || geoObjects.Count == 0)
                    {
                        rowCounter++;
                        continue;
                    }

                    // Mixed geometry kinds are ranked the same way as in
                    // RefreshValuesFor_NearestGeoObject.
                    if (geoObjects.Count > 0 && GeographicSummationType == GeographicSummationType.GeoObject &&
                        geoObjects.Any(go => go.Meta.GeoObjectType != geoObjects[0].Meta.GeoObjectType))
                    {
                        GeoObjectType geoObjType;
                        if (geoObjects.Any(go => go.Meta.GeoObjectType is GeoObjectType.Polygon or GeoObjectType.MultiPolygon))
                        {
                            geoObjType = GeoObjectType.Polygon;
                        }
                        else if (geoObjects.Any(go => go.Meta.GeoObjectType == GeoObjectType.Polyline))
                        {
                            geoObjType = GeoObjectType.Polyline;
                        }
                        else if (geoObjects.Any(go => go.Meta.GeoObjectType == GeoObjectType.NotSet))
                        {
                            geoObjType = GeoObjectType.NotSet;
                        }
                        else
                        {
                            geoObjType = GeoObjectType.Point;
                        }

                        geoObjects.RemoveAll(go => go.Meta.GeoObjectType != geoObjType);
                    }
                    else if (geoObjects.Count > 0 && GeographicSummationType == GeographicSummationType.Polygon)
                    {
                        geoObjects.RemoveAll(go => go.Meta.GeoObjectType != GeoObjectType.Polygon && go.Meta.GeoObjectType != GeoObjectType.MultiPolygon);
                    }

                    if (GeographicSummationType == GeographicSummationType.Polygon)
                    {
                        if (geoObjects.All(go => go.Meta.GeoObjectType != GeoObjectType.Polygon &&
                                                 go.Meta.GeoObjectType != GeoObjectType.MultiPolygon))
                        {
                            rowCounter++;
                            continue;
                        }
                    }

                    if (geoObjects.Count == 0 || geoObjects.All(go => go.Geometry == null))
                    {
                        rowCounter++;
                        continue;
                    }

                    if (!string.IsNullOrWhiteSpace(filterAttributeValue) && FilterAttribute.DataColumn == null)
                    {
                        int filterAttrDefId = FilterAttribute.AttributeDefId;
                        if (filterAttrDefId == -1)
                        {
                            foreach (ObjectSummationData objSumData in objSumDatas)
                            {
                                IAttribute attribute = objSumData.Child.Attributes.FirstOrDefault(attr =>
                                    string.Compare(attr.Label, FilterAttribute.DataColumnName, StringComparison.OrdinalIgnoreCase)
                                    == 0);
                                if (attribute?.MetaId != null)
                                {
                                    filterAttrDefId = attribute.MetaId.Value;
                                    break;
                                }
                            }
                        }

                        bool accept;
                        if (ValueHandling != ValueHandlingType.SingleLayersTables)
                        {
                            List<string> attrValues = filterAttributeValue.Split('|').ToList();
                            accept = objSumDatas.SelectMany(sumObj =>
                                    sumObj.Child.Attributes.Where(attr => attr.MetaId == filterAttrDefId))
                                .Any(attr => attr.AttributeValues.Any(attrValue => attrValues.Contains(attrValue.Value)));
                        }
                        else
                        {
                            if (FilterAttribute.AttributeDef?.ZentafenDataType == ZentafenDataType.Boolean)
                            {
                                accept = objSumDatas.Any(sumObj =>
                                    sumObj.Child.BooleanAttributeValues[filterAttrDefId] ==
                                    (filterAttributeValue == Strings.Yes));
                            }
                            else
                            {
                                accept = objSumDatas.Any(sumObj =>
                                    sumObj.Child.StringAttributeValues[filterAttrDefId] ==
                                    filterAttributeValue);
                            }
                        }

                        if (!accept)
                        {
                            rowCounter++;
                            continue;
                        }
                    }

                    Dictionary<string, object> keyValuePairs = new Dictionary<string, object>();
                    keyValuePairs.Add(Strings.Rel_Id, obj.PublicId);
                    keyValuePairs.Add(Strings.Rel_Class, obj.ClassName);
                    keyValuePairs.Add(Strings.Rel_Subclass, obj.SubClassName);
                    keyValuePairs.Add(Strings.GeoObjId, obj.GeoRels.Count > 0
                        ? obj.GeoRels[0].GeoObject.Object.PublicId
                        : null);
                    keyValuePairs.Add(Strings.Count, objSumDatas.Count);

                    keyValuePairs.Add(Strings.Class, Class != null ? Class.Name : string.Empty);
                    if (SubClass != null) keyValuePairs.Add(Strings.Subclass, SubClass.Name);
                    keyValuePairs.Add(Strings.Summation_for,
                        string.Join(", ", FilterAttribute.Values.ToArray()));

                    SummationGroup sg = SummationGroups.FirstOrDefault(sGrp => sGrp.GroupByObject.PublicId == obj.PublicId);

                    if (ValueHandling != ValueHandlingType.SeveralFields)
                    {
                        foreach (DefViewModel numericalAttribute in NumericalAttributes)
                        {
                            // The sum key is the definition's MetaId; without a definition it is
                            // the ColumnIndex, or the DataColumn ordinal when ColumnIndex is -1,
                            // or -1 when neither exists.
                            int attrDefMetaId = numericalAttribute.Definition?.MetaId ??
                                                (numericalAttribute.ColumnIndex == -1
                                                    ? numericalAttribute.DataColumn?.Ordinal ?? -1
                                                    : numericalAttribute.ColumnIndex);

                            double summedValue = 0.0;
                            if (sg != null)
                            {
                                if (filterAttributeValue == null)
                                    sg.SummedAttributes.TryGetDefaultValue(attrDefMetaId, filterAttributeValue,
                                        out summedValue);
                                else
                                    sg.SummedAttributes.TryGetValue(attrDefMetaId, filterAttributeValue,
                                        out summedValue);
                            }

                            keyValuePairs.Add(string.Format(Strings.Sum_0, numericalAttribute.Name), summedValue);
                        }
                    }
                    else
                    {
                        foreach (DefViewModel numericalAttribute in NumericalAttributes)
                        {
                            // In SeveralFields the key falls back straight to the DataColumn
                            // ordinal, without trying ColumnIndex.
                            int attrDefMetaId = numericalAttribute.Definition?.MetaId ??
                                                numericalAttribute.DataColumn?.Ordinal ?? -1;

                            if (sg != null && sg.SummedAttributes.ContainsKey(attrDefMetaId))
                            {
                                HashSet<string> hsFltAttrValues = filterAttributeValue != null
                                    ? filterAttributeValue.Split('|').ToHashSet(false)
                                    : new HashSet<string>();
                                foreach (string fltAtrValue in FilterAttribute.Values.Where(aValue => hsFltAttrValues.Contains(aValue)))
                                {
                                    string sumName =
                                        string.Format(Strings.Sum_0_of_1, numericalAttribute.Name, fltAtrValue);
                                    if (sg.SummedAttributes.TryGetValue(attrDefMetaId, fltAtrValue, out double summedValue))
                                    {
                                        keyValuePairs.Add(sumName, summedValue);
                                    }
                                    else
                                    {
                                        keyValuePairs.Add(sumName, 0.0);
                                    }
                                }
                            }
                        }
                    }

                    if (geoObjects.Count > 1)
                    {
                        ObjectRepresentedByMoreThanOneGeoObject++;
                    }

                    if (GeographicSummationType == GeographicSummationType.GeoObject)
                    {
                        NetTopologySuite.Geometries.Geometry newGeometry = null;
                        // Non-point geometries go straight to ToGeometry, and the row takes the
                        // kind of the result.
                        if (geoObjects[0].Meta.GeoObjectType != GeoObjectType.Point)
                        {
                            newGeometry = GeometryConverter.ToGeometry(geoObjects);
                            targetGeoObjectType = newGeometry.OgcGeometryType.ToGeoObjectType();
                        }
                        else
                        {
                            newGeometry = GeometryConverter.ToMeanPoint(geoObjects);
                            targetGeoObjectType = GeoObjectType.Point;
                        }

                        keyValuePairs["Shape"] = newGeometry;
                    }
                    else if (GeographicSummationType == GeographicSummationType.PointCentroid)
                    {
                        Point centroid = GeometryConverter.ToMeanPoint(geoObjects);
                        keyValuePairs["Shape"] = centroid;
                        targetGeoObjectType = GeoObjectType.Point;
                    }
                    else if (GeographicSummationType == GeographicSummationType.Polygon)
                    {
                        NetTopologySuite.Geometries.Geometry polygons = GeometryConverter.ToGeometry(geoObjects);
                        keyValuePairs["Shape"] = polygons;
                        targetGeoObjectType = GeoObjectType.Polygon;
                    }

                    if (!slv.ContainsKey(targetGeoObjectType))
                    {
                        slv.Add(targetGeoObjectType, new List<Dictionary<string, object>>());
                    }

                    slv[targetGeoObjectType].Add(keyValuePairs);
                    rowCounter++;

                    int progress = (int)((double)rowCounter / parentObjs.Count * 100);
                    SetProgress(progress, Strings.Progress_0_of_1_objects, rowCounter, parentObjs.Count);
                }

                SetProgress(100, Strings.Progress_0_of_1_objects, parentObjs.Count, parentObjs.Count);
                return slv;
            }
            catch (Exception exc)
            {
                Kernel32.DebugLog(exc.ToString());
                return null;
            }
        }

        private SortedList<GeoObjectType, List<Dictionary<string, object>>> RefreshValuesFor_InfoGroup(
            string filterAttributeValue)
        {
            try
            {
                // Builds one row per distinct parent found by the info group search, with the same
                // geometry handling as the class/subclass builder. The summation group is chosen
                // by SummationType: by parent public id for NearestGeoObject, or as the group
                // holding the first child for InfoGroup. Other types find no group, and their sums
                // are 0.
                Kernel32.DebugLog("RefreshValuesFor_InfoGroup({0})",
                    filterAttributeValue != null ? "\"" + filterAttributeValue + "\"" : "<null>");
                List<IObject> parentObjs = ObjectSummations.Select(objSumData => objSumData.Parent).Distinct().ToList();
                SortedList<int, List<ObjectSummationData>> slObjSumLookup =
                    new SortedList<int, List<ObjectSummationData>>();
                foreach (ObjectSummationData objSumData in ObjectSummations)
                {
                    if (!slObjSumLookup.ContainsKey(objSumData.ParentId))
                    {
                        slObjSumLookup.Add(objSumData.ParentId, new List<ObjectSummationData>());
                    }

                    slObjSumLookup[objSumData.ParentId].Add(objSumData);
                }

                int rowCounter = 0;
                SortedList<GeoObjectType, List<Dictionary<string, object>>> slv =
                    new SortedList<GeoObjectType, List<Dictionary<string, object>>>();
                foreach (IObject obj in parentObjs)
                {
                    List<IGeoObject> geoObjects = null;
                    GeoObjectType targetGeoObjectType = GeoObjectType.NotSet;
                    if (slObjSumLookup.TryGetValue(obj.ObjectId, out List<ObjectSummationData> objSumDatas))
                    {
                        geoObjects = objSumDatas[0].Parent.GeoRels.Count > 0
                            ? objSumDatas[0].Parent.GeoRels.Select(geoRel => geoRel.GeoObject).ToList()
                            : null;
                    }

                    if (geoObjects == null || geoObjects.Count == 0)
                    {
                        rowCounter++;
                        continue;
                    }

                    if (geoObjects.Count > 0 && GeographicSummationType == GeographicSummationType.GeoObject &&
                        geoObjects.Any(go => go.Meta.GeoObjectType != geoObjects[0].Meta.GeoObjectType))
                    {
                        GeoObjectType geoObjType;
                        if (geoObjects.Any(go => go.Meta.GeoObjectType is GeoObjectType.Polygon or GeoObjectType.MultiPolygon))
                        {
                            geoObjType = GeoObjectType.Polygon;
                        }
                        else if (geoObjects.Any(go => go.Meta.GeoObjectType == GeoObjectType.Polyline))
                        {
                            geoObjType = GeoObjectType.Polyline;
                        }
                        else if (geoObjects.Any(go => go.Meta.GeoObjectType == GeoObjectType.NotSet))
                        {
                            geoObjType = GeoObjectType.NotSet;
                        }
                        else
                        {
                            geoObjType = GeoObjectType.Point;
                        }

                        geoObjects.RemoveAll(go => go.Meta.GeoObjectType != geoObjType);
                    }
                    else if (geoObjects.Count > 0 && GeographicSummationType == GeographicSummationType.Polygon)
                    {
                        geoObjects.RemoveAll(go => go.Meta.GeoObjectType != GeoObjectType.Polygon && go.Meta.GeoObjectType != GeoObjectType.MultiPolygon);
                    }

                    if (GeographicSummationType == GeographicSummationType.Polygon)
                    {
                        if (geoObjects.All(go => go.Meta.GeoObjectType != GeoObjectType.Polygon &&
                                                 go.Meta.GeoObjectType != GeoObjectType.MultiPolygon))
                        {
                            rowCounter++;
                            continue;
                        }
                    }

                    if (geoObjects.Count == 0 || geoObjects.All(go => go.Geometry == null))
                    {
                        rowCounter++;
                        continue;
                    }

                    if (!string.IsNullOrWhiteSpace(filterAttributeValue) && FilterAttribute.DataColumn == null)
                    {
                        int filterAttrDefId = FilterAttribute.AttributeDefId;
                        if (filterAttrDefId == -1)
                        {
                            foreach (ObjectSummationData objSumData in objSumDatas)
                            {
                                IAttribute attribute = objSumData.Child.Attributes.FirstOrDefault(attr =>
                                    string.Compare(attr.Label, FilterAttribute.DataColumnName, StringComparison.OrdinalIgnoreCase)
                                    == 0);
                                if (attribute?.MetaId != null)
                                {
                                    filterAttrDefId = attribute.MetaId.Value;
                                    break;
                                }
                            }
                        }

                        bool accept;
                        if (ValueHandling != ValueHandlingType.SingleLayersTables)
                        {
                            List<string> attrValues = filterAttributeValue.Split('|').ToList();
                            accept = objSumDatas.SelectMany(sumObj =>
                                    sumObj.Child.Attributes.Where(attr => attr.MetaId == filterAttrDefId))
                                .Any(attr => attr.AttributeValues.Any(attrValue => attrValues.Contains(attrValue.Value)));
                        }
                        else
                        {
                            if (FilterAttribute.AttributeDef?.ZentafenDataType == ZentafenDataType.Boolean)
                            {
                                accept = objSumDatas.Any(sumObj =>
                                    sumObj.Child.BooleanAttributeValues[filterAttrDefId] ==
                                    (filterAttributeValue == Strings.Yes));
                            }
                            else
                            {
                                accept = objSumDatas.Any(sumObj =>
                                    sumObj.Child.StringAttributeValues[filterAttrDefId] ==
                                    filterAttributeValue);
                            }
                        }

                        if (!accept)
                        {
                            rowCounter++;
                            continue;
                        }
                    }

                    Dictionary<string, object> keyValuePairs = new Dictionary<string, object>();
                    keyValuePairs.Add(Strings.Rel_Id, obj.PublicId);
                    // The parent of the first entry is obj itself, so this is the parent's class
                    // name.
                    keyValuePairs.Add(Strings.Rel_Class, objSumDatas[0].Parent.ClassName);
                    keyValuePairs.Add(Strings.Rel_Subclass, obj.SubClassName);
                    keyValuePairs.Add(Strings.GeoObjId, obj.GeoRels.Count > 0
                        ? obj.GeoRels[0].GeoObject.Object.PublicId
                        : null);
                    keyValuePairs.Add(Strings.Count, objSumDatas.Count);

                    keyValuePairs.Add(Strings.Class, Class != null ? Class.Name : string.Empty);
                    if (SubClass != null) keyValuePairs.Add(Strings.Subclass, SubClass.Name);
                    keyValuePairs.Add(Strings.Summation_for,
                        string.Join(", ", FilterAttribute.Values.ToArray()));

                    SummationGroup sg = null;
                    switch (SummationType)
                    {
                        case SummationType.NearestGeoObject:
                            sg = SummationGroups.FirstOrDefault(sGrp => sGrp.GroupByObject.PublicId == obj.PublicId);
                            break;
                        case SummationType.InfoGroup:
                            sg = SummationGroups.FirstOrDefault(sGrp => sGrp.GroupedObjects.Contains(objSumDatas[0].Child));
                            break;
                    }

                    if (ValueHandling != ValueHandlingType.SeveralFields)
                    {
                        foreach (DefViewModel numericalAttribute in NumericalAttributes)
                        {
                            int attrDefMetaId = numericalAttribute.Definition.MetaId;

                            double summedValue = 0.0;
                            if (sg != null)
                            {
                                // Here an empty value, and not only null, reads the default entry.
                                if (string.IsNullOrEmpty(filterAttributeValue))
                                    sg.SummedAttributes.TryGetDefaultValue(attrDefMetaId, filterAttributeValue,
                                        out summedValue);
                                else
                                    sg.SummedAttributes.TryGetValue(attrDefMetaId, filterAttributeValue,
                                        out summedValue);
                            }

                            keyValuePairs.Add(string.Format(Strings.Sum_0, numericalAttribute.Name), summedValue);
                        }
                    }
                    else
                    {
                        foreach (DefViewModel numericalAttribute in NumericalAttributes)
                        {
                            int attrDefMetaId = numericalAttribute.Definition.MetaId;
                            if (sg != null)
                            {
                                if (sg.SummedAttributes.ContainsKey(attrDefMetaId))
                                {
                                    HashSet<string> hsFltAttrValues = filterAttributeValue != null
                                        ? filterAttributeValue.Split('|').ToHashSet(false)
                                        : new HashSet<string>();
                                    foreach (string fltAtrValue in FilterAttribute.Values.Where(aValue => hsFltAttrValues.Contains(aValue)))
                                    {
                                        string sumName =
                                            string.Format(Strings.Sum_0_of_1, numericalAttribute.Name, fltAtrValue);
                                        if (sg.SummedAttributes.TryGetValue(attrDefMetaId, fltAtrValue,
                                                out double summedValue))
                                        {
                                            keyValuePairs.Add(sumName, summedValue);
                                        }
                                        else
                                        {
                                            keyValuePairs.Add(sumName, 0.0);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (geoObjects.Count > 1)
                    {
                        ObjectRepresentedByMoreThanOneGeoObject++;
                    }

                    if (GeographicSummationType == GeographicSummationType.GeoObject)
                    {
                        NetTopologySuite.Geometries.Geometry newGeometry = null;
                        if (geoObjects[0].Meta.GeoObjectType != GeoObjectType.Point)
                        {
                            newGeometry = GeometryConverter.ToGeometry(geoObjects);
                            targetGeoObjectType = newGeometry.OgcGeometryType.ToGeoObjectType();
                        }
                        else
                        {
                            newGeometry = GeometryConverter.ToMeanPoint(geoObjects);
                            targetGeoObjectType = GeoObjectType.Point;
                        }

                        keyValuePairs["Shape"] = newGeometry;
                    }
                    else if (GeographicSummationType == GeographicSummationType.PointCentroid)
                    {
                        Point centroid = GeometryConverter.ToMeanPoint(geoObjects);
                        keyValuePairs["Shape"] = centroid;
                        targetGeoObjectType = GeoObjectType.Point;
                    }
                    else if (GeographicSummationType == GeographicSummationType.Polygon)
                    {
                        NetTopologySuite.Geometries.Geometry polygons = GeometryConverter.ToGeometry(geoObjects);
                        keyValuePairs["Shape"] = polygons;
                        targetGeoObjectType = GeoObjectType.Polygon;
                    }

                    if (!slv.ContainsKey(targetGeoObjectType))
                    {
                        slv.Add(targetGeoObjectType, new List<Dictionary<string, object>>());
                    }

                    slv[targetGeoObjectType].Add(keyValuePairs);
                    rowCounter++;

                    int progress = (int)((double)rowCounter / parentObjs.Count * 100);
                    SetProgress(progress, Strings.Progress_0_of_1_objects, rowCounter, parentObjs.Count);
                }

                SetProgress(100, Strings.Progress_0_of_1_objects, parentObjs.Count, parentObjs.Count);
                return slv;
            }
            catch (Exception exc)
            {
                Kernel32.DebugLog(exc.ToString());
                return null;
            }
        }
        
        private static List<IGeoRel> FindGeoRel(IObject obj)
        {
            try
            {
                // Keeps the geo relations of the highest-ranked geometry kind, in the order they
                // are listed: polygon first, then line or multiline, then point, then multipoint.
                // A higher kind clears lower ones already kept. Relations without geometry, and
                // kinds no branch tests, such as MultiPolygon, are left out. Example: point p1,
                // line l1, point p2, polygon g1 give [p1], then [l1], then p2 is ignored, then
                // [g1]. Returns null after logging an exception.
                List<IGeoRel> geoRels = new List<IGeoRel>();
                bool polygonFound = false;
                bool lineFound = false;
                bool pointFound = false;
                bool multiPointFound = false;
                // ToList takes a snapshot of the relations before the loop.
                foreach (IGeoRel geoRel in obj.GeoRels.Where(gRel => gRel.GeoObject?.Geometry != null).ToList())
                {
                    if (geoRel.GeoObject.Geometry.OgcGeometryType == OgcGeometryType.Polygon)
                    {
                        // A further polygon is appended, so several polygons are all kept.
                        if (lineFound || pointFound || multiPointFound)
                            geoRels.Clear();
                        geoRels.Add(geoRel);
                        polygonFound = true;
                        lineFound = false;
                        pointFound = false;
                        multiPointFound = false;
                    }
                    else if (geoRel.GeoObject.Geometry.OgcGeometryType == OgcGeometryType.LineString ||
                             geoRel.GeoObject.Geometry.OgcGeometryType == OgcGeometryType.MultiLineString)
                    {
                        // Lines are taken only while no polygon has been seen, and they replace
                        // points and multipoints kept so far.
                        if (!polygonFound)
                        {
                            if (pointFound || multiPointFound)
                                geoRels.Clear();
                            geoRels.Add(geoRel);
                            lineFound = true;
                            pointFound = false;
                            multiPointFound = false;
                        }
                    }
                    else if (geoRel.GeoObject.Geometry.OgcGeometryType == OgcGeometryType.Point && !polygonFound && !lineFound)
                    {
                        // Points are taken only while no polygon or line has been seen, and they
                        // replace multipoints kept so far.
                        if (multiPointFound)
                            geoRels.Clear();
                        geoRels.Add(geoRel);
                        pointFound = true;
                        multiPointFound = false;
                    }
                    else if (geoRel.GeoObject.Geometry.OgcGeometryType == OgcGeometryType.MultiPoint && !polygonFound && !lineFound && !pointFound)
                    {
                        // Multipoints are taken only while nothing higher has been seen.
                        geoRels.Add(geoRel);
                        multiPointFound = true;
                    }
                }

                return geoRels;
            }
            catch (Exception exc)
            {
                Kernel32.DebugLog(exc.ToString());
                return null;
            }
        }

        /// <summary>
        /// Data contract deserialization does not run constructors, so the error list is created
        /// here; serialized errors, when present, then replace it.
        /// </summary>
        [OnDeserializing]
        internal void OnDeserializingMethod(StreamingContext context)
        {
            SummationErrors = new List<int>();
        }

        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            // A deserialized instance holds ids only, so its entities must be loaded before use.
            LoadEntitiesNeeded = true;
            // SumDataGuid carries no DataMember, so after deserialization it is Guid.Empty and
            // gets a new identity here.
            if (SumDataGuid.Equals(Guid.Empty))
            {
                SumDataGuid = Guid.NewGuid();
            }
        }

        private static int CalculateUpdateInterval(int count)
        {
            // Sets the progress reporting interval: every object below 100, every 5th below 500,
            // every 10th from 500 to 999, and every 20th from 1000 up. A count of 0 or less also
            // gives 1.
            if (count < 100)
            {
                return 1;
            }

            if (count < 500)
            {
                return 5;
            }

            if (count >= 1000)
            {
                return 20;
            }

            return 10;
        }

        // Following are IComparer<SummationData> imp
        public int Compare(SummationData sd1, SummationData sd2)
        {
            // Null sorts before any instance, and two nulls are equal.
            if (sd1 == null && sd2 == null)
            {
                return 0;
            }

            if (sd1 == null)
            {
                return -1;
            }

            if (sd2 == null)
            {
                return 1;
            }
            
            // Keys are compared in a fixed order, and the first difference decides: class id,
            // subclass id, file path, filter attributes, filtered object ids, geographic type, id
            // column index, numeric attributes, multi-geo counter, object summations, relation
            // ids, summation classes, square size, groups, info group, summation subclasses,
            // summation type and value handling.
            int diff = sd1.ClassId.CompareTo(sd2.ClassId);
            if (diff != 0)
            {
                return diff;
            }

            diff = sd1.SubClassId.CompareTo(sd2.SubClassId);
            if (diff != 0)
            {
                return diff;
            }

            // Two paths are compared under the current culture, and a missing path sorts before a
            // present one.
            if (sd1.FileDataPath != null && sd2.FileDataPath != null)
            {
                diff = String.Compare(sd1.FileDataPath, sd2.FileDataPath, StringComparison.CurrentCulture);
                if (diff != 0)
                {
                    return diff;
                }
            }

            if (sd1.FileDataPath == null && sd2.FileDataPath != null)
            {
                return -1;
            }

            if (sd1.FileDataPath != null && sd2.FileDataPath == null)
            {
                return 1;
            }

            diff = CompareExtensions.CompareFilterAttribute(sd1.FilterAttribute, sd2.FilterAttribute);
            if (diff != 0)
            {
                return diff;
            }

            if (sd1.AdditionalFilterAttributes != null && sd2.AdditionalFilterAttributes == null)
            {
                return 1;
            }

            if (sd1.AdditionalFilterAttributes == null && sd2.AdditionalFilterAttributes != null)
            {
                return -1;
            }

            // Lists compare by length first and then item by item. For example, ids [3, 5] sort
            // before [3, 7], and [9] sorts before [1, 2] because it is shorter.
            if (sd1.AdditionalFilterAttributes != null && sd2.AdditionalFilterAttributes != null)
            {
                diff = sd1.AdditionalFilterAttributes.Count.CompareTo(sd2.AdditionalFilterAttributes.Count);
                if (diff != 0)
                {
                    return diff;
                }

                for (int i = 0; i < sd1.AdditionalFilterAttributes.Count; i++)
                {
                    diff = CompareExtensions.CompareFilterAttribute(sd1.AdditionalFilterAttributes[i],
                        sd2.AdditionalFilterAttributes[i]);
                    if (diff != 0)
                    {
                        return diff;
                    }
                }
            }

            // Reading FilteredObjectIds rebuilds the list from the loaded objects on each access,
            // so comparing loaded instances walks their objects several times.
            if (sd1.FilteredObjectIds != null && sd2.FilteredObjectIds == null)
            {
                return 1;
            }

            if (sd1.FilteredObjectIds == null && sd2.FilteredObjectIds != null)
            {
                return -1;
            }

            if (sd1.FilteredObjectIds != null && sd2.FilteredObjectIds != null)
            {
                diff = sd1.FilteredObjectIds.Count.CompareTo(sd2.FilteredObjectIds.Count);
                if (diff != 0)
                {
                    return diff;
                }

                for (int i = 0; i < sd1.FilteredObjectIds.Count; i++)
                {
                    diff = sd1.FilteredObjectIds[i].CompareTo(sd2.FilteredObjectIds[i]);
                    if (diff != 0)
                    {
                        return diff;
                    }
                }
            }

            if (sd1.GeographicSummationType != sd2.GeographicSummationType)
            {
                return -1;
            }

            diff = sd1.IdxIntrasisId.CompareTo(sd2.IdxIntrasisId);
            if (diff != 0)
            {
                return diff;
            }

            if (sd1.NumericalFilterAttributes != null && sd2.NumericalFilterAttributes == null)
            {
                return 1;
            }

            if (sd1.NumericalFilterAttributes == null && sd2.NumericalFilterAttributes != null)
            {
                return -1;
            }

            if (sd1.NumericalFilterAttributes != null && sd2.NumericalFilterAttributes != null)
            {
                diff = sd1.NumericalFilterAttributes.Count.CompareTo(sd2.NumericalFilterAttributes.Count);
                if (diff != 0)
                {
                    return diff;
                }

                for (int i = 0; i < sd1.NumericalFilterAttributes.Count; i++)
                {
                    diff = CompareExtensions.CompareFilterAttribute(sd1.NumericalFilterAttributes[i],
                        sd2.NumericalFilterAttributes[i]);
                    if (diff != 0)
                    {
                        return diff;
                    }
                }
            }

            diff = sd1.ObjectRepresentedByMoreThanOneGeoObject.CompareTo(sd2.ObjectRepresentedByMoreThanOneGeoObject);
            if (diff != 0)
            {
                return diff;
            }

            if (sd1.ObjectSummations != null && sd2.ObjectSummations == null)
            {
                return 1;
            }

            if (sd1.ObjectSummations == null && sd2.ObjectSummations != null)
            {
                return -1;
            }

            if (sd1.ObjectSummations != null && sd2.ObjectSummations != null)
            {
                diff = sd1.ObjectSummations.Count.CompareTo(sd2.ObjectSummations.Count);
                if (diff != 0)
                {
                    return diff;
                }

                for (int i = 0; i < sd1.ObjectSummations.Count; i++)
                {
                    diff = CompareExtensions.CompareObjectSummationData(sd1.ObjectSummations[i],
                        sd2.ObjectSummations[i]);
                    if (diff != 0)
                    {
                        return diff;
                    }
                }
            }

            diff = sd1.RelationDefId.CompareTo(sd2.RelationDefId);
            if (diff != 0)
            {
                return diff;
            }

            diff = sd1.RelationTypeDefId.CompareTo(sd2.RelationTypeDefId);
            if (diff != 0)
            {
                return diff;
            }

            if (sd1.SummationClassIds != null && sd2.SummationClassIds == null)
            {
                return 1;
            }

            if (sd1.SummationClassIds == null && sd2.SummationClassIds != null)
            {
                return -1;
            }

            if (sd1.SummationClassIds != null && sd2.SummationClassIds != null)
            {
                diff = sd1.SummationClassIds.Count.CompareTo(sd2.SummationClassIds.Count);
                if (diff != 0)
                {
                    return diff;
                }

                for (int i = 0; i < sd1.SummationClassIds.Count; i++)
                {
                    diff = sd1.SummationClassIds[i].CompareTo(sd2.SummationClassIds[i]);
                    if (diff != 0)
                    {
                        return diff;
                    }
                }
            }

            diff = sd1.SummationCoordinateSquareSize.CompareTo(sd2.SummationCoordinateSquareSize);
            if (diff != 0)
            {
                return diff;
            }

            if (sd1.SummationGroups != null && sd2.SummationGroups == null)
            {
                return 1;
            }

            if (sd1.SummationGroups == null && sd2.SummationGroups != null)
            {
                return -1;
            }

            if (sd1.SummationGroups != null && sd2.SummationGroups != null)
            {
                diff = sd1.SummationGroups.Count.CompareTo(sd2.SummationGroups.Count);
                if (diff != 0)
                {
                    return diff;
                }

                for (int i = 0; i < sd1.SummationGroups.Count; i++)
                {
                    diff = CompareExtensions.CompareSummationGroup(sd1.SummationGroups[i], sd2.SummationGroups[i]);
                    if (diff != 0)
                    {
                        return diff;
                    }
                }
            }

            diff = sd1.SummationInfoGroupDefId.CompareTo(sd2.SummationInfoGroupDefId);
            if (diff != 0)
            {
                return diff;
            }

            if (sd1.SummationSubClassIds != null && sd2.SummationSubClassIds == null)
            {
                return 1;
            }

            if (sd1.SummationSubClassIds == null && sd2.SummationSubClassIds != null)
            {
                return -1;
            }

            if (sd1.SummationSubClassIds != null && sd2.SummationSubClassIds != null)
            {
                diff = sd1.SummationSubClassIds.Count.CompareTo(sd2.SummationSubClassIds.Count);
                if (diff != 0)
                {
                    return diff;
                }

                for (int i = 0; i < sd1.SummationSubClassIds.Count; i++)
                {
                    diff = sd1.SummationSubClassIds[i].CompareTo(sd2.SummationSubClassIds[i]);
                    if (diff != 0)
                    {
                        return diff;
                    }
                }
            }

            if (sd1.SummationType != sd2.SummationType)
            {
                return -1;
            }

            if (sd1.ValueHandling != sd2.ValueHandling)
            {
                return -1;
            }

            // Every key compared equal, so diff is 0 here.
            return diff;
        }

        public static bool IsFatalError(SummationErrorType summationErrorsType)
        {
            // Any error type other than NoErrors counts as fatal.
            return summationErrorsType != SummationErrorType.NoErrors;
        }

        /// <summary>
        /// The same for an entry of SummationErrors, which holds the error types as numbers.
        /// </summary>
        public static bool IsFatalError(int summationErrorsType)
        {
            // The stored number is cast back to the enum, so any number other than NoErrors counts
            // as fatal, even one with no named member.
            return IsFatalError((SummationErrorType)summationErrorsType);
        }
        #endregion
    }
}
