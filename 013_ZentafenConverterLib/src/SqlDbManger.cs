/*
 * Reads a SQL Server database into the in-memory lookups a conversion uses: sorted id-to-id,
 * id-to-string and id-to-order maps, id sets, definitions, event times, counter start values and
 * per-table sets of ids to skip. All queries share one connection, opened in the constructor from
 * an IsfFile and nulled by Close. ReadSqlServerSchema builds one TableSchema per base table and
 * maps SQL Server column types to other type names. ReadTableRowsToSkip needs that list, because
 * it takes column positions from it. Most public readers run one query and pass the open
 * SqlDataReader to a helper that fills a collection and closes the reader.
 */
using Zentafen.Db.Common;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;

namespace Zentafen.Converter.Lib;

public class SqlDbManger
{
    /// <summary>
    /// The only state: every command below runs on this connection, so queries go one after
    /// another. Unless the connection string enables multiple active result sets, a reader must be
    /// closed before the next command runs.
    /// </summary>
    SqlConnection _connection;
    /// <summary>
    /// Opens the connection at once, so a bad connection string or an unreachable server throws
    /// from the constructor and no instance is created.
    /// </summary>
    public SqlDbManger(IsfFile isfFile)
    {
        _connection = new SqlConnection(isfFile.MakeConnectionString());
        _connection.Open();
    }

    /// <summary>
    /// The null-conditional call makes a second Close harmless. After it the field is null, so
    /// commands created later have no connection.
    /// </summary>
    public void Close()
    {
        _connection?.Close();
        _connection = null;
    }

    /// <summary>
    /// The command text is built with string.Format, so literal braces in the format must be
    /// doubled. The command is disposed before the value is returned. The result is null when the
    /// query returns no rows, and DBNull when the first column is SQL NULL.
    /// </summary>
    public object ExecuteScalar(string format, params object[] args)
    {
        SqlCommand cmd = new(string.Format(format, args), _connection);
        var obj = cmd.ExecuteScalar();
        cmd.Dispose();

        return obj;
    }

    /// <summary>
    /// Returns a reader that is still open. The caller owns it and must close it before issuing
    /// another command on this connection.
    /// </summary>
    public SqlDataReader ExecuteReader(string format, params object[] args)
    {
        return new SqlCommand(string.Format(format, args), _connection).ExecuteReader();
    }

    /// <summary>
    /// Selects every column, and the helper reads them by name, so the Definition table must have
    /// all the columns the helper asks for. When the table is empty the helper returns null rather
    /// than an empty list.
    /// </summary>
    public SortedList<int, Definition> ReadDefinitions()
    {
        var reader = new SqlCommand("SELECT * FROM [Definition];", _connection).ExecuteReader();
        return ReadDefinitions(reader);
    }

