/*
 * Serves rows of a shapefile's attribute table in pages. ExternalGisTableRowProvider reports the
 * row count and turns a range of row indices into TableRow objects that wrap OgcFeature features.
 * Its enumerators are PagingTableRowEnumerator instances. The enumerator steps Position upward
 * from -1 and reads each row through its indexer. The indexer loads the page holding that index,
 * preloads a neighbouring page and drops pages left idle. Pages are kept in a dictionary keyed by
 * page number, and a second dictionary of last-touch times drives the eviction.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zentafen.Map;
using Zentafen.Map.Entities;
using MapWinGIS;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Db.Common;

namespace Zentafen.Project.Tables
{
    /// <summary>
    /// Table row provider for shape files. Supports paging of random ranges of items
    /// </summary>
    class ExternalGisTableRowProvider : TableRowProvider<TableRow>, IEnumerable<TableRow>
    {
        /// <summary>
        /// Handed to each TableRow that FetchRange builds.
        /// </summary>
        readonly IDynamicFactory _dynamicFactory;
        readonly IShapefile _shapefile;
        readonly ITable _table;

        public ExternalGisTableRowProvider(IDynamicFactory dynamicFactory, IShapefile shapefile, ITable table)
        {
            _dynamicFactory = dynamicFactory;
            _shapefile = shapefile;
            _table = table;
        }

        /// <summary>
        /// Total rows in the attribute table; the enumerator caps this by its maxRowCount.
        /// </summary>
        public override int FetchCount()
        {
            return _table.NumRows;
        }

        /// <returns>A <see cref="TableRow"/> that does not reference the database</returns>
        public override IList<TableRow> FetchRange(int startIndex, int count, HashSet<int> hsFilterItems)
        {
            var rows = new List<TableRow>();
            // Stops at the table end or after count rows, whichever comes first. With 1200 rows,
            // startIndex 1000 and count 500, it returns rows 1000 to 1199, which is 200 rows. A
            // startIndex at or past the end yields an empty list.
            for (var i = startIndex; i < _table.NumRows && i - startIndex < count; i++)
            {
                // Each call creates a fresh feature wrapper for row i, so repeated fetches of the
                // same range return new objects.
                IFeatureRow featureRow = new OgcFeature(_shapefile, _table, i);
                var row = new TableRow(_dynamicFactory, null, featureRow, null);
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// Both overloads return a new enumerator with its own page cache, positioned before the
        /// first row.
        /// </summary>
        public override IEnumerator<TableRow> GetEnumerator(HashSet<int> hsFilterItems)
        {
            return new PagingTableRowEnumerator(this, hsFilterItems);
        }

        public override IEnumerator<TableRow> GetEnumerator()
        {
            return new PagingTableRowEnumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    class PagingTableRowEnumerator : System.Collections.Generic.IEnumerator<TableRow>
    {
        /// <summary>
        /// Cached pages are keyed by page number computed from PageSize, so changing it after pages
        /// are loaded would pair old page contents with new offsets.
        /// </summary>
        public int PageSize { get; set; } = 500;

        /// <param name="maxRowCount">Max number of rows to fetch. Use to avoid hoards of features on display if you don't know where to fetch from</param>
        public PagingTableRowEnumerator(ExternalGisTableRowProvider externalGisTableRowProvider, int maxRowCount = int.MaxValue)
        {
            _externalGisTableRowProvider = externalGisTableRowProvider;
            _hsFilterItems = null;
            _maxRowCount = maxRowCount;
            // Position starts at -1 so the first MoveNext lands on row 0.
            Position = -1;
            _pages = new Dictionary<int, IList<TableRow>>();
            _pageTouchTimes = new Dictionary<int, System.DateTime>();
        }

        /// <param name="maxRowCount">Max number of rows to fetch. Use to avoid hoards of features on display if you don't know where to fetch from</param>
        public PagingTableRowEnumerator(ExternalGisTableRowProvider externalGisTableRowProvider, HashSet<int> hsFilterItems, int maxRowCount = int.MaxValue)
        {
            _externalGisTableRowProvider = externalGisTableRowProvider;
            _hsFilterItems = hsFilterItems;
            _maxRowCount = maxRowCount;
            Position = -1;
            _pages = new Dictionary<int, IList<TableRow>>();
            _pageTouchTimes = new Dictionary<int, System.DateTime>();
        }


        private readonly int _maxRowCount;
        readonly HashSet<int> _hsFilterItems;
        ExternalGisTableRowProvider _externalGisTableRowProvider;
        readonly Dictionary<int, IList<TableRow>> _pages;
        readonly Dictionary<int, System.DateTime> _pageTouchTimes;

        public int Position { get; private set; }

        
        /// <summary>
        /// -1 means the count has not been fetched yet. Count fills it on first use and reuses it
        /// afterwards, so later changes to the table's row count are not seen.
        /// </summary>
        private int _count = -1;

        public int Count
        {
            get
            {
                if (_count == -1)
                    _count = System.Math.Min(_maxRowCount, _externalGisTableRowProvider.FetchCount());
                return _count;
            }
        }

        public TableRow this[int index]
        {
            get
            {

                // Example: index 1234 gives page 2, offset 234. Because 234 is below 250, page 1
                // is preloaded as well. An offset of exactly 250 preloads neither neighbour.
                var pageIndex = index / PageSize;
                var i = index % PageSize;

                LoadPage(pageIndex);

                // If we are close to the end of the page, preload next page
                if (i > PageSize / 2)
                {
                    // Count / PageSize is the last page number. With 1200 rows it is 2, so offset
                    // 300 on page 1 preloads page 2 but nothing beyond it.
                    if (pageIndex < Count / PageSize)
                        LoadPage(pageIndex + 1);
                }

                // If we are close to the start of the page, preload previous page
                if (i < PageSize / 2)
                {
                    if (pageIndex > 0)
                        LoadPage(pageIndex - 1);
                }

                // Eviction runs on every read, after the current page has been touched, so the
                // page being read is never idle long enough to be dropped.
                CleanUpPages();

                if (_pages.ContainsKey(pageIndex))
                    return _pages[pageIndex][i];
                return null;
            }
            set 
            {
                // The view is read-only; rows cannot be replaced through the indexer.
                throw new System.NotSupportedException();
            }
        }

        protected IList<TableRow> FetchPage(int pageIndex)
        {
            // Page k starts at row k * PageSize; for example, page 2 starts at row 1000.
            return _externalGisTableRowProvider.FetchRange(pageIndex * PageSize, PageSize, _hsFilterItems);
        }

        void LoadPage(int pageIndex)
        {
            // A cached page is never fetched again; touching it only refreshes its time so that
            // CleanUpPages keeps it.
            if (!(_pages.ContainsKey(pageIndex)))
            {
                var items = FetchPage(pageIndex);
                if (_pages.ContainsKey(pageIndex))
                    _pages.Add(pageIndex, items);
                else
                    _pages[pageIndex] = items;

                _pageTouchTimes.Add(pageIndex, System.DateTime.Now);
            }
            else
            {
                _pageTouchTimes[pageIndex] = System.DateTime.Now;
            }
        }

        /// <summary>
        /// Remove pages that have not been touched in X seconds
        /// </summary>
        void CleanUpPages()
        {
            // The keys are copied first because the loop removes entries from the dictionary it
            // would otherwise be enumerating.
            var keys = new List<int>(_pageTouchTimes.Keys);
            // Nothing is evicted while fewer than ten pages are tracked. Page 0 is always kept;
            // any other page goes once it has been idle for more than 10 seconds.
            if (keys.Count < 10)
                return;
            foreach (var key in keys.Where(key => key != 0))
            {
                if (key == 0)
                    continue;
                if ((System.DateTime.Now - _pageTouchTimes[key]).TotalMilliseconds > 10000)
                {
                    _pages.Remove(key);
                    _pageTouchTimes.Remove(key);
                }
            }
        }

        public TableRow Current
        {
            // Reading Current goes through the indexer, so a read can fetch, preload and evict
            // pages.
            get { return this[Position]; }
        }

        public void Dispose()
        {
            // Once the provider reference is cleared, the enumerator cannot fetch further pages.
            _externalGisTableRowProvider = null;
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            ++Position;
            // Enumeration ends once Position reaches Count, the smaller of maxRowCount and the
            // table's row count.
            return Position < Count;
        }

        public void Reset()
        {
            // Only Position is rewound; cached pages and the cached Count are kept.
            Position = -1;
        }
    }
}
