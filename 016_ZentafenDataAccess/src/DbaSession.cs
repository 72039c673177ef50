/*
 * Opens, tracks and closes sessions on a PostgreSQL database. Factory methods build a session from
 * an IdfFile, a PgConnectionString or a ReliableNpgsqlConnection. Each then loads system
 * definitions, caches four meta ids and checks that three server functions exist, returning null
 * if a step fails. ZentafenLogin searches the staff class for a matching user, moves SessionState
 * to LoggedIn and clears reserved public ids on the way. A static SortedList keyed by
 * PgConnectionString shares sessions by connection string; some factories add to it and Close
 * removes from it. Cloning builds a fresh session from the same IdfFile and repeats the current
 * login.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Npgsql;

namespace Zentafen.DataAccess
{
    /// <summary>
    /// Session over one PostgreSQL connection: the DbaFacade it holds does the data work, while
    /// this class keeps the login state, the current user and the shared session list.
    /// </summary>
    public class DbaSession : SessionBase, IDbSession
    {
        /// <summary>
        /// Names passed to OnPropertyChanged when DbUser or SessionState changes.
        /// </summary>
        public static string DBUserProperty { get { return "DBUser"; } }
        public static string SessionStateProperty { get { return "SessionState"; } }

        #region	private instance fields...
        /// <summary>
        /// Every constructor path starts it at OpenGuest; changes made through the SessionState
        /// setter notify listeners, direct writes to the field do not.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SessionState _sessionState;
        /// <summary>
        /// Set to null by Close; the DbFacade getter builds a new one lazily from _connection or
        /// _connectionString whenever it is null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DbaFacade _dbFacade = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IdfFile _idfFile = null;
        /// <summary>
        /// A fresh DbaUser until a login replaces it, and null after Logout or Close.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Entities.DbaUser _dbUser = null;
        /// <summary>
        /// Filled from SysDefs by the factory methods after SysDefs.Load succeeds; sessions made by
        /// GetDbaSession or OpenIdfFileForDbInitialization keep the int default of 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _staffClassId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _groupMetaId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _signMetaId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _pwdMetaId;
        /// <summary>
        /// Set only by the PgConnectionString and connection constructors; ConnectionString falls
        /// back to it when _dbFacade is null.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Null for sessions built by the parameterless constructor, so DbFacade then builds its
        /// facade from the connection string.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ReliableNpgsqlConnection _connection;
        #endregion fields


        /// <summary>
        /// Used by OpenIdfFileForDbInitialization, which fills the fields through
        /// OpenIdfFile_Internal.
        /// </summary>
        private DbaSession() {
        }

        /// <summary>
        /// Opens the connection at once, with retryCount 10 and waitBetweenRetries 5; any exception
        /// is logged and rethrown, so the caller never receives a half-built session.
        /// </summary>
        private DbaSession(IdfFile idfFile, SessionFlushMode flushMode, string applicationName = null, bool importSession = false) {
            try {
                IdfFile = idfFile;
                //
                string connectionString = IdfFile.BuildConnectionString(null, null, applicationName);
                DatabaseRetryPolicy databaseRetryPolicy = new DatabaseRetryPolicy(retryCount:10, waitBetweenRetries:5);
                ReliableNpgsqlConnection connection = new ReliableNpgsqlConnection(connectionString, databaseRetryPolicy);
                // Opened before DbaFacade is built, so the facade starts with a live connection.
                connection.Open();
                _connection = connection;
                _dbFacade = new DbaFacade(this, connection, importSession);
                _dbUser = new Entities.DbaUser();
                // Goes through the setter, which notifies only if OpenGuest differs from the
                // field's default value.
                SessionState = SessionState.OpenGuest;
            }
            catch (Exception exception) {
                Kernel32.DebugLog(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unlike the IdfFile constructor, nothing here opens the connection, and IdfFile is left
        /// for the caller to set.
        /// </summary>
        private DbaSession(PgConnectionString pgConnectionString) {
            _connectionString = pgConnectionString.GetConnectionString();
            //
            DatabaseRetryPolicy databaseRetryPolicy = new DatabaseRetryPolicy(retryCount:10, waitBetweenRetries:5);
            _connection = new ReliableNpgsqlConnection(_connectionString, databaseRetryPolicy);
            _dbFacade = new DbaFacade(this, _connection, false);
            _dbUser = new Entities.DbaUser();
            _sessionState = SessionState.OpenGuest;
        }

        /// <summary>
        /// Wraps a connection from the caller; nothing here opens it, so whether it is open is the
        /// caller's concern.
        /// </summary>
        private DbaSession(ReliableNpgsqlConnection connection) {
            _connectionString = connection.ConnectionString;
            //
            DatabaseRetryPolicy databaseRetryPolicy = new DatabaseRetryPolicy(retryCount:10, waitBetweenRetries:5);
            _connection = connection;
            _dbFacade = new DbaFacade(this, _connection, false);
            _dbUser = new Entities.DbaUser();
            _sessionState = SessionState.OpenGuest;
        }

        /// <summary>
        /// Order matters: SysDefs must load before meta ids can be read. A failed load closes the
        /// session and returns null, and a failed VerifyDatabase also returns null. This is the
        /// only factory overload that registers the result in the shared session list.
        /// </summary>
        public static DbaSession CreateNewSession(IMessageService messageBoxService, IdfFile idfFile, string applicationName = null, bool importSession = false) {
            DbaSession dbSession = new DbaSession(idfFile, SessionFlushMode.Commit, applicationName, importSession);
            if (!dbSession.DbFacade.SysDefs.Load()) {
                dbSession.Close();
                return null;
            }
            // The meta ids are cached once at creation. ZentafenLogin relies on _staffClassId
            // being set before any login.
            dbSession._staffClassId = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassStaffMetaId);
            dbSession._groupMetaId = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeGroupMetaId);
            dbSession._signMetaId = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeUsernameMetaId);
            dbSession._pwdMetaId = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributePasswordMetaId);
            //
            DbManager dbManager = new DbManager(dbSession.Connection);
            // VerifyDatabase shows a message and returns false when a required server function is
            // absent.
            if (!VerifyDatabase(dbManager, messageBoxService)) {
                return null;
            }
            dbManager.ReleaseConnection();
            //
            AddSessionIfMissing(dbSession);
            return dbSession;
        }

        /// <summary>
        /// Same steps as the overload above, but passes flushMode to the constructor and does not
        /// register the session, so Close later finds no entry to remove.
        /// </summary>
        public static DbaSession CreateNewSession(IMessageService messageBoxService, IdfFile idfFile, SessionFlushMode flushMode) {
            DbaSession dbSession = new DbaSession(idfFile, flushMode);
            if (!dbSession.DbFacade.SysDefs.Load()) {
                dbSession.Close();
                return null;
            }
            dbSession._staffClassId = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassStaffMetaId);
            dbSession._groupMetaId = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeGroupMetaId);
            dbSession._signMetaId = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeUsernameMetaId);
            dbSession._pwdMetaId = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributePasswordMetaId);
            //
            DbManager dbManager = new DbManager(dbSession.Connection);
            if (!VerifyDatabase(dbManager, messageBoxService)) {
                return null;
            }
            dbManager.ReleaseConnection();
            //
            return dbSession;
        }

        /// <summary>
        /// Builds the connection string from the PgDatabase for the given application name. Neither
        /// guest overload registers the session or logs in, so the caller receives it in OpenGuest
        /// state.
        /// </summary>
        public static DbaSession CreateGuestSession(IMessageService messageBoxService, string applicationName, PgDatabase pgDatabase) {
            DbaSession dbSession = new DbaSession(new PgConnectionString(pgDatabase.GetPgConnectionString(applicationName)));
            if (!dbSession.DbFacade.SysDefs.Load()) {
                dbSession.Close();
                return null;
            }
            dbSession._staffClassId = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassStaffMetaId);
            dbSession._groupMetaId = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeGroupMetaId);
            dbSession._signMetaId = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeUsernameMetaId);
            dbSession._pwdMetaId = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributePasswordMetaId);
            //
            DbManager dbManager = new DbManager(dbSession.Connection);
            if (!VerifyDatabase(dbManager, messageBoxService)) {
                return null;
            }
            dbManager.ReleaseConnection();
            //
            return dbSession;
        }

        /// <summary>
        /// Reuses the caller's connection object, so the facade and the DbManager both work on that
        /// same connection.
        /// </summary>
        public static DbaSession CreateGuestSession(IMessageService messageBoxService, ReliableNpgsqlConnection connection) {
            DbaSession dbSession = new DbaSession(connection);
            if (!dbSession.DbFacade.SysDefs.Load()) {
                dbSession.Close();
                return null;
            }
            dbSession._staffClassId = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassStaffMetaId);
            dbSession._groupMetaId = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeGroupMetaId);
            dbSession._signMetaId = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeUsernameMetaId);
            dbSession._pwdMetaId = dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributePasswordMetaId);
            //
            DbManager dbManager = new DbManager(dbSession.Connection);
            if (!VerifyDatabase(dbManager, messageBoxService)) {
                return null;
            }
            dbManager.ReleaseConnection();
            //
            return dbSession;
        }

        /// <summary>
        /// Checks convert_rtf, make_raster and reservepublicid in that order and names only the
        /// first one missing; for example, if make_raster and reservepublicid are both absent, the
        /// message names make_raster alone.
        /// </summary>
        private static bool VerifyDatabase(DbManager dbMgr, IMessageService messageBoxService) {
            string functionName = null;
            if (!dbMgr.PgFunctionExist("convert_rtf", null)) {
                functionName = "convert_rtf";
            } else if (!dbMgr.PgFunctionExist("make_raster", null)) {
                functionName = "make_raster";
            } else if (!dbMgr.PgFunctionExist("reservepublicid", null)) {
                functionName = "reservepublicid";
            }
            if (!string.IsNullOrEmpty(functionName)) {
                string msg = string.Format(Strings.TheDatabaseIsMissingTheFunction_0_andTheCurrentUserDoesNotHaveSufficientPrivilegesToCreateIt, functionName);
                // ShowMessage must run on the UI thread. Session creation may happen on a worker
                // thread, so the call is marshalled through the dispatcher.
                // In a local function, so the WPF assembly is loaded only when a message is shown.
                void Show() {
                    // On the UI thread the message box is shown directly; otherwise
                    // Dispatcher.Invoke runs it there and blocks the worker until it returns.
                    if (Application.Current.Dispatcher.CheckAccess()) {
                        messageBoxService.ShowMessage(msg, Strings.FunctionIsMissing);
                    } else {
                        Application.Current.Dispatcher.Invoke(() => messageBoxService.ShowMessage(msg, Strings.FunctionIsMissing));
                    }
                }
                Show();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Two empty strings take the blank-credentials branch of ZentafenLogin, which builds a
        /// fresh DbaUser without any lookup.
        /// </summary>
        public override bool ZentafenGuestLogin() {
            return ZentafenLogin(string.Empty, string.Empty);
        }

        /// <summary>
        /// Checks credentials by scanning every object of the staff class and asking
        /// DbaUser.GetDbUser for a match; the first match wins. On success it clears the previous
        /// user's reserved public ids and stale ones, then swaps the user. On failure nothing
        /// changes and false is returned.
        /// </summary>
        public override bool ZentafenLogin(string username, string password) {
            Entities.DbaUser dbUser = null;
            // Counts as blank only when both values are null, empty or whitespace; a username with
            // a blank password still goes to the staff search.
            if (string.IsNullOrWhiteSpace(username) && string.IsNullOrWhiteSpace(password)) {
                dbUser = new Entities.DbaUser();
            } else {
                // The Value of the alternative-admin definition is passed to every GetDbUser call
                // in the loop.
                Entities.AlternativeDef alt = _dbFacade.Get<Entities.AlternativeDef>(_dbFacade.SysDefs.GetMetaId(SystemDefinitions.AlternativeAdminMetaId));
                Entities.Object[] staffs = _dbFacade.ListObjectsByClass(_staffClassId).ToArray();
                foreach (Entities.Object staff in staffs) {
                    dbUser = Entities.DbaUser.GetDbUser(_dbFacade.SysDefs, staff, username, password, alt.Value);
                    if (dbUser != null) {
                        break;
                    }
                }
            }
            if (dbUser != null) {
                //Släng alla ev IDn som publicID-hanteraren har reserverade om det är en inloggning efter en inlogning
                if (DbUser is not null && DbUser.UserType != ZentafenUserType.Guest) {
                    // Uses the old user's ObjectId, so this must run before DbUser is reassigned
                    // below.
                    DbFacade.DataDAO.PublicIdManager.CleanupMyReservedIds(DbUser.ObjectId);
                }
                DbFacade.DataDAO.PublicIdManager.CleanupOldReservedIds();

                // The DbUser setter also copies the new ObjectId into DataDAO and MetaDAO as
                // CurrentUserId.
                DbUser = dbUser;
                if (DbUser.UserType != ZentafenUserType.Guest) {
                    SessionState = SessionState.LoggedIn;
                    // Admin rights follow from UserType; the delete filter starts at the static
                    // deleteFilterDefaultValue, which is false.
                    _dbFacade.InitSession((DbUser.UserType == ZentafenUserType.Admin), DbUser.Name, DbUser.ObjectId, deleteFilterDefaultValue);
                    // Clears ids already reserved under the new user's ObjectId, such as ones held
                    // from an earlier session of the same user.
                    DbFacade.DataDAO.PublicIdManager.CleanupMyReservedIds(DbUser.ObjectId);
                }
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Makes a session from the same IdfFile, registered under application name CloneSession,
        /// then logs in like this one: as guest again, or with the stored Signature and Pwd. In any
        /// other state the new session is returned without a login.
        /// </summary>
        public override IDbSession CloneSession(IMessageService messageBoxService) {
            DbaSession dbSession = CreateNewSession(messageBoxService, IdfFile, "CloneSession");
            if (dbSession == null) {
                return null;
            }
            if (SessionState == SessionState.OpenGuest) {
                dbSession.ZentafenGuestLogin();
            } else if (SessionState == SessionState.LoggedIn) {
                dbSession.ZentafenLogin(DbUser.Signature, DbUser.Pwd);
            }
            return dbSession;
        }

        /// <summary>
        /// Unlike the overload above, a null from CreateNewSession passes through the
        /// null-conditional calls and is returned.
        /// </summary>
        public override IDbSession CloneSession(IMessageService messageBoxService, SessionFlushMode flushMode) {
            DbaSession dbSession = CreateNewSession(messageBoxService, IdfFile, flushMode);
            if (SessionState == SessionState.OpenGuest) {
                dbSession?.ZentafenGuestLogin();
            } else if (SessionState == SessionState.LoggedIn) {
                dbSession?.ZentafenLogin(DbUser.Signature, DbUser.Pwd);
            }
            return dbSession;
        }

        /// <summary>
        /// Creates the session with importSession set to true, which is passed on to DbaFacade; a
        /// session in OpenGuest state throws ApplicationException.
        /// </summary>
        public override IDbSession CloneToImportSession(IMessageService messageBoxService) {
            DbaSession dbSession = CreateNewSession(messageBoxService, IdfFile, applicationName: "ImportCloneSession", importSession: true);
            if (SessionState == SessionState.OpenGuest) {
                throw new ApplicationException("Cant Import with Guest login!");
            } else if (SessionState == SessionState.LoggedIn) {
                dbSession?.ZentafenLogin(DbUser.Signature, DbUser.Pwd);
            }
            return dbSession;
        }

        /// <summary>
        /// Connects with the given PostgreSQL credentials instead of this session's connection; on
        /// any exception the message is logged and returned as the result string.
        /// </summary>
        public override string ExportMetadata(string targetDirectory, string fileName, string pgUser, string pgPassword) {
            try {
                string connectionString = string.Empty;
                connectionString = IdfFile.BuildConnectionString(pgUser, pgPassword);
                DbManager dbManager = new DbManager(connectionString);
                return dbManager.ExportMetadataTemplate(targetDirectory, fileName);
            } catch (Exception exception) {
                Kernel32.DebugLog(exception.Message);
                return exception.Message;
            }
        }

        /// <summary>
        /// Returns space-separated key=value pairs with a PG: prefix, the form OGR uses for
        /// PostgreSQL sources; for host h, port 5432, database d, user u and password p it returns
        /// "PG:host=h port=5432 dbname=d user=u password=p".
        /// </summary>
        public override string OgrConnectionString() {
            NpgsqlConnectionStringBuilder cs = new NpgsqlConnectionStringBuilder(_connection.ConnectionString);
            cs.PersistSecurityInfo = true;
            List<string> parameters = new();
            parameters.Add("PG:host=" + cs.Host);
            parameters.Add($"port={cs.Port}");
            parameters.Add("dbname=" + cs.Database);
            parameters.Add("user=" + cs.Username);
            parameters.Add("password=" + cs.Password);
            return string.Join(" ", parameters.ToArray());
        }

        /// <summary>
        /// Unlike Close, this keeps _dbFacade set and leaves the session in the shared list, and it
        /// writes the state field directly, so no change notification is raised.
        /// </summary>
        public void Logout() {
            _dbFacade?.Close();
            _sessionState = SessionState.Closed;
            _dbUser = null;
        }

        /// <summary>
        /// Returns at once if already closed. Reserved public ids of a non-guest user are dropped
        /// before the facade closes, and the shared-list entry is found by a key built from the
        /// facade's connection string.
        /// </summary>
        public override void Close(bool clearPool = false) {
            if (_dbFacade == null) {
                return;
            }
            if (DbFacade != null) {
                //Släng alla ev IDn som publicID-hanteraren har reserverade
                if (DbUser is not null && DbUser.UserType != ZentafenUserType.Guest) {
                    DbFacade.DataDAO.PublicIdManager.CleanupMyReservedIds(DbUser.ObjectId);
                }
                DbFacade.Close();
            }
            // The key matches the one GetDbaSession or AddSessionIfMissing used, because both are
            // built from the same connection string.
            PgConnectionString pgConnectionString = new PgConnectionString(_dbFacade.ConnectionString);
            if (_slDbaSessions.ContainsKey(pgConnectionString)) {
                _slDbaSessions.Remove(pgConnectionString);
            }
            _dbFacade?.Close(clearPool);
            // With the field null, a second Close returns early; a later read of DbFacade would
            // build a new facade.
            _dbFacade = null;
            _dbUser = null;
            SessionState = SessionState.Closed;
        }

        /// <summary>
        /// Forwards to the facade; the DbFacade getter creates one first if the session has none.
        /// </summary>
        public override void SetAsMainSession() {
            (DbFacade as DbaFacade).SetAsMainSession();
        }

        #region public methods...

        /// <summary>
        /// Does nothing on a closed session or when the facade has no cache.
        /// </summary>
        public void RemoveFromCache(int objectId) {
            if (_dbFacade == null) {
                return;
            }
            _dbFacade.GetDbCache()?.RemoveFromCache(objectId);
        }

        #endregion

        #region	public properties...

        #region Connection RO	(ReliableNpgsqlConnection)
        public override ReliableNpgsqlConnection Connection {
            get { return _connection; }
        }
        #endregion

        #region SessionState	(SessionState)
        /// <summary>
        /// The setter ignores equal values, so OnPropertyChanged fires only on a real change of
        /// state.
        /// </summary>
        public override SessionState SessionState {
            get {
                return _sessionState;
            }
            protected set {
                if (_sessionState == value) {
                    return;
                }
                _sessionState = value;
                OnPropertyChanged(SessionStateProperty);
            }
        }
        #endregion

        #region DbFacade		(DbFacade)
        /// <summary>
        /// Rebuilds the facade lazily: from _connection when it is set, otherwise from
        /// _connectionString. The setter stores null for any IDbFacade that is not a DbaFacade.
        /// </summary>
        public override IDbFacade DbFacade {
            get {
                return _dbFacade ?? (_dbFacade = _connection != null ? new DbaFacade(this, _connection, false) : new DbaFacade(this, _connectionString));
            }
            protected set {
                _dbFacade = value as DbaFacade;
            }
        }
        /// <summary>
        /// The explicit interface member returns the same facade through the lazy getter above.
        /// </summary>
        IDbFacade IDbSession.DbFacade {
            [DebuggerStepThrough]
            get { return DbFacade; }
        }
        #endregion

        #region IdfFile		(IdfFile)
        public override IdfFile IdfFile {
            get {
                return _idfFile;
            }
            protected set {
                _idfFile = value;
            }
        }
        #endregion

        #region DbUser			(IDbUser)
        /// <summary>
        /// The setter raises the DBUser notification first, then copies the user's ObjectId into
        /// both DAOs. A value that is not a DbaUser becomes null and leaves the DAO user ids as
        /// they were.
        /// </summary>
        public override IDbUser DbUser {
            get {
                return _dbUser;
            }
            protected set {
                _dbUser = value as Entities.DbaUser;
                OnPropertyChanged(DBUserProperty);
                if (DbFacade == null) {
                    return;
                }
                if (DbFacade.DataDAO != null && _dbUser != null) {
                    DbFacade.DataDAO.CurrentUserId = _dbUser.ObjectId;
                }
                if (DbFacade.MetaDAO != null && _dbUser != null) {
                    DbFacade.MetaDAO.CurrentUserId = _dbUser.ObjectId;
                }
            }
        }
        /// <summary>
        /// Reads the field directly, so it does not go through the lazy DbFacade getter.
        /// </summary>
        IDbUser IDbSession.DbUser {
            get { return _dbUser; }
        }
        #endregion

        #region ConnectionString (string)
        /// <summary>
        /// After Close sets _dbFacade to null, this falls back to _connectionString, which only the
        /// PgConnectionString and connection constructors set.
        /// </summary>
        public override string ConnectionString {
            get {
                if (_dbFacade == null) {
                    return _connectionString;
                } else {
                    return _dbFacade.ConnectionString;
                }
            }
        }
        #endregion

        #endregion

        #region	IEquatable implementation...
        /// <summary>
        /// Two sessions are equal when their connection strings compare as 0 through
        /// PgConnectionString.CompareTo; the shared list compares its keys the same way.
        /// </summary>
        public override bool Equals(IDbSession otherDbSession) {
            if (otherDbSession == null) {
                return false;
            }
            PgConnectionString other = new PgConnectionString(otherDbSession.ConnectionString);
            PgConnectionString current = new PgConnectionString(ConnectionString);

            return (current.CompareTo(other) == 0);
        }
        #endregion

        #region	static methods...

        #region	static fields...

        /// <summary>
        /// Passed to InitSession on every non-guest login.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly bool deleteFilterDefaultValue = false;
        #endregion

        #region static properties...
        /// <summary>
        /// Holds one session per PgConnectionString key; SortedList orders and compares the keys
        /// through their comparison.
        /// </summary>
        private static SortedList<PgConnectionString, DbaSession> _slDbaSessions = new SortedList<PgConnectionString, DbaSession>();
        #endregion

        #region static methods...

        #region static public methods...
        /// <summary>
        /// Iterates a copy because Close removes each session from the list; the list is then
        /// replaced so no entry is left behind.
        /// </summary>
        public static void CloseAllSessions() {
            foreach (DbaSession dbSession in _slDbaSessions.Values.ToList()) {
                dbSession.Close();
            }
            _slDbaSessions = new SortedList<PgConnectionString, DbaSession>();
        }

        /// <summary>
        /// Reads DbFacade for each registered session and clears that facade's cache.
        /// </summary>
        public static void ClearAllCaches() {
            foreach (DbaSession dbSession in _slDbaSessions.Values) {
                dbSession.DbFacade.ClearCache();
            }
        }
        #endregion

        #region static internal methods...
        /// <summary>
        /// Returns the registered session for an equal connection string without looking at
        /// idfFileName. Otherwise it makes an unopened session, gives it the loaded IdfFile and
        /// registers it; Add cannot hit an existing key here because TryGetValue has just ruled
        /// that out.
        /// </summary>
        public static DbaSession GetDbaSession(string connectionString, string idfFileName) {
            PgConnectionString pgConnectionString = new PgConnectionString(connectionString);

            //Kolla om session redan finns
            if (_slDbaSessions.TryGetValue(pgConnectionString, out DbaSession dbaSession)) {
                return dbaSession;
            }
            //skapa ny session
            DbaSession myDbSession = new DbaSession(pgConnectionString) {
                IdfFile = IdfFile.Load(idfFileName)
            };
            _slDbaSessions.Add(pgConnectionString, myDbSession);
            return myDbSession;
        }

        /// <summary>
        /// Throws ApplicationException when IdfFile.Load returns null; otherwise the file's
        /// connection string becomes the lookup key in GetDbaSession.
        /// </summary>
        public static DbaSession OpenIdfFile(string fileName) {
            IdfFile idfFile = IdfFile.Load(fileName);
            if (idfFile == null) {
                throw new ApplicationException("File: \"" + fileName + "\" is not a valid Zentafen databas file.");
            }
            string connectionString = idfFile.BuildConnectionString();
            return GetDbaSession(connectionString, fileName);
        }

        /// <summary>
        /// Builds a session outside the shared list with a facade made from a connection string,
        /// sets DbSetup, and initialises the facade as admin with the name admin and object id 2.
        /// </summary>
        public static DbaSession OpenIdfFileForDbInitialization(string fileName) {
            DbaSession dbSession = new();
            dbSession.OpenIdfFile_Internal(fileName);
            dbSession.SessionState = SessionState.DbSetup;
            (dbSession.DbFacade as DbaFacade).InitSession(true, "admin", 2, false);
            return dbSession;
        }

        /// <summary>
        /// Creates the database through DbManager, opens a registered session on the new IdfFile
        /// and logs in with the new signature and password. The session is returned whatever that
        /// login returns, and exceptions are logged and rethrown.
        /// </summary>
        public static DbaSession CreateNewDatabase(IDbSessionFactory sessionFactory, IMessageService messageBoxService, string targetDirectory, string id, string name, string dbName, NpgsqlConnectionStringBuilder csBuilder, string primaryUser, string signature, string password, int coordinateSystemSrid, int heightSystemSrid, object template) {
            try {
                DbManager dbManager = new DbManager(csBuilder.ConnectionString);
                IdfFile idfFile = dbManager.CreateNewDb(sessionFactory, targetDirectory, id, name, dbName, primaryUser, signature, password, coordinateSystemSrid, heightSystemSrid, template);
                DbaSession dbSession = CreateNewSession(messageBoxService, idfFile);
                dbSession?.ZentafenLogin(signature, password);
                return dbSession;
            } catch (Exception exception) {
                Kernel32.DebugLog(exception.ToString());
                throw;
            }
        }
        #endregion

        #region static private methods...
        /// <summary>
        /// The indexer adds or overwrites, so a later session with an equal connection string
        /// replaces the earlier one in the list.
        /// </summary>
        private static void AddSessionIfMissing(DbaSession session) {
            PgConnectionString pgConnectionString = new PgConnectionString(session.ConnectionString);
            _slDbaSessions[pgConnectionString] = session;
        }

        /// <summary>
        /// Writes the fields directly, so no change notifications are raised; an unreadable file
        /// throws ApplicationException as in OpenIdfFile.
        /// </summary>
        private void OpenIdfFile_Internal(string fileName) {
            _idfFile = IdfFile.Load(fileName);
            if (_idfFile == null) {
                throw new ApplicationException("File: \"" + fileName + "\" is not a valid Zentafen databas file.");
            }
            string ConnectionString = _idfFile.BuildConnectionString();
            _dbFacade = new DbaFacade(this, ConnectionString);
            _dbUser = new Entities.DbaUser();
            _sessionState = SessionState.OpenGuest;
        }
        #endregion

        #endregion
        #endregion

        /// <summary>
        /// Opens a separate short-lived NpgsqlConnection, which the using block disposes, instead
        /// of using the session's own connection.
        /// </summary>
        public override Version GetPostgreSQLVersion() {
            using (NpgsqlConnection myConnection = new NpgsqlConnection(this.ConnectionString)) {
                myConnection.Open();
                return myConnection.PostgreSqlVersion;
            }
        }

        /// <summary>
        /// Both empty definitions get the facade and the id -99; they read _dbFacade directly, so a
        /// closed session passes null.
        /// </summary>
        public override IClassDef MakeEmptyClassDef() {
            return new Entities.ClassDef(_dbFacade, -99);
        }

        public override ISubClassDef MakeEmptySubClassDef() {
            return new Entities.SubClassDef(_dbFacade, -99);
        }
    }
}
