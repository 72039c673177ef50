/*
 * Checks DbManager's site creation, listing, template, public-id, delete and login paths against a
 * real PostgreSQL server. SiteDatabase builds one empty site per test class through Create, which
 * other fixtures and tests also call, and Drop removes a database. SiteDatabaseTests share that
 * site: each test that inserts rows either uses its own meta ids or removes its rows or rolls
 * back, so the shared schema stays usable. DeleteDatabaseTests make their own databases and always
 * drop them in finally.
 */
using Npgsql;
using Xunit;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.Db.Common.Entities;

namespace Zentafen.Tests.DataCore
{
    /// <summary>
    /// A site database made once for the tests of this class, the way the database part of
    /// DbManager.CreateNewDb and the converter make one: site folders, database with PostGIS,
    /// counters, schema, functions, .idf file and login account.
    /// </summary>
    public class SiteDatabase : IDisposable
    {
        public SiteDatabase()
        {
            Server = new PostgresFixture();
            Root = Directory.CreateTempSubdirectory("zentafen-site-").FullName;
            // The name is unique per fixture: "zt_site_" plus the first 8 hex digits of a new
            // GUID.
            Name = "zt_site_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Idf = Create(Server, Root, Name, "T1");
        }

        public PostgresFixture Server { get; }
        public string Root { get; }
        public string Name { get; }
        public IdfFile Idf { get; }

        public static IdfFile Create(PostgresFixture server, string root, string dbName, string id)
        {
            var dbm = new DbManager(server.ConnectionString);
            dbm.CreateFolderTree(Path.Combine(root, dbName), out _);
            // No tablespace is given, so the database lands in pg_default, as
            // ListDatabases_HasNewDatabaseButNoTemplates checks.
            dbm.CreateDatabase(dbName, null, true);
            // Only the three counters the schema needs at the start are made, each starting at 1.
            dbm.AddCounters(new SortedList<string, int> { { "definition_metaid_seq", 1 }, { "object_objectid_seq", 1 }, { "versionreference_id_seq", 1 } });
            dbm.CreateTables();
            dbm.AddPrimaryKeys();
            dbm.AddIndexes();
            dbm.AddForeignKeyConstraints();
            dbm.SurrogateKeyAsPrimary();
            // Each function creator reports success with true, and a failure stops the fixture
            // here.
            Assert.True(dbm.CreatePublicIdFunctions());
            Assert.True(dbm.CreateConvertRtfFunctions());
            Assert.True(dbm.CreateMakeRasterFunction());
            // The server version is read before dbm.Close, since the .idf records it.
            var idf = IdfFile.CreateAndSave(root, "Test site", dbName, id, server.Builder, dbm.GetPostgreSQLVersion());
            dbm.CreateUserAndGrantDatabaseAccess(dbName);
            dbm.Close();
            return idf;
        }

        public static void Drop(PostgresFixture server, string dbName)
        {
            // Pooled connections left idle by this process are cleared first; WITH (FORCE) ends
            // any other connections to the database. IF EXISTS lets finally blocks call Drop
            // whether or not the database was made.
            NpgsqlConnection.ClearAllPools();
            using var c = server.Open();
            new NpgsqlCommand($"DROP DATABASE IF EXISTS \"{dbName}\" WITH (FORCE)", c).ExecuteNonQuery();
        }

        public void Dispose()
        {
            Drop(Server, Name);
            Directory.Delete(Root, true);
        }
    }

    [Collection("postgres")]
    public class SiteDatabaseTests : IClassFixture<SiteDatabase>
    {
        private readonly SiteDatabase _site;

        public SiteDatabaseTests(SiteDatabase site)
        {
            _site = site;
        }

