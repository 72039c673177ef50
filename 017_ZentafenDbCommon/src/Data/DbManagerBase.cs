/*
 * Wraps one PostgreSQL connection, opened with a retry policy, and uses it to administer the
 * program's databases. It lists databases, tables, tablespaces and spatial reference systems,
 * finds or creates a PostGIS template, and creates or drops databases and tablespaces. It also
 * runs schema scripts stored as resources, manages sequences and the system definition mapping,
 * and filters pg_restore output. Nearly every instance method runs on the shared _connection
 * field, so whatever database the Database setter, CreateDatabase,
 * CreateUserAndGrantDatabaseAccess or GetPostGisTemplateName last switched to is where later calls
 * act. _connection can become null after Close, ReleaseConnection or DeleteDatabaseAndFiles, and
 * VerifyConnection rebuilds it from _connectionStringBuilder, which also supplies the password for
 * PGPASSWORD and for side connections. Errors go to the debug log and are then rethrown or turned
 * into false, null or an empty list, depending on the method.
 */
using Npgsql;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using I = Zentafen.Db.Common.Properties.Resources;

namespace Zentafen.Db.Common.Data
{
    /// <summary>
    /// The constructors open or adopt a connection at once. When a derived constructor body runs,
    /// the instance is already connected, except that the string constructor may leave the
    /// connection unopened after a socket error.
    /// </summary>
    public abstract class DbManagerBase
    {
        /// <summary>
        /// Source of settings for side connections, VerifyConnection, PgFunctionExist and
        /// PGPASSWORD. The builder constructor stores the caller's builder object itself, so a
        /// later Database change also alters the caller's builder.
        /// </summary>
        protected NpgsqlConnectionStringBuilder _connectionStringBuilder;
        /// <summary>
        /// Live connection used by nearly every instance method. It is null after Close,
        /// ReleaseConnection or DeleteDatabaseAndFiles. Outside the constructors, only
        /// VerifyConnection, SetConnectionString and the Database setter assign a new one.
        /// </summary>
        protected ReliableNpgsqlConnection _connection;
        /// <summary>
        /// True when this instance created the connection. Close shuts the connection only when
        /// this is set, so a borrowed connection stays open.
        /// </summary>
        bool _ownsConnection;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected string _postgreSqlbinDir;

        /// <summary>
        /// Maps each fixed system MetaId constant to the MetaId found by name in the Definition
        /// table. UpdateSystDefs replaces it wholesale.
        /// </summary>
        SortedList<int, int> _slSysDefMapping;

        /// <summary>
        /// Opens immediately, and any open error propagates to the caller. The builder is kept by
        /// reference, and no Persist Security Info is set on it here.
        /// </summary>
        protected DbManagerBase(NpgsqlConnectionStringBuilder connectionStringBuilder)
        {
            _connectionStringBuilder = connectionStringBuilder;
            var retryPolicy = new DatabaseRetryPolicy(10, 5);
            _connection = new ReliableNpgsqlConnection(_connectionStringBuilder.ConnectionString, retryPolicy);
            _connection.Open();
            _ownsConnection = true;
            _slSysDefMapping = new SortedList<int, int>();
        }

        /// <summary>
        /// Unlike the builder constructor, a socket error during open is only logged, so the
        /// instance can exist with an unopened connection. Later calls then depend on
        /// VerifyConnection or the Database setter to open it. Any other open error propagates.
        /// </summary>
        protected DbManagerBase(string connectionString)
        {
            var retryPolicy = new DatabaseRetryPolicy(10, 5);
            _connection = new ReliableNpgsqlConnection(connectionString, retryPolicy);
            try
            {
                _connection.Open();
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
            }
            _ownsConnection = true;
            _connectionStringBuilder = new NpgsqlConnectionStringBuilder(connectionString);
            // Persist Security Info keeps the password in the ConnectionString of connections
            // opened from this builder's string. Later code reads _connection.ConnectionString
            // back to open side connections.
            _connectionStringBuilder.PersistSecurityInfo = true;
            _slSysDefMapping = new SortedList<int, int>();
        }

        /// <summary>
        /// Adopts a connection created elsewhere and opens it if it is not open. Close and
        /// SetConnectionString leave it open because _ownsConnection is false.
        /// </summary>
        protected DbManagerBase(ReliableNpgsqlConnection connection)
        {
            _connection = connection;
            // Any state other than Open, including Broken, leads to an Open call here.
            if (_connection.State != ConnectionState.Open) 
                _connection.Open();
            _ownsConnection = false;
            _connectionStringBuilder = new NpgsqlConnectionStringBuilder(_connection.ConnectionString);
            _connectionStringBuilder.PersistSecurityInfo = true;
            _slSysDefMapping = new SortedList<int, int>();
        }

        /// <summary>
        /// Finalizer. Runs Close, which shuts only a connection this instance created.
        /// </summary>
        ~DbManagerBase()
        {
            Close();
        }

        public string Database
        {
            // Prefers the name in the builder. It falls back to the live connection's database
            // only when the builder has none, and in that case a null _connection throws.
            get
            {
                if (!string.IsNullOrWhiteSpace(_connectionStringBuilder.Database))
                    return _connectionStringBuilder.Database;
                return _connection.Database;
            }
            // Setting a new name updates the builder first, then switches the live connection. An
            // empty or whitespace name switches to "postgres". Only a socket error while switching
            // is logged and passed over; any other error reaches the caller.
            set
            {
                // Setting the same name again skips everything, so it neither reopens nor switches
                // the connection.
                if (_connectionStringBuilder.Database != value)
                {
                    _connectionStringBuilder.Database = value;
                    if (_connection != null)
                    {
                        if (_connection.State == ConnectionState.Closed)
                        {
                            try
                            {
                                _connection.Open();
                            }
                            catch (System.Net.Sockets.SocketException ex)
                            {
                                SystemUtils.Kernel32.DebugLog(ex.ToString());
                            }
                        }
                        if (_connection.State == ConnectionState.Open)
                        {
                            try
                            {
                                if (!string.IsNullOrWhiteSpace(value))
                                    _connection.ChangeDatabase(value);
                                else
                                    _connection.ChangeDatabase("postgres");
                            }
                            catch (System.Net.Sockets.SocketException ex)
                            {
                                SystemUtils.Kernel32.DebugLog(ex.ToString());
                            }
                        }
                    }
                    else
                    {
                        // With no connection at all, a new one is built from the already updated
                        // builder and opened. Open errors are not caught on this path.
                        var retryPolicy = new DatabaseRetryPolicy(10, 5);
                        _connection = new ReliableNpgsqlConnection(_connectionStringBuilder.ConnectionString, retryPolicy);
                        _connection.Open();
                    }
                }
            }
        }

        public Version PostgreSqlVersion
        {
            // Null when there is no connection or it is not open.
            get
            {
                if (_connection == null || _connection.State != ConnectionState.Open)
                    return null;
                return _connection.PostgreSqlVersion;
            }
        }

        /// <summary>
        /// Swallows null-reference and Npgsql errors raised while closing. It drops the reference
        /// and clears ownership even for a borrowed connection, so any later method that uses
        /// _connection needs VerifyConnection or SetConnectionString first.
        /// </summary>
        public void Close()
        {
            if (_connection != null && _ownsConnection)
            {
                try
                {
                    if (_connection.State != ConnectionState.Closed)
                        _connection?.Close();
                }
                catch (System.NullReferenceException)
                {
                }
                catch (NpgsqlException)
                {
                }
            }
            _connection = null;
            _ownsConnection = false;
        }

        /// <summary>
        /// Clears the reference without closing anything and leaves _ownsConnection as it was. The
        /// connection stays open for whoever else holds it, and a later Close has nothing to act
        /// on.
        /// </summary>
        public void ReleaseConnection()
        {
            _connection = null;
        }

        /// <summary>
        /// Replaces the connection, closing and disposing the old one only when it was owned. The
        /// new string is opened before it is stored in the builder, so a failed open leaves the old
        /// string in the builder.
        /// </summary>
        public void SetConnectionString(string connectionString)
        {
            if (_connection != null && _ownsConnection)
            {
                _connection.Close();
                _connection.Dispose();
            }
            // The old connection is closed before the new one opens. If the open fails,
            // _connection already refers to the new, unopened connection.
            var retryPolicy = new DatabaseRetryPolicy(10, 5);
            _connection = new ReliableNpgsqlConnection(connectionString, retryPolicy);
            _ownsConnection = true;
            _connection.Open();
            _connectionStringBuilder.ConnectionString = connectionString;
        }

        /// <summary>
        /// Null-safe. The builder's string includes the password when one was given.
        /// </summary>
        public string GetConnectionString()
        {
            return _connectionStringBuilder?.ConnectionString;
        }

        /// <summary>
        /// Never returns null despite the nullable type. It is false when the connection is not
        /// open or the host token lacks "windows", and each read sends a query.
        /// </summary>
        public bool? IsHostedOnWindows
        {
            get
            {
                var hostedOn = GetHostedOn();
                return !string.IsNullOrWhiteSpace(hostedOn) && hostedOn.Contains("windows", StringComparison.CurrentCultureIgnoreCase);
            }
        }

        /// <summary>
        /// Same rule as IsHostedOnWindows, testing for "linux" in the host token.
        /// </summary>
        public bool? IsHostedOnLinux
        {
            get
            {
                var hostedOn = GetHostedOn();
                return !string.IsNullOrWhiteSpace(hostedOn) && hostedOn.Contains("linux", StringComparison.CurrentCultureIgnoreCase);
            }
        }

