/*
 * Presents a MapWinGIS attribute table through ITable, whether it was built from a shapefile, from
 * an OGR layer's buffer shapefile or from a bare table, and forwards almost every member to the
 * table that the Table property resolves. When a shapefile is present its table is used; otherwise
 * the table passed in is. When the source object is a COM object, a constructor takes a COM
 * interface pointer on it, and an OGR datasource gets a separate pointer. Dispose releases these
 * pointers and closes the datasource only when its release count reaches zero. A few members
 * return fixed results instead of forwarding: Open and CreateNew report false, and IsJoined is
 * false.
 */
using Zentafen.Db.Common;
using Zentafen.Map.Interfaces;
using Zentafen.SystemUtils;
using MapWinGIS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Zentafen.Map.Entities
{
    public class TableSource : ITable, IDisposable
    {
        /// <summary>
        /// Table given directly to a constructor; Table only falls back to it when Shapefile is
        /// null or has no table, which holds for the two ITable constructors.
        /// </summary>
        private ITable _table;
        /// <summary>
        /// Only read by Filename, as a fallback source name when the table's own filename is blank.
        /// </summary>
        private IFeatureLayer _featureLayer;
        /// <summary>
        /// Kept so that Dispose can Close the datasource once its COM reference count drops to
        /// zero.
        /// </summary>
        private IOgrDatasource _ogrDatasource;
        private bool _disposed = false;
        /// <summary>
        /// Interface pointer from Marshal.GetComInterfaceForObject, which adds a COM reference that
        /// Dispose releases; it stays zero when the source is null or not a COM object.
        /// </summary>
        private IntPtr _pUnk;
        private IntPtr _pUnkOgrDatasource;

        public TableSource(IShapefile shapefile)
        {
            Shapefile = shapefile;
            // CellValue is null only in this constructor, when no shapefile is given; the other
            // constructors always create it.
            CellValue = Shapefile != null ? new CellValue(Shapefile.Table) : null;

            // A missing table is only logged; construction goes on and the null-tolerant members
            // return defaults.
            if (Table == null)
            {
                Kernel32.DebugLog("TableSource.Table is null");
            }

            // For a null or non-COM source _pUnk stays zero, so Dispose neither releases a pointer
            // nor clears the stored references.
            if (Shapefile == null || !Marshal.IsComObject(Shapefile))
            {
                return;
            }

            _pUnk = Marshal.GetComInterfaceForObject(Shapefile, typeof(IShapefile));
        }

        public TableSource(IOgrLayer ogrLayer, IOgrDatasource ogrDatasource = null)
        {
            OgrLayer = ogrLayer;
            SetOgrDatasource(ogrDatasource);
            // The layer's buffer becomes Shapefile, so reads, edits and Save go through the
            // buffer's table rather than a stored one.
            Shapefile = ogrLayer.GetBuffer();
            CellValue = new CellValue(Shapefile.Table);

            if (Table == null)
            {
                Kernel32.DebugLog("TableSource.Table is null");
            }

            if (OgrLayer == null || !Marshal.IsComObject(OgrLayer))
            {
                return;
            }

            // The pointer is taken on the layer itself, not on the buffer shapefile.
            _pUnk = Marshal.GetComInterfaceForObject(OgrLayer, typeof(IOgrLayer));
        }

        public TableSource(ITable table, IFeatureLayer featureLayer = null)
        {
            _table = table;
            CellValue = new CellValue(table);
            _featureLayer = featureLayer;

            if (Table == null)
            {
                Kernel32.DebugLog("TableSource.Table is null");
            }

            if (Table == null || !Marshal.IsComObject(Table))
            {
                return;
            }

            _pUnk = Marshal.GetComInterfaceForObject(Table, typeof(ITable));
        }

        public TableSource(ITable table, IOgrDatasource ogrDatasource)
        {
            _table = table;
            CellValue = new CellValue(table);
            SetOgrDatasource(ogrDatasource);

            if (Table == null)
            {
                Kernel32.DebugLog("TableSource.Table is null");
            }

            if (Table == null || !Marshal.IsComObject(Table))
            {
                return;
            }

            _pUnk = Marshal.GetComInterfaceForObject(Table, typeof(ITable));
        }

        public IShapefile Shapefile { get; private set; }
        public IOgrLayer OgrLayer { get; private set; }
        /// <summary>
        /// Resolution order: Shapefile.Table when Shapefile and its table are non-null, otherwise
        /// _table, otherwise null.
        /// </summary>
        public ITable Table => Shapefile?.Table ?? _table;

        public void RefreshExtents()
        {
            Shapefile?.RefreshExtents();
        }

        public int EditAddShape(Shape shape)
        {
            // -1 signals that there is no shapefile to add the shape to.
            return Shapefile?.EditAddShape(shape) ?? -1;
        }

        /// <summary>
        /// These properties return 0, false or null when there is no table instead of throwing.
        /// </summary>
        public int NumRows => Table?.NumRows ?? 0;
        public int NumFields => Table?.NumFields ?? 0;
        public bool EditingTable => Table?.EditingTable ?? false;
        public int LastErrorCode => Table?.LastErrorCode ?? 0;
        public string CdlgFilter => Table?.CdlgFilter;

        public ICallback GlobalCallback
        {
            get => Table?.GlobalCallback;
            set
            {
                if (Table != null)
                {
                    Table.GlobalCallback = value;
                }
            }
        }

        public string Key
        {
            get => Table?.Key;
            set
            {
                if (Table != null)
                {
                    Table.Key = value;
                }
            }
        }

        /// <summary>
        /// Always false, even when JoinCount is above zero.
        /// </summary>
        public bool IsJoined => false;
        public int JoinCount => Table?.JoinCount ?? 0;


        /// <summary>
        /// Example: when Table.Filename is empty or whitespace, the feature layer's data source
        /// name is returned; when both are missing the result is null.
        /// </summary>
        public string Filename => string.IsNullOrWhiteSpace(Table?.Filename) ? _featureLayer?.GetDataSource() : Table?.Filename;

        /// <summary>
        /// Open and CreateNew do nothing and always report failure.
        /// </summary>
        public bool Open(string dbfFilename, ICallback cBack = null)
        {
            return false;
        }

        public bool CreateNew(string dbfFilename)
        {
            return false;
        }

        public bool SaveAs(string dbfFilename, ICallback cBack = null)
        {
            return Table.SaveAs(dbfFilename, cBack);
        }

        public bool Close()
        {
            if (Table != null && Shapefile != null)
            {
                // The && short-circuits, so when Table.Close returns false the shapefile is left
                // open.
                return Table.Close() && Shapefile.Close();
            }
            // Without a shapefile only the table is closed; with no table the result is false.
            return Table?.Close() ?? false;
        }

        public bool EditClear()
        {
            return Table?.EditClear() ?? false;
        }

        public bool EditInsertField(Field field, ref int fieldIndex, ICallback cBack = null)
        {
            // From here on, forwarding methods that use Table without a null check throw
            // NullReferenceException when there is no table.
            return Table.EditInsertField(field, ref fieldIndex, cBack);
        }

        public bool EditReplaceField(int fieldIndex, Field newField, ICallback cBack = null)
        {
            return Table.EditReplaceField(fieldIndex, newField, cBack);
        }

        public bool EditDeleteField(int fieldIndex, ICallback cBack = null)
        {
            return Table.EditDeleteField(fieldIndex, cBack);
        }

        public bool EditInsertRow(ref int rowIndex)
        {
            return Table.EditInsertRow(ref rowIndex);
        }

        public bool EditCellValue(int fieldIndex, int rowIndex, object newVal)
        {
            return Table.EditCellValue(fieldIndex, rowIndex, newVal);
        }

        public bool StartEditingTable(ICallback cBack = null)
        {
            return Table.StartEditingTable(cBack);
        }

        public bool StopEditingTable(bool applyChanges = true, ICallback cBack = null)
        {
            return Table.StopEditingTable(applyChanges, cBack);
        }

        public bool EditDeleteRow(int rowIndex)
        {
            return Table.EditDeleteRow(rowIndex);
        }

        public bool Save(ICallback cBack = null)
        {
            // With a shapefile its parameterless Save is used and cBack is not passed on; the
            // table's Save runs only when Shapefile is null.
            return Shapefile?.Save() ?? Table.Save(cBack);
        }

        public bool ParseExpression(string expression, ref string errorString)
        {
            return Table.ParseExpression(expression, ref errorString);
        }

        public bool Query(string expression, ref object result, ref string errorString)
        {
            return Table.Query(expression, ref result, ref errorString);
        }

        public bool TestExpression(string expression, tkValueType returnType, ref string errorString)
        {
            return Table.TestExpression(expression, returnType, ref errorString);
        }

        public bool Calculate(string expression, int rowIndex, out object result, out string errorString)
        {
            return Table.Calculate(expression, rowIndex, out result, out errorString);
        }

        public int EditAddField(string name, FieldType type, int precision, int width)
        {
            return Table.EditAddField(name, type, precision, width);
        }

        public bool Join(Table table2, string field1, string field2)
        {
            return Table.Join(table2, field1, field2);
        }

        public bool Join2(Table table2, string field1, string field2, string filenameToReopen, string joinOptions)
        {
            return Table.Join2(table2, field1, field2, filenameToReopen, joinOptions);
        }

        public bool StopJoin(int joinIndex)
        {
            return Table.StopJoin(joinIndex);
        }

        public void StopAllJoins()
        {
            Table.StopAllJoins();
        }

        public string Serialize()
        {
            return Table?.Serialize();
        }

        public void Deserialize(string newVal)
        {
            Table?.Deserialize(newVal);
        }

        public bool TryJoin(Table table2, string fieldTo, string fieldFrom, out int rowCount, out int joinRowCount)
        {
            return Table.TryJoin(table2, fieldTo, fieldFrom, out rowCount, out joinRowCount);
        }

        public bool Join3(Table table2, string field1, string field2, string filenameToReopen, string joinOptions, string[] fieldList)
        {
            return Table.Join3(table2, field1, field2, filenameToReopen, joinOptions, fieldList);
        }

        public bool Dump(string dbfFilename, ICallback cBack = null)
        {
            return Table.Dump(dbfFilename, cBack);
        }

        public void ClearCache()
        {
            Table?.ClearCache();
        }

        public bool get_RowIsModified(int rowIndex)
        {
            return Table.get_RowIsModified(rowIndex);
        }

        public string get_JoinOptions(int joinIndex)
        {
            return Table.get_JoinOptions(joinIndex);
        }

        public string get_JoinFields(int joinIndex)
        {
            return Table.get_JoinFields(joinIndex);
        }

        public int get_FieldJoinIndex(int fieldIndex)
        {
            return Table.get_FieldJoinIndex(fieldIndex);
        }

        public bool get_FieldIsJoined(int fieldIndex)
        {
            return Table.get_FieldIsJoined(fieldIndex);
        }

        public string get_JoinToField(int joinIndex)
        {
            return Table.get_JoinToField(joinIndex);
        }

        public string get_JoinFromField(int joinIndex)
        {
            return Table.get_JoinFromField(joinIndex);
        }

        public string get_JoinFilename(int joinIndex)
        {
            return Table.get_JoinFilename(joinIndex);
        }

        public int get_FieldIndexByName(string fieldName)
        {
            return Table.get_FieldIndexByName(fieldName);
        }

        public double get_StandardDeviation(int fieldIndex)
        {
            return Table.get_StandardDeviation(fieldIndex);
        }

        public double get_MeanValue(int fieldIndex)
        {
            return Table.get_MeanValue(fieldIndex);
        }

        public object get_MaxValue(int fieldIndex)
        {
            return Table.get_MaxValue(fieldIndex);
        }

        public object get_MinValue(int fieldIndex)
        {
            return Table.get_MinValue(fieldIndex);
        }

        public string get_ErrorMsg(int errorCode)
        {
            return Table.get_ErrorMsg(errorCode);
        }

        public object get_CellValue(int fieldIndex, int rowIndex)
        {
            return Table.get_CellValue(fieldIndex, rowIndex);
        }

        public CellValue CellValue { get; }
        
        /// <summary>
        /// A new ComIndexer is built on each access; it only wraps get_Field, so indexing calls
        /// through to the table.
        /// </summary>
        public ComIndexer<int, Field> Field => new ComIndexer<int, Field>(get_Field);

        public Field get_Field(int fieldIndex)
        {
            return Table.get_Field(fieldIndex);
        }
        
        private void SetOgrDatasource(IOgrDatasource ogrDatasource)
        {
            // A null datasource leaves both datasource fields unchanged.
            if (ogrDatasource == null)
            {
                return;
            }

            _ogrDatasource = ogrDatasource;
            // A non-COM datasource is stored but gets no pointer, so Dispose never closes it.
            if (!Marshal.IsComObject(ogrDatasource))
            {
                return;
            }

            _pUnkOgrDatasource = Marshal.GetComInterfaceForObject(ogrDatasource, typeof(IOgrDatasource));
        }

        // Dispose method -------------------------------------------------------- 
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return here, so pointers are released at most once.
            if (_disposed)
            {
                return;
            }

            // Free up unmanaged resources
            if (_pUnk != IntPtr.Zero)
            {
                // References are cleared only in this branch, so when no pointer was taken the
                // source objects stay referenced after disposal.
                Marshal.Release(_pUnk);
                _featureLayer = null;
                Shapefile = null;
                OgrLayer = null;
                _table = null;
                _pUnk = IntPtr.Zero;
            }

            //since it is shared we must test if refcount is 0
            if (_pUnkOgrDatasource != IntPtr.Zero && Marshal.Release(_pUnkOgrDatasource) == 0)
            {
                // Release returned the remaining count for that interface; zero means this was the
                // last holder, so the datasource is closed here.
                _ogrDatasource?.Close();
                _ogrDatasource = null;
            }

            // The flag is set even when neither pointer existed.
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        // Dispose end ----------------------------------------------------------- 

        public bool IsFieldNullable(int fieldIdx)
        {
            // When get_Field returns null, type is null and the method returns false.
            FieldType? type = get_Field(fieldIdx)?.Type;
            // Only string and date fields count as nullable; for example, an integer or double
            // field returns false.
            return type == FieldType.STRING_FIELD || type == FieldType.DATE_FIELD;
        }

        public List<Column> GetSourceColumns()
        {
            // Tables other than MemTable, and a null table, give an empty list rather than null.
            if (Table is not MemTable memTable)
            {
                return new List<Column>();
            }

            return memTable.GetSourceColumns();
        }
    }
}