        [Fact]
        public void NewDatabase_HasSchemaFunctionsSiteFoldersAndIdfLogin()
        {
            // The .idf lies in the site folder, named after the database, where Create saved it.
            var idf = IdfFile.Load(Path.Combine(_site.Root, _site.Name, _site.Name + ".idf"));
            Assert.Equal(_site.Name, idf.Database);
            Assert.True(Directory.Exists(Path.Combine(idf.SitePath, "File data", "Object")));
            Assert.True(Directory.Exists(idf.DatabasePath));

            // The .idf's own account reaches the new database.
            using var c = new NpgsqlConnection(idf.BuildConnectionString(null, null, "test"));
            c.Open();
            // A query that returns no rows still proves the schema exists and that this account
            // may read it.
            Assert.Equal(0L, new NpgsqlCommand("SELECT count(*) FROM \"Definition\" WHERE false", c).ExecuteScalar());
            // The marker query identifies the database as a Zentafen one.
            Assert.Equal("Zentafen DB", new NpgsqlCommand(DbManagerBase.SELECT_VALID_ZENTAFEN, c).ExecuteScalar());
            // The RTF hex escape in the input comes back as the å of the plain text.
            Assert.Equal("Hej på dig", new NpgsqlCommand("SELECT convert_rtf('{\\rtf1\\ansi{\\fonttbl{\\f0 Arial;}}\\f0 Hej p\\''e5 dig}', 0)", c).ExecuteScalar());
        }

        [Fact]
        public void ListDatabases_HasNewDatabaseButNoTemplates()
        {
            var dbm = new DbManager(_site.Server.ConnectionString);
            // The result is keyed by database name.
            var databases = dbm.ListDatabases();
            dbm.Close();

            Assert.Contains(_site.Name, databases.Keys);
            Assert.DoesNotContain("template1", databases.Keys);
            Assert.Equal("pg_default", databases[_site.Name].TableSpace.Name);
            using var c = new NpgsqlConnection(databases[_site.Name].GetPgConnectionString("test"));
            c.Open();
            Assert.Equal(_site.Name, c.Database);
        }

        [Fact]
        public void ReservePublicId_GivesLowestFreeIdInSegment_AndReleasedIdsComeBack()
        {
            using var c = _site.Server.Open(_site.Name);
            new NpgsqlCommand("INSERT INTO \"Definition\" (\"MetaId\", \"Name\") VALUES (1, 'Find'); INSERT INTO \"ObjectDef\" (\"MetaId\") VALUES (1);" +
                "INSERT INTO \"ClassDef\" (\"MetaId\") VALUES (1); INSERT INTO \"Object\" (\"ObjectId\", \"ClassId\", \"PublicId\") VALUES (1, 1, 200);", c).ExecuteNonQuery();
            try
            {
                // Calls the reservation function directly with user id 7, over the test's own
                // connection.
                int Reserve(int lower, int upper)
                {
                    // The statement PublicIdManager.ReserveNextPublicId sends.
                    var cmd = new NpgsqlCommand("select reservePublicId(@luid, @uuid, @userId);", c);
                    cmd.Parameters.AddWithValue("luid", lower);
                    cmd.Parameters.AddWithValue("uuid", upper);
                    cmd.Parameters.AddWithValue("userId", 7);
                    return Convert.ToInt32(cmd.ExecuteScalar());
                }

                // Object 200 already holds public id 200, so the lowest free id in 200–202 is 201,
                // then 202. A third call finds the range full and raises an error.
                Assert.Equal(201, Reserve(200, 202));
                Assert.Equal(202, Reserve(200, 202));
                var full = Assert.Throws<PostgresException>(() => Reserve(200, 202));
                Assert.Contains("No free public id", full.MessageText);

                // Releasing 201 makes it the lowest free id again.
                PublicIdManager.TryReleaseReservedIds(c, new List<int> { 201 });
                Assert.Equal(201, Reserve(200, 202));
                Assert.Equal(10000001, Reserve(10000001, 0));
            }
            finally
            {
                // The rows are removed child first, so foreign keys allow each delete; the shared
                // site is then as before this test.
                new NpgsqlCommand("DELETE FROM \"ReservedIds\"; DELETE FROM \"Object\" WHERE \"ObjectId\" = 1; DELETE FROM \"ClassDef\" WHERE \"MetaId\" = 1;" +
                    "DELETE FROM \"ObjectDef\" WHERE \"MetaId\" = 1; DELETE FROM \"Definition\" WHERE \"MetaId\" = 1;", c).ExecuteNonQuery();
            }
        }

