using Zentafen.SystemUtils;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using Zentafen.Db.Common.Data;
using Npgsql;


namespace Zentafen.Db.Common.Data;

/// <summary>
/// Class representing a PostgreSQL database connection
/// </summary>
public abstract class DbManagerBase
{
    /// <summary>
    /// PostgreSQL database connection wrapper
    /// </summary>
    protected ReliableNpgsqlConnection _connection;

    /// <summary>
    /// Flag indicating if this manager owns its connection (and should close it on dispose)
    /// </summary>
    private bool _ownsConnection;

    protected NpgsqlConnectionStringBuilder _connectionStringBuilder;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected string _postgreSqlbinDir;

    private SortedList<int, int> _slSysDefMapping;

    private static string _postgisDBName;

    /// <summary>
    /// Constructor which creates a new connection based upon the connection string builder passed as
    /// an argument
    /// </summary>
    /// <param name="connectionStringBuilder"></param>
    protected DbManagerBase(NpgsqlConnectionStringBuilder connectionStringBuilder)
    {
        this._connectionStringBuilder = connectionStringBuilder;
        DatabaseRetryPolicy ops = new DatabaseRetryPolicy(10, 5);
        this._connection = new ReliableNpgsqlConnection(_connectionStringBuilder.ConnectionString, ops);
        this._connection.Open();
        this._ownsConnection = true;
        this._slSysDefMapping = new SortedList<int, int>();
    }

    /// <summary>
    /// Constructor which creates a new connection based upon the connection string passed as an
    /// argument
    /// </summary>
    /// <param name="connectionString"></param>
    protected DbManagerBase(string connectionString)
    {
        DatabaseRetryPolicy ops = new DatabaseRetryPolicy(10, 5);
        this._connection = new ReliableNpgsqlConnection(connectionString, ops);

        // The open is allowed to fail with a socket error, so the manager can be built before the
        // server is up. Later calls must reopen the connection through VerifyConnection or
        // Database.
        try
        {
            this._connection.Open();
        }
        catch (System.Net.Sockets.SocketException e)
        {
            // PostgreSQL database maybe not up and running yet (probably in a Linux cluster)
            Kernel32.DebugLog(e.ToString());
        }

        this._ownsConnection = true;

        this._connectionStringBuilder = new NpgsqlConnectionStringBuilder(connectionString);
        // The password is kept in the builder, so derived connection strings, PGPASSWORD and
        // pooled-off connections can still log in.
        this._connectionStringBuilder.PersistSecurityInfo = true;
        this._slSysDefMapping = new SortedList<int, int>();
    }

    /// <summary>
    /// Constructor that creates a manager using an existing reliable PostgreSQL connection
    /// </summary>
    /// <param name="connection">Database connection to use</param>
    protected DbManagerBase(ReliableNpgsqlConnection connection)
    {
        this._connection = connection;
        if (this._connection.State != ConnectionState.Open)
        {
            this._connection.Open();
        }
        this._ownsConnection = false; // We're using someone else's connection
        this._connectionStringBuilder = new NpgsqlConnectionStringBuilder(this._connection.ConnectionString);
        this._connectionStringBuilder.PersistSecurityInfo = true;
        this._slSysDefMapping = new SortedList<int, int>();
    }

    /// <summary>
    /// The finalizer closes an owned connection. Close swallows null and Npgsql errors, because the
    /// connection may already be finalized.
    /// </summary>
    ~DbManagerBase()
    {
        Close();
    }

    /// <summary>
    /// Property for getting/setting the current database for the current connection
    /// </summary>
    public string Database
    {
        get
        {
            // The builder's name wins over the live connection, because the setter stores it first
            // even when switching fails.
            if (!string.IsNullOrWhiteSpace(this._connectionStringBuilder.Database))
            {
                return this._connectionStringBuilder.Database;
            }

            return this._connection.Database;
        }
        set
        {
            if (this._connectionStringBuilder.Database != value)
            {
                // Database name has changed

                // First store the value in the _connectionStringBuilder
                this._connectionStringBuilder.Database = value;

                if (this._connection != null)
                {
                    if (this._connection.State == ConnectionState.Closed)
                    {
                        try
                        {
                            this._connection.Open();
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            // PostgreSQL database maybe not up and running yet (probably in a Linux cluster)
                            Kernel32.DebugLog(e.ToString());
                        }
                    }

                    if (this._connection.State == ConnectionState.Open)
                    {
                        try
                        {
                            // An empty name switches to "postgres". A failure other than a
                            // socket error reaches the caller.
                            this._connection.ChangeDatabase(
                                !string.IsNullOrWhiteSpace(value) ? value : "postgres");
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            // PostgreSQL database maybe not up and running yet (probably in a Linux cluster)
                            Kernel32.DebugLog(e.ToString());
                        }
                    }
                }
                else
                {
                    // Have no connection to it - must recreate
                    DatabaseRetryPolicy ops = new DatabaseRetryPolicy(10, 5);
                    this._connection = new ReliableNpgsqlConnection(this._connectionStringBuilder.ConnectionString, ops);
                    this._connection.Open();
                }
            }
        }
    }

    /// <summary>
    /// Property providing the PostgreSQL database server version
    /// </summary>
    public Version PostgreSqlVersion
    {
        get
        {
            if (this._connection?.State != ConnectionState.Open)
            {
                return null;
            }

            return this._connection.PostgreSqlVersion;
        }
    }

    /// <summary>
    /// Closes the PostgreSQL connection, if manager owns connection ie. it was created with a
    /// connectionString (no --> a reference could be passed from other object)
    /// </summary>
    public void Close()
    {
        // A non-short-circuit & is used here, which is harmless because both sides are plain
        // reads. A borrowed connection is never closed, only released.
        if (this._connection != null & this._ownsConnection)
        {
            try
            {
                // Don't Open() if _connection exist but is already closed - maybe server connection lost
                if (this._connection.State != ConnectionState.Closed)
                {
                    this._connection?.Close();
                }
            }
            catch (NullReferenceException)
            {
                // May crash if finalizer is called while still running
            }
            catch (NpgsqlException)
            {
                // Eat any errors that verifies close - connection maybe already closed
            }
        }

        // The reference is always dropped, so later calls need VerifyConnection to rebuild it.
        this._connection = null;
        this._ownsConnection = false;
    }

    /// <summary>
    /// This will release (not close) the associated database connection
    /// </summary>
    public void ReleaseConnection()
    {
        this._connection = null;
    }

    /// <summary>
    /// Sets a new connection string and closes any existing connection. New connection not opened.
    /// </summary>
    /// <param name="connectionString"></param>
    public void SetConnectionString(string connectionString)
    {
        // Close existing connection
        if (this._connection != null && this._ownsConnection)
        {
            this._connection.Close();
            this._connection.Dispose();
        }

        DatabaseRetryPolicy ops = new DatabaseRetryPolicy(10, 5);
        this._connection = new ReliableNpgsqlConnection(connectionString, ops);
        this._ownsConnection = true;
        this._connection.Open();
        // The builder is updated only after a successful open, so a failed open leaves the
        // previous string in place.
        this._connectionStringBuilder.ConnectionString = connectionString;
    }

    public string GetConnectionString()
    {
        return this._connectionStringBuilder?.ConnectionString;
    }

    /// <summary>
    /// This never returns null despite the nullable type. It is false when the connection is not
    /// open.
    /// </summary>
    public bool? IsHostedOnWindows
    {
        get
        {
            var hostedOn = this.GetHostedOn();

            return !string.IsNullOrWhiteSpace(hostedOn) &&
                   (hostedOn.Contains("windows", StringComparison.CurrentCultureIgnoreCase));
        }
    }

    public bool? IsHostedOnLinux
    {
        get
        {
            var hostedOn = this.GetHostedOn();

            return !string.IsNullOrWhiteSpace(hostedOn) &&
                   (hostedOn.Contains("linux", StringComparison.CurrentCultureIgnoreCase));
        }
    }

    /// <summary>
    /// This function verifies the connection to be working against the supplied database name 
    /// If the connection does not allready exist  (ie _connection == null),  it will be created using _ConnectionString for parameters. 
    /// A the connection allready exist, the database will be changed to dbName. 
    /// If dbName is not supplied (ie empty string or null) the current open database will be used or the default will be used.
    /// 
    /// Reasoning: This functions validated that the connection to the database works. If the connection does not allready exist, 
    /// create the connection and check it by openeing it. If the connection does not need to be created because it allready exist, 
    /// default to using it.
    /// 
    /// This function should be used first in every database creation operation to insure that the database apis around are initialized. 
    /// It will also tell us is the user has enough privilages to his job.
    /// 
    /// </summary>
    /// <param name="dbName"></param>
    /// <param name="exceptionFromOpen">flag if function should allow failure</param>
    /// <returns></returns>
    public bool VerifyConnection(string dbName = null, bool exceptionFromOpen = true)
    {
        // A missing connection is rebuilt from the stored builder, aimed at dbName when one is
        // given. An existing connection is not moved to dbName.
        if (this._connection == null)
        {
            var ops = new DatabaseRetryPolicy(10, 5);
            if (!string.IsNullOrWhiteSpace(dbName))
            {
                var csBuilder = new NpgsqlConnectionStringBuilder(this._connectionStringBuilder.ConnectionString);
                csBuilder.Database = dbName;
                this._connection = new ReliableNpgsqlConnection(csBuilder.ConnectionString, ops);
            }
            else
            {
                this._connection = new ReliableNpgsqlConnection(this.GetConnectionString(), ops);
            }
        }

        try
        {
            if (this._connection.State == ConnectionState.Closed)
            {
                this._connection.Open();
            }
            return true;
        }
        catch (Exception)
        {
            if (exceptionFromOpen)
            {
                throw;
            }
            else
            {
                // When failure is allowed, the broken connection is discarded, so the next call
                // rebuilds it.
                this._connection = null;
                return false;
            }
        }
    }

