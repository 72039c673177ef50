using System.Data;
using Npgsql;
using Xunit;
using Zentafen.DataAccess;
using Zentafen.DatabaseSearch.Data;
using Zentafen.DatabaseSearch.ViewModels;
using Zentafen.Db.Common.Data;
using Zentafen.Import.Utils;
using Zentafen.SystemUtils;
using Zentafen.Tests.DataAccess;
using Zentafen.Tests.DataCore;

namespace Zentafen.Tests.DatabaseSearch
{
    /// <summary>
    /// Three made sites: two with the data-access model (site, staff, class "Find" with its
    /// attributes), one find each, the second with "Material" no longer an attribute of "Find";
    /// the third a site database without a model.
    /// </summary>
    public class SearchSites : IDisposable
    {
        public SearchSites()
        {
            Modelled = new[] { new DataAccessSite(), new DataAccessSite() };
            Root = Directory.CreateTempSubdirectory("zentafen-search-").FullName;
            Plain = "zt_srch_c_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            SiteDatabase.Create(Server, Root, Plain, "C");
            using (var a = Server.Open(Modelled[0].Name))
                new NpgsqlCommand("INSERT INTO \"Object\" (\"ObjectId\", \"ClassId\", \"PublicId\", \"Name\", \"SiteId\") VALUES (10, 10, 5, 'Find a', 1);" +
                    "INSERT INTO \"Attribute\" (\"AttributeId\", \"ObjectId\", \"MetaId\") VALUES (10, 10, 11);" +
                    "INSERT INTO \"AttributeValue\" (\"AttributeValueId\", \"AttributeId\", \"Value\") VALUES (10, 10, 'antler');", a).ExecuteNonQuery();
            using (var b = Server.Open(Modelled[1].Name))
                new NpgsqlCommand("DELETE FROM \"AttributeMember\" WHERE \"AttributeDefId\" = 11;" +
                    "INSERT INTO \"Object\" (\"ObjectId\", \"ClassId\", \"PublicId\", \"Name\", \"SiteId\") VALUES (10, 10, 5, 'Find b', 1);", b).ExecuteNonQuery();
        }

        public PostgresFixture Server { get; } = new PostgresFixture();
        public DataAccessSite[] Modelled { get; }
        public string Root { get; }
        public string Plain { get; }
        public string[] Names => new[] { Modelled[0].Name, Modelled[1].Name, Plain };