        [Fact]
        public void MetadataTemplate_ExportedAndImportedIntoNewDatabase_KeepsMetadata()
        {
            using (var c = _site.Server.Open(_site.Name))
            {
                // Ids 10 and 11 differ from the 20–23 used by the read-back test, since both add
                // rows to the same shared database that stay there.
                new NpgsqlCommand(
                    "INSERT INTO \"Definition\" VALUES (10, NULL, 'Find', NULL, NULL, NULL, NULL, true), (11, NULL, 'Material', NULL, NULL, NULL, NULL, false);" +
                    "INSERT INTO \"AttributeDef\" VALUES (11, 'Material', false, true, false, 'String', NULL, 50);" +
                    "INSERT INTO \"ObjectDef\" VALUES (10, 'F', 0, 255, true, true);" +
                    "INSERT INTO \"AttributeMember\" (\"AttributeMemberId\", \"ObjectDefId\", \"AttributeDefId\") VALUES (5, 10, 11);", c).ExecuteNonQuery();
            }
            string dir = Path.Combine(_site.Root, "templates");
            var exporter = new DbManager(_site.Server.ConnectionString) { Database = _site.Name };
            // A successful export returns null.
            Assert.Null(exporter.ExportMetadataTemplate(dir, "site.db3"));
            exporter.Close();

            string file = Path.Combine(dir, "site.db3");
            Assert.True(MetadataTemplate.IsMetadataTemplateFile(file));
            var template = new MetadataTemplate(file);
            // The template records model version 2 and takes the source database's name.
            Assert.Equal(2, template.ModelVersion);
            Assert.Equal(_site.Name, template.Name);

            string copy = _site.Name + "_copy";
            var importer = new DbManager(_site.Server.ConnectionString);
            try
            {
                importer.CreateDatabase(copy, null, true);
                // The import lands in the copy, as the reads below show.
                importer.ImportMetadataTemplate(template);
                importer.Close();
                using var c = _site.Server.Open(copy);
                Assert.Equal(true, new NpgsqlCommand("SELECT \"IsSystemDefinition\" FROM \"Definition\" WHERE \"Name\" = 'Find'", c).ExecuteScalar());
                Assert.Equal((short)50, new NpgsqlCommand("SELECT \"Length\" FROM \"AttributeDef\" WHERE \"MetaId\" = 11", c).ExecuteScalar());
                // The member keys are put back by the surrogate-key scripts.
                var dup = Assert.Throws<PostgresException>(() => new NpgsqlCommand("INSERT INTO \"AttributeMember\" (\"AttributeMemberId\", \"ObjectDefId\", \"AttributeDefId\") VALUES (5, 10, 11)", c).ExecuteNonQuery());
                Assert.Equal(PostgresErrorCodes.UniqueViolation, dup.SqlState);
            }
            finally
            {
                SiteDatabase.Drop(_site.Server, copy);
            }
        }