    /// <summary>
    /// Builds at most one skip entry per known table name, plus a Definition entry after the loop.
    /// Each entry pairs a key column's position in that table's schema (-1 if the column is
    /// missing) with the ids a query found for it. Table names are compared exactly, and other
    /// tables get no entry.
    /// </summary>
    public SortedList<string, TableRowSkipInfo> ReadTableRowsToSkip(List<TableSchema> tables)
    {
        SortedList<string, TableRowSkipInfo> tableRowsToSkip = [];
        // Stays -1 unless a table named Definition is in the list. It is used only for the
        // Definition entry added after the loop.
        int tableSkudIdFieldNo = -1;

        foreach (var table in tables)
        {
            if (table.TableName == "Attribute")
            {
                // Attribute entry: attributes with no MetaId whose joined value is the empty
                // string.
                var reader = new SqlCommand("SELECT a.AttributeId FROM Attribute a join AttributeValue av ON a.AttributeId = av.AttributeId AND a.MetaId is null AND av.Value = '';",
                    _connection).ExecuteReader();
                var attrIds = ReadHashSet(reader);
                reader.Close();
                tableRowsToSkip.Add(table.TableName, new TableRowSkipInfo(table.TableName, GetColumnIndex(table, "AttributeId"),
                    attrIds));
            }
            if (table.TableName == "AttributeValue")
            {
                // AttributeValue entry: the same join, but for attributes with no MetaId and a
                // non-empty value. Each such attribute also gets a log message.
                var reader = new SqlCommand("SELECT a.AttributeId, av.Value, a.Label, av.Unit FROM Attribute a join AttributeValue av ON a.AttributeId = av.AttributeId AND a.MetaId is null AND av.Value <> '';",
                    _connection).ExecuteReader();
                // Tracks the ids already seen. Besides limiting the log to one message per id, it
                // is the set added to DeleteIds below.
                var attrIds = new HashSet<int>();
                TableRowSkipInfo tableRowSkipInfo = new TableRowSkipInfo();
                tableRowSkipInfo.TableName = table.TableName;
                tableRowSkipInfo.ColumnIndex = GetColumnIndex(table, "AttributeId");
                while (reader.Read())
                {
                    int id = Convert.ToInt32(reader["AttributeId"]);
                    string value = Convert.ToString(reader["Value"])!;
                    string label = Convert.ToString(reader["Label"])!.Trim();
                    string unit = Convert.ToString(reader["Unit"])!.Trim();
                    // The message keeps the old label, value and unit, because the attribute
                    // itself is not carried over. Only the first row of a duplicate AttributeId
                    // from the join is logged.
                    if (attrIds.Add(id))
                        tableRowSkipInfo.LogDeleteIds.Add(id, $"Objectspecific attribute \"{label}\" deleted at conversion. Old Value: \"{value}\" Unit: {unit}");
                }
                reader.Close();
                // Uses the Attribute entry's DeleteIds as the starting set, so Attribute must have
                // been handled earlier in the loop, or this indexer throws KeyNotFoundException.
                // ReadSqlServerSchema returns tables sorted by name, which puts Attribute before
                // AttributeValue.
                tableRowSkipInfo.DeleteIds = tableRowsToSkip["Attribute"].DeleteIds;
                foreach (var item in attrIds)
                {
                    tableRowSkipInfo.DeleteIds.Add(item);
                }
                tableRowsToSkip.Add(table.TableName, tableRowSkipInfo);
            }
            if (table.TableName == "AttributeDef")
            {
                // AttributeDef entry: the MetaIds of definitions whose DataType is
                // SubClassDesignator.
                var reader = new SqlCommand("SELECT DISTINCT MetaId FROM AttributeDef WHERE DataType = 'SubClassDesignator';",
                    _connection).ExecuteReader();
                var attrIds = ReadHashSet(reader);
                reader.Close();
                tableRowsToSkip.Add(table.TableName, new TableRowSkipInfo(table.TableName, GetColumnIndex(table, "MetaId"),
                    attrIds));
            }
            if (table.TableName == "AttributeMember")
            {
                // The next three entries select rows whose AttributeDefId points to one of those
                // SubClassDesignator definitions, each in its own table.
                var reader = new SqlCommand("SELECT DISTINCT AttributeDefId FROM AttributeMember WHERE AttributeDefId IN (SELECT MetaId FROM AttributeDef WHERE DataType = 'SubClassDesignator');",
                    _connection).ExecuteReader();
                var attrIds = ReadHashSet(reader);
                reader.Close();
                tableRowsToSkip.Add(table.TableName, new TableRowSkipInfo(table.TableName, GetColumnIndex(table, "AttributeDefId"),
                    attrIds));
            }
            if (table.TableName == "AlternativeMember")
            {
                var reader = new SqlCommand("SELECT DISTINCT AttributeDefId From AlternativeMember WHERE AttributeDefId IN (SELECT MetaId FROM AttributeDef WHERE DataType = 'SubClassDesignator');",
                    _connection).ExecuteReader();
                var attrIds = ReadHashSet(reader);
                reader.Close();
                tableRowsToSkip.Add(table.TableName, new TableRowSkipInfo(table.TableName, GetColumnIndex(table, "AttributeDefId"),
                    attrIds));
            }
            if (table.TableName == "AlternativeDef")
            {
                var reader = new SqlCommand("SELECT DISTINCT AttributeDefId FROM AlternativeDef WHERE AttributeDefId IN (SELECT MetaId FROM AttributeDef WHERE DataType = 'SubClassDesignator');",
                    _connection).ExecuteReader();
                var attrIds = ReadHashSet(reader);
                reader.Close();
                tableRowsToSkip.Add(table.TableName, new TableRowSkipInfo(table.TableName, GetColumnIndex(table, "AttributeDefId"),
                    attrIds));
            }
            if (table.TableName == "GeoObjectDef")
            {
                // GeoObjectDef entry: definitions with Code above 3 or Type matching 'surface'.
                // The same ids later form the Definition entry.
                var reader = new SqlCommand("SELECT DISTINCT MetaId FROM GeoObjectDef WHERE Code > 3 OR Type LIKE 'surface';",
                    _connection).ExecuteReader();
                var attrIds = ReadHashSet(reader);
                reader.Close();
                tableRowsToSkip.Add(table.TableName, new TableRowSkipInfo(table.TableName, GetColumnIndex(table, "MetaId"),
                    attrIds));
            }
            if (table.TableName == "GeoObjectRule")
            {
                // GeoObjectRule uses its own criterion: rules whose definition has Type 'surface'
                // or Code 11, 12 or 13, not every Code above 3.
                var reader = new SqlCommand("SELECT DISTINCT GeoObjDefId FROM GeoObjectRule WHERE GeoObjDefId IN (SELECT MetaId FROM GeoObjectDef WHERE Type like 'surface' OR Code IN(11, 12, 13));",
                    _connection).ExecuteReader();
                var attrIds = ReadHashSet(reader);
                reader.Close();
                tableRowsToSkip.Add(table.TableName, new TableRowSkipInfo(table.TableName, GetColumnIndex(table, "GeoObjDefId"),
                    attrIds));
            }
            if (table.TableName == "Definition")
            {
                tableSkudIdFieldNo = GetColumnIndex(table, "MetaId");
            }
        }
        
        // Added after the loop, so it never collides with a key added inside it. Definition rows
        // are skipped by the same MetaIds as GeoObjectDef. With no Definition table in the list,
        // the column index is -1.
        if (tableRowsToSkip.ContainsKey("GeoObjectDef"))
            tableRowsToSkip.Add("Definition",
                new TableRowSkipInfo("Definition", tableSkudIdFieldNo, tableRowsToSkip["GeoObjectDef"].DeleteIds));

        return tableRowsToSkip;
    }

