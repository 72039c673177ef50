// Stand-in for the MapWinGIS engine (an ActiveX control no registry serves): fields and attribute
// tables. A table keeps its fields and cell values as the code puts them in; .dbf reading and
// writing hand on to NetTopologySuite.IO.Esri.Shapefile. Expressions are not evaluated: those
// calls find nothing and report no error. It draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;

namespace MapWinGIS
{
    public class IField
    {
        public string Name { get; set; } = "";
        public string Alias { get; set; } = "";
        public FieldType Type { get; set; }
        public int Width { get; set; } = 10;
        public int Precision { get; set; }
        public string Key { get; set; } = "";
        public Field Clone() => new FieldClass { Name = Name, Alias = Alias, Type = Type, Width = Width, Precision = Precision, Key = Key };
    }
    public class Field : IField { }
    public class FieldClass : Field { }

    /// <summary>Gives COM indexed properties (sf.Shape[i], tbl.CellValue[f, r]) their C# form.</summary>
    public sealed class ComIndexer<TKey, TValue>
    {
        private readonly Func<TKey, TValue> get;
        private readonly Action<TKey, TValue> set;
        public ComIndexer(Func<TKey, TValue> get, Action<TKey, TValue> set = null) { this.get = get; this.set = set; }
        public TValue this[TKey key] { get => get(key); set => set?.Invoke(key, value); }
    }

    public sealed class ComIndexer<TKey1, TKey2, TValue>
    {
        private readonly Func<TKey1, TKey2, TValue> get;
        private readonly Action<TKey1, TKey2, TValue> set;
        public ComIndexer(Func<TKey1, TKey2, TValue> get, Action<TKey1, TKey2, TValue> set = null) { this.get = get; this.set = set; }
        public TValue this[TKey1 key1, TKey2 key2] { get => get(key1, key2); set => set?.Invoke(key1, key2, value); }
    }

    public class Table : ITable
    {
        internal readonly List<Field> Fields = new List<Field>();
        internal readonly List<List<object>> Rows = new List<List<object>>();

        public Table()
        {
            CellValue = new ComIndexer<int, int, object>(get_CellValue, (f, r, v) => EditCellValue(f, r, v));
            Field = new ComIndexer<int, Field>(get_Field);
            FieldIndexByName = new ComIndexer<string, int>(get_FieldIndexByName);
        }

        public ComIndexer<int, int, object> CellValue { get; }
        public ComIndexer<int, Field> Field { get; }
        public ComIndexer<string, int> FieldIndexByName { get; }
        public int NumRows => Rows.Count;
        public int NumFields => Fields.Count;
        public string Filename { get; private set; } = "";
        public bool EditingTable { get; private set; }
        public int LastErrorCode { get; private set; }
        public string CdlgFilter => "dBase Files (*.dbf)|*.dbf";
        /// <summary>
        /// Neither this callback nor any cBack argument is ever called here, so no progress or
        /// error reports reach it; MapWinGIS reports progress and errors through them.
        /// </summary>
        public ICallback GlobalCallback { get; set; }
        public string Key { get; set; } = "";
        public bool IsJoined => false;
        public int JoinCount => 0;

        public bool CreateNew(string dbfFilename)
        {
            Fields.Clear(); Rows.Clear();
            Filename = dbfFilename ?? "";
            EditingTable = true;
            return true;
        }

        /// <summary>Reads the fields and records of a .dbf file.</summary>
        public bool Open(string dbfFilename, ICallback cBack = null)
        {
            try
            {
                using var reader = new DbfReader(dbfFilename, Encoding.UTF8);
                CreateNew(dbfFilename);
                EditingTable = false;
                foreach (var f in reader.Fields)
                    Fields.Add(new FieldClass { Name = f.Name, Width = f.Length, Precision = f.NumericScale, Type = ToFieldType(f) });
                foreach (var record in reader)
                    Rows.Add(Fields.Select(f => record[f.Name]).ToList());
                return true;
            }
            catch (Exception) { LastErrorCode = 1; return false; }
        }

        private static FieldType ToFieldType(DbfField f) => f switch
        {
            DbfCharacterField => FieldType.STRING_FIELD,
            DbfLogicalField => FieldType.BOOLEAN_FIELD,
            DbfDateField => FieldType.DATE_FIELD,
            _ when f.NumericScale == 0 && f.FieldType == DbfType.Numeric => FieldType.INTEGER_FIELD,
            _ => FieldType.DOUBLE_FIELD
        };

