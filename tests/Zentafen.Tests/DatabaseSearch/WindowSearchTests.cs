/*
 * Runs the main window's multi-database search against three sites and checks the rows, the errors
 * and the saved files. SearchSites builds the sites once for the class: a FindsSite with an antler
 * find, a template site given a Find class with a Material attribute and a flint find, and a plain
 * site database. Its Dispose drops all three. Each test connects a DbMgr, picks databases by name,
 * sets a query on DbSearch and calls Run, which starts the search on a DbThreadPool, waits for it
 * to end and collects the rows. Results are compared as sorted lines, so the order in which
 * workers finish does not matter.
 */
using System.Data;
using Npgsql;
using Xunit;
using Zentafen.DataAccess;
using Zentafen.DatabaseSearch.Data;
using Zentafen.DatabaseSearch.ViewModels;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.Import.Utils;
using Zentafen.SystemUtils;
using Zentafen.Tests.DataCore;
using Zentafen.Tests.Infrastructure;
using Zentafen.Tests.MainProgram;

namespace Zentafen.Tests.DatabaseSearch
{
    /// <summary>
    /// Three made sites: two from the shipped template with a class "Find" added as DatabaseAdmin
    /// adds it, one find each (on the second, made after another definition, "Find" has another
    /// id); the third a site database without a model.
    /// </summary>
    public class SearchSites : IDisposable
    {
        public SearchSites()
        {
            First = new FindsSite();
            // The first site's session is closed once its one find is made.
            var session = First.Open();
            First.MakeFind(session, "antler");
            session.Close();
            Second = new TemplateSite();
            var meta = Zentafen.Common.DbSession.CreateNewSession(new Zentafen.Tests.NHibernate.Messages(), Second.Idf);
            Assert.True(meta.ZentafenLogin(Second.UserName, Second.Password));
            int findId, materialId;
            using (var tx = meta.DbFacade.BeginTransaction())
            {
                // Weight is created before Material and Find and is never connected to Find.
                meta.DbFacade.MetaDAO.CreateAttributeDef("Weight", "Weight", null);
                var material = meta.DbFacade.MetaDAO.CreateAttributeDef("Material", "Material", null);
                material.ZentafenDataType = ZentafenDataType.String;
                // Find goes into the info group of the first listed class, and only Material is
                // connected to it.
                var find = meta.DbFacade.MetaDAO.CreateClassDef("Find", "F", meta.DbFacade.ListEntitiesOfIType<IClassDef>().First().InfoGroupDef, null);
                find.ObjectDef.ConnectAttributeDef(material, true);
                tx.Commit();
                (findId, materialId) = (find.MetaId, material.MetaId);
            }
            // The metadata session is closed before a DbaSession logs in to add data.
            meta.Close(true);
            var data = DbaSession.CreateNewSession(null, Second.Idf);
            Assert.True(data.ZentafenLogin(Second.UserName, Second.Password));
            var flint = data.DbFacade.DataDAO.CreateObject(data.DbFacade.Get<IClassDef>(findId), null, true);
            // CreateIfNotExisting adds the Material value to the new object, which is then saved
            // as new.
            data.DbFacade.DataDAO.SetAttributeValue(flint, materialId, "flint", AttributeHandling.CreateIfNotExisting);
            data.DbFacade.SaveNewEntity(flint);
            data.Close();
            Root = Directory.CreateTempSubdirectory("zentafen-search-").FullName;
            // A random suffix keeps the plain database's name unique between runs.
            Plain = "zt_srch_c_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            SiteDatabase.Create(Server, Root, Plain, "C");
        }

        /// <summary>
        /// Property initializers run before the constructor body, so Server already exists when the
        /// constructor uses it.
        /// </summary>
        public PostgresFixture Server { get; } = new PostgresFixture();
        public FindsSite First { get; }
        public TemplateSite Second { get; }
        public string Root { get; }
        public string Plain { get; }
        /// <summary>
        /// The order is First, Second, Plain; the tests index databases by it.
        /// </summary>
        public string[] Names => new[] { First.Name, Second.Name, Plain };

        public void Dispose()
        {
            // Connections are cleared before the sites and the plain database are dropped.
            DbMgr.ClearConnections();
            First.Dispose();
            Second.Dispose();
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
            // SpinUntil polls QueryCount, and the one-minute limit fails the test instead of
            // hanging it. AddQueuedRows runs only after the wait, so the returned table holds
            // every row the workers queued.
            Assert.True(SpinWait.SpinUntil(() => search.QueryCount == 0, TimeSpan.FromMinutes(1)), "the search did not end");
            search.AddQueuedRows();
            return search.SearchResult;
        }

