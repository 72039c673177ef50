/*
 * Lets the user pick a site database from a remembered list, add one by browsing to its .idf file,
 * or remove a stored reference, and then log in to it. Changing SelectedDatabase loads the .idf
 * when the file exists and enables the OK and delete buttons. OK loads the .idf again, opens the
 * login dialog through ShowLoginDialog and keeps the resulting session in DbSession. DialogResult
 * becomes true only once a session has been obtained; Cancel sets it to false.
 */
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;
using Npgsql;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace Zentafen.UIComponents.Dialogs;

public class ConnectToDbViewModel : BaseDialogViewModel
{
    /// <summary>
    /// Holds the remembered entries; SiteDatabases exposes its collection directly, so changes made
    /// through it change what the view lists.
    /// </summary>
    protected RememberedDatabases _rememberedDbs;
    private RememberedDb _selectedDatabase;

    private bool _okButtonEnabled;
    private bool _deleteReferenceButtonEnabled;
    /// <summary>
    /// Passed through to LoginViewModel for each login.
    /// </summary>
    private readonly bool _useDataAccess;

    /// <summary>
    /// These property names are used when raising change notifications, so they must match the
    /// property names for bindings to update.
    /// </summary>
    public static string SiteDatabasesProperty { get { return "SiteDatabases"; } }
    public static string SelectedDatabaseProperty { get { return "SelectedDatabase"; } }
    public static string OkButtonEnabledProperty { get { return "OkButtonEnabled"; } }
    public static string DeleteReferenceButtonEnabledProperty { get { return "DeleteReferenceButtonEnabled"; } }

    public ConnectToDbViewModel(bool useDataAccess = true)
    {
        _useDataAccess = useDataAccess;
        _rememberedDbs = new RememberedDatabases();
        OkCommand = new RelayCommand(OnOkCommand);
        CancelCommand = new RelayCommand(OnCancelCommand);
        BrowseCommand = new RelayCommand(OnBrowseCommand);
        DeleteReferenceCommand = new RelayCommand(OnDeleteReferenceCommand);
    }

    public IdfFile SelectedIdfFile { get; set; }

    public ICollection<RememberedDb> SiteDatabases => _rememberedDbs.Databases;

    public SessionBase DbSession { get; private set; }

    public RememberedDb SelectedDatabase
    {
        get
        {
            return _selectedDatabase;
        }
        set
        {
            // The setter reacts only to a real change, so assigning the current entry neither
            // notifies nor reloads its .idf.
            if (_selectedDatabase != value)
            {
                _selectedDatabase = value;
                OnPropertyChanged(SelectedDatabaseProperty);
                SelectionChanged(_selectedDatabase);
            }
        }
    }

    public bool OkButtonEnabled
    {
        get { return _okButtonEnabled; }
        set
        {
            if (_okButtonEnabled == value)
            {
                return;
            }
            _okButtonEnabled = value;
            OnPropertyChanged(OkButtonEnabledProperty);
        }
    }

    public bool DeleteReferenceButtonEnabled
    {
        get { return _deleteReferenceButtonEnabled; }
        set
        {
            if (_deleteReferenceButtonEnabled == value)
            {
                return;
            }
            _deleteReferenceButtonEnabled = value;
            OnPropertyChanged(DeleteReferenceButtonEnabledProperty);
        }
    }

    public ICommand OkCommand { get; protected set; }
    public ICommand CancelCommand { get; }
    public ICommand BrowseCommand { get; }
    public static ICommand DeleteReferenceCommand { get; private set; }
    /// <summary>
    /// Shows the login dialog for idfFile, owned by viewModel, and returns the session the login
    /// view model holds afterwards; callers treat null as no login.
    /// </summary>
    public static SessionBase ShowLoginDialog(IdfFile idfFile, BaseViewModel viewModel, bool useDataAccess = true)
    {
        var loginVm = new LoginViewModel(idfFile, useDataAccess);
        DialogService.Instance.ShowDialog<LoginDialog>(viewModel, loginVm);

        return loginVm.DbSession;
    }

    private void OnOkCommand(object obj)
    {
        if (SelectedDatabase == null)
        {
            return;
        }

        // This is the selected idf file!
        SelectedIdfFile = IdfFile.Load(SelectedDatabase.IdfFilePath);
        // A null result from IdfFile.Load is treated as a missing database. If the user answers
        // Yes, the stored reference is removed; either way the dialog stays open.
        if (SelectedIdfFile is null)
        {
            var result = DialogService.Instance.ShowMessageBox(this, Strings.CouldNotLocateDatabaseRemoveReference, Strings.Intrasis, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                DeleteReferenceCommand.Execute(this);
            }
            return;
        }

        DbSession = ShowLoginDialog(SelectedIdfFile, this, _useDataAccess);
        // A cancelled or failed login leaves DbSession null and the dialog open for another
        // choice.
        if (DbSession is not null)
        {
            DialogResult = true;
        }
    }

    private void OnCancelCommand(object obj)
    {
        DialogResult = false;
    }

    private void OnBrowseCommand(object obj)
    {
        Browse();
    }

    private void OnDeleteReferenceCommand(object obj)
    {
        if (SelectedDatabase == null)
        {
            return;
        }

        // Removal is by Id. SelectedDatabase itself is not cleared, and the change is announced
        // under SiteDatabases.
        _rememberedDbs.RemoveById(SelectedDatabase.Id);
        OnPropertyChanged(SiteDatabasesProperty);
    }

    private void AddIdfFile(IdfFile idfFile)
    {
        RememberedDb rememberedDb = _rememberedDbs.Add(idfFile);
        SelectedDatabase = rememberedDb;
    }

    private void SelectionChanged(RememberedDb selectedDb)
    {
        bool buttonEnabled = false;
        if (selectedDb is not null)
        {
            buttonEnabled = true;
            // SelectedIdfFile is null when the .idf path no longer exists, but the buttons are
            // still enabled as long as an entry is selected.
            SelectedIdfFile = File.Exists(selectedDb.IdfFilePath) ? IdfFile.Load(selectedDb.IdfFilePath) : null;
        }
        else
        {
            SelectedIdfFile = null;
        }
        OkButtonEnabled = buttonEnabled;
        DeleteReferenceButtonEnabled = buttonEnabled;
    }

    /// <summary>
    /// Gets idf path.
    /// </summary>
    private void Browse()
    {
        var openFileDialog = new OpenFileDialogViewModel
        {
            CheckFileExists = true,
            CheckPathExists = true,
            DefaultExt = ".idf",
            Filter = Strings.IdfFileFilter,
            Title = Strings.SelectIntrasisSiteDatabaseFile,
            InitialDirectory = ZentafenOptions.DefaultDatabasePath
        };

        if (DialogService.Instance.ShowOpenFileDialog(this, openFileDialog) != true)
        {
            return;
        }
        var file = openFileDialog.FileName;
        IdfFile idf = IdfFile.Load(file);
        // Duplicates are detected by the Id stored in the .idf, not by path, so the same database
        // reached through another path is also refused.
        if (_rememberedDbs.ContainsId(idf.Id))
        {
            string msg = string.Format(Strings.ThisIntrasisSiteDatabaseWithId_AlreadyExistInTheList, idf.Id);
            DialogService.Instance.ShowMessageBox(this, msg, Strings.AlreadyExistInTheList, MessageBoxButton.OK, MessageBoxImage.Information);
            return;
        }

        // Adding the file also selects the new entry, which runs SelectionChanged and enables the
        // buttons.
        AddIdfFile(idf);
    }
}