    /// <summary>
    /// Returns the zero-based position of the first column with an exactly matching name, in the
    /// order CreateTableSchema stored the columns, or -1 if there is none. Example: with columns
    /// [MetaId, Name], "Name" gives 1.
    /// </summary>
    int GetColumnIndex(TableSchema ts, string columnName)
    {
        int i = 0;
        foreach (var column in ts.Columns)
        {
            if (column.ColumnName == columnName)
                return i;
            i++;
        }
        return -1;
    }

    public SortedList<int, int> ReadAttributeDefCtrlAttrIds()
    {
        // Maps each AttributeDef MetaId to its ControlAttributeId. Rows with no control attribute,
        // or whose control attribute is a SubClassDesignator definition, are excluded.
        return ReadIdtoIdMapping(new SqlCommand(
                "SELECT MetaId, ControlAttributeId FROM [AttributeDef] WHERE ControlAttributeId is NOT NULL AND ControlAttributeId NOT IN(SELECT MetaId FROM AttributeDef WHERE DataType = 'SubClassDesignator');",
                _connection).ExecuteReader());
    }

    public SortedList<int, string?> ReadAttributeDefDefaultvalues()
    {
        // Every AttributeDef gets an entry. A NULL DefaultValue is stored as null rather than
        // dropped, and the helper reads the column with GetString.
        return ReadIdtoStringMapping(new SqlCommand(
                "select MetaId, DefaultValue from [AttributeDef];",
                _connection).ExecuteReader());
    }

    public SortedList<int, int> ReadMetaIdToColors()
    {
        // The helper drops rows whose Color is NULL, so an ObjectDef without a color has no key
        // here.
        return ReadIdtoIdMapping(new SqlCommand(
                "select MetaId, Color from [ObjectDef]", _connection).ExecuteReader());
    }

    public SortedList<int, int> ReadObjDefToGeoObjDefMapping()
    {
        // The query text comes from the project resources. The helper takes the first column as
        // the key and the second as the value.
        return ReadIdtoIdMapping(new SqlCommand(Properties.Resources.Select_ObjectDef2GeoObjectDef,
                _connection)
            .ExecuteReader());
    }

    public SortedList<int, int> ReadShapeId2GeoObjectId()
    {
        // A ShapeId that appears on more than one GeoObject makes the helper's Add throw
        // ArgumentException.
        return ReadIdtoIdMapping(new SqlCommand("SELECT ShapeId, ObjectId FROM GeoObject;",
                _connection)
            .ExecuteReader());
    }

    public SortedList<int, int> ReadInfoGroupOrders()
    {
        // Each MetaId maps to its position in Label order. Example: rows returned as 17, 5, 9 give
        // 17→0, 5→1, 9→2.
        var reader = new SqlCommand("SELECT MetaId FROM InfoGroupDef ORDER BY Label",
                _connection)
            .ExecuteReader();
        return ReadIdToRowOrderMapping(reader);
    }

    public SortedList<int, int> ReadClassDefClassOrders()
    {
        // Same position numbering, with class definitions ordered by their Definition Name.
        var reader = new SqlCommand("SELECT cd.MetaId FROM ClassDef cd INNER JOIN Definition d on cd.MetaId = d.MetaId ORDER BY d.Name",
                _connection)
            .ExecuteReader();
        return ReadIdToRowOrderMapping(reader);
    }

    public SortedList<int, int> ReadCounterToMetaId()
    {
        // Maps each MetaId to itself, so the result serves as a lookup of which MetaIds have a
        // Counter row.
        return ReadIdtoIdMapping(new SqlCommand("SELECT MetaId, MetaId FROM Counter",
                _connection)
            .ExecuteReader());
    }

    public SortedList<int, int> ReadMissingCounters()
    {
        // The literal 0 keeps the value column non-null, so the helper keeps every Counter-type
        // AttributeDef that has no Counter row.
        return ReadIdtoIdMapping(new SqlCommand("SELECT MetaId, 0 FROM AttributeDef WHERE DataType = 'Counter' AND MetaId NOT IN(SELECT MetaId FROM Counter)",
                _connection)
            .ExecuteReader());
    }

    public SortedList<int, int> ReadObjectIdToOrigin()
    {
        // Objects whose MeasurementJobId is NULL are left out by the helper.
        return ReadIdtoIdMapping(new SqlCommand("SELECT ObjectId, MeasurementJobId FROM GeoObject",
                _connection)
            .ExecuteReader());
    }

    public SortedList<int, int> ReadGeoObjectTypeCodeMapping()
    {
        // Fixed table with no database access. Each key is a GeoObjectDef Code and its value is
        // the Code it is mapped to. ReadGeoObjectMetaIdMapping resolves both sides to MetaIds.
        return new SortedList<int, int> {
            { 4, 0 },
            { 5, 3 },
            { 6, 2 },
            { 7, 3 },
            { 8, 2 },
            { 9, 2 },
            { 11, 1 },
            { 12, 2 },
            { 13, 3 },
            { 14, 2 }
        };
    }

