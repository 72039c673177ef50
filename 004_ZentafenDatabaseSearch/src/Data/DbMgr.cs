/*
 * Runs one SQL text against many PostgreSQL databases of a server and merges the answers into a
 * single table. MulitDbExecute queues one QueryDb per database on a DbThreadPool. Each worker
 * looks up its own DbMgr, which AssignWorkerThread registered under the managed thread id as a
 * clone of the initial connection, and calls Execute. Execute switches that connection to the
 * target database and tags every row with the database name and site location. Results, errors and
 * maximum string lengths are gathered in instance fields under a lock, while a counter and a
 * ManualResetEvent tell the waiting caller when all workers are done; Init must run before the
 * static registry is used.
 */
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.Map;
using Zentafen.SystemUtils;
using Zentafen.UIBase;

using Npgsql;
using NpgsqlTypes;

using System;

using System.Collections.Generic;

using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;

using System.Threading;

namespace Zentafen.DatabaseSearch.Data;

public class DbMgr : DbManagerBase
{
    /// <summary>
    /// Set true only by the string constructor when asked; only such an instance can become the
    /// initial DbMgr in that constructor.
    /// </summary>
    public bool IsUIThreadConnection { get; internal set; }

    /// <summary>
    /// The first DbMgr created, or the one MakeInitialDbMgr picks; AssignWorkerThread clones it for
    /// every worker thread. The new modifier hides a base-class member of the same name, so this
    /// field and the base one are separate values.
    /// </summary>
    static new DbMgr _initialDbMgr;
    /// <summary>
    /// Host and port of the current connection joined by a colon, e.g. host db1 with port 5432
    /// gives db1:5432.
    /// </summary>
    public string ServerAndPort { get { return _connection.Host + ":" + _connection.Port; } }

    /// <summary>
    /// Per-thread connections keyed by managed thread id; it is also the lock object for the static
    /// methods that touch it, so Init must have created it first.
    /// </summary>
    static SortedList<int, DbMgr> _slDbMgrs;
    /// <summary>
    /// Connections held in reserve; ClearConnections closes and empties it under its own lock.
    /// </summary>
    static Stack<DbMgr> _stFreeDbMgrs;
    /// <summary>
    /// Off by default; when on, CheckThread logs each call made from a thread other than the owner.
    /// </summary>
    public static bool ThreadCheckEnabled = false;

    /// <summary>
    /// Outstanding QueryDb calls of the running MulitDbExecute; changed with Interlocked, and the
    /// worker that brings it to zero sets _queryDoneEvent.
    /// </summary>
    private int _dbQueryCount;
    /// <summary>
    /// This field and the three result lists below hold the state of one MulitDbExecute call and
    /// are reset at its start, so one DbMgr must not run two such calls at once.
    /// </summary>
    private string _sql;
    /// <summary>
    /// Result table per database name, with null for a failed query; locking it also guards
    /// _slMaxLengths and _slErrors.
    /// </summary>
    private SortedList<string, DataTable> _slResults;
    private SortedList<int, int> _slMaxLengths;
    private SortedList<string, string> _slErrors;
    /// <summary>
    /// Created unsignalled; set by the worker that finishes last and again in MulitDbExecute's
    /// finally.
    /// </summary>
    private readonly ManualResetEvent _queryDoneEvent;
    private DataTable _resultTable;
    /// <summary>
    /// Databases that DetectZentafenDatabases rejected, rebuilt on each of its calls.
    /// </summary>
    private SortedList<string, PgDatabase> _slNoneZentafenDbs;

    public PgDatabase PgDatabase { get; internal set; }

    /// <summary>
    /// The first DbMgr built from a builder becomes the initial one, and the creating thread
    /// becomes the owner.
    /// </summary>
    public DbMgr(NpgsqlConnectionStringBuilder connectionStringBuilder)
        : base(connectionStringBuilder)
    {
        Log("DbMgr(connectionStringBuilder)");

        if (_initialDbMgr == null)
        {
            _initialDbMgr = this;
        }

        _queryDoneEvent = new ManualResetEvent(false);

        _ownerThreadId = Thread.CurrentThread.ManagedThreadId;
    }