    /// <summary>
    /// Executes a non-query SQL statement and returns first column in the resultset returned.
    /// </summary>
    /// <param name="format"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    public object ExecuteScalar(string format, params object[] args)
    {
        // Arguments go through string.Format, not through parameters. Callers double quotes
        // themselves, and literal braces in the SQL must be doubled.
        var command = this._connection.CreateDbCommand(string.Format(format, args));
        object obj = command.ExecuteScalar();
        command.Dispose();

        return obj;
    }

    /// <summary>
    /// Executes a non-query SQL statement
    /// </summary>
    /// <param name="format"></param>
    /// <param name="args"></param>
    public void ExecuteNonQuery(string format, params object[] args)
    {
        var command = this._connection.CreateDbCommand(string.Format(format, args));
        command.ExecuteNonQuery();
        command.Dispose();
    }

    /// <summary>
    /// Executes some SQL which produces rows and returns them as a NpgsqlDataReader
    /// </summary>
    /// <param name="format"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    public NpgsqlDataReader ExecuteReader(string format, params object[] args)
    {
        // The caller owns the reader and must close it before the next command on this connection.
        return this._connection.CreateDbCommand(string.Format(format, args)).ExecuteReader();
    }

    /// <summary>
    /// Update statistics on database by analyzing it.
    /// </summary>
    public void AnalyzeDatabase(string tableName)
    {
        try
        {
            if (string.IsNullOrEmpty(tableName))
            {
                // Analyze all tables
                var tables = this.ListTables();
                foreach (var t in tables.Values)
                {
                    try
                    {
                        // Each table is analysed separately, and a failing table is only logged,
                        // so one bad table does not stop the rest.
                        this.ExecuteNonQuery("ANALYZE \"{0}\";", t.Name?.Replace("\"", "\"\""));
                    }
                    catch (Exception)
                    {
                        Kernel32.DebugLog("Ignoring error from# ANALYZE \"{0}\"", t.Name);
                    }
                }
            }
            else
            {
                // Analyze a specific table
                this.ExecuteNonQuery("ANALYZE \"{0}\";", tableName.Replace("\"", "\"\""));
            }
        }
        catch (NpgsqlException e)
        {
            Kernel32.DebugLog(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Lists all user non-view tables (bse tables), sorted by name. Excludes system tables and
    /// 'postgis_topology' and 'information_schema' schemas.
    ///
    /// information_schema has "have tables with names that might shadow user tables" 
    /// See: 8. Information Schema https://www.postgresql.org/docs/current/infoschema-columns.html
    /// </summary>
    /// <returns>A SortedList containing all database tables in this database</returns>
    public SortedList<string, PgTable> ListTables()
    {
        NpgsqlDataReader reader = null;
        ReliableNpgsqlCommand command = null;
        try
        {
            // Only the topology schema is excluded, not postgis_topology. Names are keyed without
            // their schema, so two schemas with the same table name make ReadTables throw and the
            // listing return null.
            string sql = "SELECT * FROM information_schema.tables WHERE table_type <> 'VIEW' AND table_schema NOT IN('information_schema', 'pg_catalog', 'topology');";
            command = this._connection.CreateDbCommand(sql);
            reader = command.ExecuteReader();
            return ReadTables(reader);
        }
        catch (NpgsqlException e)
        {
            Kernel32.DebugLog(e.ToString());
            return null;
        }
        finally
        {
            if (reader != null)
            {
                reader.Close();
            }

            reader = null;
            command?.Dispose();
        }
    }

    /// <summary>
    /// This is a list of tablespaces
    /// </summary>
    /// <returns></returns>
    public SortedList<string, string> ListTablespaces()
    {
        NpgsqlDataReader reader = null;
        try
        {
            string sql;
            if (this.PgFunctionExist("pg_tablespace_location", "postgres"))
            {
                // From 9.2, pg_tablespace has no spclocation column and the path comes from a
                // function. Built-in tablespaces with an empty location are filtered out.
                sql = "select spcname, pg_tablespace_location(oid) as spclocation from pg_tablespace where pg_tablespace_location(oid) <> ''";
            }
            else
            {
                sql = "SELECT spcname, spclocation FROM pg_tablespace;";
            }

            reader = this._connection.CreateDbCommand(sql).ExecuteReader();
            if (reader.HasRows)
            {
                var sl = new SortedList<string, string>();
                while (reader.Read())
                {
                    var spcname = Convert.ToString(reader["spcname"]);
                    var spclocation = Convert.ToString(reader["spclocation"]);
                    sl.Add(spcname, spclocation); // key is the tablespace name, value is its location
                }
                return sl;
            }
            return new SortedList<string, string>();
        }
        catch (NpgsqlException e)
        {
            Kernel32.DebugLog(e.ToString());
            throw;
        }
        finally
        {
            if (reader != null)
            {
                reader.Close();
            }

            reader = null;
       }
    }

    /// <summary>
    ///  Lists all databases except templates, sorted by name.
    /// </summary>
    /// <returns></returns>
    public SortedList<string, PgDatabase> ListDatabases()
    {
        // Exclude templates
        return this.ListDatabases(false);
    }

    /// <summary>
    ///  Lists all databases including templates, sorted by name.
    /// </summary>
    /// <returns></returns>
    public SortedList<string, PgDatabase> ListAllDatabases()
    {
        // Include templates
        return this.ListDatabases(true);
    }

    /// <summary>
    /// This function returns a list of PgDatabase instances. A database in PostgreSQL is
    /// referenced to a tablespace. A tablespace is the remainder of a physical path into filesystem
    /// where PostgreSQL stores all it's data. This physical path is given as the argument
    /// tablespaceLocation parameter on creation. By default PostgreSQL uses a directory named base
    /// which is a child directory of where it is installed.
    ///
    /// This has changed. The template database (pg_global) should not be removed!
    /// https://www.postgresql.org/docs/9.6/static/manage-ag-templatedbs.html
    /// </summary>
    /// <param name="includeTemplates"></param>
    /// <returns>A SortedList containing all databases in this database cluster - all should use the
    /// same tablespace?</returns>
    private SortedList<string, PgDatabase> ListDatabases(bool includeTemplates)
    {
        NpgsqlDataReader reader = null;
        ReliableNpgsqlCommand command = null;
        try
        {
            string sql;
            if (this.PgFunctionExist("pg_tablespace_location", "postgres"))
            {
                sql = Properties.Resources.Select_PgDatabases_9_2;
            }
            else
            {
                sql = Properties.Resources.Select_PgDatabases;
            }
            if (!includeTemplates)
            {
                // Appended to the resource query, so that query must end inside a WHERE clause.
                sql += " AND db.datistemplate = 'f'";
            }
            command = this._connection.CreateDbCommand(sql);
            reader = command.ExecuteReader();
            return ReadDatabases(reader, this);
        }
        catch (NpgsqlException e)
        {
            Kernel32.DebugLog(e.ToString());
            return new SortedList<string, PgDatabase>();
        }
        // ReSharper disable once RedundantCatchClause
        catch (DecoderFallbackException e)
        {
            // Indication of Linux PostgreSQL server installation using other locale/encoding ie. utf-8 instead of sv_SE.UTF-8
            Kernel32.DebugLog(e.ToString());
            throw;
        }
        finally
        {
            if (reader != null)
            {
                reader.Close();
            }

            reader = null;
            command?.Dispose();
        }
    }

    /// <summary>
    /// This function tries to find a template database with PostGIS 2 installed. If more than one
    /// template database is found it will always try to select the one with highest version of
    /// PostGIS.
    /// </summary>
    /// <returns></returns>
    public string GetPostGisTemplateName(bool allowCreation = false)
    {
        // The chosen template name is cached in a static field, so every manager in the process
        // reuses the first result, even when it connects to another server.
        if (!string.IsNullOrWhiteSpace(_postgisDBName))
        {
            return _postgisDBName;
        }

        var slPostgisDatabases = new SortedList<string, double>();
        var slDatabases = this.ListAllDatabases();

        var csBuilder = new NpgsqlConnectionStringBuilder(this._connection.ConnectionString);
        csBuilder.Pooling = false;
        csBuilder.PersistSecurityInfo = true;
        Kernel32.DebugLog("csBuilder.Encoding: {0}", csBuilder.Encoding);

        ReliableNpgsqlConnection otherConnection = null;

        // Remove irrelevat system databases to avoid access rights problem
        if (slDatabases.ContainsKey("template0"))
        {
            slDatabases.Remove("template0");
        }
        if (slDatabases.ContainsKey("template1"))
        {
            slDatabases.Remove("template1");
        }
        if (slDatabases.ContainsKey("postgres"))
        {
            slDatabases.Remove("postgres");
        }

        // index only advances when the current database is kept. Removing an entry shifts the next
        // key into the same index.
        int index = 0;
        while (index < slDatabases.Count)
        {
            var dbName = slDatabases.Keys[index];
            if (string.Compare(slDatabases[dbName].TableSpace.Name, "pg_default",
                    StringComparison.OrdinalIgnoreCase) != 0)
            {
                // Remove databases that do not use pg_default tablespace
                slDatabases.Remove(dbName);
            }
            else
            {
                ReliableNpgsqlCommand command = null;
                NpgsqlDataReader reader = null;
                try
                {
                    // A single secondary connection with pooling turned off is opened once and
                    // then switched between databases. This avoids opening a new connection for
                    // every candidate.
                    if (otherConnection == null)
                    {
                        csBuilder.Database = dbName;
                        var ops = new DatabaseRetryPolicy(5, 5);
                        otherConnection = new ReliableNpgsqlConnection(csBuilder.ConnectionString, ops);
                        otherConnection.Open();
                    }
                    else
                    {
                        otherConnection.ChangeDatabase(dbName);
                    }

                    SortedList<string, PgTable> slTables;
                    try
                    {
                        const string sql = "SELECT * FROM information_schema.tables WHERE table_type <> 'VIEW' AND table_schema NOT IN('information_schema', 'pg_catalog', 'topology');";
                        command = otherConnection.CreateDbCommand(sql);
                        reader = command.ExecuteReader();
                        slTables = ReadTables(reader);
                        reader.Close();
                    }
                    catch (Exception)
                    {
                        // Database may not contain postgis_version() function
                        slTables = new SortedList<string, PgTable>();
                    }

                    // A database counts as a PostGIS candidate only when it has a spatial_ref_sys
                    // table and a postgis_version function.
                    var isPostgisDatabase = false;
                    if (slTables.ContainsKey("spatial_ref_sys") &&
                        this.PgFunctionExist(otherConnection, "postgis_version"))
                    {
                        command = otherConnection.CreateDbCommand("SELECT postgis_version()");
                        reader = command.ExecuteReader();
                        if (reader.Read())
                        {
                            string strPostgisVersion =
                                Convert.ToString(reader["postgis_version"], CultureInfo.InvariantCulture);
                            // postgis_version() text starts with a version followed by a space.
                            // For example, "3.1 USE_GEOS=1 ..." gives 3.1. A value with no space
                            // would make IndexOf return -1 and Substring throw.
                            int idx = strPostgisVersion.IndexOf(' ');
                            double postgisVersion = double.Parse(strPostgisVersion.Substring(0, idx),
                                CultureInfo.InvariantCulture);

                            slPostgisDatabases.Add(dbName, postgisVersion);
                            isPostgisDatabase = true;
                        }
                        reader.Close();
                    }

                    if (!isPostgisDatabase)
                    {
                        slDatabases.Remove(dbName);
                    }
                    else
                    {
                        index++;
                    }
                }
                catch (NpgsqlException e)
                {
                    Kernel32.DebugLog(e.ToString());
                    // Any server error while probing a single database aborts the whole search
                    // with null, not an empty string. The secondary connection is left open on
                    // this path.
                    return null; // Return with failure
                }
                finally
                {
                    // Reuse connection
                    if (reader != null && !reader.IsClosed)
                    {
                        reader.Close();
                    }
                    command?.Dispose();
                }
            }
        }

        if (otherConnection != null)
        {
            otherConnection.Close();
        }

        if (slPostgisDatabases.Count == 0)
        {
            // When creation is allowed, a database named intrasis_postgis_template is created with
            // the postgis extension. The method then calls itself without allowCreation, so the
            // recursion happens at most once. This switches this manager's current database as a
            // side effect.
            if (allowCreation)
            {
                // Fallback: create a new PostGIS template database
                this.ExecuteScalar(
                    "CREATE DATABASE intrasis_postgis_template;");
                this.Database = "intrasis_postgis_template";
                    // Now change the current database to the new one, so the next question/task concern the new database (which is an empty database except the publuc schema)
                this.ExecuteScalar(
                    "CREATE EXTENSION postgis;"); // Now, turn the empty database into a PostGIS database
                return this.GetPostGisTemplateName(); // Recursively reinvoke this method to use the new temporary database
            }
            else
            {
                return string.Empty;
            }
        }
        else
        {
            if (slPostgisDatabases.Count == 1)
            {
                _postgisDBName = slPostgisDatabases.Keys.First();
            }
            else
            {
                // Select the latest one
                double version = 0;
                foreach (var kvp in slPostgisDatabases)
                {
                    if (kvp.Value > version)
                    {
                        version = kvp.Value;
                        _postgisDBName = kvp.Key;
                    }
                    else if (kvp.Value == version && _postgisDBName.Length < kvp.Key.Length)
                    {
                        _postgisDBName = kvp.Key;
                    }
                }
            }

            return _postgisDBName;
        }
    }

    /// <summary>
    /// Returns the version of PostGIS when PostGIS is installed
    /// </summary>
    public Version GetPostGisVersion()
    {
        // The scalar is parsed only when it is a string. A NULL or any other type yields null.
        if (ExecuteScalar("select postgis_full_version();") is string fullVersion)
        {
            // Example: "POSTGIS="3.1.0 3.1.0" [EXTENSION] PGSQL="130" GEOS="3.9.0-CAPI-1.16.2" PROJ="7.2.1" TOPOLOGY RASTER" ...
            var parts = fullVersion.Split(' ');
            foreach (var part in parts)
            {
                var details = part.Split('=');
                if (details.Length == 2 && details[0] == "POSTGIS")
                {
                    return new Version(details[1].Replace("\"", ""));
                }
            }
        }

        return null;
    }

    public string GetHostedOn()
    {
        if (this._connection?.State != ConnectionState.Open)
        {
            return null;
        }

        // The first word after " on " in version() is taken as the host platform, for example
        // "x86_64-pc-linux-gnu". IsHostedOnWindows and IsHostedOnLinux search this text without
        // regard to case.
        return this.ExecuteScalar("SELECT regexp_replace(version(), '^.* on ([^ ]+).*$','\\1');") as string;
    }

    /// <summary>
    /// Lists all Spatial References Systems sorted by spatial reference number.
    /// </summary>
    public SortedList<int, SpatialSystem> ListSpatialSystems(bool sridInName = false)
    {
        NpgsqlDataReader reader = null;
        try
        {
            // Use filter mainly for 9.2 version. Newer versions exclude vertical systems automatically.
            reader = this._connection
                .CreateDbCommand("SELECT * FROM spatial_ref_sys WHERE srtext NOT like 'VERT_CS%' AND srtext <> '';")
                .ExecuteReader();
            return ReadSpatialSystems(reader, sridInName);
        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
            return new SortedList<int, SpatialSystem>();
        }
        finally
        {
            if (reader != null)
            {
                reader.Close();
            }
        }
    }

    /// <summary>
    /// Lists all Height Systems sorted by height reference number.
    /// </summary>
    /// <returns></returns>
    public SortedList<int, HeightSystem> ListHeightSystems()
    {
        NpgsqlDataReader reader = null;
        try
        {
            var command = this._connection.CreateDbCommand("SELECT * FROM spatial_ref_sys WHERE srtext like 'VERT_CS%'");
            reader = command.ExecuteReader();
            var itemList = ReadHeightSystems(reader);
            if (itemList.Count == 0)
            {
                // Fallback on ancient deprecated database
                var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var sqliteDbPath = path != null ? Path.Combine(path, "Data", "HeightSystems.db3") : "";
                if (File.Exists(sqliteDbPath))
                {
                    var sQLiteDataAccess = new SQLiteDataAccess(sqliteDbPath, true);
                    itemList = ReadHeightSystems(
                        sQLiteDataAccess.ExecuteReader(command.CommandText), true);
                }
            }

            // Add missing system id-s         
            itemList.TryAdd(5615, new HeightSystem(5615, "RH00", "Rikets Höjdsystem 1900"));
            itemList.TryAdd(5718, new HeightSystem(5718, "RH70", "Rikets Höjdsystem 1970"));
            itemList.TryAdd(5613, new HeightSystem(5613, "RH2000", "Rikets Höjdsystem 2000"));
            itemList.TryAdd(5799, new HeightSystem(5799, "DVR90", "Dansk Vertical Reference 1990"));
            itemList.TryAdd(5776, new HeightSystem(5776, "NN54", "Norway Normal Nul 1954"));
            itemList.TryAdd(5941, new HeightSystem(5941, "NN2000", "Norway Normal Null 2000"));
            itemList.TryAdd(5746, new HeightSystem(5746, "Stornoway"));
            itemList.TryAdd(5709, new HeightSystem(5709, "NAP height"));

            return itemList;
        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
            throw;
        }
        finally
        {
            if (reader != null)
            {
                reader.Close();
            }
        }
    }

    /// <summary>
    /// Lists all Geograhical Systems sorted by spatial reference number.
    /// </summary>
    /// <returns></returns>
    public SortedList<int, SpatialSystem> ListGeographicsCoordinateSystems()
    {
        NpgsqlDataReader reader = null;
        try
        {
            reader = this._connection.CreateDbCommand("SELECT * FROM spatial_ref_sys WHERE srtext like 'GEOGCS%';")
                .ExecuteReader();
            return ReadSpatialSystems(reader);
        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
            throw;
        }
        finally
        {
            if (reader != null)
            {
                reader.Close();
            }
        }
    }

    public bool CreateConvertRtfFunctions()
    {
        try
        {
            var sql = Properties.Resources.Create_ConvertRtfFunctions;
            // IsHostedOnLinux always has a value, so the null-forgiving .Value does not throw.
            if (this.IsHostedOnLinux!.Value)
            {
                // Replace dll with so (ie unc_decoder.dll --> intrasis_pg.so)
                sql = sql.Replace("unc_decoder.dll", "intrasis_pg.so", StringComparison.OrdinalIgnoreCase);
            }

            var command = this._connection.CreateDbCommand(sql);
            command.ExecuteNonQuery();
            command.Dispose();

            return true;
        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
            return false;
        }
    }

    public bool CreateMakeRasterFunction()
    {
        try
        {
            var sql = Properties.Resources.Create_MakeRasterFunction;
            if (this.IsHostedOnLinux!.Value)
            {
                // Replace dll with so (ie unc_decoder.dll --> intrasis_pg.so)
                sql = sql.Replace("unc_decoder.dll", "intrasis_pg.so", StringComparison.OrdinalIgnoreCase);
            }

            var command = this._connection.CreateDbCommand(sql);
            command.ExecuteNonQuery();
            command.Dispose();

            return true;
        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
            return false;
        }
    }

    public bool UpdateLegacyDatabase()
    {
        try
        {
            var resource = Properties.Resources.UpdateLegacyDatabase;
            var command = this._connection.CreateDbCommand(resource);
            command.ExecuteNonQuery();
            command.Dispose();

            return true;
        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
            return false;
        }
    }

    public bool CreatePublicIdFunctions()
    {
        try
        {
            var command = this._connection.CreateDbCommand(Properties.Resources.CreateFunctions);
            command.ExecuteNonQuery();
            command.Dispose();

            return true;
        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
            return false;
        }
    }

    public DirectoryInfo CreateFolderTree(string siteDirectory, out DirectoryInfo dbDirInfo)
    {
        dbDirInfo = null;
        try
        {
            // Existing folders are reused, because CreateSubdirectory does not fail on existing
            // paths. The database folder is created through a helper that handles security.
            DirectoryInfo siteDir = new DirectoryInfo(siteDirectory);
            siteDir.CreateSubdirectory("Export");

            var dirInfo = siteDir.CreateSubdirectory("File data");
            dirInfo.CreateSubdirectory("Object");
            dirInfo.CreateSubdirectory("Raster");
            dirInfo.CreateSubdirectory("Survey");

            siteDir.CreateSubdirectory("Gisdata");

            siteDir.CreateSubdirectory("Import");
            dirInfo = siteDir.CreateSubdirectory("System");
            dirInfo.CreateSubdirectory("Backup");

            dbDirInfo = new DirectoryInfo(Path.Combine(dirInfo.FullName, "Database"));
            Functions.CreateSecureDatabaseFolder(dbDirInfo, true);

            siteDir.CreateSubdirectory("Temp");
            siteDir.CreateSubdirectory("Text");

            return siteDir;
        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// This function creates a tablespace with a certain name in a certain location.
    /// </summary>
    /// <param name="tableSpaceName"></param>
    /// <param name="location"></param>
    public void CreateTableSpace(string tableSpaceName, string location)
    {
        try
        {
            // Drop the tablespace first (it may already exist)
            if (!DropTableSpace(tableSpaceName, out var errorMessage, true) && !string.IsNullOrEmpty(errorMessage))
            {
                throw new Exception(errorMessage);
            }

            // Create the tablespace with a new name in the new location
            string sql = $"CREATE TABLESPACE \"{tableSpaceName?.Replace("\"", "\"\"")}\" LOCATION '{location?.Replace("'", "''")}';";
            var command = this._connection.CreateDbCommand(sql);
            command.ExecuteNonQuery();
            command.Dispose();
        }
        catch (Exception e)
        {
            Kernel32.DebugLog("CreateTableSpace(\"{0}\", \"{1}\") failed: {2}", tableSpaceName ?? "<null>", location ?? "<null>", e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Drop tablespace by name, returns true if successful
    /// </summary>
    /// <param name="tableSpaceName"></param>
    /// <param name="errorMessage"></param>
    /// <param name="verifyExist"></param>
    /// <returns></returns>
    public bool DropTableSpace(string tableSpaceName, out string errorMessage, bool verifyExist)
    {
        // Drop the tablespace first (it may already exist)
        errorMessage = string.Empty;
        try
        {
            // Without verifyExist, DROP is issued blindly and a missing tablespace shows up as
            // errorMessage. With it, DROP runs only after a row is found.
            var execute = !verifyExist;
            this.VerifyConnection(null, true);

            string sql;
            if (verifyExist)
            {
                sql = "SELECT * FROM pg_tablespace WHERE spcname = '" + tableSpaceName?.Replace("'", "''") + "'";
                var testCommand = this._connection.CreateDbCommand(sql);
                var result = testCommand.ExecuteScalar();
                testCommand.Dispose();
                if (result != DBNull.Value && result != null)
                {
                    execute = true;
                }
            }

            if (execute)
            {
                sql = "DROP TABLESPACE \"" + tableSpaceName?.Replace("\"", "\"\"") + "\";";
                var command = this._connection.CreateDbCommand(sql);
                command.ExecuteNonQuery();
                command.Dispose();
                return true;
            }

            return false;
        }
        catch (NpgsqlException e)
        {
            errorMessage = e.Message;
            Kernel32.DebugLog(e.ToString());
            return false;
        }
    }

    /// <summary>
    /// Creates a database with the name provide as dbName argument. The user privilege is
    /// determined by permissions set explicitly in the pg_hba.conf file. Use the supplied pg_hba.conf file to avoid otherwise permission failures.
    /// </summary>
    /// <param name="dbName"></param>
    /// <param name="tableSpace"></param>
    /// <param name="quoteTableNames"></param>
    public void CreateDatabase(string dbName, string tableSpace, bool quoteTableNames)
    {
        StringBuilder sql = new StringBuilder();
        try
        {
            sql.Append("CREATE DATABASE ");
            if (quoteTableNames)
            {
                sql.Append($"\"{dbName?.Replace("\"", "\"\"")}\"");
            }
            else
            {
                // Without quoting, the name is folded the way PostgreSQL folds unquoted names, so
                // later ChangeDatabase calls with the lower-case name match. The quoted form keeps
                // the case.
                sql.Append(QuoteFoldedIdentifier(dbName));
            }

            this.VerifyConnection(null, true);

            // In PostgreSQL version 9.1 and later, extension postgis can replace the PostGIS template database
            bool usePgExtension = this._connection.PostgreSqlVersion > new Version(9, 1, 0);

            Kernel32.DebugLog("PostgreSqlVersion: {0}, usePgExtension: {1}", this._connection.PostgreSqlVersion, usePgExtension);

            ReliableNpgsqlCommand command;
            if (!usePgExtension)
            {
                // Add template name from list located on SERVER!!!
                string template = GetPostGisTemplateName();
                if (!string.IsNullOrWhiteSpace(template))
                {
                    sql.Append($" TEMPLATE = \"{template.Replace("\"", "\"\"")}\"");
                }
            }

            // if tablespace is defined its name is put here
            if (!string.IsNullOrWhiteSpace(tableSpace))
            {
                // The TABLESPACE clause carries the terminating semicolon itself, so the else
                // branch only closes the statement.
                sql.Append($" TABLESPACE = \"{tableSpace.Replace("\"", "\"\"")}\";");
            }
            else
            {
                sql.Append(";");
            }

            // Create database
            command = this._connection.CreateDbCommand(sql.ToString());
            command.ExecuteNonQuery();


            if (usePgExtension)
            {
                // Change to new database
                var createdDbName = quoteTableNames ? dbName : QuoteFoldedIdentifier(dbName)[1..^1].Replace("\"\"", "\"");
                this._connection.ChangeDatabase(createdDbName);
                this.VerifyConnection(createdDbName, true); // Kolla att connection mot nya databasen fungerar med ny roll

                // Add PostGIS functions from extension
                command.CommandText = "CREATE EXTENSION IF NOT EXISTS postgis;";
                command.ExecuteNonQuery();

                // Add PostGIS topology from extension
                command.CommandText = "CREATE EXTENSION IF NOT EXISTS postgis_topology;";
                command.ExecuteNonQuery();

                var version = this.GetPostGisVersion();
                if (version != null)
                {
                    // postgis_raster is a separate extension only from PostGIS 3. Older major
                    // versions skip it.
                    if (version.Major == 3)
                    {
                        // Add PostGIS raster from extension
                        command.CommandText = "CREATE EXTENSION IF NOT EXISTS postgis_raster;";
                        command.ExecuteNonQuery();
                    }
                }
            }

            command.Dispose();
            command = null;
        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
            if (sql.Length > 0)
            {
                Kernel32.DebugLog($"SQL: {sql}");
            }
            throw;
        }
    }