    /// <summary>
    /// Translates the Code-to-Code table into MetaId-to-MetaId. Example: if Code 5 has MetaId 100
    /// and Code 3 has MetaId 200, the entry {5, 3} yields 100→200.
    /// </summary>
    public SortedList<int, int> ReadGeoObjectMetaIdMapping()
    {
        var typeCodeMapping = ReadGeoObjectTypeCodeMapping();
        // The Cast lets the helper read Code with GetInt32 whatever its stored type. Two rows with
        // the same Code would make the helper's Add throw.
        var geoObjectTypeToMetaId = ReadIdtoIdMapping(new SqlCommand("SELECT Cast(Code as int), MetaId FROM GeoObjectDef",
                _connection)
            .ExecuteReader());
        SortedList<int, int> geoObjectMetaIdToMetaId = new SortedList<int, int>();
        foreach (var typeCode in typeCodeMapping.Keys)
        {
            int destCode = typeCodeMapping[typeCode];
            // Every source Code and every target Code in the table (0 to 3 included) must exist in
            // GeoObjectDef. Otherwise an ApplicationException names the missing Code and no
            // partial map is returned.
            if (geoObjectTypeToMetaId.ContainsKey(typeCode))
            {
                if (geoObjectTypeToMetaId.ContainsKey(destCode))
                {
                    geoObjectMetaIdToMetaId.Add(geoObjectTypeToMetaId[typeCode], geoObjectTypeToMetaId[destCode]);
                }
                else
                {
                    throw new System.ApplicationException(string.Format(
                        "Failed to find MetaId for Code: {0} in table \"GeoObjectDef\"",
                        destCode));
                }
            }
            else
            {
                throw new System.ApplicationException(string.Format(
                    "Failed to find MetaId for Code: {0} in table \"GeoObjectDef\"",
                    typeCode));
            }

        }
        return geoObjectMetaIdToMetaId;
    }

    public SortedList<int, SymbolType> ReadGeoObjectIdToSymbolType()
    {
        // Maps each ObjectId to a SymbolType derived from its GeoObjectDef Type through
        // DefaultGeoObjectDef.
        var reader = new SqlCommand("SELECT ObjectId, god.Type FROM GeoObject o JOIN GeoObjectDef god ON o.MetaId = god.MetaId;",
                _connection)
            .ExecuteReader();
        return ReadIdtoSymbolTypeMapping(reader);
    }

    public SortedList<int, int> ReadIsNotUserEditableClassDefs()
    {
        // If no '_System' info group exists, ExecuteScalar returns null, Convert.ToInt32 turns
        // that into 0, and the next query looks for InfoGroupDefId 0.
        int infoGroupIdSystem = Convert.ToInt32(ExecuteScalar("SELECT MetaId FROM Definition WHERE MetaId in (SELECT MetaId FROM InfoGroupDef) AND Name = '_System'"));
        // Maps each class definition in that group to itself, so the result works as a membership
        // lookup.
        return ReadIdtoIdMapping(new SqlCommand(
                string.Format("SELECT MetaId, MetaId FROM ClassDef WHERE InfoGroupDefId = {0}", infoGroupIdSystem),
                _connection).ExecuteReader());
    }

    public SortedList<int, string?> ReadInfoGroupDefNames()
    {
        // Labels are stored untrimmed, and NULL labels are kept as null entries.
        return ReadIdtoStringMapping(new SqlCommand("SELECT MetaId, Label FROM InfoGroupDef;",
                _connection)
            .ExecuteReader());
    }

    internal SortedList<int, string?> ReadGeoObjectDefNames()
    {
        // Fixed id-to-name table. No query is run.
        return new SortedList<int, string?> {
            { 38, "Multipoint" },
            { 39, "Point" },
            { 76, "Polyline" },
            { 80, "Polygon" }
        };
    }

    public HashSet<int> ReadGetHighIdIsTrue()
    {
        // Class definitions whose MetaId never appears as an ObjectDefId in GeoObjectRule.
        return ReadHashSet(new SqlCommand("SELECT d.MetaId FROM ClassDef cd INNER JOIN Definition d ON cd.MetaId = d.MetaId AND d.MetaId NOT IN(SELECT ObjectDefId FROM GeoObjectRule);",
                _connection)
            .ExecuteReader());
    }

    public HashSet<int> ReadDateAttributeIds()
    {
        // The ORDER BY has no effect on the returned HashSet, and DISTINCT only removes duplicates
        // the set would collapse anyway.
        return ReadHashSet(new SqlCommand("SELECT DISTINCT a.AttributeId FROM Attribute a JOIN AttributeDef ad ON a.MetaId = ad.MetaId and ad.DataType = 'Date' ORDER BY 1;",
                _connection)
            .ExecuteReader());
    }

    public HashSet<int> ReadLogDeleteAttributes()
    {
        // Same selection as the AttributeValue skip query in ReadTableRowsToSkip, returned as a
        // plain set of attribute ids.
        return ReadHashSet(new SqlCommand("SELECT a.AttributeId FROM Attribute a join AttributeValue av ON a.AttributeId = av.AttributeId AND a.MetaId is null AND av.Value <> '';",
                _connection)
            .ExecuteReader());
    }

    public HashSet<int> ReadMultipleAllowedMetaIds()
    {
        // AttributeDefs whose MultipleAllowed equals -1 and that are used by at least one
        // Attribute row.
        return ReadHashSet(new SqlCommand("select MetaId from AttributeDef where MultipleAllowed = -1 and MetaId in (select MetaId from Attribute);",
                _connection)
            .ExecuteReader());
    }

