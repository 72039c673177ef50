/*
 * Drives a login dialog that authenticates a user on a database session, either one handed in or
 * one opened in the background from an IdfFile. With an IdfFile, a BackgroundWorker creates the
 * session while IsWaiting is true and the login command is disabled. When the worker finishes, it
 * either shows the creation error and closes the dialog with a false result, or refreshes DbNameId
 * and re-queries the commands. Login tries guest or user-and-password authentication and exposes
 * the session through DbSession only when it is accepted.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Npgsql;
using Zentafen.Db.Common;
using System.ComponentModel;
using Zentafen.Translations;
using Zentafen.SystemUtils;
using System.Data.Common;

namespace Zentafen.UIComponents.Dialogs
{
    public class LoginViewModel : BaseDialogViewModel
    {
        // Private data members
        private string _dbNameId;
        /// <summary>
        /// When true, IsInputEnabled is false, so the name and password fields can be disabled for
        /// a guest login.
        /// </summary>
        private bool _isGuestLogin = false;
        private readonly IdfFile _idfFile;
        /// <summary>
        /// Candidate session: it is given directly, or it is created by the background worker. It
        /// becomes DbSession only after a login is accepted.
        /// </summary>
        private SessionBase _privateDbSession;
        private readonly BackgroundWorker _backgroundWorker;
        /// <summary>
        /// Written on the worker thread and read in RunWorkerCompleted; a non-blank value means
        /// session creation failed.
        /// </summary>
        private string _createSessionErrorMessage;
        private bool _isWaiting;
        private readonly bool _useDataAccess;

        /// <summary>
        /// Base for LoginViewModel when a session for the database already exists
        /// </summary>
        /// <param name="dbSession">Reference to the already existing session</param>
        /// <param name="useDataAccess">Indicates wheter the the session to be created should be based on Zentafen.DataAccess or Zentafen.Db.Common.Session</param>
        public LoginViewModel(SessionBase dbSession, bool useDataAccess = true)
        {
            _privateDbSession = dbSession;
            _useDataAccess = useDataAccess;
            // Display text is built as "<Database> <Name>" from the session's IdfFile.
            _dbNameId = _privateDbSession.IdfFile.Database + " " + _privateDbSession.IdfFile.Name;
            LoginCommand = new RelayCommand(Login);
            CancelCommand = new RelayCommand(Cancel);

            // No background work and no can-execute check are needed here, because the session
            // already exists.
            IsWaiting = false;
        }

        /// <summary>
        /// Base for LoginViewModel when a session for the database doesn't exists yet
        /// </summary>
        /// <param name="idfFile">Idf file for the database</param>
        /// <param name="useDataAccess">Indicates wheter the the session to be created should be based on Zentafen.DataAccess or Zentafen.Db.Common.Session</param>
        public LoginViewModel(IdfFile idfFile, bool useDataAccess = true)
        {
            _idfFile = idfFile;
            _useDataAccess = useDataAccess;
            _dbNameId = idfFile.Database + " " + idfFile.Name;
            // Login stays disabled until the worker has set _privateDbSession; RunWorkerCompleted
            // asks WPF to re-query this check.
            LoginCommand = new RelayCommand(Login, _ => _privateDbSession != null);
            CancelCommand = new RelayCommand(Cancel);

            _backgroundWorker = new BackgroundWorker();

            _backgroundWorker.DoWork += BackgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
            // Session creation starts immediately, so the dialog shows a waiting state while the
            // connection is made.
            _backgroundWorker.RunWorkerAsync();

            IsWaiting = true;
        }

        public static string DbNameIdProperty => "DbNameId";
        public static string IsInputEnabledProperty => "IsInputEnabled";
        public static string IsWaitingProperty => "IsWaiting";

        /// <summary>
        /// Set when session creation fails, so a caller can tell that failure apart from a user
        /// cancel after the dialog closes.
        /// </summary>
        public bool HasError { get; private set; } = false;

        public bool IsWaiting
        {
            get
            {
                return _isWaiting;
            }
            set
            {
                // Raises a notification only on a real change.
                if (_isWaiting == value)
                    return;
                _isWaiting = value;
                OnPropertyChanged(IsWaitingProperty);
            }
        }

        /// <summary>
        /// Handle to the created database session.
        /// It is null when user cancels the dialog
        /// </summary>
        public SessionBase DbSession { get; private set; }

        public string UserName { get; set; }
        public string PassWord { get; set; }

        public string DbNameId
        {
            get
            {
                // Shows a connecting message until a session exists, then shows the "<Database>
                // <Name>" text.
                return _privateDbSession == null
                    ? Strings.ConnectingToTheServer
                    : _dbNameId;
            }
            set
            {
                _dbNameId = value;
            }
        }


        /// <summary>
        /// Computed from the guest flag; IsGuestLogin's setter raises this property's notification.
        /// </summary>
        public bool IsInputEnabled
        {
            get
            {
                return !_isGuestLogin;
            }
        }

        /// <summary>
        /// Enables access to the database with all privileges off.
        /// </summary>
        public bool IsGuestLogin
        {
            get
            {
                return _isGuestLogin;
            }
            set
            {
                if (_isGuestLogin == value)
                    return;
                _isGuestLogin = value;
                OnPropertyChanged(IsInputEnabledProperty);
            }
        }

        // Commands
        public ICommand LoginCommand { get; }
        public ICommand CancelCommand { get; }


        // Private methods
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Collects messages from session creation, so the first one can be shown if no session
            // is returned.
            var messageService = new BasicMessageService();
            try
            {
                if (_privateDbSession == null)
                {
                    // Runs on the worker thread, so it only stores results in fields; showing the
                    // error is left to RunWorkerCompleted.
                    _privateDbSession = DbSessionFactory.GetInstance(_useDataAccess).CreateNewSession(messageService, _idfFile, null, false);
                    // If creation returns null without any message, no error is recorded, and the
                    // dialog stays open with Login disabled.
                    if (_privateDbSession == null && messageService.Messages.Count > 0)
                    {
                        _createSessionErrorMessage = messageService.Messages[0];
                    }
                }
            }
            catch (NpgsqlException E)
            {
                Kernel32.DebugLog(E.ToString());
                // Only Npgsql errors are caught here; they are turned into a message that includes
                // the driver's error text.
                _createSessionErrorMessage = string.Format(Strings.TheDatabaseLoginFailed_ThereIsAnErrorInTheIdf_0, E.Message);
            }
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after DoWork has finished, so the fields it wrote can be read here.
            IsWaiting = false;
            if (!string.IsNullOrWhiteSpace(_createSessionErrorMessage))
            {
                // A creation error is shown once, and then the dialog closes with a false result
                // and HasError set.
                DialogService.Instance.ShowMessageBox(this, _createSessionErrorMessage, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Error);
                HasError = true;
                DialogResult = false;
            }
            else
            {
                // DbNameId now returns the database text instead of the connecting message, and
                // the Login command's can-execute is refreshed.
                OnPropertyChanged(DbNameIdProperty);
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Cancel the login dialog
        /// </summary>
        /// <param name="obj">This parameter isn't being used, but is required</param>
        private void Cancel(object obj)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Login to the zentafen database
        /// </summary>
        /// <param name="obj">This parameter isn't being used, but is required</param>
        private void Login(object obj)
        {
            try
            {
                var acceptLogin = false;
                // A guest login ignores UserName and PassWord.
                if (_isGuestLogin)
                {
                    acceptLogin = _privateDbSession.ZentafenGuestLogin();
                }
                else
                {
                    acceptLogin = _privateDbSession.ZentafenLogin(UserName, PassWord);
                }

                // Only an accepted login publishes the session and closes the dialog; a rejection
                // keeps the dialog open for another try.
                if (acceptLogin)
                {
                    DbSession = _privateDbSession;
                    DialogResult = true;
                }
                else
                {
                    DbSession = null;
                    DialogService.Instance.ShowMessageBox(this,
                        Strings.WrongPasswordOrUsername,
                        Strings.Zentafen,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
            }
            catch (NpgsqlException E)
            {
                // Npgsql failures are shown to the user and the dialog stays open; any other
                // exception is logged and rethrown.
                Kernel32.DebugLog(E.ToString());
                string msg = string.Format("Login failed\r\nError Message: {0}", E.Message);
                DialogService.Instance.ShowMessageBox(this, msg, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception E)
            {
                Kernel32.DebugLog(E.ToString());
                throw;
            }

        }

        /// <summary>
        /// Opens and closes a connection built from the IdfFile with null arguments; it returns
        /// false instead of throwing on any failure.
        /// </summary>
        private bool TestIdfConnection()
        {
            try
            {
                DbConnection idfConnection = new NpgsqlConnection(_idfFile.BuildConnectionString(null, null, null));
                idfConnection.Open();
                idfConnection.Close();
                return true;
            }
            catch (Exception E)
            {
                Kernel32.DebugLog(E.ToString());
                return false;
            }
        }
    }
}