        /// <summary>
        /// dbName matters only when _connection is null. It then goes into a copy of the builder,
        /// so the builder keeps its own database. A connection in a state other than Closed, such
        /// as Broken, returns true without a reopen. With exceptionFromOpen false, a failed open
        /// discards the connection and returns false. With it true, the failed connection stays in
        /// _connection and the error propagates.
        /// </summary>
        public bool VerifyConnection(string dbName = null, bool exceptionFromOpen = true)
        {
            if (_connection == null)
            {
                var retryPolicy = new DatabaseRetryPolicy(10, 5);
                if (!string.IsNullOrWhiteSpace(dbName))
                {
                    // A copy, so VerifyConnection(dbName) never changes the database that Database
                    // and GetConnectionString report.
                    var csb = new NpgsqlConnectionStringBuilder(_connectionStringBuilder.ConnectionString);
                    csb.Database = dbName;
                    _connection = new ReliableNpgsqlConnection(csb.ConnectionString, retryPolicy);
                }
                else
                {
                    _connection = new ReliableNpgsqlConnection(GetConnectionString(), retryPolicy);
                }
            }
            try
            {
                if (_connection.State == ConnectionState.Closed)
                    _connection.Open();
                return true;
            }
            catch (System.Exception)
            {
                if (exceptionFromOpen)
                    throw;
                _connection = null;
                return false;
            }
        }

        /// <summary>
        /// string.Format pastes args into the SQL as text, so callers escape quotes themselves and
        /// double any literal brace in format. Returns null when there is no row and DBNull for a
        /// NULL value.
        /// </summary>
        public object ExecuteScalar(string format, params object[] args)
        {
            var cmd = _connection.CreateDbCommand(string.Format(format, args));
            var retVal = cmd.ExecuteScalar();
            cmd.Dispose();
            return retVal;
        }

        /// <summary>
        /// Same formatting rules as ExecuteScalar. The command is disposed after it runs.
        /// </summary>
        public void ExecuteNonQuery(string format, params object[] args)
        {
            var cmd = _connection.CreateDbCommand(string.Format(format, args));
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }

        /// <summary>
        /// The command is not disposed here. The caller owns the returned reader and must close it
        /// before this connection can run another command.
        /// </summary>
        public NpgsqlDataReader ExecuteReader(string format, params object[] args)
        {
            var cmd = _connection.CreateDbCommand(string.Format(format, args));
            return cmd.ExecuteReader();
        }