    public SortedList<int, SubClassDesignatorAttrDef> ReadClassIdToSubClassDesignators()
    {
        // The resource query must return columns named ClassDefId, MetaId and Label, because the
        // helper looks them up by name.
        var reader = new SqlCommand(Properties.Resources.Select_SubClassDesignators,
                _connection)
            .ExecuteReader();
        return ReadClassIdToSubClassDesignators(reader);
    }

    public SortedList<int, SymbolType> ReadSymbolIdToTypes()
    {
        var reader = new SqlCommand("SELECT \"SymbolId\", \"Type\" FROM \"Symbol\"",
                _connection)
            .ExecuteReader();
        return ReadSymbolIdToTypes(reader);
    }

    /// <summary>
    /// Returns events in ascending Time order, each as EventTime(time, id). EventId and Time must
    /// be non-NULL, because GetInt32 and GetDateTime throw on NULL values.
    /// </summary>
    public List<EventTime> ReadEventTimes()
    {
        List<EventTime> eventTimes = [];
        var cmd = new SqlCommand("SELECT EventId, Time FROM Event ORDER BY Time;", _connection);
        var reader = cmd.ExecuteReader();
        // Column ordinals are looked up once before the loop instead of once per row.
        var extEventId = reader.GetOrdinal("EventId");
        var extEventTime = reader.GetOrdinal("Time");
        while (reader.Read())
        {
            int i = reader.GetInt32(extEventId);
            DateTime t = reader.GetDateTime(extEventTime);
            eventTimes.Add(new EventTime(t, i));
        }
        reader.Close();
        reader.Dispose();
        cmd.Dispose();
        return eventTimes;
    }

    /// <summary>
    /// Keeps one designator per ClassDefId, so a class with two rows makes Add throw. Label must be
    /// non-NULL and has trailing spaces trimmed. With no rows, ordinals are never looked up and an
    /// empty list is returned.
    /// </summary>
    SortedList<int, SubClassDesignatorAttrDef> ReadClassIdToSubClassDesignators(SqlDataReader reader)
    {
        SortedList<int, SubClassDesignatorAttrDef> slSubClassDesignatorGroupIds = [];
        if (reader.HasRows)
        {
            var extClassDefId = reader.GetOrdinal("ClassDefId");
            var extMetaId = reader.GetOrdinal("MetaId");
            var extLabel = reader.GetOrdinal("Label");

            while (reader.Read())
            {
                int classDefId = reader.GetInt32(extClassDefId);
                var subClassDesignatorAttrDef = new SubClassDesignatorAttrDef();
                subClassDesignatorAttrDef.MetaId = reader.GetInt32(extMetaId);
                subClassDesignatorAttrDef.Label = reader.GetString(extLabel).TrimEnd();
                slSubClassDesignatorGroupIds.Add(classDefId, subClassDesignatorAttrDef);
            }
        }
        reader.Close();

        return slSubClassDesignatorGroupIds;
    }

    SortedList<int, SymbolType> ReadSymbolIdToTypes(SqlDataReader reader)
    {
        SortedList<int, SymbolType> slSymbolIdToTypes = [];
        if (reader.HasRows)
        {
            var extSymbolId = reader.GetOrdinal("SymbolId");
            var extType = reader.GetOrdinal("Type");
            while (reader.Read())
            {
                var id = reader.GetInt32(extSymbolId);
                // The Type is trimmed and lower-cased before matching, so "MapLine  " becomes
                // Line. Types other than the three known ones leave the symbol out of the map.
                switch (reader.GetString(extType).TrimEnd().ToLower())
                {
                    case "mappoint":
                        slSymbolIdToTypes.Add(id, SymbolType.Point);
                        break;
                    case "mapline":
                        slSymbolIdToTypes.Add(id, SymbolType.Line);
                        break;
                    case "maparea":
                        slSymbolIdToTypes.Add(id, SymbolType.Area);
                        break;
                    default:
                        break;
                }
            }
        }
        reader.Close();

        return slSymbolIdToTypes;
    }

    /// <summary>
    /// One start value per table and key column, each keyed by a lower-case name such as
    /// "definition_metaid_seq".
    /// </summary>
    public SortedList<string, int> ReadCounterStartValues()
    {
        SortedList<string, int> slCounterStartValues = [];
        GetCounterStartValue("Definition", "MetaId", ref slCounterStartValues);
        GetCounterStartValue("Attribute", "AttributeId", ref slCounterStartValues);
        GetCounterStartValue("Event", "EventId", ref slCounterStartValues);
        GetCounterStartValue("Object", "ObjectId", ref slCounterStartValues);

        return slCounterStartValues;
    }

    public List<TableSchema> ReadSqlServerSchema()
    {
        List<TableSchema> tableSchemas = [];

        SortedList<string, string> tableNames = [];
        // Only base tables are listed, so views are not included.
        var command = new SqlCommand("select * from INFORMATION_SCHEMA.TABLES  where TABLE_TYPE = 'BASE TABLE'", _connection);
        using (var reader = command.ExecuteReader())
        {
            while (reader.Read())
            {
                string tableName = (string)reader["TABLE_NAME"];
                string schemaName = (string)reader["TABLE_SCHEMA"];
                // The dtproperties table is skipped, matched without regard to case.
                if (tableName.ToLower() != "dtproperties")
                {
                    // Keyed by table name alone, so the same name in two schemas makes Add throw.
                    // The sorted keys fix the order of the returned list.
                    tableNames.Add(tableName, schemaName);
                }
            }
        }

        foreach (var tableName in tableNames.Keys)
        {
            var ts = CreateTableSchema(tableName);
            ts.SchemaName = tableNames[tableName];
            tableSchemas.Add(ts);
        }
        return tableSchemas;
    }