        public void Dispose()
        {
            DbMgr.ClearConnections();
            foreach (var site in Modelled)
                site.Dispose();
            SiteDatabase.Drop(Server, Plain);
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// The main window's search (MainWindowViewModel.SearchAction): the query of the SQL tab or of
    /// the class-search tab, run by DbSearch on each database (DbMgr.UpdateSql, then Execute) on
    /// the window's worker pool, and the result it then saves.
    /// </summary>
    [Collection("postgres")]
    public class WindowSearchTests : IClassFixture<SearchSites>
    {
        private readonly SearchSites _sites;

        public WindowSearchTests(SearchSites sites)
        {
            _sites = sites;
        }

        /// <summary>Starts the search, waits (at most a minute) for the last database, adds the rows.</summary>
        public static DataTable Run(DbSearch search, DbThreadPool pool, IList<PgDatabase> databases)
        {
            search.Start(pool, databases, null);
            Assert.True(SpinWait.SpinUntil(() => search.QueryCount == 0, TimeSpan.FromMinutes(1)), "the search did not end");
            search.AddQueuedRows();
            return search.SearchResult;
        }

        private static string[] Lines(DataTable table, params string[] columns)
        {
            return table.Rows.Cast<DataRow>().Select(r => string.Join(" ", columns.Select(c => r[c]))).OrderBy(s => s).ToArray();
        }

        private List<PgDatabase> Databases(DbMgr dbMgr)
        {
            var all = dbMgr.ListZentafenDatabases();
            return _sites.Names.Select(n => all[n]).ToList();
        }

        [Fact]
        public void ClassSearchFromTheTemplate_IsMappedOntoEachDatabase_AndALaterSqlSearchSearchesThemAll()
        {
            var dbMgr = TwoSites.Connect(_sites.Server);
            var databases = Databases(dbMgr);
            using var pool = new DbThreadPool(2, 4);

            // "Set as Template database" on the first site: its classes fill the class-search tab.
            var classSearch = new ClassAttributeSearchViewModel();
            Assert.Equal(-1, classSearch.Initialize(DbaSession.CreateGuestSession(new BasicMessageService(), "Database Search", databases[0])));
            classSearch.SelectedClass = classSearch.Classes.Single(c => c.ClassDef.Name == "Find");
            classSearch.Attributes.Single(a => a.Value == "Material").IsChecked = true;

            var search = new DbSearch();
            search.SetQuery(DbMgr.SELECT_USERS_SQL, classSearch, false);
            Assert.Equal(new[] { $"{_sites.Names[0]} Find a antler", $"{_sites.Names[1]} Find b <Attribute missing>" }.OrderBy(s => s),
                Lines(Run(search, pool, databases), "Database", "Name", "Material"));

            // Then a preset on the SQL tab: no class of the earlier search is applied to it.
            search.SetQuery(DbManagerBase.SELECT_VALID_ZENTAFEN, null, false);
            Assert.Equal(_sites.Names.OrderBy(n => n), Lines(Run(search, pool, databases), "Database"));
            dbMgr.Close();
        }

        [Fact]
        public void Search_WithANullDatabaseOrWorkersWithoutConnection_StillEnds()
        {
            // No database in the tree: the window searches the database its connection is on.
            var dbMgr = TwoSites.Connect(_sites.Server);
            Assert.Equal("postgres", dbMgr.PgDatabase.Name);
            var search = new DbSearch();
            search.SetQuery("SELECT datname AS \"Name\" FROM pg_database WHERE datname = current_database()", null, false);
            using (var pool = new DbThreadPool(1, 1))
                Assert.Equal(new[] { "postgres" }, Lines(Run(search, pool, new List<PgDatabase> { dbMgr.PgDatabase, null }), "Name"));
            dbMgr.Close();

            // Workers cloned from a login that the server has since refused get no connection.
            var role = "zt_srch_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var c = _sites.Server.Open())
                new NpgsqlCommand($"CREATE ROLE {role} LOGIN PASSWORD 'secret'", c).ExecuteNonQuery();
            DbMgr refused = null;
            try
            {
                var builder = _sites.Server.Builder;
                (builder.Database, builder.Username, builder.Password, builder.Pooling, builder.PersistSecurityInfo) = ("postgres", role, "secret", false, true);
                refused = new DbMgr(builder.ConnectionString, true);
                refused.MakeInitialDbMgr();
                using (var c = _sites.Server.Open())
                    new NpgsqlCommand($"ALTER ROLE {role} NOLOGIN", c).ExecuteNonQuery();
                using var pool = new DbThreadPool(1, 1);
                Assert.Empty(Run(search, pool, new List<PgDatabase> { refused.PgDatabase }).Rows);
            }
            finally
            {
                refused?.Close();
                DbMgr.ClearConnections();
                using var c = _sites.Server.Open();
                new NpgsqlCommand($"DROP ROLE {role}", c).ExecuteNonQuery();
            }
        }

        [Fact]
        public void BadSql_GivesTheErrorOfEachDatabaseForTheWindowToShow()
        {
            var dbMgr = TwoSites.Connect(_sites.Server);
            var databases = Databases(dbMgr).Take(2).ToList();
            using var pool = new DbThreadPool(2, 2);
            var search = new DbSearch();
            search.SetQuery("SELECT o.\"Nmae\" FROM \"Object\" o", null, false);

            Assert.Empty(Run(search, pool, databases).Rows);
            var lines = search.ErrorText().Split(Environment.NewLine);
            Assert.Equal(databases.Select(d => d.Name).OrderBy(n => n), lines.Select(l => l.Split(':')[0]));
            Assert.All(lines, l => Assert.Contains("column o.Nmae does not exist", l));
            dbMgr.Close();
        }

        [Fact]
        public void SavedResult_ReadsBackAsTextAndAsExcel()
        {
            var dbMgr = TwoSites.Connect(_sites.Server);
            using var pool = new DbThreadPool(2, 2);
            var search = new DbSearch();
            search.SetQuery(DbMgr.SELECT_USERS_SQL, null, false);
            var result = Run(search, pool, Databases(dbMgr).Take(2).ToList());
            Assert.Equal(12, result.Rows.Count);

            // SaveAction writes the result the window holds to the file chosen, by its extension.
            var folder = Directory.CreateTempSubdirectory("zentafen-save-").FullName;
            try
            {
                TableIO.DataTableToFile(result, Path.Combine(folder, "result.txt"));
                TableIO.DataTableToFile(result, Path.Combine(folder, "result.xlsx"));
                var text = File.ReadAllLines(Path.Combine(folder, "result.txt"));
                Assert.Equal(string.Join("\t", result.Columns.Cast<DataColumn>().Select(c => c.ColumnName)), text[0]);
                Assert.Equal(Lines(result, "Database", "Name", "Value"), text.Skip(1).Select(l => l.Split('\t')).Select(f => $"{f[0]} {f[4]} {f[6]}").OrderBy(s => s));
                Assert.Equal(Lines(result, "Database", "Name", "Value"), Lines(ExcelMgr.ExcelToDataTable(Path.Combine(folder, "result.xlsx")), "Database", "Name", "Value"));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
            dbMgr.Close();
        }
    }
}