    /// <summary>
    /// Only an instance created with isUIThreadConnection true can become the initial DbMgr here,
    /// so clones, which pass false, never take that role.
    /// </summary>
    public DbMgr(string connectionString, bool isUIThreadConnection = false)
        : base(connectionString)
    {
        Log($"DbMgr(connectionString: {connectionString}) ProcessID: {_connection.ProcessID}");

        if (_initialDbMgr == null && isUIThreadConnection)
        {
            _initialDbMgr = this;
        }

        _queryDoneEvent = new ManualResetEvent(false);
        IsUIThreadConnection = isUIThreadConnection;
        _ownerThreadId = Thread.CurrentThread.ManagedThreadId;
    }

    /// <summary>
    /// Like the builder constructor: the first instance becomes the initial DbMgr, and the creating
    /// thread owns it.
    /// </summary>
    public DbMgr(ReliableNpgsqlConnection connection) : base(connection)
    {
        Log("DbMgr(connection)");

        if (_initialDbMgr == null)
        {
            _initialDbMgr = this;
        }

        _queryDoneEvent = new ManualResetEvent(false);
        _ownerThreadId = Thread.CurrentThread.ManagedThreadId;
    }

    private int _ownerThreadId;
    public int OwnerThreadId
    {
        get { return _ownerThreadId; }
        private set { _ownerThreadId = value; }
    }

    public DataTable MulitDbExecute2(List<string> dbNames, string sql)
    {
        _resultTable = null;
        
        return _resultTable;
    }

    /// <summary>
    /// Only logs a mismatch; the call goes on either way.
    /// </summary>
    private void CheckThread()
    {
        if (ThreadCheckEnabled && OwnerThreadId != Thread.CurrentThread.ManagedThreadId)
        {
            Kernel32.DebugLog("Thread mismatch!");
        }
    }

    /// <summary>
    /// Moves ownership to the calling thread and logs the move; does nothing when the caller
    /// already owns the connection.
    /// </summary>
    private void ChangeThreadId(string location = null)
    {
        if (OwnerThreadId == Thread.CurrentThread.ManagedThreadId)
        {
            return;
        }

        Log($"ChangeThreadId({location ?? ""}) from {OwnerThreadId} to {Thread.CurrentThread.ManagedThreadId}");
        _ownerThreadId = Thread.CurrentThread.ManagedThreadId;
    }

    /// <summary>
    /// Prefix that Execute puts after the first word of a statement without DISTINCT, turning it
    /// into SELECT DISTINCT with two literal columns; {0} and {1} are later filled with the
    /// database name and site location.
    /// </summary>
    private static string InsertStaticSql = "DISTINCT '{0}' as \"Database\", '{1}' as \"Location\", ";
    /// <summary>
    /// Same two columns without the keyword, used when the statement already has DISTINCT so the
    /// keyword is not repeated.
    /// </summary>
    private static string InsertStaticSql2 = "'{0}' as \"Database\", '{1}' as \"Location\", ";
    /// <summary>
    /// Runs SELECT_VALID_ZENTAFEN on every database and sorts them by the status in the third
    /// column; a database whose name is missing from the listed set throws on lookup.
    /// </summary>
    public SortedList<string, PgDatabase> DetectZentafenDatabases(DbThreadPool dbThreadPool, BaseViewModel viewModel, ProgressMessageDelegate progressMessageDelegate)
    {
        var slZentafenDbs = new SortedList<string, PgDatabase>();

        SortedList<string, PgDatabase> slPgDatabases = base.ListDatabases();
        // In each returned row the first column is the database name and the third its status, as
        // read below.
        var dtZentafenDbs = MulitDbExecute(dbThreadPool, slPgDatabases.Values, SELECT_VALID_ZENTAFEN, "{0} databases checked.", progressMessageDelegate);
        // MulitDbExecute has already set this event in its finally, so this wait returns at once.
        _queryDoneEvent.WaitOne();
        _slNoneZentafenDbs = new SortedList<string, PgDatabase>();
        foreach (DataRow dr in dtZentafenDbs.Rows)
        {
            var dbName = Convert.ToString(dr[0]);
            var status = Convert.ToString(dr[2]);
            var pgDatabase = slPgDatabases[dbName];

            // Only this exact status text counts; any other value, or a Zentafen database excluded
            // by the tablespace rule, falls through to the non-Zentafen list.
            if (status == "Zentafen DB")
            {
                // Exclude if UserTablespace is used an the database is a non UserTablespace database
                if (!Functions.UseUserTablespaces() || (pgDatabase.TableSpace != null && pgDatabase.TableSpace.Name == dbName))
                {
                    slZentafenDbs.Add(dbName, pgDatabase);
                    continue;
                }
            }

            _slNoneZentafenDbs.Add(dbName, pgDatabase);
            Kernel32.DebugLog("{0} non Zentafen", dbName);
        }

        return slZentafenDbs;
    }