    /// <summary>
    /// Column 0 must be a non-NULL int. Column 1 may be any type Convert.ToInt32 accepts. Rows
    /// whose column 1 is NULL are skipped, and a repeated id makes Add throw. The reader is closed
    /// whether or not it had rows.
    /// </summary>
    public static SortedList<int, int> ReadIdtoIdMapping(SqlDataReader reader)
    {
        SortedList<int, int> sl = [];
        if (reader.HasRows)
        {
            int readerIdColNo = 0;
            int readerValueColNo = 1;
            while (reader.Read())
            {
                var id = reader.GetInt32(readerIdColNo);
                if (!reader.IsDBNull(readerValueColNo))
                {
                    var value = Convert.ToInt32(reader.GetValue(readerValueColNo));
                    sl.Add(id, value);
                }
            }
            reader.Close();
        }
        reader.Close();
        return sl;
    }

    /// <summary>
    /// Reads column 0 of every row as a non-NULL int. Repeated ids collapse into one, and an empty
    /// result gives an empty set.
    /// </summary>
    public static HashSet<int> ReadHashSet(SqlDataReader reader)
    {
        HashSet<int> hs = [];
        while (reader.Read())
        {
            var id = reader.GetInt32(0);
            hs.Add(id);
        }
        reader.Close();

        return hs;
    }

    /// <summary>
    /// Like ReadIdtoIdMapping, but column 1 must be a string, and a NULL there is stored as a null
    /// value instead of skipping the row.
    /// </summary>
    public static SortedList<int, string?> ReadIdtoStringMapping(SqlDataReader reader)
    {
        SortedList<int, string?> sl = [];
        if (reader.HasRows)
        {
            int readerIdColNo = 0;
            int readerValueColNo = 1;
            while (reader.Read())
            {
                var id = reader.GetInt32(readerIdColNo);
                if (reader.IsDBNull(readerValueColNo))
                {
                    sl.Add(id, null);
                }
                else
                {
                    var value = reader.GetString(readerValueColNo);
                    sl.Add(id, value);
                }
            }
            reader.Close();
        }
        reader.Close();
        return sl;
    }

    SortedList<int, Definition>? ReadDefinitions(SqlDataReader reader)
    {
        // With no rows the reader is closed and null is returned, so callers must handle null as
        // well as a filled list.
        if (reader.HasRows)
        {
            SortedList<int, Definition> slDefinitions = [];
            int extMetaId = reader.GetOrdinal("MetaId");
            int extVersionReferenceId = reader.GetOrdinal("VersionReferenceId");
            int extName = reader.GetOrdinal("Name");
            int extDescription = reader.GetOrdinal("Description");
            int extToolTip = reader.GetOrdinal("ToolTip");
            int extHelp = reader.GetOrdinal("Help");
            int extIsVisible = reader.GetOrdinal("IsVisible");
            int extExternalId = reader.GetOrdinal("ExternalId");
            while (reader.Read())
            {
                Definition definition = new Definition();
                definition.MetaId = reader.GetInt32(extMetaId);
                definition.VersionReferenceId = reader.GetInt32(extVersionReferenceId);
                // Name is required and read without a NULL check. The three text columns after it
                // are optional and trimmed of trailing spaces.
                definition.Name = reader.GetString(extName).TrimEnd();
                if (!reader.IsDBNull(extDescription))
                    definition.Description = reader.GetString(extDescription).TrimEnd();
                if (!reader.IsDBNull(extToolTip))
                    definition.ToolTip = reader.GetString(extToolTip).TrimEnd();
                if (!reader.IsDBNull(extHelp))
                    definition.Help = reader.GetString(extHelp).TrimEnd();
                // IsVisible is read with GetInt16, so the column must be a smallint.
                definition.IsVisible = reader.GetInt16(extIsVisible);
                if (!reader.IsDBNull(extExternalId))
                    definition.ExternalId = reader.GetInt32(extExternalId);
                slDefinitions.Add(definition.MetaId, definition);

            }
            reader.Close();
            return slDefinitions;
        }
        else
        {
            reader.Close();
            return null;
        }
    }

    /// <summary>
    /// Each id gets the count of entries added before it, which is its zero-based position in query
    /// order. A repeated id makes Add throw.
    /// </summary>
    SortedList<int, int> ReadIdToRowOrderMapping(SqlDataReader reader)
    {
        SortedList<int, int> slOrder = [];
        if (reader.HasRows)
        {
            int extMetaId = 0;

            while (reader.Read())
            {
                int id = reader.GetInt32(extMetaId);
                slOrder.Add(id, slOrder.Count);
            }
            reader.Close();
        }
        reader.Close();
        return slOrder;
    }

