/*
 * Writes converted site data into a PostgreSQL database: relation type labels, table rows copied
 * from a reader with a value source per column, multi-value attributes split into separate
 * attributes, geometries, symbols and definitions. Most SQL runs through three private helpers
 * that build a command on the inherited connection and bind each value as a named parameter, with
 * null sent as DBNull; a table copy instead reuses one command with typed parameters for all its
 * rows. The relation type and attribute methods buffer their reader's rows and close it before
 * writing anything.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Npgsql;
using NpgsqlTypes;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;

namespace Zentafen.Converter.Lib
{
    /// <summary>
    /// The PostgreSQL side of a conversion: writes the rows read from the old site into the new
    /// site database, with parameters.
    /// </summary>
    public class PgDbManager : DbManager
    {
        public PgDbManager(string connectionString) : base(connectionString)
        {
        }

        public NpgsqlTransaction BeginTransaction()
        {
            return _connection.BeginDbTransaction();
        }

        /// <summary>
        /// Writes one RelationTypeDef row per relation type the reader gives. The rows get the
        /// temporary MetaIds -1, -2, ... (returned by relation type), which the conversion later
        /// replaces with the MetaIds of their new definitions.
        /// </summary>
        public void FillRelationTypeDefTable(out SortedList<string, int> slRelationTypes, DbDataReader reader)
        {
            // The keys are kept sorted, so inserts later run in label order, not in the order the
            // reader gave them.
            slRelationTypes = new SortedList<string, int>();
            while (reader.Read())
            {
                string relationType = Convert.ToString(reader[0]);
                if (!slRelationTypes.ContainsKey(relationType))
                {
                    // Negative ids go by first appearance: types A, B, A from the reader give A =
                    // -1 and B = -2, and the second A is skipped by the ContainsKey check.
                    slRelationTypes.Add(relationType, -(slRelationTypes.Count + 1));
                }
            }
            // The caller's reader is finished and closed here, so every key is known before the
            // first insert.
            reader.Close();
            foreach (var relationType in slRelationTypes.Keys)
            {
                // Trailing spaces are trimmed only in the stored label; the returned key keeps
                // them, so ids are looked up by the untrimmed text.
                Execute("INSERT INTO \"RelationTypeDef\" (\"MetaId\", \"Label\") VALUES (@metaId, @label)",
                    ("metaId", slRelationTypes[relationType]), ("label", relationType.TrimEnd()));
            }
        }

        /// <summary>
        /// Copies the rows of one old table into its new table (NewTableName, else TableName), one
        /// insert per row. Removed columns are left out, and of columns with the same new name the
        /// first is written. A column takes its value from valueFunction (ValueFunction and
        /// LockupTable), from its DefaultValue (a column only in the new schema) or else from the
        /// reader, converted to the PostgreSQL type its ColumnType names. Rows whose id is in the
        /// table's skip list are left out (and logged when the list says so). Returns the number of
        /// rows written.
        /// </summary>
        public int WriteTableWithValueCallback<TReader>(TableSchema ts, TReader reader, Func<TableSchema, TReader, ColumnSchema, object> valueFunction,
            Action<ProgressEventType, string, object[]> progressLog, SortedList<string, TableRowSkipInfo> slTableRowsToSkip) where TReader : DbDataReader
        {
            var columns = new List<ColumnSchema>();
            var names = new HashSet<string>();
            foreach (var col in ts.Columns)
            {
                // names.Add returns false for a name already taken, so a later column with the
                // same new name is dropped, and removed columns never take a name.
                if (!col.ToBeRemoved && names.Add(col.NewColumnName ?? col.ColumnName))
                {
                    columns.Add(col);
                }
            }
            // Parameters are numbered by column position: three columns give VALUES (@p0, @p1,
            // @p2), so parameters[i] always belongs to columns[i].
            string sql = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", Quote(ts.NewTableName ?? ts.TableName),
                string.Join(", ", columns.Select(col => Quote(col.NewColumnName ?? col.ColumnName))),
                string.Join(", ", columns.Select((col, i) => "@p" + i)));
            // One command serves every row of the table; only its parameter values change per row.
            var command = _connection.CreateDbCommand(sql);
            // Each parameter's type is fixed here from the column type, and ToDbValue later
            // converts each value to the CLR type that type expects.
            var parameters = columns.Select((col, i) => command.Parameters.Add(new NpgsqlParameter("p" + i, ToNpgsqlDbType(col.ColumnType)))).ToList();

            TableRowSkipInfo skipInfo = null;
            // The skip list is keyed by the old table name; with no list or no entry, skipInfo
            // stays null and every row is written.
            slTableRowsToSkip?.TryGetValue(ts.TableName, out skipInfo);
            int rowsWritten = 0;
            while (reader.Read())
            {
                // Rows are checked only when a skip column is set (index 0 or more) and holds a
                // value in this row; a row whose id is null is written.
                if (skipInfo != null && skipInfo.ColumnIndex >= 0 && !reader.IsDBNull(skipInfo.ColumnIndex))
                {
                    int id = Convert.ToInt32(reader.GetValue(skipInfo.ColumnIndex));
                    if (skipInfo.SkipRow(id))
                    {
                        if (skipInfo.LogSkipping(id))
                        {
                            // The logged text is the LogDeleteIds entry for this id, passed
                            // through a plain "{0}" format.
                            progressLog?.Invoke(ProgressEventType.Info, "{0}", new object[] { skipInfo.LogDeleteIds[id] });
                        }
                        // A skipped row is not counted in the returned number.
                        continue;
                    }
                }
                for (int i = 0; i < columns.Count; i++)
                {
                    var col = columns[i];
                    object value;
                    // A value function wins over OnlyInNewSchema; a new-only column without one
                    // takes DefaultValue, and every other column is read from the reader by its
                    // old name.
                    if (col.ColumnValueSource == ColumnValueSource.ValueFunction || col.ColumnValueSource == ColumnValueSource.LockupTable)
                        value = valueFunction(ts, reader, col);
                    else if (col.OnlyInNewSchema)
                        value = col.DefaultValue;
                    else
                        value = reader[col.ColumnName];
                    // Null and DBNull become DBNull whatever the parameter type.
                    parameters[i].Value = ToDbValue(value, parameters[i].NpgsqlDbType);
                }
                // Each row is sent on its own; an exception here ends the copy after the rows
                // already executed.
                command.ExecuteNonQuery();
                rowsWritten++;
            }
            command.Dispose();
            return rowsWritten;
        }

        /// <summary>
        /// The reader gives the attributes that allow several values, one row per value (the
        /// Attribute columns, Unit and Value), ordered by attribute. Each value becomes an
        /// attribute of its own: the first value keeps the old AttributeId, the others get new
        /// ones.
        /// </summary>
        public void BuildMultipleAttributes(DbDataReader reader, out int nNoOfAttributes, out int nNoOfAttributeValues)
        {
            nNoOfAttributes = 0;
            nNoOfAttributeValues = 0;
            // Starting at int.MinValue makes the first row's AttributeId differ from it unless it
            // is int.MinValue itself, so the first row keeps its id.
            int lastAttributeId = int.MinValue;
            var rows = new List<object[]>();
            while (reader.Read())
            {
                // The row is copied by column name into a fixed order: id, object, definition,
                // label, value, unit.
                rows.Add(new[] { reader["AttributeId"], reader["ObjectId"], reader["MetaId"], reader["Label"], reader["Value"], reader["Unit"] });
            }
            reader.Close();
            foreach (var row in rows)
            {
                int attributeId = Convert.ToInt32(row[0]);
                // Rows with AttributeId 5, 5, 7 give 5, a new sequence value, 7; only adjacent
                // repeats are detected, so the rows of one attribute must come together.
                int newAttributeId = attributeId != lastAttributeId
                    ? attributeId
                    : Convert.ToInt32(ExecuteScalar("SELECT nextval('attribute_attributeid_seq');"));
                lastAttributeId = attributeId;
                // Every row, first or not, writes one Attribute row and one AttributeValue row, so
                // both counts end equal to the number of rows read.
                Execute("INSERT INTO \"Attribute\" (\"AttributeId\", \"ObjectId\", \"MetaId\", \"Label\") VALUES (@attributeId, @objectId, @metaId, @label)",
                    ("attributeId", newAttributeId), ("objectId", row[1]), ("metaId", row[2]), ("label", row[3]));
                nNoOfAttributes++;
                // The value's own id comes from its sequence inside the SQL, and it points at the
                // attribute id chosen above.
                Execute("INSERT INTO \"AttributeValue\" (\"AttributeValueId\", \"AttributeId\", \"Value\", \"Unit\") VALUES (nextval('attributevalue_attributevalueid_seq'), @attributeId, @value, @unit)",
                    ("attributeId", newAttributeId), ("value", row[4]), ("unit", row[5]));
                nNoOfAttributeValues++;
            }
        }

        public void SetGeoObjectGeometry(int objectId, int srid, byte[] geometry)
        {
            // The bytes are read as EWKB and then given srid, which replaces any SRID the bytes
            // carry.
            Execute("UPDATE \"GeoObject\" SET the_geom = ST_SetSRID(ST_GeomFromEWKB(@geometry), @srid) WHERE \"ObjectId\" = @objectId",
                ("geometry", geometry), ("srid", srid), ("objectId", objectId));
        }

        public void InsertHistoricGeoObject(int objectId, int eventId, int metaId, int symbolId, int srid, byte[] geometry)
        {
            // The history row takes its Id from its sequence and stores the geometry with the
            // given srid, the same way as the update above.
            Execute("INSERT INTO \"HistoricGeoObject\" (\"Id\", \"ObjectId\", \"EventId\", \"MetaId\", \"SymbolId\", the_geom) " +
                    "VALUES (nextval('historicgeoobject_id_seq'), @objectId, @eventId, @metaId, @symbolId, ST_SetSRID(ST_GeomFromEWKB(@geometry), @srid))",
                ("objectId", objectId), ("eventId", eventId), ("metaId", metaId), ("symbolId", symbolId), ("geometry", geometry), ("srid", srid));
        }

        public void SetGeoObjectSymbolId(int objectId, int symbolId)
        {
            Execute("UPDATE \"GeoObject\" SET \"SymbolId\" = @symbolId WHERE \"ObjectId\" = @objectId", ("symbolId", symbolId), ("objectId", objectId));
        }

        /// <summary>
        /// Returns the MetaId of the new definition.
        /// </summary>
        public int CreateDefinition(string name, string description, string toolTip, string help, int versionReferenceId, bool isSystemDefinition)
        {
            // RETURNING makes the insert give back the MetaId the sequence assigned, and Scalar
            // returns that value for the conversion.
            return Convert.ToInt32(Scalar("INSERT INTO \"Definition\" (\"MetaId\", \"VersionReferenceId\", \"Name\", \"Description\", \"ToolTip\", \"Help\", \"IsSystemDefinition\") " +
                    "VALUES (nextval('definition_metaid_seq'), @verRefId, @name, @description, @toolTip, @help, @isSysDef) RETURNING \"MetaId\"",
                ("verRefId", versionReferenceId), ("name", name), ("description", description), ("toolTip", toolTip), ("help", help), ("isSysDef", isSystemDefinition)));
        }

        /// <summary>
        /// Returns the SymbolId of the new symbol.
        /// </summary>
        public int CreateSymbolDef(int metaId, int classId, int geoDefId, char? code, string font, double symbolSize, int symbolIndex, int? color, int? borderColor, int? borderWidth, string type)
        {
            // The code is sent as one-character text, symbolIndex as a short and borderWidth as a
            // nullable double; a null code, color or border width goes in as NULL.
            return Convert.ToInt32(Scalar("INSERT INTO \"SymbolDef\" (\"SymbolId\", \"MetaId\", \"ClassId\", \"GeoDefId\", \"Code\", \"Font\", \"SymbolSize\", \"SymbolIndex\", \"Color\", \"Type\", \"BorderWidth\", \"BorderColor\") " +
                    "VALUES (nextval('symbolid_seq'), @metaId, @classId, @geoDefId, @code, @font, @symbolSize, @symbolIndex, @color, @type, @borderWidth, @borderColor) RETURNING \"SymbolId\"",
                ("metaId", metaId), ("classId", classId), ("geoDefId", geoDefId), ("code", code?.ToString()), ("font", font), ("symbolSize", symbolSize),
                ("symbolIndex", (short)symbolIndex), ("color", color), ("type", type), ("borderWidth", (double?)borderWidth), ("borderColor", borderColor)));
        }

        public void CreateGeoObjectDef(int metaId, string code, bool isVisible, GeoObjectType type)
        {
            // The type is stored as the enum name, the form ListGeoObjectDefToMetaId parses back.
            Execute("INSERT INTO \"GeoObjectDef\" (\"MetaId\", \"Code\", \"Type\", \"IsVisible\") VALUES (@metaId, @code, @type, @isVisible)",
                ("metaId", metaId), ("code", code), ("type", type.ToString()), ("isVisible", isVisible));
        }

        /// <summary>
        /// The first GeoObjectDef (lowest MetaId) of each geo object type.
        /// </summary>
        public SortedList<GeoObjectType, int> ListGeoObjectDefToMetaId()
        {
            var slGeoObjectDefToMetaId = new SortedList<GeoObjectType, int>();
            // Ordering by MetaId together with the ContainsKey check keeps the lowest MetaId of
            // each type.
            using (var reader = ExecuteReader("SELECT \"MetaId\", \"Type\" FROM \"GeoObjectDef\" WHERE \"Type\" IS NOT NULL ORDER BY \"MetaId\";"))
            {
                while (reader.Read())
                {
                    // Text that does not parse as a GeoObjectType becomes NotSet, and NotSet rows
                    // are skipped.
                    var type = Enum.TryParse(reader.GetString(1), out GeoObjectType parsed) ? parsed : GeoObjectType.NotSet;
                    if (type != GeoObjectType.NotSet && !slGeoObjectDefToMetaId.ContainsKey(type))
                    {
                        slGeoObjectDefToMetaId.Add(type, reader.GetInt32(0));
                    }
                }
            }
            return slGeoObjectDefToMetaId;
        }

        /// <summary>
        /// The parameter type for a column type of the converted schema; every text type is sent
        /// as text.
        /// </summary>
        public static NpgsqlDbType ToNpgsqlDbType(string columnType)
        {
            // The match ignores case, and null or any unlisted type falls to Text: "INTEGER" gives
            // Integer, "varchar" gives Text.
            switch (columnType?.ToLower())
            {
                case "int":
                case "integer":
                    return NpgsqlDbType.Integer;
                case "smallint":
                    return NpgsqlDbType.Smallint;
                case "boolean":
                    return NpgsqlDbType.Boolean;
                case "float":
                    return NpgsqlDbType.Double;
                case "real":
                    return NpgsqlDbType.Real;
                case "numeric":
                    return NpgsqlDbType.Numeric;
                case "timestamp":
                    return NpgsqlDbType.Timestamp;
                case "bytea":
                    return NpgsqlDbType.Bytea;
                default:
                    return NpgsqlDbType.Text;
            }
        }

        /// <summary>
        /// Converts the value to the CLR type the parameter type expects, with the invariant
        /// culture, so text such as "2.5" becomes 2.5 as a double on any system; bytea values pass
        /// unchanged.
        /// </summary>
        private static object ToDbValue(object value, NpgsqlDbType type)
        {
            if (value == null || value is DBNull)
                return DBNull.Value;
            switch (type)
            {
                case NpgsqlDbType.Integer:
                    return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case NpgsqlDbType.Smallint:
                    return Convert.ToInt16(value, CultureInfo.InvariantCulture);
                case NpgsqlDbType.Boolean:
                    return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                case NpgsqlDbType.Double:
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                case NpgsqlDbType.Real:
                    return Convert.ToSingle(value, CultureInfo.InvariantCulture);
                case NpgsqlDbType.Numeric:
                    return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                case NpgsqlDbType.Timestamp:
                    return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                case NpgsqlDbType.Bytea:
                    return value;
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private static string Quote(string name)
        {
            // Doubles any quote inside the name and wraps it in quotes, so My"Tab becomes
            // "My""Tab" and mixed case is kept.
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private void Execute(string sql, params (string Name, object Value)[] parameters)
        {
            // Each call creates, runs and disposes its own command.
            using (var command = Command(sql, parameters))
            {
                command.ExecuteNonQuery();
            }
        }

        private object Scalar(string sql, params (string Name, object Value)[] parameters)
        {
            using (var command = Command(sql, parameters))
            {
                return command.ExecuteScalar();
            }
        }

        private ReliableNpgsqlCommand Command(string sql, (string Name, object Value)[] parameters)
        {
            var command = _connection.CreateDbCommand(sql);
            foreach (var (name, value) in parameters)
            {
                // A null value is bound as DBNull, the form an ADO.NET parameter needs for SQL
                // NULL.
                command.Parameters.AddWithValue(name, value ?? DBNull.Value);
            }
            return command;
        }
    }
}