        internal List<DbfField> ToDbfFields() => Fields.Select(f => f.Type switch
        {
            FieldType.STRING_FIELD => (DbfField)new DbfCharacterField(f.Name, Math.Max(f.Width, 1)),
            FieldType.INTEGER_FIELD => new DbfNumericInt32Field(f.Name),
            FieldType.BOOLEAN_FIELD => new DbfLogicalField(f.Name),
            FieldType.DATE_FIELD => new DbfDateField(f.Name),
            _ => new DbfNumericDoubleField(f.Name, Math.Max(f.Width, 1), f.Precision)
        }).ToList();

        internal Dictionary<string, object> RowValues(int row) => Fields.Select((f, i) => (f.Name, v: Rows[row][i])).ToDictionary(t => t.Name, t => t.v is DBNull ? null : t.v);

        public bool SaveAs(string dbfFilename, ICallback cBack = null)
        {
            try
            {
                using (var writer = new DbfWriter(dbfFilename, ToDbfFields(), Encoding.UTF8))
                    for (int r = 0; r < Rows.Count; r++) writer.Write(RowValues(r));
                Filename = dbfFilename;
                return true;
            }
            catch (Exception) { LastErrorCode = 1; return false; }
        }

        public bool Save(ICallback cBack = null) => !string.IsNullOrEmpty(Filename) && SaveAs(Filename, cBack);
        public bool Dump(string dbfFilename, ICallback cBack = null) => SaveAs(dbfFilename, cBack);
        public bool Close() { Fields.Clear(); Rows.Clear(); EditingTable = false; return true; }
        public bool EditClear() { Rows.Clear(); return true; }
        public bool StartEditingTable(ICallback cBack = null) { EditingTable = true; return true; }
        /// <summary>
        /// applyChanges is ignored: nothing is written to the file and no edits are undone, while
        /// MapWinGIS saves the changes to disk when it is true.
        /// </summary>
        public bool StopEditingTable(bool applyChanges = true, ICallback cBack = null) { EditingTable = false; return true; }
        public void ClearCache() { }

        public bool EditInsertField(Field field, ref int fieldIndex, ICallback cBack = null)
        {
            fieldIndex = Math.Clamp(fieldIndex, 0, Fields.Count);
            Fields.Insert(fieldIndex, field);
            foreach (var row in Rows) row.Insert(fieldIndex, null);
            return true;
        }

        public int EditAddField(string name, FieldType type, int precision, int width)
        {
            int index = Fields.Count;
            EditInsertField(new FieldClass { Name = name, Type = type, Precision = precision, Width = width }, ref index);
            return index;
        }

        public bool EditReplaceField(int fieldIndex, Field newField, ICallback cBack = null)
        {
            if (fieldIndex < 0 || fieldIndex >= Fields.Count) return false;
            Fields[fieldIndex] = newField;
            return true;
        }

        public bool EditDeleteField(int fieldIndex, ICallback cBack = null)
        {
            if (fieldIndex < 0 || fieldIndex >= Fields.Count) return false;
            Fields.RemoveAt(fieldIndex);
            foreach (var row in Rows) row.RemoveAt(fieldIndex);
            return true;
        }

        public bool EditInsertRow(ref int rowIndex)
        {
            rowIndex = Math.Clamp(rowIndex, 0, Rows.Count);
            Rows.Insert(rowIndex, Fields.Select(_ => (object)null).ToList());
            return true;
        }

        public bool EditDeleteRow(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= Rows.Count) return false;
            Rows.RemoveAt(rowIndex);
            return true;
        }

        public bool EditCellValue(int fieldIndex, int rowIndex, object newVal)
        {
            if (fieldIndex < 0 || fieldIndex >= Fields.Count || rowIndex < 0 || rowIndex >= Rows.Count) return false;
            Rows[rowIndex][fieldIndex] = newVal;
            return true;
        }

