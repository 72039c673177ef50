/*
 * Describes one column of a GeoPackage table and renders it as SQL column-definition text. Each
 * constructor builds one kind of column: an attribute column with a DbType, a geometry column
 * named "shape" with an OGC geometry type, or a String column with a length. MakeDataTypeString
 * maps the DbType to a SQLite type name, or uses the geometry type name when there is no DbType.
 * ToDefinition joins the quoted name with that type, and MakeObjectIdColumn builds the OBJECTID
 * key column.
 */
using System;
using System.Data;
using System.Diagnostics;
using NetTopologySuite.Geometries;

namespace Zentafen.Map.GeoPackage.Entities;

/// <summary>
    /// http://www.geopackage.org/spec/#r2
    /// </summary>
    [DebuggerDisplay("{DebugInfoText()}")]
    public class ContentColumn
    {
        public const bool UseTextSize = false;

        public ContentColumn(string columnName, DbType dbType)
        {
            // Index stays -1 until a caller assigns a position; MakeObjectIdColumn sets it to 0.
            Index = -1;
            this.ColumnName = columnName;
            this.ColumnDbType = dbType;
            // -1 means no length was given; only the three-argument constructor sets another
            // value.
            this.MaxLength = -1;
        }

        /// <summary>
        /// ColumnDbType stays null here, which makes MakeDataTypeString return the geometry type
        /// name instead of a storage type.
        /// </summary>
        public ContentColumn(OgcGeometryType geometryType)
        {
            Index = -1;
            this.GeometryType = geometryType;
            this.ColumnName = "shape";
            this.MaxLength = -1;
        }

        public ContentColumn(string columnName, DbType dbType, int maxLength)
        {
            // The check runs before any property is set, so a non-String type fails without
            // building a column.
            if (dbType != DbType.String)
            {
                throw new ArgumentException("maxLength is only supported for DbType: String!");
            }

            Index = -1;
            this.ColumnName = columnName;
            this.ColumnDbType = dbType;
            this.MaxLength = maxLength;
        }

        /// <summary>
        /// The column index has to be unique for each row. The index defines the order of the columns inside the DataReader, DataSet, DataTable.
        /// </summary>
        public int Index { get; set; }

        public string ColumnName { get; set; }

        public DbType? ColumnDbType { get; set; }

        public OgcGeometryType GeometryType { get; set; }

        public int MaxLength { get; set; }

        /// <summary>
        /// http://www.geopackage.org/spec/#_requirement-11
        /// </summary>
        public bool PrimaryKey { get; set; }

        public bool IsOid { get; set; }

        /// <summary>
        /// http://www.geopackage.org/spec/#table_column_data_types
        /// </summary>
        public string MakeDataTypeString()
        {
            if (this.ColumnDbType.HasValue)
            {
                switch (this.ColumnDbType.Value)
                {
                    case DbType.Byte:
                    case DbType.Boolean:
                    case DbType.Int16:
                    case DbType.Int32:
                    case DbType.Int64:
                        return "INTEGER";
                    case DbType.AnsiString:
                    case DbType.Guid:
                    case DbType.String:
                        return "TEXT";
                    case DbType.Date:
                    // Dates and times are stored as TEXT, the same as strings.
                    case DbType.DateTime:
                        return "TEXT";
                    case DbType.Currency:
                    case DbType.Double:
                    case DbType.Single:
                        return "REAL";
                    case DbType.Decimal:
                        return "NUMERIC";
                    case DbType.Binary:
                    case DbType.Object:
                        return "BLOB";

                    default:
                        // Any DbType not listed, such as DbType.DateTimeOffset, ends here.
                        throw new ApplicationException($"Unsupported DbType: {this.ColumnDbType.Value}");
                }
            }
            else
            {
                // For example, OgcGeometryType.Point gives "POINT".
                return this.GeometryType.ToString().ToUpper();
            }
        }

        public string DebugInfoText()
        {
            // The length appears only for String columns.
            string textSizeText = ColumnDbType == DbType.String ? $", MaxLength: {this.MaxLength}" : "";
            return $"Name: {this.ColumnName}, ColumnDbType: {ColumnDbType}{textSizeText}";
        }

        public string ToDefinition()
        {
            if (!this.PrimaryKey)
            {
                return "\"" + ColumnName + "\" " + MakeDataTypeString();
            }
            // A key column ignores ColumnDbType and is always INTEGER, since SQLite allows
            // autoincrement only on an INTEGER PRIMARY KEY.
            return   "\"" + ColumnName + "\" INTEGER primary key autoincrement NOT NULL";
        }

        public static ContentColumn MakeObjectIdColumn()
        {
            // ToDefinition on this column gives "OBJECTID" INTEGER primary key autoincrement NOT
            // NULL.
            return new ContentColumn(columnName: "OBJECTID", dbType: DbType.Int32)
            {
                Index = 0,
                PrimaryKey = true,
                IsOid = true,
            };
        }
    }
