/*
 * Tests searching several site databases at once. The TwoSites fixture builds two sites and seeds
 * each with one named object, 'Find 0' and 'Find 1'. It also gives the first site a
 * self-intersecting polygon, drawn with a symbol of another class, and an unnamed object. Each
 * test logs in through Connect, gets the sites from DbMgr, runs SQL on them with a DbThreadPool,
 * and checks that each result row names its source in a "Database" column. Some tests change the
 * shared databases: one adds attribute rows, and another refuses and then allows logins.
 */
using Npgsql;
using Xunit;
using Zentafen.DataAccess;
using Zentafen.DatabaseSearch.Data;
using Zentafen.DatabaseSearch.Properties;
using Zentafen.DatabaseSearch.ViewModels;
using Zentafen.Db.Common.Data;
using Zentafen.SystemUtils;
using Zentafen.Tests.DataCore;

namespace Zentafen.Tests.DatabaseSearch
{
    /// <summary>
    /// Two site databases made by the data-core code, each with one object; the first also holds
    /// an invalid geometry drawn with the symbol of another class.
    /// </summary>
    public class TwoSites : IDisposable
    {
        public TwoSites()
        {
            Root = Directory.CreateTempSubdirectory("zentafen-search-").FullName;
            // A random eight-character suffix keeps these database names from clashing with other
            // runs on the same server.
            var tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            Names = new[] { "zt_srch_a_" + tag, "zt_srch_b_" + tag };
            for (var i = 0; i < 2; i++)
            {
                SiteDatabase.Create(Server, Root, Names[i], "S" + i);
                using var c = Server.Open(Names[i]);
                // MetaId 1 is a definition, object definition and class at once, so object 1 of
                // class 1 is the single named object in each site.
                new NpgsqlCommand($"INSERT INTO \"Definition\" (\"MetaId\", \"Name\") VALUES (1, 'Find'); INSERT INTO \"ObjectDef\" (\"MetaId\") VALUES (1);" +
                    $"INSERT INTO \"ClassDef\" (\"MetaId\") VALUES (1); INSERT INTO \"Object\" (\"ObjectId\", \"ClassId\", \"PublicId\", \"Name\") VALUES (1, 1, 1, 'Find {i}');", c).ExecuteNonQuery();
            }
            using var a = Server.Open(Names[0]);
            // Class 8 'Pit' owns symbol 5, but object 2 (class 1, no name) is drawn with it
            // through geo object 3. The polygon's edges (0 0)-(1 1) and (1 0)-(0 1) cross at (0.5
            // 0.5), making it invalid. Geo object 4 is a point with no symbol, linked to object 1.
            new NpgsqlCommand("INSERT INTO \"Definition\" (\"MetaId\", \"Name\") VALUES (8, 'Pit'); INSERT INTO \"ObjectDef\" (\"MetaId\") VALUES (8); INSERT INTO \"ClassDef\" (\"MetaId\") VALUES (8);" +
                "INSERT INTO \"SymbolDef\" (\"SymbolId\", \"ClassId\") VALUES (5, 8); INSERT INTO \"Object\" (\"ObjectId\", \"ClassId\", \"PublicId\") VALUES (2, 1, 2);" +
                "INSERT INTO \"GeoObject\" (\"ObjectId\", \"SymbolId\", the_geom) VALUES (3, 5, 'POLYGON((0 0, 1 1, 1 0, 0 1, 0 0))'), (4, NULL, 'POINT(1 1)');" +
                "INSERT INTO \"GeoRel\" (\"ObjectId\", \"GeoObjectId\") VALUES (2, 3), (1, 4);", a).ExecuteNonQuery();
        }

        /// <summary>
        /// Each fixture gets its own PostgresFixture, whose Builder the Connect methods change.
        /// </summary>
        public PostgresFixture Server { get; } = new PostgresFixture();
        public string Root { get; }
        public string[] Names { get; }

        /// <summary>
        /// Logged in to the server as ConnectToServerDialogViewModel does, with a pool of worker
        /// connections cloned from it.
        /// </summary>
        public DbMgr Connect() => Connect(Server);

        /// <summary>
        /// Static so a connection can be made for any PostgresFixture, not only this fixture's own.
        /// </summary>
        public static DbMgr Connect(PostgresFixture server)
        {
            var b = server.Builder;
            // Logs in to the maintenance database; the site databases are found and reached from
            // this login.
            b.Database = "postgres";
            // Keeps the password in ConnectionString after opening, which the cloned worker
            // connections need to log in.
            b.PersistSecurityInfo = true;
            // With pooling off, closing a connection ends its server session. PostgreSQL refuses
            // to drop a database that still has sessions, which Dispose does.
            b.Pooling = false;
            // Init and ClearConnections reset DbMgr's static state so that each test starts
            // without connections left by an earlier one.
            DbMgr.Init();
            DbMgr.ClearConnections();
            var dbMgr = new DbMgr(b.ConnectionString, true);
            dbMgr.MakeInitialDbMgr();
            return dbMgr;
        }

