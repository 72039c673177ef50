/*
 * Manages one database session over a PostgreSQL connection described by an IdfFile. It wraps a
 * retrying Npgsql connection and a DbFacade that handles data and metadata access. The static
 * factories open the session as a guest, load system definitions, cache a few meta ids and check
 * for required server functions, returning null when any of this fails. Callers then log in: a
 * staff object matching the credentials becomes the current user and the session moves to
 * LoggedIn. Changes to the user and the state raise property notifications, and the user's object
 * id is pushed into the facade's DAOs. Other helpers create, export and delete databases and remap
 * system-definition meta ids after upgrades.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;

using Npgsql;

using Zentafen.Common.Entities;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using MetadataTemplate = Zentafen.Db.Common.Entities.MetadataTemplate;
using Zentafen.DbModel.Entities;
using Zentafen.SystemUtils;
using Zentafen.Translations;

using Object = Zentafen.DbModel.Entities.Object;

namespace Zentafen.Common
{
    /// <summary>
    /// Both constructors are private, so every instance comes from CreateNewSession,
    /// OpenIdfFileForDbInitialization or the clone methods built on them.
    /// </summary>
    public class DbSession : SessionBase, IDbSession
    {
        /// <summary>
        /// Passed as the last argument to InitSession when a login succeeds. It is static and this
        /// class never assigns it, so every session here passes false.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static bool DeleteFilterDefaultValue = false;
        /// <summary>
        /// Backing field for DbUser. The setter converts the value with `as`, so an IDbUser of any
        /// other type is stored as null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Zentafen.Common.Entities.DbUser _dbUser;
        /// <summary>
        /// Readonly, so it can only be set in a constructor. Close closes this connection but keeps
        /// the reference, so Connection and ConnectionString still return it afterwards.
        /// </summary>
        private readonly ReliableNpgsqlConnection _connection;
        /// <summary>
        /// Written only through the SessionState setter, so that every change raises a
        /// notification.
        /// </summary>
        private Zentafen.Db.Common.SessionState _sessionState;
        /// <summary>
        /// Meta id of the staff class, filled by CreateNewSession after SysDefs.Load succeeds.
        /// ZentafenLogin searches for objects whose ClassId equals it.
        /// OpenIdfFileForDbInitialization never fills it, so for those sessions it stays 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _staffClassId;
        /// <summary>
        /// Resolved from SysDefs in CreateNewSession, together with _staffClassId.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _groupMetaId;
        /// <summary>
        /// Resolved from SysDefs in CreateNewSession, together with _staffClassId.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _signMetaId;
        /// <summary>
        /// Resolved from SysDefs in CreateNewSession, together with _staffClassId.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _pwdMetaId;

        /// <summary>
        /// Property name raised by the DbUser setter. Listeners compare PropertyChanged names
        /// against this value.
        /// </summary>
        public static string DBUserProperty
        {
            get { return "DBUser"; }
        }

        /// <summary>
        /// Property name raised by the SessionState setter whenever the state actually changes.
        /// </summary>
        public static string SessionStateProperty
        {
            get { return "SessionState"; }
        }

#region Constructors
        /// <summary>
        /// Builds a connection string from the IdfFile with the given application name and opens a
        /// ReliableNpgsqlConnection using DatabaseRetryPolicy(10, 5). It then creates a DbFacade in
        /// Commit flush mode and passes importSession through to it. The session starts as
        /// OpenGuest with an empty DbUser.
        /// </summary>
        private DbSession(Zentafen.Db.Common.IdfFile idfFile, string applicationName = null, bool importSession = false)
        {
            try
            {
                this.IdfFile = idfFile;

                string connectString = this.IdfFile.BuildConnectionString(null, null, applicationName);
                // The ReliableNpgsqlConnection wrapper retries opening and reconnects.
                var connection = new ReliableNpgsqlConnection(connectString, new DatabaseRetryPolicy(10, 5));
                // The connection is opened before the DbFacade is built, so the facade always
                // receives an open connection.
                connection.Open();

                this.DbFacade = new DbFacade(this, connection, SessionFlushMode.Commit, importSession);

                // DbUser is assigned after DbFacade because its setter reads the facade and copies
                // the user's ObjectId into the DataDAO and MetaDAO.
                this.DbUser = new Zentafen.Common.Entities.DbUser();
                this.SessionState = SessionState.OpenGuest;

                // Assigned last, so if any earlier step throws, the field is never set and the
                // exception goes to the caller.
                this._connection = connection;
            }
            catch (Exception e)
            {
                // Only logs. The bare `throw` rethrows the original exception with its stack trace
                // intact.
                Kernel32.DebugLog(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Same sequence as the other constructor, but the caller chooses the flush mode and no
        /// import flag is passed. When called from the flush-mode CreateNewSession, the application
        /// name stays null.
        /// </summary>
        private DbSession(Zentafen.Db.Common.IdfFile idfFile, SessionFlushMode flushMode, string applicationName = null)
        {
            try
            {
                this.IdfFile = idfFile;

                string connectString = this.IdfFile.BuildConnectionString(null, null, applicationName);
                // The ReliableNpgsqlConnection wrapper retries opening and reconnects.
                var connection = new ReliableNpgsqlConnection(connectString, new DatabaseRetryPolicy(10, 5));
                connection.Open();

                this.DbFacade = new DbFacade(this, connection, flushMode);

                this.DbUser = new Zentafen.Common.Entities.DbUser();
                this.SessionState = SessionState.OpenGuest;

                // The DbManager instance is not kept. Any effect it has happens in its
                // constructor, using the same connection string.
                new DbManager(connectString);

                this._connection = connection;
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
                throw;
            }
        }
#endregion Constructors

#region Properties (public)
        /// <summary>
        /// The setter returns early when the value is unchanged, so a notification fires only on a
        /// real transition. Sealed, so derived classes cannot replace this logic.
        /// </summary>
        public sealed override SessionState SessionState
        {
            get
            {
                return this._sessionState; 
            }
            protected set
            {
                if (this._sessionState == value)
                    return;

                this._sessionState = value;
                this.OnPropertyChanged(SessionStateProperty);
            }
        }

        /// <summary>
        /// Close sets this to null, so code that may run after Close must check it for null.
        /// </summary>
        public override IDbFacade DbFacade { get; protected set; }

        /// <summary>
        /// Explicit interface implementation that returns the same facade as the public property.
        /// </summary>
        IDbFacade IDbSession.DbFacade
        {
            get
            {
                return this.DbFacade;
            }
        }


        /// <summary>
        /// Kept after Close, so ConnectionString can fall back on it and the clone methods can
        /// reopen the same database from it.
        /// </summary>
        public override IdfFile IdfFile { get; protected set; }

        /// <summary>
        /// The setter raises DBUserProperty first and then updates CurrentUserId on whichever DAOs
        /// exist. When DbFacade is null, the DAOs are left alone.
        /// </summary>
        public override IDbUser DbUser
        {
            get
            {
                return _dbUser;
            }

            protected set
            {
                // An IDbUser that is not a Zentafen.Common.Entities.DbUser is stored as null.
                this._dbUser = value as Zentafen.Common.Entities.DbUser;
                this.OnPropertyChanged(DBUserProperty);

                // Close sets DbFacade to null before it sets DbUser to null, so this block is
                // skipped at that point and no ObjectId is read from a null user.
                if (this.DbFacade != null)
                {
                    if (this.DbFacade.DataDAO != null)
                        this.DbFacade.DataDAO.CurrentUserId = this._dbUser.ObjectId;
                    if (this.DbFacade.MetaDAO != null)
                        this.DbFacade.MetaDAO.CurrentUserId = this._dbUser.ObjectId;
                }
            }
        }

        /// <summary>
        /// Returns the connection even after Close; check its State before using it.
        /// </summary>
        public override ReliableNpgsqlConnection Connection
        {
            get
            {
                return this._connection;
            }
        }

        /// <summary>
        /// Prefers the live connection's string. If there is no connection it builds one from the
        /// IdfFile with default arguments, and if neither exists the result is null.
        /// </summary>
        public override string ConnectionString
        {
            get
            {
                return this._connection?.ConnectionString ?? this.IdfFile?.BuildConnectionString();
            }
        }
#endregion Properties (public)


#region Public
        /// <summary>
        /// Parses both connection strings into PgConnectionString and compares them. Two separate
        /// session objects pointing at the same target therefore compare equal. A null argument
        /// gives false.
        /// </summary>
        public override bool Equals(IDbSession otherDbSession)
        {
            if (otherDbSession == null)
                return false;

            PgConnectionString a = new PgConnectionString(this.ConnectionString);
            PgConnectionString b = new PgConnectionString(otherDbSession.ConnectionString);

            return a.CompareTo(b) == 0;
        }

        /// <summary>
        /// Opens a guest session and loads the system definitions. If loading fails, the session is
        /// closed and null is returned. Otherwise it caches the staff, group, username and password
        /// meta ids and checks for the required server functions, returning null if one is missing.
        /// </summary>
        public static DbSession CreateNewSession(IMessageService messageBoxService, IdfFile idfFile, string applicationName=null, bool importSession = false)
        {
            DbSession sessionManager = new DbSession(idfFile, applicationName, importSession);

            // Everything after this depends on the loaded definitions, because GetMetaId reads
            // from them.
            if (sessionManager.DbFacade.SysDefs.Load())
            {
                // Need these early in class inherited from OT3000 logic
                sessionManager._staffClassId = sessionManager.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassStaffMetaId);
                sessionManager._groupMetaId = sessionManager.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeGroupMetaId);
                sessionManager._signMetaId = sessionManager.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeUsernameMetaId);
                sessionManager._pwdMetaId = sessionManager.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributePasswordMetaId);

                // A separate DbManager wraps this session's own connection to run the function
                // checks, and ReleaseConnection is called on it when they pass.
                DbManager dbMgr = new DbManager(sessionManager._connection);
                // VerifyDatabase has already shown the user a message when it returns false.
                if (!VerifyDatabase(dbMgr, messageBoxService))
                    return null;

                dbMgr.ReleaseConnection();

                return sessionManager;
            }
            else
            {
                // Closes the half-built session before returning null, so its connection is not
                // left open.
                sessionManager.Close();
                return null;
            }
        }

        /// <summary>
        /// Same steps as the other overload, but takes an explicit flush mode and passes no
        /// application name or import flag.
        /// </summary>
        public static DbSession CreateNewSession(IMessageService messageBoxService, IdfFile idfFile, SessionFlushMode flushMode)
        {
            DbSession sessionManager = new DbSession(idfFile, flushMode);

            if (sessionManager.DbFacade.SysDefs.Load())
            {
                // Need these early in class inherited from OT3000 logic
                sessionManager._staffClassId = sessionManager.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassStaffMetaId);
                sessionManager._groupMetaId = sessionManager.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeGroupMetaId);
                sessionManager._signMetaId = sessionManager.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeUsernameMetaId);
                sessionManager._pwdMetaId = sessionManager.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributePasswordMetaId);

                DbManager dbMgr = new DbManager(sessionManager._connection);
                if (!VerifyDatabase(dbMgr, messageBoxService))
                    return null;

                dbMgr.ReleaseConnection();

                return sessionManager;
            }
            else
            {
                sessionManager.Close();
                return null;
            }
        }

        /// <summary>
        /// Checks for three server functions in a fixed order and stops at the first one missing,
        /// so only that name is reported. For example, if convert_rtf exists but make_raster does
        /// not, the message names make_raster and reservepublicid is never checked.
        /// </summary>
        private static bool VerifyDatabase(DbManager dbMgr, IMessageService messageBoxService)
        {
            string missingFunction = null;

            if (!dbMgr.PgFunctionExist("convert_rtf", null))
                missingFunction = "convert_rtf";
            else if (!dbMgr.PgFunctionExist("make_raster", null))
                missingFunction = "make_raster";
            else if (!dbMgr.PgFunctionExist("reservepublicid", null))
                missingFunction = "reservepublicid";

            if (!string.IsNullOrEmpty(missingFunction))
            {
                // The message says the function is missing and that the current user lacks the
                // privileges to create it. It is shown through the injected message service rather
                // than thrown.
                string message = string.Format(Strings.TheDatabaseIsMissingTheFunction_0_andTheCurrentUserDoesNotHaveSufficientPrivilegesToCreateIt, missingFunction);
                messageBoxService.ShowMessage(message, Strings.FunctionIsMissing);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the default constructor arguments, so there is no application name and no import
        /// flag. It skips SysDefs.Load and VerifyDatabase, so the cached meta ids stay 0.
        /// InitSession is called as an administrator named admin with user id 2 and no delete
        /// filter.
        /// </summary>
        public static DbSession OpenIdfFileForDbInitialization(IdfFile idfFile)
        {
            DbSession sessionManager = new DbSession(idfFile);
            sessionManager.SessionState = SessionState.DbSetup; // To be able to load DbFacade and dbProperties
            ((DbFacade)(sessionManager.DbFacade)).InitSession(true, "admin", 2, false);

            return sessionManager;
        }

        /// <summary>
        /// Forwards to the concrete DbFacade. The cast throws if the facade is another IDbFacade
        /// implementation, and the call fails after Close because the facade is then null.
        /// </summary>
        public override void SetAsMainSession()
        {
            ((DbFacade)(this.DbFacade)).SetAsMainSession();
        }

        /// <summary>
        /// The order of steps matters. Reserved ids are cleaned up while the facade is still open,
        /// then the facade is closed with false, then the connection is closed. DbFacade is set to
        /// null before DbUser, so the DbUser setter skips the DAOs, and finally the state becomes
        /// Closed.
        /// </summary>
        public override void Close(bool clearPool = false)
        {
            if (this.DbFacade != null)
            {
                // Users of type Invalid are skipped. Any other user, including the guest created
                // at construction, triggers the cleanup of its reserved ids.
                if (this.DbUser != null && this.DbUser.UserType != ZentafenUserType.Invalid)
                    this.DbFacade.DataDAO.PublicIdManager.CleanupMyReservedIds(this.DbUser.ObjectId);

                this.DbFacade.Close(false);
            }

            if (this._connection != null)
                this._connection.Close();

            this.DbFacade = null;
            this.DbUser = null;

            // Raises a SessionState notification unless the session was already Closed.
            this.SessionState = SessionState.Closed;
        }

        /// <summary>
        /// Returns null when there is no connection or it is not open, for example after Close.
        /// </summary>
        public override Version GetPostgreSQLVersion()
        {
            if (this._connection == null || this._connection.State != ConnectionState.Open)
                return null;

            return this._connection.PostgreSqlVersion;
        }

        /// <summary>
        /// A DbManager on the supplied server connection string creates the database and returns
        /// its IdfFile. A session is then opened through the default CreateNewSession overload and
        /// logged in with the primary user's signature and password. Exceptions are logged and
        /// rethrown.
        /// </summary>
        public static DbSession CreateNewDatabase(Zentafen.Db.Common.IDbSessionFactory sessionFactory, Zentafen.SystemUtils.IMessageService messageBoxService, string targetDirectory, string id, string name, string dbName,
                                                  NpgsqlConnectionStringBuilder csBuilder, string primaryUser, string signature, string password, int coordinateSystemSrid, int heightSystemSrid,
                                                  object template)
        {
            try
            {
                IdfFile idfFile = (new DbManager(csBuilder.ConnectionString)).CreateNewDb(sessionFactory, targetDirectory, id, name, dbName, primaryUser, signature, password, coordinateSystemSrid, heightSystemSrid, template);
                DbSession sess = CreateNewSession(messageBoxService, idfFile);
                // The session is returned whether or not the login succeeds. Check SessionState to
                // tell a logged-in session from one still in OpenGuest.
                if (sess!=null)
                    sess.ZentafenLogin(signature, password);

                return sess;
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Builds a connection string from the separate host, port and credential arguments and
        /// asks DbManager to create an empty database with no metadata template. Exceptions are
        /// logged and rethrown.
        /// </summary>
        public static void CreateEmptyDatabase(string targetDirectory, string dbName, string host, int? port, string username, string password, bool remoteDb)
        {
            try
            {
                NpgsqlConnectionStringBuilder csBuilder = new NpgsqlConnectionStringBuilder();
                // With pooling off, Npgsql does not keep connections opened from this string in
                // its pool after they close.
                csBuilder.Pooling = false;
                csBuilder.Add("HOST", host);
                // Port is added only when a value is given; otherwise the Npgsql default applies.
                if (port.HasValue)
                    csBuilder.Add("Port", port.Value);
                csBuilder.Add("Username", username);
                csBuilder.Add("Password", password);
                // Keeps the password in the connection string that Npgsql reports after a
                // connection opens.
                csBuilder.PersistSecurityInfo = true;

                MetadataTemplate mdTemplate = null;
                (new DbManager(csBuilder.ConnectionString)).CreateEmptyDatabase(targetDirectory, dbName, mdTemplate, remoteDb);
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
                throw;
            }
        }


#endregion Public

#region HandleIntrasisUser
        /// <summary>
        /// Empty strings take the guest branch of ZentafenLogin, which always finds a user and
        /// therefore always returns true.
        /// </summary>
        public override bool ZentafenGuestLogin()
        {
            return ZentafenLogin(string.Empty, string.Empty);
        }

        /// <summary>
        /// If both strings are blank, a new empty DbUser is used. Otherwise every staff object is
        /// tried until DbUser.GetDbUser returns a match. When no user is found, the method returns
        /// false and leaves the current user and state unchanged.
        /// </summary>
        public override bool ZentafenLogin(string username, string password)
        {
            Zentafen.Common.Entities.DbUser user = null;

            // Only a pair of blank strings counts as a guest login; a blank username with a
            // non-blank password still searches the staff objects.
            if (string.IsNullOrWhiteSpace(username) && string.IsNullOrWhiteSpace(password))
            {
                user = new Zentafen.Common.Entities.DbUser();
            }
            else
            {
                // The administrator alternative is loaded by its system meta id. Its Value is
                // passed to GetDbUser, which uses it to set the administrator or simple-user type.
                var adminAltLabel = this.DbFacade.Get<AlternativeDef>(this.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AlternativeAdminMetaId));
                // Relies on _staffClassId from CreateNewSession. The first staff object that
                // matches wins, and later ones are not examined.
                foreach (IObject personnelObj in this.DbFacade.QueryObjectsByValue("ClassId", _staffClassId))
                {
                    // Pass in the Alternative which indicates wether this is an administrator or of type SimpleUser
                    user = Zentafen.Common.Entities.DbUser.GetDbUser(this.DbFacade.SysDefs, personnelObj as Object, username, password, adminAltLabel.Value);
                    if (user != null)
                        break;
                }
            }

            if (user != null)
            {
                // The previous user's reservations are released before DbUser is replaced, because
                // its ObjectId is no longer reachable afterwards.
                if (this.DbUser != null && this.DbUser.UserType != ZentafenUserType.Invalid)
                    this.DbFacade.DataDAO.PublicIdManager.CleanupMyReservedIds(this.DbUser.ObjectId);

                this.DbFacade.DataDAO.PublicIdManager.CleanupOldReservedIds();

                this.DbUser = user; // this.DbUser not set until here so connection.CurrentUserId can use it

                // A user of type Invalid still replaces DbUser and the method returns true, but
                // the state is not moved to LoggedIn and InitSession is not called.
                if (this.DbUser.UserType != ZentafenUserType.Invalid)
                {
                    // As in OpenIdfFileForDbInitialization, the state changes before InitSession.
                    // The administrator flag comes from the user's type.
                    this.SessionState = SessionState.LoggedIn;

                    ((DbFacade)(this.DbFacade)).InitSession((this.DbUser.UserType == ZentafenUserType.Administrator), this.DbUser.Name, this.DbUser.ObjectId, DeleteFilterDefaultValue);

                    // now that connection.CurrentUserId has been set we can cleanup old but undisposed ReservedIds for the expired sessions
                    this.DbFacade.DataDAO.PublicIdManager.CleanupMyReservedIds(this.DbUser.ObjectId);
                }
                // True means a user object was found or the guest branch was taken, not that the
                // session is now LoggedIn.
                return true;
            }

            return false;
        }
        #endregion HandleIntrasisUser

        /// <summary>
        /// Opens a new session on the same IdfFile with the application name CloneSession and
        /// repeats the current login. A guest session gets a guest login, and a LoggedIn session
        /// logs in again with the stored signature and password. In any other state the clone is
        /// returned without a login, and a null clone passes through the null-conditional calls
        /// unchanged.
        /// </summary>
        public override IDbSession CloneSession(IMessageService messageBoxService)
        {
            DbSession dbSessionClone = CreateNewSession(messageBoxService, this.IdfFile, "CloneSession");
            if (this.SessionState == SessionState.OpenGuest)
                dbSessionClone?.ZentafenGuestLogin();
            else if (this.SessionState == SessionState.LoggedIn)
                dbSessionClone?.ZentafenLogin(this.DbUser.Signature, this.DbUser.Pwd);

            return dbSessionClone;
        }

        /// <summary>
        /// Same as the other clone, but with the given flush mode and no application name.
        /// </summary>
        public override IDbSession CloneSession(IMessageService messageBoxService, SessionFlushMode flushMode)
        {
            DbSession dbSessionClone = CreateNewSession(messageBoxService, this.IdfFile, flushMode);
            if (this.SessionState == SessionState.OpenGuest)
                dbSessionClone?.ZentafenGuestLogin();
            else if (this.SessionState == SessionState.LoggedIn)
                dbSessionClone?.ZentafenLogin(this.DbUser.Signature, this.DbUser.Pwd);

            return dbSessionClone;
        }

        /// <summary>
        /// Creates the clone with the import flag set and the application name ImportCloneSession.
        /// A guest session throws ApplicationException, and a LoggedIn session logs the clone in
        /// with the same credentials.
        /// </summary>
        public override IDbSession CloneToImportSession(IMessageService messageBoxService)
        {
            DbSession dbSessionClone = CreateNewSession(messageBoxService, this.IdfFile, "ImportCloneSession", true);
            if (this.SessionState == SessionState.OpenGuest)
                throw new ApplicationException("Cant Import with Guest login!");
            else if (this.SessionState == SessionState.LoggedIn)
                dbSessionClone?.ZentafenLogin(this.DbUser.Signature, this.DbUser.Pwd);

            return dbSessionClone;
        }

        /// <returns>A diagnostic message or null on success</returns>
        public override string ExportMetadata(string targetDirectory, string fileName, string pgUser, string pgPassword)
        {
            try
            {
                // Connects with the supplied PostgreSQL credentials instead of the session's own
                // connection.
                string pgConnectionString = this.IdfFile.BuildConnectionString(pgUser, pgPassword);

                DbManager dbMgr = new DbManager(pgConnectionString);
                string message = dbMgr.ExportMetadataTemplate(targetDirectory, fileName);
                dbMgr.Close();
                return message;
            }
            catch (Exception e)
            {
                // Only the message is logged and then returned as the result, so callers see
                // failures as text rather than exceptions.
                Kernel32.DebugLog(e.Message);
                return e.Message;
            }
        }

        /// <summary>
        /// The target directory is the parent of SitePath. The log line prints the literal pwd in
        /// place of the password.
        /// </summary>
        public static bool DeleteDatabaseAndFiles(IdfFile idfFile, string pgUser, string pgPassword, bool deleteFiles, out bool dbDeleted, out bool tablespaceDeleted, out string errorMessage)
        {
            Kernel32.DebugLog($"DbSession.DeleteDatabaseAndFiles(\"{idfFile.Database}\", \"{pgUser}\", pwd, {deleteFiles})");

            return DeleteDatabaseAndFiles(idfFile.BuildConnectionString(pgUser, pgPassword), idfFile.Database, Directory.GetParent(idfFile.SitePath).FullName, deleteFiles, out dbDeleted, out tablespaceDeleted, out errorMessage);
        }

        /// <summary>
        /// Looks for the database folder first under its sanitised name, then under the raw name.
        /// If neither exists, it returns false with errorMessage set and both out flags false;
        /// otherwise the work is delegated to DbManager.
        /// </summary>
        public static bool DeleteDatabaseAndFiles(string connectionString, string dbName, string targetDirectory, bool deleteFiles, out bool dbDeleted, out bool tablespaceDeleted, out string errorMessage)
        {
            dbDeleted = false;
            tablespaceDeleted = false;
            errorMessage = null;

            DbManager dbManager = new DbManager(connectionString);

            // Deal with the horrible mistake of using the Database name to define the folder name.
            string absoluteFullDbFileName = UtilFunctions.MakeValidDirectoryName(dbName);

            DirectoryInfo dbDir = new DirectoryInfo(Path.Combine(targetDirectory, absoluteFullDbFileName));
            if (!dbDir.Exists)
            {
                Kernel32.DebugLog("DeleteDatabaseAndFiles() The targetDirectory " + dbDir.FullName + " does not exist!");

                dbDir = new DirectoryInfo(Path.Combine(targetDirectory, dbName));
                if (!dbDir.Exists)
                {
                    errorMessage = "DeleteDatabaseAndFiles() The targetDirectory " + dbDir.FullName + " does not exist!";
                    return false; // tried with and without sanitizing
                }

                absoluteFullDbFileName = dbName; // so database name in QUOTES is unchanged after failed drop attempt
            }

            // The name passed here is the variant that matched an existing folder.
            return dbManager.DeleteDatabaseAndFiles(absoluteFullDbFileName, dbDir.FullName, deleteFiles, out dbDeleted, out tablespaceDeleted, out errorMessage);
        }


        /// <summary>
        /// Database upgrade has changed MetaId without changing Name. SysDefs.xml file doesn't support that.
        /// </summary>
        /// <param name="reader">As created from DbManager.GetColumnsIn(SystemDefinitions.TableSystDefs)</param>
        /// <returns>A mapping from the systDefs of the database, with any MatId that has changed.</returns>
        public SortedList<int, int> UpdateSystDefs(IDataReader reader)
        {
            // Builds a mapping from the built-in system meta ids (keys) to the meta ids this
            // database really uses (values) in four passes. It then stores the mapping in SysDefs,
            // writes it to the database and reloads SysDefs. A separate DbManager on the default
            // connection string does the database write.
            DbManager dbMgr = new DbManager(this.IdfFile.BuildConnectionString());

            try
            {
                SortedList<int, int> slNewSysDefMapping = new SortedList<int, int>();

                // Retrieving the database-systdefs
                SortedList<int, string> slDbSysDefs = new SortedList<int, string>();
                if (reader != null)
                {
                    //Fill the list with the current value from the database
                    while (reader.Read())
                    {
                        int metaId = Convert.ToInt32(reader["MetaId"]);
                        string name = Convert.ToString(reader["Name"]);
                        // SortedList.Add throws on a repeated MetaId, which aborts the whole
                        // update through the catch below.
                        slDbSysDefs.Add(metaId, name.TrimEnd());
                    }
                    reader.Close();
                }

                // Get SystemDefinition defaults
                SortedList<string, int> slDefSysDefs = GetDefaultSystemAttributes();

                // Get systemdefinitions from database
                ObjectDef sysObjDef = this.DbFacade.Get<ObjectDef>(SystemDefinitions.ClassSystemMetaId);
                // The first pass only runs when the database has the system class.
                if (sysObjDef != null)
                {
                    // Go through database attributedefs
                    foreach (AttributeMember attrMember in sysObjDef.AttributeMembers)
                    {
                        var attrDef = attrMember.AttributeDef;
                        // For example, an attribute named MinX becomes minx, matches the default
                        // table, and maps AttributeMinXMetaId to whatever meta id that attribute
                        // has in this database.
                        string sLowerKey = attrDef.Definition.Name.ToLower();
                        // If both language variants of the metadata template attribute are
                        // members, the second Add throws, because both names share one key.
                        if (slDefSysDefs.ContainsKey(sLowerKey))
                        {
                            // There exists a systemdefinition with this name in the database. Keep track of MatchId.
                            slNewSysDefMapping.Add(slDefSysDefs[sLowerKey], attrDef.MetaId);
                        }
                        else
                        {
                            Kernel32.DebugLog("Unknown System attributeDef: {0}", attrDef.Label);
                        }
                    }

                }

                // Check for MatId changes from database
                IDbFacade dbFacade = this.DbFacade;
                // The second pass looks at every definition. A few known names are matched
                // case-insensitively, and other classes are recognised by their system attributes.
                IList<Definition> defs = dbFacade.ListEntitiesOfType<Definition>();
                foreach (Definition def in defs)
                {
                    if (String.Compare(def.Name, SystemDefinitions.AttributeFileName, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
                    {
                        // AddMetaIdMapping uses TryAdd, so a mapping already made for this key is
                        // kept.
                        AddMetaIdMapping(SystemDefinitions.AttributeFileNameMetaId, def.MetaId, ref slNewSysDefMapping);
                    }
                    else if (String.Compare(def.Name, SystemDefinitions.AttributePath, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
                    {
                        AddMetaIdMapping(SystemDefinitions.AttributePathMetaId, def.MetaId, ref slNewSysDefMapping);
                    }
                    else if (String.Compare(def.Name, SystemDefinitions.AttributeRMSError, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
                    {
                        AddMetaIdMapping(SystemDefinitions.AttributeRMSErrorMetaId, def.MetaId, ref slNewSysDefMapping);
                    }
                    else if (String.Compare(def.Name, SystemDefinitions.AttributeSurveyDate, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
                    {
                        AddMetaIdMapping(SystemDefinitions.AttributeSurveyDateMetaId, def.MetaId, ref slNewSysDefMapping);
                    }
                    else if (String.Compare(def.Name, SystemDefinitions.AttributeSurveyTime, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
                    {
                        AddMetaIdMapping(SystemDefinitions.AttributeSurveyTimeMetaId, def.MetaId, ref slNewSysDefMapping);
                    }
                    else if (String.Compare(def.Name, SystemDefinitions.ClassImportFile, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
                    {
                        // Uses Add, so a second definition with the import-file class name throws.
                        slNewSysDefMapping.Add(SystemDefinitions.ClassImportFileMetaId, def.MetaId);
                    }
                    else if ((def.ObjectDefs.Count > 0) && (def.ObjectDefs[0].MetaId == SystemDefinitions.ClassSystemMetaId))
                    {
                        if (slDefSysDefs.ContainsKey(def.Name.ToLower()))
                            slNewSysDefMapping.Add(slDefSysDefs[def.Name.ToLower()], def.MetaId);
                    }
                    else if (def.ObjectDefs.Count > 0)
                    {
                        // Classes are identified by which system attributes they carry: username,
                        // password and group mean the staff class, a coordinate system means the
                        // system class, and a site id means the site class, checked in that order.
                        bool hasPwdAttr = false;
                        bool hasGrpAttr = false;
                        bool hasSignAttr = false;
                        bool hasCsAttr = false;
                        bool hasSiteAttr = false;
                        foreach (AttributeMember attrMbr in def.ObjectDefs[0].AttributeMembers.Where(attrMember => attrMember.AttributeDef.Definition.IsSystemDefinition))
                        {
                            if (attrMbr.AttributeDef.MetaId == SystemDefinitions.AttributeUsernameMetaId)
                                hasSignAttr = true;
                            else if (attrMbr.AttributeDef.MetaId == SystemDefinitions.AttributePasswordMetaId)
                                hasPwdAttr = true;
                            else if (attrMbr.AttributeDef.MetaId == SystemDefinitions.AttributeGroupMetaId)
                                hasGrpAttr = true;
                            else if (attrMbr.AttributeDef.MetaId == SystemDefinitions.AttributeCoordinateSystemMetaId)
                                hasCsAttr = true;
                            else if (attrMbr.AttributeDef.MetaId == SystemDefinitions.AttributeSiteIdMetaId)
                                hasSiteAttr = true;
                        }
                        if (hasPwdAttr && hasGrpAttr && hasSignAttr)
                        {
                            // handle cases where upgrades has created doubles of any of these system definitions
                            try { slNewSysDefMapping.Add(SystemDefinitions.ClassStaffMetaId, def.MetaId); }
                            catch (Exception e) { Kernel32.DebugLog(e.ToString()); }
                        }
                        else if (hasCsAttr)
                        {
                            // Add throws if the system class is already mapped, for example by a
                            // second class carrying a coordinate-system attribute.
                            slNewSysDefMapping.Add(SystemDefinitions.ClassSystemMetaId, def.MetaId);
                        }
                        else if (hasSiteAttr)
                        {
                            slNewSysDefMapping.Add(SystemDefinitions.ClassSiteMetaId, def.MetaId);
                        }
                    }
                }

                // Any MatchId that missing in slNewSysDefMapping might need to be checked.
                foreach (Definition def in defs.Where(sysDef => sysDef.IsSystemDefinition))
                {
                    bool found = false;
                    // This loop does the same check as ContainsKey on the sorted keys.
                    foreach (int key in slNewSysDefMapping.Keys)
                    {
                        if (key == def.MetaId)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        slNewSysDefMapping.Add(def.MetaId, def.MetaId);
                    }
                }

                // Update the definitions with the new metaids
                dbFacade.SysDefs.AddExisting(slNewSysDefMapping);
                // Fill db OSD_databasedefinitions so it truly matches the SysDefs.xml
                dbMgr.InsertSystDefs(slNewSysDefMapping);

                dbFacade.SysDefs.ReLoad();
                return slNewSysDefMapping;
            }
            catch (Exception e)
            {
                // Logged with full details and rethrown, so the caller decides what a failed remap
                // means.
                Kernel32.DebugLog("Exception in UpdateSystDefs(): {0}" , e.ToString());
                throw;
            }
        }

        /// <summary>
        /// TryAdd keeps the first mapping for a key and silently ignores later ones.
        /// </summary>
        private static void AddMetaIdMapping(int systemId, int metaId, ref SortedList<int, int> slSysDefMapping)
        {
            _ = slSysDefMapping.TryAdd(systemId, metaId);
        }

        /// <summary>
        /// Inside one ReadCommitted transaction, picks the English or Swedish metadata template
        /// attribute name and adds that attribute to the system class if it is missing. It then
        /// sets the value on the first system object to the unknown-version text. The transaction
        /// is committed on success, and on any exception it is rolled back and the exception
        /// rethrown.
        /// </summary>
        public void AddMissingAttributesToSystem(int versionReferenceId)
        {
            Zentafen.Db.Common.IDbTransaction dbTrans = this.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);

            try
            {
                // Vilken databastyp (finska eller svenska typ av mall)
                VersionReference vr = this.DbFacade.Get<VersionReference>(versionReferenceId);

                int classSystemId = this.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassSystemMetaId);

                MetadataTemplateLanguage metaLanguage;
                // This query runs on a new connection, outside the session's transaction.
                DbManager dbMgr = new DbManager(this.IdfFile.BuildConnectionString());
                string name = dbMgr.ExecuteScalar("SELECT \"Name\" FROM \"Definition\" WHERE \"MetaId\" = {0}", SystemDefinitions.ClassSiteMetaId) as string;
                // English is chosen only when the definition at the site meta id carries the
                // English site class name. A missing row or any other name selects Swedish.
                if ((name != null) && name.Equals(SystemDefinitions.ClassSite, StringComparison.CurrentCultureIgnoreCase))
                    metaLanguage = MetadataTemplateLanguage.English;
                else
                    metaLanguage = MetadataTemplateLanguage.Swedish;

                ObjectDef systemClass = this.DbFacade.Get<ObjectDef>(classSystemId);
                string metadataTemplateAttrName = (metaLanguage == MetadataTemplateLanguage.English ? SystemDefinitions.AttributeMetadatatemplate : SystemDefinitions.AttributeMetadatatemplate_SWE);
                bool foundNewAttr = false;
                // The loop only sets the flag, so it amounts to checking whether any member has
                // that name, ignoring case.
                foreach (AttributeMember member in systemClass.AttributeMembers.Where(attrMember => string.Equals(attrMember.AttributeDef.Definition.Name, metadataTemplateAttrName, StringComparison.CurrentCultureIgnoreCase)))
                {
                    foundNewAttr = true;
                }

                if (!foundNewAttr)
                {
                    // Converted with `as`, so a result of another IAttributeDef type becomes null.
                    var attrDef = this.DbFacade.MetaDAO.CreateAttributeDef(metadataTemplateAttrName, metadataTemplateAttrName, vr) as AttributeDef;
                    systemClass.ConnectAttributeDef(attrDef, true);

                    // Set MetadataTemplate Unknown for the database
                    IList<Object> systemObjects = this.DbFacade.ListEntitiesOfTypeByValue<Object>("ClassId", classSystemId);
                    // Only the first system object gets the value; when there is none, the
                    // attribute is added without one.
                    if (systemObjects.Count > 0)
                    {
                        Object systemObject = systemObjects[0];
                        this.DbFacade.DataDAO.SetAttributeValue(systemObject, attrDef.MetaId, Strings.MetadataTemplateVersionUnknown, AttributeHandling.Default);
                    }
                }

                dbTrans.Commit();
            }
            catch (Exception e)
            {
                dbTrans.Rollback();
                Kernel32.DebugLog("Exception in AddNewAttribute(): {0}", e.ToString());
                throw;
            }

        }

        /// <summary>
        /// Rebuilds the session's connection string in the space-separated PG: form that OGR
        /// accepts. For example, host h, port 5432, database d and user u give "PG:host=h port=5432
        /// dbname=d user=u password=…". Values are inserted without quoting.
        /// </summary>
        public override string OgrConnectionString()
        {
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(this._connection.ConnectionString);
            builder.PersistSecurityInfo = true;

            List<string> ogrConnectParams = new List<string>();
            ogrConnectParams.Add("PG:host=" + builder.Host);
            ogrConnectParams.Add("port=" + builder.Port);
            ogrConnectParams.Add("dbname=" + builder.Database);
            ogrConnectParams.Add("user=" + builder.Username);
            ogrConnectParams.Add("password=" + builder.Password);

            return String.Join(" ", ogrConnectParams.ToArray());
        }

        /// <summary>
        /// A new list is built on every call, keyed by the lowercased attribute name and holding
        /// the built-in meta id. The dictionary initializer throws if two names lowercase to the
        /// same string.
        /// </summary>
        private SortedList<string, int> GetDefaultSystemAttributes()
        {
            return new SortedList<string, int>(
                    new Dictionary<string, int>
                    {
                        { SystemDefinitions.AttributeCoordinateSystem.ToLower(), SystemDefinitions.AttributeCoordinateSystemMetaId },
                        { SystemDefinitions.AttributeHeightSystem.ToLower(), SystemDefinitions.AttributeHeightSystemMetaId },
                        { SystemDefinitions.AttributeReservedMeasureId.ToLower(), SystemDefinitions.AttributeReservedMeasureIdMetaId },
                        { SystemDefinitions.AttributeMetadatatemplate.ToLower(), SystemDefinitions.AttributeMetadatatemplateMetaId },
                        { SystemDefinitions.AttributeMetadatatemplate_SWE.ToLower(), SystemDefinitions.AttributeMetadatatemplateMetaId },
                        { SystemDefinitions.AttributeInvalidRMS.ToLower(), SystemDefinitions.AttributeInvalidRMSMetaId },
                        { SystemDefinitions.AttributeHighestRMS.ToLower(), SystemDefinitions.AttributeHighestRMSMetaId },
                        { SystemDefinitions.AttributeMinX.ToLower(), SystemDefinitions.AttributeMinXMetaId },
                        { SystemDefinitions.AttributeMinY.ToLower(), SystemDefinitions.AttributeMinYMetaId },
                        { SystemDefinitions.AttributeMaxX.ToLower(), SystemDefinitions.AttributeMaxXMetaId },
                        { SystemDefinitions.AttributeMaxY.ToLower(), SystemDefinitions.AttributeMaxYMetaId },
                        { SystemDefinitions.AttributeOffsetX.ToLower(), SystemDefinitions.AttributeOffsetXMetaId },
                        { SystemDefinitions.AttributeOffsetY.ToLower(), SystemDefinitions.AttributeOffsetYMetaId },
                        { SystemDefinitions.AttributeReductionX.ToLower(), SystemDefinitions.AttributeReductionXMetaId },
                        { SystemDefinitions.AttributeReductionY.ToLower(), SystemDefinitions.AttributeReductionYMetaId },
                        { SystemDefinitions.AttributeReservedId.ToLower(), SystemDefinitions.AttributeReservedIdMetaId },
                        { SystemDefinitions.AttributeFileName.ToLower(), SystemDefinitions.AttributeFileNameMetaId },
                    });
        }
                
        #region Public static methods

        /// <summary>
        /// Returns false for a null or Closed session. Otherwise it either returns true or throws
        /// NotSupportedException describing the first problem found, after logging it. It checks
        /// the site object, the database-creation event, the creator's staff object, that each
        /// required system name exists exactly once, and that each meta id resolves to exactly one
        /// entity of the expected kind.
        /// </summary>
        private static bool ValidateDatabase(IDbSession session)
        {
            try
            {
                // The null-conditional check also covers a session whose facade has been cleared
                // by Close.
                if (session?.DbFacade == null || session.SessionState == SessionState.Closed)
                    return false;

                IObject dbSiteObj = session.DbFacade.GetSiteObject();
                if (dbSiteObj == null)
                    throw new NotSupportedException("Database does not contain an Object with PublicId 0 (database).");

                // Two literal class names are accepted for the site object.
                if (dbSiteObj.Class.Name != "Undersökning" && dbSiteObj.Class.Name != "Site")
                    throw new NotSupportedException("Database site object is not of the class Site."); // CANNOT USE engResource or svenskaResource

                // The event with EventId 1 must be the only one, with the description Create
                // Database. Its ObjectId identifies the staff member who created the database.
                IList<Event> oFirstEvents = session.DbFacade.ListEntitiesOfTypeByValue<Event>("EventId", 1);
                if (oFirstEvents.Count != 1 || oFirstEvents[0].Description != "Create Database")
                    throw new NotSupportedException("Database does not contain an event for when the database was created.");

                int nCreateDbUser = oFirstEvents[0].ObjectId;
                if (session.DbFacade.GetObjectByObjectId(nCreateDbUser) == null)
                    throw new NotSupportedException("Database does not have the staff object that created the database.");

                // Dynamically checking all DefinitionsDef
                SortedDictionary<string, Type> dicNameType = new SortedDictionary<string, Type>();
                dicNameType.Add("JobFileName", typeof(AttributeDef));
                dicNameType.Add("JobFileType", typeof(AttributeDef));
                dicNameType.Add("Responsible", typeof(AttributeDef));
                dicNameType.Add("Method", typeof(AttributeDef));
                dicNameType.Add("RMSError", typeof(AttributeDef));
                dicNameType.Add("Date", typeof(AttributeDef));
                dicNameType.Add("Time", typeof(AttributeDef));
                dicNameType.Add("Note", typeof(AttributeDef));

                dicNameType.Add("Username", typeof(AttributeDef));
                dicNameType.Add("Password", typeof(AttributeDef));
                dicNameType.Add("Group", typeof(AttributeDef));

                dicNameType.Add("InvalidRMS", typeof(AttributeDef));
                dicNameType.Add("HighestRMS", typeof(AttributeDef));

                dicNameType.Add("MinX", typeof(AttributeDef));
                dicNameType.Add("MinY", typeof(AttributeDef));
                dicNameType.Add("MaxX", typeof(AttributeDef));
                dicNameType.Add("MaxY", typeof(AttributeDef));

                dicNameType.Add("DefaultFileType", typeof(AttributeDef));

                dicNameType.Add("OffsetX", typeof(AttributeDef));
                dicNameType.Add("OffsetY", typeof(AttributeDef));
                dicNameType.Add("ReductionX", typeof(AttributeDef));
                dicNameType.Add("ReductionY", typeof(AttributeDef));
                dicNameType.Add("ReservedID", typeof(AttributeDef));
                dicNameType.Add("Identity", typeof(AttributeDef));
                dicNameType.Add("TechnologyID", typeof(AttributeDef));

                dicNameType.Add("SquareUnit X", typeof(AttributeDef));
                dicNameType.Add("SquareUnit Y", typeof(AttributeDef));
                dicNameType.Add("SquareSize Type", typeof(AttributeDef));
                dicNameType.Add("SquareUnit Type", typeof(AttributeDef));
                dicNameType.Add("UnitName", typeof(AttributeDef));
                dicNameType.Add("FileName", typeof(AttributeDef));
                dicNameType.Add("Image", typeof(AttributeDef));

                dicNameType.Add("User", typeof(AlternativeDef));
                dicNameType.Add("Administrator", typeof(AlternativeDef));
                dicNameType.Add("Digitalize", typeof(AlternativeDef));

                dicNameType.Add("CoordinateSystem", typeof(AttributeDef));
                dicNameType.Add("HeightSystem", typeof(AttributeDef));
                dicNameType.Add("ReservedMeasureId", typeof(AttributeDef));

                dicNameType.Add("SquareSize", typeof(AttributeDef));
                dicNameType.Add("Size 1", typeof(AlternativeDef));
                dicNameType.Add("Size 2", typeof(AlternativeDef));
                dicNameType.Add("Size 4", typeof(AlternativeDef));
                dicNameType.Add("Size 0,5", typeof(AlternativeDef));
                dicNameType.Add("Size 0,25", typeof(AlternativeDef));

                dicNameType.Add("Totalstation", typeof(AlternativeDef));
                dicNameType.Add("Gps", typeof(AlternativeDef));
                dicNameType.Add("Dgps", typeof(AlternativeDef));
                dicNameType.Add("Other", typeof(AlternativeDef));

                dicNameType.Add("Create/Created by", typeof(RelationDef));

                dicNameType.Add("System", typeof(InfoGroupDef));
                dicNameType.Add("Object", typeof(InfoGroupDef));
                dicNameType.Add("Observation", typeof(InfoGroupDef));
                dicNameType.Add("Description", typeof(InfoGroupDef));

                dicNameType.Add("Path", typeof(AttributeDef));

                List<int> lstAttrMetaId = new List<int>();
                List<int> lstAlternMetaId = new List<int>();
                List<int> lstInfogrpMetaId = new List<int>();

                // Only definitions whose IsSystemDefinition column holds -1 are candidates, so a
                // required name defined without that value fails the check below.
                IList<Definition> defs = session.DbFacade.ListEntitiesOfTypeByValue<Definition>("IsSystemDefinition", (short)-1);
                foreach (var def in dicNameType)
                {
                    try
                    {
                        // Single throws on zero or several matches, and the name comparison is
                        // exact and case-sensitive. For example, two definitions named Date both
                        // fail here.
                        Definition dbDef = defs.Single(x => x.Name == def.Key);

                        if (def.Value == typeof(AttributeDef))
                        {
                            lstAttrMetaId.Add(dbDef.MetaId);
                        }
                        else if (def.Value == typeof(AlternativeDef))
                        {
                            lstAlternMetaId.Add(dbDef.MetaId);
                        }
                        else if (def.Value == typeof(InfoGroupDef))
                        {
                            lstInfogrpMetaId.Add(dbDef.MetaId);
                        }
                    }
                    catch
                    {
                        // The original exception is replaced by this one, which carries only the
                        // missing name.
                        throw new NotSupportedException("Database does not contain a definition for ''" + def.Key + "''");
                    }
                }

                // Only definitions of the AttributeDef, AlternativeDef and InfoGroupDef kinds are
                // collected for these checks; the RelationDef entry is only checked for existence.
                foreach (int metaId in lstAttrMetaId)
                {
                    if (session.DbFacade.ListEntitiesOfTypeByValue<AttributeDef>("MetaId", metaId).Count != 1)
                        throw new NotSupportedException("Database Definition with MetaId ''" + metaId + "'' does not define an Attribute.");
                }

                foreach (int metaId in lstAlternMetaId)
                {
                    if (session.DbFacade.ListEntitiesOfTypeByValue<AlternativeDef>("MetaId", metaId).Count != 1)
                        throw new NotSupportedException("Database Definition with MetaId ''" + metaId + "'' does not define an Alternative.");
                }

                foreach (int metaId in lstInfogrpMetaId)
                {
                    if (session.DbFacade.ListEntitiesOfTypeByValue<InfoGroupDef>("MetaId", metaId).Count != 1)
                        throw new NotSupportedException("Database Definition with MetaId ''" + metaId + "'' does not define an InfoGroup.");
                }

                return true;
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
                throw;
            }

        }

        /// <summary>
        /// Returns a new, unsaved SubClassDef.
        /// </summary>
        public override ISubClassDef MakeEmptySubClassDef()
        {
            return new SubClassDef();
        }

        /// <summary>
        /// Returns a new, unsaved ClassDef.
        /// </summary>
        public override IClassDef MakeEmptyClassDef()
        {
            return new ClassDef();
        }

        #endregion Public static methods


        /// <summary>
        /// Explicit interface implementation that returns the same backing field as the public
        /// DbUser property.
        /// </summary>
        IDbUser IDbSession.DbUser
        {
            get
            {
                return this._dbUser;
            }
        }
    }
}
