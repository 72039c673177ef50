/*
 * Third wizard page: it collects PostgreSQL login details and, on demand, tests them against the
 * server. The test command is enabled only when the required fields are filled. A test opens a
 * connection, reads the server version, lists the server's databases, and rejects a server that
 * already has a database with the source name. The page is complete only when the connection
 * worked and no such database exists, and only then does ConnectionStringBuilder hand the tested
 * settings to later pages.
 */
namespace Zentafen.DBConverter.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Windows;
    using System.Windows.Input;
    using Zentafen.Common;
    using Zentafen.Db.Common.Data;
    using Zentafen.SystemUtils;
    using Zentafen.Translations;
    using Zentafen.UIBase.Commands;
    using Zentafen.UIBase.Components;
    using Zentafen.UIBase.Dialogs.Service;
    using Npgsql;

    /// <summary>
    /// The viewmodel for the third wizard step.
    /// </summary>
    public class Step3ViewModel : WizardStepBaseViewModel
    {
        #region Constructor

        public Step3ViewModel(string sourceDatabase)
            : base(Strings.EnterLoginForPostgreSQLServer, string.Empty)
        {
            // The lambda lets WPF ask CanTestConnection whenever commands are requeried, which the
            // field setters below trigger.
            TestConnectionCommand = new RelayCommand(TestConnectionAction, p => CanTestConnection());
            SourceDatabase = sourceDatabase;
        }

        #endregion Constructor

        #region Public properties

        public static string MessageProperty => "Message";

        /// <summary>
        /// Message is the only property here that raises a change notice. The login fields below
        /// only prompt WPF to requery commands when they change.
        /// </summary>
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                if (_message == value)
                {
                    return;
                }

                _message = value;
                OnPropertyChanged(MessageProperty);
            }
        }

        /// <summary>
        /// Host is used for the connection, and the main wizard also passes it to page five as the
        /// server shown there.
        /// </summary>
        public string Host
        {
            get
            {
                return _host;
            }
            set
            {
                if(_host == value)
                {
                    return;
                }

                _host = value;

                // Helps WPF commands realize that the command is out of date.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public string Port
        {
            get
            {
                return _port;
            }
            set
            {
                if (_port == value)
                {
                    return;
                }

                _port = value;

                // Helps WPF commands realize that the command is out of date.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Server is stored but not read by the connection test.
        /// </summary>
        public string Server
        {
            get
            {
                return _server;
            }
            set
            {
                if (_server == value)
                {
                    return;
                }

                _server = value;

                // Helps WPF commands realize that the command is out of date.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public string Username
        {
            get
            {
                return _username;
            }
            set
            {
                if (_username == value)
                {
                    return;
                }

                _username = value;

                // Helps WPF commands realize that the command is out of date.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                if (_password == value)
                {
                    return;
                }

                _password = value;

                // Helps WPF commands realize that the command is out of date.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Holds the translated label chosen in the UI, not an Npgsql value; TestConnectionAction
        /// maps it to an SslMode.
        /// </summary>
        public string SSLMode
        {
            get
            {
                return _sslMode;
            }
            set
            {
                if (_sslMode == value)
                {
                    return;
                }

                _sslMode = value;

                // Helps WPF commands realize that the command is out of date.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        public ICommand TestConnectionCommand { get; }

        #pragma warning disable SA1600 // Elements should be documented
        /// <summary>
        /// The database name from the source file, set by the main wizard. The test fails the page
        /// when the server already has a database of this name.
        /// </summary>
        internal string SourceDatabase { get; set; }

        /// <summary>
        /// Yields the stored builder only while the page is complete, and null otherwise. Page four
        /// and the progress page read it through the main wizard.
        /// </summary>
        internal NpgsqlConnectionStringBuilder ConnectionStringBuilder
        {
            get
            {
                if (!IsComplete)
                {
                    return null;
                }

                return _connectionStringBuilder;
            }

            set
            {
                _connectionStringBuilder = value;
            }
        }

        #pragma warning restore SA1600 // Elements should be documented
        #endregion Public properties

        #region Helper methods

        /// <summary>
        /// All five login fields must be non-blank; Server is not required.
        /// </summary>
        private bool CanTestConnection()
        {
            return
                !string.IsNullOrWhiteSpace(Host) &&
                !string.IsNullOrWhiteSpace(Port) &&
                !string.IsNullOrWhiteSpace(SSLMode) &&
                !string.IsNullOrWhiteSpace(Username) &&
                !string.IsNullOrWhiteSpace(Password) &&
                !string.IsNullOrWhiteSpace(Port);
        }

        private void TestConnectionAction(object param)
        {
            // dbExist starts true, so any failure before the database list is read leaves the page
            // incomplete in the finally block.
            bool isComplete = false;
            bool dbExist = true;

            // to avoid debug assertion when connection not closed properly
            NpgsqlConnection connection = null;

            try
            {
                // reset message area
                Message = string.Empty;

                // connect to post server to ensure it is running
                NpgsqlConnectionStringBuilder connectionStringBuilder = new NpgsqlConnectionStringBuilder();
                // Pooling is off, so the test connection is really closed on dispose rather than
                // returned to a pool.
                connectionStringBuilder.Pooling = false;

                // Timeout is the connect timeout in seconds, so an unreachable server fails after
                // about two seconds.
                connectionStringBuilder.Add("HOST", Functions.GetServerNameForConnection(Host));
                connectionStringBuilder.Add("PORT", Port);
                connectionStringBuilder.Add("User Id", Username);
                connectionStringBuilder.Add("password", Password);
                connectionStringBuilder.Add("Timeout", "2");

                // Set ssl mode
                if (string.CompareOrdinal(SSLMode, Strings.Disabled) == 0)
                {
                    // Both Allow and Preferred map to Prefer. Any label other than the four listed
                    // throws; because only NpgsqlException is caught, that exception leaves the
                    // method after the finally block marks the page incomplete.
                    connectionStringBuilder.SslMode = SslMode.Disable;
                }
                else if (string.CompareOrdinal(SSLMode, Strings.Allow) == 0)
                {
                    connectionStringBuilder.SslMode = SslMode.Prefer;
                }
                else if (string.CompareOrdinal(SSLMode, Strings.Preferred) == 0)
                {
                    connectionStringBuilder.SslMode = SslMode.Prefer;
                }
                else if (string.CompareOrdinal(SSLMode, Strings.Required) == 0)
                {
                    connectionStringBuilder.SslMode = SslMode.Require;
                }
                else
                {
                    throw new ArgumentNullException();
                }

                // The builder, not the opened connection, is what is kept and later passed on, so
                // every setting made here travels with it.
                connectionStringBuilder.PersistSecurityInfo = true;
                connection = new NpgsqlConnection(connectionStringBuilder.ConnectionString);
                connection.Open();
                Version serverVersion = connection.PostgreSqlVersion;
                // The builder is stored as soon as the version is read, even if the name check
                // below fails. The getter still hides it until the page is complete.
                if (serverVersion != null)
                {
                    isComplete = true;
                    ConnectionStringBuilder = connectionStringBuilder;
                }

                Message = string.Format(Strings.PostgreSQLServerVersion_012, serverVersion.Major, serverVersion.Minor, serverVersion.Build);

                // The databases are listed through a new DbManager on the same connection string.
                // The list is keyed by database name, which the check below uses.
                SortedList<string, PgDatabase> databases = new DbManager(connectionStringBuilder.ConnectionString).ListDatabases();

                // Check if the specified database already exists
                if (databases != null && databases.ContainsKey(SourceDatabase))
                {
                    string message = string.Format(Strings.Database_0_AlreadyExistInPostgreSQLServer, SourceDatabase);
                    DialogService.Instance.ShowMessageBox(
                        this,
                        message,
                        Strings.DatabaseAlreadyExist,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);

                    Message = Message + "\r\n" + message;
                    dbExist = true;
                }
                else
                {
                    dbExist = false;
                }

                // Returning from the try block still runs finally, which closes the connection and
                // sets IsComplete.
                return;
            }
            catch (NpgsqlException sql)
            {
                // Login and server errors show a dialog and are appended to Message, so the
                // version line from a partly successful test stays visible.
                DialogService.Instance.ShowMessageBox(
                    this,
                    sql.Message,
                    Strings.LoginFailed,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information);

                if (string.IsNullOrEmpty(Message))
                {
                    Message = sql.Message;
                }
                else
                {
                    Message = Message + "\r\n" + sql.Message;
                }

                Kernel32.DebugLog(sql.ToString());
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                    connection.Dispose();
                    connection = null;
                }

                // For example, a working connection to a server that already has the source
                // database gives true and not true, so the page stays incomplete.
                IsComplete = isComplete && !dbExist;
            }
        }

        #endregion Helper methods

        #region Private members
        /// <summary>
        /// Defaults target a local server on PostgreSQL's standard port as the postgres user, with
        /// the Allow SSL label. The password starts unset, so the test command stays disabled until
        /// one is typed.
        /// </summary>
        private string _host = "localhost";
        private string _port = "5432";
        private string _server;
        private string _username = "postgres";
        private string _password;
        private string _sslMode = Strings.Allow; // default is allow..
        private string _message = Strings.YouHaveToTestConnection;
        private NpgsqlConnectionStringBuilder _connectionStringBuilder;
        #endregion Private members
    }
}