    SortedList<int, SymbolType> ReadIdtoSymbolTypeMapping(SqlDataReader reader)
    {
        SortedList<int, SymbolType> slIdtoSymbolType = [];
        if (reader.HasRows)
        {
            int extKeyIdIndex = 0;
            int extObjectTypeNameIndex = 1;
            while (reader.Read())
            {
                int id = reader.GetInt32(extKeyIdIndex);
                string typeName = reader.GetString(extObjectTypeNameIndex);
                // Each id maps to the SymbolType that DefaultGeoObjectDef derives from the type
                // name in column 1.
                slIdtoSymbolType.Add(id, DefaultGeoObjectDef.GeoObjectTypeToSymbolType(typeName));
            }
            reader.Close();
        }
        reader.Close();
        return slIdtoSymbolType;
    }

    /// <summary>
    /// Runs three queries in order: columns, then primary keys, then collations. The last two look
    /// up columns by name in ts.Columns, so the column query has to fill it first.
    /// </summary>
    TableSchema CreateTableSchema(string tableName)
    {
        TableSchema ts = new();
        ts.TableName = tableName;
        ts.Columns = new List<ColumnSchema>();
        // Column rows come back in ORDINAL_POSITION order, which is the order GetColumnIndex
        // counts in. IDENT is 1 for an identity column.
        var columnsCommand = new SqlCommand("SELECT COLUMN_NAME,COLUMN_DEFAULT,IS_NULLABLE,DATA_TYPE,CHARACTER_MAXIMUM_LENGTH,CHARACTER_SET_NAME,  (columnproperty(object_id(TABLE_NAME), COLUMN_NAME, 'IsIdentity')) AS [IDENT] FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @tableName ORDER BY ORDINAL_POSITION ASC", _connection);
        columnsCommand.Parameters.AddWithValue("@tableName", tableName);
        using (var readerColumns = columnsCommand.ExecuteReader())
        {
            while (readerColumns.Read())
            {
                object dbObj = readerColumns["COLUMN_NAME"];
                if (!(dbObj is DBNull))
                {
                    string columnName = (string)readerColumns["COLUMN_NAME"];
                    dbObj = readerColumns["COLUMN_DEFAULT"];
                    string defaultValue;
                    if (dbObj is DBNull)
                        defaultValue = string.Empty;
                    else
                        defaultValue = (string)dbObj;
                    bool isNullable = true;
                    dbObj = readerColumns["IS_NULLABLE"];
                    isNullable = (string)dbObj == "YES";
                    string dataType = (string)readerColumns["DATA_TYPE"];
                    // A NULL IDENT is treated as 0, so such a column is not marked as identity.
                    if (readerColumns["IDENT"] is DBNull)
                        dbObj = 0;
                    else
                        dbObj = readerColumns["IDENT"];
                    bool isIdentity = (int)dbObj == 1;
                    // Validation runs on the SQL Server type name before renaming. An unlisted
                    // type throws and stops the whole schema read.
                    ValidateDataType(dataType);
                    string collation = string.Empty;
                    dbObj = readerColumns["CHARACTER_SET_NAME"];
                    if (!(dbObj is DBNull))
                        collation = (string)dbObj;
                    // charlen -1 means no character length. size starts at 4 and changes only in
                    // the cases below.
                    int charlen = -1;
                    int size = 4; // assume int
                    dbObj = readerColumns["CHARACTER_MAXIMUM_LENGTH"];
                    if (!(dbObj is DBNull))
                    {
                        charlen = Convert.ToInt32(dbObj);
                        // Unicode character columns count two bytes per character. For example,
                        // nvarchar(50) gives CharLength 50 and Size 100.
                        if (collation.ToUpper() == "UNICODE")
                        {
                            size = charlen * 2;
                        }
                        else
                        {
                            size = charlen;
                        }
                    }
                    else
                    {
                        // Types without a character length get fixed sizes: 8 for datetime and
                        // bigint, 2 for smallint, 1 for bit and tinyint. All others, such as float
                        // or decimal, keep 4.
                        if (dataType == "int")
                        {
                            size = 4;
                        }
                        else
                        {
                            if (dataType == "datetime" || dataType == "bigint" || dataType == "bigint")
                                size = 8;
                            else if (dataType == "smallint")
                                size = 2;
                            else if (dataType == "bit" || dataType == "tinyint")
                                size = 1;
                        }
                    }
                    // Only the first matching branch runs. A datetime renamed to "timestamp" here
                    // is therefore not renamed again, while a SQL Server timestamp column becomes
                    // "blob".
                    if (dataType == "timestamp")
                    {
                        dataType = "blob";
                    }
                    else if (dataType == "datetime" || dataType == "smalldatetime")
                    {
                        dataType = "timestamp";
                    }
                    else if (dataType == "decimal")
                    {
                        dataType = "numeric";
                    }
                    else if (dataType == "money" || dataType == "smallmoney")
                    {
                        dataType = "numeric";
                    }
                    else if (dataType == "binary" || dataType == "varbinary" || dataType == "image")
                    {
                        // Binary types drop their length: CharLength becomes -1, but Size keeps
                        // the byte count computed above.
                        dataType = "bytea";
                        charlen = -1;
                    }
                    else if (dataType == "bit")
                    {
                        dataType = "boolean";
                        // Bit defaults stored as (0) and (1) are rewritten to false and true to
                        // match the boolean type.
                        if (defaultValue == "(0)")
                            defaultValue = "false";
                        else if (defaultValue == "(1)")
                            defaultValue = "true";
                    }
                    else if (dataType == "tinyint")
                    {
                        dataType = "smallint";
                    }
                    else if (dataType == "bigint")
                    {
                        dataType = "integer";
                    }
                    else if (dataType == "sql_variant")
                    {
                        dataType = "blob";
                    }
                    else if (dataType == "xml")
                    {
                        dataType = "varchar";
                    }
                    else if (dataType == "nvarchar")
                    {
                        dataType = "varchar";
                    }
                    else if (dataType == "uniqueidentifier")
                    {
                        dataType = "varchar";
                    }
                    else if (dataType == "ntext" || dataType == "text")
                        charlen = -1;
                    else if (dataType == "nchar")
                        dataType = "char";
                    // The check runs on the renamed type. For an int column, textual defaults
                    // ('False') and ('True') become (0) and (1).
                    if (dataType == "bit" || dataType == "int")
                    {
                        if (defaultValue == "('False')")
                            defaultValue = "(0)";
                        else if (defaultValue == "('True')")
                            defaultValue = "(1)";
                    }
                    ColumnSchema cs = new(ts);
                    cs.ColumnName = columnName;
                    cs.ColumnType = dataType;
                    cs.CharLength = charlen;
                    cs.Size = size;
                    cs.IsNullable = isNullable;
                    cs.IsIdentity = isIdentity;
                    ts.Columns.Add(cs);
                }
            }
        }

        // sp_pkeys returns the key columns. They are appended to PrimaryKey in the order returned,
        // and the first column with the same name is marked as a primary key.
        var primaryKeysCommand = new SqlCommand("EXEC sp_pkeys @tableName", _connection);
        primaryKeysCommand.Parameters.AddWithValue("@tableName", tableName);
        using (var readerPrimaryKeys = primaryKeysCommand.ExecuteReader())
        {
            ts.PrimaryKey = new List<string>();
            while (readerPrimaryKeys.Read())
            {
                string columnName = (string)readerPrimaryKeys["COLUMN_NAME"];
                ts.PrimaryKey.Add(columnName);
                foreach (ColumnSchema cs in ts.Columns)
                {
                    if (cs.ColumnName == columnName)
                    {
                        cs.IsPrimaryKey = true;
                        break;
                    }
                }
            }
        }

        var collationCommand = new SqlCommand("EXEC sp_tablecollations @tableName", _connection);
        collationCommand.Parameters.AddWithValue("@tableName", tableName);
        // sp_tablecollations returns a tds_collation byte array per column. Columns where it is
        // NULL are left unchanged.
        using (var readerCollation = collationCommand.ExecuteReader())
        {
            while (readerCollation.Read())
            {
                bool? isCaseSensitive = null;
                string columnName = (string)readerCollation["name"];
                if (readerCollation["tds_collation"] != System.DBNull.Value)
                {
                    // When bit 0x10 of the third byte is set the column is marked not case
                    // sensitive, and otherwise case sensitive.
                    if ((((byte[])readerCollation["tds_collation"])[2] & 0x10) != 0)
                        isCaseSensitive = false;
                    else
                        isCaseSensitive = true;
                }
                if (isCaseSensitive != null)
                {
                    foreach (ColumnSchema cs in ts.Columns)
                    {
                        if (cs.ColumnName == columnName)
                        {
                            cs.IsCaseSensitivite = isCaseSensitive;
                            break;
                        }
                    }
                }
            }
        }
        return ts;
    }

