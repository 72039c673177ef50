using System.Diagnostics;
using System.IO;
using System.Reflection;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Npgsql;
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
    /// The connect, backup and restore dialogs of 031 on sites made from the shipped template.
    /// Their commands show WPF dialogs, so their logic runs here through the library calls
    /// ConnectToDbViewModel with LoginViewModel, BackUpDbViewModel.BackUp and
    /// RestoreDbViewModel.OkAction make, with this system's path separators and program names.
    /// </summary>
    [Collection("postgres")]
    public class DatabaseDialogsTests : IClassFixture<TemplateSite>
    {
        private readonly TemplateSite _site;

        public DatabaseDialogsTests(TemplateSite site) => _site = site;

        [Fact]
        public void Connect_ARememberedSite_TheLoginDialogsSessionTakesAGuestLogin()
        {
            var vm = new ConnectToDbViewModel();
            vm.SelectedDatabase = new RememberedDb { Id = _site.Idf.Id, IdfFilePath = _site.Idf.FileName };
            Assert.True(vm.OkButtonEnabled);

            // LoginViewModel(idf): the session made in the background, then Login with the guest choice.
            var messages = new BasicMessageService();
            var session = DbSessionFactory.GetInstance(true).CreateNewSession(messages, vm.SelectedIdfFile, null, false);
            Assert.Empty(messages.Messages);
            Assert.True(session.ZentafenGuestLogin());
            Assert.Equal(ZentafenUserType.Guest, session.DbUser.UserType);
            DbaSession.CloseAllSessions();
        }

        [Fact]
        public void Connect_ARememberedSiteWhoseIdfIsGone_LeavesNoIdfButOkEnabled()
        {
            string idfPath = Path.Combine(_site.Root, "gone", "gone.idf");
            var vm = new ConnectToDbViewModel(false);

            vm.SelectedDatabase = new RememberedDb { Id = "gone", IdfFilePath = idfPath };

            Assert.Null(vm.SelectedIdfFile);
            Assert.True(vm.OkButtonEnabled);
            Assert.Null(IdfFile.Load(idfPath));
        }

        [Fact]
        public void Backup_RestoredWhereTheDatabaseIsGone_OpensWithTheRestoredIdfAndTheAdministratorLogsIn()
        {
            using var site = new TemplateSite();
            string target = Path.Combine(site.Root, "restored");
            var server = site.Server.Builder;
            var idf = IdfFile.Load(site.Idf.FileName);
            string sitePath = idf.SitePath + Path.DirectorySeparatorChar;
            File.WriteAllText(Path.Combine(sitePath, "Import", "find.txt"), "find");
            var dbm = new DbManager(site.Server.ConnectionString);
            string pgBin = DbManagerBase.GetLocalPgBinDir(dbm.GetPostgreSQLVersion());
            dbm.Close();

            // BackUp: the public tables dumped with the .idf's account into System/Backup, then the zip:
            // the selected folders, System/Backup, the .idf last, the comment.
            string dump = Path.Combine(sitePath, "System", "Backup", idf.Database + ".zip.backup");
            var pgDump = new ProcessStartInfo(Path.Combine(pgBin, "pg_dump")) { ArgumentList = { "-t", "public.*", "-T", "public.\"geography_columns\"",
                "-T", "public.\"geometry_columns\"", "-T", "public.\"spatial_ref_sys\"", "-T", "public.\"pointcloud_formats\"", "-h", "localhost",
                "-p", idf.Port.ToString(), "-U", idf.Username, "-F", "c", "-b", "-f", dump, idf.Database } };
            pgDump.Environment["PGPASSWORD"] = idf.Password;
            Process.Start(pgDump).WaitForExit();
            Assert.True(new FileInfo(dump).Length > 0);
            string file = Path.Combine(site.Root, idf.Database + ".zip");
            var zip = ZipFile.Create(file);
            zip.NameTransform = new ZipNameTransform(sitePath);
            zip.UseZip64 = UseZip64.On;
            zip.BeginUpdate(new DiskArchiveStorage(zip), new DynamicDiskDataSourceEx());
            foreach (var folder in new DirectoryInfo(sitePath).GetDirectories().Select(d => new FolderViewModel(d, null)).Where(f => f.Name != "System" && f.IsSelected))
                zip.AddFolderAndContent(Path.Combine(sitePath, folder.Name), folder.Name);
            zip.AddFolderAndContent(Path.Combine(sitePath, "System/Backup"), "System/Backup");
            zip.Add(sitePath + idf.Database + ".idf");
            zip.SetComment("Zentafen " + idf.Version.Major + "." + idf.Version.Minor + "." + idf.Version.Revision + "\r\nServer: localhost\r\nDatabase: " + idf.Database + "\r\n");
            zip.CommitUpdate();
            zip.Close();
            SiteDatabase.Drop(site.Server, site.Name);

            // OkAction: the zip's checks (its strict codec needs the code pages the programs' App registers), the
            // .idf saved for the new site with the account's password, the rest extracted, an empty database,
            // pg_restore, the model update and DbUpdate.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            using (var backup = new ZipFile(file, StringCodec.WithStrictSpecEncoding()))
            {
                Assert.StartsWith("Zentafen 4.", backup.ZipFileComment);
                var idfEntry = backup.Entries().Single(ze => !ze.IsDirectory && ze.Name.EndsWith(".idf", true, null) && !ze.Name.Contains('/'));
                Assert.Single(backup.Entries(), ze => !ze.IsDirectory && ze.Name.EndsWith(".backup", true, null) && ze.Name.ToLower().Contains("system/backup/") && ze.Name.Count(c => c == '/') == 2);
                var targetDir = Directory.CreateDirectory(Path.Combine(target, idf.Database));
                idfEntry.Extract(backup, targetDir.FullName);
                var restored = new IdfFile(Path.Combine(targetDir.FullName, idfEntry.Name));
                restored.Username = "zentafen";
                restored.Password = ZentafenDatabaseUser.Password;
                restored.Server = Functions.GetLocalComputerName();
                restored.Save(targetDir.FullName);
                foreach (var entry in backup.Entries().Where(e => e != idfEntry).ToList())
                    entry.Extract(Functions.CleanFileName(entry.Name, '/'), backup, targetDir.FullName);
                Assert.Equal("find", File.ReadAllText(Path.Combine(targetDir.FullName, "Import", "find.txt")));

                string databaseFolder = Functions.CreateSecureDatabaseFolder(new DirectoryInfo(Path.Combine(targetDir.FullName, "System", "Database")), true).FullName;
                DbSession.CreateEmptyDatabase(databaseFolder, restored.Database, server.Host, server.Port, server.Username, server.Password, false);
                var db = new DbManager(site.Server.ConnectionString) { Database = restored.Database };
                var pgRestore = new ProcessStartInfo(Path.Combine(pgBin, "pg_restore")) { ArgumentList = { "-h", server.Host, "-p", server.Port.ToString(),
                    "-U", server.Username, "-d", restored.Database, Path.Combine(targetDir.FullName, "System", "Backup", idf.Database + ".zip.backup") } };
                pgRestore.Environment["PGPASSWORD"] = server.Password;
                Process.Start(pgRestore).WaitForExit();
                Assert.True(db.UpdateDatabaseModel(restored, out var info, true), info);
                db.Close();
                Assert.Equal(0, (int)typeof(Zentafen.DbUpdate.Program).Assembly.EntryPoint.Invoke(null, BindingFlags.DoNotWrapExceptions, null,
                    new object[] { new[] { "-U", server.Username, "-p", server.Password, restored.FileName, "-y" } }, null));

                // The main program opens the restored site with its .idf and logs in.
                var session = DbSessionFactory.GetInstance(true).CreateNewSession(null, IdfFile.Load(restored.FileName));
                Assert.True(session.ZentafenLogin(site.UserName, site.Password));
                Assert.Equal("New site", session.DbFacade.GetSiteObject().Name);
                DbaSession.CloseAllSessions();
            }
        }
    }
}