        public void Dispose()
        {
            // Connections are cleared before the drops, since the server will not drop a database
            // still in use.
            DbMgr.ClearConnections();
            foreach (var name in Names)
            {
                SiteDatabase.Drop(Server, name);
            }
            Directory.Delete(Root, true);
        }
    }

    [Collection("postgres")]
    public class MultiDbSearchTests : IClassFixture<TwoSites>
    {
        private readonly TwoSites _sites;

        public MultiDbSearchTests(TwoSites sites)
        {
            _sites = sites;
        }

        [Fact]
        public void DetectedDatabases_SearchedInOneGo_GiveTheRowsOfEachWithItsName()
        {
            var dbMgr = _sites.Connect();
            using var pool = new DbThreadPool(2, 4);

            // Scans the server for site databases. The maintenance database 'postgres' must not be
            // taken for one.
            var found = dbMgr.DetectZentafenDatabases(pool, null, null);
            Assert.Contains(_sites.Names[0], found.Keys);
            Assert.Contains(_sites.Names[1], found.Keys);
            Assert.DoesNotContain("postgres", found.Keys);

            // Both sites are searched in one call. Each result row gets a "Database" column beside
            // the selected "Name".
            var dt = dbMgr.MulitDbExecute(pool, _sites.Names.Select(n => found[n]).ToList(), "SELECT o.\"Name\" FROM \"Object\" o WHERE o.\"Name\" IS NOT NULL", "{0}", null);
            // The rows are sorted before comparing, because the workers may return the databases
            // in any order.
            var rows = dt.Rows.Cast<System.Data.DataRow>().Select(r => r["Database"] + ":" + r["Name"]).OrderBy(s => s);
            Assert.Equal(new[] { _sites.Names[0] + ":Find 0", _sites.Names[1] + ":Find 1" }, rows);
            dbMgr.Close();
        }

        [Fact]
        public void Presets_FindTheInvalidGeometryAndTheSymbolOfAnotherClass()
        {
            var dbMgr = _sites.Connect();
            using var pool = new DbThreadPool(2, 2);
            // ListZentafenDatabases is keyed by database name, like the result of
            // DetectZentafenDatabases.
            var databases = dbMgr.ListZentafenDatabases();
            var sites = _sites.Names.Select(n => databases[n]).ToList();

            // As the window runs a preset: its SQL on the SQL tab, searched like any query.
            var search = new DbSearch();
            search.SetQuery(Resources.Select_Invalid_Geometries, null, false);
            // Only the first site holds the invalid polygon. The row reports object 2, the object
            // linked to geo object 3 by GeoRel, not the geo object itself.
            var bad = Assert.Single(WindowSearchTests.Run(search, pool, sites).Rows.Cast<System.Data.DataRow>());
            Assert.Equal(_sites.Names[0], bad["Database"]);
            Assert.Equal(2, bad["ObjectId"]);
            Assert.Contains("Self-intersection", (string)bad["Reason"]);

            search.SetQuery(Resources.Select_Invalid_Class_Symbols, null, false);
            // Symbol 5 belongs to class 8 but draws an object of class 1, so it is the one
            // class-symbol mismatch.
            Assert.Equal(5, Assert.Single(WindowSearchTests.Run(search, pool, sites).Rows.Cast<System.Data.DataRow>())["SymbolId"]);
            dbMgr.Close();
        }

        /// <summary>
        /// Each query returns just 'Find 1' from the second site, since it has no object 3. The
        /// column the search adds must fit DISTINCT and DISTINCT ON, whose expressions must lead
        /// the ORDER BY if one is present.
        /// </summary>
        [Theory]
        [InlineData("SELECT DISTINCT o.\"Name\" FROM \"Object\" o WHERE o.\"ObjectId\" IN (1, 3)")]
        [InlineData("SELECT DISTINCT ON (o.\"ClassId\", o.\"Name\") o.\"Name\" FROM \"Object\" o WHERE o.\"ObjectId\" = 1")]
        [InlineData("SELECT DISTINCT ON (lower(o.\"Name\")) o.\"Name\" FROM \"Object\" o WHERE o.\"ObjectId\" = 1")]
        public void DistinctQuery_GetsTheDatabaseAndLocationInItsSelectList(string sql)
        {
            var dbMgr = _sites.Connect();
            // The first out value is not needed here. The error must be null, meaning the
            // rewritten SQL ran.
            var dt = dbMgr.Execute(out _, out var error, dbMgr.ListZentafenDatabases()[_sites.Names[1]], sql);
            Assert.Null(error);
            var row = Assert.Single(dt.Rows.Cast<System.Data.DataRow>());
            // "Database" was not in the SQL, so its presence shows that the search added it to the
            // select list.
            Assert.Equal(_sites.Names[1] + ":Find 1", row["Database"] + ":" + row["Name"]);
            dbMgr.Close();
        }

