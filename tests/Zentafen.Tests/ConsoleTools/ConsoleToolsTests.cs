/*
 * Runs three console tools through their entry points, in this process, against a PostgreSQL
 * server shared by the "postgres" collection, and checks each exit code and what is left in the
 * server and on disk. Each test instance gets its own database name and temporary folder, and
 * Dispose removes the site database, its "_r" and "_f" restore targets and the folder. CreateSite
 * makes the site a tool works on and Scalar queries the result. For the restore tests, Dump turns
 * the site into a pg_dump archive and Zip packs it with the archive comment db_restore reads.
 */
using System.Diagnostics;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;
using Npgsql;
using Xunit;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.Tests.DataCore;
using Zentafen.Tests.Infrastructure;
using Zentafen.Tests.NHibernate;
using Zentafen.UIComponents;

namespace Zentafen.Tests.ConsoleTools
{
    /// <summary>
    /// db_delete, db_restore and DbUpdate, each started through its Main with the arguments the
    /// README gives, on sites made by the data-core code.
    /// </summary>
    [Collection("postgres")]
    public class ConsoleToolsTests : IDisposable
    {
        private readonly PostgresFixture _server;
        /// <summary>
        /// Holds the sites, logs, dumps and archives; Dispose deletes it recursively.
        /// </summary>
        private readonly string _root = Directory.CreateTempSubdirectory("zentafen-tools-").FullName;
        /// <summary>
        /// The first eight hex digits of a GUID, e.g. "zt_tool_3f9a0c1b", so each test works on a
        /// database no other test uses.
        /// </summary>
        private readonly string _name = "zt_tool_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Kept as strings because each is passed on as a command-line argument.
        /// </summary>
        private readonly string _user, _password, _port;

        public ConsoleToolsTests(PostgresFixture server)
        {
            _server = server;
            var b = server.Builder;
            (_user, _password, _port) = (b.Username, b.Password, b.Port.ToString());
        }