        private static string[] Lines(DataTable table, params string[] columns)
        {
            // Each row becomes its chosen column values joined by spaces; for example, Database
            // 'x' with Material 'flint' gives 'x flint'. Sorting makes the comparison independent
            // of worker timing.
            return table.Rows.Cast<DataRow>().Select(r => string.Join(" ", columns.Select(c => r[c]))).OrderBy(s => s).ToArray();
        }

        private List<PgDatabase> Databases(DbMgr dbMgr)
        {
            var all = dbMgr.ListZentafenDatabases();
            // Databases are looked up by name and returned in Names order.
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
            // The class list comes from the first database, through a guest session.
            classSearch.Initialize(DbaSession.CreateGuestSession(new BasicMessageService(), "Database Search", databases[0]));
            classSearch.SelectedClass = classSearch.Classes.Single(c => c.ClassDef.Name == "Find");
            classSearch.Attributes.Single(a => a.Value == "Material").IsChecked = true;

            // Mapped onto the second site's own ids; the third has no class "Find".
            var search = new DbSearch();
            // With the class search applied, the first site yields antler, the second flint, and
            // Plain nothing, since it has no Find class.
            search.SetQuery(DbMgr.SELECT_USERS_SQL, classSearch, false);
            Assert.Equal(new[] { $"{_sites.Names[0]} antler", $"{_sites.Names[1]} flint" }.OrderBy(s => s),
                Lines(Run(search, pool, databases), "Database", "Material"));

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
                // The initial DbMgr connects while the role still has LOGIN; NOLOGIN is set only
                // after that.
                refused.MakeInitialDbMgr();
                using (var c = _sites.Server.Open())
                    new NpgsqlCommand($"ALTER ROLE {role} NOLOGIN", c).ExecuteNonQuery();
                using var pool = new DbThreadPool(1, 1);
                // The workers now cannot connect, yet Run still returns, with no rows.
                Assert.Empty(Run(search, pool, new List<PgDatabase> { refused.PgDatabase }).Rows);
            }
            finally
            {
                // Connections are closed and cleared before DROP ROLE, in the finally block, so
                // the role is removed even when an assertion fails.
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
            // The query names a column that does not exist, so it fails on every database.
            search.SetQuery("SELECT o.\"Nmae\" FROM \"Object\" o", null, false);

            Assert.Empty(Run(search, pool, databases).Rows);
            var lines = search.ErrorText().Split(Environment.NewLine);
            // ErrorText holds one 'name: message' line per database, in name order.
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
            search.SetQuery("SELECT o.\"ObjectId\", o.\"PublicId\", o.\"Name\" FROM \"Object\" o", null, false);
            var result = Run(search, pool, Databases(dbMgr).Take(2).ToList());
            Assert.NotEmpty(result.Rows);

            // SaveAction writes the result the window holds to the file chosen, by its extension.
            var folder = Directory.CreateTempSubdirectory("zentafen-save-").FullName;
            try
            {
                // The extension picks the format: tab-separated text for .txt and a workbook for
                // .xlsx.
                TableIO.DataTableToFile(result, Path.Combine(folder, "result.txt"));
                TableIO.DataTableToFile(result, Path.Combine(folder, "result.xlsx"));
                var text = File.ReadAllLines(Path.Combine(folder, "result.txt"));
                // The text file starts with a tab-joined header of all the column names.
                Assert.Equal(string.Join("\t", result.Columns.Cast<DataColumn>().Select(c => c.ColumnName)), text[0]);
                // Fields 0, 2 and 4 of each data line are compared with Database, ObjectId and
                // Name.
                Assert.Equal(Lines(result, "Database", "ObjectId", "Name"), text.Skip(1).Select(l => l.Split('\t')).Select(f => $"{f[0]} {f[2]} {f[4]}").OrderBy(s => s));
                // Read back through ExcelMgr, the workbook gives the same Database, ObjectId and
                // Name values.
                Assert.Equal(Lines(result, "Database", "ObjectId", "Name"), Lines(ExcelMgr.ExcelToDataTable(Path.Combine(folder, "result.xlsx")), "Database", "ObjectId", "Name"));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
            dbMgr.Close();
        }
    }
}
