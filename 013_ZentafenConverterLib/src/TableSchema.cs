/*
 * Describes one source table: its name, schema, columns, primary key column names, an optional row
 * filter and a new name for the converted table. From its columns it builds the SQL Server SELECT
 * used to read the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Zentafen.Converter.Lib
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Name = {TableName}, Columns.Count = {Columns.Count}, Ignore = {Ignore}")]
	public class TableSchema
	{
        #region Properties
        public string TableName { get; set; }
        public string NewTableName { get; set; }
        public string SchemaName { get; set; }
		public List<ColumnSchema> Columns { get; set; }
        // PrimaryKey consists of one or more column names
        public List<string> PrimaryKey { get; set; }

		public bool ToBeRemoved { get; set; }

		public string FilterSql { get; set; }

        /// <summary>
        /// Brackets each part, e.g. schema dbo and table Sites give [dbo].[Sites].
        /// </summary>
        public string FullTableName { 
            get { return "[" + this.SchemaName + "].[" + this.TableName + "]"; }
        }
        #endregion

        #region  Constructors
        public TableSchema() { }
        public TableSchema(string tableName)
        {
            TableName = tableName;
        }
        #endregion

        /// <summary>
        /// Columns must be set. Columns flagged OnlyInNewSchema are skipped; e.g. A and B with B
        /// flagged, table [dbo].[T] and filter x&gt;1 give SELECT [A] FROM [dbo].[T] WHERE x&gt;1;
        /// and the semicolon appears only when there is a filter.
        /// </summary>
        public string BuildSqlServerTableQuery() {
            StringBuilder sb = new StringBuilder();
             
            sb.Append("SELECT ");
            bool firstColumn = true;
            for (int i = 0; i < Columns.Count; i++) {
            	if (!Columns[i].OnlyInNewSchema) {
	                if (!firstColumn) {
	                    sb.Append(", [" + Columns[i].ColumnName + "]");
	                }
	                else {
	                    sb.Append("[" + Columns[i].ColumnName + "]");
	                    firstColumn = false;
	                }
            	}
            }
            sb.Append(" FROM " + FullTableName);
            if (!String.IsNullOrWhiteSpace(FilterSql)) {
                sb.Append(" WHERE " + FilterSql + ";");
            }
            return sb.ToString();
        }
        
        public override string ToString()
        {
            return this.TableName;
        }

        public static void SaveTables(List<TableSchema> tables) {
        }
        
    }
}