    /// <summary>
    /// Allows only the listed SQL Server type names. Any other type, for example date or datetime2,
    /// throws an ApplicationException that names it.
    /// </summary>
    private static void ValidateDataType(string dataType)
    {
        if (dataType == "int" || dataType == "smallint" || dataType == "bit" || dataType == "float" || dataType == "real" || dataType == "nvarchar" || dataType == "varchar" || dataType == "timestamp" || dataType == "varbinary" || dataType == "image" || dataType == "text" || dataType == "ntext" || dataType == "bigint" || dataType == "char" || dataType == "numeric" || dataType == "binary" || dataType == "smalldatetime" || dataType == "smallmoney" || dataType == "money" || dataType == "tinyint" || dataType == "uniqueidentifier" || dataType == "xml" || dataType == "sql_variant" || dataType == "decimal" || dataType == "nchar" || dataType == "datetime")
        {
            return;
        }
        else
        {
            throw new ApplicationException("Validation failed for data type [" + dataType + "]");
        }
    }

    private void GetCounterStartValue(string tableName, string columnName, ref SortedList<string, int> slCounterStartValues)
    {
        // Table and column names are inserted into the SQL text through string.Format.
        var val = ExecuteScalar("SELECT MAX({0}) FROM {1};", columnName, tableName);
        // MAX over an empty table returns DBNull, which gives 1. Otherwise the maximum plus one is
        // used, so a maximum of 41 gives 42.
        var startValue = DBNull.Value == val ? 1 : Convert.ToInt32(val) + 1;
        // Keys are lower-cased, so ("Event", "EventId") becomes "event_eventid_seq". Calling this
        // twice for the same pair makes Add throw.
        slCounterStartValues.Add(string.Format("{0}_{1}_seq", tableName.ToLower(), columnName.ToLower()), startValue);
    }
}
