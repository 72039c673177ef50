/*
 * Wraps one PostgreSQL/PostGIS connection for a map layer library. It opens and reuses an Npgsql
 * connection, builds SQL text for class, subclass and historic geometry layers, and reads database
 * metadata such as attribute definitions, result column schemas, spatial reference systems and the
 * SRID. Instances built from a connection string are kept in a static list keyed by
 * PgConnectionString; instances built from an existing NpgsqlConnection are not registered.
 * Per-instance caches of geometry types, raster classes and used symbol ids are filled on first
 * property access by the Load methods and cleared by the Reset methods. Most query methods call
 * Open first, so a closed or disposed instance reconnects on its next query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Map.PgGis.Lib.Properties;
using Zentafen.SystemUtils;

using Npgsql;
using NpgsqlTypes;

// ReSharper disable CheckNamespace

namespace Zentafen.Map.PgGis.Lib.Off
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Each instance owns one NpgsqlConnection in Connection plus its own lazily filled caches, so
    /// two instances over the same database load those caches separately.
    /// </summary>
    public class GisDb : IDisposable
    {
        #region Constructors

        /// <summary>
        /// Registry shared by every caller of GetGisDbForConnectionString. It is created on first
        /// use by either the private constructor or the factory, and CloseAll replaces it with an
        /// empty list instead of removing entries.
        /// </summary>
        private static SortedList<PgConnectionString, GisDb> _slInstances;

        /// <summary>
        /// System definitions for this database; LoadSrid uses them to resolve the meta ids of the
        /// system class and of its coordinate system attribute.
        /// </summary>
        private readonly ISysDefs _sysDefs;

        /// <summary>
        /// Reached through GetGisDbForConnectionString. The stored ConnectionString gains an
        /// application name and PersistSecurityInfo, so the password stays readable from
        /// Connection.ConnectionString after opening, while SysDefs and the registry key use the
        /// caller's unmodified string. The connection opens at once, so a bad string or an
        /// unreachable server throws here before the instance is registered.
        /// </summary>
        private GisDb(string connectionString)
        {
            NpgsqlConnectionStringBuilder conStringBuilder = new NpgsqlConnectionStringBuilder(connectionString);
            conStringBuilder.ApplicationName = "Intrasis GisDb";
            conStringBuilder.PersistSecurityInfo = true;
            this.ConnectionString = conStringBuilder.ConnectionString;

            _sysDefs = SysDefs.CreateSysDefs(connectionString);

            Open();

            Kernel32.DebugLog("GisDb(conString) DbName: {0}, ProcessID: {1}", this.Connection.Database, this.Connection.ProcessID);

            if (_slInstances == null)
            {
                _slInstances = new SortedList<PgConnectionString, GisDb>();
            }
            // The key is built from the original string, matching the key the factory looks up.
            // SortedList.Add throws if an equal key is already present.
            var cs = new PgConnectionString(connectionString);

            _slInstances.Add(cs, this);
        }// GisDb


        /// <summary>
        /// GisDb constructor that does not look up instances in the instance list, meaning that every call create a new instance
        /// </summary>
        /// <param name="connection"></param>
        public GisDb(NpgsqlConnection connection)
        {
            // The caller's connection becomes this instance's Connection, so Close and Dispose
            // close the caller's connection as well. Open leaves an already open connection as it
            // is.
            this.Connection = connection;
            this.ConnectionString = connection.ConnectionString;
            _sysDefs = SysDefs.CreateSysDefs(connection);

            Open();
        }// GisDb

        /// <summary>
        /// Dispose only closes the connection. The instance stays in the registry, and any later
        /// call that runs Open creates a fresh connection from ConnectionString.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Null after Close until the next Open. Only Open, Close and the connection-based
        /// constructor assign it.
        /// </summary>
        internal NpgsqlConnection Connection { get; private set; }
        public string ConnectionString { get; }

        public string ServerName
        {
            get
            {
                return Connection == null ? null : Connection.DataSource;
            }
        }

        public string Database
        {
            get
            {
                return Connection == null ? null : Connection.Database;
            }
        }

        public string Username
        {
            get
            {
                // Parses the live connection string on each read. For instances built from a
                // connection string, the user name survives there because the constructor sets
                // PersistSecurityInfo.
                return Connection == null
                    ? null
                    : new NpgsqlConnectionStringBuilder(Connection.ConnectionString).Username;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private SortedList<int, List<Entities.GeometryType>> _slClassGeometries;
        /// <summary>
        /// Clears the class geometry cache and the inverse GeometryClasses map, then reloads
        /// through the ClassGeometries getter. The subclass cache is not cleared here, but
        /// LoadGeometryTypes overwrites it in the same reload.
        /// </summary>
        public SortedList<int, List<Entities.GeometryType>> ResetClassGeometries()
        {
            _slClassGeometries = null;
            _slGeometryClasses = null;
            return this.ClassGeometries;
        }
        public SortedList<int, List<Entities.GeometryType>> ClassGeometries
        {
            get
            {
                // LoadGeometryTypes assigns both the class and subclass caches. If reading fails,
                // the reader helper logs the error and still assigns the lists it built, so the
                // cache is non-null and is not retried until ResetClassGeometries.
                if (_slClassGeometries == null)
                    LoadGeometryTypes(true);
                return _slClassGeometries;
            }
        }
        public SortedList<int, List<Entities.GeometryType>> SubClassGeometries
        {
            get
            {
                // Shares one load with ClassGeometries; whichever getter runs first fills both
                // caches.
                if (_slSubClassGeometries == null)
                    LoadGeometryTypes(true);
                return _slSubClassGeometries;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private HashSet<int> _hsRasterClasses;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private HashSet<int> _hsRasterSubClasses;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private SortedList<int, List<Entities.GeometryType>> _slSubClassGeometries;

        /// <summary>
        /// Clears both raster caches and reloads them through RasterClasses.
        /// </summary>
        public HashSet<int> ResetClassRasters()
        {
            _hsRasterClasses = null;
            _hsRasterSubClasses = null;
            return this.RasterClasses;
        }

        public HashSet<int> RasterClasses
        {
            get
            {
                if (_hsRasterClasses == null)
                    LoadRasterClassSubClasses();
                return _hsRasterClasses;
            }
        }
        public HashSet<int> RasterSubClasses
        {
            get
            {
                if (_hsRasterSubClasses == null)
                    LoadRasterClassSubClasses();
                return _hsRasterSubClasses;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private SortedList<int, HashSet<int>> _slClassSymbolIds;
        /// <summary>
        /// Clears only the class map, but LoadUsedSymbolIds reassigns both maps, so the subclass
        /// map is refreshed as well.
        /// </summary>
        public SortedList<int, HashSet<int>> ResetClassSymbolIds()
        {
            _slClassSymbolIds = null;
            return this.ClassSymbolIds;
        }

        public SortedList<int, HashSet<int>> ClassSymbolIds
        {
            get
            {
                if (_slClassSymbolIds == null)
                    LoadUsedSymbolIds();
                return _slClassSymbolIds;
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private SortedList<int, HashSet<int>> _slSubClassSymbolIds;
        public SortedList<int, HashSet<int>> SubClassSymbolIds
        {
            get
            {
                if (_slSubClassSymbolIds == null)
                    LoadUsedSymbolIds();
                return _slSubClassSymbolIds;
            }
        }


        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private SortedList<Entities.GeometryType, List<int>> _slGeometryClasses;
        public SortedList<Entities.GeometryType, List<int>> GeometryClasses
        {
            get
            {
                if (_slGeometryClasses == null)
                {
                    _slGeometryClasses = new SortedList<Entities.GeometryType, List<int>>();

                    // Example: ClassGeometries {3: [Polygon, Point], 5: [Polygon]} gives {Point:
                    // [3], Polygon: [3, 5]}. The Contains check keeps a class id from being listed
                    // twice under one type.
                    foreach (var geomKvp in ClassGeometries)
                    {
                        foreach (Entities.GeometryType type in geomKvp.Value)
                        {
                            if (!_slGeometryClasses.ContainsKey(type))
                                _slGeometryClasses.Add(type, new List<int>());
                            if (!_slGeometryClasses[type].Contains(geomKvp.Key))
                                _slGeometryClasses[type].Add(geomKvp.Key);
                        }
                    }
                }

                return _slGeometryClasses;
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int? _srid = null;
        public int Srid
        {
            get
            {
                // Returns 0 when no coordinate system value is stored, whereas the static
                // LoadSrid(IDbSession) reports the same case as -1.
                if (_srid == null)
                    LoadSrid();
                return _srid.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Raw SQL text from the library resources, returned unchanged.
        /// </summary>
        public static string BaseSelectGeometrySql { get { return Zentafen.Map.PgGis.Lib.Properties.Resources.SelectGeometry; } }


        #endregion

        #region Public methods
        /// <summary>
        /// Get GisDb for connection string. Only one GisDb per unique connection string
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public static GisDb GetGisDbForConnectionString(string connectionString)
        {
            if (_slInstances == null)
            {
                _slInstances = new SortedList<PgConnectionString, GisDb>();
            }
            // Instances are shared per PgConnectionString key, so repeated calls with an equal
            // string return the same object. This includes one that was closed or disposed; its
            // next query reopens the connection.
            var cs = new PgConnectionString(connectionString);
            if (_slInstances.ContainsKey(cs))
            {
                return _slInstances[cs] ?? (_slInstances[cs] = new GisDb(connectionString));
            }

            // The constructor has already added db under an equal key, so TryAdd finds it present
            // and leaves the list unchanged.
            GisDb db = new GisDb(connectionString);
            _slInstances.TryAdd(cs, db);
            return db;
        }

        /// <summary>
        /// GisDb factory that do not search for instances in the instance list, meaning that every call create a new instance
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static GisDb GetGidDbFromConnection(NpgsqlConnection connection)
        {
            // Not registered, so each call gives a separate instance over the caller's connection.
            // The constructor opens the connection if it is closed.
            GisDb db = new GisDb(connection);
            Kernel32.DebugLog("GetGidDbFromConnection(DbName: {0}, ProcessID: {1})", connection.Database, connection.ProcessID);
            return db;
        }

        public static void CloseAll()
        {
            // Closes every registered instance, then starts a new empty registry. Later factory
            // calls create new instances, while old references keep working by reopening on
            // demand.
            if (_slInstances != null)
            {
                foreach (GisDb instance in _slInstances.Values)
                {
                    instance.Close();
                }
            }
            _slInstances = new SortedList<PgConnectionString, GisDb>();
        }

        public void Close()
        {
            // Only an open connection is closed, but the reference is dropped in every case, so
            // the next Open builds a new NpgsqlConnection from ConnectionString.
            if (Connection != null && Connection.State == ConnectionState.Open)
            {
                Connection.Close();
            }
            Connection = null;
        }

        public void Open()
        {
            // Creates the connection if Close dropped it and opens it only from the Closed state.
            // An open connection is left untouched, which makes Open cheap to call before each
            // query.
            if (Connection == null)
                Connection = new NpgsqlConnection(ConnectionString);
            if (Connection != null && Connection.State == ConnectionState.Closed)
                Connection.Open();
        }

        public object ExecuteScalar(string format, params object[] args)
        {
            // The SQL is built with string.Format, so args are inserted as text and any literal
            // braces in format must be doubled. An NpgsqlException is logged and turned into a
            // null result; other exceptions propagate.
            NpgsqlCommand command = null;
            try
            {
                Open();

                command = new NpgsqlCommand(string.Format(format, args), Connection);
                object ret = command.ExecuteScalar();
                // The command is disposed and cleared before returning, so the finally block does
                // not dispose it again. On an exception, the finally block disposes it.
                command.Dispose();
                command = null;
                return ret;
            }
            catch (NpgsqlException e)
            {
                Kernel32.DebugLog(e.ToString());
                return null;
            }
            finally
            {
                command?.Dispose();
            }
        }

        public DataRow FetchRow(string format, params object[] args)
        {
            // Returns the first row of the filled table. It does not call Open, so Connection must
            // not be null, as it is after Close. With zero rows, Rows[0] throws
            // IndexOutOfRangeException, which the NpgsqlException handler does not catch.
            NpgsqlCommand command = null;
            try
            {
                command = new NpgsqlCommand(string.Format(format, args), Connection);
                NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(command);
                DataTable table = new DataTable();
                adapter.Fill(table);
                adapter.Dispose();
                command.Dispose();
                return table.Rows[0];
            }
            catch (NpgsqlException e)
            {
                Kernel32.DebugLog(e.ToString());
                return null;
            }
            finally
            {
                command?.Dispose();
            }
        }

        public string GetServerDateTime()
        {
            // Runs on a separate short-lived connection rather than Connection, so it works after
            // Close and leaves the shared connection's state unchanged. The timestamp is turned
            // into text with ToString, so its format follows the current culture. A null
            // ConnectionString gives null.
            string ret = null;
            if (ConnectionString != null)
            {
                NpgsqlConnection con = new NpgsqlConnection(ConnectionString);
                con.Open();
                NpgsqlCommand cmd = new NpgsqlCommand("select current_timestamp;", con);
                ret = cmd.ExecuteScalar()?.ToString();
                cmd.Dispose();
                con.Close();
                con.Dispose();
                con = null;
            }
            return ret;
        }

        public SortedList<int, SpatialSystem> ListSpatialSystems()
        {
            NpgsqlDataReader reader = null;

            try
            {
                Open();

                // Reads every row of the PostGIS spatial_ref_sys table; ReadSpatialSystems keys
                // the result by srid.
                NpgsqlCommand cmd = new NpgsqlCommand("SELECT * FROM spatial_ref_sys", Connection);
                reader = cmd.ExecuteReader(CommandBehavior.Default);

                return ReadSpatialSystems(reader);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                reader?.Close();
                reader?.Dispose();
            }
        }

        public List<Column> ListResultColumns(string sql, List<AttributeDef> classAttributes, List<AttributeDef> subclassAttributes)
        {
            NpgsqlDataReader reader = null;

            try
            {
                Open();
                // The caller's SQL gets ' LIMIT 1;' appended, so it must be a single SELECT with
                // no trailing semicolon or LIMIT of its own. Example: 'SELECT o."Name" FROM
                // "Object" o' becomes the same text followed by ' LIMIT 1;'. Only the column
                // schema of the reader is used.
                NpgsqlCommand cmd = new NpgsqlCommand(sql + " LIMIT 1;", Connection);

                reader = cmd.ExecuteReader(CommandBehavior.Default);

                // ReadResultColumns works on copies of both attribute lists, so matching does not
                // change the caller's lists.
                return ReadResultColumns(reader, classAttributes, subclassAttributes);
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
                throw;
            }
            finally
            {
                reader?.Close();
                reader?.Dispose();
            }

        }

        public List<Column> ListTableColumns(string tableName)
        {
            NpgsqlDataReader reader = null;

            try
            {
                // The table name fills placeholder {0} of the resource SQL. The query must return
                // columns named Column and DataType, which ReadColumns reads by name.
                string sql = String.Format(Resources.SelectTableColumns, tableName);
                Open();
                NpgsqlCommand cmd = new NpgsqlCommand(sql, Connection);

                reader = cmd.ExecuteReader(CommandBehavior.Default);

                return ReadColumns(reader);
            }
            catch (Exception e)
            {
                Logg.Log("Exception: {0}", e.ToString());
                throw;
            }
            finally
            {
                reader?.Close();
                reader?.Dispose();
            }

        }

        public List<AttributeDef> ListAttributes(int metaId)
        {
            NpgsqlDataReader reader = null;

            try
            {
                // metaId fills the resource's placeholder. The query must return the ten columns
                // that ReadObjectAttributes looks up by name.
                string sql = String.Format(Resources.SelectObjectAttributes, metaId);
                Open();
                NpgsqlCommand cmd = new NpgsqlCommand(sql, Connection);

                reader = cmd.ExecuteReader(CommandBehavior.Default);

                return ReadObjectAttributes(reader);
            }
            catch (Exception e)
            {
                Logg.Log("Exception: {0}", e.ToString());
                throw;
            }
            finally
            {
                reader?.Close();
                reader?.Dispose();
            }
        }

        public SortedList<int, List<Entities.GeometryType>> ListClassGeometryTypes(bool filterUnwantedGeomDuplicates)
        {
            NpgsqlDataReader reader = null;

            try
            {
                Open();
                // Returns one row per distinct class id and PostGIS type name from
                // ST_GeometryType, and ReadClassGeometryTypes groups them per class. The result
                // goes only to the caller and is not stored in the ClassGeometries cache.
                NpgsqlCommand cmd = new NpgsqlCommand("SELECT DISTINCT o.\"ClassId\", ST_GeometryType(go.the_geom) as \"Type\" FROM \"Object\" o JOIN \"GeoRel\" gr ON o.\"ObjectId\" = gr.\"ObjectId\" JOIN \"GeoObject\" go ON gr.\"GeoObjectId\" = go.\"ObjectId\";", Connection);

                reader = cmd.ExecuteReader(CommandBehavior.Default);

                return ReadClassGeometryTypes(reader, filterUnwantedGeomDuplicates);
            }
            catch (Exception e)
            {
                Logg.Log("Exception: {0}", e.ToString());
                throw;
            }
            finally
            {
                reader?.Close();
                reader?.Dispose();
            }
        }

        public void LoadGeometryTypes(bool filterUnwantedGeomDuplicates)
        {
            NpgsqlDataReader reader = null;

            try
            {
                Open();
                // The resource query must return ClassId, a nullable SubClassId and a Type column.
                // The results are written straight into the class and subclass geometry caches
                // through the out arguments.
                NpgsqlCommand cmd = new NpgsqlCommand(Resources.SelectGeometryTypes, Connection);

                reader = cmd.ExecuteReader(CommandBehavior.Default);

                // ReadClassSubClassGeometryTypes catches its own read errors and closes the
                // reader, so the catch here mainly sees failures from Open and ExecuteReader.
                ReadClassSubClassGeometryTypes(reader, true, out _slClassGeometries, out _slSubClassGeometries);
            }
            catch (Exception e)
            {
                Logg.Log("Exception: {0}", e.ToString());
                throw;
            }
            finally
            {
                reader?.Close();
                reader?.Dispose();
            }
        }

        public void LoadRasterClassSubClasses()
        {
            NpgsqlDataReader reader = null;

            try
            {
                Open();
                // Reads the same ClassId, SubClassId and Type column names as the geometry-type
                // query, but keeps only the rows whose Type is RASTER.
                NpgsqlCommand cmd = new NpgsqlCommand(Resources.SelectRasterClassSubClasses, Connection);

                reader = cmd.ExecuteReader(CommandBehavior.Default);

                ReadRasterClassSubClasses(reader, out _hsRasterClasses, out _hsRasterSubClasses);
            }
            catch (Exception e)
            {
                Logg.Log("Exception: {0}", e.ToString());
                throw;
            }
            finally
            {
                reader?.Close();
                reader?.Dispose();
            }
        }

        public void LoadUsedSymbolIds()
        {
            NpgsqlDataReader reader = null;

            try
            {
                Open();
                // Lists distinct class, subclass and symbol id triples of objects linked to geo
                // objects, and ReadUsedSymbolIds fills both symbol caches from them.
                NpgsqlCommand cmd = new NpgsqlCommand("SELECT DISTINCT o.\"ClassId\", o.\"SubClassId\", go.\"SymbolId\" FROM \"Object\" o JOIN \"GeoRel\" gr ON o.\"ObjectId\" = gr.\"ObjectId\" JOIN \"GeoObject\" go ON gr.\"GeoObjectId\" = go.\"ObjectId\";", Connection);
                reader = cmd.ExecuteReader(CommandBehavior.Default);
                ReadUsedSymbolIds(reader, true, out _slClassSymbolIds, out _slSubClassSymbolIds);
            }
            catch (Exception e)
            {
                Logg.Log("Exception: {0}", e.ToString());
                throw;
            }
            finally
            {
                reader?.Close();
                reader?.Dispose();
            }
        }

        /// <summary>
        /// Builds one SELECT DISTINCT for the objects of a class. The built-in columns come first,
        /// then one column per non-BLOB class attribute, then a FROM clause whose joins depend on
        /// withGeom, classNames and the id filter. outAttributes receives the full attribute list,
        /// BLOB attributes included, or null when includeAttributes is false. The column order
        /// matters to ReadResultColumns, which treats the leading built-in names as identifiers.
        /// </summary>
        public string BuildClassLayerQuerySql(int classId, List<int> filterById, string filterIdField, bool withGeom, bool castValues, bool classNames, out List<AttributeDef> outAttributes, bool includeAttributes = true)
        {
            StringBuilder sb = new StringBuilder();

            StringBuilder sbJoin = new StringBuilder();

            // The shape is returned as EWKB bytes in the_geom rather than as a geometry value, so
            // ReadResultColumns keeps this column instead of skipping it.
            string geoSql = withGeom ? ", ST_AsEWKB(go.the_geom) as \"the_geom\"" : string.Empty;
            // SymbolId and the geo object's PublicId exist only with geometry, because the go and
            // ogeo aliases come from the geometry joins.
            string geoIdSql = withGeom ? ", go.\"SymbolId\", ogeo.\"PublicId\" as \"GeoObjectId\"" : string.Empty;

            if (classNames)
            {
                sb.Append($"SELECT DISTINCT o.\"PublicId\"{geoSql}, o.\"Name\", d1.\"Name\" as \"Class\", d2.\"Name\" as \"SubClass\"{geoIdSql}");
            }
            else
            {
                // This select list reads go."SymbolId" even without geometry, which needs the
                // GeoObject join. The two branches below that would lack that join throw
                // NotImplementedException.
                sb.Append($"SELECT DISTINCT o.\"PublicId\"{geoSql}, o.\"Name\", o.\"ClassId\", o.\"SubClassId\", go.\"SymbolId\"{geoIdSql}");
            }

            if (includeAttributes)
            {
                // i numbers the per-attribute aliases av{i}, a{i} and ft{i}. The select column and
                // its join are written in the same loop pass, so they share the same number.
                // Example: Depth (Decimal), Notes (Text) and Finds (multiple) use av1, ft2 and
                // av3.
                int i = 1;
                var classAttributes = this.ListAttributes(classId);
                outAttributes = classAttributes;

                // BLOB attributes get neither a column nor a join, and they do not use up an alias
                // number.
                foreach (var aDef in classAttributes.Where(aDef => aDef.ZentafenDataType != ZentafenDataType.BLOB))
                {
                    // Labels become quoted column names. Doubling embedded quotes keeps a label
                    // such as a"b as one identifier.
                    string label = EscapeIdentifier(aDef.Label);

                    if (aDef.MultipleAllowed)
                    {
                        // Multi-valued attributes read the aggregated value column of their
                        // subquery join and are never cast.
                        sb.Append($",\r\nav{i}.value as \"{label}\"");
                    }
                    else
                    {
                        // GEO and CLASSREF values stay raw text even when casting is requested.
                        if (castValues && aDef.ZentafenDataType != ZentafenDataType.GEO && aDef.ZentafenDataType != ZentafenDataType.CLASSREF)
                        {
                            switch (aDef.ZentafenDataType)
                            {
                                case ZentafenDataType.CLASS:
                                case ZentafenDataType.INDEX:
                                    // A default that parses as an integer replaces empty values.
                                    // Example: DefaultValue "0" yields CASE WHEN av1."Value" <> ''
                                    // THEN av1."Value"::integer ELSE 0::integer END. A NULL value
                                    // also fails the <> test and gets 0.
                                    if (!string.IsNullOrWhiteSpace(aDef.DefaultValue) && int.TryParse(aDef.DefaultValue, out int defaultValue))
                                    {
                                        sb.AppendFormat(",\r\nCASE WHEN av{0}.\"Value\" <> '' THEN av{0}.\"Value\"::integer ELSE {1}::integer END as \"{2}\"", i, defaultValue, label);
                                    }
                                    else
                                    {
                                        // Without a usable default, empty or missing values become
                                        // NULL, and commas are replaced by dots before the integer
                                        // cast.
                                        sb.AppendFormat(",\r\nCASE WHEN av{0}.\"Value\" <> '' THEN Replace(av{0}.\"Value\", ',', '.')::integer ELSE {1}::integer END as \"{2}\"", i, "NULL", label);
                                    }

                                    break;

                                case ZentafenDataType.Decimal:
                                    // nullif turns empty text into NULL, and the comma is replaced
                                    // so that decimal-comma values cast. Example: '3,5' becomes
                                    // 3.5.
                                    sb.AppendFormat(",\r\nReplace(nullif(av{0}.\"Value\", ''), ',', '.')::float8 as \"{1}\"", i, label);
                                    break;

                                case ZentafenDataType.Boolean:
                                    // 'true', 'yes' and '-1' in any letter case count as true and
                                    // other text as false. Empty or missing values give NULL,
                                    // because NULL IN (...) is NULL.
                                    sb.Append($",\r\nLower(nullif(av{i}.\"Value\", '')) IN ('true', 'yes', '-1') as \"{label}\"");
                                    break;

                                case ZentafenDataType.Text:
                                    // Free text comes from the ft{i} join and passes through the
                                    // database function convert_rtf with 250 as its second
                                    // argument before the varchar cast.
                                    sb.Append($",\r\nCast(convert_rtf(ft{i}.\"Text\", 250) as varchar) as \"{label}\"");
                                    break;

                                default:
                                    sb.Append($",\r\nav{i}.\"Value\" as \"{label}\"");
                                    break;
                            }
                        }
                        else
                        {
                            // Without casting, the column is the raw value text, or the free text
                            // for Text attributes.
                            sb.Append(aDef.ZentafenDataType == ZentafenDataType.Text ? $",\r\nft{i}.\"Text\" as \"{label}\"" : $",\r\nav{i}.\"Value\" as \"{label}\"");
                        }
                    }

                    if (aDef.MultipleAllowed)
                    {
                        // Aggregates all non-empty values of this attribute per object into one
                        // text separated by ' | '. The subquery groups by object, so it adds at
                        // most one row per object. Example: the values 'A' and 'B' give 'A | B'.
                        sbJoin.AppendFormat("\r\nLEFT OUTER JOIN (SELECT a.\"ObjectId\", string_agg(av.\"Value\", ' | ') as value FROM \"AttributeValue\" av join \"Attribute\" a on a.\"MetaId\" = {0} and a.\"AttributeId\" = av.\"AttributeId\" and av.\"Value\" <> '' GROUP BY a.\"ObjectId\") av{1} ON av{1}.\"ObjectId\" = o.\"ObjectId\"", aDef.MetaId, i);
                    }
                    else if (aDef.ZentafenDataType != ZentafenDataType.Text)
                    {
                        // Left outer joins keep objects that lack this attribute; their column
                        // reads NULL.
                        sbJoin.AppendFormat("\r\nLEFT OUTER JOIN \"Attribute\" a{0} on o.\"ObjectId\" = a{0}.\"ObjectId\" and a{0}.\"MetaId\" = {1} LEFT OUTER JOIN \"AttributeValue\" av{0} on a{0}.\"AttributeId\" = av{0}.\"AttributeId\"", i, aDef.MetaId);
                    }
                    else
                    {
                        // Free text comes from "FreeText" rather than "AttributeValue". The select
                        // column refers to ft{i} both with and without castValues.
                        sbJoin.AppendFormat("\r\nLEFT OUTER JOIN \"Attribute\" a{0} on o.\"ObjectId\" = a{0}.\"ObjectId\" and a{0}.\"MetaId\" = {1} LEFT OUTER JOIN \"FreeText\" ft{0} on a{0}.\"AttributeId\" = ft{0}.\"AttributeId\"", i, aDef.MetaId);
                    }

                    i++;
                }
            }
            else
            {
                outAttributes = null;
            }

            // A null or empty id list means no id filter.
            if (filterById != null && filterById.Count > 0)
            {
                StringBuilder filterValue = new StringBuilder();
                // Joins the ids with ', '. Example: [4, 9, 12] gives '4, 9, 12' inside IN (...).
                foreach (int val in filterById)
                {
                    if (filterValue.Length > 0)
                    {
                        filterValue.Append($", {val}");
                    }
                    else
                    {
                        filterValue.Append(val);
                    }
                }

                if (withGeom)
                {
                    if (classNames)
                    {
                        // Here the IN filter sits in the join with GeoObject. Definition d2 is
                        // left-joined, so objects without a subclass still appear with a NULL
                        // SubClass.
                        sb.AppendFormat(" from \"Object\" o join \"GeoRel\" gr on o.\"ObjectId\" = gr.\"ObjectId\" and o.\"ClassId\" = {0} join \"GeoObject\" go on gr.\"GeoObjectId\" = go.\"ObjectId\" AND o.\"{1}\" IN ({2}) join \"Definition\" d1 on o.\"ClassId\" = d1.\"MetaId\" join \"Object\" ogeo on go.\"ObjectId\" = ogeo.\"ObjectId\" left outer join \"Definition\" d2 on o.\"SubClassId\" = d2.\"MetaId\" {3}", classId, EscapeIdentifier(filterIdField), filterValue, sbJoin);
                    }
                    else
                    {
                        // The IN condition is part of the inner join with GeoRel, so it restricts
                        // the rows before the attribute joins.
                        sb.AppendFormat(" from \"Object\" o join \"GeoRel\" gr on o.\"ObjectId\" = gr.\"ObjectId\" and o.\"ClassId\" = {0} AND o.\"{2}\" IN ({3}) join \"GeoObject\" go on gr.\"GeoObjectId\" = go.\"ObjectId\" join \"Object\" ogeo on go.\"ObjectId\" = ogeo.\"ObjectId\" {1}", classId, sbJoin, EscapeIdentifier(filterIdField), filterValue);
                    }
                }
                else
                {
                    if (classNames)
                    {
                        // Without geometry, the class and id conditions are part of the join with
                        // Definition d1. An object whose class has no Definition row is dropped by
                        // this inner join.
                        sb.Append($" from \"Object\" o join \"Definition\" d1 on o.\"ClassId\" = {classId} AND o.\"{EscapeIdentifier(filterIdField)}\" IN ({filterValue}) AND o.\"ClassId\" = d1.\"MetaId\" left outer join \"Definition\" d2 on o.\"SubClassId\" = d2.\"MetaId\" {sbJoin}");
                    }
                    else
                    {
                        throw new NotImplementedException("Add correct code if this case is needed!");
                    }
                }
            }
            else if (withGeom)
            {
                if (classNames)
                {
                    // Same joins as the filtered case without the IN condition. sbJoin always
                    // comes last so that the attribute joins can refer to alias o.
                    sb.AppendFormat(" from \"Object\" o join \"GeoRel\" gr on o.\"ObjectId\" = gr.\"ObjectId\" and o.\"ClassId\" = {0} join \"GeoObject\" go on gr.\"GeoObjectId\" = go.\"ObjectId\" join \"Definition\" d1 on o.\"ClassId\" = d1.\"MetaId\" join \"Object\" ogeo on go.\"ObjectId\" = ogeo.\"ObjectId\" left outer join \"Definition\" d2 on o.\"SubClassId\" = d2.\"MetaId\" {1}", classId, sbJoin);
                }
                else
                {
                    sb.AppendFormat(" from \"Object\" o join \"GeoRel\" gr on o.\"ObjectId\" = gr.\"ObjectId\" and o.\"ClassId\" = {0} join \"GeoObject\" go on gr.\"GeoObjectId\" = go.\"ObjectId\" join \"Object\" ogeo on go.\"ObjectId\" = ogeo.\"ObjectId\" {1}", classId, sbJoin);
                }
            }
            else
            {
                if (classNames)
                {
                    sb.Append($" from \"Object\" o join \"Definition\" d1 on o.\"ClassId\" = {classId} and o.\"ClassId\" = d1.\"MetaId\" left outer join \"Definition\" d2 on o.\"SubClassId\" = d2.\"MetaId\" {sbJoin}");
                }
                else
                {
                    throw new NotImplementedException("Add correct code if this case is needed!");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Builds the layer query for one subclass of a class. Unlike BuildClassLayerQuerySql, it
        /// always selects the class and subclass names and joins both Definition rows with inner
        /// joins, so objects without a matching subclass Definition are excluded. Class and
        /// subclass attributes share one column list. outAttributes and outSubClsAttributes return
        /// the two full lists separately, which lets ReadResultColumns tell which list a column
        /// came from.
        /// </summary>
        public string BuildSubClassLayerQuerySql(int classId, int subClassId, List<int> filterById, string filterIdField,
            bool withGeom, bool castValues, out List<AttributeDef> outAttributes, out List<AttributeDef> outSubClsAttributes, bool includeAttributes = true)
        {
            StringBuilder sb = new StringBuilder();

            StringBuilder sbJoin = new StringBuilder();

            string geoSql = withGeom ? ", ST_AsEWKB(go.the_geom) as \"the_geom\"" : string.Empty;
            string geoIdSql = withGeom ? ", go.\"SymbolId\", ogeo.\"PublicId\" as \"GeoObjectId\"" : string.Empty;

            sb.Append($"SELECT DISTINCT o.\"PublicId\"{geoSql}, o.\"Name\", d1.\"Name\" as \"Class\", d2.\"Name\" as \"SubClass\"{geoIdSql}");

            if (includeAttributes)
            {
                int i = 1;
                var classAttributes = this.ListAttributes(classId);
                var subClassAttributes = this.ListAttributes(subClassId);

                // Union drops entries that compare equal under AttributeDef's equality and keeps
                // class attributes before subclass attributes, which fixes the alias numbering.
                foreach (var aDef in classAttributes.Union(subClassAttributes).Where(aDef => aDef.ZentafenDataType != ZentafenDataType.BLOB).ToList())
                {
                    string label = EscapeIdentifier(aDef.Label);

                    if (aDef.MultipleAllowed)
                    {
                        sb.Append($",\r\nav{i}.value as \"{label}\"");
                    }
                    else
                    {
                        if (castValues && aDef.ZentafenDataType != ZentafenDataType.GEO && aDef.ZentafenDataType != ZentafenDataType.CLASSREF)
                        {
                            switch (aDef.ZentafenDataType)
                            {
                                case ZentafenDataType.CLASS:
                                case ZentafenDataType.INDEX:
                                    // Here empty values become NULL with no default-value
                                    // substitution, unlike in the class query.
                                    sb.AppendFormat(",\r\nnullif(av{0}.\"Value\", '')::integer as \"{1}\"", i, label);
                                    break;

                                case ZentafenDataType.Decimal:
                                    sb.AppendFormat(",\r\nReplace(nullif(av{0}.\"Value\", ''), ',', '.')::float8 as \"{1}\"", i, label);
                                    break;

                                case ZentafenDataType.Boolean:
                                    sb.Append($",\r\nLower(nullif(av{i}.\"Value\", '')) IN ('true', 'yes', '-1') as \"{label}\"");
                                    break;

                                case ZentafenDataType.Text:
                                    sb.Append($",\r\nCast(convert_rtf(ft{i}.\"Text\", 250) as varchar) as \"{label}\"");
                                    break;

                                default:
                                    sb.Append($",\r\nav{i}.\"Value\" as \"{label}\"");
                                    break;
                            }
                        }
                        else
                        {
                            sb.Append(aDef.ZentafenDataType == ZentafenDataType.Text ? $",\r\nft{i}.\"Text\" as \"{label}\"" : $",\r\nav{i}.\"Value\" as \"{label}\"");
                        }
                    }

                    if (aDef.MultipleAllowed)
                    {
                        // Same aggregated subquery as in the class query, keyed by this
                        // attribute's MetaId.
                        sbJoin.AppendFormat("\r\nLEFT OUTER JOIN (SELECT a.\"ObjectId\", string_agg(av.\"Value\", ' | ') as value FROM \"AttributeValue\" av join \"Attribute\" a on a.\"MetaId\" = {0} and a.\"AttributeId\" = av.\"AttributeId\" and av.\"Value\" <> '' GROUP BY a.\"ObjectId\") av{1} ON av{1}.\"ObjectId\" = o.\"ObjectId\"", aDef.MetaId, i);
                    }
                    else if (aDef.ZentafenDataType != ZentafenDataType.Text)
                    {
                        sbJoin.AppendFormat("\r\nLEFT OUTER JOIN \"Attribute\" a{0} ON o.\"ObjectId\" = a{0}.\"ObjectId\" AND a{0}.\"MetaId\" = {1} LEFT JOIN \"AttributeValue\" av{0} ON a{0}.\"AttributeId\" = av{0}.\"AttributeId\"", i, aDef.MetaId);
                    }
                    else
                    {
                        sbJoin.AppendFormat("\r\nLEFT OUTER JOIN \"Attribute\" a{0} on o.\"ObjectId\" = a{0}.\"ObjectId\" and a{0}.\"MetaId\" = {1} left outer join \"FreeText\" ft{0} on a{0}.\"AttributeId\" = ft{0}.\"AttributeId\"", i, aDef.MetaId);
                    }

                    i++;
                }

                outAttributes = classAttributes;
                outSubClsAttributes = subClassAttributes;
            }
            else
            {
                outAttributes = null;
                outSubClsAttributes = null;
            }

            if (filterById != null && filterById.Count > 0)
            {
                StringBuilder filterValue = new StringBuilder();
                foreach (int val in filterById)
                {
                    if (filterValue.Length > 0)
                    {
                        filterValue.Append($", {val}");
                    }
                    else
                    {
                        filterValue.Append(val);
                    }
                }

                if (withGeom)
                {
                    // The class, subclass and id conditions all restrict the GeoRel join, before
                    // the attribute joins are applied.
                    sb.AppendFormat(" FROM \"Object\" o JOIN \"GeoRel\" gr ON o.\"ObjectId\" = gr.\"ObjectId\" AND o.\"ClassId\" = {0} AND o.\"SubClassId\" = {1} AND o.\"{3}\" IN ({4}) JOIN \"GeoObject\" go ON gr.\"GeoObjectId\" = go.\"ObjectId\" JOIN \"Definition\" d1 ON o.\"ClassId\" = d1.\"MetaId\" JOIN \"Definition\" d2 ON o.\"SubClassId\" = d2.\"MetaId\" join \"Object\" ogeo on go.\"ObjectId\" = ogeo.\"ObjectId\" {2}", classId, subClassId, sbJoin, EscapeIdentifier(filterIdField), filterValue);
                }
                else
                {
                    // Without geometry, the filter is applied on the Definition d1 join.
                    sb.AppendFormat(" FROM \"Object\" o JOIN \"Definition\" d1 ON o.\"ClassId\" = {0} AND o.\"SubClassId\" = {1} AND o.\"ClassId\" = d1.\"MetaId\" AND o.\"{3}\" IN ({4}) JOIN \"Definition\" d2 ON o.\"SubClassId\" = d2.\"MetaId\" {2}", classId, subClassId, sbJoin, EscapeIdentifier(filterIdField), filterValue);
                }
            }
            else if (withGeom)
            {
                sb.AppendFormat(" FROM \"Object\" o JOIN \"GeoRel\" gr ON o.\"ObjectId\" = gr.\"ObjectId\" AND o.\"ClassId\" = {0} AND o.\"SubClassId\" = {1} JOIN \"GeoObject\" go ON gr.\"GeoObjectId\" = go.\"ObjectId\" JOIN \"Definition\" d1 ON o.\"ClassId\" = d1.\"MetaId\" JOIN \"Definition\" d2 ON o.\"SubClassId\" = d2.\"MetaId\" join \"Object\" ogeo on go.\"ObjectId\" = ogeo.\"ObjectId\" {2}", classId, subClassId, sbJoin);
            }
            else
            {
                sb.Append($" FROM \"Object\" o JOIN \"Definition\" d1 ON o.\"ClassId\" = {classId} AND o.\"SubClassId\" = {subClassId} AND o.\"ClassId\" = d1.\"MetaId\" JOIN \"Definition\" d2 ON o.\"SubClassId\" = d2.\"MetaId\" {sbJoin}");
            }

            return sb.ToString();
        }

        public string BuildHistoricLayerQuerySql(LayerDef layerDef)
        {
            StringBuilder sb = new StringBuilder();

            // layerDef.FilterById is enumerated without a null check, so it must be set. The ids
            // are joined with ', ' as in the layer queries.
            StringBuilder filterValue = new StringBuilder();
            foreach (int val in layerDef.FilterById)
            {
                if (filterValue.Length > 0)
                {
                    filterValue.Append($", {val}");
                }
                else
                {
                    filterValue.Append(val);
                }
            }

            // Geometry comes from HistoricGeoObject rows, and their Id is returned as GeoObjectId.
            // Only the subclass name is resolved; the class stays an id.
            sb.Append("SELECT DISTINCT hgo.\"Id\" as \"GeoObjectId\", o.\"ObjectId\", ST_AsEWKB(hgo.the_geom) as \"the_geom\", o.\"PublicId\", o.\"Name\", hgo.\"SymbolId\", o.\"ClassId\", d.\"Name\" as \"SubClass\"");

            // Only the filter column switches between PublicId and ObjectId. The join always
            // uses o."ObjectId".
            sb.AppendFormat(" from \"Object\" o join \"HistoricGeoObject\" hgo on hgo.\"ObjectId\" = o.\"ObjectId\" AND o.\"{0}\" IN ({1}) left outer join \"Definition\" d on o.\"SubClassId\" = d.\"MetaId\"", layerDef.FilterByIdIsPublicId ? "PublicId" : "ObjectId", filterValue);

            return sb.ToString();
        }

        public string BuildGeoObjectTypeWhereFilter(GeoObjectType geoObjectType)
        {
            string sqlWhere;

            // Returns a WHERE fragment for one geometry kind, or null for any other value. Line
            // and polygon kinds also accept their multi variants, while the point kinds do not.
            // The fragments name the_geom unqualified, and the Square case needs alias go in the
            // surrounding query.
            switch (geoObjectType)
            {
                case GeoObjectType.Point:
                    sqlWhere = "upper(geometrytype(the_geom)) IN ('POINT')";
                    break;
                case GeoObjectType.Multipoint:
                    sqlWhere = "upper(geometrytype(the_geom)) IN ('MULTIPOINT')";
                    break;
                case GeoObjectType.Polyline:
                    sqlWhere = "upper(geometrytype(the_geom)) IN ('LINESTRING','MULTILINESTRING')";
                    break;
                case GeoObjectType.Polygon:
                    sqlWhere = "upper(geometrytype(the_geom)) IN ('POLYGON','MULTIPOLYGON')";
                    break;
                case GeoObjectType.Square:
                    sqlWhere = "go.\"MetaId\" = (SELECT \"MetaId\" FROM \"GeoObjectDef\" WHERE \"Code\" = '5')";
                    break;
                default:
                    sqlWhere = null;
                    break;
            }

            return sqlWhere;
        }


        public static string GetSqlForAllGeoObjectsInDb(GeoObjectType geoObjectType, string baseName, string geometryColumn, out string name)
        {
            // When geoObjectType has no case, name stays null and the base SQL is returned without
            // a type filter or ORDER BY.
            name = null;
            // Each case appends ' AND ...' and an ORDER BY, so the resource text must end inside a
            // WHERE clause that uses the aliases o, go and goo.
            string sqlSelect = Resources.SelectGeometryFid;

            switch (geoObjectType)
            {
                case GeoObjectType.Point:
                    // Example: baseName 'Finds' with Point gives the name 'Finds (Point)' and a
                    // filter on the quoted, escaped geometryColumn.
                    name = baseName + " (Point)";
                    sqlSelect += " AND upper(geometrytype(\"" + EscapeIdentifier(geometryColumn) + "\")) IN ('POINT')" + " ORDER BY o.\"PublicId\" ASC, goo.\"PublicId\"";
                    break;
                case GeoObjectType.Multipoint:
                    name = baseName + " (Multipoint)";
                    sqlSelect += " AND upper(geometrytype(\"" + EscapeIdentifier(geometryColumn) + "\")) IN ('MULTIPOINT')" + " ORDER BY o.\"PublicId\" ASC, goo.\"PublicId\"";
                    break;
                case GeoObjectType.Polyline:
                    name = baseName + " (Polyline)";
                    sqlSelect += " AND upper(geometrytype(\"" + EscapeIdentifier(geometryColumn) + "\")) IN ('LINESTRING','MULTILINESTRING')" + " ORDER BY o.\"PublicId\" ASC, goo.\"PublicId\"";
                    break;
                case GeoObjectType.Polygon:
                    name = baseName + " (Polygon)";
                    sqlSelect += " AND upper(geometrytype(\"" + EscapeIdentifier(geometryColumn) + "\")) IN ('POLYGON','MULTIPOLYGON')" + " ORDER BY o.\"PublicId\" ASC, goo.\"PublicId\"";
                    break;
                case GeoObjectType.Square:
                    name = baseName + " (Square)";
                    // The Square case filters on the geo object definition instead of the geometry
                    // type and also excludes rows without geometry.
                    sqlSelect += " AND go.\"MetaId\" = (SELECT \"MetaId\" FROM \"GeoObjectDef\" WHERE \"Code\" = '5') AND the_geom IS NOT NULL" + " ORDER BY o.\"PublicId\" ASC, goo.\"PublicId\"";
                    break;
            }

            return sqlSelect;
        }

        public static string GetSqlForClassGeoObjectsInDb(IClassDef classDef, GeoObjectType geoObjectType, string baseName, string geometryColumn, out string name)
        {
            name = null;
            string sqlSelect = Resources.SelectGeometryFid;

            switch (geoObjectType)
            {
                case GeoObjectType.Point:
                    name = baseName + " (Point)";
                    // Same as GetSqlForAllGeoObjectsInDb plus a class id condition placed before
                    // the ORDER BY. classDef must not be null for the handled types.
                    sqlSelect += $" AND upper(geometrytype(\"{EscapeIdentifier(geometryColumn)}\")) IN ('POINT') AND o.\"ClassId\" = {classDef.MetaId}" + " ORDER BY o.\"PublicId\" ASC, goo.\"PublicId\"";
                    break;
                case GeoObjectType.Multipoint:
                    name = baseName + " (Multipoint)";
                    sqlSelect += $" AND upper(geometrytype(\"{EscapeIdentifier(geometryColumn)}\")) IN ('MULTIPOINT') AND o.\"ClassId\" = {classDef.MetaId}" + " ORDER BY o.\"PublicId\" ASC, goo.\"PublicId\"";
                    break;
                case GeoObjectType.Polyline:
                    name = baseName + " (Polyline)";
                    sqlSelect += $" AND upper(geometrytype(\"{EscapeIdentifier(geometryColumn)}\")) IN ('LINESTRING','MULTILINESTRING') AND o.\"ClassId\" = {classDef.MetaId}" + " ORDER BY o.\"PublicId\" ASC, goo.\"PublicId\"";
                    break;
                case GeoObjectType.Polygon:
                    name = baseName + " (Polygon)";
                    sqlSelect += $" AND upper(geometrytype(\"{EscapeIdentifier(geometryColumn)}\")) IN ('POLYGON','MULTIPOLYGON') AND o.\"ClassId\" = {classDef.MetaId}" + " ORDER BY o.\"PublicId\" ASC, goo.\"PublicId\"";
                    break;
                case GeoObjectType.Square:
                    name = baseName + " (Square)";
                    sqlSelect += $" AND go.\"MetaId\" = (SELECT \"MetaId\" FROM \"GeoObjectDef\" WHERE \"Code\" = '5') AND the_geom IS NOT NULL AND o.\"ClassId\" = {classDef.MetaId}" + " ORDER BY o.\"PublicId\" ASC, goo.\"PublicId\"";
                    break;
            }

            return sqlSelect;
        }

        public HashSet<int> GetSymbolsForClasses(List<int> classIds, Entities.GeometryType geomType)
        {
            HashSet<int> hsSymbolIds = new HashSet<int>();

            // Returns an empty set when no class has geomType. Reading GeometryClasses and
            // ClassSymbolIds may trigger their lazy loads, so this call can run database queries.
            if (!GeometryClasses.ContainsKey(geomType))
                return hsSymbolIds;

            // Collects the symbol ids of classes that are both requested and have geomType.
            // Example: classIds [3, 7], GeometryClasses[Polygon] = [3, 5] and ClassSymbolIds {3:
            // {10, 11}, 7: {12}} give {10, 11}. GeometryClasses is built from the filtered
            // ClassGeometries, so classes with only MultiPolygon count as Polygon.
            foreach (int symbolId in ClassSymbolIds.Where(cs => GeometryClasses[geomType].Contains(cs.Key) && classIds.Contains(cs.Key)).Select(cs => cs.Value).SelectMany(hsIds => hsIds, (hsIds, symbolId) => symbolId))
            {
                hsSymbolIds.Add(symbolId);
            }

            return hsSymbolIds;
        }

        public HashSet<int> GetSymbolsForSubClasses(List<int> subClassIds, Entities.GeometryType geomType)
        {
            HashSet<int> hsSymbolIds = new HashSet<int>();

            // Unions the symbol ids of the listed subclasses. A subclass with no entry in
            // SubClassSymbolIds adds nothing.
            foreach (int symbolId in SubClassSymbolIds.Where(scSym => subClassIds.Contains(scSym.Key)).Select(scSym => scSym.Value).SelectMany(hsIds => hsIds, (hsIds, symbolId) => symbolId))
            {
                hsSymbolIds.Add(symbolId);
            }

            return hsSymbolIds;
        }

        public NpgsqlDataReader ExecuteReader(string sql)
        {
            this.Open();

            // The caller owns the returned reader and must close it; while it is open, the shared
            // connection cannot run other commands. The timeout is 1200 seconds.
            NpgsqlCommand cmd = new NpgsqlCommand(sql, this.Connection) { CommandTimeout = 1200 };

            return cmd.ExecuteReader(CommandBehavior.Default);
        }

        public DataTable FetchDataTable(string sql)
        {
            this.Open();

            NpgsqlCommand cmd = new NpgsqlCommand(sql, this.Connection);
            // The adapter reads the whole result into memory. The connection stays open afterwards
            // because Open was called first.
            NpgsqlDataAdapter da = new NpgsqlDataAdapter(cmd);
            DataTable dt = new DataTable();
            da.Fill(dt);
            da.Dispose();

            return dt;
        }

        #endregion

        #region Private methods

        private static SortedList<int, SpatialSystem> ReadSpatialSystems(NpgsqlDataReader reader)
        {
            SortedList<int, SpatialSystem> ret = new SortedList<int, SpatialSystem>();

            // An empty table gives an empty list without looking up any column ordinals.
            if (!reader.HasRows) { return ret; }

            int iSrid = reader.GetOrdinal("Srid");
            int iAuthName = reader.GetOrdinal("auth_name");
            int iAuthSrid = reader.GetOrdinal("auth_srid");
            int iSrText = reader.GetOrdinal("srtext");
            int iProj4Text = reader.GetOrdinal("proj4text");

            while (reader.Read())
            {
                SpatialSystem ss = new SpatialSystem();
                ss.Srid = reader.GetInt32(iSrid);
                ss.AuthName = reader.GetString(iAuthName);
                ss.AuthSrid = reader.GetInt32(iAuthSrid);
                ss.SrText = reader.GetString(iSrText);
                ss.Proj4Text = reader.GetString(iProj4Text);

                // Keys by srid, so Add throws on a repeated srid.
                ret.Add(ss.Srid, ss);
            }

            return ret;
        }

        /// <summary>
        /// Turns the schema of a reader into Column descriptions. Leading columns with known
        /// built-in names are marked BuiltIn. From the first unknown name on, every column is
        /// matched by label against the class attributes and then the subclass attributes.
        /// Geometry-typed columns are skipped, and DbColumnIndex counts only the kept columns.
        /// </summary>
        public static List<Column> ReadResultColumns(NpgsqlDataReader reader, List<Entities.AttributeDef> extClassAttributes, List<Entities.AttributeDef> extSubclassAttributes)
        {
            // These are working copies. Matched attributes are removed from them, so the caller's
            // lists stay intact and two columns with the same label map to successive attributes.
            List<Entities.AttributeDef> classAttributes = extClassAttributes != null ? extClassAttributes.ToList() : new List<Entities.AttributeDef>();
            List<Entities.AttributeDef> subClassAttributes = extSubclassAttributes != null ? extSubclassAttributes.ToList() : new List<Entities.AttributeDef>();

            List<Column> ret = new List<Column>();

            if (reader.FieldCount > 0)
            {
                bool idHeaders = true;

                for (int i = 0; i < reader.FieldCount; i++)
                {
                    string colName = reader.GetName(i);
                    string colDataType = reader.GetDataTypeName(i);
                    // PostGIS geometry columns are skipped entirely. Example: PublicId, geom
                    // (public.geometry) and Name get DbColumnIndex 0 and 1.
                    if (colDataType == "public.geometry")
                    {
                        continue;
                    }
                    Type colResultType = reader.GetFieldType(i);
                    var col = new Column { Name = colName, DataType = Column.DataTypeFromResultType(colDataType, colResultType), DbColumnIndex = ret.Count };

                    col.AttributeType = AttributeType.Unknown;

                    // Once a name outside the list appears, idHeaders stays false, so later
                    // columns named like built-ins are treated as attributes. Example: PublicId,
                    // Name, Depth, SymbolId marks only the first two as BuiltIn.
                    if (idHeaders)
                    {
                        switch (col.Name)
                        {
                            // the_geom keeps AttributeType Unknown but does not end the run of
                            // header columns.
                            case "the_geom":
                                break;
                            case "GeoObjectId":
                            case "_GeoObjectId":
                            case "ObjectId":
                            case "PublicId":
                            case "SymbolId":
                            case "_ObjectId":
                            case "_PublicId":
                            case "_SymbolId":
                            case "ClassId":
                            case "SubClassId":
                                col.AttributeType = AttributeType.BuiltIn;
                                // A leading underscore marks an aliased built-in. '_Name' gets
                                // AliasName 'Name', while Name keeps '_Name'.
                                if (col.Name[0] == '_')
                                    col.AliasName = col.Name.Substring(1, col.Name.Length - 1);
                                break;
                            case "SubClass":
                            case "_SubClass":
                            case "Name":
                            case "_Name":
                            case "Class":
                            case "_Class":
                                col.AttributeType = AttributeType.BuiltIn;
                                // Object, class and subclass name columns get a length of 50.
                                col.Length = 50;
                                if (col.Name[0] == '_')
                                    col.AliasName = col.Name.Substring(1, col.Name.Length - 1);
                                break;
                            case "OtherDbId":
                                col.AttributeType = AttributeType.BuiltIn;
                                col.InternalName = "OtherDbId";
                                col.Name = "OtherDbId";
                                break;
                            default:
                                idHeaders = false;
                                break;
                        }
                    }

                    if (!idHeaders)
                    {
                        // Only the first remaining class attribute with this label is used; the
                        // break stops after it.
                        foreach (var aDef in classAttributes.Where(aDef => aDef.Label == col.Name))
                        {
                            col.MetaId = aDef.MetaId;
                            col.AttributeType = AttributeType.Class;
                            if (col.ColumnType == ColumnDataType.STRING)
                            {
                                var dataType = aDef.ZentafenDataType;
                                // GEO and CLASSREF text columns take the defined length, or 0 when
                                // it is null. Text columns use the defined length when it is above
                                // 50, else 5000, and a null length also gives 5000. Example: 30
                                // gives 5000, 200 gives 200.
                                if (dataType == ZentafenDataType.GEO || dataType == ZentafenDataType.CLASSREF)
                                    col.Length = aDef.Length.GetValueOrDefault();
                                else if (aDef.ZentafenDataType == ZentafenDataType.Text)
                                    col.Length = aDef.Length > 50 ? aDef.Length : 5000;
                            }


                            classAttributes.Remove(aDef);
                            break;
                        }

                        // Subclass attributes are tried only when no class attribute matched, so a
                        // label found in both lists is attributed to the class.
                        if (col.AttributeType == AttributeType.Unknown)
                        {
                            foreach (var aDef in subClassAttributes.Where(aDef => aDef.Label == col.Name))
                            {
                                col.MetaId = aDef.MetaId;
                                col.AttributeType = AttributeType.SubClass;
                                if (col.ColumnType == ColumnDataType.STRING)
                                {
                                    var dataType = aDef.ZentafenDataType;
                                    if (dataType == ZentafenDataType.GEO || dataType == ZentafenDataType.CLASSREF)
                                        col.Length = aDef.Length.GetValueOrDefault();
                                    else if (aDef.ZentafenDataType == ZentafenDataType.Text)
                                        col.Length = aDef.Length > 50 ? aDef.Length : 5000;
                                }

                                subClassAttributes.Remove(aDef);
                                break;
                            }

                        }
                    }

                    // Every non-geometry column is returned, matched or not.
                    ret.Add(col);
                }
            }

            return ret;
        }

        private static List<Column> ReadColumns(NpgsqlDataReader reader)
        {
            List<Column> ret = new List<Column>();

            // The query must return Column and DataType as text. DataType is stored as the
            // database reports it.
            if (reader.HasRows)
            {
                int iColumnName = reader.GetOrdinal("Column");
                int iDataType = reader.GetOrdinal("DataType");

                while (reader.Read())
                {
                    var col = new Column();
                    col.Name = reader.GetString(iColumnName);
                    col.DataType = reader.GetString(iDataType);
                    col.DbColumnIndex = ret.Count;

                    ret.Add(col);
                }

            }

            return ret;
        }

        private void LoadSrid()
        {
            // Looks up the coordinate system attribute value on objects of the system class. Both
            // meta ids come from SysDefs.
            int classSysDefMetaId = _sysDefs.GetMetaId(SystemDefinitions.ClassSystemMetaId);
            int attrBaseSrid = _sysDefs.GetMetaId(SystemDefinitions.AttributeCoordinateSystemMetaId);

            // ExecuteScalar takes the first row's value. It returns null both when nothing matches
            // and after a logged NpgsqlException.
            var sridObj = this.ExecuteScalar("SELECT av.\"Value\" FROM \"Object\" o JOIN \"Attribute\" a on o.\"ObjectId\" = a.\"ObjectId\" JOIN \"AttributeValue\" av on a.\"AttributeId\" = av.\"AttributeId\" WHERE o.\"ClassId\" = {0} AND a.\"MetaId\" = {1}", classSysDefMetaId, attrBaseSrid);

            if (sridObj != null)
            {
                // The value is stored as text, so Convert.ToInt32 parses it; non-numeric text
                // throws FormatException.
                _srid = Convert.ToInt32(sridObj);
            }
        }

        public static int LoadSrid(IDbSession dbSession)
        {
            // Static variant for a session's DbFacade. It runs the same query but signals a
            // missing value with -1 instead of leaving a cache empty.
            int classSysDefMetaId = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassSystemMetaId);
            int attrBaseSrid = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeCoordinateSystemMetaId);

            var sridObj = dbSession.DbFacade.ExecuteScalar("SELECT av.\"Value\" FROM \"Object\" o JOIN \"Attribute\" a on o.\"ObjectId\" = a.\"ObjectId\" JOIN \"AttributeValue\" av on a.\"AttributeId\" = av.\"AttributeId\" WHERE o.\"ClassId\" = {0} AND a.\"MetaId\" = {1}", classSysDefMetaId, attrBaseSrid);

            if (sridObj != null)
                return Convert.ToInt32(sridObj);
            return -1;
        }

        private static string EscapeIdentifier(string identifier)
        {
            // Doubles embedded double quotes so the result can sit between quotes as one
            // identifier; null stays null.
            return identifier?.Replace("\"", "\"\"");
        }

        private static Entities.GeometryType ToGeometryType(string geomTypeString)
        {
            // Matches bare type names in any letter case, and a null string throws on ToUpper.
            // Example: 'polygon' gives Polygon, and 'GEOMETRYCOLLECTION' gives Unspecified.
            switch (geomTypeString.ToUpper())
            {
                case "POINT":
                    return Entities.GeometryType.Point;
                case "LINESTRING":
                    return Entities.GeometryType.Line;
                case "POLYGON":
                    return Entities.GeometryType.Polygon;
                case "MULTIPOINT":
                    return Entities.GeometryType.MultiPoint;
                case "MULTILINESTRING":
                    return Entities.GeometryType.MultiLine;
                case "MULTIPOLYGON":
                    return Entities.GeometryType.MultiPolygon;
                case "GEOMETRY":
                    return Entities.GeometryType.Geometry;
                default:
                    return Entities.GeometryType.Unspecified;
            }
        }

        /// <summary>
        /// Reads attribute definitions. The DataType text must match an ZentafenDataType name,
        /// ignoring case, or Enum.Parse throws. Length is read as a 16-bit integer, so the column
        /// must be smallint.
        /// </summary>
        private static List<Entities.AttributeDef> ReadObjectAttributes(NpgsqlDataReader reader)
        {
            List<Entities.AttributeDef> ret = new List<Entities.AttributeDef>();

            if (!reader.HasRows)
            {
                return ret;
            }

            int iMetaId = reader.GetOrdinal("MetaId");
            int iDataType = reader.GetOrdinal("DataType");
            int iIsVisible = reader.GetOrdinal("IsVisible");
            int iNotNull = reader.GetOrdinal("NotNull");
            int iDefaultValue = reader.GetOrdinal("DefaultValue");
            int iLabel = reader.GetOrdinal("Label");
            int iUnit = reader.GetOrdinal("Unit");
            int iLength = reader.GetOrdinal("Length");
            int iMultipleAllowed = reader.GetOrdinal("MultipleAllowed");
            int iName = reader.GetOrdinal("Name");

            while (reader.Read())
            {
                AttributeDef aDef = new AttributeDef();
                aDef.MetaId = reader.GetInt32(iMetaId);
                string dataType = reader.GetString(iDataType);
                aDef.ZentafenDataType = (ZentafenDataType)Enum.Parse(typeof(ZentafenDataType), dataType, true);
                // IsVisible, NotNull, Label, MultipleAllowed and Name are read without DBNull
                // checks, so those columns must not be NULL. Only DefaultValue, Unit and Length
                // may be NULL.
                aDef.IsVisible = reader.GetBoolean(iIsVisible);
                aDef.NotNull = reader.GetBoolean(iNotNull);
                if (!reader.IsDBNull(iDefaultValue))
                {
                    aDef.DefaultValue = reader.GetString(iDefaultValue);
                }
                aDef.Label = reader.GetString(iLabel);
                if (!reader.IsDBNull(iUnit))
                {
                    aDef.Unit = reader.GetString(iUnit);
                }
                if (!reader.IsDBNull(iLength))
                {
                    aDef.Length = reader.GetInt16(iLength);
                }
                aDef.MultipleAllowed = reader.GetBoolean(iMultipleAllowed);
                aDef.DefinitionName = reader.GetString(iName);

                ret.Add(aDef);
            }

            return ret;
        }

        private static SortedList<int, List<Entities.GeometryType>> ReadClassGeometryTypes(NpgsqlDataReader reader,
            bool filterUnwantedGeomDuplicates)
        {
            // Reads columns by name through the indexer. This reader neither catches errors nor
            // closes the reader. Types are added without a duplicate check; the DISTINCT in
            // ListClassGeometryTypes gives each class and type string once.
            SortedList<int, List<Entities.GeometryType>> ret = new SortedList<int, List<Entities.GeometryType>>();

            while (reader.Read())
            {
                int classId = Convert.ToInt32(reader["ClassId"]);
                string typeString = reader["Type"].ToString();

                // Rows with a blank type are skipped. A NULL Type reads as DBNull, whose ToString
                // is empty, so those rows are skipped too.
                if (string.IsNullOrWhiteSpace(typeString))
                    continue;

                var geometryType = Column.FromPostgisGeometryType(typeString);
                if (!ret.ContainsKey(classId))
                    ret.Add(classId, new List<Entities.GeometryType>());

                ret[classId].Add(geometryType);
            }

            if (filterUnwantedGeomDuplicates)
                FilterUnwantedGeomDuplicates(ref ret);

            return ret;
        }

        private static void ReadClassSubClassGeometryTypes(NpgsqlDataReader reader,
            bool filterUnwantedGeomDuplicates, out SortedList<int, List<Entities.GeometryType>> classGeometryTypes,
             out SortedList<int, List<Entities.GeometryType>> subCLassGeometryTypes)
        {
            // Both outputs are assigned before reading, so callers always get lists, even when
            // reading fails part-way.
            classGeometryTypes = new SortedList<int, List<Entities.GeometryType>>();
            subCLassGeometryTypes = new SortedList<int, List<Entities.GeometryType>>();
            try
            {
                int iClassId = reader.GetOrdinal("ClassId");
                int iSubClassId = reader.GetOrdinal("SubClassId");
                int iGeomType = reader.GetOrdinal("Type");

                while (reader.Read())
                {
                    int classId = reader.GetInt32(iClassId);
                    // A NULL SubClassId records the type for the class only.
                    int? subClassId = reader.IsDBNull(iSubClassId) ? (int?)null : reader.GetInt32(iSubClassId);
                    string typeString = reader.GetString(iGeomType);

                    if (string.IsNullOrWhiteSpace(typeString))
                        continue;

                    var geometryType = Column.FromPostgisGeometryType(typeString);
                    if (!classGeometryTypes.ContainsKey(classId))
                        classGeometryTypes.Add(classId, new List<Entities.GeometryType>());

                    if (subClassId != null && !subCLassGeometryTypes.ContainsKey(subClassId.Value))
                        subCLassGeometryTypes.Add(subClassId.Value, new List<Entities.GeometryType>());

                    // Contains keeps each type once per class, even when several rows carry the
                    // same class and type.
                    if (!classGeometryTypes[classId].Contains(geometryType))
                        classGeometryTypes[classId].Add(geometryType);

                    if (subClassId != null && !subCLassGeometryTypes[subClassId.Value].Contains(geometryType))
                        subCLassGeometryTypes[subClassId.Value].Add(geometryType);
                }

                // Filtering runs after all rows are read, so each list is complete before single
                // and multi variants are merged.
                if (filterUnwantedGeomDuplicates)
                {
                    FilterUnwantedGeomDuplicates(ref classGeometryTypes);
                    FilterUnwantedGeomDuplicates(ref subCLassGeometryTypes);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed; the outputs keep whatever was read up to the
                // failure.
                Kernel32.DebugLog(e.ToString());
            }
            finally
            {
                try
                {
                    // The reader is closed here as well as in the calling Load method's finally
                    // block.
                    if (reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                        reader = null;
                    }
                }
                catch (Exception e)
                {
                    Kernel32.DebugLog(e.ToString());
                }
            }
        }

        private static void ReadRasterClassSubClasses(NpgsqlDataReader reader, out HashSet<int> hsRasterClasses, out HashSet<int> hsRasterSubClasses)
        {
            hsRasterClasses = new HashSet<int>();
            hsRasterSubClasses = new HashSet<int>();

            try
            {
                int iClassId = reader.GetOrdinal("ClassId");
                int iSubClassId = reader.GetOrdinal("SubClassId");
                int iGeomType = reader.GetOrdinal("Type");

                while (reader.Read())
                {
                    int classId = reader.GetInt32(iClassId);
                    int? subClassId = reader.IsDBNull(iSubClassId) ? (int?)null : reader.GetInt32(iSubClassId);
                    string typeString = reader.GetString(iGeomType);

                    // Only RASTER rows count, in any letter case. A NULL Type makes GetString
                    // throw, which the catch below logs, ending the read.
                    if (typeString.ToUpper() != "RASTER")
                        continue;

                    // The HashSets hold each class and subclass id once, however many raster rows
                    // it has.
                    hsRasterClasses.Add(classId);
                    if (subClassId != null)
                        hsRasterSubClasses.Add(subClassId.Value);
                }

            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
            finally
            {
                try
                {
                    if (reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                        reader = null;
                    }
                }
                catch (Exception e)
                {
                    Kernel32.DebugLog(e.ToString());
                }
            }
        }

        private static void ReadUsedSymbolIds(NpgsqlDataReader reader, bool filterDuplicates, out SortedList<int, HashSet<int>> classSymbolIds, out SortedList<int, HashSet<int>> subClassSymbolIds)
        {
            classSymbolIds = new SortedList<int, HashSet<int>>();
            subClassSymbolIds = new SortedList<int, HashSet<int>>();
            try
            {
                int iClassId = reader.GetOrdinal("ClassId");
                int iSubClassId = reader.GetOrdinal("SubClassId");
                int iSymbolId = reader.GetOrdinal("SymbolId");

                while (reader.Read())
                {
                    int classId = reader.GetInt32(iClassId);
                    int? subClassId = reader.IsDBNull(iSubClassId) ? (int?)null : reader.GetInt32(iSubClassId);
                    int? symbolId = reader.IsDBNull(iSymbolId) ? (int?)null : reader.GetInt32(iSymbolId);

                    // Rows without a symbol id are skipped before any key is created, so a class
                    // with only such rows gets no entry.
                    if (symbolId == null)
                        continue;

                    if (!classSymbolIds.ContainsKey(classId))
                        classSymbolIds.Add(classId, new HashSet<int>());

                    if (subClassId != null && !subClassSymbolIds.ContainsKey(subClassId.Value))
                        subClassSymbolIds.Add(subClassId.Value, new HashSet<int>());

                    // The HashSets drop repeated symbol ids.
                    classSymbolIds[classId].Add(symbolId.Value);
                    if (subClassId != null)
                        subClassSymbolIds[subClassId.Value].Add(symbolId.Value);
                }

            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
            finally
            {
                try
                {
                    if (reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                        reader = null;
                    }
                }
                catch (Exception e)
                {
                    Kernel32.DebugLog(e.ToString());
                }
            }
        }

        private static void FilterUnwantedGeomDuplicates(ref SortedList<int, List<Entities.GeometryType>> geometryTypes)
        {
            // Changes the lists in place. Only list contents change, never the keys being
            // enumerated, so the foreach stays valid.
            foreach (int classId in geometryTypes.Keys)
            {
                if (geometryTypes[classId].Count > 1)
                {
                    // When both the single and the multi line type are present, the multi type is
                    // dropped. Example: [Line, MultiLine, Point] becomes [Line, Point], while
                    // [MultiLine, Point] is kept because it has no Line.
                    if (geometryTypes[classId].Contains(Entities.GeometryType.Line) && geometryTypes[classId].Contains(Entities.GeometryType.MultiLine))
                        geometryTypes[classId].Remove(Entities.GeometryType.MultiLine);

                    if (geometryTypes[classId].Contains(Entities.GeometryType.Polygon) && geometryTypes[classId].Contains(Entities.GeometryType.MultiPolygon))
                        geometryTypes[classId].Remove(Entities.GeometryType.MultiPolygon);
                }
                else if (geometryTypes[classId].Count == 1)
                {
                    // A lone multi type becomes its single type; for example, [MultiPolygon]
                    // becomes [Polygon]. Point types are never merged, so MultiPoint stays.
                    if (geometryTypes[classId][0] == Entities.GeometryType.MultiLine)
                        geometryTypes[classId][0] = Entities.GeometryType.Line;

                    if (geometryTypes[classId][0] == Entities.GeometryType.MultiPolygon)
                        geometryTypes[classId][0] = Entities.GeometryType.Polygon;
                }
            }
        }

        #endregion

    }
}
