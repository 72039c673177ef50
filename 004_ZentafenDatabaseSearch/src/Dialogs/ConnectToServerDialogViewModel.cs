/*
 * Backs the dialog that connects to a PostgreSQL server. The host, user name and password the user
 * enters, defaulting to localhost and postgres, are turned by the Connect command into a
 * connection string for the postgres database, and a DbMgr marked as the UI-thread connection is
 * built from it. The dialog result becomes true only when that DbMgr reports a server version;
 * connection errors are shown in a message box and keep the dialog open, and the caller then reads
 * the connection through GetDbManager.
 */
using Zentafen.DatabaseSearch.Data;

using Zentafen.Db.Common.Data;

using Zentafen.SystemUtils;

using Zentafen.Translations;

using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;

using Npgsql;

using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace Zentafen.DatabaseSearch.Dialogs;

/// <summary>
/// Connect to server dialog view model.
/// </summary>
public class ConnectToServerDialogViewModel : BaseDialogViewModel
{
    #region private fields

    /// <summary>
    /// Current server host.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _server;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _userName;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _password;

    private DbMgr _dbMgr;
    #endregion

    #region constructors and destructors

    /// <summary>
    /// Default constructor.
    /// </summary>
    public ConnectToServerDialogViewModel()
    {
        Server = "localhost";
        UserName = "postgres";
        ConnectCommand = new RelayCommand(ConnectAction);
        CancelCommand = new RelayCommand(CancelAction);
    }
    #endregion

    #region Public Static readonly Properties

    /// <summary>
    /// Server Property.
    /// </summary>
    public static string ServerProperty
    {
        get { return "Server"; }
    }


    public static string UserNameProperty
    {
        get { return "UserName"; }
    }

    public static string PasswordProperty
    {
        get { return "Password"; }
    }
    #endregion

    #region Public properties

    /// <summary>
    /// Gets or sets the Server.
    /// The host of the database server to connect to.
    /// </summary>
    public string Server
    {
        get
        {
            return _server;
        }

        set
        {
            _server = value;
            OnPropertyChanged(ServerProperty);
        }
    }

    public string UserName
    {
        get
        {
            return _userName;
        }

        set
        {
            _userName = value;
            OnPropertyChanged(UserNameProperty);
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
            _password = value;
            OnPropertyChanged(PasswordProperty);
        }
    }

    /// <summary>
    /// Gets the ConnectCommand.
    /// </summary>
    public ICommand ConnectCommand { get; private set; }

    public ICommand CancelCommand { get; private set; }
    #endregion

    #region public methods
    /// <summary>
    /// Last DbMgr whose constructor succeeded in Connect; null until then.
    /// </summary>
    public DbMgr GetDbManager()
    {
        return _dbMgr;
    }
    #endregion

    #region Private Methods

    private void ConnectAction(object param)
    {
        var connectionStringBuilder = new NpgsqlConnectionStringBuilder();
        connectionStringBuilder.Host = Server;
        connectionStringBuilder.Username = UserName;
        connectionStringBuilder.Password = Password;
        connectionStringBuilder.Database = "postgres";

        // With this set, Npgsql keeps the password in a connection's ConnectionString; DbMgr.Clone
        // and Execute rebuild connections from that string.
        connectionStringBuilder.PersistSecurityInfo = true;

        connectionStringBuilder.ApplicationName = "Database Search";
        // Without pooling, closing a DbMgr ends its server connection instead of returning it to a
        // pool.
        connectionStringBuilder.Pooling = false;
        try
        {
            _dbMgr = new DbMgr(connectionStringBuilder.ConnectionString, true);
            // A DbMgr that connects without reporting a version leaves the result false, yet it is
            // still stored in _dbMgr.
            DialogResult = _dbMgr.PostgreSqlVersion != null;
        }
        catch (PostgresException exPg)
        {
            // Shows the server's own message text.
            var message = string.Format(Strings.ConnectionError_0, exPg.MessageText);
            DialogService.Instance.ShowMessageBox(this, message, Strings.ConnectionError, MessageBoxButton.OK, MessageBoxImage.Error);
        }
        catch (Exception ex)
        {
            // Errors other than PostgreSQL ones are logged and shown to the user; the dialog stays open.
            Kernel32.DebugLog(ex.ToString());
            var message = string.Format(Strings.ConnectionError_0, ex.Message);
            DialogService.Instance.ShowMessageBox(this, message, Strings.ConnectionError, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private void CancelAction(object param)
    {
        // Closes with false; a DbMgr from an earlier attempt stays in _dbMgr.
        DialogResult = false;
    }
    #endregion
}
