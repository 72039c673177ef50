/*
 * Backs up a site. It lists the site's top-level folders as a checkable tree, runs PostgreSQL's
 * pg_dump against the database named in the site's .idf file, and packs the site files, the chosen
 * folders, the dump and the .idf file into a zip the user picks. The constructor reads the .idf
 * and builds the folder tree. BackUpCommand then runs BackUp, which asks for the target path,
 * dumps into System\Backup under the site, and writes the zip in two update passes, using
 * ProcessSubDir to drop unchecked child folders. A progress dialog stays open from after the save
 * dialog until the success message or an error message is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.SaveFile;
using System.Windows;
using System.Windows.Input;

namespace Zentafen.UIComponents.Dialogs;

public class BackUpDbViewModel : BaseDialogViewModel
{
    private readonly IdfFile _idfFile;
    private readonly IDbSession _dbSession;

    /// <summary>
    /// These are the site's top-level folders except System, each starting selected along with all
    /// its children; the view binds to this tree and BackUp reads the IsSelected flags.
    /// </summary>
    public ICollection<FolderViewModel> Folders { get; } = new ObservableCollection<FolderViewModel>();
    public BackUpDbViewModel(string dbPath, IDbSession dbSession)
    {
        var dbFolder = new DirectoryInfo(dbPath);
        // The folder at dbPath must hold at least one .idf file, or the indexing throws; when
        // several match, the first one GetFiles returns is used.
        _idfFile = new IdfFile(dbFolder.GetFiles("*.idf")[0].FullName);
        _dbSession = dbSession;
        PopulateFolderTree();
        BackUpCommand = new RelayCommand(BackUp);
        CancelCommand = new RelayCommand(_ =>
        {
            DialogResult = false;
        });
    }

    #region Public Members

    public string Title => string.Format(Strings.BackupOf_0, _idfFile.Database + " " + _idfFile.Name);
    public string CreateBackupOfDbName => string.Format(Strings.CreateBackupOf_0, _idfFile.Database + " " + _idfFile.Name);
    public ICommand CancelCommand { get; }
    public ICommand BackUpCommand { get; }
    #endregion

    private void PopulateFolderTree()
    {
        var siteFolder = new DirectoryInfo(_idfFile.SitePath + "\\");

        Folders.Clear();
        foreach (DirectoryInfo subDir in siteFolder.GetDirectories())
        {
            FolderViewModel folderViewModel = new(subDir, null);
            // The System folder is left out of the tree by an exact, case-sensitive name match;
            // its Backup subfolder is zipped separately by BackUp.
            if (folderViewModel.Name != "System")
            {
                Folders.Add(folderViewModel);
            }
        }
    }

    private void BackUp(object obj)
    {
        // sitePath ends in a backslash so that plain concatenation such as sitePath + dbName +
        // ".idf" forms valid paths, and it is the same prefix that ZipNameTransform strips from
        // entry names.
        string sitePath = _idfFile.SitePath + "\\";
        string dbName = _idfFile.Database;
        string errors = string.Empty;
        // The suggested name is the database name, an underscore and today's date as yyyy-MM-dd,
        // with a .zip extension; the same string plus .backup also names the dump file.
        string fileName = $"{dbName}_{DateTime.Now:yyyy-MM-dd}.zip";
        var saveFileDialog = new SaveFileDialogViewModel
        {
            FileName = fileName,
            DefaultExt = ".zip",
            Filter = Strings.ZipFilesFilter,
            InitialDirectory = ZentafenOptions.DefaultDataPath
        };

        // Anything but an explicit OK, whether false or null, ends the backup before any work is
        // done or any progress dialog is shown.
        if (DialogService.Instance.ShowSaveFileDialog(this, saveFileDialog) != true)
        {
            return;
        }

        ProgressDialogManager.ShowProgress(this, Strings.Backup, Strings.CreatingBackup, ProgressType.Crates);
        var file = saveFileDialog.FileName;

        try
        {
            string server = _idfFile.Server;
            string username = _idfFile.Username;
            string password = _idfFile.Password;
            int port = _idfFile.Port;
            string database = dbName;
            // A server name that refers to this machine is replaced by localhost, which is then
            // passed to pg_dump and written into the zip comment.
            if (Functions.IsLocalComputer(server))
            {
                server = "localhost";
            }

            var dm = new DbManager(_idfFile.BuildConnectionString());
            // pg_dump is taken from the local PostgreSQL bin folder that matches the server
            // version, as reported over a new connection built from the .idf settings.
            string pgBinDir = DbManagerBase.GetLocalPgBinDir(dm.GetPostgreSQLVersion());
            Kernel32.DebugLog("BackupDb using pgBinDir: {0}", pgBinDir);
            // pg_dump reads the password from the PGPASSWORD environment variable, which the child
            // process inherits from this process; it is reset to empty after the dump attempt.
            Environment.SetEnvironmentVariable("PGPASSWORD", password);

            string backupPath = sitePath + @"system\backup\" + fileName + ".backup";
            if (!Directory.Exists(sitePath + @"system\backup\"))
            {
                Directory.CreateDirectory(sitePath + @"System\Backup\");
            }

            // Every file already in System\Backup is deleted first, so the folder zipped below
            // holds only this run's dump.
            var backupFolder = new DirectoryInfo(sitePath + @"System\Backup\");

            foreach (FileInfo fileInfo in backupFolder.GetFiles())
            {
                fileInfo.Delete();
            }

            // This dumps only tables in the public schema, minus four excluded tables, in custom
            // format (-F c) with large objects (-b) and verbose progress on stderr (-v), to
            // backupPath. Each item is a separate argument, so ArgumentList handles quoting of
            // values such as paths with spaces.
            var pgDumpArguments = new List<string>
            {
                "-t", "public.*",
                "-T", "public.\"geography_columns\"",
                "-T", "public.\"geometry_columns\"",
                "-T", "public.\"spatial_ref_sys\"",
                "-T", "public.\"pointcloud_formats\"",
                "-h", server,
                "-p", port.ToString(),
                "-U", username,
                "-F", "c",
                "-b",
                "-v",
                "-f", backupPath,
                database
            };
            Version serverVersion = _dbSession.GetPostgreSQLVersion();
            string folderServerVersion = serverVersion.Major + "." + serverVersion.Minor + "." + serverVersion.Build;
            string intrasisVersion = _idfFile.Version.Major + "." + _idfFile.Version.Minor + "." + _idfFile.Version.Revision;

            try
            {
                var pgDump = new ProcessStartInfo
                {
                    FileName = Path.Combine(pgBinDir, "pg_dump.exe"),
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                foreach (string argument in pgDumpArguments)
                {
                    pgDump.ArgumentList.Add(argument);
                }

                var process = new Process { StartInfo = pgDump };
                process.Start();
                var sb = new System.Text.StringBuilder();
                // Stderr is read to its end before WaitForExit so that the verbose output cannot
                // fill the pipe and stall pg_dump; the collected lines serve as the error text.
                while (process.StandardError.ReadLine() is { } line)
                {
                    sb.AppendLine(line); // collect appended data
                }

                process.WaitForExit();

                var backupCreated = new FileInfo(backupPath);

                // Success is judged by a non-empty dump file, not by the exit code; on failure,
                // the collected stderr text becomes part of the error message.
                if (!backupCreated.Exists || backupCreated.Length == 0)
                {
                    Kernel32.DebugLog("Backup failed: {0}", sb);
                    errors = errors + Strings.ErrorInDatabaseBackup + ":" + sb;
                }
            }
            catch (Exception exc)
            {
                errors += Strings.ErrorInDatabaseBackup + ": " + exc.Message;
            }

            Environment.SetEnvironmentVariable("PGPASSWORD", string.Empty);
            // A failed dump stops the backup here, before the zip file is touched.
            if (!string.IsNullOrWhiteSpace(errors))
            {
                ProgressDialogManager.CloseProgress();
                DialogService.Instance.ShowMessageBox(this, Strings.BackupFailed + "\r\n" + errors, Strings.BackupFailed, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Any existing file at the chosen path is deleted so that the archive is built from
            // scratch.
            if (File.Exists(file))
            {
                File.Delete(file);
            }

            var zipFile = ZipFile.Create(file);
            // Entry names are made relative to the site folder; for example, <site>\Photos\a.jpg
            // is stored as Photos/a.jpg.
            zipFile.NameTransform = new ZipNameTransform(sitePath);
            zipFile.UseZip64 = UseZip64.On;
            zipFile.BeginUpdate(new DiskArchiveStorage(zipFile), new DynamicDiskDataSourceEx());
            string[] files = Directory.GetFiles(sitePath);
            foreach (string fileStr in files)
            {
                // Root-level files of the site are added, except the database's own .idf file
                // (compared case-insensitively), which is added once at the end.
                if (string.Compare(Path.GetFileName(fileStr), dbName + ".idf", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    zipFile.Add(fileStr);
                }
            }

            // selectedFolders is a deferred query, so it is evaluated again in the second pass.
            var selectedFolders = Folders.Where(fld => fld.IsSelected);
            foreach (var folderViewModel in selectedFolders)  // directories
            {
                string folderPath = Path.Combine(sitePath, folderViewModel.Name);
                zipFile.AddFolderAndContent(folderPath, folderViewModel.Name);
            }

            // The dump folder is added explicitly because System is never part of Folders.
            string backupFolderPath = Path.Combine(sitePath, "System/Backup");
            zipFile.AddFolderAndContent(backupFolderPath, "System/Backup");

            zipFile.Add(sitePath + dbName + ".idf");
            // The comment records the version, server, server version, database and user; the
            // password is not written.
            zipFile.SetComment("Zentafen " + intrasisVersion + "\r\nServer: " + server +
                               "\r\nServer version: " + folderServerVersion +
                               "\r\nDatabase: " + database +
                               "\r\nUser: " + username + "\r\n");
            zipFile.CommitUpdate();
            // Whole selected folders are added first, then entries under child folders the user
            // deselected are removed again, in a second update: an update lists only committed entries.
            zipFile.BeginUpdate(new DiskArchiveStorage(zipFile), new DynamicDiskDataSourceEx());
            foreach (var folderViewModel in selectedFolders)
            {
                ProcessSubDir(zipFile, folderViewModel, string.Empty);
            }
            zipFile.CommitUpdate();
            zipFile.Close();
            ProgressDialogManager.CloseProgress();
            DialogService.Instance.ShowMessageBox(this, string.Format(Strings.BackupCreated, database, file), Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);

            DialogResult = true;
        }
        catch (Exception ex)
        {
            // Any exception, including one from zipping, closes the progress dialog and shows the
            // message with any earlier dump errors appended.
            ProgressDialogManager.CloseProgress();
            errors = Strings.ErrorCreatingBackupFile + ": " + ex.Message + " " + errors;
            DialogService.Instance.ShowMessageBox(this, errors, Strings.ErrorCreatingBackupFile, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    /// <summary>
    /// Walks the tree depth-first and deletes the entries under every unchecked child folder.
    /// pathPrefix is the relative path above folderViewModel: for top folder Photos with unchecked
    /// child Raw, the prefix is empty and the path is Photos\Raw; for Raw's child Old, the prefix
    /// is Photos and the path is Photos\Raw\Old.
    /// </summary>
    private static void ProcessSubDir(ZipFile zipFile, FolderViewModel folderViewModel, string pathPrefix)
    {
        foreach (FolderViewModel childFolderViewModel in folderViewModel.Children)
        {
            if (!childFolderViewModel.IsSelected)
            {
                string[] relativeFoldersToRemove = { pathPrefix, folderViewModel.Name, childFolderViewModel.Name};
                string folderPath = Path.Combine(relativeFoldersToRemove);
                IEnumerator<ZipEntry> entries = zipFile.SelectEntries(folderPath);
                while (entries.MoveNext())
                {
                    zipFile.Delete(entries.Current);
                }
            }
            // Recursion also continues into unchecked children, with the prefix extended by this
            // folder's name.
            ProcessSubDir(zipFile, childFolderViewModel, Path.Combine(pathPrefix, folderViewModel.Name));
        }
    }
}
