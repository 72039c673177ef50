/*
 * Serves a System.Data.DataTable held in memory through the MapWinGIS ITable interface, and turns
 * its columns into property descriptors for TableRow grids. Each constructor fills the DataTable
 * and a list of Column metadata, and from that list a parallel list of Field objects, so position
 * i in get_Field and get_CellValue refers to the same column. Load appends rows from a PostgreSQL
 * reader, placing each value by the Column's indexes. Column names starting with _CA_ or _SCA_
 * carry an attribute-definition id that CreatePropertyDescriptors looks up through the database
 * session. Many ITable members for editing, joining, expressions and statistics return fixed
 * values and neither read nor change the data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO.MemoryMappedFiles;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Db.Common.Interfaces;
using Zentafen.SystemUtils;
using MapWinGIS;
using Npgsql;
using NetTopologySuite.IO;

namespace Zentafen.Map.Entities
{
    public class MemTable : ITable
    {
        /// <summary>
        /// Prefix that CreateDataTable puts before the name of each Root attribute column, so
        /// height becomes _height.
        /// </summary>
        public const char SpecialChar = '_';

        /// <summary>
        /// Column metadata in table order; GetFieldIndex, get_CellValue and the descriptor builders
        /// read it, and the tableName constructor shares this list with its caller.
        /// </summary>
        private readonly List<Column> _columns;

        /// <summary>
        /// One Field per entry of _columns at the same position, built once in each constructor and
        /// not rebuilt when _columns or its Column objects change.
        /// </summary>
        private readonly List<Field> _fields;

        /// <summary>
        /// Wraps the given DataTable itself rather than a copy, since ParseDataTable returns its
        /// argument; a byte[] column named shape gets no Column entry.
        /// </summary>
        public MemTable(DataTable dt)
        {
            Filename = null; // empty

            DataTable = ParseDataTable(dt, out var columns);
            _columns = columns;
            _fields = columns.Select(col => col.ToField()).ToList();
        }

        /// <summary>
        /// Constructs dataset directly from shape file
        /// </summary>
        /// <param name="dbfFileName"></param>
        public MemTable(string dbfFileName)
        {
            // Keeps the file path as Filename; ReadDbfFile sets DataTable.
            Filename = dbfFileName;
            // If reading fails, the exception reaches the caller and no table is made.
            ReadDbfFile(dbfFileName, out var columns);
            _columns = columns;
            _fields = columns.Select(col => col.ToField()).ToList();
        }

        /// <summary>
        /// Builds an empty DataTable from the given Column list, which is kept by reference;
        /// CreateDataTable then renames Root, Class and SubClass columns and sets
        /// FeatureColumnIndex on those same Column objects.
        /// </summary>
        public MemTable(string tableName, List<Column> columns)
        {
            Filename = tableName;

            _columns = columns;
            // _fields is made here, before CreateDataTable changes Name on these Column objects.
            _fields = columns.Select(col => col.ToField()).ToList();
            DataTable = CreateDataTable(tableName, columns);
        }

        public DataTable DataTable { get; internal set; }

        /// <summary>
        /// Appends one DataRow per reader row, copying each column from reader position
        /// DbColumnIndex to DataTable position FeatureColumnIndex with the reader method that
        /// matches ColumnType; SQL NULL becomes DBNull.Value. The reader is read to its end but not
        /// closed here, so the caller still owns it. Any exception, including the one thrown for an
        /// unsupported ColumnType, is logged and ends loading without reaching the caller: rows
        /// added before it stay, and the row being filled is dropped.
        /// </summary>
        public void Load(NpgsqlDataReader reader)
        {
            try
            {
                while (reader.Read())
                {
                    var dataRow = DataTable.NewRow();
                    foreach (var c in _columns)
                    {
                        switch (c.ColumnType)
                        {
                            case ColumnDataType.Int16:
                                dataRow[c.FeatureColumnIndex] = ReadNullableInt16(reader, c.DbColumnIndex);
                                break;
                            case ColumnDataType.Int32:
                                dataRow[c.FeatureColumnIndex] = ReadNullableInt32(reader, c.DbColumnIndex);
                                break;
                            case ColumnDataType.Single:
                                dataRow[c.FeatureColumnIndex] = ReadNullableFloat(reader, c.DbColumnIndex);
                                break;
                            case ColumnDataType.Double:
                                dataRow[c.FeatureColumnIndex] = ReadNullableDouble(reader, c.DbColumnIndex);
                                break;
                            case ColumnDataType.String:
                                dataRow[c.FeatureColumnIndex] = ReadNullableString(reader, c.DbColumnIndex);
                                break;
                            case ColumnDataType.Boolean:
                                dataRow[c.FeatureColumnIndex] = ReadNullableBoolean(reader, c.DbColumnIndex);
                                break;
                            case ColumnDataType.DateTime:
                                dataRow[c.FeatureColumnIndex] = ReadNullableDateTime(reader, c.DbColumnIndex);
                                break;
                            default:
                                throw new ApplicationException($"Unsupported ColumnType: {c.ColumnType}");
                        }
                    }
                    
                    // The row is added only after all its columns were filled, so a failure part
                    // way leaves no half-filled row in the table.
                    DataTable.Rows.Add(dataRow);
                }
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
        }

        /// <summary>
        /// Returns one descriptor per Column in _columns order, preceded by a colour column named #
        /// read from TableRow.Color when includeColorDescriptor is true. Columns whose names carry
        /// an attribute id get the attribute's Label as display name and an editable descriptor
        /// from dynamicFactory whose value comes from TableRow.DynamicAttributeViewModel; every
        /// other column gets the typed descriptor from GetDynamicPropertyDescriptor.
        /// </summary>
        public IList<PropertyDescriptor> CreatePropertyDescriptors(IDynamicFactory dynamicFactory, IDbSession dbSession, bool includeColorDescriptor = false)
        {
            var dynamicPropertyDescriptors = new List<PropertyDescriptor>();
            if (includeColorDescriptor)
            {
                dynamicPropertyDescriptors.Add(new DynamicPropertyDescriptor(
                    "#",
                    typeof(TableRow),
                    // ReSharper disable once SuspiciousTypeConversion.Global
                    typeof(System.Windows.Media.Color),
                    (x, _) => ((TableRow)x).Color, true));
            }

            foreach (var col in _columns)
            {
                // _CA_ is tried first; a name such as _SCA_12 does not match it, because its
                // second character is S, and falls through to the sub-class check. Example: _CA_42
                // gives metaId 42.
                if (IsClassAttributeKey(col.Name, out var metaId) || IsSubClassAttributeKey(col.Name, out metaId))
                {
                    var attributeDef = dbSession.DbFacade.Get<IAttributeDef>(metaId);
                    var name = attributeDef.Label; 
                    // Measured values keep the plain typed descriptor of the column instead of the
                    // attribute-based editor.
                    if (attributeDef.ZentafenDataType == ZentafenDataType.MEASUREDVALUE)
                    {
                        dynamicPropertyDescriptors.Add(GetDynamicPropertyDescriptor(col));
                        continue;
                    }

                    // Decimal maps to double?, Integer to int?, Date to DateTime?, and any other
                    // data type to string.
                    Type pdType;
                    if (attributeDef.ZentafenDataType == ZentafenDataType.Decimal)
                        pdType = typeof(double?);
                    else if (attributeDef.ZentafenDataType == ZentafenDataType.Integer)
                        pdType = typeof(int?);
                    else if (attributeDef.ZentafenDataType == ZentafenDataType.Date)
                        pdType = typeof(DateTime?);
                    else
                        pdType = typeof(string);
                    // metaId and col are declared inside the loop body, so each lambda keeps the
                    // values of its own column.
                    dynamicPropertyDescriptors.Add(dynamicFactory.CreateEditableDynamicPropertyDescriptor(
                        col.Name, name, typeof(TableRow),
                        pdType,
                        (x, _) => ((TableRow)x).DynamicAttributeViewModel(metaId, col.DbColumnIndex, true),
                        false));
                }
                else
                {
                    dynamicPropertyDescriptors.Add(GetDynamicPropertyDescriptor(col));
                }
            }
            return dynamicPropertyDescriptors;
        }

        /// <summary>
        /// Builds a descriptor whose getter calls TableRow.GetPwdValue(index) when isPwd is true
        /// and TableRow.GetValue&lt;T&gt;(index) otherwise; index is captured when the descriptor
        /// is made. It is virtual, so a derived table can supply other descriptors.
        /// </summary>
        internal virtual DynamicPropertyDescriptor CreateDynamicPropertyDescriptor<T>(string alias, string name, int index, bool isPwd = false)
        {
            if (isPwd)
            {
                return new DynamicPropertyDescriptor(
                    name,
                    alias,
                    typeof(TableRow),
                    typeof(T),
                    (x, _) => ((TableRow)x).GetPwdValue(index),
                    true);
            }

            return new DynamicPropertyDescriptor(
                name,
                alias,
                typeof(TableRow),
                typeof(T),
                (x, _) => ((TableRow)x).GetValue<T>(index),
                true);
        }

        /// <summary>
        /// Picks the nullable CLR type for the column's ColumnType, so Int32 gives int? and String
        /// gives string, and builds the descriptor under the column's alias and name; any type
        /// outside the seven handled here throws ArgumentOutOfRangeException.
        /// </summary>
        internal PropertyDescriptor GetDynamicPropertyDescriptor(Column column)
        {
            switch (column.ColumnType)
            {
                case ColumnDataType.Int16:
                    return GetDynamicPropertyDescriptor<short?>(column.AliasName, column.Name);
                case ColumnDataType.Int32:
                    return GetDynamicPropertyDescriptor<int?>(column.AliasName, column.Name);
                case ColumnDataType.Single:
                    return GetDynamicPropertyDescriptor<float?>(column.AliasName, column.Name);
                case ColumnDataType.Double:
                    return GetDynamicPropertyDescriptor<double?>(column.AliasName, column.Name);
                case ColumnDataType.String:
                    return GetDynamicPropertyDescriptor<string>(column.AliasName, column.Name);
                case ColumnDataType.DateTime:
                    return GetDynamicPropertyDescriptor<DateTime?>(column.AliasName, column.Name);
                case ColumnDataType.Boolean:
                    return GetDynamicPropertyDescriptor<bool?>(column.AliasName, column.Name);
                default:
                    throw new ArgumentOutOfRangeException($"ColumnType: {column.ColumnType} is not supported");
            }
        }

        /// <summary>
        /// A blank alias falls back to name. The position comes from GetFieldIndex(name), so it is
        /// the DbColumnIndex of the first Column with that name, or -1 when none matches, and it is
        /// also stored in Tag. MaxLength is set only for a positive length; the default of -1
        /// leaves it unset.
        /// </summary>
        internal DynamicPropertyDescriptor GetDynamicPropertyDescriptor<T>(
            string alias,
            string name,
            int length = -1,
            bool isPwd = false)
        {
            if (string.IsNullOrWhiteSpace(alias))
                alias = name;

            var index = GetFieldIndex(name);
            var descriptor = CreateDynamicPropertyDescriptor<T>(alias, name, index, isPwd);
            if (length > 0)
                descriptor.MaxLength = length;

            descriptor.Tag = index;

            return descriptor;
        }
        #region ITable Interface Members

        /// <summary>
        /// This is a custom special functions
        /// </summary>
        /// <param name="name"></param>
        /// <param name="useInternalName"></param>
        /// <returns></returns>
        public int GetFieldIndex(string name, bool useInternalName= false)
        {
            return _columns.FirstOrDefault(col => name == (!useInternalName ? col.Name : col.InternalName))?.DbColumnIndex??-1;
        }

        /// <summary>
        /// This is a custom special functions
        /// </summary>
        /// <returns></returns>
        public List<Column> GetSourceColumns()
        {
            return _columns;
        }

        /// <summary>
        /// Class attributes will have _CA_ prefixed by table export
        /// </summary>
        /// <returns></returns>
        public static bool IsClassAttributeKey(string field, out int metaId)
        {
            metaId = -1;
            if (!field.StartsWith("_CA_")) return false;
            metaId = int.Parse(field.Substring(4));
            return true;
        }

        /// <summary>
        /// Works like IsClassAttributeKey with the five-character prefix, so _SCA_5 gives metaId 5.
        /// </summary>
        public static bool IsSubClassAttributeKey(string field, out int metaId)
        {
            metaId = -1;
            // sub class attributes start with _SCA_
            if (!field.StartsWith("_SCA_")) return false;
            metaId = int.Parse(field.Substring(5));
            return true;
        }

        /// <summary>
        /// DataTable is assigned only after the whole file has been read. Any failure is logged and
        /// thrown on.
        /// </summary>
        private void ReadDbfFile(string dbfFileName, out List<Column> columns)
        {
            columns = new List<Column>();

            try
            {
                var fileReader = new DbaseFileReader(dbfFileName);
                var fileHeader = fileReader.GetHeader();
                DataColumn dataColumn;
                // Add columns to schema
                var dataTable = new DataTable();
                for (var i = 0; i < fileHeader.NumFields; i++)
                {
                    // Get column info
                    var field = fileHeader.Fields[i];
                    // Add column to schema
                    dataColumn = new DataColumn(field.Name, field.Type);
                    if (dataColumn.DataType == typeof(string))
                        dataColumn.MaxLength = field.Length;
                    dataTable.Columns.Add(dataColumn);

                    columns.Add(new Column()
                    {
                        Name = dataColumn.ColumnName,
                        AliasName = dataColumn.Caption,
                    }.SetColumnDataType(dataColumn.DataType));
                }

                // Add data to table
                var enumerator = fileReader.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var current = (System.Collections.ArrayList)enumerator.Current;
                    var newRow = dataTable.NewRow();
                    for (var i = 0; i < fileHeader.NumFields; i++)
                        newRow[i] = current[i] ?? DBNull.Value;
                    dataTable.Rows.Add(newRow);
                }
                DataTable = dataTable;
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Each ReadNullable helper returns DBNull.Value for a SQL NULL and otherwise the boxed
        /// value from its typed getter; that getter throws if the stored type does not fit, and
        /// Load catches it.
        /// </summary>
        private static object ReadNullableInt16(IDataRecord reader, int index)
        {
            return !reader.IsDBNull(index) ? reader.GetInt16(index) : DBNull.Value;
        }

        private static object ReadNullableInt32(IDataRecord reader, int index)
        {
            return !reader.IsDBNull(index) ? reader.GetInt32(index) : DBNull.Value;
        }

        private static object ReadNullableFloat(IDataRecord reader, int index)
        {
            return !reader.IsDBNull(index) ? reader.GetFloat(index) : DBNull.Value;
        }

        private static object ReadNullableDouble(IDataRecord reader, int index)
        {
            return !reader.IsDBNull(index) ? reader.GetDouble(index) : DBNull.Value;
        }

        private static object ReadNullableString(IDataRecord reader, int index)
        {
            return !reader.IsDBNull(index) ? reader.GetString(index) : DBNull.Value;
        }

        private static object ReadNullableBoolean(IDataRecord reader, int index)
        {
            return !reader.IsDBNull(index) ? reader.GetBoolean(index) : DBNull.Value;
        }

        private static object ReadNullableDateTime(IDataRecord reader, int index)
        {
            return !reader.IsDBNull(index) ? reader.GetDateTime(index) : DBNull.Value;
        }

        /// <summary>
        /// Open and the editing and saving members down to get_RowIsModified never touch DataTable
        /// and each returns false; data changes only through the DataTable property, Load or the
        /// constructors.
        /// </summary>
        public bool Open(string dbfFilename, ICallback cBack = null)
        {
            return false;
        }

        /// <summary>
        /// Records tableName as Filename, yet still returns false and leaves DataTable as it is.
        /// </summary>
        public bool CreateNew(string tableName)
        {
            Filename = tableName;
            return false;
        }

        public bool SaveAs(string dbfFilename, ICallback cBack = null)
        {
            return false;
        }

        public bool Close()
        {
            return false;
        }

        public bool EditClear()
        {
            return false;
        }

        public bool EditInsertField(Field field, ref int fieldIndex, ICallback cBack = null)
        {
            return false;
        }

        public bool EditReplaceField(int fieldIndex, Field newField, ICallback cBack = null)
        {
            return false;
        }

        public bool EditDeleteField(int fieldIndex, ICallback cBack = null)
        {
            return false;
        }

        public bool EditInsertRow(ref int rowIndex)
        {
            return false;
        }
        public bool EditCellValue(int fieldIndex, int rowIndex, object newVal)
        {
            return false;
        }

        public bool StartEditingTable(ICallback cBack = null)
        {
            return false;
        }

        public bool StopEditingTable(bool applyChanges = true, ICallback cBack = null)
        {
            return false;
        }

        public bool EditDeleteRow(int rowIndex)
        {
            return false;
        }

        public bool Save(ICallback cBack = null)
        {
            return false;
        }

        public bool ParseExpression(string expression, ref string errorString)
        {
            return false;
        }

        public bool get_RowIsModified(int rowIndex)
        {
            return false;
        }

        public int NumRows => DataTable.Rows.Count;

        /// <summary>
        /// Leaves out a column only when it is both named shape and of type byte[], as
        /// ParseDataTable does, so for a wrapped DataTable this equals the number of Column
        /// entries. Example: columns id, name and a byte[] shape give 2, while a string column
        /// named shape is counted.
        /// </summary>
        public int NumFields => GetNonGeometryColumnCount(DataTable.Columns);

        private static int GetNonGeometryColumnCount(DataColumnCollection columns)
        {
            return columns.Cast<DataColumn>().Count(dataColumn => dataColumn.ColumnName != "shape" || dataColumn.DataType.Name != "Byte[]");
        }

        /// <summary>
        /// No joins exist for this table: the join getters return empty strings, -1 or false, and
        /// IsJoined and JoinCount are fixed at false and 0.
        /// </summary>
        public string get_JoinOptions(int joinIndex)
        {
            return "";
        }

        public string get_JoinFields(int joinIndex)
        {
            return "";
        }

        public int get_FieldJoinIndex(int fieldIndex)
        {
            return -1;
        }

        public bool get_FieldIsJoined(int fieldIndex)
        {
            return false;
        }

        public string get_JoinToField(int joinIndex)
        {
            return "";
        }

        public string get_JoinFromField(int joinIndex)
        {
            return "";
        }

        public string get_JoinFilename(int joinIndex)
        {
            return "";
        }

        /// <summary>
        /// Returns -1 for every name; GetFieldIndex is the member that searches the columns by
        /// name.
        /// </summary>
        public int get_FieldIndexByName(string fieldName)
        {
            return -1;
        }

        /// <summary>
        /// Query and TestExpression evaluate nothing, return false and leave result and errorString
        /// as passed in.
        /// </summary>
        public bool Query(string expression, ref object result, ref string errorString)
        {
            return false;
        }

        public bool TestExpression(string expression, tkValueType returnType, ref string errorString)
        {
            return false;
        }

        /// <summary>
        /// The statistics members ignore the data: mean and standard deviation are 0.0, and minimum
        /// and maximum are null.
        /// </summary>
        public double get_StandardDeviation(int fieldIndex)
        {
            return 0.0;
        }

        public double get_MeanValue(int fieldIndex)
        {
            return 0.0;
        }

        public object get_MaxValue(int fieldIndex)
        {
            return null;
        }

        public object get_MinValue(int fieldIndex)
        {
            return null;
        }

        /// <summary>
        ///   <para>Provides a description for the error by passing an error code.</para>
        /// </summary>
        /// <param name="errorCode">The error code. If its value is negative, the description provided by MapWinGIS.DBF itself will be given. Otherwise, the description is given by MapWinGIS Utility Object.</param>
        /// <returns>The string value of the error.</returns>
        public string get_ErrorMsg(int errorCode)
        {
            return "";
        }

        public bool Calculate(string expression, int rowIndex, out object result, out string errorString)
        {
            result = null;
            errorString = null;
            return false;
        }

        public int EditAddField(string name, FieldType type, int precision, int width)
        {
            return -1;
        }
        public bool Join(Table table2, string field1, string field2)
        {
            return false;
        }

        public bool Join2(Table table2, string field1, string field2, string filenameToReopen, string joinOptions)
        {
            return false;
        }

        public bool StopJoin(int joinIndex)
        {
            return false;
        }

        public void StopAllJoins()
        {
        }

        public bool TryJoin(Table table2, string fieldTo, string fieldFrom, out int rowCount, out int joinRowCount)
        {
            rowCount = -1;
            joinRowCount = 0;
            return false;
        }

        public bool Join3(Table table2, string field1, string field2, string filenameToReopen, string JoinOptions,
            string[] fieldList)
        {
            return false;
        }

        /// <summary>
        /// Rows are addressed by position in DataTable.Rows. For the tableName constructor the
        /// names line up because CreateDataTable copies each renamed DataColumn name back into its
        /// Column.
        /// </summary>
        public object get_CellValue(int fieldIndex, int rowIndex)
        {
            // fieldIndex follows _fields. The cell is found by column name, so a "shape" column
            // kept in DataTable does not shift it.
            return DataTable.Rows[rowIndex][_columns[fieldIndex].Name];
        }

        /// <summary>
        /// Returns the Field built at construction for the same position as _columns[fieldIndex];
        /// an index outside the list throws ArgumentOutOfRangeException.
        /// </summary>
        public Field get_Field(int fieldIndex)
        {
            return _fields[fieldIndex];
        }

        /// <summary>
        /// Serialize returns an empty string and Deserialize ignores its input, so no table state
        /// survives a round trip.
        /// </summary>
        public string Serialize()
        {
            return "";
        }

        public void Deserialize(string newVal)
        {
        }

        public bool Dump(string dbfFilename, ICallback cBack = null)
        {
            return false;
        }

        /// <summary>
        /// Set by the dbf and tableName constructors and by CreateNew; null for a wrapped
        /// DataTable.
        /// </summary>
        public string Filename { get; private set; }

        public bool EditingTable => false;

        public int LastErrorCode => 0;

        public string CdlgFilter => "";

        public ICallback GlobalCallback { get; set; }

        public void ClearCache()
        {
        }

        public string Key { get; set; }

        public bool IsJoined => false;

        public int JoinCount => 0;

        #endregion


        /// <summary>
        /// Returns dt itself, so the table stays shared with the caller, and builds one Column per
        /// DataColumn with its name, caption as alias and ColumnDataType from its CLR type.
        /// Example: columns id (int), shape (byte[]) and name (string) give Columns for id and name
        /// only, while DataTable still holds all three.
        /// </summary>
        private static System.Data.DataTable ParseDataTable(DataTable dt, out List<Column> columns)
        {
            columns = new List<Column>();
            foreach (DataColumn dataColumn in dt.Columns)
            {
                if(dataColumn.ColumnName == "shape" && dataColumn.DataType.Name == "Byte[]")
                {
                    // skip shape column, this column won't carry data when datat table under living in-memory
                    continue;
                }

                columns.Add(new Column()
                {
                    Name = dataColumn.ColumnName,
                    AliasName = dataColumn.Caption,
                }.SetColumnDataType(dataColumn.DataType));
            }
            return dt;
        }

        /// <summary>
        /// Creates one DataColumn per Column, in list order, with the Column's Type and its name as
        /// Caption, so the caption keeps the name as given even after the renaming below. A
        /// duplicate final column name makes Columns.Add throw DuplicateNameException.
        /// </summary>
        private static System.Data.DataTable CreateDataTable(string tableName, List<Column> columns)
        {
            var dataTable = new System.Data.DataTable(tableName);
            foreach (var col in columns)
            {
                var dataColumn = new DataColumn(col.Name, col.Type)
                {
                    Caption = col.Name
                };
                // Root columns get SpecialChar in front, Class and SubClass columns take the key
                // from TableFieldKeys for their MetaId, and any other AttributeType keeps its
                // name; each new name is written back into the Column so that lookups by Name
                // match the DataTable.
                switch (col.AttributeType)
                {
                    case AttributeType.Root:
                        dataColumn.ColumnName = SpecialChar + col.Name;
                        col.Name = dataColumn.ColumnName;
                        break;
                    case AttributeType.Class:
                        dataColumn.ColumnName = TableFieldKeys.GetClassAttributeKey(col.MetaId);
                        col.Name = dataColumn.ColumnName;
                        break;
                    case AttributeType.SubClass:
                        dataColumn.ColumnName = TableFieldKeys.GetSubclassAttributeKey(col.MetaId);
                        col.Name = dataColumn.ColumnName;
                        break;
                }
                // Read before Add, so it equals the column's position: the first column gets 0,
                // the second 1, and so on.
                col.FeatureColumnIndex = dataTable.Columns.Count;
                dataTable.Columns.Add(dataColumn);
            }

            return dataTable;
        }
    }
}