        public object get_CellValue(int fieldIndex, int rowIndex) =>
            fieldIndex >= 0 && fieldIndex < Fields.Count && rowIndex >= 0 && rowIndex < Rows.Count ? Rows[rowIndex][fieldIndex] : null;
        public Field get_Field(int fieldIndex) => fieldIndex >= 0 && fieldIndex < Fields.Count ? Fields[fieldIndex] : null;
        public int get_FieldIndexByName(string fieldName) => Fields.FindIndex(f => string.Equals(f.Name, fieldName, StringComparison.OrdinalIgnoreCase));
        /// <summary>
        /// Always false here, even after an edit; MapWinGIS tracks which rows have changed.
        /// </summary>
        public bool get_RowIsModified(int rowIndex) => false;
        /// <summary>
        /// Gives only "Error" plus the number; MapWinGIS returns a text that describes the code.
        /// </summary>
        public string get_ErrorMsg(int errorCode) => errorCode == 0 ? "No Error" : "Error " + errorCode;

        private IEnumerable<double> Numbers(int fieldIndex) =>
            Rows.Select(r => r[fieldIndex]).Where(v => v is IConvertible && v is not string && v is not DBNull).Select(Convert.ToDouble);
        public object get_MinValue(int fieldIndex) => Rows.Select(r => r[fieldIndex]).Where(v => v != null && v is not DBNull).Min();
        public object get_MaxValue(int fieldIndex) => Rows.Select(r => r[fieldIndex]).Where(v => v != null && v is not DBNull).Max();
        public double get_MeanValue(int fieldIndex) => Numbers(fieldIndex).DefaultIfEmpty().Average();
        public double get_StandardDeviation(int fieldIndex)
        {
            var values = Numbers(fieldIndex).ToList();
            if (values.Count == 0) return 0;
            double mean = values.Average();
            return Math.Sqrt(values.Sum(v => (v - mean) * (v - mean)) / values.Count);
        }

        public bool ParseExpression(string expression, ref string errorString)
        {
            var parsed = new ExpressionClass();
            bool ok = parsed.ParseForTable(expression, this);
            errorString = parsed.LastErrorMessage;
            return ok;
        }

        /// <summary>The indices of the rows for which the expression is true (an int[]); false when it does not parse.</summary>
        public bool Query(string expression, ref object result, ref string errorString)
        {
            var parsed = new ExpressionClass();
            result = null;
            if (!parsed.ParseForTable(expression, this)) { errorString = parsed.LastErrorMessage; return false; }
            var rows = new List<int>();
            for (int i = 0; i < NumRows; i++)
                if (parsed.CalculateForTableRow2(i, out var value) && value is true) rows.Add(i);
            result = rows.ToArray();
            errorString = "";
            return true;
        }
        /// <summary>
        /// Always true with an empty errorString, without parsing anything; MapWinGIS checks the
        /// syntax and the result type.
        /// </summary>
        public bool TestExpression(string expression, tkValueType returnType, ref string errorString) { errorString = ""; return true; }
        public bool Calculate(string expression, int rowIndex, out object result, out string errorString)
        {
            var parsed = new ExpressionClass();
            result = null;
            bool ok = parsed.ParseForTable(expression, this) && parsed.CalculateForTableRow2(rowIndex, out result);
            errorString = parsed.LastErrorMessage;
            return ok;
        }

        /// <summary>
        /// The Join methods return true but add no fields and change no rows, so IsJoined stays
        /// false; MapWinGIS appends the other table's fields, matching rows on the two key fields.
        /// </summary>
        public bool Join(Table table2, string field1, string field2) => true;
        public bool Join2(Table table2, string field1, string field2, string filenameToReopen, string joinOptions) => true;
        public bool Join3(Table table2, string field1, string field2, string filenameToReopen, string joinOptions, string[] fieldList) => true;
        /// <summary>
        /// Reports zero rows on both sides and success, without comparing the tables.
        /// </summary>
        public bool TryJoin(Table table2, string fieldTo, string fieldFrom, out int rowCount, out int joinRowCount) { rowCount = joinRowCount = 0; return true; }
        public bool StopJoin(int joinIndex) => false;
        public void StopAllJoins() { }
        public string get_JoinOptions(int joinIndex) => "";
        public string get_JoinFields(int joinIndex) => "";
        public int get_FieldJoinIndex(int fieldIndex) => -1;
        public bool get_FieldIsJoined(int fieldIndex) => false;
        public string get_JoinToField(int joinIndex) => "";
        public string get_JoinFromField(int joinIndex) => "";
        public string get_JoinFilename(int joinIndex) => "";
        /// <summary>
        /// Gives an empty string, and Deserialize ignores its input; MapWinGIS writes the table's
        /// settings to a string and reads them back.
        /// </summary>
        public string Serialize() => "";
        public void Deserialize(string newVal) { }
    }
    public class TableClass : Table { }
}
