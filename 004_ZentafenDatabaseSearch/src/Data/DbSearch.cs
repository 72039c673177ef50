using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Zentafen.DatabaseSearch.ViewModels;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.SystemUtils;

namespace Zentafen.DatabaseSearch.Data;

/// <summary>
/// The main window's search: the query of the SQL tab, or the one built on the class-search tab
/// (whose class, subclass and attributes DbMgr.UpdateSql maps onto each database), run on every
/// chosen database by a worker of the pool. Each database's rows are queued for the window and
/// added to the result; its SRID, the longest text per column and its error are kept.
/// </summary>
public class DbSearch
{
    private IClassDef _classDef;
    private ISubClassDef _subClassDef;
    private List<QueryAttributeDef> _attributes;
    private Queue<DataTable> _dtResults = new Queue<DataTable>();
    private int _dbQueryCount;

    public string SearchQuery { get; private set; }
    public DataTable SearchResult { get; private set; } = new DataTable();
    public SortedList<string, int> DatabaseSrid { get; private set; } = new SortedList<string, int>();
    public SortedList<int, int> MaxLengths { get; private set; } = new SortedList<int, int>();
    public SortedList<string, string> Errors { get; private set; } = new SortedList<string, string>();

    /// <summary>
    /// The databases whose query has not ended yet.
    /// </summary>
    public int QueryCount => _dbQueryCount;

    /// <summary>
    /// Sets the query to run: with a class search, the query built from it and the class,
    /// subclass and attributes it names; without, the given SQL alone, so nothing of an earlier
    /// class search is applied to it.
    /// </summary>
    public string SetQuery(string searchQuery, ClassAttributeSearchViewModel classSearch, bool geometry)
    {
        _classDef = null;
        _subClassDef = null;
        _attributes = null;
        if (classSearch != null)
        {
            searchQuery = classSearch.BuildSqlQueryForExpressions(out _attributes, geometry);
            _classDef = classSearch.SelectedClass?.ClassDef;
            _subClassDef = classSearch.SelectedSubClass?.SubClassDef;
        }
        SearchQuery = searchQuery;
        return searchQuery;
    }

    /// <summary>
    /// Clears the last result and queues the query of each database on the pool; rowsQueued is
    /// called (on the worker) after a database's rows are queued.
    /// </summary>
    public void Start(DbThreadPool threadPool, IList<PgDatabase> databases, Action rowsQueued)
    {
        SearchResult = new DataTable();
        _dtResults = new Queue<DataTable>();
        DatabaseSrid = new SortedList<string, int>();
        MaxLengths = new SortedList<int, int>();
        Errors = new SortedList<string, string>();
        _dbQueryCount = 0;
        foreach (var db in databases)
        {
            Interlocked.Increment(ref _dbQueryCount);
            threadPool.Run(() => QueryDb(db, rowsQueued));
        }
    }

    private void QueryDb(object param, Action rowsQueued)
    {
        try
        {
            if (!(param is PgDatabase db))
            {
                return;
            }

            var dbMgr = DbMgr.GetDbMgr(Environment.CurrentManagedThreadId);
            if (dbMgr == null)
            {
                Kernel32.DebugLog("Failed to find DbMgr for ThreadId: {0}", Environment.CurrentManagedThreadId);
                return;
            }
            if (DbMgr.ThreadCheckEnabled && dbMgr.OwnerThreadId != Environment.CurrentManagedThreadId)
            {
                Kernel32.DebugLog("Thread mismatch!");
            }

            if (dbMgr.Database != db.Name)
            {
                dbMgr.Database = db.Name;
            }
            var sql = dbMgr.UpdateSql(SearchQuery, _classDef, _subClassDef, _attributes, out var srid);
            if (sql == null)
            {
                return;
            }
            lock (DatabaseSrid)
            {
                DatabaseSrid.Add(db.Name, srid);
            }
            var dt = dbMgr.Execute(out var slLengths, out var error, db, sql, db.Name);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    lock (_dtResults)
                    {
                        _dtResults.Enqueue(dt);
                    }
                    rowsQueued?.Invoke();
                }
                lock (MaxLengths)
                {
                    foreach (var key in slLengths.Keys)
                    {
                        if (!MaxLengths.ContainsKey(key))
                        {
                            MaxLengths.Add(key, slLengths[key]);
                        }
                        else if (MaxLengths[key] < slLengths[key])
                        {
                            MaxLengths[key] = slLengths[key];
                        }
                    }
                }
            }
            if (error != null)
            {
                lock (Errors)
                {
                    Errors.Add(db.Name, error);
                }
            }
        }
        finally
        {
            // Counted down on every path, so the window's wait for the last database ends.
            Interlocked.Decrement(ref _dbQueryCount);
        }
    }

    private int GetResultCount()
    {
        lock (_dtResults)
        {
            return _dtResults.Count;
        }
    }

    /// <summary>
    /// Adds the queued rows to the result (the first table becomes it); true when rows came.
    /// </summary>
    public bool AddQueuedRows()
    {
        var rowsChanged = false;
        while (GetResultCount() > 0)
        {
            DataTable dt;
            lock (_dtResults)
            {
                dt = _dtResults.Dequeue();
            }
            if (SearchResult.Rows.Count == 0)
            {
                SearchResult = dt;
                rowsChanged = true;
            }
            else
            {
                if (dt.Rows.Count > 0)
                    rowsChanged = true;
                foreach (DataRow dr in dt.Rows)
                {
                    SearchResult.ImportRow(dr);
                }
            }
        }
        return rowsChanged;
    }

    /// <summary>
    /// One line per database whose query failed: its name and the first line of the error.
    /// </summary>
    public string ErrorText()
    {
        return string.Join(Environment.NewLine, Errors.Select(e => e.Key + ": " + e.Value.Split('\n')[0].Trim()));
    }
}
