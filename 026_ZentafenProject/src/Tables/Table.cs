/*
 * Defines an abstract, serializable table. Its rows are TableRow objects held in a
 * DynamicDataGridSource, and its columns are DynamicPropertyDescriptor instances that read each
 * row's value at a fixed field index. Subclasses supply field lookup, source loading and the icon.
 * Initialize builds an empty row source, binds the database session, resolves class definitions
 * and then asks the subclass to refresh from its source. Values are read back per field, as field
 * metadata, or flattened into a System.Data.DataTable that sizes string columns from the data
 * before filling rows. Selection changes reach subscribers through two events, and helper types
 * map between CLR types, MapWinGIS field types and the project's data type enums.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Imaging;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Project.Scene;
using Zentafen.SystemUtils;
using MapWinGIS;

namespace Zentafen.Project.Tables
{
    /// <summary>
    /// The three subclasses are registered as known types so that data contract serialization can
    /// restore them through a Table-typed reference; only GISTable is also included for XML
    /// serialization.
    /// </summary>
    [Serializable, DataContract(Name = "Table", Namespace = "http://www.heritage.example/Intrasis"), XmlRoot(Namespace = "http://www.heritage.example/Intrasis")]
    [XmlInclude(typeof(GISTable))]
    [KnownType(typeof(GISTable))]
    [KnownType(typeof(SceneTable))]
    [KnownType(typeof(IntrasisDBTable))]
    public abstract class Table : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Backing field for TableName; the protected constructor sets it directly, so no change
        /// notification is raised for the initial name.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tableName;

        /// <summary>
        /// Row source for the grid; it stays null until Initialize or a subclass assigns Rows, and
        /// RowCount treats null as zero rows.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DynamicDataGridSource<TableRow> _rows;

        /// <summary>
        /// Set either by the protected constructor or by Initialize, whichever runs for the
        /// instance.
        /// </summary>
        protected IDynamicFactory _dynamicFactory;
        /// <summary>
        /// Raw flag written through the protected setter of HasZentafenIdColumn; the getter reports
        /// it only when a session exists and the source is not AsOtherDb.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]

        private bool _hasIntrasisIdColumn;
        public static string TableNameProperty => nameof(TableName);

        public static string RowsProperty => nameof(Rows);
        public static string IsModifiedProperty => "IsModified";

        /// <summary>
        /// Raised for a single row; the bool tells handlers whether the change came from the map.
        /// </summary>
        public event TableRowSelectionChangedHandler OnRowSelectionChanged;
        public event TableSelectionChangedHandler OnSelectionChanged;
        public delegate void DeselectionBooster(bool isPublicId = false, HashSet<int> ids = null);

        public delegate void SelectionBooster(HashSet<int> ids, bool isPublicId, bool preserveExistingSelections = false);

        public delegate void TableRowSelectionChangedHandler(Table table, TableRow tableRow, bool selectionChangedFromMap);

        /// <summary>
        /// The sorted list carries int keys to sets of int ids, passed through unchanged from the
        /// caller of TriggerOnSelectionChanged or SignalSelectionChanged.
        /// </summary>
        public delegate void TableSelectionChangedHandler(Table table, SortedList<int, HashSet<int>> slClassPublicIds, SelectionChange selectionChange, bool selectionChangedFromMap);
        /// <summary>
        /// IsCreated is set true here, so a later Initialize call returns at once and does not
        /// build rows; the protected constructor leaves it false so that Initialize does the work.
        /// </summary>
        internal Table()
        {
            IsCreated = true;
            TableId = Guid.NewGuid().ToString();
        }

        protected Table(IDynamicFactory dynamicFactory, string name, GisSource source, TableType type)
        {
            _dynamicFactory = dynamicFactory;
            _tableName = name;
            Source = source;
            Type = type;
            TableId = Guid.NewGuid().ToString();
        }
        /// <summary>
        /// Data contract deserialization does not run constructors, so TableId is only what was
        /// stored; a missing or empty id is replaced with a fresh GUID so every table ends with
        /// one.
        /// </summary>
        [OnDeserialized()]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            if (string.IsNullOrEmpty(TableId))
            {
                TableId = Guid.NewGuid().ToString();
            }
        }

        /// <summary>
        /// A new GUID string is made per construction; it is persisted, so a deserialized table
        /// keeps its stored id.
        /// </summary>
        [DataMember]
        public string TableId { get; internal set; }

        [XmlIgnore]
        public System.Windows.Media.ImageSource ImageSource
        {
            // Looked up through the image cache on every read, using the resource key that the
            // subclass returns.
            get { return ImageCacheMgr.GetImage(GetTableIconResource()); }
        }

        [DataMember]
        public TableType Type { get; set; }

        [DataMember]
        public string TableName
        {
            get
            {
                return _tableName;
            }
            set
            {
                // The compare ignores case, so renaming "Finds" to "FINDS" keeps the old spelling
                // and raises no PropertyChanged.
                if (string.Compare(_tableName, value, StringComparison.OrdinalIgnoreCase) == 0) return;
                _tableName = value;
                OnPropertyChanged(TableNameProperty);
            }
        }

        [DataMember]
        public GisSource Source { get; set; }

        [XmlIgnore]
        public bool HasLayer { get; internal set; }

        [XmlIgnore]
        public bool HasZentafenIdColumn { get { return _hasIntrasisIdColumn && DbSession != null && !Source.AsOtherDb; } protected set { _hasIntrasisIdColumn = value; } }

        [XmlIgnore]
        public IClassDef ClassDef { get; protected set; }

        [XmlIgnore]
        public ISubClassDef SubClassDef { get; protected set; }

        /// <summary>
        /// Gives 0 both before Rows is built and when the dynamic collection is missing.
        /// </summary>
        [XmlIgnore]
        public int RowCount => _rows?.DynamicCollection?.Count ?? 0;

        [XmlIgnore]
        public DynamicDataGridSource<TableRow> Rows
        {
            get { return _rows; }
            set { _rows = value; OnPropertyChanged(RowsProperty); }
        }

        [XmlIgnore]
        public DeselectionBooster DeselectionBoosterDelegate { get; set; }

        [XmlIgnore]
        public SelectionBooster SelectionBoosterDelegate { get; set; }

        public IList<string> GetFieldValues(string fieldName)
        {
            // Matches on the descriptor's internal Name with an ordinal, case-sensitive compare,
            // not on the display name that GetTableFields returns.
            var propertyDescriptor = _rows.DynamicCollection.GetPropertyDescriptors().FirstOrDefault(pd => pd.Name == fieldName);

            return GetFieldValues(propertyDescriptor);
        }

        public IList<string> GetFieldValues(PropertyDescriptor propertyDescriptor)
        {
            // Gives one entry per row in UnwrappedItems order; a null cell becomes a null string
            // rather than being skipped, so the list length always equals the row count.
            return Rows.UnwrappedItems.Select(r => propertyDescriptor.GetValue(r)?.ToString()).ToList();
        }

        public string GetRowFieldValue(PropertyDescriptor propertyDescriptor, TableRow row)
        {
            return propertyDescriptor.GetValue(row)?.ToString();
        }

        public IEnumerable<string> GetTableFields()
        {
            // Returns display names, which can differ from the internal names used by
            // GetFieldValues(string).
            return _rows.DynamicCollection.GetPropertyDescriptors().Select(pd => pd.DisplayName);
        }

        public List<FieldInfo> GetTableFieldInfos()
        {
            var colInfos = new List<FieldInfo>();
            // Pairs each display name with its internal name; for dynamic descriptors the declared
            // attribute type and data type take precedence over the raw property type.
            foreach (var pd in _rows.DynamicCollection.GetPropertyDescriptors())
            {
                var dyntype = pd as DynamicPropertyDescriptor;
                // A non-dynamic descriptor falls back to its PropertyType and
                // ZentafenDataType.NotSet.
                colInfos.Add(new FieldInfo(pd.DisplayName, pd.Name, dyntype?.DynamicAttributeType ?? pd.PropertyType, dyntype?.ZentafenDataType ?? ZentafenDataType.NotSet));
            }
            return colInfos;
        }

        /// <summary>
        /// Maps a row property type to a DataColumn type, dropping nullability. For a dynamic
        /// attribute view model it recurses once with the attribute's declared type and a null
        /// second type, so a nested view model fails on IsAssignableFrom(null). Types not listed
        /// throw NotSupportedException.
        /// </summary>
        public static Type GetColumnTypeFromPropertyType(Type propType, Type dynamicType)
        {
            Type colType;
            // The checks run in order and nullable forms collapse to their base type, so double?
            // gives typeof(double) and Color? gives Color.
            if (propType == typeof(string)) colType = typeof(string);
            else if (propType == typeof(Int16) || propType == typeof(Int16?)) colType = typeof(Int16);
            else if (propType == typeof(bool) || propType == typeof(bool?)) colType = typeof(bool);
            else if (propType == typeof(Int32) || propType == typeof(Int32?)) colType = typeof(Int32);
            else if (propType == typeof(double) || propType == typeof(double?)) colType = typeof(double);
            else if (propType == typeof(float) || propType == typeof(float?)) colType = typeof(float);
            else if (propType == typeof(DateTime) || propType == typeof(DateTime?)) colType = typeof(DateTime);
            else if (propType == typeof(System.Windows.Media.Color) || propType == typeof(System.Windows.Media.Color?)) colType = typeof(System.Windows.Media.Color);
            else if (typeof(IDynamicAttributeViewModel).IsAssignableFrom(propType)) return GetColumnTypeFromPropertyType(dynamicType, null);
            else throw new NotSupportedException("Unsupported column type " + propType);
            return colType;
        }

        /// <summary>
        /// Works in three passes: it finds the longest text per string column across all rows,
        /// builds one DataColumn per dynamic descriptor, then fills rows. Any exception while
        /// filling rows is logged and the method returns null, so callers must handle null. Errors
        /// while building columns propagate instead.
        /// </summary>
        public virtual DataTable ToDataTable(bool onlySelected = false, bool includeColor = true, bool useInternalNames = false)
        {
            var sum = new DataTable(this.TableName);
            // The descriptor named "#" is dropped when includeColor is false; every other
            // descriptor is kept.
            var props = includeColor ? _rows.GetPropertyDescriptors().ToList() :
                _rows.GetPropertyDescriptors().Where(pd => pd.Name != "#").ToList();
            // Every descriptor is cast to DynamicPropertyDescriptor to read DisplayIndex, so a
            // non-dynamic descriptor throws InvalidCastException here, outside the try block.
            props = props.OrderBy(p => ((DynamicPropertyDescriptor)p).DisplayIndex).ToList();
            // strCols maps a descriptor position to the longest text seen so far, and strPosCols
            // lists the same positions; both start at length 0.
            SortedList<int, int> strCols = new SortedList<int, int>();
            List<int> strPosCols = new List<int>();
            for (int i = 0; i < props.Count; i++)
            {
                var dynProp = props[i] as DynamicPropertyDescriptor;
                // A column counts as text if its declared attribute type is string or its property
                // type is String, so a view-model column declared as string is measured too.
                if (dynProp?.DynamicAttributeType == typeof(string) || dynProp?.PropertyType.Name == "String")
                {
                    strPosCols.Add(i);
                    strCols.Add(i, 0);
                }
            }
            foreach (var tr in Rows.UnwrappedItems)
                for (int i = 0; i < props.Count; i++)
                {
                    if (strPosCols.Contains(i))
                    {
                        var dynProp = props[i] as DynamicPropertyDescriptor;
                        object val = dynProp?.GetValue(tr);
                        if (val is not null)
                        {
                            int len = 0;
                            // For a view model the length is the longer of full text and static
                            // value; for example, static "abc" with a 10-character full text gives
                            // 10.
                            if (val is string sval) len = sval.Length;
                            else if (dynProp.DynamicAttributeType == typeof(string))
                            {
                                var dynval = val as IDynamicAttributeViewModel;
                                len = Math.Max(dynval.GetFullText()?.Length ?? 0, dynval.StaticValue?.Length ?? 0);
                            }
                            // Lengths are measured over all rows, including unselected ones when
                            // onlySelected is true, so MaxLength reflects the whole table.
                            if (strCols[i] < len) strCols[i] = len;
                        }
                    }
                }
            // Counts display names so that repeats get a suffix: the first "Date" stays "Date",
            // the second gets ++count = 2 and becomes "Date_2", and the third becomes "Date_3".
            var colNames = new SortedList<string, int>();
            for (int i = 0; i < props.Count; i++)
            {
                var dynProp = props[i] as DynamicPropertyDescriptor;
                if (dynProp != null)
                {
                    // An unsupported property type throws NotSupportedException here, before the
                    // try block, so it reaches the caller.
                    var propType = GetColumnTypeFromPropertyType(dynProp.PropertyType, dynProp.DynamicAttributeType);
                    DataColumn col;
                    if (useInternalNames == false)
                    {
                        var colName = dynProp.DisplayName;

                        if (!colNames.TryAdd(colName, 1))
                        {
                            colName = colName + "_" + ++colNames[colName];
                        }

                        col = new DataColumn(colName, propType);
                    }
                    else
                    {
                        // Internal names are used as they are, without the duplicate suffixing
                        // applied to display names.
                        col = new DataColumn(dynProp.Name, propType);
                    }
                    if (strCols.ContainsKey(i) && propType == typeof(string))
                    {
                        // The measured length is also written back onto the descriptor. This must
                        // happen before the fill pass, which reads pd.MaxLength to choose full
                        // text or truncate. The value stays on the descriptor after this call
                        // returns.
                        col.MaxLength = strCols[i];
                        dynProp.MaxLength = strCols[i];
                    }
                    // The caption keeps the display name even when the column name is the internal
                    // one.
                    col.Caption = dynProp.DisplayName;
                    sum.Columns.Add(col);
                }
            }
            try
            {
                foreach (var tr in Rows.UnwrappedItems)
                {
                    // Unselected rows are skipped only when onlySelected is true.
                    if (tr.IsSelected == false && onlySelected == true) continue;
                    if (tr.Oid == 1006)
                    {
                        Kernel32.DebugLog($"OID: {tr.Oid}");
                    }
                    // c advances only for dynamic descriptors, which are exactly the ones given
                    // columns above, so c stays aligned with the column order.
                    int c = 0;
                    DataRow dr = sum.NewRow();
                    foreach (DynamicPropertyDescriptor pd in props.OfType<DynamicPropertyDescriptor>())
                    {
                        if (sum.Rows.Count == 49 && c == 4)
                        {
                            Kernel32.DebugLog("Now!");
                        }
                        object val = pd.GetValue(tr);
                        if (val is not null)
                        {
                            var type = val.GetType();

                            if (type == typeof(System.Windows.Media.Color))
                            {
                                val = (System.Windows.Media.Color)val;
                            }
                            else if (typeof(IDynamicAttributeViewModel).IsAssignableFrom(type))
                            {
                                // A view model is converted by parsing its StaticValue as the
                                // declared attribute type. For int?, "42" gives 42 and "" gives
                                // null. For a non-nullable int or DateTime, an empty string
                                // throws, which ends the export with null.
                                var dynval = (val as IDynamicAttributeViewModel);
                                var str = dynval.StaticValue;
                                if (pd.DynamicAttributeType == typeof(int))
                                    val = (int.Parse(str));
                                else if (pd.DynamicAttributeType == typeof(int?))
                                    val = (string.IsNullOrEmpty(str) == false ? new int?(int.Parse(str)) : null);
                                else if (pd.DynamicAttributeType == typeof(double))
                                    val = (str.StringToDouble());
                                else if (pd.DynamicAttributeType == typeof(double?))
                                    val = (string.IsNullOrEmpty(str) == false ? new double?(double.Parse(str)) : null);
                                else if (pd.DynamicAttributeType == typeof(DateTime))
                                    val = (DateTime.Parse(str));
                                else if (pd.DynamicAttributeType == typeof(DateTime?))
                                    val = (string.IsNullOrWhiteSpace(str) == false ? DateTime.Parse(str) : DBNull.Value);

                                else if (pd.DynamicAttributeType == typeof(string) && pd.MaxLength > 0)
                                {
                                    val = dynval.GetFullText();
                                }
                                else
                                    val = str;
                            }
                            else if (pd.PropertyType == typeof(string) && pd.MaxLength > 0)
                            {
                                var str = val.ToString();
                                // Plain strings longer than MaxLength are cut; with MaxLength 5,
                                // "Trench01" becomes "Trenc".
                                if (str.Length >= pd.MaxLength)
                                    val = str[..pd.MaxLength];
                                else
                                    val = str;
                            }
                        }
                        // Nulls become DBNull.Value, as DataRow cells require.
                        dr[c++] = val is not null ? val : DBNull.Value;
                    }
                    sum.Rows.Add(dr);
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
            // Runs only after every row is filled; the early return on failure skips it.
            DbUtils.DisposeRTFDecoder();
            return sum;
        }

        public int GetRowCount(bool onlySelected = false)
        {
            var rows = Rows.UnwrappedItems;
            // With onlySelected the count scans every row for IsSelected, so its cost grows with
            // the table size.
            return onlySelected == false ? rows.Count : rows.Count(row => row.IsSelected);
        }

        /// <summary>
        /// Password fields read through GetPwdValue and always carry ZentafenDataType.NotSet,
        /// whatever type was passed.
        /// </summary>
        internal virtual DynamicPropertyDescriptor CreateDynamicPropertyDescriptor<T>(string alias, string name, int index, bool isPwd = false, ZentafenDataType intrasisDataType = ZentafenDataType.NotSet)
        {
            if (isPwd)
            {
                return new DynamicPropertyDescriptor(name, alias, typeof(TableRow), typeof(T),
                    (x, _) => ((TableRow)x).GetPwdValue(index), true, ZentafenDataType.NotSet);
            }
            // The field index is captured when the descriptor is made and is not looked up again
            // on each read; each read converts the row's value at that index to T.
            return new DynamicPropertyDescriptor(name, alias, typeof(TableRow), typeof(T),
                    (x, _) => ((TableRow)x).GetValue<T>(index, intrasisDataType), true, intrasisDataType);
        }

        /// <summary>
        /// Gets the dynamic property field.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <returns></returns>
        internal PropertyDescriptor GetDynamicPropertyDescriptor(IField field)
        {
            // Each MapWinGIS field type maps to a nullable CLR type so that empty cells can read
            // as null; any other field type throws ArgumentOutOfRangeException.
            switch (field.Type)
            {
                case FieldType.INTEGER_FIELD:
                    return GetDynamicPropertyDescriptor<int?>(field.Alias, field.Name);
                case FieldType.DOUBLE_FIELD:
                    return GetDynamicPropertyDescriptor<double?>(field.Alias, field.Name);
                case FieldType.STRING_FIELD:
                    return GetDynamicPropertyDescriptor<string>(field.Alias, field.Name);
                case FieldType.BOOLEAN_FIELD:
                    return GetDynamicPropertyDescriptor<bool?>(field.Alias, field.Name);
                case FieldType.DATE_FIELD:
                    return GetDynamicPropertyDescriptor<DateTime?>(field.Alias, field.Name);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Gets the dynamic property field.
        /// </summary>
        /// <returns></returns>
        internal DynamicPropertyDescriptor GetDynamicPropertyDescriptor<T>(string alias, string name, int length = -1, bool isPwd = false, ZentafenDataType intrasisDataType = ZentafenDataType.NotSet)
        {
            // A blank alias falls back to the internal name, so the display name is never empty
            // when a name is given.
            if (string.IsNullOrWhiteSpace(alias)) alias = name;
            // The index comes from the subclass's GetFieldIndex and is baked into the getter and
            // stored in Tag.
            int index = GetFieldIndex(name);
            DynamicPropertyDescriptor dpd = CreateDynamicPropertyDescriptor<T>(alias, name, index, isPwd, intrasisDataType);
            // A length of zero or less leaves MaxLength at the descriptor's default.
            if (length > 0)
            {
                dpd.MaxLength = length;
            }
            dpd.Tag = index;
            return dpd;
        }

        /// <summary>
        /// Subclasses implement loading and field lookup; Initialize calls RefreshTableFromSource
        /// after the session and class definitions are set.
        /// </summary>
        public abstract void RefreshTableFromSource(bool forceInMemory = false);

        public abstract TableSource ReloadSource(bool forceInMemory);

        public abstract int GetFieldIndex(string name);

        public abstract void CheckExistenceOfIntrasisIdColumn();

        internal abstract string GetTableIconResource();

        protected void TriggerOnRowSelectionChanged(TableRow row, bool selectionChangedFromMap)
        {
            OnRowSelectionChanged?.Invoke(this, row, selectionChangedFromMap);
        }

        /// <summary>
        /// This overload lets the caller name a different table as the sender instead of this
        /// instance.
        /// </summary>
        protected void TriggerOnRowSelectionChanged(Table table, TableRow row, bool selectionChangedFromMap)
        {
            OnRowSelectionChanged?.Invoke(table, row, selectionChangedFromMap);
        }

        protected void TriggerOnSelectionChanged(SortedList<int, HashSet<int>> slClassPublicIds, SelectionChange selectionChange, bool selectionChangedFromMap)
        {
            OnSelectionChanged?.Invoke(this, slClassPublicIds, selectionChange, selectionChangedFromMap);
        }
        [XmlIgnore]
        public bool IsCreated { get; internal set; }

        /// <summary>
        /// Does nothing once IsCreated is true. IsCreated is set only after RefreshTableFromSource
        /// returns, so if the refresh throws, a later call runs again. A subclass id takes
        /// precedence, and ClassDef is then taken from that subclass definition rather than from
        /// Source.ClassId.
        /// </summary>
        internal virtual void Initialize(IDynamicFactory dynamicFactory, IDbSession dbSession)
        {
            if (IsCreated)
                return;
            _dynamicFactory = dynamicFactory;
            Rows = new DynamicDataGridSource<TableRow>(new List<TableRow>(), new List<PropertyDescriptor>(), true);
            // The session is bound through the virtual setter before class definitions are fetched
            // and before the refresh, and both of those go through dbSession.
            SetDbSession(dbSession);
            if (Source.SubClassId.HasValue)
            {
                SubClassDef = dbSession.DbFacade.Get<ISubClassDef>(Source.SubClassId.Value);
                ClassDef = SubClassDef.Class;
            }
            else if (Source.ClassId.HasValue)
            {
                ClassDef = dbSession.DbFacade.Get<IClassDef>(Source.ClassId.Value);
            }
            RefreshTableFromSource();
            IsCreated = true;
        }

        [XmlIgnore]
        public IDbSession DbSession { get; protected set; }

        internal virtual void SetDbSession(IDbSession dbSession)
        {
            DbSession = dbSession;
        }

        /// <summary>
        /// Public counterpart of TriggerOnSelectionChanged with the same arguments and this table
        /// as sender.
        /// </summary>
        public void SignalSelectionChanged(SortedList<int, HashSet<int>> slClassPublicIds, SelectionChange selectionChange, bool selectionChangedFromMap)
        {
            OnSelectionChanged?.Invoke(this, slClassPublicIds, selectionChange, selectionChangedFromMap);
        }
    }

    /// <summary>
    /// Describes one column as a display name, an internal name, a CLR type and a project data
    /// type; Numerical is recomputed from Type on each read.
    /// </summary>
    [DebuggerDisplay("Name={Name}, InternalName={InternalName}")]
    public class FieldInfo
    {
        public string Name { get; set; }
        public string InternalName { get; set; }
        public Type Type { get; set; }
        public bool Numerical => IsNumerical(Type);
        public ZentafenDataType ZentafenDataType { get; }

        public FieldInfo(string name, string internalName, Type type, ZentafenDataType intrasisDataType = ZentafenDataType.NotSet)
        {
            this.Name = name;
            this.InternalName = internalName;
            this.Type = type;
            this.ZentafenDataType = intrasisDataType;
        }

        public static bool IsNumerical(Type type)
        {
            // Only 16- and 32-bit integers, float and double count, in plain or nullable form;
            // long, decimal and other types give false.
            if (type == typeof(Int16) || type == typeof(Int32) || type == typeof(float) || type == typeof(double))
            {
                return true;
            }
            if (type == typeof(Int16?) || type == typeof(Int32?) || type == typeof(float?) || type == typeof(double?))
            {
                return true;
            }
            return false;
        }
    }

    public static class TableFieldDataTypeExtensions
    {
        /// <summary>
        /// Unknown values, including Geometry, fall back to string.
        /// </summary>
        public static Type ToNetType(this TableFieldDataType dataType)
        {
            switch (dataType)
            {
                case TableFieldDataType.Short:
                    return typeof(Int16);
                case TableFieldDataType.Int:
                    return typeof(Int32);
                case TableFieldDataType.Single:
                    return typeof(Single);
                case TableFieldDataType.Double:
                    return typeof(double);
                case TableFieldDataType.String:
                    return typeof(string);
                case TableFieldDataType.DateTime:
                    return typeof(DateTime);
                default:
                    return typeof(string);
            };
        }

        /// <summary>
        /// Short and Int both map to INTEGER_FIELD, and Single and Double both map to DOUBLE_FIELD,
        /// so mapping back through GetDynamicPropertyDescriptor gives int? or double? and loses the
        /// original width.
        /// </summary>
        public static MapWinGIS.FieldType ToFieldType(this TableFieldDataType dataType)
        {
            switch (dataType)
            {
                case TableFieldDataType.Short:
                    return FieldType.INTEGER_FIELD;
                case TableFieldDataType.Int:
                    return FieldType.INTEGER_FIELD;
                case TableFieldDataType.Single:
                    return FieldType.DOUBLE_FIELD;
                case TableFieldDataType.Double:
                    return FieldType.DOUBLE_FIELD;
                case TableFieldDataType.String:
                    return FieldType.STRING_FIELD;
                case TableFieldDataType.DateTime:
                    return FieldType.DATE_FIELD;
                default:
                    return FieldType.STRING_FIELD;
            };
        }

        /// <summary>
        /// Gets the default field value of the specified data type
        /// </summary>
        /// <param name="dataType">Data type</param>
        public static Object DefaultFieldDataTypeValue(this TableFieldDataType dataType)
        {
            switch (dataType)
            {
                case TableFieldDataType.Double:
                    return 0.0D;
                case TableFieldDataType.String:
                    return "";
                default:
                    return null;
            };
        }

        public static TableFieldDataType FromNetType(this Type type)
        {
            // Matches on the lower-cased CLR type name, so "int" and "short" only help for names
            // made that way. Nullable types are matched by their underlying type, and
            // System.Single gives "single".
            switch ((Nullable.GetUnderlyingType(type) ?? type).Name.ToLower())
            {
                case "short":
                case "int16":
                    return TableFieldDataType.Short;
                case "int32":
                case "int":
                    return TableFieldDataType.Int;
                case "float":
                case "single":
                    return TableFieldDataType.Single;
                case "double":
                    return TableFieldDataType.Double;
                case "string":
                    return TableFieldDataType.String;
                case "datetime":
                    return TableFieldDataType.DateTime;
                // Color values are treated as text, the same result as the default branch.
                case "color":
                    return TableFieldDataType.String;
                default:
                    return TableFieldDataType.String;
            }
        }
        public static TableFieldDataType FromIntrasisDataType(this ZentafenDataType dataType)
        {
            switch (dataType)
            {
                // Geometry is the only case that keeps a non-scalar type; the text-derived kinds
                // map to Int or String as listed.
                case ZentafenDataType.Geometry:
                    return TableFieldDataType.Geometry;
                case ZentafenDataType.String:
                    return TableFieldDataType.String;
                case ZentafenDataType.Integer:
                    return TableFieldDataType.Int;
                case ZentafenDataType.Date:
                    return TableFieldDataType.DateTime;
                case ZentafenDataType.Decimal:
                    return TableFieldDataType.Double;
                case ZentafenDataType.TextAbove:
                    return TableFieldDataType.Int;
                case ZentafenDataType.TextRoundUp:
                    return TableFieldDataType.Int;
                case ZentafenDataType.TextTimeStamp:
                    return TableFieldDataType.String;
                case ZentafenDataType.TextUTMInsp:
                    return TableFieldDataType.String;
                case ZentafenDataType.ColorOverride:
                    return TableFieldDataType.String;
                default:
                    return TableFieldDataType.String;
            }
        }
        /// <summary>
        /// Same set as FieldInfo.IsNumerical: Short, Int, Single and Double.
        /// </summary>
        public static bool IsNumerical(this TableFieldDataType dataType)
        {
            switch (dataType)
            {
                case TableFieldDataType.Short:
                case TableFieldDataType.Int:
                case TableFieldDataType.Single:
                case TableFieldDataType.Double:
                    return true;
                default:
                    return false;
            }
        }
    }
}
