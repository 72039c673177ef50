/*
 * Wraps one map feature row, optionally paired with a database object, as a selectable and
 * sortable table entry. GetValue reads raw field values by column index and converts them into the
 * type the caller asks for. The attribute view models built in DynamicAttributeViewModel bind
 * their getters to that same method. A selection change spreads one hop to linked rows, and
 * IsLinking stops it from going further. Oid comes from the source row when it carries one, is -1
 * otherwise, and drives CompareTo.
 */
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Zentafen.Map.Entities
{
    public class TableRow : Common.NotifyPropertyChangedBase, IDynamicSelectable, IComparable
    {
        /// <summary>
        /// Property name passed to OnPropertyChanged when IsSelected changes, so listeners can
        /// match against it.
        /// </summary>
        public static string IsSelectedProperty { get { return "IsSelected"; } }
        private bool _isSelected;

        /// <summary>
        /// Object-only row: SourceRow is null, so Oid is -1 and GetValue returns default for every
        /// key.
        /// </summary>
        public TableRow(IDynamicFactory dynamicFactory, IDbSession dbSession, IObject zentafenObject = null) : this(dynamicFactory, dbSession, null, zentafenObject)
        {
        }

        /// <summary>
        /// Row-only entry: without an object, DynamicAttributeViewModel always takes the
        /// index-keyed path and Color stays at its default.
        /// </summary>
        public TableRow(IDynamicFactory dynamicFactory, IDbSession dbSession, IFeatureRow row) : this(dynamicFactory, dbSession, row, null)
        {
        }

        public TableRow(IDynamicFactory dynamicFactory, IDbSession dbSession, IFeatureRow row, IObject zentafenObject)
        {
            DbSession = dbSession;
            DynamicFactory = dynamicFactory;
            // Assigned through the property setter so Oid is derived here as well.
            SourceRow = row;
            ZentafenObject = zentafenObject;
            // Starts empty; IsSelected iterates this list, so it must not be null if the property
            // is replaced later.
            LinkedRows = new List<TableRow>();
            // Color is taken from the object's class definition only when an object exists;
            // otherwise it keeps the struct default.
            if (ZentafenObject != null)
                Color = ImgUtils.DbColorToColor(ZentafenObject.Class.ObjectDef.Color);
        }

        public IObject ZentafenObject { get; }
        public System.Windows.Media.Color Color { get; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IFeatureRow _sourceRow;
        public IFeatureRow SourceRow
        {
            get { return _sourceRow; }
            set
            {
                _sourceRow = value;
                // HasOid is compared with true so a null row and a row without an id both fall to
                // -1.
                if (_sourceRow?.HasOid == true)
                    Oid = _sourceRow.Oid;
                else
                    Oid = -1;
            }
        }

        public int Oid
        {
            // Falls back to -1 when no id has been stored.
            get { return _oid ?? -1; }
            private set { _oid = value; }
        }

        /// <summary>
        /// Set by the row that is pushing a selection change; while true, this row updates its own
        /// state but does not push further.
        /// </summary>
        public bool IsLinking { get; set; }
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Only an actual change notifies and propagates, so repeated assignments of the
                // same value do nothing.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged(IsSelectedProperty);
                    // Example: A and B list each other. Selecting A sets B.IsLinking, then B
                    // becomes selected because A, in B's list, is selected. B notifies and returns
                    // here instead of walking its own list and reassigning A.
                    if (IsLinking)
                        return;
                    foreach (var linkedTableRow in LinkedRows)
                    {
                        linkedTableRow.IsLinking = true;
                        // A linked row is selected when any row in its own list is selected, not
                        // simply copied from this row, so deselecting one of several linked rows
                        // keeps it selected while another stays selected.
                        linkedTableRow.IsSelected = linkedTableRow.LinkedRows.Any(r => r.IsSelected);
                        linkedTableRow.IsLinking = false;
                    }
                }
            }
        }

        /// <summary>
        /// Settable; a replacement list is used as-is by the next selection change.
        /// </summary>
        public IList<TableRow> LinkedRows { get; set; }

        public void AdjustOid(int offset = -1)
        {
        }

        /// <summary>
        /// Reads the column as a string and returns it masked by Functions.MaskAsPassword instead
        /// of the raw text.
        /// </summary>
        public string GetPwdValue(int key)
        {
            var raw = GetValue<string>(key);
            return Functions.MaskAsPassword(raw);
        }

        public T GetValue<T>(int key, ZentafenDataType zentafenDataType = ZentafenDataType.NotSet)
        {
            // An empty row is only logged here; execution continues and, for any non-negative key,
            // the bounds check below yields default(T).
            if (SourceRow?.FieldCount == 0)
            {
              Kernel32.DebugLog($"TableRow.GetValue({key}) error, FieldCount = 0");
            }
            try
            {
                // A null row or a key at or past FieldCount returns default(T).
                if (SourceRow != null && SourceRow.FieldCount > key)
                {
                    var value = SourceRow.GetValue(key);
                    // DBNull becomes the localized No text for boolean fields and default(T) for
                    // every other field type.
                    if (value is DBNull)
                        return SourceRow.GetFieldType(key) == MapWinGIS.FieldType.BOOLEAN_FIELD ? (T)(object)Strings.No : default(T);
                    // Stored strings are parsed into the requested type unless the column holds
                    // multi-language text, which is handled by the branches below.
                    if (value is string && zentafenDataType != ZentafenDataType.multi_language)
                    {
                        // Compares type names, so a String target gets the value without any
                        // conversion.
                        if (typeof(T).Name == nameof(String))
                            return (T)value;
                        var str = value.ToString();
                        // Empty text maps to default(T), which is null for the nullable targets
                        // below.
                        if (string.IsNullOrEmpty(str))
                            return default(T);
                        if (typeof(T) == typeof(DateTime?))
                            return (T)(object)AttributeExtensions.StringToDate(str);
                        // Example: "42" yields 42, while "4x" yields null instead of throwing.
                        if (typeof(T) == typeof(int?))
                        {
                            if (int.TryParse(str, out int result))
                                return (T)(object)result;
                            return (T)(object)null;
                        }
                        // Any other target is a direct cast of the string; when T is not a string
                        // type the cast throws and the catch returns default(T).
                        return (T)value;
                    }
                    if (typeof(T) != typeof(string))
                    {
                        // Booleans read as numbers become 1 or 0, boxed as short for short targets
                        // and as int otherwise.
                        if (value is bool bval)
                            if (typeof(T) != typeof(bool))
                            {
                                if (typeof(T) == typeof(int) || typeof(T) == typeof(int?))
                                    return (T)(bval ? (object)1 : (object)0);
                                if (typeof(T) == typeof(short) || typeof(T) == typeof(short?))
                                    return (T)(bval ? (object)(short)1 : (object)(short)0);
                                return (T)(bval ? (object)1 : (object)0);
                            }
                        // For value types, unboxing requires the stored type to match T exactly; a
                        // mismatch throws and lands in the catch.
                        return (T)value;
                    }
                    else
                    {
                        // Reading as string: integers become their digits and booleans the
                        // localized Yes or No text.
                        if (value is int ival && zentafenDataType != ZentafenDataType.multi_language)
                            return (T)(object)ival.ToString();
                        if (value is bool bval)
                            return (T)(object)(bval ? Strings.Yes : Strings.No);
                        // Multi-language columns return stored text unchanged; any other value is
                        // treated as a flag where 1 means Yes and anything else, including null,
                        // means No.
                        if (zentafenDataType == ZentafenDataType.multi_language)
                        {
                            if (value is string)
                                return (T)value;
                            return (T)(object)((value != null && (int)value == 1) ? Strings.Yes : Strings.No);
                        }
                        return (T)value;
                    }
                }
                return default(T);
            }
            catch (Exception e)
            {
                // Every conversion failure is logged and swallowed, so callers receive default(T)
                // rather than an exception.
                Kernel32.DebugLog(e.ToString());
            }
            return default(T);
        }

        protected IDynamicFactory DynamicFactory { get; }
        protected IDbSession DbSession { get; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IDictionary<int, IDynamicAttributeViewModel> _dynamicAttributeViewModels;
        /// <summary>
        /// Created on first access; holds view models keyed by attribute meta id for object rows
        /// and by column index otherwise.
        /// </summary>
        public IDictionary<int, IDynamicAttributeViewModel> DynamicAttributeViewModels => _dynamicAttributeViewModels ?? (_dynamicAttributeViewModels = new Dictionary<int, IDynamicAttributeViewModel>());
        private int? _oid;
        /// <summary>
        /// Builds the view model for one table column or returns it from the cache. Getters created
        /// here read this row's column at index through GetValue, so the displayed value comes from
        /// the feature row while the object and definition supply metadata.
        /// </summary>
        public virtual IDynamicAttributeViewModel DynamicAttributeViewModel(int metaId, int index, bool canEditFreeText = false, string indexer=null)
        {
            IDynamicAttributeViewModel result = null;
            // Object-backed rows with a real meta id go through the attribute definition;
            // everything else falls to the index-based path at the end.
            if (ZentafenObject != null && metaId != -1)
            {
                if (indexer == null)
                {
                    // Cached by meta id, so a second request for the same attribute returns the
                    // first view model whatever index is passed.
                    if (DynamicAttributeViewModels.TryGetValue(metaId, out result))
                        return result;
                    var attribute = ZentafenObject.GetAttribute(metaId, AttributeHandling.GetStored);
                    // The definition comes from the stored attribute when the object has one, and
                    // from the database by meta id otherwise.
                    var defintion = attribute == null ? DbSession.DbFacade.Get<IAttributeDef>(metaId) : attribute.AttributeDef;
                    // The data type picks the type GetValue converts to, so numbers and dates
                    // reach the view model typed rather than as text.
                    if (defintion.ZentafenDataType == ZentafenDataType.Decimal)
                    {
                        result = DynamicFactory.CreateDynamicAttributeViewModel(DbSession as SessionBase,
                          (o, dt) => GetValue<double?>(index),
                        ZentafenObject, defintion, attribute, false);
                    }
                    else if (defintion.ZentafenDataType == ZentafenDataType.Integer)
                    {
                        result = DynamicFactory.CreateDynamicAttributeViewModel(DbSession as SessionBase,
                          (o, dt) => GetValue<int?>(index),
                        ZentafenObject, defintion, attribute, false);
                    }
                    else if (defintion.ZentafenDataType == ZentafenDataType.Date)
                    {
                        result = DynamicFactory.CreateDynamicAttributeViewModel(DbSession as SessionBase,
                          (o, dt) => GetValue<DateTime?>(index),
                        ZentafenObject, defintion, attribute, false);
                    }
                    else if (defintion.ZentafenDataType == ZentafenDataType.ZentafenSelection)
                    {
                        // Selection text is passed through StringLimitConverter with a limit of
                        // 40, and only this data type passes canEditFreeText on.
                        result = DynamicFactory.CreateDynamicAttributeViewModel(DbSession as SessionBase,
                          (o, dt) => StringLimitConverter.Instance.Convert(GetValue<string>(index), null, 40, null),
                        ZentafenObject, defintion, attribute, canEditFreeText);
                    }
                    else
                    {
                        result = DynamicFactory.CreateDynamicAttributeViewModel(DbSession as SessionBase,
                        (o, dt) => GetValue<string>(index),
                        ZentafenObject, defintion, attribute, false);
                    }
                    DynamicAttributeViewModels[metaId] = result;
                }
                else
                {
                    // Indexers starting with "_R" describe a relation column; other indexers leave
                    // result null. Relation results are not written to the cache, so each call
                    // builds a new view model.
                    if (indexer.StartsWith("_R"))
                    {
                        // Parses the relation field kind and the relation, class and attribute
                        // meta ids out of the indexer.
                        var type = TableFieldKeys.ExtractRelTypeAndIds(indexer, out RelFieldIds relFieldIds);
                        // An attribute id of -1 means no definition is looked up here.
                        var relationDef = relFieldIds.AttributeDefMetaId == -1 ? null : DbSession.DbFacade.Get<IAttributeDef>(relFieldIds.AttributeDefMetaId);
                        // Collects the parent objects of relations whose meta id and parent class
                        // match the parsed ids; the first one feeds the single-object cases.
                        var objects = ZentafenObject.Parent.Where(rel => rel.MetaId == relFieldIds.RelationDefMetaId &&
                              rel.Parent.ClassId == relFieldIds.ClassDefMetaId
                              ).Select(rel => rel.Parent).ToList();
                        var firstRelationObject = objects.FirstOrDefault();
                        switch (type)
                        {
                            case TableFieldKeys.RelationFieldType.ListOfPublicIds:
                                // Joined once when the view model is created, and the getter
                                // returns this fixed text; for example, related public ids 12 and
                                // 15 give "12, 15".
                                var value = string.Join(", ", objects.Select(o => o.PublicId.ToString()));
                                result = DynamicFactory.CreateDynamicAttributeViewModel(DbSession as SessionBase,
                                    (o, dt) => value,
                                    ZentafenObject, relationDef, null, false);
                                break;
                            // Both name cases show an empty string when no related object exists.
                            case TableFieldKeys.RelationFieldType.FirstObjName:
                                result = DynamicFactory.CreateDynamicAttributeViewModel(DbSession as SessionBase,
                                    (o, dt) => firstRelationObject != null ? firstRelationObject.Name : "",
                                    ZentafenObject, relationDef, null, false);
                                break;
                            case TableFieldKeys.RelationFieldType.FirstObjClassName:
                                result = DynamicFactory.CreateDynamicAttributeViewModel(DbSession as SessionBase,
                                    (o, dt) => firstRelationObject != null ? firstRelationObject.SubClassName : "",
                                    ZentafenObject, relationDef, null, false);
                                break;
                            case TableFieldKeys.RelationFieldType.AttributeValue:
                            case TableFieldKeys.RelationFieldType.AttributeAuxValue:
                                if (firstRelationObject != null)
                                {
                                    Kernel32.DebugLog("{0} AttrMetaId: {1} on PublicId: {2}", type, relFieldIds.AttributeDefMetaId, firstRelationObject.PublicId);
                                }
                                else
                                {
                                    Kernel32.DebugLog("{0} AttrMetaId: {1} firstRelationObject is null!", type, relFieldIds.AttributeDefMetaId);
                                }
                                // The attribute is looked up by the meta id argument on the first
                                // related object, and stays null when there is none.
                                var attribute = firstRelationObject?.GetAttribute(metaId, AttributeHandling.GetStored);
                                // Without a definition from the indexer, falls back to the
                                // attribute's definition or a database lookup by meta id.
                                if (relationDef == null)
                                {
                                    relationDef = attribute == null ? DbSession.DbFacade.Get<IAttributeDef>(metaId) : attribute.AttributeDef;
                                }
                                // Same type dispatch as the object path, but the view model is
                                // bound to the related object while the getter still reads this
                                // row's column.
                                if (relationDef.ZentafenDataType == ZentafenDataType.Decimal)
                                {
                                    result = DynamicFactory.CreateDynamicAttributeViewModel(DbSession as SessionBase,
                                      (o, dt) => GetValue<double?>(index),
                                    firstRelationObject, relationDef, attribute, false);
                                }
                                else if (relationDef.ZentafenDataType == ZentafenDataType.Integer)
                                {
                                    result = DynamicFactory.CreateDynamicAttributeViewModel(DbSession as SessionBase,
                                      (o, dt) => GetValue<int?>(index),
                                    firstRelationObject, relationDef, attribute, false);
                                }
                                else if (relationDef.ZentafenDataType == ZentafenDataType.Date)
                                {
                                    result = DynamicFactory.CreateDynamicAttributeViewModel(DbSession as SessionBase,
                                      (o, dt) => GetValue<DateTime?>(index),
                                    firstRelationObject, relationDef, attribute, false);
                                }
                                else if (relationDef.ZentafenDataType == ZentafenDataType.ZentafenSelection)
                                {
                                    result = DynamicFactory.CreateDynamicAttributeViewModel(DbSession as SessionBase,
                                      (o, dt) => StringLimitConverter.Instance.Convert(GetValue<string>(index), null, 40, null),
                                    firstRelationObject, relationDef, attribute, canEditFreeText);
                                }
                                else
                                {
                                    result = DynamicFactory.CreateDynamicAttributeViewModel(DbSession as SessionBase,
                                    (o, dt) => GetValue<string>(index),
                                    firstRelationObject, relationDef, attribute, false);
                                }
                                break;
                        }
                    }
                }
            }
            else
            {
                // Rows without an object or with meta id -1 are cached by column index and built
                // straight from SourceRow.
                if (DynamicAttributeViewModels.TryGetValue(index, out result))
                    return result;
                result = DynamicFactory.CreateDynamicAttributeViewModel(SourceRow, index);
                DynamicAttributeViewModels[index] = result;
            }

            return result;
        }

        /// <summary>
        /// Replaces the id used by CompareTo; assigning SourceRow again recomputes Oid and discards
        /// this value.
        /// </summary>
        public void SetPublicIdAsOid(int publicId)
        {
            Oid = publicId;
        }
          
        public void DumpValues()
        {
            // Only OGC features can dump their fields; other row types just log.
            if( _sourceRow is OgcFeature ogcFeature)
            {
                ogcFeature.DumpFieldValues();
            }
            else
            {
                Kernel32.DebugLog("TableRow.DumpValues() _sourceRow is not OgcFeature");
            }
        }

        public int CompareTo(object obj)
        {
            // Null and non-TableRow arguments both throw.
            if (!(obj is TableRow tableRow))
                throw new ArgumentException("obj is not of type TableRow!");
            // Orders by Oid, so rows without an id (-1) sort before rows with non-negative ids.
            return Oid.CompareTo(tableRow.Oid);
        }
    }
}
