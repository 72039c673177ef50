/*
 * Runs the steps of a site backup and a site restore directly, without their dialogs. The first
 * test builds a small site tree on disk and ticks folders as the backup dialog would. It then
 * writes the zip in two SharpZipLib update passes and checks which entries survive. The second
 * test dumps a template site's database with pg_dump and drops it. It then rebuilds the database
 * the way the restore does: a new .idf, an empty database, pg_restore, the model update and the
 * built DbUpdate program, ending with a login against the restored data.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using Zentafen.Common;
using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.SystemUtils;
using Zentafen.Tests.DataCore;
using Zentafen.Tests.Infrastructure;
using Zentafen.UIComponents;
using Zentafen.UIComponents.Dialogs;

namespace Zentafen.Tests.UIComponents
{
    /// <summary>
    /// 031's backup and restore as DatabaseAdmin runs them. Their commands show WPF dialogs, so the steps
    /// BackUpDbViewModel.BackUp and RestoreDbViewModel.OkAction take run here, with this system's path
    /// separators and program names.
    /// </summary>
    [Collection("postgres")]
    public class BackupRestoreTests
    {
        [Fact]
        public void Backup_AnUntickedSubfolder_IsLeftOutOfTheZip()
        {
            // sitePath ends in a separator, so sitePath + name forms a file path and
            // ZipNameTransform strips the whole prefix, leaving entry names such as Export/a.txt.
            string root = Directory.CreateTempSubdirectory("zentafen-bak-").FullName, sitePath = Path.Combine(root, "site") + Path.DirectorySeparatorChar;
            // Export/sub holds a further level, deeper, so unticking sub must also drop
            // Export/sub/deeper/c.txt. System is left out of the tree later, but System/Backup is
            // zipped on its own.
            foreach (string name in new[] { "Export/a.txt", "Export/sub/b.txt", "Export/sub/deeper/c.txt", "Import/d.txt", "Documents/e.txt", "System/Backup/site.zip.backup", "site.idf" })
            {
                // Each file's parent folders are created first, since WriteAllText does not create
                // directories.
                Directory.CreateDirectory(Path.GetDirectoryName(sitePath + name));
                File.WriteAllText(sitePath + name, name);
            }
            // PopulateFolderTree: the site's folders but System, all ticked; the user unticks Export/sub and Documents.
            var folders = new DirectoryInfo(sitePath).GetDirectories().Select(d => new FolderViewModel(d, null)).Where(f => f.Name != "System").ToList();
            // Export's only subfolder is sub, so Single picks it; unticking it leaves Export
            // itself ticked.
            folders.Single(f => f.Name == "Export").Children.Single().IsSelected = false;
            folders.Single(f => f.Name == "Documents").IsSelected = false;

            // BackUp: the ticked folders whole, System/Backup, the .idf, the comment; then a second update, where
            // ProcessSubDir removes the unticked subfolders' entries.
            string file = Path.Combine(root, "site.zip");
            var zip = ZipFile.Create(file);
            zip.NameTransform = new ZipNameTransform(sitePath);
            zip.UseZip64 = UseZip64.On;
            zip.BeginUpdate(new DiskArchiveStorage(zip), new DynamicDiskDataSourceEx());
            foreach (var folder in folders.Where(f => f.IsSelected))
                zip.AddFolderAndContent(Path.Combine(sitePath, folder.Name), folder.Name);
            // System is not in the tree, so its Backup folder is added whatever the ticks.
            zip.AddFolderAndContent(Path.Combine(sitePath, "System/Backup"), "System/Backup");
            zip.Add(sitePath + "site.idf");
            zip.SetComment("Zentafen 4.0.0\r\n");
            zip.CommitUpdate();
            zip.BeginUpdate(new DiskArchiveStorage(zip), new DynamicDiskDataSourceEx());
            // ProcessSubDir is non-public and static, so it is reached by reflection and invoked
            // with a null target.
            var processSubDir = typeof(BackUpDbViewModel).GetMethod("ProcessSubDir", BindingFlags.NonPublic | BindingFlags.Static);
            foreach (var folder in folders.Where(f => f.IsSelected))
                processSubDir.Invoke(null, new object[] { zip, folder, string.Empty });
            zip.CommitUpdate();
            zip.Close();

            using (var backup = new ZipFile(file))
            {
                // The expected set leaves out Documents/e.txt and both files under Export/sub.
                // Ordinal order makes the check independent of entry order and culture, and
                // because 'S' sorts before 's', site.idf comes last.
                Assert.Equal(new[] { "Export/a.txt", "Import/d.txt", "System/Backup/site.zip.backup", "site.idf" },
                    backup.Entries().Select(e => e.Name).OrderBy(n => n, StringComparer.Ordinal));
                // The comment set before the first commit is still there after the second update
                // pass.
                Assert.StartsWith("Zentafen 4.", backup.ZipFileComment);
            }
            Directory.Delete(root, true);
        }

        [Fact]
        public void Restore_FromDatabaseAdminsFolder_RunsTheDbUpdateBesideItAndKeepsTheRestoredDatabase()
        {
            // Without an installation the install folder is the program's own: DatabaseAdmin's output folder.
            var testDir = new DirectoryInfo(AppContext.BaseDirectory);
            // From bin/<configuration>/<framework> under the test project, five parents up is the
            // folder above tests. The same configuration and framework folders are then looked up
            // under DatabaseAdmin's project.
            string adminDir = Path.Combine(testDir.Parent.Parent.Parent.Parent.Parent.FullName, "003_ZentafenDatabaseAdmin", "bin", testDir.Parent.Name, testDir.Name);
            // The folder is the assertion message, so a missing build shows where it was looked
            // for.
            Assert.True(File.Exists(Path.Combine(adminDir, "DatabaseAdmin.dll")), adminDir);
            using var site = new TemplateSite();
            var server = site.Server.Builder;
            var idf = IdfFile.Load(site.Idf.FileName);
            var dbm = new DbManager(site.Server.ConnectionString);
            // pg_dump and pg_restore are taken from the local binaries that match the version the
            // server reports.
            string pgBin = DbManagerBase.GetLocalPgBinDir(dbm.GetPostgreSQLVersion());
            dbm.Close();
            string dump = Path.Combine(site.Root, idf.Database + ".zip.backup");
            // Dumps the public schema's tables in custom format (-F c), the format pg_restore
            // reads, with large objects (-b). The PostGIS and pointcloud metadata relations are
            // excluded, and the file goes under the site root.
            var pgDump = new ProcessStartInfo(Path.Combine(pgBin, "pg_dump")) { ArgumentList = { "-t", "public.*", "-T", "public.\"geography_columns\"",
                "-T", "public.\"geometry_columns\"", "-T", "public.\"spatial_ref_sys\"", "-T", "public.\"pointcloud_formats\"", "-h", "localhost",
                "-p", idf.Port.ToString(), "-U", idf.Username, "-F", "c", "-b", "-f", dump, idf.Database } };
            // pg_dump reads its password from PGPASSWORD, so it runs without prompting.
            pgDump.Environment["PGPASSWORD"] = idf.Password;
            // Waiting lets the dump finish before the database it reads from is dropped.
            Process.Start(pgDump).WaitForExit();
            // With the site's database dropped, the restore must rebuild it from the dump alone.
            SiteDatabase.Drop(site.Server, site.Name);

            // OkAction after extracting: the .idf saved for the new site, an empty database, pg_restore, the model
            // update, then DbUpdate from the install folder, whose failure would drop the database again.
            string targetDir = Directory.CreateDirectory(Path.Combine(site.Root, "restored", idf.Database)).FullName;
            (idf.Username, idf.Password, idf.Server, idf.Port) = ("zentafen", ZentafenDatabaseUser.Password, Functions.GetLocalComputerName(), server.Port);
            idf.Save(targetDir);
            // The reload path relies on Save naming the file after the database inside targetDir.
            var restored = IdfFile.Load(Path.Combine(targetDir, idf.Database + ".idf"));
            string databaseFolder = Functions.CreateSecureDatabaseFolder(new DirectoryInfo(Path.Combine(targetDir, "System", "Database")), true).FullName;
            // The empty database is made with the server builder's account, not the .idf's.
            DbSession.CreateEmptyDatabase(databaseFolder, restored.Database, server.Host, server.Port, server.Username, server.Password, false);
            var pgRestore = new ProcessStartInfo(Path.Combine(pgBin, "pg_restore")) { ArgumentList = { "-h", server.Host, "-p", server.Port.ToString(),
                "-U", server.Username, "-d", restored.Database, dump } };
            pgRestore.Environment["PGPASSWORD"] = server.Password;
            Process.Start(pgRestore).WaitForExit();
            var db = new DbManager(site.Server.ConnectionString) { Database = restored.Database };
            // The text returned in info becomes the assertion message when the model update fails.
            Assert.True(db.UpdateDatabaseModel(restored, out var info, true), info);
            db.Close();
            // The program's file name differs by platform: DbUpdate.exe on Windows, DbUpdate
            // elsewhere.
            var dbUpdate = new ProcessStartInfo(Path.Combine(adminDir, OperatingSystem.IsWindows() ? "DbUpdate.exe" : "DbUpdate"))
            {
                // Redirecting standard error needs UseShellExecute set to false; the captured text
                // becomes the failure message.
                ArgumentList = { "-U", server.Username, "-p", server.Password, restored.FileName, "-y" },
                CreateNoWindow = true, UseShellExecute = false, RedirectStandardError = true
            };
            using (var process = Process.Start(dbUpdate))
            {
                // Standard error is read to its end before WaitForExit, so a full pipe cannot
                // block the child while the test waits for it.
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, error);
            }

            // The session is built from the .idf reloaded from disk, so the login goes through the
            // restored file's settings.
            var session = DbSessionFactory.GetInstance(true).CreateNewSession(null, IdfFile.Load(restored.FileName));
            Assert.True(session.ZentafenLogin(site.UserName, site.Password));
            // The site record's name shows the dumped data arrived in the restored database.
            Assert.Equal("New site", session.DbFacade.GetSiteObject().Name);
            // Closes every session, this one included, before site is disposed at the end of the
            // method.
            DbaSession.CloseAllSessions();
        }
    }
}