        /// <summary>
        /// A null or empty name analyzes every table from ListTables, one statement per table, and
        /// logs and skips any table that fails. Names are double-quoted with inner quotes doubled,
        /// so a"b becomes "a""b". No schema is added, so the name resolves through the search path.
        /// Npgsql errors outside the per-table catch are logged and rethrown.
        /// </summary>
        public void AnalyzeDatabase(string tableName)
        {
            try
            {
                if (string.IsNullOrEmpty(tableName))
                {
                    var tables = ListTables();
                    foreach (var table in tables.Values)
                    {
                        try
                        {
                            ExecuteNonQuery("ANALYZE \"{0}\";", table.Name?.Replace("\"", "\"\""));
                        }
                        catch (Exception)
                        {
                            SystemUtils.Kernel32.DebugLog("Ignoring error from# ANALYZE \"{0}\"", table.Name);
                        }
                    }
                }
                else
                {
                    ExecuteNonQuery("ANALYZE \"{0}\";", tableName.Replace("\"", "\"\""));
                }
            }
            catch (NpgsqlException ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Lists every non-view table outside the system and topology schemas, keyed by bare table
        /// name. Returns null on an Npgsql error, where ListDatabases returns an empty list. A key
        /// clash from the same name in two schemas raises a non-Npgsql error that is not caught
        /// here.
        /// </summary>
        public SortedList<string, PgTable> ListTables()
        {
            ReliableNpgsqlCommand cmd = null;
            NpgsqlDataReader reader = null;
            try
            {
                string sql = "SELECT * FROM information_schema.tables WHERE table_type <> 'VIEW' AND table_schema NOT IN('information_schema', 'pg_catalog', 'topology');";
                cmd = _connection.CreateDbCommand(sql);
                reader = cmd.ExecuteReader();
                return ReadTables(reader);
            }
            catch (NpgsqlException ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                return null;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                reader = null;

                cmd?.Dispose();
            }
        }

        /// <summary>
        /// The query is chosen by whether pg_tablespace_location exists (see PgFunctionExist for
        /// which database is checked). That path drops tablespaces with an empty location, such as
        /// the built-in pg_default and pg_global. The other path reads spclocation directly and
        /// keeps them. Npgsql errors are logged and rethrown.
        /// </summary>
        public SortedList<string, string> ListTablespaces()
        {
            NpgsqlDataReader reader = null;
            try
            {
                string sql;
                if (PgFunctionExist("pg_tablespace_location", "postgres"))
                {
                    sql = "select spcname, pg_tablespace_location(oid) as spclocation " +
                        "from pg_tablespace where pg_tablespace_location(oid) <> ''";
                }
                else
                {
                    sql = "SELECT spcname, spclocation FROM pg_tablespace;";
                }
                var cmd = _connection.CreateDbCommand(sql);
                reader = cmd.ExecuteReader();
                if (reader.HasRows)
                {
                    var sortedList = new SortedList<string, string>();
                    while (reader.Read())
                    {
                        var name = Convert.ToString(reader["spcname"]);
                        var location = Convert.ToString(reader["spclocation"]);
                        // Keyed by tablespace name. DeleteDatabaseAndFiles looks up a database's
                        // tablespace here under the database's own name.
                        sortedList.Add(name, location);
                    }
                    return sortedList;
                }
                return new SortedList<string, string>();
            }
            catch (NpgsqlException ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                reader = null;
            }
        }

        public SortedList<string, PgDatabase> ListDatabases()
        {
            return ListDatabases(false);
        }

        public SortedList<string, PgDatabase> ListAllDatabases()
        {
            return ListDatabases(true);
        }

        /// <summary>
        /// The resource query is chosen the same way ListTablespaces chooses its own. The template
        /// filter is appended as an AND clause, so both resource queries have to end inside a WHERE
        /// clause.
        /// </summary>
        private SortedList<string, PgDatabase> ListDatabases(bool includeTemplates)
        {
            ReliableNpgsqlCommand cmd = null;
            NpgsqlDataReader reader = null;
            try
            {
                string sql;
                if (PgFunctionExist("pg_tablespace_location", "postgres"))
                    sql = I.Select_PgDatabases_9_2;
                else
                    sql = I.Select_PgDatabases;
                if (!includeTemplates)
                    sql += " AND db.datistemplate = 'f'";
                cmd = _connection.CreateDbCommand(sql);
                reader = cmd.ExecuteReader();
                // Per-row decoding errors are logged inside ReadDatabases because its rethrow flag
                // is left false. A decoding error raised outside the row loop reaches the catch
                // below and is rethrown.
                return ReadDatabases(reader, this);
            }
            catch (NpgsqlException ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                // Npgsql errors give an empty list, so callers cannot tell a failure from a server
                // with no matching databases.
                return new SortedList<string, PgDatabase>();
            }
            catch (DecoderFallbackException ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                reader = null;

                cmd?.Dispose();
            }
        }

        /// <summary>
        /// Static, so the first template name found is cached for the whole process. It is returned
        /// for every instance and every server afterwards.
        /// </summary>
        static string _postgisDBName;
        /// <summary>
        /// Scans the non-system databases on pg_default through one separate connection: it opens
        /// on the first candidate, then moves with ChangeDatabase. It keeps databases that have a
        /// spatial_ref_sys table and a postgis_version function, scored by PostGIS version. An
        /// Npgsql error returns null. No candidate returns an empty string unless allowCreation is
        /// set.
        /// </summary>
        public string GetPostGisTemplateName(bool allowCreation = false)
        {
            if (!string.IsNullOrWhiteSpace(_postgisDBName))
                return _postgisDBName;

            var slPostGisDBNames = new SortedList<string, double>();
            var slDatabases = ListAllDatabases();
            var csb = new NpgsqlConnectionStringBuilder(_connection.ConnectionString);
            // Pooling is off, so closing the side connection ends its server session. Persist
            // Security Info keeps the password across the ChangeDatabase calls.
            csb.Pooling = false;
            csb.PersistSecurityInfo = true;
            SystemUtils.Kernel32.DebugLog($"csBuilder.Encoding: {csb.Encoding}");
            ReliableNpgsqlConnection _conn = null;
            // The two standard templates and postgres are never candidates.
            if (slDatabases.ContainsKey("template0"))
                slDatabases.Remove("template0");
            if (slDatabases.ContainsKey("template1"))
                slDatabases.Remove("template1");
            if (slDatabases.ContainsKey("postgres"))
                slDatabases.Remove("postgres");
            int idx = 0;
            // idx advances only when a candidate is kept. A removal shifts the next name into the
            // same index, so every name is visited once.
            while (idx < slDatabases.Count)
            {
                var dbName = slDatabases.Keys[idx];
                // Databases outside pg_default are dropped from the candidates without being
                // opened.
                if (string.Compare(slDatabases[dbName].TableSpace.Name, "pg_default", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    slDatabases.Remove(dbName);
                    continue;
                }
                ReliableNpgsqlCommand cmd = null;
                NpgsqlDataReader reader = null;
                try
                {
                    if (_conn == null)
                    {
                        csb.Database = dbName;
                        var retryPolicy = new DatabaseRetryPolicy(5, 5);
                        _conn = new ReliableNpgsqlConnection(csb.ConnectionString, retryPolicy);
                        _conn.Open();
                    }
                    else
                        _conn.ChangeDatabase(dbName);
                    SortedList<string, PgTable> slTables;
                    // Any error while reading the table list counts as no tables, so that database
                    // is dropped as a candidate.
                    try
                    {
                        string sql = "SELECT * FROM information_schema.tables WHERE table_type <> 'VIEW' AND table_schema NOT IN('information_schema', 'pg_catalog', 'topology');";

                        cmd = _conn.CreateDbCommand(sql);
                        reader = cmd.ExecuteReader();
                        slTables = ReadTables(reader);
                        reader.Close();
                    }
                    catch (System.Exception)
                    {
                        slTables = new SortedList<string, PgTable>();
                    }
                    bool dbIsValidPostGisDBName = false;
                    if (slTables.ContainsKey("spatial_ref_sys")
                        && PgFunctionExist(_conn, "postgis_version"))
                    {
                        cmd = _conn.CreateDbCommand("SELECT postgis_version()");
                        reader = cmd.ExecuteReader();
                        if (reader.Read())
                        {
                            // postgis_version() returns text such as "3.1 USE_GEOS=1 ...". The
                            // part before the first space is parsed with the invariant culture,
                            // giving 3.1.
                            var s1 = Convert.ToString(reader["postgis_version"]);
                            var idx1 = s1.IndexOf(' ');
                            var valueAsDouble = double.Parse(s1.Substring(0, idx1), CultureInfo.InvariantCulture);
                            slPostGisDBNames.Add(dbName, valueAsDouble);
                            dbIsValidPostGisDBName = true;
                        }
                        reader.Close();
                    }
                    if (!dbIsValidPostGisDBName)
                        slDatabases.Remove(dbName);
                    else idx++;
                }
                catch (NpgsqlException ex)
                {
                    SystemUtils.Kernel32.DebugLog(ex.ToString());
                    return null;
                }
                finally
                {
                    if (reader != null && !reader.IsClosed)
                        reader.Close();
                    cmd?.Dispose();
                }
            }
            if (_conn != null)
                _conn.Close();
            // Creation path: it creates a fixed-name database and switches this instance's
            // Database to it, where the instance stays afterwards. It installs PostGIS there and
            // searches again with creation disabled, so the recursion goes one level at most.
            if (slPostGisDBNames.Count == 0)
            {
                if (!allowCreation)
                    return string.Empty;
                ExecuteScalar("CREATE DATABASE intrasis_postgis_template;");
                Database = "intrasis_postgis_template";
                ExecuteScalar("CREATE EXTENSION postgis;");
                return GetPostGisTemplateName(false); ;
            }
            if (slPostGisDBNames.Count == 1)
            {
                _postgisDBName = slPostGisDBNames.First().Key;
            }
            else
            {
                //find most recent version or longest name
                double maxValue = 0;
                // SortedList iterates keys alphabetically. With a=2.5, bb=3.1 and ccc=3.1, the
                // choice goes to a, then bb because 3.1 is higher, then ccc because the version
                // ties and the name is longer.
                foreach (var kv in slPostGisDBNames)
                {
                    if (kv.Value > maxValue)
                    {
                        maxValue = kv.Value;
                        _postgisDBName = kv.Key;
                    }
                    else if (kv.Value == maxValue && _postgisDBName.Length < kv.Key.Length)
                        _postgisDBName = kv.Key;
                }
            }
            return _postgisDBName;
        }

        /// <summary>
        /// Splits postgis_full_version() on spaces and takes the first POSTGIS=... token with its
        /// quotes removed, so POSTGIS="3.1.4" PGSQL=... gives version 3.1.4. Returns null when no
        /// such token appears. A value Version cannot parse throws.
        /// </summary>
        public Version GetPostGisVersion()
        {
            string s = ExecuteScalar("select postgis_full_version();") as string;
            if (s == null)
                return null;
            string[] row = s.Split(' ');
            foreach (var item in row)
            {
                var kv = item.Split('=');
                if (kv.Length == 2 && kv[0] == "POSTGIS")
                    return new Version(kv[1].Replace("\"", ""));
            }
            return null;
        }

        /// <summary>
        /// The greedy .* makes the capture start after the last " on " in version(). For "... on
        /// x86_64-pc-linux-gnu, compiled by ..." the result is "x86_64-pc-linux-gnu,". Returns null
        /// when not connected.
        /// </summary>
        public string GetHostedOn()
        {
            if (_connection?.State != ConnectionState.Open)
            {
                return null;
            }
            return ExecuteScalar("SELECT regexp_replace(version(), '^.* on ([^ ]+).*$','\\1');") as string;
        }

        /// <summary>
        /// Reads every non-vertical system with a non-empty srtext, keyed by srid. Any error,
        /// including a NULL text column in one row, is logged and yields an empty list rather than
        /// a partial one.
        /// </summary>
        public SortedList<int, SpatialSystem> ListSpatialSystems(bool sridInName = false)
        {
            NpgsqlDataReader reader = null;
            try
            {
                string sql = "SELECT * FROM spatial_ref_sys WHERE srtext NOT like 'VERT_CS%' AND srtext <> '';";
                var cmd = _connection.CreateDbCommand(sql);
                reader = cmd.ExecuteReader();
                return ReadSpatialSystems(reader, sridInName);
            }
            catch (Exception ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                return new SortedList<int, SpatialSystem>();
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }

        /// <summary>
        /// Reads vertical systems from the server. If none pass the validation in
        /// ReadHeightSystems, it runs the same SQL against the SQLite file HeightSystems.db3 in a
        /// Data folder beside this assembly, without validation. Errors are logged and rethrown.
        /// </summary>
        public SortedList<int, HeightSystem> ListHeightSystems()
        {
            NpgsqlDataReader reader = null;
            try
            {
                string sql = "SELECT * FROM spatial_ref_sys WHERE srtext like 'VERT_CS%'";
                var cmd = _connection.CreateDbCommand(sql);
                reader = cmd.ExecuteReader();
                SortedList<int, HeightSystem> table_list = ReadHeightSystems(reader);
                if (table_list.Count == 0)
                {
                    var yourApplicationDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    // An assembly without a directory gives an empty path, which File.Exists
                    // rejects, so the fallback is skipped.
                    var sqlitePath = yourApplicationDirectory != null ? Path.Combine(yourApplicationDirectory, "Data", "HeightSystems.db3") : "";
                    if (File.Exists(sqlitePath))
                    {
                        var lsqlite = new SQLiteDataAccess(sqlitePath, true);
                        table_list = ReadHeightSystems(lsqlite.ExecuteReader(cmd.CommandText), true);
                    }
                }
                // TryAdd keeps any srid already read, so these eight fixed entries only fill gaps
                // and never replace a database row.
                table_list.TryAdd(5615, new HeightSystem(5615, "RH00", "Rikets Höjdsystem 1900"));
                table_list.TryAdd(5718, new HeightSystem(5718, "RH70", "Rikets Höjdsystem 1970"));
                table_list.TryAdd(5613, new HeightSystem(5613, "RH2000", "Rikets Höjdsystem 2000"));
                table_list.TryAdd(5799, new HeightSystem(5799, "DVR90", "Dansk Vertical Reference 1990"));
                table_list.TryAdd(5776, new HeightSystem(5776, "NN54", "Norway Normal Nul 1954"));
                table_list.TryAdd(5941, new HeightSystem(5941, "NN2000", "Norway Normal Null 2000"));
                table_list.TryAdd(5746, new HeightSystem(5746, "Stornoway"));
                table_list.TryAdd(5709, new HeightSystem(5709, "NAP height"));
                return table_list;
            }
            catch (Exception ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }

        /// <summary>
        /// Only GEOGCS rows. Unlike ListSpatialSystems, errors are logged and rethrown instead of
        /// becoming an empty list.
        /// </summary>
        public SortedList<int, SpatialSystem> ListGeographicsCoordinateSystems()
        {
            NpgsqlDataReader reader = null;
            try
            {
                string sql = "SELECT * FROM spatial_ref_sys WHERE srtext like 'GEOGCS%';";
                var cmd = _connection.CreateDbCommand(sql);
                reader = cmd.ExecuteReader();
                return ReadSpatialSystems(reader);
            }
            catch (Exception ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }

        /// <summary>
        /// The resource script names a Windows library file. On a Linux host that name is replaced,
        /// ignoring case, with the shared-object name. IsHostedOnLinux is false when the host
        /// cannot be read, so the Windows name is kept then. Any error is logged and gives false.
        /// </summary>
        public bool CreateConvertRtfFunctions()
        {
            try
            {
                string createSql = I.Create_ConvertRtfFunctions;
                if (IsHostedOnLinux.GetValueOrDefault())
                    createSql = createSql.Replace("unc_decoder.dll", "intrasis_pg.so", StringComparison.OrdinalIgnoreCase);
                var cmd = _connection.CreateDbCommand(createSql);
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Same host-dependent library name swap and false-on-error handling as
        /// CreateConvertRtfFunctions, for the raster function script.
        /// </summary>
        public bool CreateMakeRasterFunction()
        {
            try
            {
                string createSql = I.Create_MakeRasterFunction;
                if (IsHostedOnLinux.GetValueOrDefault())
                    createSql = createSql.Replace("unc_decoder.dll", "intrasis_pg.so", StringComparison.OrdinalIgnoreCase);
                var cmd = _connection.CreateDbCommand(createSql);
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Runs the legacy update script as one command. Any error is logged and reported as false.
        /// </summary>
        public bool UpdateLegacyDatabase()
        {
            try
            {
                var cmd = _connection.CreateDbCommand(I.UpdateLegacyDatabase);
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Runs the function creation script as one command, with the same false-on-error result.
        /// </summary>
        public bool CreatePublicIdFunctions()
        {
            try
            {
                var cmd = _connection.CreateDbCommand(I.CreateFunctions);
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                return true;
            }
            catch (Exception ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// CreateSubdirectory keeps folders that already exist, so running this on an existing tree
        /// adds only what is missing. The Database folder is made through the secure-folder helper
        /// instead of CreateSubdirectory. dbDirInfo stays null if an error comes before it is
        /// assigned.
        /// </summary>
        public DirectoryInfo CreateFolderTree(string siteDirectory, out DirectoryInfo dbDirInfo)
        {
            dbDirInfo = null;
            try
            {
                var infomationDir = new DirectoryInfo(siteDirectory);
                infomationDir.CreateSubdirectory("Export");
                var fileDataDir = infomationDir.CreateSubdirectory("File data");
                fileDataDir.CreateSubdirectory("Object");
                fileDataDir.CreateSubdirectory("Raster");
                fileDataDir.CreateSubdirectory("Survey");
                infomationDir.CreateSubdirectory("Gisdata");
                infomationDir.CreateSubdirectory("Import");
                var systemDir = infomationDir.CreateSubdirectory("System");
                systemDir.CreateSubdirectory("Backup");
                dbDirInfo = new DirectoryInfo(Path.Combine(systemDir.FullName, "Database"));
                SystemUtils.Functions.CreateSecureDatabaseFolder(dbDirInfo, true);
                infomationDir.CreateSubdirectory("Temp");
                infomationDir.CreateSubdirectory("Text");
                return infomationDir;
            }
            catch (Exception ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Drops any tablespace of the same name first. A false result with a message means the
        /// drop failed and aborts, while false with an empty message means none existed. The name
        /// is double-quoted and the location single-quoted, each with inner quotes doubled, so
        /// C:\it's becomes 'C:\it''s'. Errors are logged with both arguments and rethrown.
        /// </summary>
        [SuppressMessage("Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "<Ignorera>")]
        public void CreateTableSpace(string tableSpaceName, string location)
        {
            try
            {
                if (!DropTableSpace(tableSpaceName, out string errorMessage, true)
                    && !string.IsNullOrEmpty(errorMessage))
                {
                    throw new Exception(errorMessage);
                }
                string quotedName = tableSpaceName?.Replace("\"", "\"\"");
                string escapedLocation = location?.Replace("'", "''");
                string sql = $"CREATE TABLESPACE \"{quotedName}\" LOCATION '{escapedLocation}';";
                var cmd = _connection.CreateDbCommand(sql);
                cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                SystemUtils.Kernel32.DebugLog($"CreateTableSpace(\"{tableSpaceName ?? "<null>"}\", \"{location ?? "<null>"}\") failed: {ex.ToString()}");
                throw;
            }
        }

        /// <summary>
        /// With verifyExist false, DROP runs with no lookup. The result is true only when DROP ran.
        /// Only NpgsqlException becomes false plus a message. Other errors propagate, such as a
        /// non-Npgsql failure while VerifyConnection opens.
        /// </summary>
        [SuppressMessage("Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "<Ignorera>")]
        public bool DropTableSpace(string tableSpaceName, out string errorMessage, bool verifyExist)
        {
            errorMessage = string.Empty;
            try
            {
                bool exists = !verifyExist;
                VerifyConnection();
                string sql;
                if (verifyExist)
                {
                    sql = "SELECT * FROM pg_tablespace WHERE spcname = @spcname";
                    var cmd = _connection.CreateDbCommand(sql);
                    DbParameter nameParameter = cmd.CreateParameter();
                    nameParameter.DbType = DbType.String;
                    nameParameter.ParameterName = "@spcname";
                    nameParameter.Direction = ParameterDirection.Input;
                    // The name travels as a parameter, so the lookup needs no quoting. A null name
                    // is sent as NULL and matches no row.
                    nameParameter.Value = (object)tableSpaceName ?? DBNull.Value;
                    cmd.Parameters.Add(nameParameter);
                    var obj = cmd.ExecuteScalar();
                    cmd.Dispose();
                    // ExecuteScalar gives null when no row matches, so both null and DBNull mean
                    // the tablespace is absent.
                    if (obj != DBNull.Value && obj != null)
                        exists = true;
                }
                if (exists)
                {
                    sql = "DROP TABLESPACE \"" + tableSpaceName?.Replace("\"", "\"\"") + "\";";
                    var cmd = _connection.CreateDbCommand(sql);
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    return true;
                }
            }
            catch (NpgsqlException ex)
            {
                errorMessage = ex.Message;
                SystemUtils.Kernel32.DebugLog(ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Quotes the database name only when asked; otherwise the name is inserted as given.
        /// Servers above 9.1.0 get PostGIS through extensions created inside the new database.
        /// Older servers copy the template found by GetPostGisTemplateName without creating one,
        /// and with no template the database is created plain. A given tablespace is always quoted.
        /// On failure the SQL built so far is logged with the error.
        /// </summary>
        [SuppressMessage("Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "<Ignorera>")]
        public void CreateDatabase(string dbName, string tableSpace, bool quoteTableNames)
        {
            var sbSql = new StringBuilder();
            try
            {
                sbSql.Append("CREATE DATABASE ");
                if (quoteTableNames)
                    sbSql.Append($"\"{dbName?.Replace("\"", "\"\"")}\"");
                else
                    sbSql.Append($"{dbName}");
                VerifyConnection();
                // Version ordering applies: 9.2 and 10.4 are above 9.1.0, 9.0.3 is not.
                bool usePgExtension = _connection.PostgreSqlVersion > new Version(9, 1, 0);
                SystemUtils.Kernel32.DebugLog($"PostgreSqlVersion: {_connection.PostgreSqlVersion}, usePgExtension: {usePgExtension}");
                if (!usePgExtension)
                {
                    string templateName = GetPostGisTemplateName();
                    if (!string.IsNullOrWhiteSpace(templateName))
                        sbSql.Append($" TEMPLATE = {templateName}");
                }
                if (!string.IsNullOrWhiteSpace(tableSpace))
                    sbSql.Append($" TABLESPACE = \"{tableSpace.Replace("\"", "\"\"")}\";");
                else
                    sbSql.Append(";");
                var cmd = _connection.CreateDbCommand(sbSql.ToString());
                cmd.ExecuteNonQuery();
                if (usePgExtension) //PostgreSQL-9.2 (or above) and pg extension
                {
                    // The extensions must be created inside the new database, so the connection
                    // switches to it. This instance stays connected to the new database
                    // afterwards. Without quoteTableNames the name was folded as PostgreSQL folds
                    // unquoted names (A to Z only), so the switch uses the folded name.
                    var createdDbName = quoteTableNames ? dbName : new string(dbName.Select(c => c is >= 'A' and <= 'Z' ? char.ToLowerInvariant(c) : c).ToArray());
                    _connection.ChangeDatabase(createdDbName);
                    // A connection exists at this point, so this only reopens it if Closed. The
                    // name is used only when _connection is null.
                    VerifyConnection(createdDbName);
                    cmd.CommandText = "CREATE EXTENSION IF NOT EXISTS postgis;";
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = "CREATE EXTENSION IF NOT EXISTS postgis_topology;";
                    cmd.ExecuteNonQuery();
                    // PostGIS 3 ships raster support as a separate extension, so that extension is
                    // added only when the major version read back is 3.
                    var version = GetPostGisVersion();
                    if (version != null && version.Major == 3)
                    {
                        cmd.CommandText = "CREATE EXTENSION IF NOT EXISTS postgis_raster;";
                        cmd.ExecuteNonQuery();
                    }
                }
                cmd.Dispose();
                cmd = null;
            }
            catch (Exception ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                if (sbSql.Length > 0)
                    SystemUtils.Kernel32.DebugLog($"SQL: {sbSql}");
                throw;
            }
        }

        /// <summary>
        /// The connection switches to dbName before the try, so a failed switch is not logged here.
        /// VerifyConnection uses dbName only when the connection is missing. The user script then
        /// runs in whatever database the connection is on, and that database stays current
        /// afterwards.
        /// </summary>
        [SuppressMessage("Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "<Ignorera>")]
        public void CreateUserAndGrantDatabaseAccess(string dbName = null)
        {
            if (!string.IsNullOrEmpty(dbName))
                _connection.ChangeDatabase(dbName);
            try
            {
                VerifyConnection(dbName);
                var cmd = _connection.CreateDbCommand(I.CreateUser);
                cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Creates one sequence per key, starting at its value. Keys are inserted unquoted, so the
        /// server folds them to lower case: {"ObjectId": 101} runs CREATE SEQUENCE ObjectId START
        /// 101 and creates objectid. An existing sequence makes its statement fail, and that error
        /// ends the loop.
        /// </summary>
        public void AddCounters(SortedList<string, int> slCounterStartValues)
        {
            foreach (var key in slCounterStartValues.Keys)
            {
                int startValue = slCounterStartValues[key];
                ExecuteNonQuery("CREATE SEQUENCE {0} START {1};", key, startValue);
            }
        }

        /// <summary>
        /// Restarts each sequence at its value through SetCounter, in key order. The first failure
        /// stops the rest.
        /// </summary>
        public void UpdateCounters(SortedList<string, int> slCounterStartValues)
        {
            foreach (var key in slCounterStartValues.Keys)
            {
                int startValue = slCounterStartValues[key];
                SetCounter(key, startValue);
            }
        }

        /// <summary>
        /// RESTART WITH sets the value the next nextval call returns, so a start of 42 makes the
        /// next value 42. The name is unquoted, as in AddCounters.
        /// </summary>
        public void SetCounter(string counterName, int startValue)
        {
            ExecuteNonQuery("ALTER SEQUENCE {0} RESTART WITH {1}", counterName, startValue);
        }

        /// <summary>
        /// Returns MAX + 1 for the column, so a maximum of 41 gives 42. An empty table yields SQL
        /// NULL, read as DBNull, and gives 1. Both names are double-quoted with inner quotes
        /// doubled.
        /// </summary>
        public int GetCounterStartValue(string tableName, string columnName)
        {
            object value = ExecuteScalar("SELECT MAX(\"{0}\") FROM \"{1}\";", columnName?.Replace("\"", "\"\""), tableName?.Replace("\"", "\"\""));
            if (value != DBNull.Value)
            {
                return Convert.ToInt32(value) + 1;
            }
            return 1;
        }

        /// <summary>
        /// Ensures a connection exists and is open before running the table script. Only Npgsql
        /// errors are logged before they propagate.
        /// </summary>
        public void CreateTables()
        {
            try
            {
                VerifyConnection();
                var cmd = _connection.CreateDbCommand(I.CreateTables);
                cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (NpgsqlException ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Runs the primary key script on the current connection without VerifyConnection, so the
        /// connection must already be open. Errors propagate unlogged.
        /// </summary>
        public void AddPrimaryKeys()
        {
            var cmd = _connection.CreateDbCommand(I.AddPrimaryKeyConstraints);
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }

        /// <summary>
        /// Same precondition as AddPrimaryKeys, for the index script.
        /// </summary>
        public void AddIndexes()
        {
            var cmd = _connection.CreateDbCommand(I.CreateIndexes);
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }

        /// <summary>
        /// Runs the foreign key script on the current connection. Npgsql errors are logged and
        /// rethrown.
        /// </summary>
        public void AddForeignKeyConstraints()
        {
            try
            {
                var cmd = _connection.CreateDbCommand(I.AddConstraints);
                cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (NpgsqlException ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Runs two resource scripts in order on one command. If the first fails, the second does
        /// not run.
        /// </summary>
        public void SurrogateKeyAsPrimary()
        {
            var cmd = _connection.CreateDbCommand(I.SurrogateKeyAsPrimary);
            cmd.ExecuteNonQuery();
            cmd.CommandText = I.SurrogateKeyAsPrimary2;
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }

        /// <summary>
        /// Rebuilds the system definition mapping from definitions flagged as system definitions.
        /// Names are compared in lower case. Two flagged definitions whose names differ only in
        /// case throw on the duplicate key. Errors are logged and leave a partially filled mapping.
        /// The reader and command are disposed when the method ends.
        /// </summary>
        public void UpdateSystDefs()
        {
            try
            {
                // The mapping is replaced before the query runs, so a failed query leaves it empty
                // rather than stale.
                _slSysDefMapping = new SortedList<int, int>();
                using var cmd = _connection.CreateDbCommand("SELECT \"MetaId\", \"Name\" FROM \"Definition\" WHERE \"IsSystemDefinition\" = true");
                using var reader = cmd.ExecuteReader();
                SortedList<string, int> slNameMetaIds = new SortedList<string, int>();
                while (reader.Read())
                {
                    int metaId = reader.GetInt32(0);
                    string name = reader.GetString(1);
                    slNameMetaIds.Add(name.ToLower(), metaId);
                }
                // Each call maps a fixed MetaId constant to the MetaId found under the matching
                // name. Only these three names, the ones MakeSystemDefinitions uses for the
                // English template, are looked up.
                FindSysDef(slNameMetaIds, SystemDefinitions.ClassSystem, SystemDefinitions.ClassSystemMetaId);
                FindSysDef(slNameMetaIds, SystemDefinitions.ClassStaff, SystemDefinitions.ClassStaffMetaId);
                FindSysDef(slNameMetaIds, SystemDefinitions.ClassSite, SystemDefinitions.ClassSiteMetaId);
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.DebugLog("Exception in UpdateSystDefs(): {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Puts the builder's password into this process's PGPASSWORD variable. PostgreSQL client
        /// tools started afterwards read it from the inherited environment. Pair it with
        /// ClearEnvironmentPgPassword. Errors are only logged.
        /// </summary>
        internal void SetEnvironmentPgPassword()
        {
            try
            {
                Environment.SetEnvironmentVariable("PGPASSWORD", _connectionStringBuilder.Password);
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.DebugLog("Exception in SetPgPassword(): {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Setting the variable to null removes it from the process environment.
        /// </summary>
        internal void ClearEnvironmentPgPassword()
        {
            try
            {
                Environment.SetEnvironmentVariable("PGPASSWORD", null);
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.DebugLog("Exception in ClearEnvironmentPgPassword(): {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Replaces the whole SysDefs table with one DELETE, then one parameterised INSERT per
        /// mapping entry, reusing the same command and parameters. The VALUES list names no
        /// columns, so the table's column order must be system id then meta id, matching what
        /// LoadSystDefs reads.
        /// </summary>
        public void InsertSystDefs(SortedList<int, int> slSysDefMapping)
        {
            try
            {
                ExecuteNonQuery("DELETE FROM \"SysDefs\";");
                var cmd = _connection.CreateDbCommand("INSERT INTO \"SysDefs\" VALUES(@systemId, @metaId);");

                DbParameter sysIdParameter = cmd.CreateParameter();
                sysIdParameter.DbType = DbType.Int32;
                sysIdParameter.ParameterName = $"@systemId";
                sysIdParameter.Direction = ParameterDirection.Input;
                cmd.Parameters.Add(sysIdParameter);
                DbParameter metaIdParameter = cmd.CreateParameter();
                metaIdParameter.DbType = DbType.Int32;
                metaIdParameter.ParameterName = $"@metaId";
                metaIdParameter.Direction = ParameterDirection.Input;
                cmd.Parameters.Add(metaIdParameter);

                // Keys come in ascending order. Each pass overwrites the two parameter values
                // before executing.
                foreach (var systemId in slSysDefMapping.Keys)
                {
                    sysIdParameter.Value = systemId;
                    metaIdParameter.Value = slSysDefMapping[systemId];
                    cmd.ExecuteNonQuery();
                }
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.DebugLog("Exception in InsertSystDefs(): {0}", ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads pairs from the first two columns. The second column may be any type
        /// Convert.ToInt32 accepts. A repeated first-column id makes Add throw. The reader is
        /// closed after the last row.
        /// </summary>
        public static SortedList<int, int> ReadIdtoIdMapping(IDataReader reader)
        {
            SortedList<int, int> list = new SortedList<int, int>();
            while (reader.Read())
            {
                int subjectId = reader.GetInt32(0);
                // Rows with a NULL second column are skipped, so the mapping can have fewer
                // entries than the reader has rows.
                if (!reader.IsDBNull(1))
                {
                    int superClassId = Convert.ToInt32(reader.GetValue(1));
                    list.Add(subjectId, superClassId);
                }
            }
            reader.Close();
            return list;
        }

        /// <summary>
        /// Collects first-column ids. The set ignores repeats, and the reader is closed after the
        /// last row.
        /// </summary>
        internal HashSet<int> ReadHashSet(IDataReader reader)
        {
            var set1 = new HashSet<int>();
            while (reader.Read())
            {
                int id = reader.GetInt32(0);
                set1.Add(id);
            }
            reader.Close();
            return set1;
        }

        /// <summary>
        /// Reads SysDefs as a SystemId to MetaId mapping. A repeated SystemId throws, and errors
        /// are logged and rethrown.
        /// </summary>
        public SortedList<int, int> LoadSystDefs()
        {
            SortedList<int, int> list = new SortedList<int, int>();
            try
            {
                var reader = _connection.CreateDbCommand("SELECT \"SystemId\", \"MetaId\" FROM \"SysDefs\";").ExecuteReader();
                while (reader.Read())
                {
                    int systemId = reader.GetInt32(0);
                    int metaId = reader.GetInt32(1);
                    list.Add(systemId, metaId);
                }
                reader.Close();
                return list;
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.DebugLog("Exception in LoadSystDefs(): {0}", ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Same result as the PostgreSqlVersion property.
        /// </summary>
        public Version GetPostgreSQLVersion()
        {
            if (_connection == null || _connection.State != ConnectionState.Open)
                return null;
            return _connection.PostgreSqlVersion;
        }

        #region Static helpers

        /// <summary>
        /// Replaces each accented letter with the plain letter at the same index in the second
        /// array: Å becomes A, ø becomes o, é becomes e. Both arrays hold 18 entries and must stay
        /// aligned.
        /// </summary>
        public static string FilterSiteDirectoryName(string siteDirName)
        {
            var oldChars = new char[]{'å', 'ä', 'ö', 'Å', 'Ä', 'Ö', 'ø', 'Ø', 'Æ', 'æ', 'Â', 'â', 'é', 'è', 'ê', 'ó', 'ò', 'ô'};
            var newChars = new char[]{'a', 'a', 'o', 'A', 'A', 'O', 'o', 'O', 'A', 'a', 'A', 'a', 'e', 'e', 'e', 'o', 'o', 'o'};
            return SystemUtils.Functions.ReplaceCharWithChar(siteDirName, oldChars, newChars);
        }

        /// <summary>
        /// True when any of the five horizontal enums defines srid as a value. The same five types
        /// appear in GetEnumList, so GetEnumWithValue finds a type exactly when this returns true.
        /// </summary>
        public static bool IsValidSpatialSystemSrid(int srid)
        {
            return
                Enum.IsDefined(typeof(EsriSrProjCsType), srid) ||
                Enum.IsDefined(typeof(EsriSrProjCs2Type), srid) ||
                Enum.IsDefined(typeof(EsriSrProjCs3Type), srid) ||
                Enum.IsDefined(typeof(EsriSrProjCs4Type), srid) ||
                Enum.IsDefined(typeof(EsriSrGeoCsType), srid);
        }

        /// <summary>
        /// Vertical counterpart. ReadHeightSystems uses it both to substitute auth_srid and to
        /// filter rows.
        /// </summary>
        public static bool IsValidHeightSystemSrid(int srid)
        {
            return
                Enum.IsDefined(typeof(EsriSrVerticalCsType), srid) ||
                Enum.IsDefined(typeof(EsriSrVerticalDatumType), srid);
        }

        /// <summary>
        /// Looks for pgBin_* folders beside the entry assembly. With none, it returns the pgBin_18
        /// path without checking that it exists. With one, it returns that folder whatever
        /// dbVersion is. With several, it returns the first whose major version equals dbVersion's,
        /// else the highest parsed version. Folders whose suffix does not parse are ignored, so if
        /// none parse the result is null.
        /// </summary>
        public static string GetLocalPgBinDir(Version dbVersion)
        {
            string applicationDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            if (applicationDirectory == null)
                return "";
            //Get path to internal pgrestore
            string[] pgBinDirList = Directory.GetDirectories(applicationDirectory, "pgBin_*");
            if (pgBinDirList.Length == 0)
                return Path.Combine(applicationDirectory, "pgBin_18");
            if (pgBinDirList.Length == 1)
            {
                SystemUtils.Kernel32.DebugLog($"GetLocalPgBinDir({dbVersion}): {pgBinDirList[0]}");
                return pgBinDirList[0];
            }
            string pgBinDir = null;
            Version bestVersion = null;
            foreach (var item in pgBinDirList)
            {
                // Adding 6 skips "pgBin_", so "pgBin_16" yields "16", padded to "16.0" for
                // Version.TryParse, and "pgBin_9.6" yields 9.6.
                var p1 = item.LastIndexOf("pgBin", StringComparison.Ordinal) + 6;
                string bDir = item[p1..];
                if (!bDir.Contains('.'))
                    bDir += ".0";
                if (Version.TryParse(bDir, out var pgVersion))
                {
                    // Only the major number is compared, so a 16.0 folder serves a 16.4 server.
                    if (dbVersion.Major == pgVersion.Major)
                    {
                        SystemUtils.Kernel32.DebugLog($"GetLocalPgBinDir({dbVersion}): {item}");
                        return item;
                    }
                    if (bestVersion == null || bestVersion < pgVersion)
                    {
                        bestVersion = pgVersion;
                        pgBinDir = item;
                    }
                }
            }
            SystemUtils.Kernel32.DebugLog($"GetLocalPgBinDir({dbVersion}): {pgBinDir}");
            return pgBinDir;
        }

        //Workaround for ignoring some messages generated from pg_restore version 11.5
        // that are not recognized by previous versions
        public static string FilterPgRestoreMessages(string message)
        {
            // Splits on any line ending and drops empty lines. The first line picks the mode: an
            // INITIALIZING error keeps the text but removes errors about unsupported settings, and
            // anything else removes known noise lines one by one. Returns an empty string when
            // nothing is left.
            var lines = message.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (lines.Count == 0)
                return "";
            bool initializing = lines[0].Trim().EndsWith("Error while INITIALIZING:");
            // A TOC-processing error that carries the "errors ignored" summary is treated as no
            // error at all.
            if (lines[0].Trim().EndsWith("Error while PROCESSING TOC:") && !initializing)
            {
                // Only lines that start with the summary count. An indented copy does not clear
                // the error.
                var anyLine = lines.Any(line => line.StartsWith("WARNING: errors ignored on restore:"));
                if (anyLine)
                    return "";
            }
            // A RemoveAt leaves i unchanged, because the next line moves into that index.
            int i = 0;
            if (!initializing)
            {
                while (i < lines.Count)
                {
                    if (string.IsNullOrWhiteSpace(lines[i]))
                    {
                        lines.RemoveAt(i);
                        continue;
                    }
                    if (lines[i].Contains("role \"tester\" does not exist"))
                    {
                        lines.RemoveAt(i);
                        continue;
                    }
                    if (lines[i].Contains("GRANT SELECT,INSERT,REFERENCES,DELETE,TRIGGER,UPDATE ON TABLE public")
                        && lines[i].EndsWith("TO intrasis;"))
                    {
                        lines.RemoveAt(i);
                        continue;
                    }
                    if (lines[i].StartsWith("GRANT SELECT ON TABLE public.")
                        && lines[i].EndsWith("TO tester;"))
                    {
                        lines.RemoveAt(i);
                        continue;
                    }
                    if (lines[i].StartsWith("pg_restore: warning: errors ignored on restore:"))
                    {
                        lines.RemoveAt(i);
                        continue;
                    }
                    // Removed when the line contains "could not set default_table_access_method"
                    // and the bare parameter name does not occur earlier in the line.
                    int idx1 = lines[i].IndexOf("could not set default_table_access_method", StringComparison.Ordinal);
                    int idx2 = lines[i].IndexOf("default_table_access_method", StringComparison.Ordinal);
                    if (idx1 != -1 && idx2 != -1 && idx1 < idx2)
                    {
                        lines.RemoveAt(i);
                        continue;
                    }
                    i++;
                }
                return string.Join("\r\n", lines);
            }
            // Remove header row
            lines.RemoveAt(0);
            // Settings whose "unrecognized configuration parameter" errors are removed together
            // with the line that follows.
            var setItems = new List<string>();
            setItems.Add("lock_timeout");
            setItems.Add("idle_in_transaction_session_timeout");
            setItems.Add("row_security");
            //This block removes SET <parameter> messages that we pass to !postgis_restore
            i = 0;
            bool isCommentLine = false;
            var strBldr = new StringBuilder();
            while (lines.Count > i)
            {
                string line = lines[i];
                // The previous line was an unrecognized-parameter error for one of the listed
                // settings. The pair is kept only when this line names none of them. For example,
                // an error about "row_security" followed by a line containing SET row_security =
                // off is dropped as a pair.
                if (isCommentLine)
                {
                    bool found = setItems.All(prm => !line.Contains(prm));
                    if (found)
                    {
                        strBldr.AppendLine(lines[i-1]);
                        strBldr.AppendLine(line);
                    }
                    i++;
                    isCommentLine = false;
                    continue;
                }
                if (line.Contains("unrecognized configuration parameter") && setItems.Any(prm => line.Contains($"\"{prm}\"")))
                {
                    isCommentLine = true;
                    i++;
                    continue;
                }
                // The "errors ignored" summary is left out in this mode as well.
                if (!line.StartsWith("WARNING: errors ignored on restore:"))
                    strBldr.AppendLine(line);
                i++;
            }
            // When only whitespace remains, the trimmed empty string is returned. Otherwise the
            // untrimmed text is returned, ending with a line break.
            message = strBldr.ToString().Trim();
            if (string.IsNullOrWhiteSpace(message))
                return message;
            return strBldr.ToString();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Flags MetaId 1 with the site name, 3 with the staff name and 4 with the system name, in
        /// English or Swedish according to DetectTemplateLanguage. Each update needs both MetaId
        /// and exact Name to match, so a row with another name stays unflagged and raises no error.
        /// </summary>
        public void MakeSystemDefinitions()
        {
            try
            {
                var templateLanguage = DetectTemplateLanguage();
                if (templateLanguage == MetadataTemplateLanguage.English)
                {
                    MakeSystemDefinition(1, SystemDefinitions.ClassSite);
                }
                else
                {
                    MakeSystemDefinition(1, SystemDefinitions.ClassSite_SWE);
                }
                if (templateLanguage == MetadataTemplateLanguage.English)
                {
                    MakeSystemDefinition(3, SystemDefinitions.ClassStaff);
                }
                else
                {
                    MakeSystemDefinition(3, SystemDefinitions.ClassStaff_SWE);
                }
                if (templateLanguage == MetadataTemplateLanguage.English)
                {
                    MakeSystemDefinition(4, SystemDefinitions.ClassSystem);
                }
                else
                {
                    MakeSystemDefinition(4, SystemDefinitions.ClassSystem_SWE);
                }
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// pg_stat_activity calls the process id column pid from 9.2 on and procpid before that,
        /// hence the version test. The filter matches every session on that database, this
        /// instance's own included when it is connected there. The name is single-quoted with
        /// quotes doubled, and Npgsql errors are only logged.
        /// </summary>
        public void TerminateAllBackendConnectionsToDatabase(string database)
        {
            try
            {
                string escapedDatabase = database?.Replace("'", "''");
                if (_connection.PostgreSqlVersion.Major > 9 ||
                    (_connection.PostgreSqlVersion.Major == 9 && _connection.PostgreSqlVersion.Minor > 1)) // > 9.1
                    ExecuteNonQuery("SELECT pg_terminate_backend(pg_stat_activity.pid) " +
                        "FROM pg_stat_activity WHERE pg_stat_activity.datname = '{0}';", escapedDatabase);
                else
                    ExecuteNonQuery("SELECT pg_terminate_backend(pg_stat_activity.procpid) " +
                        "FROM pg_stat_activity WHERE pg_stat_activity.datname = '{0}';", escapedDatabase);
            }
            catch (NpgsqlException ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Requires unc_to_local_path and throws ApplicationException when it is missing. A SQL
        /// NULL comes back as DBNull, whose ToString is empty, so the caller gets "" rather than
        /// null. Null is returned only when no row comes back.
        /// </summary>
        public string GetLocalDatabaseDirectoryFromUnc(string uncDirectory)
        {
            if (!PgFunctionExist("unc_to_local_path", "postgres"))
                throw new ApplicationException("PostgreSQL function unc_to_local_path is missing, run db_update to install!");
            object dirAsObject = ExecuteScalar("select Cast(unc_to_local_path('{0}') as text);", uncDirectory?.Replace("'", "''"));
            if (dirAsObject != null)
                return dirAsObject.ToString();
            return null;
        }

        /// <summary>
        /// With an open connection, the check runs on that connection and the database argument is
        /// ignored. Only without one does a short-lived connection open to that database, or to the
        /// builder's database when the argument is blank. Any error is logged and reported as
        /// false, so a failed check looks the same as a missing function.
        /// </summary>
        public bool PgFunctionExist(string functionName, string database)
        {
            try
            {
                bool exist = false;
                NpgsqlConnectionStringBuilder csb = new NpgsqlConnectionStringBuilder(_connectionStringBuilder.ConnectionString);
                if (!string.IsNullOrWhiteSpace(database))
                    csb.Database = database;
                csb.PersistSecurityInfo = true;
                if (_connection != null && _connection.State == ConnectionState.Open)
                    exist = PgFunctionExist(_connection, functionName);
                else
                {
                    var retryPolicy = new DatabaseRetryPolicy(5, 5);
                    using (var dbConnection = new ReliableNpgsqlConnection(csb.ConnectionString, retryPolicy))
                    {
                        dbConnection.Open();
                        exist = PgFunctionExist(dbConnection, functionName);
                        dbConnection.Close();
                    }
                }
                return exist;
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Finds the MetaId of the point geometry type, ignoring case, and turns its one-member
        /// multipoints into plain points with ST_GeometryN(..., 1). With no matching row the method
        /// ends silently. The second update uses fixed MetaId values, not the one looked up. Errors
        /// are logged and swallowed.
        /// </summary>
        public void FixMultipointGeoObjects()
        {
            try
            {
                object metaIdAsObject = ExecuteScalar("select \"MetaId\" from \"GeoObjectDef\" WHERE Lower(\"Type\") = 'point';");
                if (metaIdAsObject == null)
                    return;
                int metaId = Convert.ToInt32(metaIdAsObject);
                ExecuteNonQuery("update \"GeoObject\" set the_geom = ST_GeometryN(the_geom, 1) " +
                    "where \"MetaId\" = {0} and ST_GeometryType(the_geom) = 'ST_MultiPoint' and ST_NumGeometries(the_geom) = 1;", metaId);
                ExecuteNonQuery("update \"GeoObject\" set \"MetaId\" = 38 " +
                    "where \"MetaId\" = 39 and ST_GeometryType(the_geom) = 'ST_MultiPoint' and ST_NumGeometries(the_geom) > 1;");
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Looks the name up as a parameter in information_schema.routines across all schemas. That
        /// view lists only routines the current role can access, so an inaccessible function reads
        /// as missing. Overloads only add rows, and any error gives false.
        /// </summary>
        protected bool PgFunctionExist(ReliableNpgsqlConnection connection, string functionName)
        {
            bool exist;
            NpgsqlDataReader reader = null;
            try
            {
                string sql = "select * from information_schema.routines where routine_name = @functionName;";
                using (var cmd = connection.CreateDbCommand(sql))
                {
                    DbParameter nameParameter = cmd.CreateParameter();
                    nameParameter.DbType = DbType.String;
                    nameParameter.ParameterName = "@functionName";
                    nameParameter.Direction = ParameterDirection.Input;
                    nameParameter.Value = (object)functionName ?? DBNull.Value;
                    cmd.Parameters.Add(nameParameter);
                    reader = cmd.ExecuteReader();
                    exist = reader.HasRows;
                }
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                return false;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
            return exist;
        }

        /// <summary>
        /// The target database cannot be dropped while any session uses it. So this instance's
        /// connection is closed and disposed, and all pools are cleared, before DROP runs from the
        /// postgres database. The instance is left without a connection until
        /// VerifyConnection or SetConnectionString provides one. The tablespace is assumed to share
        /// the database name. It is dropped after the database because a tablespace in use cannot
        /// be removed.
        /// </summary>
        public bool DeleteDatabaseAndFiles(string dbName, string siteDirectory, bool deleteFiles, out bool dbDeleted, out bool tablespaceDeleted, out string errorMessage)
        {
            bool deleteOk = true;
            dbDeleted = false;
            tablespaceDeleted = false;
            errorMessage = null;
            try
            {
                SystemUtils.Kernel32.DebugLog("DeleteDatabaseAndFiles({0}, {1}, {2})", dbName, siteDirectory, deleteFiles);
                var slDatabases = ListDatabases();
                SystemUtils.Kernel32.DebugLog($"DeleteDatabaseAndFiles() loaded {slDatabases.Count} databases");
                var slTableSpaceNames = ListTablespaces();
                SystemUtils.Kernel32.DebugLog($"DeleteDatabaseAndFiles() loaded {slTableSpaceNames.Count} tablespaces");
                // Captured before the connection is disposed, so the postgres connection below can
                // be built from it.
                string connectionString = _connection.ConnectionString;
                _connection.Close();
                _connection.Dispose();
                _connection = null;
                NpgsqlConnection.ClearAllPools();
                var sbPostgres = new NpgsqlConnectionStringBuilder(connectionString);
                sbPostgres.Database = "postgres";  //Connect to another database than target database
                sbPostgres.PersistSecurityInfo = true;
                if (slDatabases.ContainsKey(dbName) || slTableSpaceNames.ContainsKey(dbName))
                {
                    using (var connection = new NpgsqlConnection(sbPostgres.ConnectionString))
                    {
                        // The password is cleared only after the connection took its string, so
                        // the logged string carries no password.
                        sbPostgres.Password = null;
                        SystemUtils.Kernel32.DebugLog("Opening a NpgsqlConnection from DbManagerBase.DeleteDatabaseAndFiles to: " + sbPostgres.ConnectionString);
                        connection.Open();
                        // Quoted once and reused for DROP TABLESPACE, which relies on the
                        // tablespace having the database's name.
                        string quotedDbName = dbName.Replace("\"", "\"\"");
                        if (slDatabases.ContainsKey(dbName))
                        {
                            new NpgsqlCommand($"DROP DATABASE \"{quotedDbName}\"", connection).ExecuteNonQuery();
                            dbDeleted = true;
                        }
                        else
                        {
                            SystemUtils.Kernel32.DebugLog($"Failed to find database: {dbName} in result from call ListDatabases()");
                        }
                        if (slTableSpaceNames.ContainsKey(dbName))
                        {
                            new NpgsqlCommand($"DROP TABLESPACE \"{quotedDbName}\"", connection).ExecuteNonQuery();
                            tablespaceDeleted = true;
                        }
                        else if (SystemUtils.Functions.UseUserTablespaces())
                        {
                            SystemUtils.Kernel32.DebugLog($"Failed to find tablespace for database: {dbName} in result from call ListTablespaces()");
                        }
                    }
                }
                else
                {
                    // Nothing was found to drop. errorMessage is set for a missing database, and
                    // overwritten for a missing tablespace when user tablespaces are in use. The
                    // method can still return true, so only dbDeleted and tablespaceDeleted show
                    // what was dropped.
                    if (!slDatabases.ContainsKey(dbName))
                    {
                        errorMessage = $"Failed to find database: {dbName} in result from call ListDatabases()";
                        SystemUtils.Kernel32.DebugLog(errorMessage);
                    }
                    if (SystemUtils.Functions.UseUserTablespaces() && !slTableSpaceNames.ContainsKey(dbName))
                    {
                        errorMessage = $"Failed to find tablespace for database: {dbName} in result from call ListTablespaces()";
                        SystemUtils.Kernel32.DebugLog(errorMessage);
                    }
                }

                // Without file deletion the result is true even when nothing was found. With it,
                // DeleteDirectoryAndFiles resets errorMessage, replacing any lookup message, and a
                // missing site folder counts as success.
                if (!deleteFiles) 
                    return true;

                var directoryInfo = new DirectoryInfo(siteDirectory);
                if (directoryInfo.Exists)
                {
                    deleteOk = DeleteDirectoryAndFiles(directoryInfo, out errorMessage);
                }
            }
            catch (Exception ex)
            {
                SystemUtils.Kernel32.DebugLog("Exception in DeleteDatabaseAndFiles() {0}", ex.ToString());
                throw;
            }
            return deleteOk;
        }


        /// <summary>
        /// Works depth first: subfolders, then this folder's files, logging and remembering each
        /// failure. A failure anywhere below keeps this folder and returns false. Only a tree with
        /// no failures reaches the final recursive Delete.
        /// </summary>
        private static bool DeleteDirectoryAndFiles(DirectoryInfo directoryInfo, out string errorMessage)
        {
            errorMessage = null;
            bool hadError = false;
            foreach (var subDirInfo in directoryInfo.GetDirectories())
            {
                try
                {
                    if (!DeleteDirectoryAndFiles(subDirInfo, out errorMessage))
                        hadError = true;
                }
                catch (Exception ex)
                {
                    SystemUtils.Kernel32.DebugLog(ex.ToString());
                    errorMessage = ex.Message;
                    hadError = true;
                }
            }
            foreach (var fileInfo in directoryInfo.GetFiles())
            {
                try
                {
                    fileInfo.Delete();
                }
                catch (Exception ex)
                {
                    SystemUtils.Kernel32.DebugLog(ex.ToString());
                    errorMessage = ex.Message;
                    hadError = true;
                }
            }
            if (hadError)
                return false;
            try
            {
                directoryInfo.Delete(true);
            }
            catch (Exception ex)
            {
                SystemUtils.Kernel32.DebugLog(ex.ToString());
                errorMessage = ex.Message;
                hadError = true;
            }
            return !hadError;
        }

        #endregion

        #region Private static methods

        /// <summary>
        /// The five horizontal srid enums in lookup order. The vertical enums are not included.
        /// </summary>
        private static List<Type> GetEnumList()
        {
            return new List<Type> {
                typeof(EsriSrProjCsType),
                typeof(EsriSrProjCs2Type),
                typeof(EsriSrProjCs3Type),
                typeof(EsriSrProjCs4Type),
                typeof(EsriSrGeoCsType)
            };
        }

        public static HashSet<int> DumpEnumCounts()
        {
            return UtilFunctions.DumpEnumCounts(GetEnumList());
        }

        /// <summary>
        /// Returns the first enum type in GetEnumList order that defines srid, or null. A value
        /// defined in more than one type is attributed to the earliest.
        /// </summary>
        public static Type GetEnumWithValue(int srid)
        {
            var enumlist = GetEnumList();
            foreach (var item in enumlist)
            {
                if (Enum.IsDefined(item, srid))
                {
                    return item;
                }
            }
            return null;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Matches on MetaId and the exact, case-sensitive Name. Zero matching rows is not an
        /// error.
        /// </summary>
        private void MakeSystemDefinition(int metaId, string name)
        {
            ExecuteNonQuery("UPDATE \"Definition\" SET \"IsSystemDefinition\" = true WHERE \"MetaId\" = {0} AND \"Name\" = '{1}'", metaId, name);
        }

        /// <summary>
        /// English only when the definition at the site MetaId equals the English site name,
        /// ignoring case. A different name, a NULL or no row all give Swedish. Errors are logged
        /// and rethrown.
        /// </summary>
        protected MetadataTemplateLanguage DetectTemplateLanguage()
        {
            try
            {
                var value = ExecuteScalar("SELECT \"Name\" FROM \"Definition\" WHERE \"MetaId\" = {0}", SystemDefinitions.ClassSiteMetaId) as string;
                if (value != null && value.ToLower() == SystemDefinitions.ClassSite.ToLower())
                {
                    return MetadataTemplateLanguage.English;
                }
                return MetadataTemplateLanguage.Swedish;
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.DebugLog("Exception in DetectTemplateLanguage(): {0}", ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Looks the name up in lower case, matching the keys UpdateSystDefs built. A missing name
        /// adds nothing. A metaId already in the mapping makes Add throw, and UpdateSystDefs logs
        /// that.
        /// </summary>
        private void FindSysDef(SortedList<string, int> slNameMetaIds, string name, int metaId)
        {
            if (slNameMetaIds.ContainsKey(name.ToLower()))
            {
                _slSysDefMapping.Add(metaId, slNameMetaIds[name.ToLower()]);
            }
        }

        /// <summary>
        /// Each PgTable gets this manager and the row's schema. Keys are bare table names, so the
        /// same name in two schemas throws on Add.
        /// </summary>
        private SortedList<string, PgTable> ReadTables(NpgsqlDataReader reader)
        {
            SortedList<string, PgTable> slTables = new SortedList<string, PgTable>();
            while (reader.Read())
            {
                var name = Convert.ToString(reader["table_name"]);
                var table = new PgTable(this, name);
                table.Schema = Convert.ToString(reader["table_schema"]);
                slTables.Add(table.Name, table);
            }
            return slTables;
        }

        /// <summary>
        /// Being static and taking dbMgr, it works on any reader with these columns and hands dbMgr
        /// to each PgDatabase. Ordinals are resolved once and only when rows exist, so a result
        /// lacking a column fails only if it has rows. A row that fails to read, or whose name
        /// repeats, is logged and skipped. Decoding errors are rethrown only when the flag asks for
        /// it.
        /// </summary>
        public static SortedList<string, PgDatabase> ReadDatabases(NpgsqlDataReader reader, DbManagerBase dbMgr, bool rethrowDecoderFallbackException = false)
        {
            SortedList<string, PgDatabase> slDatabases = new SortedList<string, PgDatabase>();
            if (reader.HasRows)
            {
                int ordinal_db_oid = reader.GetOrdinal("db_oid");
                int ordinal_datname = reader.GetOrdinal("datname");
                int ordinal_datcollate = reader.GetOrdinal("datcollate");
                int ordinal_datctype = reader.GetOrdinal("datctype");
                int ordinal_datistemplate = reader.GetOrdinal("datistemplate");
                int ordinal_ts_oid = reader.GetOrdinal("ts_oid");
                int ordinal_spcname = reader.GetOrdinal("spcname");
                int ordinal_spclocation = reader.GetOrdinal("spclocation");
                while (reader.Read())
                {
                    PgDatabase database = new PgDatabase(dbMgr);
                    try
                    {
                        database.Oid = Convert.ToInt64(reader.GetValue(ordinal_db_oid));
                        database.Name = reader.GetString(ordinal_datname);
                        database.Collation = reader.GetString(ordinal_datcollate);
                        database.CharacterType = reader.GetString(ordinal_datctype);
                        database.IsTemplate = reader.GetBoolean(ordinal_datistemplate);
                        database.TableSpace = new PgTableSpace();
                        database.TableSpace.Oid = Convert.ToInt64(reader.GetValue(ordinal_ts_oid));
                        database.TableSpace.Name = reader.GetString(ordinal_spcname);
                        database.TableSpace.Location = reader.GetString(ordinal_spclocation);
                        // Added only after every field read, so a failing row leaves no
                        // half-filled entry.
                        slDatabases.Add(database.Name, database);
                    }
                    catch (DecoderFallbackException ex)
                    {
                        if (rethrowDecoderFallbackException)
                            throw;
                        SystemUtils.Kernel32.DebugLog(ex.ToString());
                    }
                    catch (System.Exception ex)
                    {
                        SystemUtils.Kernel32.DebugLog(ex.ToString());
                    }
                }
            }
            return slDatabases;
        }

        /// <summary>
        /// Reads the spatial_ref_sys columns by name into SpatialSystem objects keyed by srid.
        /// There is no per-row catch, so a NULL text column or a repeated srid ends the read with
        /// an exception for the caller.
        /// </summary>
        private static SortedList<int, SpatialSystem> ReadSpatialSystems(NpgsqlDataReader reader, bool sridInName = false)
        {
            SortedList<int, SpatialSystem> list = new SortedList<int, SpatialSystem>();
            if (reader.HasRows)
            {
                int ordinal_Srid = reader.GetOrdinal("Srid");
                int ordinal_AuthName = reader.GetOrdinal("auth_name");
                int ordinal_AuthSrid = reader.GetOrdinal("auth_srid");
                int ordinal_srText = reader.GetOrdinal("srtext");
                int ordinal_proj4Text = reader.GetOrdinal("proj4text");
                while (reader.Read())
                {
                    int srid = reader.GetInt32(ordinal_Srid);
                    SpatialSystem geoSystem = new SpatialSystem();
                    geoSystem.Srid = srid;
                    geoSystem.AuthName = reader.GetString(ordinal_AuthName);
                    geoSystem.AuthSrid = reader.GetInt32(ordinal_AuthSrid);
                    geoSystem.SrText = reader.GetString(ordinal_srText);
                    geoSystem.Proj4Text = reader.GetString(ordinal_proj4Text);
                    list.Add(geoSystem.Srid, geoSystem);
                }
            }
            return list;
        }

        /// <summary>
        /// A valid vertical auth_srid replaces the row's srid. Rows whose final srid is not a known
        /// vertical system are skipped unless skipValidation is set. description is read only where
        /// the source has that column (PostgreSQL's spatial_ref_sys has none).
        /// </summary>
        private static SortedList<int, HeightSystem> ReadHeightSystems(DbDataReader reader, bool skipValidation = false)
        {
            SortedList<int, HeightSystem> list = new SortedList<int, HeightSystem>();
            if (reader.HasRows)
            {
                int ordinal_Srid = reader.GetOrdinal("Srid");
                int ordinal_AuthName = reader.GetOrdinal("auth_name");
                int ordinal_AuthSrid = reader.GetOrdinal("auth_srid");
                int ordinal_srText = reader.GetOrdinal("srtext");
                int ordinal_proj4Text = reader.GetOrdinal("proj4text");
                // FirstOrDefault with a default of -1 gives the column's index, or -1 when the
                // source has no description column.
                int ordinal_description = Enumerable.Range(0, reader.FieldCount)
                    .FirstOrDefault(i => string.Equals(reader.GetName(i), "description", StringComparison.OrdinalIgnoreCase), -1);
                while (reader.Read())
                {
                    int srid = reader.GetInt32(ordinal_Srid);
                    int authSrid = reader.GetInt32(ordinal_AuthSrid);
                    // A row whose auth_srid is a defined vertical value is stored under that
                    // auth_srid, whatever its own srid. Two rows resolving to the same final srid
                    // make Add throw.
                    if (IsValidHeightSystemSrid(authSrid))
                        srid = authSrid;
                    if (!skipValidation && !IsValidHeightSystemSrid(srid))
                        continue;
                    HeightSystem heightSystem = new HeightSystem();
                    heightSystem.Srid = srid;
                    heightSystem.AuthName = reader.GetString(ordinal_AuthName);
                    heightSystem.AuthSrid = reader.GetInt32(ordinal_AuthSrid);
                    heightSystem.SrText = reader.GetString(ordinal_srText);
                    heightSystem.Proj4Text = reader.GetString(ordinal_proj4Text);
                    if (ordinal_description != -1)
                        heightSystem.Description = ReadNullableString(reader, ordinal_description);
                    list.Add(heightSystem.Srid, heightSystem);
                }
            }
            return list;
        }

        /// <summary>
        /// NULL gives null. A value that cannot be decoded also gives null instead of throwing.
        /// </summary>
        protected static string ReadNullableString(DbDataReader reader, int index)
        {
            try
            {
                if (!reader.IsDBNull(index))
                    return reader.GetString(index);
            }
            catch (DecoderFallbackException)
            {
            }
            return null;
        }

        #endregion

        /// <summary>
        /// One-row query that labels the current database. It gives the first label when the public
        /// schema has more than 31 tables and one named exactly GeoObject, and the second label
        /// otherwise.
        /// </summary>
        public static string SELECT_VALID_INTRASIS = "SELECT CASE WHEN " +
            "(SELECT count(*) FROM pg_tables where schemaname = 'public') > 31 AND " +
            "EXISTS(select  * from pg_tables where schemaname = 'public' AND tablename = 'GeoObject') " +
            "THEN 'Intrasis DB' ELSE 'Not Intrasis' END AS \"Db Type\"";

    }
}