        [Fact]
        public void MetadataTemplate_ReadThroughMetaDbFacade_FindsClassAttributeAndAlternative()
        {
            // The tree 003's metadata-import dialog shows: classes from the template, their
            // attribute members and the alternatives of each attribute, found through DbCache.
            using (var c = _site.Server.Open(_site.Name))
            {
                new NpgsqlCommand(
                    "INSERT INTO \"Definition\" VALUES (20, NULL, 'Pit', NULL, NULL, NULL, NULL, false), (21, NULL, 'Fill', NULL, NULL, NULL, NULL, false)," +
                    " (22, NULL, 'Clay', NULL, NULL, NULL, NULL, false), (23, NULL, 'Features', NULL, NULL, NULL, NULL, false);" +
                    "INSERT INTO \"InfoGroupDef\" VALUES (23, true, 0);" +
                    "INSERT INTO \"ObjectDef\" VALUES (20, 'P', 0, 255, true, true);" +
                    "INSERT INTO \"ClassDef\" (\"MetaId\", \"InfoGroupDefId\") VALUES (20, 23);" +
                    "INSERT INTO \"AttributeDef\" VALUES (21, 'Fill', false, true, false, 'String', NULL, 50);" +
                    "INSERT INTO \"AttributeMember\" (\"AttributeMemberId\", \"ObjectDefId\", \"AttributeDefId\") VALUES (7, 20, 21);" +
                    "INSERT INTO \"AlternativeDef\" VALUES (22, 21, 'Clay');", c).ExecuteNonQuery();
            }
            string dir = Path.Combine(_site.Root, "readback");
            var exporter = new DbManager(_site.Server.ConnectionString) { Database = _site.Name };
            Assert.Null(exporter.ExportMetadataTemplate(dir, "site.db3"));
            exporter.Close();

            // The facade reads the template file directly, and the finally closes it even if a
            // check fails.
            var facade = new MetadataTemplate(Path.Combine(dir, "site.db3")).GetDbFacade();
            try
            {
                var classDef = facade.ListClassDefs()[20];
                Assert.Equal("Pit", classDef.Name);
                Assert.Equal("Features", classDef.InfoGroupDef.Name);
                var member = Assert.Single(classDef.ObjectDef.AttributeMembers);
                Assert.Equal("Fill", member.AttributeDef.Label);
                Assert.Equal("Clay", Assert.Single(member.AttributeDef.AlternativeDefs).Value);
            }
            finally
            {
                facade.Close();
            }
        }

        [Fact]
        public void ConverterInserts_DefinitionWithoutId_AndCounterRow_Work()
        {
            using var c = _site.Server.Open(_site.Name);
            // Everything this test sends runs in one transaction that is rolled back at the end,
            // so the shared site keeps no rows.
            using var t = c.BeginTransaction();
            // The statements Converter sends: ids come from the sequences, counters are (MetaId, value).
            new NpgsqlCommand("INSERT INTO \"VersionReference\" (\"Name\", \"Description\", \"Type\") VALUES('V', 'V', null);" +
                "INSERT INTO \"Definition\" (\"Name\", \"Description\", \"IsSystemDefinition\", \"VersionReferenceId\") VALUES('S', 'S', false, currval('versionreference_id_seq'));" +
                "INSERT INTO \"Counter\" VALUES(5, 41);", c, t).ExecuteNonQuery();
            // currval gives the meta id the insert above just took on this connection.
            var metaId = new NpgsqlCommand("select currval('definition_metaid_seq'::regclass);", c, t).ExecuteScalar();
            Assert.Equal("S", new NpgsqlCommand($"SELECT \"Name\" FROM \"Definition\" WHERE \"MetaId\" = {metaId}", c, t).ExecuteScalar());
            Assert.Equal(41, new NpgsqlCommand("SELECT \"CurrentObjectId\" FROM \"Counter\" WHERE \"MetaId\" =5", c, t).ExecuteScalar());
            t.Rollback();
        }

        [Fact]
        public void CreateDatabase_NameInUse_IsRefusedByTheServer()
        {
            var dbm = new DbManager(_site.Server.ConnectionString);
            // CreateDatabase does not catch the server's duplicate-database error; it reaches the
            // caller.
            var e = Assert.Throws<PostgresException>(() => dbm.CreateDatabase(_site.Name, null, true));
            Assert.Equal(PostgresErrorCodes.DuplicateDatabase, e.SqlState);
            dbm.Close();
        }
    }

    [Collection("postgres")]
    public class DeleteDatabaseTests
    {
        private readonly PostgresFixture _server;

        public DeleteDatabaseTests(PostgresFixture server)
        {
            _server = server;
        }

