using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.FolderBrowse;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;
using Npgsql;
using ICSharpCode.SharpZipLib.Zip;

namespace Zentafen.UIComponents.Dialogs
{
    public class RestoreDbViewModel : BaseDialogViewModel
    {
        string _backupFileName;
        string _targetFolder;
        string _userDBMS;
        string _pwdDBMS;
        string _server;
        bool _isOkEnabled;

        public static string BackupFileNameProperty
        {
            get { return "BackupFileName"; }
        }

        public static string TargetFolderProperty
        {
            get { return "TargetFolder"; }
        }

        public static string UserDBMSProperty
        {
            get { return "UserDBMS"; }
        }

        public static string PwdDBMSProperty
        {
            get { return "PwdDBMS"; }
        }

        public static string ServerProperty
        {
            get { return "Server"; }
        }
            
        public RestoreDbViewModel()
        {
            Server = "localhost:5432";
            UserDBMS = "postgres";
            TargetFolder = ZentafenOptions.DefaultDatabasePath;
            BrowseFileCommand = new RelayCommand(Browse);
            BrowseDestCommand = new RelayCommand(BrowseDest);
            OkCommand = new RelayCommand(OkAction, o => _isOkEnabled);
            CancelCommand = new RelayCommand(_ =>
            {
                DialogResult = false;
            });
        }

        public enum CleanupSteps {
            DeleteDatabase,
            DeleteTargetDir,
            RemoveDbFromRememberedDb,
        }

        public enum RestoreSteps{
            CreateTempDir = 1,
            CreateTargetDir,
            SaveIdfFile,
            ExtractFiles,
            AddedToRememberedDb,
            CreateEmptyDb,
            DbRestored,
        }

        [DebuggerDisplay("Step={Step}, StepValue={StepValue}")]
        public class RestoreStep {
            public RestoreStep(RestoreSteps step, object value) {
                Step = step;
                StepValue = value;
            }

            public RestoreSteps Step { get; private init; }
            public object StepValue { get; private init; }
        }
        

        public string BackupFileName
        {
            get
            {
                return _backupFileName;
            }
            set
            {
                if (_backupFileName == value)
                {
                    return;
                }
                _backupFileName = value;
                OnPropertyChanged(BackupFileNameProperty);
                ValidateOkButton();
            }
        }

        public string TargetFolder
        {
            get { return _targetFolder; }
            set
            {
                if (_targetFolder == value)
                {
                    return;
                }
                _targetFolder = value;
                OnPropertyChanged(TargetFolderProperty);
                ValidateOkButton();
            }
        }

        public string UserDBMS
        {
            get
            {
                return _userDBMS;
            }
            set
            {
                if (_userDBMS == value)
                {
                    return;
                }
                _userDBMS = value;
                OnPropertyChanged(UserDBMSProperty);
                ValidateOkButton();
            }
        }

        public string PwdDBMS
        {
            get { return _pwdDBMS; }
            set
            {
                if (_pwdDBMS == value)
                {
                    return;
                }
                _pwdDBMS = value;
                OnPropertyChanged(PwdDBMSProperty);
                ValidateOkButton();
            }
        }

        public string Server
        {
            get { return _server; }
            set
            {
                if (_server == value)
                {
                    return;
                }
                _server = value;
                OnPropertyChanged(ServerProperty);
                ValidateOkButton();
            }
        }

        public System.Windows.Input.ICommand CancelCommand { get; }

        public System.Windows.Input.ICommand BrowseFileCommand { get; }

        public System.Windows.Input.ICommand BrowseDestCommand { get; }

        public System.Windows.Input.ICommand OkCommand { get; }

