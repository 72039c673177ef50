using System.IO;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using Zentafen.Tests.DataCore;
using Zentafen.UIComponents.Dialogs;

namespace Zentafen.Tests.UIComponents
{
    /// <summary>
    /// The backup, restore and connect dialogs of 031. Their commands show WPF dialogs, so the
    /// backup zip is made and checked with the library calls BackUpDbViewModel.BackUp and
    /// RestoreDbViewModel.OkAction make (the dump itself and pg_restore: ConsoleToolsTests).
    /// </summary>
    [Collection("postgres")]
    public class DatabaseDialogsTests : IClassFixture<SiteDatabase>
    {
        private readonly SiteDatabase _site;

        public DatabaseDialogsTests(SiteDatabase site) => _site = site;

        [Fact]
        public void BackupZip_OfASite_PassesTheRestoreChecksAndUnpacksIntoANewSiteFolder()
        {
            var idf = IdfFile.Load(_site.Idf.FileName);
            string sitePath = idf.SitePath + Path.DirectorySeparatorChar;
            File.WriteAllText(Path.Combine(sitePath, "Import", "find.txt"), "find");
            File.WriteAllText(Path.Combine(sitePath, "System", "Backup", idf.Database + ".zip.backup"), "dump");
            var folders = new DirectoryInfo(sitePath).GetDirectories().Select(d => new FolderViewModel(d, null)).Where(f => f.Name != "System").ToList();
            string file = Path.Combine(_site.Root, idf.Database + ".zip");

            // BackUp: site files but the .idf, the selected folders, System/Backup, the .idf last, the comment.
            var zip = ZipFile.Create(file);
            zip.NameTransform = new ZipNameTransform(sitePath);
            zip.UseZip64 = UseZip64.On;
            zip.BeginUpdate(new DiskArchiveStorage(zip), new DynamicDiskDataSourceEx());
            foreach (var folder in folders.Where(f => f.IsSelected))
                zip.AddFolderAndContent(Path.Combine(sitePath, folder.Name), folder.Name);
            zip.AddFolderAndContent(Path.Combine(sitePath, "System/Backup"), "System/Backup");
            zip.Add(sitePath + idf.Database + ".idf");
            zip.SetComment("Zentafen " + idf.Version.Major + "." + idf.Version.Minor + "." + idf.Version.Revision + "\r\nServer: localhost\r\nDatabase: " + idf.Database + "\r\n");
            zip.CommitUpdate();
            zip.Close();

            // OkAction's checks (the zip's strict codec needs the code pages the programs' App registers), then the .idf saved for the new site and the rest extracted.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            using var backup = new ZipFile(file, StringCodec.WithStrictSpecEncoding());
            Assert.StartsWith("Zentafen 4.", backup.ZipFileComment);
            var idfEntry = backup.Entries().Single(ze => !ze.IsDirectory && ze.Name.EndsWith(".idf", true, null) && !ze.Name.Contains('/'));
            Assert.Single(backup.Entries(), ze => !ze.IsDirectory && ze.Name.EndsWith(".backup", true, null) && ze.Name.ToLower().Contains("system/backup/") && ze.Name.Count(c => c == '/') == 2);
            var target = Directory.CreateDirectory(Path.Combine(_site.Root, "restored", idf.Database));
            idfEntry.Extract(backup, target.FullName);
            var restored = new IdfFile(Path.Combine(target.FullName, idfEntry.Name));
            foreach (var entry in backup.Entries().Where(e => e != idfEntry).ToList())
                entry.Extract(Functions.CleanFileName(entry.Name, '/'), backup, target.FullName);

            Assert.Equal(idf.Id, restored.Id);
            Assert.Equal("find", File.ReadAllText(Path.Combine(target.FullName, "Import", "find.txt")));
            Assert.True(File.Exists(Path.Combine(target.FullName, "System", "Backup", idf.Database + ".zip.backup")));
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
    }
}