        [Fact]
        public void DeleteDatabaseAndFiles_RemovesDatabaseAndSiteFolder()
        {
            string root = Directory.CreateTempSubdirectory("zentafen-del-").FullName;
            string name = "zt_del_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                var idf = SiteDatabase.Create(_server, root, name, "D1");
                // This manager is connected to the site database itself, using the server's admin
                // name and password.
                var dbm = new DbManager(idf.BuildConnectionString(_server.Builder.Username, _server.Builder.Password));

                // The three outs report whether the database was deleted, whether the tablespace
                // was deleted, and the error text.
                Assert.True(dbm.DeleteDatabaseAndFiles(idf.Database, idf.SitePath, true, out bool dbDeleted, out _, out _));

                Assert.True(dbDeleted);
                Assert.False(Directory.Exists(idf.SitePath));
                Assert.DoesNotContain(name, new DbManager(_server.ConnectionString).ListDatabases().Keys);
            }
            finally
            {
                // Drop uses IF EXISTS, so cleanup after a successful delete raises no error.
                SiteDatabase.Drop(_server, name);
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void DeleteDatabaseAndFiles_AlsoDropsTheTablespaceInTheSiteFolder()
        {
            string root = Directory.CreateTempSubdirectory("zentafen-ts-").FullName;
            string name = "zt_ts_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                // SetUnixFileMode and chown tie this test to a Unix host.
                File.SetUnixFileMode(root, (UnixFileMode)0b111_101_101);
                var dbm = new DbManager(_server.ConnectionString);
                dbm.CreateFolderTree(Path.Combine(root, name), out var dbDir);
                // The server's OS user owns the tablespace folder (System/Database), as PostgreSQL requires.
                System.Diagnostics.Process.Start("chown", new[] { "postgres", dbDir.FullName }).WaitForExit();
                dbm.CreateTableSpace(name, dbDir.FullName);
                // The second argument names the tablespace just made in the site folder.
                dbm.CreateDatabase(name, name, true);
                dbm.Close();

                var deleter = new DbManager(_server.ConnectionString);
                Assert.True(deleter.DeleteDatabaseAndFiles(name, Path.Combine(root, name), true, out bool dbDeleted, out bool tablespaceDeleted, out _));

                Assert.True(dbDeleted);
                Assert.True(tablespaceDeleted);
                Assert.False(Directory.Exists(Path.Combine(root, name)));
            }
            finally
            {
                SiteDatabase.Drop(_server, name);
                using var c = _server.Open();
                // The tablespace is dropped only after the database that used it, since PostgreSQL
                // refuses to drop a tablespace that is still in use.
                new NpgsqlCommand($"DROP TABLESPACE IF EXISTS \"{name}\"", c).ExecuteNonQuery();
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void DeleteDatabaseAndFiles_UnknownDatabase_ReportsIt()
        {
            var dbm = new DbManager(_server.ConnectionString);
            string missing = "zt_missing_" + Guid.NewGuid().ToString("N");
            // Switching to it is refused, not passed over.
            Assert.Equal(PostgresErrorCodes.InvalidCatalogName, Assert.Throws<PostgresException>(() => new DbManager(_server.ConnectionString).Database = missing).SqlState);
            // The return value is not checked; the outs carry the result.
            dbm.DeleteDatabaseAndFiles(missing, Path.Combine(Path.GetTempPath(), "zt-none"), true,
                out bool dbDeleted, out _, out string error);
            Assert.False(dbDeleted);
            Assert.Contains("Failed to find database", error);
        }

        [Fact]
        public void Login_WithWrongPassword_IsRefusedAsInvalidPassword()
        {
            var b = _server.Builder;
            b.Password = "wrong-" + Guid.NewGuid();
            // The constructor connects at once, so a bad password fails there with the server's
            // error.
            var e = Assert.Throws<PostgresException>(() => new DbManager(b.ConnectionString));
            Assert.Equal(PostgresErrorCodes.InvalidPassword, e.SqlState);
        }
    }
}