        void Browse(object obj)
        {
            OpenFileDialogViewModel file = new OpenFileDialogViewModel();
            file.DefaultExt = ".zip";
            file.Filter = Strings.ZipFilesFilter;
            if (!string.IsNullOrWhiteSpace(BackupFileName))
            {
                try
                {
                    file.FileName = Path.GetFileName(BackupFileName);
                    file.InitialDirectory = Path.GetDirectoryName(BackupFileName);
                }
                catch (Exception ex)
                {
                    Kernel32.DebugLog(ex.ToString());
                }
            }
            bool? success = DialogService.Instance.ShowOpenFileDialog(this, file);
            if (success == true)
            {
                BackupFileName = file.FileName;
            }
        }

        void BrowseDest(object obj)
        {
            var dialog = new FolderBrowserDialogViewModel();
            dialog.Description = Strings.SelectFolderForDatabaseRestore;
            //select targetFolder
            if (!string.IsNullOrWhiteSpace(TargetFolder))
            {
                dialog.SelectedPath = TargetFolder;
            }
            bool? success = DialogService.Instance.ShowFolderBrowserDialog(this, dialog);
            if (success == true)
            {
                TargetFolder = dialog.SelectedPath;
            }
        }

        void OkAction(object obj)
        {
            if (DialogService.Instance.ShowMessageBox(this, Strings.RestoreDatabaseQuestion, Strings.Zentafen, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning) != System.Windows.MessageBoxResult.Yes)
            { return; }

            IdfFile idfFile = null;
            DirectoryInfo tempDirInfo = null;
            DirectoryInfo targetDir = null;
            string error = "";
            List<RestoreStep> restoreSteps = new();
            string server;
            string port;
            // A value like "host:5432" is split at the first colon; with no colon the port
            // defaults to 5432. An empty host part, as in ":5433", falls back to localhost.
            if (_server.IndexOf(':') > 0)
            {
                server = _server.Split(':')[0];
                port = _server.Split(':')[1];
            }
            else
            {
                server = _server;
                port = "5432";
            }
            if (server == "")
            {
                server = "localhost";
            }
            // A remote server reads the target folder through its own path, so the folder is
            // mapped to UNC and the host compared; the user is asked to confirm only when user
            // tablespaces are used.
            bool isRemoteServer = !Functions.IsLocalComputer(server);
            var rootDir = new DirectoryInfo(_targetFolder);
            if (isRemoteServer)
            {
                string uncPath = UtilFunctions.MountedDrivePathToUnc(rootDir.FullName) ?? rootDir.FullName;
                if (uncPath.StartsWith("\\"))
                {
                    // uncpath
                    var uncHost = UtilFunctions.HostFromUncPath(uncPath);
                    if (!Functions.IsSameHost(server, uncHost))
                    {
                        if (Functions.UseUserTablespaces())
                        {
                            if (DialogService.Instance.ShowMessageBox(this, 
                                    Strings.WarningTheRemoteDatabaseServerIsNotTheSameServerTheDestinationFolderPointsTo, 
                                    Strings.Zentafen, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning) != System.Windows.MessageBoxResult.Yes)
                            { return; }
                        }
                    }
                }
                else
                {
                    if (Functions.UseUserTablespaces())
                    {
                        if (DialogService.Instance.ShowMessageBox(this,
                                Strings.YouHaveSelected_aRemoteDatabaseServerButTheDestinationFolderAppearsToBe_a_LocalPath,
                                Strings.Zentafen, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning) != System.Windows.MessageBoxResult.Yes)
                        { return; }
                    }
                }
            }
            ProgressDialogManager.ShowProgress(this, Strings.RestoreDatabase, Strings.Restoring, ProgressType.Crates);
            // The dialog closes only on success; on any failure it stays open so the user can
            // correct input and retry.
            if (_backupFileName != null && _targetFolder != null)
            {
                try
                {
                    ZipFile file;

                    try
                    {
                        // StrictSpecEncoding assumes that 'Encoding for name and comment is set to UTF-8'
                        // ZipFile is written with default values from .Net library, which complies with this.
                        file = new ZipFile(_backupFileName, StringCodec.WithStrictSpecEncoding());
                    }
                    catch (Exception ex)
                    {
                        Kernel32.DebugLog(ex.ToString());
                        // zipfile is not a zipfile
                        throw new Exception(string.Format(Strings.CorruptBackupFile, _backupFileName));
                    }
                    // Only backups whose zip comment starts with "Zentafen 3." or "Zentafen 4."
                    // are accepted; a null comment is rejected.
                    if (file.ZipFileComment == null ||
                        !(file.ZipFileComment.StartsWith("Zentafen 3.") ||
                          file.ZipFileComment.StartsWith("Zentafen 4.")))
                    {
                        // not an zentafen zipfile
                        throw new Exception(string.Format(Strings.NotAnZentafenBackupFile, _backupFileName));
                    }

                    // Find idf-file (from backup)
                    ZipEntry idfFileEntry = file.Entries().FirstOrDefault(ze => !ze.IsDirectory && ze.Name.EndsWith(".idf", true, null) && !ze.Name.Contains('/'));

                    if (idfFileEntry == null)
                    {
                        // not an zentafen zipfile
                        throw new Exception(string.Format(Strings.BackupDoesNotContainIdf, _backupFileName));
                    }

                    // A valid backup needs a .backup file exactly two levels deep under
                    // system/backup/, e.g. "system/backup/db.backup" has two slashes.
                    if (file.Entries().FirstOrDefault(ze =>
                            !ze.IsDirectory &&
                            ze.Name.EndsWith(".backup", true, null) &&
                            ze.Name.ToLower().Contains("system/backup/") &&
                            ze.Name.Count(c => c.Equals('/')) == 2) == null)
                    {
                        // not an zentafen zipfile
                        throw new Exception(string.Format(Strings.BackupDoesNotContainBackup, _backupFileName));
                    }

                    // Extract idfDoc to temp dir
                    var tempDirectoryName = Path.GetRandomFileName();
                    // Each step is recorded only after its action succeeds, so the catch block
                    // undoes only what was really done.
                    var step = new RestoreStep(RestoreSteps.CreateTempDir, tempDirectoryName);
                    tempDirInfo = rootDir.CreateSubdirectory(tempDirectoryName);
                    restoreSteps.Add(step);
                    idfFileEntry.Extract(file, tempDirInfo.FullName);

                    // load the idffile
                    idfFile = new IdfFile(tempDirInfo.GetFiles("*.idf")[0].FullName);


                    // get the database name from the idffile
                    string databaseName = idfFile.Database;

                    // check that new database does not exist in targetfolder
                    if (rootDir.GetDirectories().FirstOrDefault(di => (di.Name == idfFile.Database)) != null)
                    {
                        throw new Exception(string.Format(Strings.TargetDirectoryContainsDatabase_0,
                            idfFile.Database));
                    }

                    var targetDirName = System.IO.Path.Combine(rootDir.FullName, idfFile.Database);
                    step = new RestoreStep(RestoreSteps.CreateTargetDir, targetDirName);
                    // Create targetdir
                    targetDir = rootDir.CreateSubdirectory(idfFile.Database);
                    //new step
                    restoreSteps.Add(step);

                    // add restoreStep Save IDF
                    idfFile.Username = "zentafen";
                    idfFile.Password = ZentafenDatabaseUser.Password;

                    idfFile.Server = server == "localhost" ? Functions.GetLocalComputerName() : server;
                    step = new RestoreStep(RestoreSteps.SaveIdfFile, targetDir.FullName);
                    idfFile.Save(targetDir.FullName);
                    restoreSteps.Add(step);

                    // The temp folder is deleted and its step dropped once the idf is saved, so a
                    // later failure does not try to delete it again.
                    tempDirInfo.Delete(true);

                    // remove restorestep for temp-dir
                    restoreSteps.RemoveAll((RestoreStep step) => step.Step == RestoreSteps.CreateTempDir);

                    // Extract files
                    step = new RestoreStep(RestoreSteps.ExtractFiles, null);
                    // The idf entry is skipped because the rewritten idf file was already saved
                    // into the target folder.
                    foreach (ZipEntry entry in file.Entries().Where(e => e != idfFileEntry).ToList())
                    {
                        entry.Extract(Functions.CleanFileName(entry.Name, '/'), file, targetDir.FullName);
                    }
                    //new step
                    restoreSteps.Add(step);

                    // when extract is done, bring new database into rememberedDatabases
                    step = new RestoreStep(RestoreSteps.AddedToRememberedDb, idfFile);
                    // The database is remembered before it exists on the server; the catch block
                    // removes it again if a later step fails.
                    var rememberedDatabases = new RememberedDatabases();
                    rememberedDatabases.Add(idfFile);
                    restoreSteps.Add(step);

                    // add postgres db to connectionstring (to be allowed to create database)
                    var connectionStringBuilder = new NpgsqlConnectionStringBuilder();
                    // Pooling is off so no pooled connection stays open to the server after the
                    // restore.
                    connectionStringBuilder.Pooling = false;
                    connectionStringBuilder.Add("HOST", server);
                    connectionStringBuilder.Add("Port", Convert.ToInt32(port));
                    connectionStringBuilder.Add("Username", _userDBMS);
                    connectionStringBuilder.Add("Password", _pwdDBMS);
                    // The maintenance database "postgres" is used because the target database does
                    // not exist yet.
                    connectionStringBuilder.Add("Database", "postgres");
                    connectionStringBuilder.PersistSecurityInfo = true;

                    DbManager db = new DbManager(connectionStringBuilder.ConnectionString);

                    // pg_restore is taken from the local install that matches the server version.
                    string pgBinDir = DbManagerBase.GetLocalPgBinDir(db.GetPostgreSQLVersion());
                    Kernel32.DebugLog("RestoreDb using pgBinDir: {0}", pgBinDir);

                    // create new database with empty database (CONTAINS PostGIS)
                    Environment.SetEnvironmentVariable("PGPASSWORD", _pwdDBMS);

                    // get filename of zipped backup
                    DirectoryInfo backupDirInfo = new DirectoryInfo(System.IO.Path.Combine(targetDir.FullName, "system\\backup\\"));
                    string backupFile = backupDirInfo.GetFiles("*.backup")[0].FullName;

                    Functions.CreateSecureDatabaseFolder(new DirectoryInfo(System.IO.Path.Combine(targetDir.FullName, "System\\Database\\")), true);


                    // map mounted drives to UNC path
                    string? uncPath = UtilFunctions.MountedDrivePathToUnc(targetDir.FullName);
                    // A remote server needs a UNC path to reach the database folder; without a
                    // mapped drive the local path is used.
                    string SrcPath = uncPath != null ? System.IO.Path.Combine(uncPath, "System\\Database\\") : System.IO.Path.Combine(targetDir.FullName, "System\\Database\\");

                    // The CreateEmptyDb step is recorded only after the extensions are attempted;
                    // if CreateEmptyDatabase throws, the step is missing and the database is not
                    // deleted.
                    step = new RestoreStep(RestoreSteps.CreateEmptyDb, SrcPath);

                    // Note:
                    // CreateEmptyDatabase may throw exceptions, that's why action is taken in catch-clause below
                    // No need to call CleanupRestoreSteps here

                    DbSession.CreateEmptyDatabase(SrcPath, databaseName, server, Convert.ToInt32(port), _userDBMS, _pwdDBMS, isRemoteServer);
                    db.Database = databaseName;

                    try
                    {
                        // Extension errors are swallowed because the backup itself may create the
                        // extensions; postgis_raster is added only for PostGIS 3.
                        db.ExecuteNonQuery("CREATE EXTENSION IF NOT EXISTS postgis;");
                        db.ExecuteNonQuery("CREATE EXTENSION IF NOT EXISTS postgis_topology;");
                        Version? v = db.GetPostGisVersion();
                        if (v != null)
                        {
                            if (v.Major == 3)
                            {
                                db.ExecuteNonQuery("CREATE EXTENSION IF NOT EXISTS postgis_raster;");
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // ignore (user should have permission, but maybe extensions are in the backup)
                    }

                    restoreSteps.Add(step);

                    step = new RestoreStep(RestoreSteps.DbRestored, null);
                    var startInfo = new ProcessStartInfo();
                    startInfo.FileName = System.IO.Path.Combine(pgBinDir, "pg_restore.exe");
                    foreach (var arg in new[] { "-h", server, "-p", port, "-U", _userDBMS, "-d", databaseName, backupFile })
                        startInfo.ArgumentList.Add(arg ?? string.Empty);
                    startInfo.CreateNoWindow = true;
                    startInfo.UseShellExecute = false;
                    startInfo.RedirectStandardError = true;

                    var process = new Process() { StartInfo = startInfo };
                    process.Start();

                    // Standard error is read to the end before WaitForExit so a full pipe cannot
                    // block the child process.
                    string processError = process.StandardError.ReadToEnd();
                    process.WaitForExit();

                    Kernel32.DebugLog("pg_restore: " + processError);
                    processError = DbManagerBase.FilterPgRestoreMessages(processError);

                    // A failure counts only when the exit code is nonzero and filtered messages
                    // remain; a nonzero exit with only filtered messages is treated as success.
                    if (process.ExitCode != 0 && !string.IsNullOrEmpty(processError)){
                        throw new Exception(processError);
                    }
                    restoreSteps.Add(step);

                    db.Database = databaseName;

                    // now idformat (as always on db access)
                    db.UpdateDatabaseModel(idfFile, out var infoString, true);

                    // start DbUpdate with connectionstring.
                    Kernel32.DebugLog("Running DbUpdate on database for idfFile: {0}", idfFile.FileName);
                    startInfo = new ProcessStartInfo();
                    startInfo.FileName = Path.Combine(ZentafenOptions.ZentafenInstallPath, "DbUpdate.exe");
                    // do not attach console - always use GUI since the relink may take a while
                    // and sometimes requires attention
                    foreach (var arg in new[] { "-U", _userDBMS, "-p", _pwdDBMS, idfFile.FileName, "-y" })
                        startInfo.ArgumentList.Add(arg ?? string.Empty);
                    startInfo.CreateNoWindow = true;
                    startInfo.UseShellExecute = false;
                    startInfo.RedirectStandardError = true;

                    process = new Process() { StartInfo = startInfo };
                    process.Start();

                    processError = process.StandardError.ReadToEnd();
                    process.WaitForExit();

                    // As with pg_restore, a nonzero exit code with empty standard error is not
                    // treated as an error.
                    if (process.ExitCode != 0 && !string.IsNullOrEmpty(processError))
                        throw new Exception(processError);

                    Environment.SetEnvironmentVariable("PGPASSWORD", string.Empty);
                    ProgressDialogManager.CloseProgress();
                    DialogService.Instance.ShowMessageBox(this, Strings.DatabaseRestored, Strings.Zentafen, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                    DialogResult = true;
                }
                catch (Exception ex)
                {
                    Kernel32.DebugLog(ex.ToString());
                    Environment.SetEnvironmentVariable("PGPASSWORD", string.Empty);
                    // Cleanup follows the recorded steps: the database only if created, the target
                    // folder only if this dialog made it, and the remembered entry only if added.
                    var doEmptyDbCleanup = restoreSteps.Any(step => step.Step == RestoreSteps.CreateEmptyDb);
                    var doTargetDirCleanup = restoreSteps.Any(step => step.Step == RestoreSteps.CreateTargetDir);
                    var doRememberedDbCleanup = restoreSteps.Any(step => step.Step == RestoreSteps.AddedToRememberedDb);

                    if (doEmptyDbCleanup)
                    {
                        try
                        {
                            // When the target folder step is recorded, DeleteDatabaseAndFiles is
                            // also asked to remove the files.
                            DbSession.DeleteDatabaseAndFiles(idfFile, 
                                _userDBMS, _pwdDBMS, 
                                doTargetDirCleanup,
                                out bool ok, 
                                out bool doDbCleanup, 
                                out error);
                        }
                        catch (Exception idfFileDeleteEx)
                        {
                            Kernel32.DebugLog($"DbSession.DeleteDatabaseAndFiles() " +
                                              $"Exception: {idfFileDeleteEx}\r\nErrorMessage: {error}");
                        }
                    }

                    try
                    {
                        if (tempDirInfo != null && tempDirInfo.Exists)
                        {
                            if (restoreSteps.Any(step => step.Step == RestoreSteps.CreateTempDir))
                            {
                                tempDirInfo.Delete(true);
                            }
                        }
                    }
                    catch (Exception tempDirEx)
                    {
                        Kernel32.DebugLog(tempDirEx.ToString());
                    }

                    try
                    {
                        // Non-short-circuit & evaluates both sides; the result is the same as with
                        // && here.
                        if ((targetDir != null && targetDir.Exists) & doTargetDirCleanup)
                            targetDir.Delete(true);
                    }catch (Exception targetDirEx)
                    {
                        Kernel32.DebugLog(targetDirEx.ToString());
                    }

                    try
                    {
                        if (doRememberedDbCleanup && idfFile != null)
                            new RememberedDatabases().Remove(idfFile);
                    }
                    catch (Exception rmDbEx)
                    {
                        Kernel32.DebugLog(rmDbEx.ToString());
                    }

                    // SQLSTATE 28P01 is a failed password authentication and 42501 insufficient
                    // privilege; these get friendlier messages.
                    if (ex is PostgresException pg)
                    {
                        if (string.CompareOrdinal(pg.SqlState, "28P01") == 0)
                        {
                            // User does not exist or wrong password
                            error = Strings.DBMSuserDoesNotExistOrHasWrongPassword;
                        }
                        else if (string.CompareOrdinal(pg.SqlState, "42501") == 0)
                        {
                            // User has insufficient privileges
                            error = string.Format(Strings.User0hasNotSufficientPriviliges, _userDBMS);
                        }
                    }

                    // Without a specific message from cleanup or SQLSTATE, the exception message
                    // is shown.
                    if (string.IsNullOrEmpty(error))
                        error = ex.Message + error;
                    ProgressDialogManager.CloseProgress();
                    var message = Strings.ErrorDuringDatabaseRestore + ": " + error;
                    var caption = Strings.ErrorDuringDatabaseRestore + ".";
                    DialogService.Instance.ShowMessageBox(this, message, caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);

                }
            }
            else
            {
                ProgressDialogManager.CloseProgress();
                var message = Strings.EnterFileNameOfZipFileAndDestinationFolder;
                var caption = Strings.EnterFileNameOfZipFileAndDestinationFolder;
                DialogService.Instance.ShowMessageBox(this, message, caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// OK is enabled only when all five fields contain non-whitespace text; the requery is
        /// raised only on a change.
        /// </summary>
        void ValidateOkButton()
        {
            // enable button if these have values:
            // _server, targetFolder, backupFileName, userDBMS, pwdDBMS
            var enable = !string.IsNullOrWhiteSpace(BackupFileName) &&
                        !string.IsNullOrWhiteSpace(Server) &&
                        !string.IsNullOrWhiteSpace(TargetFolder) &&
                        !string.IsNullOrWhiteSpace(UserDBMS) &&
                        !string.IsNullOrWhiteSpace(PwdDBMS);
            if (_isOkEnabled == enable)
                return;
            _isOkEnabled = enable;
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }
    }

}