    private static void CloseConnectionsTo(SortedList<string, PgDatabase> slDatabases)
    {
        lock (_slDbMgrs)
        {
            var dbMgrsToRemove = _slDbMgrs.Values.Where(dbMg => slDatabases.ContainsKey(dbMg.Database)).ToList();
            foreach (var dbMgr in dbMgrsToRemove)
            {
                try
                {
                    dbMgr.Close();
                }
                catch (Exception)
                {

                }
                var index = _slDbMgrs.Values.IndexOf(dbMgr);
                _slDbMgrs.RemoveAt(index);
            }
        }
    }

    /// <summary>
    /// Unlike DetectZentafenDatabases, runs no query: every database from ListDatabases is copied
    /// into a new list under the same name.
    /// </summary>
    public SortedList<string, PgDatabase> ListZentafenDatabases()
    {
        var slZentafenDbs = new SortedList<string, PgDatabase>();

        SortedList<string, PgDatabase> slPgDatabases = base.ListDatabases();
        foreach (var dbName in slPgDatabases.Keys)
        {
            PgDatabase pgDatabase = slPgDatabases[dbName];

            slZentafenDbs.Add(dbName, pgDatabase);
        }

        return slZentafenDbs;
    }

    /// <summary>
    /// Runs one formatted statement on this connection against the given database and returns the
    /// first result table. On failure it returns null, errorMessage holds the exception text and
    /// slMaxLengths stays empty.
    /// </summary>
    public DataTable Execute(out SortedList<int, int> slMaxLengths, out string errorMessage, PgDatabase database, string format, params object[] args)
    {
        CheckThread();
        slMaxLengths = new SortedList<int, int>();

        errorMessage = null;
        try
        {

            if (_connection.State != ConnectionState.Open)
            {
                // A database that refused the login left the connection closed; open it anew here.
                SetConnectionString(new NpgsqlConnectionStringBuilder(_connection.ConnectionString) { Database = database.Name }.ConnectionString);
            }
            else if (_connection.Database != database.Name)
            {
                // An open connection on another database is switched in place rather than
                // reconnected.
                _connection.ChangeDatabase(database.Name);
            }

            // The first pass fills the caller's placeholders; QueryDb, for example, passes the
            // database name as {0}. The {0} and {1} inserted next are filled by the second
            // string.Format when the adapter is built.
            format = string.Format(format, args);
            if (!format.Contains("DISTINCT"))
            {
                // Example: in SELECT * FROM t the first space is at 6, so the prefix goes in at 7,
                // giving SELECT DISTINCT '{0}' as "Database", '{1}' as "Location", * FROM t.
                var insertPlace = format.IndexOf(" ", StringComparison.Ordinal);
                format = format.Insert(insertPlace + 1, InsertStaticSql);
            }
            else
            {
                var distinctPlace = format.IndexOf("DISTINCT", StringComparison.Ordinal);
                // 8 is the length of "DISTINCT". After a DISTINCT ON (...) list the tags go after
                // its closing parenthesis, so that list is kept whole; otherwise they follow the
                // keyword directly.
                var distinctOn = Regex.Match(format.Substring(distinctPlace + 8), @"^\s*ON\s*\((?>[^()]+|\((?<open>)|\)(?<-open>))*(?(open)(?!))\)", RegexOptions.IgnoreCase);
                if (distinctOn.Success)
                {
                    // Example: in SELECT DISTINCT ON (a) a, b the keyword starts at 7 and the
                    // match " ON (a)" is 7 long, so the columns go in at 22, right after the
                    // closing parenthesis; the balancing groups let nested lists such as ON (f(a),
                    // b) count as one.
                    format = format.Insert(distinctPlace + 8 + distinctOn.Length, " " + InsertStaticSql2);

                }
                else
                {
                    format = format.Insert(distinctPlace + 8, " " + InsertStaticSql2);
                }
            }

            // The second format fills in the database name and location; a database without a
            // tablespace gets the text <Location missing>.
            using (var adapter = new ReliableNpgsqlDataAdapter(string.Format(format, database.Name, database.TableSpace?.GetSiteLocation() ?? "<Location missing>"), _connection))
            {
                var ds = new DataSet();
                adapter.Fill(ds);
                // Only the first table of the DataSet is measured and returned.
                slMaxLengths = FindMaxStringLenghts(ds.Tables[0]);
                return ds.Tables[0];
            }
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            errorMessage = ex.ToString();
            return null;
        }
    }

