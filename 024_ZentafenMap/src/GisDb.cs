/*
 * Gives map code a PostgreSQL/PostGIS connection plus cached facts about the object model: which
 * geometry types, raster types and symbol ids each class and subclass uses, and which coordinate
 * system id the database stores. Instances either come from a static cache keyed by connection
 * string or wrap a ReliableNpgsqlConnection the caller supplies. Both constructors open the
 * connection, load system definitions, then fill the geometry and raster caches. Each public Load
 * method runs one query and hands the reader to a private Read method, which fills the cache
 * fields through out parameters; the lazy properties call the Load methods again whenever a field
 * has been reset to null. A second group of methods only builds SQL text for class, subclass,
 * historic and geometry-type layers, while ReadResultColumns maps the columns of such a query back
 * onto attribute definitions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using NetTopologySuite.Geometries;
using Zentafen.Db.Common.Data;
using Zentafen.Db.Common.Entities;
using Npgsql;
using System.Text;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using NetTopologySuite.Operation.Buffer;
using Zentafen.Geometry;
using Zentafen.Translations;
using Zentafen.Map.Properties;
using Zentafen.Db.Common.Interfaces;

namespace Zentafen.Map
{
    public class GisDb : IDisposable
    {
        /// <summary>
        /// Appended after every geometry-type filter in the GetSql methods. It assumes the base
        /// query uses the aliases o for Object and goo, and it sorts by the object's PublicId
        /// first, then by goo's PublicId.
        /// </summary>
        private const string SelectOrderBy = " ORDER BY o.\"PublicId\" ASC, goo.\"PublicId\"";

        /// <summary>
        /// Cache of instances built from connection strings. The private constructor and
        /// GetGisDbForConnectionString fill it, and CloseAll replaces it with an empty one.
        /// Instances made by the public constructor are not stored here.
        /// </summary>
        private static SortedList<PgConnectionString, GisDb> _slInstances;
        /// <summary>
        /// Maps each class id to the distinct geometry types its objects carry, after
        /// FilterUnwantedGeomDuplicates. Null means not loaded or reset, and ClassGeometries then
        /// reloads it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, List<GeometryType>> _slClassGeometries;

        /// <summary>
        /// Same as the class map but keyed by subclass id; LoadGeometryTypes fills both maps in the
        /// same pass.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private SortedList<int, List<GeometryType>> _slSubClassGeometries;

        /// <summary>
        /// Class ids that have at least one row of type RASTER in the raster query; null until
        /// loaded or after ResetClassRasters.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HashSet<int> _hsRasterClasses;

        /// <summary>
        /// Subclass ids found on RASTER rows; loaded together with the class set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HashSet<int> _hsRasterSubClasses;

        /// <summary>
        /// Inverse of the class geometry map, built lazily by GeometryClasses and cleared together
        /// with the class map.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<GeometryType, List<int>> _slGeometryClasses;

		/// <summary>
		/// Maps each class id to the symbol ids used by its geo objects; loaded on the first read
		/// of ClassSymbolIds.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    private SortedList<int, HashSet<int>> _slClassSymbolIds;
		
		/// <summary>
		/// Maps each subclass id to symbol ids; always replaced together with the class symbol map.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    private SortedList<int, HashSet<int>> _slSubClassSymbolIds;
		
		/// <summary>
		/// Coordinate system id read from the database. It stays null while no value is found, so
		/// every read of Srid retries the query until one is.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] 
	    private int? _srid;
        /// <summary>
        /// System definitions loaded at construction; LoadSrid uses them to turn SystemDefinitions
        /// keys into MetaIds.
        /// </summary>
        private readonly ISysDefs _sysDefs;

        /// <summary>
        /// Builds a cached instance from a connection string. It adds the application name and
        /// PersistSecurityInfo to the stored string, opens the connection, loads system definitions
        /// and the geometry and raster caches, and registers itself last. An exception in any
        /// earlier step therefore leaves nothing registered.
        /// </summary>
        private GisDb(string connectionString)
        {
            // PersistSecurityInfo makes Npgsql keep the password in the opened connection's
            // ConnectionString, which OgrConnectionString and Username parse again later.
            var cnsb = new NpgsqlConnectionStringBuilder(connectionString)
            {
                ApplicationName = "Zentafen GisDb",
                PersistSecurityInfo = true
            };
            ConnectionString = cnsb.ConnectionString;
            // ConnectionString is set and Connection is still null at this point, so Open builds
            // the ReliableNpgsqlConnection from that string. It must run before SysDefs is created
            // on the connection.
            Open();
            _sysDefs = SysDefs.CreateSysDefs(Connection);
            _sysDefs.Load();
            Kernel32.DebugLog("GisDb(conString) DbName: {0}, ProcessID: {1}", Connection.Database, Connection.ProcessID);
            LoadGeometryTypes(true);
            LoadRasterClassSubClasses();
            // The key is built from the caller's string, not the rewritten one, so
            // GetGisDbForConnectionString finds this instance with the same input. Add throws if
            // an equal key is already stored.
            _slInstances ??= new SortedList<PgConnectionString, GisDb>();
            var pgcns = new PgConnectionString(connectionString);
            _slInstances.Add(pgcns, this);
        }

        /// <summary>
        /// Wraps a connection the caller supplies. The instance is not put into the static cache,
        /// so CloseAll does not close it.
        /// </summary>
        public GisDb(ReliableNpgsqlConnection connection)
        {
            Connection = connection;
            ConnectionString = connection.ConnectionString;

            // Opens the supplied connection only if it is Closed; an already open connection is
            // used as it is.
            Open();

            _sysDefs = SysDefs.CreateSysDefs(Connection);
            _sysDefs.Load();

            LoadGeometryTypes(true);
            LoadRasterClassSubClasses();
        }

        #region Properties

        /// <summary>
        /// Closes the connection and drops the reference. The object stays usable: methods that
        /// call Open build a new connection from ConnectionString, while Username, ServerName and
        /// Database return null until then.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Null after Close or Dispose; Open replaces it.
        /// </summary>
        public ReliableNpgsqlConnection? Connection { get; private set; }

        /// <summary>
        /// Set once at construction. Open builds every new connection from this value, so it has to
        /// carry the credentials.
        /// </summary>
        public string ConnectionString { get; }

        public string ServerName => Connection?.DataSource;

        public string Database => Connection?.Database;

        /// <summary>
        /// Parses the live connection's string on each call and returns null when there is no
        /// connection.
        /// </summary>
        public string Username
        {
            get
            {
                if (Connection == null) return null;
                var connstrBuilder = new NpgsqlConnectionStringBuilder(Connection.ConnectionString);
                return connstrBuilder.Username;
            }
        }

        /// <summary>
        /// Clears the class map and its inverse, then reads ClassGeometries. That reruns
        /// LoadGeometryTypes, which rebuilds the subclass map as well.
        /// </summary>
        public SortedList<int, List<GeometryType>> ResetClassGeometries()
        {
            _slClassGeometries = null;
            _slGeometryClasses = null;
            return ClassGeometries;
        }

        /// <summary>
        /// Lazy: the first access, or the first access after a reset, loads both the class map and
        /// the subclass map.
        /// </summary>
        public SortedList<int, List<GeometryType>> ClassGeometries
        {
            get
            {
                if (_slClassGeometries == null)
                    LoadGeometryTypes(true);
                return _slClassGeometries;
            }
        }

        public SortedList<int, List<GeometryType>> SubClassGeometries
        {
            get
            {
                if (_slSubClassGeometries == null)
                    LoadGeometryTypes(true);
                return _slSubClassGeometries;
            }
        }

        /// <summary>
        /// Clears both raster sets and reloads them through RasterClasses with a single
        /// LoadRasterClassSubClasses call.
        /// </summary>
        public HashSet<int> ResetClassRasters()
        {
            _hsRasterClasses = null;
            _hsRasterSubClasses = null;
            return RasterClasses;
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

        /// <summary>
        /// Only the class map is cleared, but the reload through ClassSymbolIds runs
        /// LoadUsedSymbolIds, which replaces the subclass map too.
        /// </summary>
        public SortedList<int, HashSet<int>> ResetClassSymbolIds()
        {
            _slClassSymbolIds = null;
            return ClassSymbolIds;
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

        public SortedList<int, HashSet<int>> SubClassSymbolIds
        {
            get
            {
                if (_slSubClassSymbolIds == null)
                    LoadUsedSymbolIds();
                return _slSubClassSymbolIds;
            }
        }

        /// <summary>
        /// Inverts ClassGeometries into a map from geometry type to class ids and skips repeats.
        /// For example, {3: [Point, Polygon], 5: [Polygon]} becomes {Point: [3], Polygon: [3, 5]}.
        /// The result is cached until ResetClassGeometries.
        /// </summary>
        public SortedList<GeometryType, List<int>> GeometryClasses
        {
            get
            {
                if (_slGeometryClasses == null)
                {
                    _slGeometryClasses = new SortedList<GeometryType, List<int>>();
                    foreach (var clg in ClassGeometries)
                    {
                        foreach (GeometryType geograph in clg.Value)
                        {
                            if (!_slGeometryClasses.ContainsKey(geograph))
                                _slGeometryClasses.Add(geograph, new List<int>());
                            if (!_slGeometryClasses[geograph].Contains(clg.Key))
                                _slGeometryClasses[geograph].Add(clg.Key);
                        }
                    }
                }
                return _slGeometryClasses;
            }
        }

        /// <summary>
        /// Returns 0 while no coordinate system value has been found, and each such read runs the
        /// query again.
        /// </summary>
        public int Srid
        {
            get
            {
                if (!_srid.HasValue)
                    LoadSrid();
                return _srid.GetValueOrDefault();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The raw SQL text of the SelectGeometry resource, unchanged.
        /// </summary>
        public static string BaseSelectGeometrySql => Resources.SelectGeometry;

	    /// <summary>
	    /// Returns the cached instance stored under an equal connection string, or builds a new
	    /// one.
	    /// </summary>
	    public static GisDb GetGisDbForConnectionString(string connectionString)
		{
			_slInstances ??= new SortedList<PgConnectionString, GisDb>();
	        var pgcns = new PgConnectionString(connectionString);
	        if (_slInstances.ContainsKey(pgcns))
				return _slInstances[pgcns] ?? (_slInstances[pgcns] = new GisDb(connectionString));
			// The constructor registers the instance itself. TryAdd does not replace an entry
			// already stored under an equal key, so that registration stays in place.
			var gisDb = new GisDb(connectionString);
			_slInstances.TryAdd(pgcns, gisDb);
			return gisDb;
		}

        /// <summary>
        /// Builds a new, uncached instance on every call. Two calls with one connection give two
        /// objects, and each reloads the system definitions and caches.
        /// </summary>
        public static GisDb GetGidDbFromConnection(ReliableNpgsqlConnection connection)
        {
            var gisDb = new GisDb(connection);
            Kernel32.DebugLog("GetGidDbFromConnection(DbName: {0}, ProcessID: {1})", connection.Database, connection.ProcessID);
            return gisDb;
        }

        /// <summary>
        /// Closes every cached connection and replaces the cache with an empty one. Later
        /// GetGisDbForConnectionString calls then build fresh instances instead of reopening the
        /// old ones.
        /// </summary>
        public static void CloseAll()
        {
            if (_slInstances != null)
            {
                foreach (var gisDb in _slInstances.Values)
                {
                    gisDb.Close();
                }
            }
            _slInstances = new SortedList<PgConnectionString, GisDb>();
        }

        /// <summary>
        /// Only an Open connection is closed, but the reference is dropped in every case, so the
        /// next Open creates a new ReliableNpgsqlConnection.
        /// </summary>
        public void Close()
        {
            if (Connection is { State: ConnectionState.Open })
            {
                Connection.Close();
            }
            Connection = null;
        }

        /// <summary>
        /// Creates the connection when none exists, then opens it only from the Closed state. Other
        /// states, such as Open, are left as they are.
        /// </summary>
        public void Open()
        {
			if (Connection == null)
			{
				var retryPolicy = new DatabaseRetryPolicy(5, 5);
				Connection = new ReliableNpgsqlConnection(ConnectionString, retryPolicy);
			}
			if (Connection is { State: ConnectionState.Closed })
                Connection.Open();
        }

        /// <summary>
        /// Builds a GDAL/OGR PostgreSQL data source string: "PG:" followed by space-separated
        /// key=value pairs, e.g. PG:host=h port=5432 dbname=d user=u password=p. Connection must be
        /// set. The password comes from the live connection string, which keeps it because of
        /// PersistSecurityInfo.
        /// </summary>
        public string OgrConnectionString()
        {
            var connstrBuilder = new NpgsqlConnectionStringBuilder(Connection.ConnectionString);
            connstrBuilder.PersistSecurityInfo = true;
            var conStringList = new List<string>();
            conStringList.Add("PG:host=" + connstrBuilder.Host);
            conStringList.Add("port=" + connstrBuilder.Port);
            conStringList.Add("dbname=" + connstrBuilder.Database);
            conStringList.Add("user=" + connstrBuilder.Username);
            conStringList.Add("password=" + connstrBuilder.Password);
            return String.Join(" ", conStringList.ToArray());
        }

        /// <summary>
        /// Formats the SQL with String.Format, so args are written into the statement text and any
        /// literal braces in the SQL must be doubled. Returns the first column of the first row, or
        /// null when the query raises an NpgsqlException; other exceptions propagate.
        /// </summary>
        public object ExecuteScalar(string format, params object[] args)
        {
            ReliableNpgsqlCommand command = null;
            try
            {
                Open();
                command = Connection.CreateDbCommand(String.Format(format, args));
                var result = command.ExecuteScalar();
                // Disposing here and then nulling the variable keeps the finally block from
                // disposing the same command twice on success.
                command.Dispose();
                command = null;
                return result;
            }
            catch (NpgsqlException ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
            finally
            {
                command?.Dispose();
            }
        }

        /// <summary>
        /// Fills a DataTable and returns its first row, which stays attached to that table. It does
        /// not call Open, so Connection must be set. An empty result makes Rows[0] throw
        /// IndexOutOfRangeException, which the NpgsqlException handler does not catch.
        /// </summary>
        public DataRow FetchRow(string format, params object[] args)
        {
            ReliableNpgsqlCommand command = null;
            try
            {
                command = Connection.CreateDbCommand(String.Format(format, args));
                var da = new ReliableNpgsqlDataAdapter(command);
                var dt = new DataTable();
                da.Fill(dt);
                da.Dispose();
                command.Dispose();
                return dt.Rows[0];
            }
            catch (NpgsqlException ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return null;
            }
            finally
            {
                command?.Dispose();
            }
        }

		/// <summary>
		/// Uses a separate plain NpgsqlConnection built from ConnectionString rather than the
		/// retrying one. Returns the server's current_timestamp as text, formatted by ToString in
		/// the current culture.
		/// </summary>
		public string GetServerDateTime()
		{
			if (ConnectionString == null) return null;
	        var myCon = new NpgsqlConnection(ConnectionString);
	        myCon.Open();
	        var myCmd = new NpgsqlCommand("select current_timestamp;", myCon);
	        var result = myCmd.ExecuteScalar()?.ToString();
	        myCmd.Dispose();
			myCon.Close();
			myCon.Dispose();
			return result;

		}

        /// <summary>
        /// Reads every spatial_ref_sys row into a list keyed by srid. The reader is closed here
        /// either way, and the bare rethrow keeps the original stack trace.
        /// </summary>
        public SortedList<int, SpatialSystem> ListSpatialSystems()
        {
            NpgsqlDataReader reader = null;
            try
            {
                Open();
                var command = Connection.CreateDbCommand("SELECT * FROM spatial_ref_sys");
                reader = command.ExecuteReader();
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

        /// <summary>
        /// Runs the query with LIMIT 1 only to learn its result columns, so sql must be a SELECT
        /// that accepts a trailing LIMIT and has no semicolon of its own. The two attribute lists
        /// let ReadResultColumns tag each column as a class or subclass attribute.
        /// </summary>
        public List<Column> ListResultColumns(string sql, List<AttributeDef> classAttributes, List<AttributeDef> subclassAttributes)
        {
            NpgsqlDataReader reader = null;
            try
            {
                Open();
                string sLimitSql = sql + " LIMIT 1;";
                var command = Connection.CreateDbCommand(sLimitSql);
                reader = command.ExecuteReader();
                return ReadResultColumns(reader, classAttributes, subclassAttributes);

            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                throw;
            }
            finally
            {
                reader?.Close();
                reader?.Dispose();
            }
        }

        /// <summary>
        /// Formats the table name into the SelectTableColumns resource text exactly as given. Each
        /// result row becomes one Column with Name and DataType strings.
        /// </summary>
        public List<Column> ListTableColumns(string tableName)
        {
            NpgsqlDataReader reader = null;
            try
            {
                var sql = String.Format(Resources.SelectTableColumns, tableName);
                Open();
                var command = Connection.CreateDbCommand(sql);
                reader = command.ExecuteReader();
                return ReadColumns(reader);

            }
            catch (Exception ex)
            {
                Kernel32.DebugLog("Exception: {0}", ex.ToString());
                throw;
            }
            finally
            {
                reader?.Close();
                reader?.Dispose();
            }
        }

        /// <summary>
        /// Loads the attribute definitions of one class or subclass MetaId. The build methods call
        /// it for the class and, in the subclass variant, for the subclass as well.
        /// </summary>
        public List<AttributeDef> ListAttributes(int metaId)
        {
            NpgsqlDataReader reader = null;
            try
            {
                string sql = String.Format(Resources.SelectObjectAttributes, metaId);
                Open();
                var command = Connection.CreateDbCommand(sql);
                reader = command.ExecuteReader();
                return ReadObjectAttributes(reader);

            }
            catch (Exception ex)
            {
                Kernel32.DebugLog("Exception: {0}", ex.ToString());
                throw;
            }
            finally
            {
                reader?.Close();
                reader?.Dispose();
            }
        }

        /// <summary>
        /// Maps each class to the geometry types of the geo objects linked to its objects through
        /// GeoRel. Unlike LoadGeometryTypes, it returns a new map and leaves the cached fields
        /// alone.
        /// </summary>
        public SortedList<int, List<GeometryType>> ListClassGeometryTypes(bool filterUnwantedGeomDuplicates)
        {
            NpgsqlDataReader reader = null;
            try
            {
                Open();
                var sql = "SELECT DISTINCT o.\"ClassId\", ST_GeometryType(go.the_geom) as \"Type\" FROM \"Object\" o JOIN \"GeoRel\" gr ON o.\"ObjectId\" = gr.\"ObjectId\" JOIN \"GeoObject\" go ON gr.\"GeoObjectId\" = go.\"ObjectId\";";
                var command = Connection.CreateDbCommand(sql);
                reader = command.ExecuteReader();
                return ReadClassGeometryTypes(reader, filterUnwantedGeomDuplicates);
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog("Exception: {0}", ex.ToString());
                throw;
            }
            finally
            {
                reader?.Close();
                reader?.Dispose();
            }
        }

        /// <summary>
        /// Refills both the class and subclass geometry caches from one query.
        /// ReadClassSubClassGeometryTypes logs read errors and does not rethrow them, so only
        /// failures in opening or executing reach the catch here.
        /// </summary>
        public void LoadGeometryTypes(bool filterUnwantedGeomDuplicates)
        {
            NpgsqlDataReader reader = null;
            try
            {
                Open();
                var command = Connection.CreateDbCommand(Resources.SelectGeometryTypes);
                reader = command.ExecuteReader();
                ReadClassSubClassGeometryTypes(reader, true, out _slClassGeometries, out _slSubClassGeometries);
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog("Exception: {0}", ex.ToString());
                throw;
            }
            finally
            {
                reader?.Close();
                reader?.Dispose();
            }
        }

        /// <summary>
        /// Refills both raster sets. As with the geometry load, errors while reading rows are
        /// logged inside the reader method and do not reach this catch.
        /// </summary>
        public void LoadRasterClassSubClasses()
        {
            NpgsqlDataReader reader = null;
            try
            {
                Open();
                var command = Connection.CreateDbCommand(Resources.SelectRasterClassSubClasses);
                reader = command.ExecuteReader();
                ReadRasterClassSubClasses(reader, out _hsRasterClasses, out _hsRasterSubClasses);
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog("Exception: {0}", ex.ToString());
                throw;
            }
            finally
            {
                reader?.Close();
                reader?.Dispose();
            }
        }

		/// <summary>
		/// One query lists each distinct class, subclass and symbol triple, and ReadUsedSymbolIds
		/// fills both symbol caches from it.
		/// </summary>
		public void LoadUsedSymbolIds()
		{
			NpgsqlDataReader reader = null;
			try
			{
				Open();
				var sql = "SELECT DISTINCT o.\"ClassId\", o.\"SubClassId\", go.\"SymbolId\" FROM \"Object\" o JOIN \"GeoRel\" gr ON o.\"ObjectId\" = gr.\"ObjectId\" JOIN \"GeoObject\" go ON gr.\"GeoObjectId\" = go.\"ObjectId\";";
				var command = Connection.CreateDbCommand(sql);
				reader = command.ExecuteReader();
				ReadUsedSymbolIds(reader, out _slClassSymbolIds, out _slSubClassSymbolIds);
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog("Exception: {0}", ex.ToString());
				throw;
			}
			finally
			{
				reader?.Close();
				reader?.Dispose();
			}
		}

        /// <summary>
        /// Builds a SELECT DISTINCT over one class's objects, optionally with geometry, symbol and
        /// geo object id, plus one column per non-Text attribute. Each attribute gets a number i
        /// shared by its select column and its joins, so column av2 and join av2 belong to the same
        /// attribute. attributes receives the full ListAttributes result, Text included, or null
        /// when includeAttributes is false.
        /// </summary>
        public string BuildClassLayerQuerySql(int classId, List<int> filterById, string filterIdField, bool withGeom, bool geomAsBytea, bool castValues, bool classNames, out List<AttributeDef> attributes, bool includeAttributes = true)
        {
            var sbSql = new StringBuilder();
            var sbSqlJoins = new StringBuilder();

            // Three outcomes: the geometry cast to bytea, the geometry as it is, or no geometry
            // column at all.
            string geomAsBytearColumn = withGeom && geomAsBytea ? ", Cast(go.the_geom as bytea)" : withGeom ? ", go.the_geom" : string.Empty;
            // The symbol id and the PublicId of the geo object's own Object row (alias ogeo) exist
            // only when the geometry joins are present.
            string symbolId = withGeom ? ", go.\"SymbolId\", ogeo.\"PublicId\" as \"GeoObjectId\"" : string.Empty;
            if (classNames)
            {
                // With classNames, the class and subclass come back as Definition names instead of
                // ids.
                sbSql.Append($"SELECT DISTINCT o.\"PublicId\"{geomAsBytearColumn}, o.\"Name\", d1.\"Name\" as \"Class\", d2.\"Name\" as \"SubClass\"{symbolId}");
            }
            else
            {
				sbSql.Append($"SELECT DISTINCT o.\"PublicId\"{geomAsBytearColumn}, o.\"Name\", o.\"ClassId\", o.\"SubClassId\", go.\"SymbolId\"{symbolId}");
            }

            int i = 1;
	        if (includeAttributes)
            {
                // This query runs while the SQL is being built, so building the text already
                // touches the database.
                attributes = ListAttributes(classId);
                foreach (var attrDef in attributes.Where(aDef => aDef.ZentafenDataType != ZentafenDataType.Text))
                {
	                // Labels become quoted aliases. EscapeIdentifier doubles embedded quotes, so a
	                // label containing a quote stays a single identifier.
	                string label = EscapeIdentifier(attrDef.Label);
	                // Multi-valued attributes select the aggregated value column of their subquery
	                // join and are never cast.
	                if (attrDef.MultipleAllowed)
					{
						sbSql.Append($",\r\nav{i}.value as \"{label}\"");
					}
	                else
	                {
		                // List and MultipleList values stay text even when casting is requested.
		                if (castValues && attrDef.ZentafenDataType != ZentafenDataType.List && attrDef.ZentafenDataType != ZentafenDataType.MultipleList)
		                {
			                switch (attrDef.ZentafenDataType)
			                {

				                case ZentafenDataType.Integer:
				                case ZentafenDataType.PositiveInteger:
					                // A parsable default is written as a literal, and both empty
					                // values and missing rows (NULL fails the <> '' test) get it.
					                // For DefaultValue "7", i = 2 and label Depth this gives CASE
					                // WHEN av2."Value" <> '' THEN av2."Value"::integer ELSE
					                // 7::integer END as "Depth".
					                if (!string.IsNullOrWhiteSpace(attrDef.DefaultValue) && int.TryParse(attrDef.DefaultValue, out int defaultNumber))
					                {
						                sbSql.AppendFormat(",\r\nCASE WHEN av{0}.\"Value\" <> '' THEN av{0}.\"Value\"::integer ELSE {1}::integer END as \"{2}\"",
							                i, defaultNumber, label);
					                }
					                else
					                {
						                // Without a default, commas become dots before the cast,
						                // and empty or missing values give NULL.
						                sbSql.AppendFormat(",\r\nCASE WHEN av{0}.\"Value\" <> '' THEN Replace(av{0}.\"Value\", ',', '.')::integer ELSE {1}::integer END as \"{2}\"",
							                i, "NULL", label);
					                }
					                break;
				                case ZentafenDataType.Decimal:
					                // nullif turns empty text into NULL before the cast, and
					                // commas become dots, so "3,5" becomes 3.5.
					                sbSql.AppendFormat(",\r\nReplace(nullif(av{0}.\"Value\", ''), ',', '.')::float8 as \"{1}\"", i, label);
					                break;
				                case ZentafenDataType.Boolean:
					                // Only true, yes and -1, in any case, give the translated Yes
					                // text; every other value, including empty and missing ones,
					                // gives No.
					                sbSql.Append($",\r\nCASE WHEN Lower(nullif(av{i}.\"Value\", '')) IN ('true', 'yes', '-1') THEN '{Strings.Yes}' ELSE '{Strings.No}' END as \"{label}\"");
					                break;
				                case ZentafenDataType.Text:
					                sbSql.Append($",\r\nCast(convert_rtf(ft{i}.\"Text\", {250}) as varchar) as \"{label}\"");
					                break;
				                default:
					                sbSql.Append($",\r\nav{i}.\"Value\" as \"{label}\"");
					                break;
			                }
		                }
		                else
		                {
			                // Without casting, the raw text value is returned.
			                sbSql.Append($",\r\nav{i}.\"Value\" as \"{label}\"");
		                }
	                }

	                if (attrDef.MultipleAllowed)
	                {
						// The subquery takes every value of this attribute MetaId, drops empty
						// ones and joins the rest per object with ' | ', so values A and B become
						// "A | B". It is left-joined, so objects without values still appear, with
						// NULL.
						sbSqlJoins.AppendFormat("\r\nLEFT OUTER JOIN (SELECT a.\"ObjectId\", string_agg(av.\"Value\", ' | ') as value FROM \"AttributeValue\" av join \"Attribute\" a on a.\"MetaId\" = {0} and a.\"AttributeId\" = av.\"AttributeId\" and av.\"Value\" <> '' GROUP BY a.\"ObjectId\") av{1} ON av{1}.\"ObjectId\" = o.\"ObjectId\"", attrDef.MetaId, i);
	                }
					else if(attrDef.ZentafenDataType != ZentafenDataType.Text)
					{
						// Two left joins, Attribute then AttributeValue, keep objects that lack
						// the attribute; those objects get NULL in this column.
						sbSqlJoins.AppendFormat("\r\nLEFT OUTER JOIN \"Attribute\" a{0} on o.\"ObjectId\" = a{0}.\"ObjectId\" and a{0}.\"MetaId\" = {1} LEFT OUTER JOIN \"AttributeValue\" av{0} on a{0}.\"AttributeId\" = av{0}.\"AttributeId\"", i, attrDef.MetaId);
					}
					else
					{
						//join varchar data from FreeText table so that it can be cast to a text. Otherwise an exception will be thrown saying you can't convert text to a varchar. 
						sbSqlJoins.AppendFormat("\r\nLEFT OUTER JOIN \"Attribute\" a{0} on o.\"ObjectId\" = a{0}.\"ObjectId\" and a{0}.\"MetaId\" = {1} LEFT OUTER JOIN \"FreeText\" ft{0} on a{0}.\"AttributeId\" = ft{0}.\"AttributeId\"", i, attrDef.MetaId);
					}
					// The counter moves on only after the select column and the joins have used
					// the same number.
					i++;
                }
            }
            else
            {
				attributes = null;
            }

	        // Ids are written as a comma-separated literal list. For [4, 9, 12] and filterIdField
	        // PublicId, the condition reads o."PublicId" IN (4, 9, 12).
	        if (filterById != null && filterById.Count > 0)
	        {
		        var sbIds = new StringBuilder();
				foreach (int id in filterById)
				{
					sbIds.Append(sbIds.Length > 0 ? $", {id}" : id);
				}
		        if (withGeom)
		        {
					// Here the IN condition sits in the ON clause of the inner GeoObject join, so
					// objects are removed before the Definition and attribute joins.
					if (classNames)
						sbSql.AppendFormat(" from \"Object\" o join \"GeoRel\" gr on o.\"ObjectId\" = gr.\"ObjectId\" and o.\"ClassId\" = {0} join \"GeoObject\" go on gr.\"GeoObjectId\" = go.\"ObjectId\" AND o.\"{1}\" IN ({2}) join \"Definition\" d1 on o.\"ClassId\" = d1.\"MetaId\" join \"Object\" ogeo on go.\"ObjectId\" = ogeo.\"ObjectId\" left outer join \"Definition\" d2 on o.\"SubClassId\" = d2.\"MetaId\" {3}", 
					        classId, EscapeIdentifier(filterIdField), sbIds, sbSqlJoins);
					else
					{
						// Here the IN condition is part of the inner GeoRel join's ON clause, so it
						// filters the rows before the attribute joins.
						sbSql.AppendFormat(" from \"Object\" o join \"GeoRel\" gr on o.\"ObjectId\" = gr.\"ObjectId\" and o.\"ClassId\" = {0} AND o.\"{2}\" IN ({3}) join \"GeoObject\" go on gr.\"GeoObjectId\" = go.\"ObjectId\" join \"Object\" ogeo on go.\"ObjectId\" = ogeo.\"ObjectId\" {1}",
							classId, sbSqlJoins, EscapeIdentifier(filterIdField), sbIds);
					}
		        }
				else if (classNames)
		        {
			        // Without geometry, the class filter, the id filter and the class name lookup
			        // all sit in the ON clause of the inner join with Definition d1.
			        sbSql.Append($" from \"Object\" o join \"Definition\" d1 on o.\"ClassId\" = {classId} AND o.\"{EscapeIdentifier(filterIdField)}\" IN ({sbIds}) AND o.\"ClassId\" = d1.\"MetaId\" left outer join \"Definition\" d2 on o.\"SubClassId\" = d2.\"MetaId\" {sbSqlJoins}");
		        }
		        else
		        {
			        // The combination of no geometry and no class names is not built; it throws
			        // NotImplementedException.
			        throw new NotImplementedException("Add correct code if this case is needed!");
		        }
	        }
	        else
	        {
				// The same joins as in the filtered branch, without the id condition.
				if (withGeom)
				{
					if (classNames)
						sbSql.AppendFormat(" from \"Object\" o join \"GeoRel\" gr on o.\"ObjectId\" = gr.\"ObjectId\" and o.\"ClassId\" = {0} join \"GeoObject\" go on gr.\"GeoObjectId\" = go.\"ObjectId\" join \"Definition\" d1 on o.\"ClassId\" = d1.\"MetaId\" join \"Object\" ogeo on go.\"ObjectId\" = ogeo.\"ObjectId\" left outer join \"Definition\" d2 on o.\"SubClassId\" = d2.\"MetaId\" {1}",
							classId, sbSqlJoins);
					else
					{
						sbSql.AppendFormat(" from \"Object\" o join \"GeoRel\" gr on o.\"ObjectId\" = gr.\"ObjectId\" and o.\"ClassId\" = {0} join \"GeoObject\" go on gr.\"GeoObjectId\" = go.\"ObjectId\" join \"Object\" ogeo on go.\"ObjectId\" = ogeo.\"ObjectId\" {1}", classId, sbSqlJoins);
					}
				}
		        else if (classNames)
		        {
					sbSql.Append($" from \"Object\" o join \"Definition\" d1 on o.\"ClassId\" = {classId} and o.\"ClassId\" = d1.\"MetaId\" left outer join \"Definition\" d2 on o.\"SubClassId\" = d2.\"MetaId\" {sbSqlJoins}");
				}
				else
				{
					throw new NotImplementedException("Add correct code if this case is needed!");
				}
	        }

			// The returned SQL has no ORDER BY or trailing semicolon, so callers can append to it,
			// as ListResultColumns does with LIMIT 1.
			return sbSql.ToString();
        }
        
        /// <summary>
        /// Same shape as BuildClassLayerQuerySql, but limited to one class and subclass and always
        /// returning class and subclass names. Both attribute lists are combined with Union, which
        /// drops repeats by AttributeDef equality. d2 is an inner join here, so only objects with a
        /// matching subclass Definition appear.
        /// </summary>
        public string BuildSubClassLayerQuerySql(int classId, int subClassId, List<int> filterById, string filterIdField, bool withGeom, bool geomAsBytea, bool castValues, out List<AttributeDef> attributes, out List<AttributeDef> subClsAttributes, bool includeAttributes = true)
        {
            var sbSql = new StringBuilder();
            var sbSqlJoins = new StringBuilder();

            string geomAsBytearColumn = withGeom && geomAsBytea ? ", Cast(go.the_geom as bytea)" : withGeom ? ", go.the_geom" : string.Empty;
            string symbolId = withGeom ? ", go.\"SymbolId\", ogeo.\"PublicId\" as \"GeoObjectId\"" : string.Empty;
			sbSql.Append($"SELECT DISTINCT o.\"PublicId\"{geomAsBytearColumn}, o.\"Name\", d1.\"Name\" as \"Class\", d2.\"Name\" as \"SubClass\"{symbolId}");
            
	        if (includeAttributes)
            {
                int i = 1;
                var classAttributes = ListAttributes(classId);
	            var subClassAttributes = ListAttributes(subClassId);

	            foreach (var attrDef in classAttributes.Union(subClassAttributes).Where(aDef => aDef.ZentafenDataType != ZentafenDataType.Text).ToList())
                {
					string label = EscapeIdentifier(attrDef.Label);
					if (attrDef.MultipleAllowed)
					{
						sbSql.Append($",\r\nav{i}.value as \"{label}\"");
					}
					else
					{
						if (castValues && attrDef.ZentafenDataType != ZentafenDataType.List && attrDef.ZentafenDataType != ZentafenDataType.MultipleList)
						{
							switch (attrDef.ZentafenDataType)
							{
								case ZentafenDataType.PositiveInteger:
								case ZentafenDataType.Integer:
									// Unlike the class variant, integers have no default: empty or
									// missing values become NULL, and the text is cast without
									// replacing commas.
									sbSql.Append($",\r\nnullif(av{i}.\"Value\", '')::integer as \"{label}\"");
									break;
								case ZentafenDataType.Decimal:
									sbSql.Append($",\r\nReplace(nullif(av{i}.\"Value\", ''), ',', '.')::float8 as \"{label}\"");
									break;
								case ZentafenDataType.Boolean:
									sbSql.Append($",\r\nCASE WHEN Lower(nullif(av{i}.\"Value\", '')) IN ('true', 'yes', '-1') THEN '{Strings.Yes}' ELSE '{Strings.No}' END as \"{label}\"");
									break;
								case ZentafenDataType.Text:
									sbSql.Append($",\r\nCast(convert_rtf(ft{i}.\"Text\", {250}) as varchar) as \"{label}\"");
									break;
								default:
									sbSql.Append($",\r\nav{i}.\"Value\" as \"{label}\"");
									break;
							}
						}
						else
						{
							sbSql.Append($",\r\nav{i}.\"Value\" as \"{label}\"");
						}
					}

					if (attrDef.MultipleAllowed)
					{
						sbSqlJoins.AppendFormat("\r\nLEFT OUTER JOIN (SELECT a.\"ObjectId\", string_agg(av.\"Value\", ' | ') as value FROM \"AttributeValue\" av join \"Attribute\" a on a.\"MetaId\" = {0} and a.\"AttributeId\" = av.\"AttributeId\" and av.\"Value\" <> '' GROUP BY a.\"ObjectId\") av{1} ON av{1}.\"ObjectId\" = o.\"ObjectId\"", attrDef.MetaId, i);
					}
					else if (attrDef.ZentafenDataType != ZentafenDataType.Text)
					{
						sbSqlJoins.AppendFormat("\r\nLEFT OUTER JOIN \"Attribute\" a{0} ON o.\"ObjectId\" = a{0}.\"ObjectId\" AND a{0}.\"MetaId\" = {1} LEFT JOIN \"AttributeValue\" av{0} ON a{0}.\"AttributeId\" = av{0}.\"AttributeId\"", i, attrDef.MetaId);
					}
					else
					{
						sbSqlJoins.AppendFormat("\r\nLEFT OUTER JOIN \"Attribute\" a{0} on o.\"ObjectId\" = a{0}.\"ObjectId\" and a{0}.\"MetaId\" = {1} left outer join \"FreeText\" ft{0} on a{0}.\"AttributeId\" = ft{0}.\"AttributeId\"", i, attrDef.MetaId);
					}
					i++;
                }

                // The out lists are the unfiltered ListAttributes results, not the union, and they
                // still include Text attributes.
                attributes = classAttributes;
                subClsAttributes = subClassAttributes;
            }
            else
            {
				attributes = null;
                subClsAttributes = null;
            }

            // Ids are joined into a literal list exactly as in the class variant.
            if (filterById != null && filterById.Count > 0)
            {
                var sbIds = new StringBuilder();
                foreach (int id in filterById)
                {
                    if (sbIds.Length > 0)
                        sbIds.Append($", {id}");
                    else
                        sbIds.Append(id);
                }

                if (withGeom)
                {
                    // The class, subclass and id filters all sit in the ON clause of the GeoRel
                    // join.
                    sbSql.AppendFormat(" FROM \"Object\" o JOIN \"GeoRel\" gr ON o.\"ObjectId\" = gr.\"ObjectId\" AND o.\"ClassId\" = {0} AND o.\"SubClassId\" = {1} AND o.\"{3}\" IN ({4}) JOIN \"GeoObject\" go ON gr.\"GeoObjectId\" = go.\"ObjectId\" JOIN \"Definition\" d1 ON o.\"ClassId\" = d1.\"MetaId\" JOIN \"Definition\" d2 ON o.\"SubClassId\" = d2.\"MetaId\" join \"Object\" ogeo on go.\"ObjectId\" = ogeo.\"ObjectId\" {2}",
                        classId, subClassId, sbSqlJoins, EscapeIdentifier(filterIdField), sbIds);
                }
                else
                {
                    // Without geometry, the same three filters sit in the ON clause of the d1
                    // join.
                    sbSql.AppendFormat(" FROM \"Object\" o JOIN \"Definition\" d1 ON o.\"ClassId\" = {0} AND o.\"SubClassId\" = {1} AND o.\"ClassId\" = d1.\"MetaId\" AND o.\"{3}\" IN ({4}) JOIN \"Definition\" d2 ON o.\"SubClassId\" = d2.\"MetaId\" {2}",
                    classId, subClassId, sbSqlJoins, EscapeIdentifier(filterIdField), sbIds);
                }
            }
            else
            {
                if (withGeom)
                {
					sbSql.AppendFormat(" FROM \"Object\" o JOIN \"GeoRel\" gr ON o.\"ObjectId\" = gr.\"ObjectId\" AND o.\"ClassId\" = {0} AND o.\"SubClassId\" = {1} JOIN \"GeoObject\" go ON gr.\"GeoObjectId\" = go.\"ObjectId\" JOIN \"Definition\" d1 ON o.\"ClassId\" = d1.\"MetaId\" JOIN \"Definition\" d2 ON o.\"SubClassId\" = d2.\"MetaId\" join \"Object\" ogeo on go.\"ObjectId\" = ogeo.\"ObjectId\" {2}",
                        classId, subClassId, sbSqlJoins);
                }
                else
                {
                    sbSql.Append($" FROM \"Object\" o JOIN \"Definition\" d1 ON o.\"ClassId\" = {classId} AND o.\"SubClassId\" = {subClassId} AND o.\"ClassId\" = d1.\"MetaId\" JOIN \"Definition\" d2 ON o.\"SubClassId\" = d2.\"MetaId\" {sbSqlJoins}");
                }
            }

            return sbSql.ToString();
        }

        /// <summary>
        /// Lists the historic geometries of the objects in FilterById, one row per distinct
        /// historic geo object and object. The subclass name comes from a left join, so objects
        /// without a subclass keep a NULL SubClass.
        /// </summary>
        public static string BuildHistoricLayerQuerySql(LayerDef layerDef)
        {
            var sbSql = new StringBuilder();
            var sbIds = new StringBuilder();
            // FilterById is read without a null check, and its ids become the IN list.
            foreach (int id in layerDef.FilterById)
            {
                sbIds.Append(sbIds.Length > 0 ? $", {id}" : id);
            }
            sbSql.Append("SELECT DISTINCT hgo.\"Id\" as \"GeoObjectId\", o.\"ObjectId\", hgo.the_geom, o.\"PublicId\", o.\"Name\", hgo.\"SymbolId\", o.\"ClassId\", d.\"Name\" as \"SubClass\"");
            // FilterByIdIsPublicId picks which Object column the IN filter matches. hgo."ObjectId"
            // always joins to o."ObjectId".
            sbSql.AppendFormat(" from \"Object\" o join \"HistoricGeoObject\" hgo on hgo.\"ObjectId\" = o.\"ObjectId\" AND o.\"{0}\" IN ({1}) left outer join \"Definition\" d on o.\"SubClassId\" = d.\"MetaId\"",
                (layerDef.FilterByIdIsPublicId ? "PublicId" : "ObjectId"), sbIds);
            return sbSql.ToString();
        }

		/// <summary>
		/// Returns a WHERE condition on the unqualified the_geom column. PointOrMulti matches only
		/// POINT, while Multipoint has its own case; the line and polygon cases accept both single
		/// and multi forms. Square is chosen through the GeoObjectDef row whose Code is '5' and
		/// needs the alias go. Any other value returns null, which callers must handle.
		/// </summary>
		public static string BuildGeoObjectTypeWhereFilter(GeoObjectType geoObjectType)
		{
            switch (geoObjectType)
            {
                case GeoObjectType.PointOrMulti:
                    return "upper(geometrytype(the_geom)) IN ('POINT')";
                case GeoObjectType.Multipoint:
					return "upper(geometrytype(the_geom)) IN ('MULTIPOINT')";
                case GeoObjectType.LineOrMulti:
					return "upper(geometrytype(the_geom)) IN ('LINESTRING','MULTILINESTRING')";
                case GeoObjectType.PolygonOrMulti:
	                return "upper(geometrytype(the_geom)) IN ('POLYGON','MULTIPOLYGON')";
                case GeoObjectType.Square:
	                return "go.\"MetaId\" = (SELECT \"MetaId\" FROM \"GeoObjectDef\" WHERE \"Code\" = '5')";
				default:
	                return null;
            }
		}

		/// <summary>
		/// Gets the SQL string listing all GeoObjects in database grouped by layer.
		/// </summary>
		/// <param name="geoObjectType">Select geometry of type.</param>
		/// <returns>The SQL string.</returns>
		public static string GetSqlForAllGeoObjectsInDb(GeoObjectType geoObjectType, string baseName, string geometryColumn, out string name)
		{
            // name stays null for types without a case, and those return the base query with no
            // type condition and no ordering.
            name = null;
            var baseSql = Resources.SelectGeometryFid;
            // The escaped name is wrapped in double quotes below, with any quote inside it
            // doubled.
            geometryColumn = EscapeIdentifier(geometryColumn);
            switch (geoObjectType)
            {
                case GeoObjectType.PointOrMulti:
					name = baseName + " (Point)";
                    // Each branch appends AND conditions, so the base resource query must end in a
                    // WHERE clause; the shared ordering follows.
                    return baseSql + " AND upper(geometrytype(\"" + geometryColumn + "\")) IN ('POINT')" + SelectOrderBy;
                case GeoObjectType.Multipoint:
		            name = baseName + " (Multipoint)";
                    return baseSql + " AND upper(geometrytype(\"" + geometryColumn + "\")) IN ('MULTIPOINT')" + SelectOrderBy;
                case GeoObjectType.LineOrMulti:
		            name = baseName + " (Polyline)";
                    return baseSql + " AND upper(geometrytype(\"" + geometryColumn + "\")) IN ('LINESTRING','MULTILINESTRING')" + SelectOrderBy;
                case GeoObjectType.PolygonOrMulti:
		            name = baseName + " (Polygon)";
                    return baseSql + " AND upper(geometrytype(\"" + geometryColumn + "\")) IN ('POLYGON','MULTIPOLYGON')" + SelectOrderBy;
                case GeoObjectType.Square:
		            name = baseName + " (Square)";
                    // Square rows need an explicit non-null check, while the geometry-type cases
                    // already drop NULL geometries because geometrytype(NULL) fails the IN test.
                    return baseSql + " AND go.\"MetaId\" = (SELECT \"MetaId\" FROM \"GeoObjectDef\" WHERE \"Code\" = '5') AND the_geom IS NOT NULL" + SelectOrderBy;
                default:
	                return baseSql;
            }
		}

		/// <summary>
		/// Gets the SQL string listing all GeoObjects in database grouped by layer.
		/// </summary>
		/// <param name="classId">The MetaId for class.</param>
		/// <param name="geoObjectType">Select geometry of type.</param>
		/// <returns>The SQL string.</returns>
		public static string GetSqlForClassGeoObjectsInDb(int classId, GeoObjectType geoObjectType, string baseName, string geometryColumn, bool geomAsBytea, out string name)
		{
            // Like GetSqlForAllGeoObjectsInDb, plus an o."ClassId" condition. geomAsBytea rewrites
            // the geometry column of the base query into a bytea cast.
            name = null;
            // Replace acts only when the resource contains the exact text ", go.the_geom";
            // otherwise the geometry keeps its own type.
            var baseSql = geomAsBytea ? Resources.SelectGeometryFid.Replace(", go.the_geom", ", Cast(go.the_geom as bytea)") : Resources.SelectGeometryFid;
            geometryColumn = EscapeIdentifier(geometryColumn);
            switch (geoObjectType)
            {
                case GeoObjectType.PointOrMulti:
					name = baseName + " (Point)";
                    return baseSql + $" AND upper(geometrytype(\"{geometryColumn}\")) IN ('POINT') AND o.\"ClassId\" = {classId}" + SelectOrderBy;
                case GeoObjectType.Multipoint:
		            name = baseName + " (Multipoint)";
                    return baseSql + $" AND upper(geometrytype(\"{geometryColumn}\")) IN ('MULTIPOINT') AND o.\"ClassId\" = {classId}" + SelectOrderBy;
                case GeoObjectType.LineOrMulti:
					name = baseName + " (Polyline)";
                    return baseSql + $" AND upper(geometrytype(\"{geometryColumn}\")) IN ('LINESTRING','MULTILINESTRING') AND o.\"ClassId\" = {classId}" + SelectOrderBy;
                case GeoObjectType.PolygonOrMulti:
					name = baseName + " (Polygon)";
                    return baseSql + $" AND upper(geometrytype(\"{geometryColumn}\")) IN ('POLYGON','MULTIPOLYGON') AND o.\"ClassId\" = {classId}" + SelectOrderBy;
                case GeoObjectType.Square:
		            name = baseName + " (Square)";
                    return baseSql + $" AND go.\"MetaId\" = (SELECT \"MetaId\" FROM \"GeoObjectDef\" WHERE \"Code\" = '5') AND the_geom IS NOT NULL AND o.\"ClassId\" = {classId}" + SelectOrderBy;
                default:
	                return baseSql;
            }
		}

		/// <summary>
		/// Collects the symbol ids of classes that are both in classIds and known to have objects
		/// of geomType, using the cached maps. For example, with GeometryClasses[Polygon] = [3, 5],
		/// classIds [5, 7] and ClassSymbolIds[5] = {11, 12}, the result is {11, 12}. A geometry
		/// type never seen gives an empty set.
		/// </summary>
		public HashSet<int> GetSymbolsForClasses(List<int> classIds, GeometryType geomType)
		{
			var hsSymbols = new HashSet<int>();
			if (!GeometryClasses.ContainsKey(geomType)) return hsSymbols;
			var idsOfSymbols = ClassSymbolIds.Where(cs => GeometryClasses[geomType].Contains(cs.Key) && classIds.Contains(cs.Key)).Select(cs => cs.Value).SelectMany(hsIds => hsIds, (hsIds, symbolId) => symbolId);
			foreach (int id in idsOfSymbols)
			{
				hsSymbols.Add(id);
			}
			return hsSymbols;;
		}

        public HashSet<int> GetSymbolsForSubClasses(List<int> subClassIds, GeometryType geomType)
        {
            var hsSymbols = new HashSet<int>();
            // Takes the union of the symbol sets of all listed subclasses found in
            // SubClassSymbolIds; subclasses that have no entry add nothing.
            var idsOfSymbols = SubClassSymbolIds.Where(scSym => subClassIds.Contains(scSym.Key)).Select(scSym => scSym.Value).SelectMany(hsIds => hsIds, (hsIds, symbolId) => symbolId);
            foreach (int id in idsOfSymbols)
            {
                hsSymbols.Add(id);
            }
            return hsSymbols; ;
        }		

        /// <summary>
        /// Returns an open reader that the caller must close. Npgsql allows one open reader per
        /// connection, so no other command can run on this instance until then. The 1200 timeout is
        /// in seconds.
        /// </summary>
        public NpgsqlDataReader ExecuteReader(string sql)
        {
            Open();
            var command = Connection.CreateDbCommand(sql);
	        command.CommandTimeout = 1200;
            return command.ExecuteReader();
        }

        /// <summary>
        /// Fills a DataTable with the whole result. The adapter is disposed on return, but the
        /// connection stays open.
        /// </summary>
        public DataTable FetchDataTable(string sql)
        {
            Open();
            using var ad = new ReliableNpgsqlDataAdapter(Connection.CreateDbCommand(sql));
			var dt = new DataTable();
			ad.Fill(dt);
			return dt;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Doubles embedded double quotes so the text can sit between quotes as one identifier;
        /// null stays null.
        /// </summary>
        private static string EscapeIdentifier(string identifier)
        {
            return identifier?.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Turns the columns of a query result into Column descriptions, skipping PostGIS geometry
        /// columns. Leading columns with known names become root columns. From the first unknown
        /// name on, each column is matched by label against the class attributes, then the subclass
        /// attributes. Both lists are copied first, so consuming matches leaves the caller's lists
        /// unchanged.
        /// </summary>
        public static List<Column> ReadResultColumns(NpgsqlDataReader reader, IList<AttributeDef> extClassAttributes, IList<AttributeDef> extSubclassAttributes)
        {
            var classAttributes = extClassAttributes != null ? new List<AttributeDef>(extClassAttributes) : new List<AttributeDef>();
            var subclassAttributes = extSubclassAttributes != null ? new List<AttributeDef>(extSubclassAttributes) : new List<AttributeDef>();

            var columns = new List<Column>();
            if (reader.FieldCount > 0)
            {
                bool bCoreAttr = true;
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    string columnName = reader.GetName(i);
                    string dataTypeName = reader.GetDataTypeName(i);

                    // Skipped geometry columns take no index, so DbColumnIndex counts only kept
                    // columns: for PublicId, the_geom, Name the indexes are 0 and 1.
                    if (dataTypeName == "public.geometry") continue;

                    var fieldType = reader.GetFieldType(i);
					var col = new Column
					{
						Name = columnName,
						DataType = Column.DataTypeFromResultType(dataTypeName, fieldType),
						DbColumnIndex = columns.Count,
                        AttributeType = AttributeType.None
					};
	                // Once a non-core name is seen, the flag stays false, so a later column called
	                // Name or ClassId is treated as an attribute label.
	                if (bCoreAttr)
	                {
                        switch (col.Name)
		                {
			                // the_geom gets here only when it is not typed as geometry, e.g. cast
			                // to bytea; it stays a core column with AttributeType None.
			                case "the_geom":
						        #region Geometry Column
						        #endregion //Geometry Column
						        break;
							case "GeoObjectId":
							case "ObjectId":
							case "PublicId":
							case "SymbolId":
							case "ClassId":
							case "SubClassId":
						        #region MetaId Columns
						        col.AttributeType = AttributeType.Root;
						        #endregion //MetaId Columns
						        break;
							case "SubClass":
							case "Name":
							case "Class":
						        #region Attributes from GeoObject and Object tables
						        col.AttributeType = AttributeType.Root;
						        // Name-like root columns get a fixed length of 50.
						        col.Length = 50;
						        #endregion //Attributes from GeoObject and Object tables
						        break;
							case "OtherDbId":
						        #region Attribute from Object table in linked Map.gisdb
						        col.AttributeType = AttributeType.Root;
						        col.InternalName = "OtherDbId";
						        col.Name = "OtherDbId";
						        #endregion //Attribute from Object table in linked Map.gisdb
						        break;
							default:
						        bCoreAttr = false;
						        break;
		                }
	                }
                    if (!bCoreAttr)
                    {
						#region Class Attributes
						// Only the first attribute with a matching label is used and then removed,
						// so two columns with the same label take successive definitions.
						foreach (var attrDef in classAttributes.Where(aDef => aDef.Label == col.Name))
                        {
                            col.MetaId = attrDef.MetaId;
                            col.AttributeType = AttributeType.Class;
                            if (col.ColumnType == ColumnDataType.String)
                            {
                                if (attrDef.ZentafenDataType == ZentafenDataType.List || attrDef.ZentafenDataType == ZentafenDataType.MultipleList)
                                {
                                    // List types take the defined length, or 0 when none is set.
                                    col.Length = attrDef.Length ?? 0;
                                }
                                else if(attrDef.ZentafenDataType == ZentafenDataType.Text)
                                {
                                    // A Text length is kept only when it is above 50: 30 or no
                                    // length gives 5000, while 200 stays 200.
                                    col.Length = attrDef.Length > 50 ? attrDef.Length : 5000;
                                }
                            }

                            classAttributes.Remove(attrDef);
                            break;
                        }
						#endregion
						#region Subclass Attributes
						// Subclass attributes are tried only when no class attribute matched; a
						// column that matches neither stays AttributeType None.
						if (col.AttributeType == AttributeType.None)
                        {
                            foreach (var attrDef in subclassAttributes.Where(aDef => aDef.Label == col.Name))
                            {
                                col.MetaId = attrDef.MetaId;
                                col.AttributeType = AttributeType.SubClass;
                                if (col.ColumnType == ColumnDataType.String)
                                {
	                                if (attrDef.ZentafenDataType == ZentafenDataType.List || attrDef.ZentafenDataType == ZentafenDataType.MultipleList)
	                                {
		                                col.Length = attrDef.Length ?? 0;
	                                }
	                                else if (attrDef.ZentafenDataType == ZentafenDataType.Text)
	                                {
		                                col.Length = attrDef.Length > 50 ? attrDef.Length : 5000;
	                                }
                                }

                                subclassAttributes.Remove(attrDef);
                                break;
                            }
                        }
						#endregion
                    }

                    columns.Add(col);
                }
            }
            return columns;
        }

        /// <summary>
        /// Reads the spatial_ref_sys columns by name. Add throws if two rows share an srid, and an
        /// empty table gives an empty list.
        /// </summary>
        private static SortedList<int, SpatialSystem> ReadSpatialSystems(DbDataReader reader)
        {
            var csList = new SortedList<int, SpatialSystem>();
            if (!reader.HasRows)
                return csList;
            int ordinalSrid = reader.GetOrdinal("Srid");
            int ordinalAuthName = reader.GetOrdinal("auth_name");
            int ordinalAuthSrid = reader.GetOrdinal("auth_srid");
            int ordinalSrText = reader.GetOrdinal("srtext");
            int ordinalProj4Text = reader.GetOrdinal("proj4text");
            while (reader.Read())
            {
                var def = new SpatialSystem
                {
                    Srid = reader.GetInt32(ordinalSrid),
                    AuthName = reader.GetString(ordinalAuthName),
                    AuthSrid = reader.GetInt32(ordinalAuthSrid),
                    SrText = reader.GetString(ordinalSrText),
                    Proj4Text = reader.GetString(ordinalProj4Text)
                };
                csList.Add(def.Srid, def);
            }
            return csList;
        }

        /// <summary>
        /// Reads the Column and DataType text columns of the table-columns query; the indexes
        /// follow row order.
        /// </summary>
        private static List<Column> ReadColumns(DbDataReader reader)
        {
            var columnDefs = new List<Column>();
            if (!reader.HasRows)
                return columnDefs;
            int ordinalColumn = reader.GetOrdinal("Column");
            int ordinalDataType = reader.GetOrdinal("DataType");
            while (reader.Read())
            {
                var def = new Column()
                {
                    Name = reader.GetString(ordinalColumn),
                    DataType = reader.GetString(ordinalDataType),
                    DbColumnIndex = columnDefs.Count
                };
                columnDefs.Add(def);
            }
            return columnDefs;
        }

        /// <summary>
        /// Looks up the coordinate system value stored on the system class object. A null result,
        /// from no row or from an NpgsqlException logged in ExecuteScalar, leaves _srid empty.
        /// </summary>
        private void LoadSrid()
        {
            int classSystemMetaId = _sysDefs.GetMetaId(SystemDefinitions.ClassSystemMetaId);
            int attribCoordinateSystemMetaId = _sysDefs.GetMetaId(SystemDefinitions.AttributeCoordinateSystemMetaId);
            var result = ExecuteScalar("SELECT av.\"Value\" FROM \"Object\" o JOIN \"Attribute\" a on o.\"ObjectId\" = a.\"ObjectId\" JOIN \"AttributeValue\" av on a.\"AttributeId\" = av.\"AttributeId\" WHERE o.\"ClassId\" = {0} AND a.\"MetaId\" = {1}", classSystemMetaId, attribCoordinateSystemMetaId);
            if (result != null)
                _srid = Convert.ToInt32(result);
        }

        /// <summary>
        /// Runs the same query through a session's DbFacade. It returns -1 when nothing is found,
        /// whereas the Srid property yields 0 in that case.
        /// </summary>
        public static int LoadSrid(IDbSession dbSession)
        {
	        var sysDefs = dbSession.DbFacade.SysDefs;
	        int classSystemMetaId = sysDefs.GetMetaId(SystemDefinitions.ClassSystemMetaId);
            int attribCoordinateSystemMetaId = sysDefs.GetMetaId(SystemDefinitions.AttributeCoordinateSystemMetaId);
            var result = dbSession.DbFacade.ExecuteScalar("SELECT av.\"Value\" FROM \"Object\" o JOIN \"Attribute\" a on o.\"ObjectId\" = a.\"ObjectId\" JOIN \"AttributeValue\" av on a.\"AttributeId\" = av.\"AttributeId\" WHERE o.\"ClassId\" = {0} AND a.\"MetaId\" = {1}", classSystemMetaId, attribCoordinateSystemMetaId);
            int srid = -1;
            if (result != null)
	            srid = Convert.ToInt32(result);

			return srid;
		}

        /// <summary>
        /// Maps PostGIS type names without regard to case; any other text gives Undefined.
        /// </summary>
        private static GeometryType ToGeometryType(string geomTypeString)
        {
            switch (geomTypeString.ToUpper())
            {
                case "POINT":
                    return GeometryType.Point;
                case "LINESTRING":
                    return GeometryType.LineString;
                case "POLYGON":
                    return GeometryType.Polygon;
                case "MULTIPOINT":
                    return GeometryType.MultiPoint;
                case "MULTILINESTRING":
                    return GeometryType.MultiLineString;
                case "MULTIPOLYGON":
                    return GeometryType.MultiPolygon;
                case "GEOMETRY":
                    return GeometryType.Geometry;
                default:
                    return GeometryType.Undefined;
            }
        }

        /// <summary>
        /// Builds one AttributeDef per row. DefaultValue, Unit and Length are set only when not
        /// NULL, and Length is read as a 16-bit integer.
        /// </summary>
        private static List<AttributeDef> ReadObjectAttributes(DbDataReader reader)
        {
            var attributes = new List<AttributeDef>();
            if (!reader.HasRows)
                return attributes;
            int ordinalMetaId = reader.GetOrdinal("MetaId");
            int ordinalAttributeDataType = reader.GetOrdinal("DataType");
            int ordinalIsVisible = reader.GetOrdinal("IsVisible");
            int ordinalNotNull = reader.GetOrdinal("NotNull");
            int ordinalDefaultValue = reader.GetOrdinal("DefaultValue");
            int ordinalLabel = reader.GetOrdinal("Label");
            int ordinalUnit = reader.GetOrdinal("Unit");
            int ordinalLength = reader.GetOrdinal("Length");
            int ordinalMultipleAllowed = reader.GetOrdinal("MultipleAllowed");
            int ordinalName = reader.GetOrdinal("Name");
            while (reader.Read())
            {
                var attrDef = new AttributeDef();
                attrDef.MetaId = reader.GetInt32(ordinalMetaId);
                String attribDataType = reader.GetString(ordinalAttributeDataType);
                // The type name is parsed ignoring case. A name that is not a ZentafenDataType
                // member throws.
                attrDef.ZentafenDataType = (ZentafenDataType)Enum.Parse(typeof(ZentafenDataType), attribDataType, true);
                attrDef.IsVisible = reader.GetBoolean(ordinalIsVisible);
                attrDef.NotNull = reader.GetBoolean(ordinalNotNull);
                if (!reader.IsDBNull(ordinalDefaultValue))
                    attrDef.DefaultValue = reader.GetString(ordinalDefaultValue);
                attrDef.Label = reader.GetString(ordinalLabel);
                if (!reader.IsDBNull(ordinalUnit))
                    attrDef.Unit = reader.GetString(ordinalUnit);
                if (!reader.IsDBNull(ordinalLength))
                    attrDef.Length = reader.GetInt16(ordinalLength);
                attrDef.MultipleAllowed = reader.GetBoolean(ordinalMultipleAllowed);
                attrDef.DefinitionName = reader.GetString(ordinalName);
                attributes.Add(attrDef);
            }
            return attributes;
        }

        /// <summary>
        /// Collects the geometry types of each class from the reader. A NULL Type becomes an empty
        /// string through DBNull.ToString and is skipped. Types are added without a duplicate
        /// check.
        /// </summary>
        private static SortedList<int, List<GeometryType>> ReadClassGeometryTypes(IDataReader reader, bool filterUnwantedGeomDuplicates)
        {
            var classGeometryTypes = new SortedList<int, List<GeometryType>>();
            while (reader.Read())
            {
                int classId = Convert.ToInt32(reader["ClassId"]);
                string typename = reader["Type"].ToString();
                if (!String.IsNullOrWhiteSpace(typename))
                {
                    GeometryType geomType = Column.FromPostgisGeometryType(typename);
                    if (!classGeometryTypes.ContainsKey(classId))
                    {
                        classGeometryTypes.Add(classId, new List<GeometryType>());
                    }
                    classGeometryTypes[classId].Add(geomType);
                }
            }
            if (filterUnwantedGeomDuplicates)
                FilterUnwantedGeomDuplicates(ref classGeometryTypes);
            return classGeometryTypes;
        }

        /// <summary>
        /// Fills the class and subclass geometry maps in one pass, adding each type once per key;
        /// rows with a NULL SubClassId count only for the class. Any exception is logged, and the
        /// maps keep what was read before it. The reader is closed and disposed here as well.
        /// </summary>
        private static void ReadClassSubClassGeometryTypes(NpgsqlDataReader reader, bool filterUnwantedGeomDuplicates, out SortedList<int, List<GeometryType>> classGeometryTypes, out SortedList<int, List<GeometryType>> subCLassGeometryTypes)
        {
            classGeometryTypes = new SortedList<int, List<GeometryType>>();
            subCLassGeometryTypes = new SortedList<int, List<GeometryType>>();
            try
            {
                int ordinalClassId = reader.GetOrdinal("ClassId");
                int ordinalSubClassId = reader.GetOrdinal("SubClassId");
                int ordinalType = reader.GetOrdinal("Type");
                while (reader.Read())
                {
                    int classId = reader.GetInt32(ordinalClassId);
                    int? subClassId = reader.IsDBNull(ordinalSubClassId) ? null : reader.GetInt32(ordinalSubClassId);
                    string typename = reader.GetString(ordinalType);
                    if (!String.IsNullOrWhiteSpace(typename))
                    {
                        GeometryType geomType = Column.FromPostgisGeometryType(typename);
                        if (!classGeometryTypes.ContainsKey(classId))
                        {
                            classGeometryTypes.Add(classId, new List<GeometryType>());
                        }
                        if (subClassId.HasValue && !subCLassGeometryTypes.ContainsKey(subClassId.Value))
                        {
                            subCLassGeometryTypes.Add(subClassId.Value, new List<GeometryType>());
                        }
                        if (!classGeometryTypes[classId].Contains(geomType))
                        {
                            classGeometryTypes[classId].Add(geomType);
                        }
                        if (subClassId.HasValue && !subCLassGeometryTypes[subClassId.Value].Contains(geomType))
                        {
                            subCLassGeometryTypes[subClassId.Value].Add(geomType);
                        }
                    }
                }
                // The filter runs only after all rows are in, because it needs every type of a key
                // to decide.
                if (filterUnwantedGeomDuplicates)
                {
                    FilterUnwantedGeomDuplicates(ref classGeometryTypes);
                    FilterUnwantedGeomDuplicates(ref subCLassGeometryTypes);
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
            finally
            {
                try
                {
                    if (reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    Kernel32.DebugLog(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Marks the classes and subclasses that have a row whose Type is RASTER, in any case;
        /// other rows are ignored. Errors are logged, not thrown.
        /// </summary>
        private static void ReadRasterClassSubClasses(NpgsqlDataReader reader, out HashSet<int> hsRasterClasses, out HashSet<int> hsRasterSubClasses)
        {
            hsRasterClasses = new HashSet<int>();
            hsRasterSubClasses = new HashSet<int>();
            try
            {
                int ordinalClassId = reader.GetOrdinal("ClassId");
                int ordinalSubClassId = reader.GetOrdinal("SubClassId");
                int ordinalType = reader.GetOrdinal("Type");
                while (reader.Read())
                {
                    int classId = reader.GetInt32(ordinalClassId);
                    int? subClassId = reader.IsDBNull(ordinalSubClassId) ? null : reader.GetInt32(ordinalSubClassId);
                    string typename = reader.GetString(ordinalType);
                    if (typename.ToUpper() == "RASTER")
                    {
                        hsRasterClasses.Add(classId);
                        if (subClassId.HasValue)
                        {
                            hsRasterSubClasses.Add(subClassId.Value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
            finally
            {
                try
                {
                    if (reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    Kernel32.DebugLog(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Rows without a SymbolId are skipped entirely, so a class with no symbols gets no key;
        /// the HashSet keeps each symbol once.
        /// </summary>
        private static void ReadUsedSymbolIds(NpgsqlDataReader reader, out SortedList<int, HashSet<int>> classSymbolIds, out SortedList<int, HashSet<int>> subClassSymbolIds)
        {
            classSymbolIds = new SortedList<int, HashSet<int>>();
            subClassSymbolIds = new SortedList<int, HashSet<int>>();
            try
            {
                int ordinalClassId = reader.GetOrdinal("ClassId");
                int ordinalSubClassId = reader.GetOrdinal("SubClassId");
                int ordinalSymbolId = reader.GetOrdinal("SymbolId");
                while (reader.Read())
                {
                    int classId = reader.GetInt32(ordinalClassId);
                    int? subClassId = reader.IsDBNull(ordinalSubClassId) ? null : reader.GetInt32(ordinalSubClassId);
                    int? symbolId = reader.IsDBNull(ordinalSymbolId) ? null : reader.GetInt32(ordinalSymbolId);
                    if (symbolId.HasValue)
                    {
                        if (!classSymbolIds.ContainsKey(classId))
                        {
                            classSymbolIds.Add(classId, new HashSet<int>());
                        }
                        if (subClassId.HasValue && !subClassSymbolIds.ContainsKey(subClassId.Value))
                        {
                            subClassSymbolIds.Add(subClassId.Value, new HashSet<int>());
                        }
                        classSymbolIds[classId].Add(symbolId.Value);
                        if (subClassId.HasValue)
                        {
                            subClassSymbolIds[subClassId.Value].Add(symbolId.Value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
            finally
            {
                try
                {
                    if (reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    Kernel32.DebugLog(ex.ToString());
                }
            }
        }
        
        /// <summary>
        /// Collapses single and multi forms per key. When LineString and MultiLineString are both
        /// present the multi form is removed, and the same holds for polygons, so [Point,
        /// LineString, MultiLineString] becomes [Point, LineString]. A key holding only a multi
        /// form gets the single form instead, e.g. [MultiPolygon] becomes [Polygon]. MultiPoint is
        /// not changed. The lists are edited in place and the keys are not, so enumerating Keys
        /// stays valid.
        /// </summary>
        private static void FilterUnwantedGeomDuplicates(ref SortedList<int, List<GeometryType>> geometryTypes)
        {
            foreach (int classId in geometryTypes.Keys)
            {
                if (geometryTypes[classId].Count > 1)
                {
                    if (geometryTypes[classId].Contains(GeometryType.LineString) && geometryTypes[classId].Contains(GeometryType.MultiLineString))
                    {
                        geometryTypes[classId].Remove(GeometryType.MultiLineString);
                    }
                    if (geometryTypes[classId].Contains(GeometryType.Polygon) && geometryTypes[classId].Contains(GeometryType.MultiPolygon))
                    {
                        geometryTypes[classId].Remove(GeometryType.MultiPolygon);
                    }
                }
                else if (geometryTypes[classId].Count == 1)
                {
                    if (geometryTypes[classId][0] == GeometryType.MultiLineString)
                    {
                        geometryTypes[classId][0] = GeometryType.LineString;
                    }
                    if (geometryTypes[classId][0] == GeometryType.MultiPolygon)
                    {
                        geometryTypes[classId][0] = GeometryType.Polygon;
                    }
                }
            }
        }

        #endregion
    }
}
