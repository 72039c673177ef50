/*
 * Holds one column's source description (name, type, length, nullability, default, identity, key)
 * together with settings for the converted table: a new name, position, whether it is dropped or
 * exists only in the new schema, and where its value comes from. Each column can point back to its
 * owning TableSchema, whose SELECT builder skips columns flagged OnlyInNewSchema. The constructors
 * differ only in how many of these are set up front; the parameterless one leaves TableSchema
 * null.
 */
using System;
using System.Linq;
using System.Data;

namespace Zentafen.Converter.Lib
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Name = {ColumnName}, ColumnType = {ColumnType}, IsNullable = {IsNullable}, IsIdentity = {IsIdentity}")]
    public class ColumnSchema
    {
        public string ColumnName { get; set; }
        public string ColumnType { get; set; }
        public DbType? DbType { get; set; }
        public string NewColumnName { get; set; }
        public int CharLength { get; set; }
        public int Size { get; set; }
        public bool IsNullable { get; set; }
        public string DefaultValue { get; set; }
        public bool IsIdentity { get; set; }
        public bool? IsCaseSensitivite { get; set; }

        public bool IsPrimaryKey { get; set; }
		public bool ToBeRemoved { get; set; }
		public bool OnlyInNewSchema { get; set; }
        public int IndexInNewTable{ get; set; }
        
        public ColumnValueSource ColumnValueSource { get; set; }
        
        public TableSchema TableSchema { get; set; }

        public ColumnSchema() { }
		public ColumnSchema(TableSchema tableSchema) {
			this.TableSchema = tableSchema;
		}
		public ColumnSchema(TableSchema tableSchema, bool onlyInNewSchema) {
			this.TableSchema = tableSchema;
			this.OnlyInNewSchema = onlyInNewSchema;
		}
		public ColumnSchema(TableSchema tableSchema, bool onlyInNewSchema, string columnName, string columnType) {
			this.TableSchema = tableSchema;
			this.OnlyInNewSchema = onlyInNewSchema;
			this.ColumnName = columnName;
			this.ColumnType = columnType;
		}
    }

    /// <summary>
    /// LockupTable is fixed at 4, so the value 3 has no named member; DefaultValue, being 0, is
    /// what a new ColumnSchema starts with.
    /// </summary>
    [Serializable]
    public enum ColumnValueSource
    {
        // Default value
        DefaultValue = 0, 
        // Value is taken from the datareader
        DataReader,
        // Value that will be retrieved through a function
        ValueFunction, 
        // Value is taken from a value table
        LockupTable = 4
    }
}