    /// <summary>
    /// Longest text length per string column, keyed by ordinal; string columns without any text
    /// stay at 0, and other column types are absent. Example: "ab", DBNull and "abcd" in column 2
    /// give 2 -&gt; 4.
    /// </summary>
    private static SortedList<int, int> FindMaxStringLenghts(DataTable dataTable)
    {
        var stringColumns = new List<int>();
        var maxLenghts = new SortedList<int, int>();
        foreach (DataColumn column in dataTable.Columns)
        {
            if (column.DataType == typeof(string))
            {
                stringColumns.Add(column.Ordinal);
                maxLenghts.Add(column.Ordinal, 0);
            }
        }

        foreach (DataRow dataRow in dataTable.Rows)
        {
            foreach (var stringColumn in stringColumns)
            {
                // The pattern test skips DBNull values.
                if (dataRow[stringColumn] is string str)
                {
                    var strLength = str.Length;
                    if (maxLenghts[stringColumn] < strLength)
                    {
                        maxLenghts[stringColumn] = strLength;
                    }
                }
            }
        }

        return maxLenghts;
    }

    /// <summary>
    /// Must run before AssignWorkerThread, GetDbMgr or ClearConnections, because a lock on a null
    /// collection throws. Calling it again keeps the existing entries.
    /// </summary>
    public static void Init()
    {
        if (_slDbMgrs == null)
        {
            _slDbMgrs = new SortedList<int, DbMgr>();
        }

        if (_stFreeDbMgrs == null)
        {
            _stFreeDbMgrs = new Stack<DbMgr>();
        }
    }

    /// <summary>
    /// Makes this instance the template for worker connections, whichever DbMgr was created first.
    /// </summary>
    public void MakeInitialDbMgr()
    {
        _initialDbMgr = this;
        // The database this connection is on: the window searches it when it lists no database.
        PgDatabase = ListAllDatabases().GetValueOrDefault(Database);
    }

    /// <summary>
    /// Gives the worker thread its own DbMgr, cloned from the initial one and owned by that thread,
    /// so that QueryDb can find it through GetDbMgr; _initialDbMgr must be set. A thread that
    /// already has an entry keeps it.
    /// </summary>
    public static void AssignWorkerThread(int managedThreadId)
    {
        lock (_slDbMgrs)
        {
            if (_slDbMgrs.ContainsKey(managedThreadId))
            {
                // Let it open on its own
                return;
            }

            var newCon = _initialDbMgr.Clone(managedThreadId);
            _slDbMgrs.Add(managedThreadId, newCon);
        }
        Kernel32.DebugLog("Thread {0} assign to connection", managedThreadId);
    }

    /// <summary>
    /// Logs and returns null for a thread that was never assigned; QueryDb expects every pool
    /// thread to be assigned beforehand.
    /// </summary>
    public static DbMgr GetDbMgr(int managedThreadId)
    {
        lock (_slDbMgrs)
        {
            var db = _slDbMgrs.ContainsKey(managedThreadId) ? _slDbMgrs[managedThreadId] : null;
            if (db == null)
            {
                Kernel32.DebugLog("No DbMgr found for thread: {0}", managedThreadId);
                return null;
            }

            return db;
        }
    }