    /// <summary>
    /// Creates a new user and gives it "create database" abilities too by means of the privilege
    /// CreateDb
    /// </summary>
    /// <param name="dbName"></param>
    public void CreateUserAndGrantDatabaseAccess(string dbName = null)
    {
        // Change to new database
        if (!string.IsNullOrEmpty(dbName))
        {
            this._connection.ChangeDatabase(dbName);
        }

        try
        {
            // Make sure connection is working
            this.VerifyConnection(dbName, true);

            var command = this._connection.CreateDbCommand(Properties.Resources.CreateUser);
            command.ExecuteNonQuery();
            command.Dispose();
        }
        catch (Exception e)
        {
            Kernel32.DebugLog(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Add standard counters
    /// </summary>
    /// <param name="slCounterStartValues"></param>
    public void AddCounters(SortedList<string, int> slCounterStartValues)
    {
        foreach (string key in slCounterStartValues.Keys)
        {
            int value = slCounterStartValues[key];
            this.ExecuteNonQuery("CREATE SEQUENCE {0} START {1};", QuoteFoldedIdentifier(key), value);
        }
    }

    /// <summary>
    /// Updates existing counters
    /// </summary>
    /// <param name="slCounterStartValues"></param>
    public void UpdateCounters(SortedList<string, int> slCounterStartValues)
    {
        foreach (string key in slCounterStartValues.Keys)
        {
            int value = slCounterStartValues[key];
            this.SetCounter(key, value);
        }
    }

    /// <summary>
    /// The counter name is lower-cased and quoted, so it matches a sequence created by AddCounters
    /// under the same key.
    /// </summary>
    public void SetCounter(string counterName, int startValue)
    {
        this.ExecuteNonQuery("ALTER SEQUENCE {0} RESTART WITH {1}", QuoteFoldedIdentifier(counterName), startValue);
    }

    /// <summary>
    /// Quotes an identifier after folding only ASCII A to Z to lower case. This mirrors how
    /// PostgreSQL folds unquoted names, while still quoting so that other characters survive. For
    /// example, My"Seq becomes "my""seq". A null name becomes "".
    /// </summary>
    private static string QuoteFoldedIdentifier(string name)
    {
        var folded = new string((name ?? string.Empty).Select(c => c is >= 'A' and <= 'Z' ? char.ToLowerInvariant(c) : c).ToArray());
        return "\"" + folded.Replace("\"", "\"\"") + "\"";
    }

    /// <summary>
    /// This method is used to retrieve the counter start value for a specific table, the value is
    /// calculated upon the current maximum id value of the table
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="columnName"></param>
    /// <returns></returns>
    public int GetCounterStartValue(string tableName, string columnName)
    {
        // The next free value is MAX(column) + 1. For example, ids 1 to 41 give 42. An empty table
        // gives NULL, and then 1. A maximum of int.MaxValue would overflow here.
        object obj = this.ExecuteScalar("SELECT MAX(\"{0}\") FROM \"{1}\";", columnName?.Replace("\"", "\"\""), tableName?.Replace("\"", "\"\""));
        if (obj != DBNull.Value)
        {
            return Convert.ToInt32(obj) + 1;
        }

        return 1;
    }

    /// <summary>
    /// Create Tables
    /// </summary>
    public void CreateTables()
    {
        try
        {
            this.VerifyConnection(null, true);
            var command = this._connection.CreateDbCommand(Properties.Resources.CreateTables);
            command.ExecuteNonQuery();
            command.Dispose();
        }
        catch (NpgsqlException e)
        {
            Kernel32.DebugLog(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// The database will be modified in a state with problems with large imports where not all
    /// constraints and indexes are created. This is a modification to the ordinary state. Or an
    /// update to later versions.
    /// </summary>
    public void AddPrimaryKeys()
    {
        var command = this._connection.CreateDbCommand(Properties.Resources.AddPrimaryKeyConstraints);
        command.ExecuteNonQuery();
        command.Dispose();
    }

    /// <summary>
    /// The database will be modified in a state with problems with large imports where not all
    /// constraints and indexes are created. This is a modification to the ordinary state. Or an
    /// update to later versions.
    /// </summary>
    public void AddIndexes()
    {
        var command = this._connection.CreateDbCommand(Properties.Resources.CreateIndexes);
        command.ExecuteNonQuery();
        command.Dispose();
    }

    /// <summary>
    /// The database will be modified in a state with problems with large imports where not all
    /// constraints and indexes are created. This is a modification to the ordinary state. Or an
    /// update to later versions.
    /// </summary>
    public void AddForeignKeyConstraints()
    {
        try
        {
            var command = this._connection.CreateDbCommand(Properties.Resources.AddConstraints);
            command.ExecuteNonQuery();
            command.Dispose();
        }
        catch (NpgsqlException e)
        {
            Kernel32.DebugLog(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// This method will alter a table and change its primary key from id into metaId This method
    /// may be used when importing scheme-compatible tables from another Intrasis database with
    /// different content and whose primary key id-colum may contain duplicate id entries
    /// </summary>
    public void SurrogateKeyAsPrimary()
    {
        var command = this._connection.CreateDbCommand(Properties.Resources.SurrogateKeyAsPrimary);
        command.ExecuteNonQuery();
        command.CommandText = Properties.Resources.SurrogateKeyAsPrimary2;
        command.ExecuteNonQuery();
        command.Dispose();
    }

    /// <summary>
    /// Reads the system definitions of the database and rebuilds the system definition mapping.
    /// This function must be called on every database since the metaId/id mapping differ between
    /// the databases.
    /// </summary>
    public void UpdateSystDefs()
    {
        // On any error, the mapping is left as it stood at failure, possibly empty or partial, and
        // the error is only logged.
        try
        {
            this._slSysDefMapping = new SortedList<int, int>();

            NpgsqlDataReader reader =
                this._connection.CreateDbCommand("SELECT \"MetaId\", \"Name\" FROM \"Definition\" WHERE \"IsSystemDefinition\" = true")
                    .ExecuteReader();

            SortedList<string, int> slNameMetaIds = new SortedList<string, int>();
            while (reader.Read())
            {
                int metaId = reader.GetInt32(0);
                string name = reader.GetString(1);
                // Names are keyed in lower case, so FindSysDef matches without regard to case. Two
                // system definitions that differ only by case would make Add throw.
                slNameMetaIds.Add(name.ToLower(), metaId);
            }
            reader.Close();

            this.FindSysDef(slNameMetaIds, SystemDefinitions.ClassSystem, SystemDefinitions.ClassSystemMetaId);
            this.FindSysDef(slNameMetaIds, SystemDefinitions.ClassStaff, SystemDefinitions.ClassStaffMetaId);
            this.FindSysDef(slNameMetaIds, SystemDefinitions.ClassSite, SystemDefinitions.ClassSiteMetaId);
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog("Exception in UpdateSystDefs(): {0}", ex.ToString());
        }
    }

    /// <summary>
    /// This exposes the password to child processes such as pg_restore through the process
    /// environment. Pair it with ClearEnvironmentPgPassword.
    /// </summary>
    internal void SetEnvironmentPgPassword()
    {
        try
        {
            Environment.SetEnvironmentVariable("PGPASSWORD",this._connectionStringBuilder.Password);
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog("Exception in SetPgPassword(): {0}", ex.ToString());
        }
    }

    internal void ClearEnvironmentPgPassword()
    {
        try
        {
            Environment.SetEnvironmentVariable("PGPASSWORD", null);
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog("Exception in ClearEnvironmentPgPassword(): {0}", ex.ToString());
        }
    }

    public void InsertSystDefs(SortedList<int, int> slSysDefMapping)
    {
        try
        {
            // SysDefs is replaced as a whole. The delete and inserts are not wrapped in a
            // transaction here, so a failed insert leaves a partial table.
            this.ExecuteNonQuery("DELETE FROM \"SysDefs\";");

            var command = this._connection.CreateDbCommand("INSERT INTO \"SysDefs\" VALUES(@systemId, @metaId);");

            var systemIdPar = command.CreateParameter();
            systemIdPar.DbType = DbType.Int32;
            systemIdPar.ParameterName = "@systemId";
            systemIdPar.Direction = ParameterDirection.Input;
            command.Parameters.Add(systemIdPar);

            var metaIdPar = command.CreateParameter();
            metaIdPar.DbType = DbType.Int32;
            metaIdPar.ParameterName = "@metaId";
            metaIdPar.Direction = ParameterDirection.Input;
            command.Parameters.Add(metaIdPar);

            // One prepared command is reused, and only the parameter values change for each key.
            foreach (int id in slSysDefMapping.Keys)
            {
                systemIdPar.Value = id;
                metaIdPar.Value = slSysDefMapping[id];
                command.ExecuteNonQuery();
            }
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog("Exception in InsertSystDefs(): {0}", ex.ToString());
            throw;
        }
    }

    public static SortedList<int, int> ReadIdtoIdMapping(IDataReader reader)
    {
        SortedList<int, int> mapping = new SortedList<int, int>();
        while (reader.Read())
        {
            int key = reader.GetInt32(0);
            // Rows with a NULL value column are skipped, so the mapping only holds resolved pairs.
            // A duplicate key throws.
            if (!reader.IsDBNull(1))
            {
                int value = Convert.ToInt32(reader.GetValue(1));
                mapping.Add(key, value);
            }
        }
        reader.Close();

        return mapping;
    }

    internal HashSet<int> ReadHashSet(IDataReader reader)
    {
        HashSet<int> hashSet = new HashSet<int>();
        while (reader.Read())
        {
            int key = reader.GetInt32(0);
            hashSet.Add(key);
        }
        reader.Close();

        return hashSet;
    }

    public SortedList<int, int> LoadSystDefs()
    {
        SortedList<int, int> dlSysDef = new SortedList<int, int>();

        try
        {
            NpgsqlDataReader reader = this._connection.CreateDbCommand("SELECT \"SystemId\", \"MetaId\" FROM \"SysDefs\";")
                .ExecuteReader();
            while (reader.Read())
            {
                int systemId = reader.GetInt32(0);
                int metaId = reader.GetInt32(1);
                dlSysDef.Add(systemId, metaId);
            }

            reader.Close();
            return dlSysDef;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog("Exception in LoadSystDefs(): {0}", ex.ToString());
            throw;
        }
    }

    public Version GetPostgreSQLVersion()
    {
        if (this._connection?.State != ConnectionState.Open)
        {
            return null;
        }

        return this._connection.PostgreSqlVersion;
    }

    public static string FilterSiteDirectoryName(string siteDirName)
    {
        char[] findChars = {
            'å', 'ä', 'ö', 'Å', 'Ä', 'Ö', 'ø', 'Ø', 'Æ', 'æ', 'Â', 'â',
            'é', 'è', 'ê', 'ó', 'ò', 'ô'
        };
        char[] replaceChars = {
            'a', 'a', 'o', 'A', 'A', 'O', 'o', 'O', 'A', 'a', 'A', 'a',
            'e', 'e', 'e', 'o', 'o', 'o'
        };
        return Functions.ReplaceCharWithChar(siteDirName, findChars, replaceChars);
    }

    /// <summary>
    /// This static function tests the incoming input value as being a valid SRID. A valid SRID is
    /// within some range and is included in a large list of defined enum types. This comes from the
    /// PROJ library, spatial reference systems by the OGP and it is generated by the use of tool
    /// MakeSrEnumList located in the related project Intrasis.Core.Db.SRTextParser.
    /// </summary>
    /// <param name="srid"></param>
    /// <returns></returns>
    public static bool IsValidSpatialSystemSrid(int srid)
    {
        // A srid is valid when any of the generated horizontal enum types defines it. The list
        // must match GetEnumList.
        return Enum.IsDefined(typeof(EsriSrProjCsType), srid) ||
               Enum.IsDefined(typeof(EsriSrProjCs2Type), srid) ||
               Enum.IsDefined(typeof(EsriSrProjCs3Type), srid) ||
               Enum.IsDefined(typeof(EsriSrProjCs4Type), srid) ||
               Enum.IsDefined(typeof(EsriSrGeoCsType), srid);
    }

    /// <summary>
    /// This static function tests the incoming input value as being a valid SRID. A valid SRID is
    /// within some range and is included in a large list of defined enum types. This comes from the
    /// PROJ library, spatial reference systems by the OGP and it is generated by the use of tool
    /// MakeSrEnumList located in the related project Intrasis.Core.Db.SRTextParser.
    /// </summary>
    /// <param name="srid"></param>
    /// <returns></returns>
    public static bool IsValidHeightSystemSrid(int srid)
    {
        return Enum.IsDefined(typeof(EsriSrVerticalCsType), srid) ||
               Enum.IsDefined(typeof(EsriSrVerticalDatumType), srid);
    }

    /// <summary>
    /// Picks the pgBin folder for a server version. On Linux it asks pg_config. On other systems it
    /// scans the entry assembly folder for "pgBin_*" folders and returns the first one whose major
    /// version equals dbVersion.Major, falling back to the highest parseable version. It returns
    /// null when several folders exist but none of their names parse.
    /// </summary>
    public static string GetLocalPgBinDir(Version dbVersion)
    {
        // Locate pgBin first, there may be several pgBin folder with different versions. 
        // Apriori a correct match is better than an off match.
        if (OperatingSystem.IsLinux())
        {
            var result = GetLinuxPostgresInfo(LinuxPostgresDir.Bin);
            Logging.DebugLog("GetLocalPgBinDir(): " + result);
            return result ?? "";
        }
        else
        {
            var path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            if (path == null)
            {
                return "";
            }

            var matches = Directory.GetDirectories(path, "pgBin_*");
            if (matches.Length == 0)
            {
                // With no pgBin folder at all, the path returned is not checked for existence.
                return Path.Combine(path, @"pgBin_18");
            }

            // A single folder is returned without comparing its version to dbVersion.
            if (matches.Length == 1)
            {
                Kernel32.DebugLog($"GetLocalPgBinDir({dbVersion}): {matches[0]}");
                return matches[0];
            }

            string match = null;
            Version matchVersion = null;
            // Locate pgBin first, there may be several pgBin folder with different versions
            foreach (var dir in matches)
            {
                int index = dir.LastIndexOf("pgBin", StringComparison.Ordinal);
                // The folder suffix starts 6 characters after "pgBin", which skips "pgBin_". For
                // example, "...\pgBin_16" gives "16", which becomes "16.0" below so that
                // Version.TryParse accepts it.
                string version = dir.Substring(index + 6);
                // Version.TryParse needs at least major.minor, hence the ".0" suffix.
                if (!version.Contains('.'))
                {
                    version += ".0";
                }

                if (Version.TryParse(version, out var pgBinVersion))
                {
                    if (dbVersion.Major == pgBinVersion.Major)
                    {
                        // Best match found, if any
                        Kernel32.DebugLog($"GetLocalPgBinDir({dbVersion}): {dir}");
                        return dir;
                    }
                    else if ((matchVersion == null) || (matchVersion < pgBinVersion))
                    {
                        matchVersion = pgBinVersion;
                        match = dir;
                    }
                }
            }

            Kernel32.DebugLog($"GetLocalPgBinDir({dbVersion}): {match}");
            return match;
        }

    }

    /// <summary>
    /// Reduces pg_restore output to the lines worth showing. An empty result means nothing needs
    /// reporting. Lines are split on CRLF, CR or LF, and empty entries are dropped, so blank lines
    /// never reach the filters.
    /// </summary>
    public static string FilterPgRestoreMessages(string message)
    {
        List<string> lines = message.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();
        if (lines.Count == 0)
        {
            return "";
        }

        // Only an output whose first line ends with "Error while INITIALIZING:" takes the second
        // branch. Every other output goes through the line-by-line filter below.
        bool error = lines[0].Trim().EndsWith("Error while INITIALIZING:");
        // An output that starts with "Error while PROCESSING TOC:" and also carries the
        // ignored-errors warning is treated as fully successful, and the whole message is dropped.
        if (lines[0].Trim().EndsWith("Error while PROCESSING TOC:") && !error)
        {
            // ignore
            if (lines.Any(line => line.StartsWith("WARNING: errors ignored on restore:")))
            {
                return "";
            }
        }

        int i = 0;
        if (!error)
        {
            // The index only advances when a line is kept. After RemoveAt, the same index points
            // at the next line, so advancing then would skip one.
            while (i < lines.Count)
            {
                if (string.IsNullOrWhiteSpace(lines[i]))
                {
                    lines.RemoveAt(i);
                }
                else if (lines[i].Contains("role \"tester\" does not exist"))
                {
                    lines.RemoveAt(i);
                }
                else if (lines[i].Contains("GRANT SELECT,INSERT,REFERENCES,DELETE,TRIGGER,UPDATE ON TABLE public") && lines[i].EndsWith("TO intrasis;"))
                {
                    lines.RemoveAt(i);
                }
                else if (lines[i].StartsWith("GRANT SELECT ON TABLE public.") && lines[i].EndsWith("TO tester;"))
                {
                    lines.RemoveAt(i);
                }
                else if (lines[i].StartsWith("pg_restore: warning: errors ignored on restore:"))
                {
                    lines.RemoveAt(i);
                }
                // Test for "could not set default_table_access_method: ERROR: unrecognized configuration parameter "default_table_access_method"" because this problem could occur, but it's not of any interest 
                else
                {
                    int pos = lines[i].IndexOf("could not set default_table_access_method", StringComparison.Ordinal);
                    int pos2 = lines[i].IndexOf("default_table_access_method", StringComparison.Ordinal);
                    // The pos < pos2 test is always true when both are found, because the search
                    // for the shorter text finds the same occurrence. In effect, any line that
                    // contains "could not set default_table_access_method" is dropped.
                    if (pos != -1 && pos2 != -1 && pos < pos2)
                    {
                        // This is not a problem
                        lines.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }

            // Kept lines are joined with CRLF whatever line endings the input used.
            return string.Join("\r\n", lines);
        }
        else
        {
            // Dropping the header line means an output of only known messages comes out empty.
            lines.RemoveAt(0); // Remove the "Error while INITIALIZING:" line

            // New test will filter out known messages

            StringBuilder stringBuilder = new StringBuilder();
            HashSet<string> ignoreParameters = new HashSet<string>();
            ignoreParameters.Add("lock_timeout");
            ignoreParameters.Add("idle_in_transaction_session_timeout");
            ignoreParameters.Add("row_security");
            i = 0;
            bool skipLine = false;

            // This is a two-line state machine. A matching "unrecognized configuration parameter"
            // line sets skipLine, and the following line is then checked too. The pair is kept
            // only when that following line names none of the ignored parameters. When it is kept,
            // the previous line is written out again together with it.
            while (lines.Count > i)
            {
                string line = lines[i];
                if (skipLine)
                {
                    if (ignoreParameters.All(prm => !line.Contains(prm)))
                    {
                        // lines[i - 1] is the line that set skipLine, so it is re-emitted only
                        // when the pair turns out to be relevant.
                        stringBuilder.AppendLine(lines[i - 1]);
                        stringBuilder.AppendLine(line);
                    }

                    i++;
                    skipLine = false;
                }
                else if (line.Contains("unrecognized configuration parameter") && ignoreParameters.Any(prm => line.Contains("\"" + prm + "\"")))
                {
                    // previous line contains: could not set default_table_access_method:
                    // If that happen skip this and the next line (which contains: ERROR:  unrecognized configuration parameter "default_table_access_method")
                    skipLine = true;
                    i++;
                }
                // This warning isn't a problem
                else if (line.StartsWith("WARNING: errors ignored on restore:"))
                {
                    i++;
                }
                else
                {
                    stringBuilder.AppendLine(line);
                    i++;
                }
            }

            // If nothing but whitespace is left, the trimmed empty string is returned as the "all
            // o.k." signal. Otherwise the untrimmed text is returned, with a trailing newline from
            // AppendLine.
            message = stringBuilder.ToString().Trim();
            if (string.IsNullOrWhiteSpace(message))
            {
                // all o.k.
                return message;
            }

            return stringBuilder.ToString();
        }
    }

    public void MakeSystemDefinitions()
    {
        try
        {
            // Set IsSystemDefinition for Site
            // Set IsSystemDefinition for Staff
            // Set IsSystemDefinition for Systems

            var language = this.DetectTemplateLanguage();
            // The metaIds 1, 3 and 4 are tied to site, staff and system, and each is only marked
            // when its name matches the detected language.
            if (language == MetadataTemplateLanguage.English)
            {
                this.MakeSystemDefinition(1, SystemDefinitions.ClassSite);
            }
            else
            {
                this.MakeSystemDefinition(1, SystemDefinitions.ClassSite_SWE);
            }

            if (language == MetadataTemplateLanguage.English)
            {
                this.MakeSystemDefinition(3, SystemDefinitions.ClassStaff);
            }
            else
            {
                this.MakeSystemDefinition(3, SystemDefinitions.ClassStaff_SWE);
            }

            if (language == MetadataTemplateLanguage.English)
            {
                this.MakeSystemDefinition(4, SystemDefinitions.ClassSystem);
            }
            else
            {
                this.MakeSystemDefinition(4, SystemDefinitions.ClassSystem_SWE);
            }

        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            throw;
        }
    }

    public void TerminateAllBackendConnectionsToDatabase(string database)
    {
        try
        {
            // The pid column is called procpid before 9.2. Errors such as terminating this
            // connection's own backend are only logged.
            if (this._connection.PostgreSqlVersion.Major > 9 || (this._connection.PostgreSqlVersion.Major == 9 && this._connection.PostgreSqlVersion.Minor > 1))
            {
                // pg_terminate_backend(pg_stat_activity.pid) is new in version 9.2
                this.ExecuteNonQuery(
                    "SELECT pg_terminate_backend(pg_stat_activity.pid) FROM pg_stat_activity WHERE pg_stat_activity.datname = '{0}';",
                    database?.Replace("'", "''"));
            }
            else
            {
                // pg_terminate_backend(pg_stat_activity.pid)  = column pid was previously named procpid
                this.ExecuteNonQuery(
                    "SELECT pg_terminate_backend(pg_stat_activity.procpid) FROM pg_stat_activity WHERE pg_stat_activity.datname = '{0}';",
                    database?.Replace("'", "''"));
            }
        }
        catch (NpgsqlException e)
        {
            Kernel32.DebugLog(e.ToString());
        }
    }

    /// <summary>
    /// Gets the local datbase directory from a Unc directory
    /// </summary>
    /// <param name="uncDirectory"></param>
    /// <returns></returns>
    public string GetLocalDatabaseDirectoryFromUnc(string uncDirectory)
    {
        if (!this.PgFunctionExist("unc_to_local_path", "postgres"))
        {
            throw new ApplicationException("PostgreSQL function unc_to_local_path is missing, run db_update to install!");
        }

        object result = this.ExecuteScalar("select Cast(unc_to_local_path('{0}') as text);", uncDirectory?.Replace("'", "''"));
        if (result != null)
        {
            return result.ToString();
        }

        return null;
    }

    /// <summary>
    /// This method will answer if a function is installed on the database server.
    /// </summary>
    /// <param name="functionName">Specific Stored Procedure/Function to look for named in parameter functionName. It is given without parentheses and arguments.</param>
    /// <param name="database">If database exist, a new connection will be created. Otherwise the current connection will be used. Opening a new connection and closing is unneccesary expensive.</param>
    /// <returns></returns>
    public bool PgFunctionExist(string functionName, string database)
    {
        try
        {
            bool exist = false;

            NpgsqlConnectionStringBuilder csBuilder = new NpgsqlConnectionStringBuilder(this._connectionStringBuilder.ConnectionString);
            if (!string.IsNullOrWhiteSpace(database))
            {
                csBuilder.Database = database;
            }
            csBuilder.PersistSecurityInfo = true;

            // An open connection is always checked, whatever the database argument. A separate
            // connection to that database is only opened when the current one is not open.
            if (this._connection != null && this._connection.State == ConnectionState.Open)
            {
                exist = this.PgFunctionExist(this._connection, functionName);
            }
            else
            {
                var ops = new DatabaseRetryPolicy(5, 5);
                using ReliableNpgsqlConnection conn = new ReliableNpgsqlConnection(csBuilder.ConnectionString, ops);
                conn.Open();
                exist = this.PgFunctionExist(conn, functionName);
                conn.Close();
            }

            return exist;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            return false;
        }
    }

    /// <summary>
    /// First, single-point multipoints under the point definition are unwrapped to plain points.
    /// Then real multipoints under metaId 39 are moved to 38. Errors are only logged.
    /// </summary>
    public void FixMultipointGeoObjects()
    {
        // This function is meant to fix the changed MetaId 39 that is more like a multipoint. MetaId 39 <-- 38
        try
        {
            object result =
                this.ExecuteScalar("select \"MetaId\" from \"GeoObjectDef\" WHERE Lower(\"Type\") = 'point';");
            // An empty result means there is no point definition. A NULL value would make Convert
            // return 0.
            if (result == null)
            {
                return;
            }

            int pointMetaId = Convert.ToInt32(result);

            // Step 1 - Switch incorrect point to multipoints that are a single point
            this.ExecuteNonQuery(
                "update \"GeoObject\" set the_geom = ST_GeometryN(the_geom, 1) where \"MetaId\" = {0} and ST_GeometryType(the_geom) = 'ST_MultiPoint' and ST_NumGeometries(the_geom) = 1;",
                pointMetaId);

            // Step 2 - Update Metaid for multipoints acctually be more than a single point
            this.ExecuteNonQuery(
                "update \"GeoObject\" set \"MetaId\" = 38 where \"MetaId\" = 39 and ST_GeometryType(the_geom) = 'ST_MultiPoint' and ST_NumGeometries(the_geom) > 1;");
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }

    #region Private

    private static List<Type> GetEnumList()
    {
        return new List<Type>
        {
            typeof(EsriSrProjCsType),
            typeof(EsriSrProjCs2Type),
            typeof(EsriSrProjCs3Type),
            typeof(EsriSrProjCs4Type),
            typeof(EsriSrGeoCsType)
        };
    }

    protected bool PgFunctionExist(ReliableNpgsqlConnection connection, string functionName)
    {
        NpgsqlDataReader reader = null;
        bool exist;
        try
        {
            // Looks the name up in information_schema.routines of the connected database, so the
            // answer depends on which database the connection is on. Any row with that name,
            // regardless of arguments, counts.
            string sql =
                "select * from information_schema.routines where routine_name = '" + functionName?.Replace("'", "''") + "';";
            using (ReliableNpgsqlCommand command = connection.CreateDbCommand(sql))
            {
                reader = command.ExecuteReader();
                exist = reader.HasRows;
            }
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            return false;
        }
        finally
        {
            if (reader != null)
            {
                reader.Close();
            }
        }

        return exist;
    }

    public bool DeleteDatabaseAndFiles(string dbName, string siteDirectory, bool deleteFiles, out bool dbDeleted,
        out bool tablespaceDeleted, out string errorMessage)
    {
        bool status = true;
        dbDeleted = false;
        tablespaceDeleted = false;
        errorMessage = null;
        try
        {
            Kernel32.DebugLog("DeleteDatabaseAndFiles({0}, {1}, {2})", dbName, siteDirectory, deleteFiles);

            // The lists are read before the current connection is closed, because the drops below
            // need a separate connection to "postgres". PostgreSQL refuses to drop a database that
            // has connections.
            var slDatabases = this.ListDatabases();
            Kernel32.DebugLog($"DeleteDatabaseAndFiles() loaded {slDatabases.Count} databases");

            var slTables = this.ListTablespaces();
            Kernel32.DebugLog($"DeleteDatabaseAndFiles() loaded {slTables.Count} tablespaces");

            // Close current connection
            var connectionString = this._connection.ConnectionString;

            this._connection.Close();
            this._connection.Dispose();
            this._connection = null;

            // Create new administrative connection
            NpgsqlConnection.ClearAllPools();

            NpgsqlConnectionStringBuilder csBuilder =
                new NpgsqlConnectionStringBuilder(connectionString);
            csBuilder.Database = "postgres";
            csBuilder.PersistSecurityInfo = true;

            if (slDatabases.ContainsKey(dbName) || slTables.ContainsKey(dbName))
            {
                using (NpgsqlConnection connection =
                       new NpgsqlConnection(csBuilder.ConnectionString))
                {
                    // The password is cleared only in the logged string. The connection has
                    // already been built from the string that includes it.
                    csBuilder.Password = null;
                    Kernel32.DebugLog("Opening a NpgsqlConnection from DbManagerBase.DeleteDatabaseAndFiles to: " + csBuilder.ConnectionString);
                    connection.Open();
                    // Remove database
                    if (slDatabases.ContainsKey(dbName))
                    {
                        NpgsqlCommand command = new NpgsqlCommand($"DROP DATABASE \"{dbName.Replace("\"", "\"\"")}\"", connection);
                        command.ExecuteNonQuery();
                        dbDeleted = true;
                    }
                    else
                    {
                        Kernel32.DebugLog(
                            $"Failed to find database: {dbName} in result from call ListDatabases()");
                    }

                    // Remove tablespace
                    if (slTables.ContainsKey(dbName))
                    {
                        NpgsqlCommand command = new NpgsqlCommand($"DROP TABLESPACE \"{dbName.Replace("\"", "\"\"")}\"", connection);
                        command.ExecuteNonQuery();
                        tablespaceDeleted = true;
                    }
                    else
                    {
                        if (Functions.UseUserTablespaces())
                        {
                            Kernel32.DebugLog(
                                $"Failed to find tablespace for database: {dbName} in result from call ListTablespaces()");
                        }
                    }
                }
            }
            else
            {
                // Only when neither object is found is errorMessage set. A later file deletion
                // overwrites it.
                if (!slDatabases.ContainsKey(dbName))
                {
                    errorMessage = $"Failed to find database: {dbName} in result from call ListDatabases()";
                    Kernel32.DebugLog(errorMessage);
                }

                if (Functions.UseUserTablespaces() && !slTables.ContainsKey(dbName))
                {
                    errorMessage = $"Failed to find tablespace for database: {dbName} in result from call ListTablespaces()";
                    Kernel32.DebugLog(errorMessage);
                }
            }

            if (deleteFiles)
            {
                DirectoryInfo dir = new DirectoryInfo(siteDirectory);
                if (dir.Exists)
                {
                    // Delete all files and the Site folder itself
                    status = DeleteDirectoryAndFiles(dir, out errorMessage);
                }
            }
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog("Exception in DeleteDatabaseAndFiles() {0}", ex.ToString());
            throw;
        }

        return status;
    }

    /// <summary>
    /// Deletes a directory tree bottom-up and keeps going past failures. Here status means "a
    /// failure happened", and the method returns true only when everything was removed.
    /// errorMessage holds the last failure.
    /// </summary>
    private static bool DeleteDirectoryAndFiles(DirectoryInfo directoryInfo, out string errorMessage)
    {
        errorMessage = null;
        bool status = false;
        foreach (DirectoryInfo dirInfo in directoryInfo.GetDirectories())
        {
            try
            {
                // Delete sub-directories recursively
                if (!DeleteDirectoryAndFiles(dirInfo, out errorMessage))
                {
                    status = true;
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                errorMessage = ex.Message;
                status = true;
            }
        }

        // Delete all files
        foreach (FileInfo fileInfo in directoryInfo.GetFiles())
        {
            try
            {
                fileInfo.Delete();
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                errorMessage = ex.Message;
                status = true;
            }
        }

        // Delete directory and all sub-directories
        if (status)
        {
            return false;
        }

        try
        {
            directoryInfo.Delete(true);
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            errorMessage = ex.Message;
            status = true;
        }

        return !status;
    }

    public static HashSet<int> DumpEnumCounts()
    {
        var enumList = GetEnumList();
        return UtilFunctions.DumpEnumCounts(enumList);
    }

    public static Type GetEnumWithValue(int srid)
    {
        var enumList = GetEnumList();
        foreach (var enumType in enumList)
        {
            if (Enum.IsDefined(enumType, srid))
            {
                return enumType;
            }
        }

        return null;
    }

    #endregion

    #region Helpers

    private void MakeSystemDefinition(int metaId, string name)
    {
        this.ExecuteNonQuery("UPDATE \"Definition\" SET \"IsSystemDefinition\" = true WHERE \"MetaId\" = {0} AND \"Name\" = '{1}'",
            metaId, name?.Replace("'", "''"));
    }

    /// <summary>
    /// The language is inferred from the name of the site class definition. Anything other than the
    /// English name, including a missing row, counts as Swedish.
    /// </summary>
    protected MetadataTemplateLanguage DetectTemplateLanguage()
    {
        try
        {
            string className = this.ExecuteScalar("SELECT \"Name\" FROM \"Definition\" WHERE \"MetaId\" = {0}",
                SystemDefinitions.ClassSiteMetaId) as string;
            if (className != null &&
                className.ToLower() == SystemDefinitions.ClassSite.ToLower())
            {
                return MetadataTemplateLanguage.English;
            }
            else
            {
                return MetadataTemplateLanguage.Swedish;
            }
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog("Exception in DetectTemplateLanguage(): {0}", ex.ToString());
            throw;
        }
    }

    private void FindSysDef(SortedList<string, int> slNameMetaIds, string name, int metaId)
    {
        // A name that is not found is simply left out of the mapping. A metaId that is already
        // present makes Add throw.
        if (slNameMetaIds.ContainsKey(name.ToLower()))
        {
            this._slSysDefMapping.Add(metaId, slNameMetaIds[name.ToLower()]);
        }
    }

    private SortedList<string, PgTable> ReadTables(NpgsqlDataReader reader)
    {
        SortedList<string, PgTable> slTbl = new SortedList<string, PgTable>();
        while (reader.Read())
        {
            var name = Convert.ToString(reader["table_name"]);
            PgTable tbl = new PgTable(this, name);
            tbl.Schema = Convert.ToString(reader["table_schema"]);
            slTbl.Add(tbl.Name, tbl);
        }

        return slTbl;
    }

    public static SortedList<string, PgDatabase> ReadDatabases(NpgsqlDataReader reader, DbManagerBase dbMgr, bool rethrowDecoderFallbackException = false)
    {
        SortedList<string, PgDatabase> slDatabases = new SortedList<string, PgDatabase>();
        if (reader.HasRows)
        {
            int idxDbOid = reader.GetOrdinal("db_oid");
            int idxDatName = reader.GetOrdinal("datname");
            int idxDatCollate = reader.GetOrdinal("datcollate");
            int idxDatCType = reader.GetOrdinal("datctype");
            int idxDatIsTemplate = reader.GetOrdinal("datistemplate");

            int idxTsOid = reader.GetOrdinal("ts_oid");
            int idxTsName = reader.GetOrdinal("spcname");
            int idxTsLocation = reader.GetOrdinal("spclocation");

            while (reader.Read())
            {
                PgDatabase db = new PgDatabase(dbMgr);
                try
                {
                    db.Oid = Convert.ToInt64(reader.GetValue(idxDbOid));
                    db.Name = reader.GetString(idxDatName);
                    db.Collation = reader.GetString(idxDatCollate);
                    db.CharacterType = reader.GetString(idxDatCType);
                    db.IsTemplate = reader.GetBoolean(idxDatIsTemplate);

                    db.TableSpace = new PgTableSpace();
                    db.TableSpace.Oid = Convert.ToInt64(reader.GetValue(idxTsOid));
                    db.TableSpace.Name = reader.GetString(idxTsName);
                    // A location that cannot be decoded throws DecoderFallbackException. That
                    // database is then skipped unless rethrow is requested.
                    db.TableSpace.Location = reader.GetString(idxTsLocation);

                    slDatabases.Add(db.Name, db);
                }
                catch (DecoderFallbackException ex)
                {
                    // Indication of non-UTF8 database in spclocation column
                    if (rethrowDecoderFallbackException)
                    {
                        throw;
                    }
                    else
                    {
                        Kernel32.DebugLog(ex.ToString());
                    }
                }
                catch (Exception ex)
                {
                    Kernel32.DebugLog(ex.ToString());
                }
            }
        }

        return slDatabases;
    }

    private static SortedList<int, SpatialSystem> ReadSpatialSystems(NpgsqlDataReader reader, bool sridInName = false)
    {
        SortedList<int, SpatialSystem> dlSpatialSystem = new SortedList<int, SpatialSystem>();
        if (reader.HasRows)
        {
            int colSrid = reader.GetOrdinal("Srid");
            int colAuthName = reader.GetOrdinal("auth_name");
            int colAuthSrid = reader.GetOrdinal("auth_srid");
            int colSrText = reader.GetOrdinal("srtext");
            int colProj4Text = reader.GetOrdinal("proj4text");

            while (reader.Read())
            {
                int srid = reader.GetInt32(colSrid);

                SpatialSystem spatialSystem = new SpatialSystem();
                spatialSystem.Srid = srid;
                spatialSystem.AuthName = reader.GetString(colAuthName);
                spatialSystem.AuthSrid = reader.GetInt32(colAuthSrid);
                spatialSystem.SrText = reader.GetString(colSrText);
                spatialSystem.Proj4Text = reader.GetString(colProj4Text);
                dlSpatialSystem.Add(spatialSystem.Srid, spatialSystem);
            }
        }

        return dlSpatialSystem;
    }

    private static SortedList<int, HeightSystem> ReadHeightSystems(DbDataReader reader, bool skipValidation = false)
    {
        SortedList<int, HeightSystem> dlHeightSystem = new SortedList<int, HeightSystem>();
        if (reader.HasRows)
        {
            int colSrid = reader.GetOrdinal("Srid");
            int colAuthName = reader.GetOrdinal("auth_name");
            int colAuthSrid = reader.GetOrdinal("auth_srid");
            int colSrText = reader.GetOrdinal("srtext");
            int colProj4Text = reader.GetOrdinal("proj4text");
            int colDescription = Enumerable.Range(0, reader.FieldCount)
                .FirstOrDefault(i => string.Equals(reader.GetName(i), "description", StringComparison.OrdinalIgnoreCase), -1);

            while (reader.Read())
            {
                // When auth_srid is a known vertical system, it becomes the key instead of the
                // table srid. Otherwise the row is kept only when the srid is itself valid, or
                // when validation is skipped for the SQLite fallback.
                int srid = reader.GetInt32(colSrid);
                int systemId = reader.GetInt32(colAuthSrid);
                if (IsValidHeightSystemSrid(systemId))
                {
                    // Use serial numbers as Id instead of Esri numbers
                    srid = systemId;
                }

                if (skipValidation || IsValidHeightSystemSrid(srid))
                {
                    HeightSystem heightSystem = new HeightSystem();
                    heightSystem.Srid = srid;
                    heightSystem.AuthName = reader.GetString(colAuthName);
                    heightSystem.AuthSrid = reader.GetInt32(colAuthSrid);
                    heightSystem.SrText = reader.GetString(colSrText);
                    heightSystem.Proj4Text = reader.GetString(colProj4Text);
                    if (colDescription != -1)
                    {
                        heightSystem.Description = ReadNullableString(reader, colDescription);
                    }

                    // Two rows that map to the same key make Add throw.
                    dlHeightSystem.Add(heightSystem.Srid, heightSystem);
                }
            }
        }

        return dlHeightSystem;
    }

    /// <summary>
    /// Returns null both for NULL and for text that cannot be decoded.
    /// </summary>
    protected static string ReadNullableString(DbDataReader reader, int index)
    {
        try
        {
            if (!reader.IsDBNull(index))
            {
                return reader.GetString(index);
            }
        }
        catch (DecoderFallbackException)
        {
            // ignore
        }

        return null;
    }

    public static string GetLinuxPostgresInfo(LinuxPostgresDir dir)
    {
        try
        {
            var arg = dir switch
            {
                LinuxPostgresDir.Bin => "--bindir",
                LinuxPostgresDir.Lib => "--libdir",
                LinuxPostgresDir.PkgLib => "--pkglibdir",
                LinuxPostgresDir.Locale => "--locale",
                _ => "--bindir"
            };

            using var process = Process.Start(new ProcessStartInfo
            {
                FileName = "pg_config", 
                Arguments = arg,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            });

            if (process == null)
            {
                return string.Empty;
            }
            // Output is read fully before WaitForExit so that a full pipe cannot block the
            // process. Any failure or non-zero exit gives an empty string, and stderr is not read.
            string output = process.StandardOutput.ReadToEnd().Trim();
            process.WaitForExit();
            return process.ExitCode == 0 ? output : string.Empty;
        }
        catch
        {
            return string.Empty;
        }
    }

    #endregion

    /// <summary>
    /// A database counts as a Zentafen database when its public schema has more than 31 tables and
    /// includes "GeoObject".
    /// </summary>
    public static string SELECT_VALID_ZENTAFEN = @"SELECT CASE WHEN (SELECT count(*) FROM pg_tables where schemaname = 'public') > 31 AND EXISTS(select  * from pg_tables where schemaname = 'public' AND tablename = 'GeoObject') THEN 'Zentafen DB' ELSE 'Not Zentafen' END AS ""Db Type""";
}