        public void Dispose()
        {
            // Dispose drops the site and the two names the restore tests restore into.
            SiteDatabase.Drop(_server, _name);
            SiteDatabase.Drop(_server, _name + "_r");
            SiteDatabase.Drop(_server, _name + "_f");
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// Calls the entry point of the assembly that holds the given type, with args as its single
        /// string[] argument; DoNotWrapExceptions lets an exception from Main surface as itself
        /// rather than as a TargetInvocationException, and the cast expects Main to return int.
        /// </summary>
        private static int Run(Type program, params string[] args) =>
            (int)program.Assembly.EntryPoint.Invoke(null, BindingFlags.DoNotWrapExceptions, null, new object[] { args }, null);

        /// <summary>
        /// These types only serve to reach each tool's assembly.
        /// </summary>
        private static readonly Type DbDelete = typeof(Zentafen.DbDelete.DbDeleteError);
        private static readonly Type DbRestore = typeof(Zentafen.DbRestore.DbRestoreError);
        private static readonly Type DbUpdate = typeof(Zentafen.DbUpdate.Program);

        /// <summary>
        /// Returns the path of the site's .idf file.
        /// </summary>
        private string CreateSite() => SiteDatabase.Create(_server, _root, _name, "CT").FileName;

        /// <summary>
        /// Returns the first column of the first row; count(*) comes back as a 64-bit value, hence
        /// the 0L, 2L and 3L comparisons.
        /// </summary>
        private object Scalar(string database, string sql)
        {
            using var c = _server.Open(database);
            return new NpgsqlCommand(sql, c).ExecuteScalar();
        }

        [Fact]
        public void DbDelete_DropsTheDatabaseAndItsSiteFolder()
        {
            string idf = CreateSite();

            Assert.Equal(0, Run(DbDelete, "-U", _user, "-P", _password, "-L", Path.Combine(_root, "delete.log"), "-I", idf));

            Assert.False(Directory.Exists(Path.GetDirectoryName(idf)));
            // Checked from the postgres database, since the dropped one can no longer be opened.
            Assert.Equal(0L, Scalar("postgres", $"SELECT count(*) FROM pg_database WHERE datname = '{_name}'"));
            Assert.Contains("Deleting complete!", File.ReadAllText(Path.Combine(_root, "delete.log")));
        }

        [Theory]
        [InlineData(-1, "-X")]
        [InlineData(-1, "-U")]
        [InlineData(-2, "-I", "/nonexistent/site.idf")]
        public void DbDelete_BadArgument_GivesItsErrorCode(int expected, params string[] args)
        {
            // "-X" is an unknown option and "-U" lacks its value, both -1; an .idf path that does
            // not exist gives -2.
            Assert.Equal(expected, Run(DbDelete, args));
        }

        [Fact]
        public void DbDelete_SiteOnAServerThatDoesNotAnswer_IsNotReportedAsDeleted()
        {
            var idf = IdfFile.Load(CreateSite());
            // Port 1 makes the connection fail; exit code -3 together with the .idf still on disk
            // shows a failed connection is not counted as a deletion.
            idf.Port = 1;
            idf.Save(Path.GetDirectoryName(idf.FileName));

            Assert.Equal(-3, Run(DbDelete, "-U", _user, "-P", _password, "-I", idf.FileName));

            Assert.True(File.Exists(idf.FileName));
        }

        /// <summary>The dump the backup (BackUpDbViewModel) makes of the site: the public tables but PostGIS's own.</summary>
        private string Dump()
        {
            string dump = Path.Combine(_root, "site.backup");
            var dbm = new DbManager(_server.ConnectionString);
            // pg_dump is taken from the local binaries for the server's version.
            string pgBin = DbManager.GetLocalPgBinDir(dbm.GetPostgreSQLVersion());
            dbm.Close();
            // "-F c" writes a custom-format archive and "-b" includes large objects; "-t" keeps
            // the public tables and each "-T" drops one of PostGIS's. The password goes in through
            // PGPASSWORD, and the exit code is not checked.
            var pgDump = new ProcessStartInfo(Path.Combine(pgBin, "pg_dump")) { ArgumentList = { "-t", "public.*", "-T", "public.\"geography_columns\"",
                "-T", "public.\"geometry_columns\"", "-T", "public.\"spatial_ref_sys\"", "-h", "localhost", "-p", _port, "-U", _user, "-F", "c", "-b", "-f", dump, _name } };
            pgDump.Environment["PGPASSWORD"] = _password;
            Process.Start(pgDump).WaitForExit();
            return dump;
        }

        private static string Zip(string file, string comment, params (string File, string Entry)[] entries)
        {
            // Entries and the comment are written only at CommitUpdate.
            using var zip = ZipFile.Create(file);
            zip.BeginUpdate();
            foreach (var (path, entry) in entries)
                zip.Add(path, entry);
            zip.SetComment(comment);
            zip.CommitUpdate();
            return file;
        }

        [Fact]
        public void DbRestore_SingleDumpZip_IsRestoredUnderTheNameInItsComment()
        {
            CreateSite();
            // This row is what shows the data survived the restore.
            using (var c = _server.Open(_name))
                new NpgsqlCommand("INSERT INTO \"Definition\" (\"MetaId\", \"Name\") VALUES (1, 'Find')", c).ExecuteNonQuery();
            // The form db_restore reads: one entry, the database name in the comment.
            string zipFile = Zip(Path.Combine(_root, _name + "_r.zip"), _name + "_r, using default tablespace", (Dump(), "site.backup"));

            Assert.Equal(0, Run(DbRestore, "-U", _user, "-P", _password, "-D", _root, zipFile));

            Assert.Equal("Find", Scalar(_name + "_r", "SELECT \"Name\" FROM \"Definition\" WHERE \"MetaId\" = 1"));
            // The site's three functions must come across with the dump.
            Assert.Equal(3L, Scalar(_name + "_r", "SELECT count(DISTINCT proname) FROM pg_proc WHERE proname IN ('convert_rtf', 'make_raster', 'reservepublicid')"));
            // A database of that name exists now, so a second run skips it.
            Assert.Equal(0, Run(DbRestore, "-U", _user, "-P", _password, "-D", _root, zipFile));
        }

        [Fact]
        public void DbRestore_SingleDumpThatPgRestoreRefuses_LeavesNoDatabase_AndKeepsTheInput()
        {
            string notADump = Path.Combine(_root, "not-a-dump");
            // Plain text, so pg_restore cannot read it as an archive.
            File.WriteAllText(notADump, "not a dump");
            // An archive named .backup: only its extracted dump is deleted.
            string zipFile = Zip(Path.Combine(_root, _name + "_r.backup"), _name + "_r, using default tablespace", (notADump, "site.backup"));

            // -4 is the exit code for a dump pg_restore refuses.
            Assert.Equal(-4, Run(DbRestore, "-U", _user, "-P", _password, "-D", _root, zipFile));

            // No half-restored database may remain under the name from the comment.
            Assert.Equal(0L, Scalar("postgres", $"SELECT count(*) FROM pg_database WHERE datname = '{_name}_r'"));
            Assert.True(File.Exists(zipFile));
            Assert.False(File.Exists(Path.Combine(_root, "site.backup")));
        }

        [Fact]
        public void DbRestore_AFolderWithAFullBackupBeforeASingleDump_RestoresBothWithThePasswordGiven()
        {
            var idf = IdfFile.Load(CreateSite());
            // One dump backs both archives.
            string dump = Dump(), folder = Directory.CreateDirectory(Path.Combine(_root, "backups")).FullName;
            // A full backup as BackUpDbViewModel zips it: the site's .idf at the top, the dump in System/Backup.
            // Taken from a site on another port: the restored .idf points at the port it is restored to.
            (idf.Database, idf.Port) = (_name + "_f", 5433);
            idf.Save(_root);
            // Unlike the single archive, whose comment names a database, this one carries a
            // product line and holds the .idf next to the dump.
            string full = Zip(Path.Combine(folder, "full.zip"), "Zentafen 4.0.0\r\n", (idf.FileName, _name + "_f.idf"), (dump, $"System/Backup/{_name}_f.backup"));
            string single = Zip(Path.Combine(folder, "single.zip"), _name + "_r, using default tablespace", (dump, "site.backup"));
            // db_restore takes the files in the order the file system lists them: the full backup first.
            for (int i = 0; Directory.GetFiles(folder)[0] != full; i++)
                File.Move(single, single = Path.Combine(folder, $"single{i}.zip"));

            Assert.Equal(0, Run(DbRestore, "-U", _user, "-P", _password, "-D", _root, folder));

            Assert.Equal(2L, Scalar("postgres", $"SELECT count(*) FROM pg_database WHERE datname IN ('{_name}_f', '{_name}_r')"));
            // The restored .idf must name 5432, not the 5433 saved into the archive.
            Assert.Equal(5432, IdfFile.Load(Path.Combine(_root, _name + "_f", _name + "_f.idf")).Port);
            // A full backup is also laid out as a site folder under the -D directory.
            Assert.True(Directory.Exists(Path.Combine(_root, _name + "_f", "System", "Database")));
        }

        [Fact]
        public void DbRestore_FullBackupThatPgRestoreRefuses_IsReportedAsFailed()
        {
            var idf = IdfFile.Load(CreateSite());
            string notADump = Path.Combine(_root, "site.backup");
            File.WriteAllText(notADump, "not a dump");
            idf.Database = _name + "_f";
            idf.Save(_root);
            string full = Zip(Path.Combine(_root, "full.zip"), "Zentafen 4.0.0\r\n", (idf.FileName, _name + "_f.idf"), (notADump, $"System/Backup/{_name}_f.backup"));

            // The same -4 as a refused single dump: a full backup with a bad dump is not reported
            // as restored.
            Assert.Equal(-4, Run(DbRestore, "-U", _user, "-P", _password, "-D", _root, full));
        }

        [Theory]
        [InlineData("-U")]
        [InlineData("-S", "nohost.invalid", "-D", "/tmp", "x.zip")]
        public void DbRestore_BadArgumentOrOtherServer_IsInvalidArgument(params string[] args)
        {
            // A missing value for -U and a server other than the local one both end in -1.
            Assert.Equal(-1, Run(DbRestore, args));
        }

        [Fact]
        public void DbUpdate_PutsBackTheFunctionsAndGrants()
        {
            string idf = CreateSite();
            using (var c = _server.Open(_name))
                new NpgsqlCommand("DROP FUNCTION make_raster; DROP FUNCTION reservepublicid;" +
                    "REVOKE ALL ON ALL TABLES IN SCHEMA public FROM zentafen;" +
                    $"REVOKE CONNECT, TEMPORARY ON DATABASE \"{_name}\" FROM zentafen", c).ExecuteNonQuery();

            // "-PO" gives the port and "-Y" is followed by the .idf files to update.
            Assert.Equal(0, Run(DbUpdate, "-U", _user, "-P", _password, "-PO", _port, "-Y", idf));

            Assert.Equal(3L, Scalar(_name, "SELECT count(DISTINCT proname) FROM pg_proc WHERE proname IN ('convert_rtf', 'make_raster', 'reservepublicid')"));
            Assert.Equal(true, Scalar(_name, "SELECT has_table_privilege('zentafen', '\"Object\"', 'INSERT')"));
            // In the database's ACL text, "Tc" after "zentafen=" means TEMPORARY and CONNECT are
            // granted.
            Assert.Equal(true, Scalar(_name, $"SELECT datacl::text LIKE '%zentafen=Tc/%' FROM pg_database WHERE datname = '{_name}'"));
        }

        [Fact]
        public void DbUpdate_OnATemplateSite_TurnsAOnePointMultipointUnderThePointDefinitionIntoAPoint()
        {
            // The template site is disposed when the test ends.
            using var site = new TemplateSite();
            var session = DbSessionFactory.GetInstance(false).CreateNewSession(new Messages(), IdfFile.Load(site.Idf.FileName));
            Assert.True(session.ZentafenLogin(site.UserName, site.Password));
            var facade = session.DbFacade;
            using (var transaction = facade.BeginTransaction())
            {
                // A geo object under the point definition whose geometry is a multipoint holding
                // one point.
                var point = facade.DataDAO.CreateGeoObject(facade.Get<IGeoObjectDef>(facade.SysDefs.GetMetaId(SystemDefinitions.GeoObjectDefPointMetaId)), null, null);
                point.Geometry = new NetTopologySuite.IO.WKTReader().Read("MULTIPOINT ((100 200))");
                point.Geometry.SRID = 3006;
                facade.SaveNewEntity(point);
                transaction.Commit();
            }
            // Closed so the tool runs with no session of this test still open.
            session.Close();

            Assert.Equal(0, Run(DbUpdate, "-U", _user, "-P", _password, "-PO", _port, "-Y", site.Idf.FileName));

            // After the update the stored geometry is a single point.
            Assert.Equal("ST_Point", Scalar(site.Name, "SELECT ST_GeometryType(the_geom) FROM \"GeoObject\""));
        }

        [Fact]
        public void DbUpdate_IdfsOnAnUnknownHostOrAnotherPort_AreNotUpdatedOnThisServer()
        {
            string idf = CreateSite();
            // Loads the site's .idf, applies the change and saves it in a new subfolder, returning
            // the saved path.
            string Copy(string folder, Action<IdfFile> change)
            {
                var copy = IdfFile.Load(idf);
                change(copy);
                copy.Save(Directory.CreateDirectory(Path.Combine(_root, folder)).FullName);
                return copy.FileName;
            }
            string noHost = Copy("nohost", f => f.Server = "nohost.invalid");
            string otherPort = Copy("port1", f => f.Port = 1);

            // Only the file naming this server and port is updated: three files, two not updated.
            Assert.Equal(2, Run(DbUpdate, "-U", _user, "-P", _password, "-PO", _port, "-Y", idf, noHost, otherPort));
        }

        [Theory]
        [InlineData(-1, "-U")]
        [InlineData(-3, "-P", "x", "-PO", "1")]
        public void DbUpdate_BadArgumentOrNoServer_GivesItsErrorCode(int expected, params string[] args)
        {
            // Arguments with no usable server behind them give -3; a "-U" with no value gives -1.
            Assert.Equal(expected, Run(DbUpdate, args));
        }
    }
}