    private static void Log(string format, params object[] args)
    {
    }

    /// <summary>
    /// Closes and drops every per-thread and reserve connection; workers need AssignWorkerThread
    /// again afterwards.
    /// </summary>
    public static void ClearConnections()
    {
        lock (_slDbMgrs)
        {
            foreach (var dbMgr in _slDbMgrs.Values)
            {
                dbMgr.Close();
            }

            _slDbMgrs.Clear();
        }


        lock (_stFreeDbMgrs)
        {
            while (_stFreeDbMgrs.Any())
            {
                var dbMgr = _stFreeDbMgrs.Pop();
                dbMgr.Close();
            }
        }
    }

    /// <summary>
    /// Builds a DbMgr with the same connection string and hands it to the given thread, so that
    /// CheckThread on that thread matches.
    /// </summary>
    public DbMgr Clone(int managedThreadId)
    {
        var clone = new DbMgr(_connection.ConnectionString)
        {
            OwnerThreadId = managedThreadId
        };

        return clone;
    }

    /// <summary>
    /// With dbName, the copy points at that database and uses DbMgr as its application name;
    /// without it, the connection string is reused as it is.
    /// </summary>
    public DbMgr Clone(string dbName = null)
    {
        DbMgr clone;

        var connectionString = _connection.ConnectionString;

        if (dbName != null)
        {
            var connectionStringBuilder = new NpgsqlConnectionStringBuilder(connectionString);
            connectionStringBuilder.Database = dbName;
            connectionStringBuilder.ApplicationName = "DbMgr";
            connectionString = connectionStringBuilder.ConnectionString;

            clone = new DbMgr(connectionString);
        }
        else
        {
            clone = new DbMgr(_connection.ConnectionString);
        }

        clone.ChangeThreadId("Clone(" + dbName + ")");
        return clone;
    }

