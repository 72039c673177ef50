/*
 * Runs the dialog that creates a new Zentafen database on a PostgreSQL server. The bound
 * properties collect the server address, the superuser credentials, the target folder, the
 * database name, the admin login and a metadata template. ValidateOkButtonStatus is the OK
 * command's CanExecute, so OK is enabled only when a template is loaded and every text field is
 * non-blank. OnOkCommand checks that the two passwords match. CreateNewDatabase then tests the
 * connection, rejects a database name already on the server, may drop a leftover tablespace of
 * that name, creates the database through the session factory, remembers it and opens its
 * properties dialog. If creation throws after it has started, the partly created database and
 * files are deleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.Common;
using Zentafen.Db.Common.Data;
using Zentafen.Db.Common.Entities;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.FolderBrowse;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;
using Zentafen.UIComponents;
using Zentafen.UIComponents.Dialogs;
using Npgsql;

namespace Zentafen.DatabaseAdmin.Dialogs.ViewModels;

public class CreateNewDatabaseViewModel : BaseDialogViewModel
{
    #region Fields

    private string _databaseName;
    private string _folder;
    /// <summary>
    /// Holds the host and an optional port as "host:port". HostName and ServerPort split it at the
    /// first colon.
    /// </summary>
    private string _serverName;
    private string _serverUserName;
    private string _serverPassword;
    private string _zentafenAdmin;
    private string _zentafenPassword1;
    private string _zentafenPassword2;

    #endregion // Fields

    #region Properties available for binding

    /// <summary>
    /// These names are passed to OnPropertyChanged. They must match the property names
    /// DatabaseTemplateName and Folder, or the bindings will not refresh.
    /// </summary>
    public static string DatabaseTemplateNameProperty
    {
        get { return "DatabaseTemplateName"; }
    }

    public static string FolderProperty
    {
        get { return "Folder"; }
    }

    #endregion // Properties available for binding

    #region Construction

    public CreateNewDatabaseViewModel()
    {
        OkCommand = new RelayCommand(OnOkCommand, _ => ValidateOkButtonStatus());
        CancelCommand = new RelayCommand(OnCancelCommand);
        BrowseForFolder = new RelayCommand(OnBrowseForFolderCommand);
        BrowseForMetadataTemplate = new RelayCommand(OnBrowseForMetadataTemplateCommand);

        // The default "localhost:5432" gives HostName "localhost" and ServerPort 5432. Folder is
        // set through its setter, so the default path also raises a change notification.
        Server = "localhost:5432";
        ServerUserName = "postgres";
        Folder = ZentafenOptions.DefaultDatabasePath;
    }

    #endregion // Construction

    #region Public Properties

    public string DatabaseName
    {
        get { return _databaseName; }
        set
        {
            if (_databaseName == value)
            {
                return;
            }

            _databaseName = value;
            ValidateOkButtonStatus();
        }
    }

    public string Folder
    {
        get { return _folder; }
        set
        {
            if (_folder == value)
            {
                return;
            }

            _folder = value;
            // Folder raises a change notification so that a path chosen by the browse command
            // shows in the view. The other text setters raise none.
            OnPropertyChanged(FolderProperty);
            ValidateOkButtonStatus();
        }
    }

    public MetadataTemplate DatabaseTemplate { get; private set; }

    public OldMetadataTemplate OldDatabaseTemplate { get; private set; }

    /// <summary>
    /// The new-format template takes precedence and its FileName is returned. Otherwise the old
    /// template's Name is returned, or an empty string when neither is set. The browse command
    /// treats the empty string as no template chosen.
    /// </summary>
    public string DatabaseTemplateName
    {
        get
        {
            if (DatabaseTemplate == null)
            {
                if (OldDatabaseTemplate == null)
                {
                    return string.Empty;
                }
                return OldDatabaseTemplate.Name;
            }

            return DatabaseTemplate.FileName;
        }
    }

    public string Server
    {
        get { return _serverName; }
        set
        {
            if (_serverName == value)
            {
                return;
            }

            _serverName = value;
            ValidateOkButtonStatus();
        }
    }

    /// <summary>
    /// Gets the host name part of the <see cref="Server"/>.
    /// </summary>
    public string HostName
    {
        get
        {
            // Returns everything before the first colon, so "db1:5433" gives "db1". Without a
            // colon the whole string is returned.
            if (_serverName.IndexOf(":", StringComparison.Ordinal) != -1)
            {
                return _serverName.Substring(0, _serverName.IndexOf(":", StringComparison.Ordinal));
            }

            return _serverName;
        }
    }

    /// <summary>
    /// Gets the port number part of the <see cref="Server"/>.
    /// </summary>
    public int ServerPort
    {
        get
        {
            // Parses everything after the first colon, so "db1:5433" gives 5433. A null or
            // colon-free value falls back to PostgreSQL's default of 5432. A trailing colon or a
            // non-numeric port makes Convert.ToInt32 throw, and CreateNewDatabase catches this and
            // reports it as a creation error.
            if (_serverName != null)
            {
                if (_serverName.IndexOf(":", StringComparison.Ordinal) != -1)
                {
                    string str = _serverName;
                    int startIndex = _serverName.IndexOf(":", StringComparison.Ordinal) + 1;
                    return Convert.ToInt32(str.Substring(startIndex, str.Length - startIndex));
                }
            }

            return 5432;
        }
    }

    public string ServerUserName
    {
        get { return _serverUserName; }
        set
        {
            if (_serverUserName == value)
            {
                return;
            }

            _serverUserName = value;
            ValidateOkButtonStatus();
        }
    }

    public string ServerPassword
    {
        get { return _serverPassword; }
        set
        {
            if (_serverPassword == value)
            {
                return;
            }

            _serverPassword = value;
            ValidateOkButtonStatus();
        }
    }

    public string ZentafenAdmin
    {
        get { return _zentafenAdmin; }
        set
        {
            if (_zentafenAdmin == value)
            {
                return;
            }

            _zentafenAdmin = value;
            ValidateOkButtonStatus();
        }
    }

    public string ZentafenPassword1
    {
        get { return _zentafenPassword1; }
        set
        {
            if (_zentafenPassword1 == value)
            {
                return;
            }

            _zentafenPassword1 = value;
            ValidateOkButtonStatus();
        }
    }

    public string ZentafenPassword2
    {
        get { return _zentafenPassword2; }
        set
        {
            if (_zentafenPassword2 == value)
            {
                return;
            }

            _zentafenPassword2 = value;
            ValidateOkButtonStatus();
        }
    }

    public ICommand OkCommand { get; }

    public ICommand CancelCommand { get; }

    public ICommand BrowseForFolder { get; }

    public ICommand BrowseForMetadataTemplate { get; }

    #endregion // Public Properties

    #region Private Methods

    private void OnOkCommand(object obj)
    {
        // The match is checked here because CanExecute only requires both passwords to be
        // non-blank.
        if (_zentafenPassword1 != _zentafenPassword2)
        {
            DialogService.Instance.ShowMessageBox(this, Strings.ThePasswordsForTheZentafenDatabaseDoesNotMatch,
                Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Error);
            return;
        }

        // CreateNewDatabase reports its own errors and returns normally on its error paths, so the
        // progress dialog is closed afterwards.
        ProgressDialogManager.ShowProgress(this, Strings.NewDatabase, Strings.SettingUpNewDatabase,
            ProgressType.Determinate);

        CreateNewDatabase();

        ProgressDialogManager.CloseProgress();
    }

    private void CreateNewDatabase()
    {
        // These are declared outside the try so the catch block can reach them for cleanup.
        // dropOnFailure stays false until creation begins, so a failure before that point deletes
        // nothing.
        NpgsqlConnectionStringBuilder connectionStringBuilder = null;
        SessionBase session = null;
        bool dropOnFailure = false;

        try
        {
            connectionStringBuilder = new NpgsqlConnectionStringBuilder();
            connectionStringBuilder.Host = Functions.GetServerNameForConnection(HostName);
            connectionStringBuilder.Username = ServerUserName;
            connectionStringBuilder.Password = ServerPassword;
            connectionStringBuilder.Port = ServerPort;
            connectionStringBuilder.ApplicationName = "Zentafen.DatabaseAdmin";

            // Without this, Npgsql removes the password from a connection's ConnectionString once
            // the connection is opened. With it, connections opened from this builder keep the
            // password.
            connectionStringBuilder.PersistSecurityInfo = true;

            DbManager dbManager = new DbManager(connectionStringBuilder.ConnectionString);

            // A throwaway open and close checks the host and credentials first, so a PostgreSQL
            // error can be reported by its SqlState. Other exceptions, such as a socket error,
            // fall through to the outer catch, where dropOnFailure is still false.
            try
            {
                var conn = new NpgsqlConnection(connectionStringBuilder.ConnectionString);
                conn.Open();
                conn.Close();
            }
            catch (PostgresException e)
            {
                // 28000 and 28P01 are PostgreSQL's codes for invalid authorization and an invalid
                // password.
                bool isAuthError = e.SqlState is "28000" or "28P01";
                string msg = isAuthError
                    ? $"Could not connect to the server: {HostName}, invalid authorization error: " + e.Message
                    : $"Could not connect to the server with hostname: {HostName} error: " + e.Message;
                DialogService.Instance.ShowMessageBox(this, msg, Strings.Zentafen, MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return;
            }

            SortedList<string, PgDatabase> databases = dbManager.ListDatabases();
            Kernel32.DebugLog("Databases listed found {0}", databases.Count);
            // A name already on the server stops the command here, before anything is created or
            // dropped.
            if (databases.ContainsKey(DatabaseName))
            {
                string text = string.Format(Strings.TheDatabase_0_AlreadyExistInTheDatabase, DatabaseName);
                DialogService.Instance.ShowMessageBox(this, text, Strings.Zentafen, MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return;
            }

            var tablespaces = dbManager.ListTablespaces();
            Kernel32.DebugLog("Tablespaces listed found {0}", tablespaces.Count);
            // This branch handles a tablespace named like the requested database when no database
            // of that name exists. Its value is shown as the location the tablespace points to.
            // With user tablespaces it is replaced only after the user answers Yes; otherwise it
            // is replaced without asking.
            if (tablespaces.ContainsKey(DatabaseName))
            {
                // The busy state is turned off while the question is shown, and restored before
                // the code continues or returns.
                ProgressDialogManager.SetBusyState(false);
                MessageBoxResult result;
                if (Functions.UseUserTablespaces())
                {
                    string text = string.Format(Strings.TheServerAlreadyHave_a_TablespaceNamed_0_PointingTo_1_DoYouWantToReplaceIt,
                        DatabaseName, tablespaces[DatabaseName]);

                    result = DialogService.Instance.ShowMessageBox(this,
                        text, Strings.Zentafen, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                }
                else
                {
                    result = MessageBoxResult.Yes;
                }

                ProgressDialogManager.SetBusyState(true);
                if (result != MessageBoxResult.Yes)
                {
                    return;
                }

                // Remove tablespace because the database that was using it seems to have been deleted
                if (!dbManager.DropTableSpace(DatabaseName, out string error, true))
                {
                    string text = string.Format(Strings.FailedToDropTablespaceErrorMessage_0, error);
                    DialogService.Instance.ShowMessageBox(this, text, Strings.Zentafen, MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    return;
                }
            }

            // The listing connection is released here. Everything after this point goes through
            // the session factory.
            dbManager.Close();

            // Before we can use the folder on the server we need to check if it's a mapped drive
            // because the zentafen service can not access this path.
            string uncPath = UtilFunctions.MountedDrivePathToUnc(Folder);
            // When the helper returns null, the folder is used as typed, for example a local path.
            string targetDirectory = uncPath ?? Folder;
            Kernel32.DebugLog("Folder: {0}, uncPath: {1}, targetDirectory: {2}", Folder, uncPath ?? "<null>", targetDirectory);

            // The value is passed as object because either template type is accepted. The browse
            // command keeps at most one template set, and OK requires one.
            object metaDataTemplate = (object)DatabaseTemplate ?? OldDatabaseTemplate;
            // This is set just before creation starts. From here on, a failure may leave a partly
            // created database and files for the catch block to delete.
            dropOnFailure = true;
            session = DbSessionFactory.GetInstance(false).CreateNewDatabase(
                DialogService.Instance,
                targetDirectory, DatabaseName, Strings.NewSiteSurvey, DatabaseName,
                connectionStringBuilder, "Admin", ZentafenAdmin, ZentafenPassword1,
                0, 0, metaDataTemplate);

            // A null session shows no message. The dialog stays open, and OnOkCommand closes the
            // progress.
            if (session != null)
            {
                RememberedDatabases rememberedDatabases = new RememberedDatabases();
                rememberedDatabases.Add(session.IdfFile);
                rememberedDatabases.Save();
                // The flag is cleared once the database is remembered, so an exception from the
                // properties dialog below does not delete it.
                dropOnFailure = false;

                // DialogResult is set and the progress is closed before the properties dialog
                // opens on top with the new session.
                DialogResult = true;
                ProgressDialogManager.CloseProgress();

                DatabasePropertiesViewModel databaseProperties = new DatabasePropertiesViewModel(session);
                DialogService.Instance.ShowDialog<DatabasePropertiesDialog>(this, databaseProperties);
            }
        }
        catch (Exception e)
        {
            DialogService.Instance.ShowMessageBox(this,
                string.Format(Strings.ErrorCreatingTheDatabase_0_1, DatabaseName, e),
                Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Error);

            Kernel32.DebugLog(e.ToString());

            // if something bad happends try to delete database and files
            if (dropOnFailure && connectionStringBuilder != null)
            {
                try
                {
                    session?.Close(true);
                    DbSession.DeleteDatabaseAndFiles(connectionStringBuilder.ConnectionString, DatabaseName, Folder, true,
                        out _, out _, out _);
                }
                catch (Exception e2)
                {
                    DialogService.Instance.ShowMessageBox(this,
                        string.Format(Strings.ErrorDeletingTheDababase_Message1, DatabaseName, e2),
                        Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Error);

                    Kernel32.DebugLog(e2.ToString());
                }
            }
        }
    }

    private void OnCancelCommand(object obj)
    {
        DialogResult = false;
    }

    /// <summary>
    /// The picker starts at the current Folder when one is set. Cancelling it leaves Folder
    /// unchanged.
    /// </summary>
    private void OnBrowseForFolderCommand(object obj)
    {
        FolderBrowserDialogViewModel vm = new FolderBrowserDialogViewModel();
        vm.Description = Strings.SelectFolderToCreateTheSiteIn;
        if (!string.IsNullOrWhiteSpace(Folder))
        {
            vm.SelectedPath = Folder;
        }

        if (DialogService.Instance.ShowFolderBrowserDialog(this, vm) == true)
        {
            Folder = vm.SelectedPath;
        }
    }

    /// <summary>
    /// The filter offers both the new and the old template file types. An existing choice seeds the
    /// dialog's file name and directory. The Path methods can throw on a name that is not a valid
    /// path, and that exception is only logged.
    /// </summary>
    private void OnBrowseForMetadataTemplateCommand(object obj)
    {
        OpenFileDialogViewModel vm = new OpenFileDialogViewModel();
        vm.CheckFileExists = true;
        vm.CheckPathExists = true;
        vm.DefaultExt = ".db3";
        vm.Filter = Strings.TemplateFileFilter + "|" + Strings.OldTemplateFileFilter;
        vm.Title = Strings.SelectZentafenDatabaseTemplateFile;
        if (!string.IsNullOrWhiteSpace(DatabaseTemplateName))
        {
            try
            {
                vm.FileName = Path.GetFileName(DatabaseTemplateName);
                vm.InitialDirectory = Path.GetDirectoryName(DatabaseTemplateName);
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
        }
        else
        {
            vm.InitialDirectory = ZentafenOptions.DatabaseTemplatesPath;
        }

        if (DialogService.Instance.ShowOpenFileDialog(this, vm) == true)
        {
            try
            {
                // Files ending in ".xml" load as old templates and anything else loads as new; the
                // check is case-sensitive. Each branch clears the other template, so at most one
                // is set.
                if ((vm.FileName != null) && (!vm.FileName.EndsWith(".xml")))
                {
                    DatabaseTemplate = new MetadataTemplate(vm.FileName);
                    OldDatabaseTemplate = null;
                }
                else
                {
                    OldDatabaseTemplate = OldMetadataTemplate.Load(vm.FileName);
                    DatabaseTemplate = null;
                }
            }
            catch (Exception e)
            {
                // A file that fails to load leaves no template, which keeps OK disabled.
                string msg = Strings.ThisIsNot_a_ValidMetadataTemplateForZentafen + "\n\n"
                             + e.Message;
                DialogService.Instance.ShowMessageBox(this,
                    msg, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Error);
                DatabaseTemplate = null;
                OldDatabaseTemplate = null;
            }

            OnPropertyChanged(DatabaseTemplateNameProperty);
            // This makes WPF run CanExecute again, so the OK button reflects the template change.
            CommandManager.InvalidateRequerySuggested();
        }
    }

    /// <summary>
    /// Serves as OkCommand's CanExecute. It requires a loaded template and all seven text fields to
    /// be non-blank. Server is not checked, and the password match is left to OnOkCommand.
    /// </summary>
    private bool ValidateOkButtonStatus()
    {
        if (((DatabaseTemplate != null) || (OldDatabaseTemplate != null))
            && !string.IsNullOrWhiteSpace(_databaseName)
            && !string.IsNullOrWhiteSpace(_folder)
            && !string.IsNullOrWhiteSpace(_serverUserName)
            && !string.IsNullOrWhiteSpace(_serverPassword)
            && !string.IsNullOrWhiteSpace(_zentafenAdmin)
            && !string.IsNullOrWhiteSpace(_zentafenPassword1)
            && !string.IsNullOrWhiteSpace(_zentafenPassword2)
        )
        {
            return true;
        }

        return false;
    }

    #endregion // Private Methods
}