        [Fact]
        public void ClassSearch_AttributeWhoseIdIsInItsJoinAlias_IsMappedOntoTheOtherDatabase()
        {
            // The model rows a session reads for Find's two attributes. Material is the second one
            // searched (joined as a2 and av2): id 2 in the first site, 4 in the second.
            for (var i = 0; i < 2; i++)
            {
                using var c = _sites.Server.Open(_sites.Names[i]);
                // Material gets different definition ids per site, so a column built from the
                // first site's ids would miss the second site's values unless the search maps
                // them.
                var material = i == 0 ? 2 : 4;
                new NpgsqlCommand($"INSERT INTO \"SysDefs\" VALUES (-10, 1); INSERT INTO \"Definition\" (\"MetaId\", \"Name\") VALUES (3, 'Weight'), ({material}, 'Material'), (5, 'Finds');" +
                    "INSERT INTO \"InfoGroupDef\" (\"MetaId\") VALUES (5); UPDATE \"ClassDef\" SET \"InfoGroupDefId\" = 5; UPDATE \"ObjectDef\" SET \"Code\" = 'F';" +
                    $"INSERT INTO \"AttributeDef\" (\"MetaId\", \"Label\", \"DataType\") VALUES (3, 'Weight', 'String'), ({material}, 'Material', 'String');" +
                    $"INSERT INTO \"AttributeMember\" (\"ObjectDefId\", \"AttributeDefId\", \"AttributeMemberId\") VALUES (1, 3, 1), (1, {material}, 2);" +
                    $"INSERT INTO \"Attribute\" (\"AttributeId\", \"ObjectId\", \"MetaId\") VALUES (1, 1, {material});" +
                    $"INSERT INTO \"AttributeValue\" (\"AttributeValueId\", \"AttributeId\", \"Value\") VALUES (1, 1, 'flint {i}');", c).ExecuteNonQuery();
            }
            var dbMgr = _sites.Connect();
            var databases = dbMgr.ListZentafenDatabases();
            var sites = _sites.Names.Select(n => databases[n]).ToList();
            var classSearch = new ClassAttributeSearchViewModel();
            // The class and attribute lists come from a session on the first site only, so the
            // join aliases carry that site's ids.
            classSearch.Initialize(DbaSession.CreateGuestSession(new BasicMessageService(), "Database Search", sites[0]));
            classSearch.SelectedClass = classSearch.Classes.Single(c => c.ClassDef.Name == "Find");
            classSearch.Attributes.ForEach(a => a.IsChecked = true);
            var search = new DbSearch();
            search.SetQuery(DbMgr.SELECT_USERS_SQL, classSearch, false);
            using var pool = new DbThreadPool(2, 2);

            var dt = WindowSearchTests.Run(search, pool, sites);

            // Only object 1's rows are compared, because object 2 in the first site has no
            // Material value.
            Assert.Equal(new[] { _sites.Names[0] + ":flint 0", _sites.Names[1] + ":flint 1" },
                dt.Rows.Cast<System.Data.DataRow>().Where(r => (int)r["ObjectId"] == 1).Select(r => r["Database"] + ":" + r["Material"]).OrderBy(s => s));
            dbMgr.Close();
        }

        [Fact]
        public void DatabaseRefusingTheLogin_IsReported_AndTheOthersAreStillSearched()
        {
            var refused = _sites.Names[0];
            var dbMgr = _sites.Connect();
            // Listed before logins are refused, so the refused database is still among those
            // searched.
            var databases = dbMgr.ListZentafenDatabases();
            using (var c = _sites.Server.Open())
                new NpgsqlCommand($"ALTER DATABASE \"{refused}\" ALLOW_CONNECTIONS false", c).ExecuteNonQuery();
            try
            {
                const string sql = "SELECT o.\"Name\" FROM \"Object\" o WHERE o.\"Name\" IS NOT NULL";

                // One worker: the refused database and the next one share its connection.
                using var pool = new DbThreadPool(1, 1);
                var dt = dbMgr.MulitDbExecute(pool, _sites.Names.Select(n => databases[n]).ToList(), sql, "{0}", null);
                Assert.Equal(_sites.Names[1], Assert.Single(dt.Rows.Cast<System.Data.DataRow>())["Database"]);

                // A single-database Execute returns null and passes the server's refusal text out
                // as the error.
                Assert.Null(dbMgr.Execute(out _, out var error, databases[refused], sql));
                Assert.Contains("not currently accepting connections", error);
                dbMgr.Close();
            }
            finally
            {
                // Logins are allowed again even if an assertion failed, so later tests and the
                // drop in Dispose can connect.
                using var c = _sites.Server.Open();
                new NpgsqlCommand($"ALTER DATABASE \"{refused}\" ALLOW_CONNECTIONS true", c).ExecuteNonQuery();
            }
        }
    }
}