    /// <summary>
    /// Blocks the caller until every database has answered, then returns one combined table; it
    /// throws when no query returned a table.
    /// </summary>
    public DataTable MulitDbExecute(DbThreadPool threadPool, IList<PgDatabase> databases, string sql,
                                    string progressMessageFormat, ProgressMessageDelegate progressMessageDelegate)
    {
        try
        {
            _sql = sql;
            _dbQueryCount = 0;
            uint tickStart = Kernel32.GetTickCount();
            _slResults = new SortedList<string, DataTable>();
            _slMaxLengths = new SortedList<int, int>();
            _slErrors = new SortedList<string, string>();

            // Caps the process-wide .NET thread pool at 50 worker threads and 50 I/O threads.
            ThreadPool.SetMaxThreads(50, 50);

            foreach (var database in databases)
            {
                // Counted before queueing, so that each worker's decrement in QueryDb has a
                // matching increment.
                Interlocked.Increment(ref _dbQueryCount);

                // In a C# foreach each iteration has its own variable, so each closure gets its
                // own database.
                threadPool.Run(() => QueryDb(database));
            }

            // Polls every 100 ms and reports how many databases have returned; with the format
            // "{0} databases checked." and 12 results, the message reads 12 databases checked.
            while (_dbQueryCount > 0)
            {
                _queryDoneEvent.WaitOne(100);
                if (progressMessageDelegate != null)
                {
                    progressMessageDelegate(string.Format(progressMessageFormat, _slResults.Count));
                }
            }

            #region combine result tables into one
            lock (_slResults)
            {
                // First throws when no database answered; a failed query left a null table, which
                // is skipped. Rows from the other tables are imported into this first table.
                var tables = _slResults.Values.Where(dt => dt != null).ToList();
                var dtCombined = tables.First();
                foreach (var dt in tables.Skip(1))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        dtCombined.ImportRow(dr);
                    }
                }

                // GetTickCount counts milliseconds, so 2500 elapsed ticks are logged as 2.5
                // seconds.
                double seconds = (Kernel32.GetTickCount() - tickStart) / 1000.0;
                Kernel32.DebugLog("MulitDbExecute(): {0} rows in {1} seconds", dtCombined.Rows.Count, seconds.ToString("0.0"));
                return dtCombined;
            }
            #endregion
        }
        finally
        {
            // Always sets the done event, so a waiting DetectZentafenDatabases is released even
            // when merging fails.
            _queryDoneEvent.Set();
        }
    }

    /// <summary>
    /// Worker body for one database: runs the shared _sql on this thread's own DbMgr, then records
    /// the table, error and lengths.
    /// </summary>
    private void QueryDb(object param)
    {
        try
        {
            var database = param as PgDatabase;

            if (database == null)
            {
                return;
            }

            CheckThread();
            var dbMgr = GetDbMgr(Thread.CurrentThread.ManagedThreadId);
            // The database name fills the {0} in _sql before Execute adds its own {0} and {1}.
            var result = dbMgr.Execute(out var maxLenghts, out var errorMessage, database, _sql, database.Name);

            lock (_slResults)
            {
                if (maxLenghts.Count == 0)
                {
                    Kernel32.DebugLog("Empty!");
                }

                // Add throws on a repeated name, so each database may appear only once in the list
                // given to MulitDbExecute; a failed query adds a null table.
                _slResults.Add(database.Name, result);
                if (errorMessage != null)
                {
                    _slErrors.Add(database.Name, errorMessage);
                }

                // Keeps the largest length per column ordinal over all databases; e.g. 4 here
                // after 9 from an earlier database leaves 9.
                foreach (var key in maxLenghts.Keys)
                {
                    if (!_slMaxLengths.ContainsKey(key))
                    {
                        _slMaxLengths.Add(key, maxLenghts[key]);
                    }
                    else if (_slMaxLengths[key] < maxLenghts[key])
                    {
                        _slMaxLengths[key] = maxLenghts[key];
                    }
                }
            }
        }
        finally
        {
            // Runs in finally, so a failing worker still counts down and the caller is not left
            // waiting.
            Interlocked.Decrement(ref _dbQueryCount);
            if (_dbQueryCount == 0)
            {
                _queryDoneEvent.Set();
            }
        }
    }

    public delegate void ProgressMessageDelegate(string message);

    /// <summary>
    /// Lists each object with class id 3, with one row per attribute value giving its label and
    /// value.
    /// </summary>
    public static string SELECT_USERS_SQL = "SELECT o.\"ObjectId\", o.\"PublicId\", o.\"Name\", a.\"Label\", av.\"Value\" FROM \"Object\" o " +
                                            "JOIN \"Attribute\" a ON o.\"ObjectId\" = a.\"ObjectId\" " +
                                            "JOIN \"AttributeValue\" av ON a.\"AttributeId\" = av.\"AttributeId\" " +
                                            "WHERE o.\"ClassId\" = 3";

    /// <summary>
    /// Adapts searchQuery, built against one database's metadata, to the database this connection
    /// is on, matching class, subclass and attributes by name or label and swapping their ids.
    /// Returns the query unchanged when classDef is null, and null when no session is made, the
    /// class or subclass is missing, or anything throws; srid stays -1 unless it is loaded.
    /// </summary>
    public string UpdateSql(string searchQuery, IClassDef classDef, ISubClassDef subClassDef, List<QueryAttributeDef> attributes, out int srid)
    {
        srid = -1;
        try
        {
            if (classDef == null)
            {
                return searchQuery;
            }

            CheckThread();

            if (_connection.State != ConnectionState.Open)
            {
                Kernel32.DebugLog($"ConnectionState warning State: {_connection.State}");
            }

            Log($"UpdateSql(db: {_connection.Database}, ProcessID: {_connection.ProcessID}, ConnectionState: {_connection.State})");

            // Runs on a worker of the pool, which cannot show the window's message boxes; a database
            // the session refuses is left out of the search.
            var dbaSession = Zentafen.DataAccess.DbaSession.CreateGuestSession(new BasicMessageService(), _connection);
            if (dbaSession == null)
            {
                return null;
            }

            var classDefs = dbaSession.DbFacade.ListEntitiesOfIType<IClassDef>();
            srid = GisDb.LoadSrid(dbaSession);
            var currClassDef = classDefs.FirstOrDefault(cd => cd.Name == classDef.Name);
            var currentSubClassDef = subClassDef != null ? currClassDef?.SubClassDefs.FirstOrDefault(scd => scd.Name == subClassDef.Name) : null;

            if (currClassDef == null)
            {
                return null;
            }
            if (subClassDef != null && currentSubClassDef == null)
            {
                return null;
            }

            Log($"UpdateSql(db: {dbaSession.Connection.Database}, ProcessID: {dbaSession.Connection.ProcessID}, ConnectionState: {_connection.State}) running");

            // Plain text replacement: with old id 12 and new id 15, o."ClassId" = 12 becomes
            // o."ClassId" = 15, while other spellings of the condition stay as they are.
            if (classDef.MetaId != currClassDef.MetaId)
            {
                searchQuery = searchQuery.Replace($"o.\"ClassId\" = {classDef.MetaId}", $"o.\"ClassId\" = {currClassDef.MetaId}");
            }

            if (subClassDef != null && (subClassDef.MetaId != currentSubClassDef.MetaId))
            {
                searchQuery = searchQuery.Replace($"o.\"SubClassId\" = {subClassDef.MetaId}", $"o.\"SubClassId\" = {currentSubClassDef.MetaId}");
            }

            foreach (var qAttrDef in attributes)
            {
                var curAttrMem = currClassDef.ObjectDef.AttributeMembers.FirstOrDefault(am => am.AttributeDef.Label == qAttrDef.AttributeDef.Label);
                var curAttrMem2 = currentSubClassDef?.ObjectDef?.AttributeMembers?.FirstOrDefault(am => am.AttributeDef.Label == qAttrDef.AttributeDef.Label);

                // Nothing changes when the class or subclass attribute already has the query's id.
                if (curAttrMem?.AttributeDef?.MetaId != qAttrDef.AttributeDef.MetaId && curAttrMem2?.AttributeDef?.MetaId != qAttrDef.AttributeDef.MetaId)
                {
                    if (curAttrMem == null && curAttrMem2 == null)
                    {
                        // Insert suitable NULL result, depending on datatype
                        switch (qAttrDef.AttributeDef.ZentafenDataType)
                        {
                            case ZentafenDataType.Boolean:
                                searchQuery = searchQuery.Replace(qAttrDef.ValueExp, "NULL::boolean");
                                break;
                            case ZentafenDataType.Date:
                                // Dates get an untyped NULL; the numeric and boolean cases get a
                                // cast one.
                                searchQuery = searchQuery.Replace(qAttrDef.ValueExp, "NULL");
                                break;
                            case ZentafenDataType.Decimal:
                                searchQuery = searchQuery.Replace(qAttrDef.ValueExp, "NULL::numeric");
                                break;
                            case ZentafenDataType.LongType:
                            case ZentafenDataType.Integer:
                                searchQuery = searchQuery.Replace(qAttrDef.ValueExp, "NULL::integer");
                                break;
                            case ZentafenDataType.SingleType:
                            case ZentafenDataType.String:
                            case ZentafenDataType.MultiLineStringType:
                                // Text types get a placeholder string instead of NULL.
                                searchQuery = searchQuery.Replace(qAttrDef.ValueExp, "'<Attribute missing>'");
                                break;
                            default:
                                // Any other data type leaves the value expression as it is.
                                Kernel32.DebugLog("Error!");
                                break;
                        }
                    }
                    else
                    {
                        // Replaces the old id only where it stands as a whole number in the join
                        // expression, so the digits of its aliases (a1, av1) are left as they are.
                        var newJoinExp = Regex.Replace(qAttrDef.JoinExp, $@"\b{qAttrDef.AttributeDef.MetaId}\b", (curAttrMem ?? curAttrMem2).AttributeDef.MetaId.ToString());
                        // Example: with old id 7 and new id 9, a join expression ending in = 7
                        // ends in = 9, and the whole expression is then swapped in the query text.
                        searchQuery = searchQuery.Replace(qAttrDef.JoinExp, newJoinExp);
                    }
                }
            }

            return searchQuery;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            return null;
        }
    }
}
