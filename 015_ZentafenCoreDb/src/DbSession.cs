/*
 * Wraps one PostgreSQL connection per session and adds login, system-definition mapping and
 * database lifecycle operations on top of it. Sessions come only from the static factories. A
 * private constructor opens a ReliableNpgsqlConnection and a DbFacade. The factory then loads
 * SysDefs, caches meta ids such as the staff class id, and checks that required server functions
 * exist. Login swaps in a new DbUser, which pushes the user id into the facade's DAOs, and moves
 * SessionState from New to LoggedIn; Close undoes this in reverse order. Static helpers create or
 * delete databases through DbManager without an open session.
 */
using Zentafen.SystemUtils;
using Zentafen.DbModel.Entities;
using Zentafen.Translations;
using Npgsql;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Zentafen.Core;
using Zentafen.Core.Data;
using Zentafen.Core.Db.Data;
using Zentafen.Core.Entities;
using Object = Zentafen.DbModel.Entities.Object;


namespace Zentafen.Core.Db;

/// <summary>
/// User and state changes raise property change notifications named by DBUserProperty and
/// SessionStateProperty, so listeners can follow login and close.
/// </summary>
public class DbSession : SessionBase, IDbSession
{
    /// <summary>
    /// Passed to OnPropertyChanged every time the DbUser setter runs, even when the same user is
    /// assigned again.
    /// </summary>
    public static string DBUserProperty => "DBUser";
    public static string SessionStateProperty => "SessionState";
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static bool DeleteFilterDefaultValue = false;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DbUser _dbUser;
    /// <summary>
    /// These meta ids are filled once in CreateNewSession from SysDefs; _staffClassId picks the
    /// objects IntrasisLogin scans as staff. They stay 0 in a session from
    /// OpenIdfFileForDbInitialization, which skips that lookup.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _staffClassId;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _groupMetaId;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _signMetaId;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _pwdMetaId;
    /// <summary>
    /// Created and opened in the constructor and closed in Close; being readonly, this instance
    /// keeps the same connection object for its whole life.
    /// </summary>
    private readonly ReliableNpgsqlConnection _connection;
    private SessionState _sessionState;

    #region Constructors

    /// <summary>
    ///     Create new DbSession.
    /// </summary>
    /// <remarks>
    ///     Private constructor to force use of static helper methods.
    /// </remarks>
    private DbSession(IdfFile idfFile, string applicationName = null, bool importSession = false)
    {
        // Any failure in building the connection string, opening the connection or creating the
        // facade is logged and rethrown, so the factories never receive a half-built session.
        try
        {
            IdfFile = idfFile;
            string csb = IdfFile.BuildConnectionString(null, null, applicationName);

            // Use the ReliableNpgsqlConnection wrapper for automatic retry/reconnect
            var retryPolicy = new DatabaseRetryPolicy(10, 5);
            _connection = new ReliableNpgsqlConnection(csb, retryPolicy);
            _connection.Open();

            // This constructor always uses Commit flush mode; importSession goes straight to the
            // facade and is what sets an import clone apart.
            DbFacade = new DbFacade(this, _connection, SessionFlushMode.Commit, importSession);
            // DbFacade already exists here, so the DbUser setter pushes this user's ObjectId into
            // DataDAO and MetaDAO straight away.
            DbUser = new DbUser();
            // New is the not-yet-logged-in state that CloneSession answers with a guest login on
            // the clone.
            SessionState = SessionState.New;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            throw;
        }
    }

    /// <summary>
    ///     Create new DbSession.
    /// </summary>
    /// <remarks>
    ///     Private constructor to force use of static helper methods.
    /// </remarks>
    private DbSession(IdfFile idfFile, SessionFlushMode flushMode, string applicationName = null)
    {
        try
        {
            IdfFile = idfFile;
            string csb = IdfFile.BuildConnectionString(null, null, applicationName);

            // Use the ReliableNpgsqlConnection wrapper for automatic retry/reconnect
            var retryPolicy = new DatabaseRetryPolicy(10, 5);
            _connection = new ReliableNpgsqlConnection(csb, retryPolicy);
            _connection.Open();

            // Unlike the other constructor, the flush mode comes from the caller and import mode
            // is always off.
            DbFacade = new DbFacade(this, _connection, flushMode, false);
            DbUser = new DbUser();
            SessionState = SessionState.New;

            // A DbManager is built from the same connection string, and the instance is dropped
            // right away.
            _ = new DbManager(csb);
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            throw;
        }
    }

    #endregion

    #region Public Properties

    /// <summary>
    ///     User session state.
    /// </summary>
    public sealed override SessionState SessionState
    {
        get => _sessionState;
        protected set
        {
            // Returning early on an unchanged value keeps listeners from getting a SessionState
            // notification when nothing changed.
            if (_sessionState == value)
            {
                return;
            }

            _sessionState = value;
            OnPropertyChanged(SessionStateProperty);
        }
    }

    public override IDbFacade DbFacade { get; protected set; }

    IDbFacade IDbSession.DbFacade => DbFacade;

    public override IdfFile IdfFile { get; protected set; }

    public override IDbUser DbUser
    {
        get => _dbUser;
        protected set
        {
            // The as-cast turns null, as set by Close, or any IDbUser that is not a DbUser into
            // null.
            _dbUser = value as DbUser;
            OnPropertyChanged(DBUserProperty);
            // The property change is raised before the DAOs receive the new user id. DAO ids are
            // updated only while a facade exists; Close clears DbFacade before DbUser, so
            // assigning null there never reaches the DAOs.
            if (DbFacade != null)
            {
                if (DbFacade.DataDAO != null)
                {
                    DbFacade.DataDAO.CurrentUserId = _dbUser.ObjectId;
                }

                if (DbFacade.MetaDAO != null)
                {
                    DbFacade.MetaDAO.CurrentUserId = _dbUser.ObjectId;
                }
            }
        }
    }

    public override ReliableNpgsqlConnection Connection => _connection;

    /// <summary>
    /// Without a connection, the string is rebuilt from IdfFile with no user, password or
    /// application name.
    /// </summary>
    public override string ConnectionString => _connection?.ConnectionString ?? IdfFile?.BuildConnectionString(null, null, null);

    /// <summary>
    /// Two sessions are equal when their parsed connection strings compare as equal through
    /// PgConnectionString, not when they are the same object.
    /// </summary>
    public override bool Equals(IDbSession otherDbSession)
    {
        if (otherDbSession == null)
        {
            return false;
        }

        var a = new PgConnectionString(ConnectionString);
        var b = new PgConnectionString(otherDbSession.ConnectionString);

        return a.CompareTo(b) == 0;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns null in two cases. If SysDefs cannot load, the session is closed first. If a
    /// required server function is missing, the user is shown a message first. Otherwise the
    /// session is ready for IntrasisLogin or IntrasisGuestLogin.
    /// </summary>
    public static DbSession CreateNewSession(IMessageService messageBoxService, IdfFile idfFile,
        string applicationName = null, bool importSession = false)
    {
        DbSession session = new(idfFile, applicationName, importSession);
        // SysDefs must load before GetMetaId can turn built-in system ids into this database's
        // meta ids.
        if (!session.DbFacade.SysDefs.Load())
        {
            session.Close(false);
            return null;
        }
        session._staffClassId = session.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassStaffMetaId);
        session._groupMetaId = session.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeGroupMetaId);
        session._signMetaId = session.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeUsernameMetaId);
        session._pwdMetaId = session.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributePasswordMetaId);

        // The function check runs on the session's own connection through a DbManager, which is
        // released after a successful check.
        DbManager dbManager = new(session.Connection);
        if (!VerifyDatabase(dbManager, messageBoxService))
        {
            return null;
        }
        dbManager.ReleaseConnection();

        return session;
    }

    /// <summary>
    /// Follows the same steps as the overload above, but the session uses the given flush mode, no
    /// application name and no import flag.
    /// </summary>
    public static DbSession CreateNewSession(IMessageService messageBoxService, IdfFile idfFile, SessionFlushMode flushMode)
    {
        DbSession session = new(idfFile, flushMode, null);
        if (!session.DbFacade.SysDefs.Load())
        {
            session.Close(false);
            return null;
        }
        session._staffClassId = session.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassStaffMetaId);
        session._groupMetaId = session.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeGroupMetaId);
        session._signMetaId = session.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeUsernameMetaId);
        session._pwdMetaId = session.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributePasswordMetaId);

        DbManager dbManager = new(session._connection);
        if (!VerifyDatabase(dbManager, messageBoxService))
        {
            return null;
        }
        dbManager.ReleaseConnection();

        return session;
    }

    /// <summary>
    /// Checks convert_rtf, make_raster and reservepublicid in that order and stops at the first one
    /// missing, so the message names at most one function. Example: if make_raster and
    /// reservepublicid are both missing, only make_raster is reported and false is returned.
    /// </summary>
    private static bool VerifyDatabase(DbManager dbMgr, IMessageService messageBoxService)
    {
        string missingFunction = null;
        if (!dbMgr.PgFunctionExist("convert_rtf", null))
        {
            missingFunction = "convert_rtf";
        }
        else
        {
            if (!dbMgr.PgFunctionExist("make_raster", null))
            {
                missingFunction = "make_raster";
            }
            else
            {
                if (!dbMgr.PgFunctionExist("reservepublicid", null))
                {
                    missingFunction = "reservepublicid";
                }
            }
        }

        if (!string.IsNullOrEmpty(missingFunction))
        {
            string message = string.Format(Strings.TheDatabaseIsMissingTheFunction_0_andTheCurrentUserDoesNotHaveSufficientPrivilegesToCreateIt, missingFunction);
            messageBoxService.ShowMessage(message, Strings.FunctionIsMissing);

            return false;
        }
        return true;
    }

    /// <summary>
    /// Opens a session for setting up a database. It skips the SysDefs load, the meta id lookup and
    /// the function check, and calls InitSession directly as administrator with the fixed name and
    /// id shown, instead of going through login.
    /// </summary>
    public static DbSession OpenIdfFileForDbInitialization(IdfFile idfFile)
    {
        // The initializer sets KernelSession. CloneSession handles only New and LoggedIn, so
        // clones of this session are left without a login.
        DbSession session = new(idfFile, null, false)
        {
            SessionState = SessionState.KernelSession
        };
        ((DbFacade)session.DbFacade).InitSession(true, "admin", 2, false);
        return session;
    }

    public override void SetAsMainSession()
    {
        ((DbFacade)DbFacade).SetAsMainSession();
    }

    /// <summary>
    /// Releases the current user's reserved public ids, closes the facade and then the connection.
    /// DbFacade is cleared before DbUser so the DbUser setter skips the DAO update.
    /// </summary>
    public override void Close(bool clearPool = false)
    {
        if (DbFacade != null)
        {
            if (DbUser != null)
            {
                // NewUser sessions are skipped, matching IntrasisLogin, which never initialises
                // the facade for that user type.
                if (DbUser.UserType != ZentafenUserType.NewUser)
                {
                    DbFacade.DataDAO.PublicIdManager.CleanupMyReservedIds(DbUser.ObjectId, null);
                }
            }
            DbFacade.Close(false);
        }

        if (_connection != null)
        {
            _connection.Close();
        }

        DbFacade = null;
        DbUser = null;

        // After this, ValidateDatabase returns false for this session, and CloneSession yields
        // clones without a login.
        SessionState = SessionState.Closed;
    }

    /// <summary>
    /// Returns null unless the connection exists and is open, as is no longer the case after Close.
    /// </summary>
    public override Version GetPostgreSQLVersion()
    {
        if ((_connection == null) || (_connection.State != ConnectionState.Open))
        {
            return null;
        }
        return _connection.PostgreSqlVersion;
    }

    /// <summary>
    /// Creates the database and its IdfFile through DbManager on the server named by csBuilder. It
    /// then opens a session on it and logs in with the new primary user's signature and password.
    /// Returns null if the session cannot be created.
    /// </summary>
    public static DbSession CreateNewDatabase(IDbSessionFactory sessionFactory, IMessageService messageBoxService, string targetDirectory, string id,
        string name, string dbName, NpgsqlConnectionStringBuilder csBuilder, string primaryUser, string signature,
        string password, int coordinateSystemSrid, int heightSystemSrid, object template)
    {
        try
        {
            DbManager dbManager = new(csBuilder.ConnectionString);
            IdfFile idfFile = dbManager.CreateNewDb(sessionFactory, targetDirectory, id, name, dbName, primaryUser,
                signature, password, coordinateSystemSrid, heightSystemSrid, template);
            // Passes no application name and no import mode; the call may return null, which is
            // handed back unchanged.
            DbSession session = CreateNewSession(messageBoxService, idfFile, null, false);
            if (session != null)
            {
                // The login result is not checked; a failed login leaves the returned session in
                // state New.
                session.IntrasisLogin(signature, password);
            }
            return session;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Builds a non-pooled connection string from the given server parts and asks DbManager to
    /// create an empty database with a null metadata template.
    /// </summary>
    public static void CreateEmptyDatabase(string targetDirectory, string dbName, string host, int? port,
        string username, string password, bool remoteDb)
    {
        try
        {
            // With pooling off, the physical server connection is not kept in a pool after this
            // one-off call.
            NpgsqlConnectionStringBuilder csBuilder = new()
            {
                Pooling = false
            };

            csBuilder.Add("HOST", host);
            // Port is added only when a value is given; otherwise the builder's default port
            // applies.
            if (port != null)
            {
                csBuilder.Add("Port", port.Value);
            }

            csBuilder.Add("Username", username);
            csBuilder.Add("Password", password);
            csBuilder.PersistSecurityInfo = true;

            Entities.MetadataTemplate template = null;
            DbManager dbManager = new(csBuilder.ConnectionString);
            dbManager.CreateEmptyDatabase(targetDirectory, dbName, template, remoteDb);
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// A guest login is simply IntrasisLogin with empty username and password, which takes the
    /// blank-credentials branch.
    /// </summary>
    public override bool IntrasisGuestLogin()
    {
        return IntrasisLogin(string.Empty, string.Empty);
    }

    /// <summary>
    /// Blank username and password together make a fresh DbUser. Otherwise each object of the staff
    /// class is tried with GetDbUser, and the first non-null result wins. If nothing matches, the
    /// method returns false and leaves the current user and state untouched. A matched user of type
    /// NewUser is set, but SessionState and the facade are left as they were.
    /// </summary>
    public override bool IntrasisLogin(string username, string password)
    {
        DbUser dbUser = null;
        // Both values must be blank; a blank password with a username still goes through the staff
        // search.
        if (string.IsNullOrWhiteSpace(username) && string.IsNullOrWhiteSpace(password))
        {
            dbUser = new DbUser();
        }
        else
        {
            // The administrator alternative's value is looked up once and passed to every
            // GetDbUser call in the loop.
            AlternativeDef adminAlternative = DbFacade.Get<AlternativeDef>(DbFacade.SysDefs.GetMetaId(SystemDefinitions.AlternativeAdminMetaId));
            // Relies on _staffClassId set in CreateNewSession; in an initialization session it is
            // 0.
            foreach (IObject staffObject in DbFacade.QueryObjectsByValue("ClassId", _staffClassId))
            {
                dbUser = Zentafen.Core.Entities.DbUser.GetDbUser(DbFacade.SysDefs, staffObject as Object, username, password,
                    adminAlternative.Value);

                if (dbUser != null)
                {
                    break;
                }
            }
        }

        if (dbUser != null)
        {
            // Ids reserved by the previous user are released before switching, and
            // CleanupOldReservedIds then runs whoever was logged in.
            if (DbUser != null)
            {
                if (DbUser.UserType != ZentafenUserType.NewUser)
                {
                    DbFacade.DataDAO.PublicIdManager.CleanupMyReservedIds(DbUser.ObjectId, null);
                }
            }
            DbFacade.DataDAO.PublicIdManager.CleanupOldReservedIds();

            // Assigning DbUser pushes the new ObjectId into DataDAO and MetaDAO before InitSession
            // runs.
            DbUser = dbUser;
            if (DbUser.UserType != ZentafenUserType.NewUser)
            {
                SessionState = SessionState.LoggedIn;
                ((DbFacade)DbFacade).InitSession(DbUser.UserType == ZentafenUserType.Administrator ? true : false, DbUser.Name, DbUser.ObjectId, DeleteFilterDefaultValue);
                // Cleanup runs again after InitSession for the new user's own reservations.
                DbFacade.DataDAO.PublicIdManager.CleanupMyReservedIds(DbUser.ObjectId, null);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// The clone repeats the login of this session; a closed or kernel session yields an unlogged
    /// clone. CreateNewSession may return null, which is then returned.
    /// </summary>
    public override IDbSession CloneSession(IMessageService messageBoxService)
    {
        // The clone gets its own connection, built with the application name CloneSession.
        var newSession = CreateNewSession(messageBoxService, IdfFile, "CloneSession", false);
        if (SessionState == SessionState.New)
        {
            newSession?.IntrasisGuestLogin();
        }
        else if (SessionState == SessionState.LoggedIn)
        {
            // Logs the clone in with the current user's stored signature and password. A failed
            // login is not reported, so the clone can come back in state New.
            newSession?.IntrasisLogin(DbUser.Signature, DbUser.Pwd);
        }
        return newSession;
    }

    /// <summary>
    /// Same logic as the other CloneSession, except that the clone uses the given flush mode and no
    /// application name.
    /// </summary>
    public override IDbSession CloneSession(IMessageService messageBoxService, SessionFlushMode flushMode)
    {
        var newSession = CreateNewSession(messageBoxService, IdfFile, flushMode);
        if (SessionState == SessionState.New)
        {
            newSession?.IntrasisGuestLogin();
        }
        else if (SessionState == SessionState.LoggedIn)
        {
            newSession?.IntrasisLogin(DbUser.Signature, DbUser.Pwd);
        }
        return newSession;
    }

    /// <summary>
    /// Creates an import-mode clone. A guest session (New) throws, while a KernelSession or Closed
    /// session yields an import clone without a login.
    /// </summary>
    public override IDbSession CloneToImportSession(IMessageService messageBoxService)
    {
        var newSession = CreateNewSession(messageBoxService, IdfFile, "ImportCloneSession", true);
        if (SessionState == SessionState.New)
        {
            throw new ApplicationException("Cant Import with Guest login!");
        }
        else if (SessionState == SessionState.LoggedIn)
        {
            newSession?.IntrasisLogin(DbUser.Signature, DbUser.Pwd);
        }
        return newSession;
    }

    /// <summary>
    /// Connects a DbManager with the given server credentials and returns the export's result. On
    /// failure, the exception message is logged and returned in place of that result.
    /// </summary>
    public override string ExportMetadata(string targetDirectory, string fileName, string pgUser, string pgPassword)
    {
        try
        {
            var csb = IdfFile.BuildConnectionString(pgUser, pgPassword, null);
            DbManager dbManager = new(csb);

            return dbManager.ExportMetadataTemplate(targetDirectory, fileName);
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.Message);
            return ex.Message;
        }
    }
    /// <summary>
    /// Takes the connection string, database name and parent folder of the site path from the
    /// IdfFile, then delegates; the log line writes pwd in place of the password.
    /// </summary>
    public static bool DeleteDatabaseAndFiles(IdfFile idfFile, string pgUser, string pgPassword, bool deleteFiles, out bool dbDeleted, out bool tablespaceDeleted, out string errorMessage)
    {
        Kernel32.DebugLog($"DbSession.DeleteDatabaseAndFiles(\"{idfFile.Database}\", \"{pgUser}\", pwd, {deleteFiles})");
        return DeleteDatabaseAndFiles(idfFile.BuildConnectionString(pgUser, pgPassword, null), idfFile.Database, Directory.GetParent(idfFile.SitePath).FullName, deleteFiles, out dbDeleted, out tablespaceDeleted, out errorMessage);
    }

    /// <summary>
    /// All out values start as false or null, so the early return leaves them defined. The folder
    /// is looked up first under the name from MakeValidDirectoryName, then under the raw database
    /// name. Example: if the cleaned name differs and only the raw-name folder exists, dirName
    /// becomes dbName and that folder is passed to DbManager.
    /// </summary>
    public static bool DeleteDatabaseAndFiles(string connectionString, string dbName, string targetDirectory, bool deleteFiles, out bool dbDeleted, out bool tablespaceDeleted, out string errorMessage)
    {
        dbDeleted = false;
        tablespaceDeleted = false;
        errorMessage = null;

        DbManager dbManager = new(connectionString);
        string dirName = Utils.MakeValidDirectoryName(dbName);
        DirectoryInfo di = new(Path.Combine(targetDirectory, dirName));
        if (!di.Exists)
        {
            Kernel32.DebugLog("DeleteDatabaseAndFiles() The targetDirectory " + di.FullName + " does not exist!");
            di = new DirectoryInfo(Path.Combine(targetDirectory, dbName));
            if (!di.Exists)
            {
                errorMessage = "DeleteDatabaseAndFiles() The targetDirectory " + di.FullName + " does not exist!";
                return false;
            }
            dirName = dbName;
        }
        return dbManager.DeleteDatabaseAndFiles(dirName, di.FullName, deleteFiles, out dbDeleted, out tablespaceDeleted, out errorMessage);
    }

    /// <summary>
    /// Rebuilds the map from built-in system ids (keys, taken from SystemDefinitions constants) to
    /// this database's MetaIds (values). The map is written through DbManager, SysDefs is reloaded,
    /// and the map is returned. Any exception is logged and rethrown.
    /// </summary>
    public SortedList<int, int> UpdateSystDefs(IDataReader reader)
    {
        var dbManager = new DbManager(IdfFile.BuildConnectionString(null, null, null));
        try
        {
            var slSysDefMapping = new SortedList<int, int>();
            var slSysDefOldMetaIds = new SortedList<int, string>();
            // A null reader is allowed. Otherwise it is read to the end and closed here, and a
            // repeated MetaId makes SortedList.Add throw.
            if (reader != null)
            {
                while (reader.Read())
                {
                    int metaId = Convert.ToInt32(reader["MetaId"]);
                    string name = Convert.ToString(reader["Name"]);
                    slSysDefOldMetaIds.Add(metaId, name.TrimEnd());
                }
                reader.Close();
            }

            // get all system definitions
            var dicNonClassSystemAttributes = GetDefaultSystemAttributes();

            // The system class is fetched by the built-in id itself, not through
            // SysDefs.GetMetaId.
            var objSystemObjectClass = DbFacade.Get<ObjectDef>(SystemDefinitions.ClassSystemMetaId);

            if (objSystemObjectClass != null)
            {
                foreach (var attributeMember in objSystemObjectClass.AttributeMembers)
                {
                    // Lowercased to match the keys of GetDefaultSystemAttributes; names missing
                    // from the table are only logged.
                    string cmpName = attributeMember.AttributeDef.Definition.Name.ToLower();
                    if (dicNonClassSystemAttributes.ContainsKey(cmpName))
                    {
                        var m = dicNonClassSystemAttributes[cmpName];
                        // Add throws if this system id is already mapped, unlike AddMetaIdMapping.
                        slSysDefMapping.Add(m, attributeMember.AttributeDef.MetaId);
                    }
                    else
                    {
                        Kernel32.DebugLog("Unknown System attributeDef: {0}", attributeMember.AttributeDef.Label);
                    }
                }
            }

            // get all definitions
            var lstDefinitionEntities = DbFacade.ListEntitiesOfType<Definition>();

            // iterate through all definitions to find the ones that are system defined and not already inserted;
            foreach (var definition in lstDefinitionEntities)
            {
                // file ids and hence metaIds has most likely changed in a new version
                if (string.Compare(definition.Name, SystemDefinitions.AttributeFileName, true, CultureInfo.CurrentCulture) == 0)
                {
                    // These name matches ignore case and use TryAdd, so a mapping set earlier for
                    // the same system id is kept.
                    AddMetaIdMapping(SystemDefinitions.AttributeFileNameMetaId, definition.MetaId, ref slSysDefMapping);
                }
                else if (string.Compare(definition.Name, SystemDefinitions.AttributePath, true, CultureInfo.CurrentCulture) == 0)
                {
                    AddMetaIdMapping(SystemDefinitions.AttributePathMetaId, definition.MetaId, ref slSysDefMapping);
                }
                else if (string.Compare(definition.Name, SystemDefinitions.AttributeRMSError, true, CultureInfo.CurrentCulture) == 0)
                {
                    AddMetaIdMapping(SystemDefinitions.AttributeRMSErrorMetaId, definition.MetaId, ref slSysDefMapping);
                }
                else if (string.Compare(definition.Name, SystemDefinitions.AttributeSurveyDate, true, CultureInfo.CurrentCulture) == 0)
                {
                    AddMetaIdMapping(SystemDefinitions.AttributeSurveyDateMetaId, definition.MetaId, ref slSysDefMapping);
                }
                else if (string.Compare(definition.Name, SystemDefinitions.AttributeSurveyTime, true, CultureInfo.CurrentCulture) == 0)
                {
                    AddMetaIdMapping(SystemDefinitions.AttributeSurveyTimeMetaId, definition.MetaId, ref slSysDefMapping);
                }
                else if (string.Compare(definition.Name, SystemDefinitions.ClassImportFile, true, CultureInfo.CurrentCulture) == 0)
                {
                    // ClassImportFile uses Add, so a second definition with this name throws out
                    // of the method.
                    slSysDefMapping.Add(SystemDefinitions.ClassImportFileMetaId, definition.MetaId);
                }
                else if ((definition.ObjectDefs.Count > 0) && (definition.ObjectDefs[0].MetaId == SystemDefinitions.ClassSystemMetaId))
                {
                    if (dicNonClassSystemAttributes.ContainsKey(definition.Name.ToLower()))
                    {
                        slSysDefMapping.Add(dicNonClassSystemAttributes[definition.Name.ToLower()], definition.MetaId);
                    }
                }
                else if (definition.ObjectDefs.Count > 0)
                {
                    bool bPwd = false;
                    bool bGrp = false;
                    bool bSgn = false;
                    bool bStg = false;
                    bool bSit = false;
                    foreach (var attributeMember in definition.ObjectDefs[0].AttributeMembers.Where(attrMember => attrMember.AttributeDef.Definition.IsSystemDefinition))
                    {
                        if (attributeMember.AttributeDef.MetaId == SystemDefinitions.AttributeUsernameMetaId)
                        {
                            bSgn = true;
                        }
                        else if (attributeMember.AttributeDef.MetaId == SystemDefinitions.AttributePasswordMetaId)
                        {
                            bPwd = true;
                        }
                        else if (attributeMember.AttributeDef.MetaId == SystemDefinitions.AttributeGroupMetaId)
                        {
                            bGrp = true;
                        }
                        else if (attributeMember.AttributeDef.MetaId == SystemDefinitions.AttributeCoordinateSystemMetaId)
                        {
                            bStg = true;
                        }
                        else if (attributeMember.AttributeDef.MetaId == SystemDefinitions.AttributeSiteIdMetaId)
                        {
                            bSit = true;
                        }
                    }
                    if (bPwd && bGrp && bSgn)
                    {
                        // A second staff-class match is logged and ignored instead of ending the
                        // update.
                        try
                        {
                            slSysDefMapping.Add(SystemDefinitions.ClassStaffMetaId, definition.MetaId);
                        }
                        catch (Exception ex)
                        {
                            Kernel32.DebugLog(ex.ToString());
                        }
                    }
                    else
                    {
                        if (bStg)
                        {
                            // Unlike the staff case, a second match for the system or site class
                            // throws out of the method.
                            slSysDefMapping.Add(SystemDefinitions.ClassSystemMetaId, definition.MetaId);
                        }
                        else if (bSit)
                        {
                            slSysDefMapping.Add(SystemDefinitions.ClassSiteMetaId, definition.MetaId);
                        }
                    }
                }
            }

            // system defined definitions that are not connected to any object class
            foreach (Definition sysDef in lstDefinitionEntities.Where(sysDef => sysDef.IsSystemDefinition))
            {
                bool bfound = false;
                foreach (int k in slSysDefMapping.Keys)
                {
                    if (k == sysDef.MetaId)
                    {
                        bfound = true;
                        break;
                    }
                }
                if (!bfound)
                {
                    slSysDefMapping.Add(sysDef.MetaId, sysDef.MetaId);
                }
            }

            // alla metaids som inte finns i listan läggs till utifrån default
            DbFacade.SysDefs.AddExisting(slSysDefMapping);
            // Writes the map first, then reloads SysDefs so the in-memory definitions match what
            // was stored.
            dbManager.InsertSystDefs(slSysDefMapping);
            DbFacade.SysDefs.ReLoad();

            return slSysDefMapping;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog("Exception in UpdateSystDefs(): {0}", ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Adds a system id to metadataId mapping unless the system id is already mapped
    /// </summary>
    static private void AddMetaIdMapping(int systemId, int metaId, ref SortedList<int, int> slSysDefMapping)
    {
        // TryAdd returns false for a key already present, and that result is discarded.
        slSysDefMapping.TryAdd(systemId, metaId);
    }

    /// <summary>
    /// Adds the metadata template attribute to the system class if it is missing. All steps run in
    /// one ReadCommitted transaction that is rolled back and rethrown on any exception.
    /// </summary>
    public void AddMissingAttributesToSystem(int versionReferenceId)
    {
        IDbTransaction tx = DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
        try
        {
            var versionReference = DbFacade.Get<VersionReference>(versionReferenceId);
            var classSystemMetaId = DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassSystemMetaId);

            var dbManager = new DbManager(IdfFile.BuildConnectionString(null, null, null));
            MetadataTemplateLanguage language;
            // The language is taken from the stored name of the site class definition: the English
            // name selects ENG, and any other name or no row selects SWE.
            var datatypeName = dbManager.ExecuteScalar(@"SELECT ""Name"" FROM ""Definition"" WHERE ""MetaId"" = {0}", new object[] { SystemDefinitions.ClassSiteMetaId }) as string;
            if ((datatypeName != null) && (string.Equals(datatypeName, SystemDefinitions.ClassSite, StringComparison.CurrentCultureIgnoreCase)))
            {
                language = MetadataTemplateLanguage.ENG;
            }
            else
            {
                language = MetadataTemplateLanguage.SWE;
            }

            var objectDef = DbFacade.Get<ObjectDef>(classSystemMetaId);
            var metadataTemplateAttrName = language == MetadataTemplateLanguage.ENG ? SystemDefinitions.AttributeMetadatatemplate : SystemDefinitions.AttributeMetadatatemplate_SWE;
            var bMetadataTemplateAttrFound = false;
            // The loop only records whether any member already has that name, ignoring case.
            foreach (var attributeMember in objectDef.AttributeMembers.Where(attrMember => string.Equals(attrMember.AttributeDef.Definition.Name, metadataTemplateAttrName, StringComparison.CurrentCultureIgnoreCase)))
            {
                bMetadataTemplateAttrFound = true;
            }
            if (!bMetadataTemplateAttrFound)
            {
                // The new attribute is connected to the system class. If a system-class object
                // exists, the first one gets the version-unknown text as its value.
                var newAttrDef = DbFacade.MetaDAO.CreateAttributeDef(metadataTemplateAttrName, metadataTemplateAttrName, versionReference);
                objectDef.ConnectAttributeDef(newAttrDef as AttributeDef, true);
                var lstEntities = DbFacade.ListEntitiesOfTypeByValue<Object>("ClassId", classSystemMetaId);
                if (lstEntities.Count > 0)
                {
                    var systemObject = lstEntities[0];
                    DbFacade.DataDAO.SetAttributeValue(systemObject, newAttrDef.MetaId, Strings.MetadataTemplateVersionUnknown);
                }
            }
            // Commit only after the attribute and its value are both in place.
            tx.Commit();
        }
        catch (Exception ex)
        {
            tx.Rollback();
            Kernel32.DebugLog("Exception in AddNewAttribute(): {0}", ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Builds a space-separated GDAL/OGR PostgreSQL string from the open connection's settings.
    /// Example: host db, port 5432, database site1, user u and password pw give "PG:host=db
    /// port=5432 dbname=site1 user=u password=pw".
    /// </summary>
    public override string OgrConnectionString()
    {
        NpgsqlConnectionStringBuilder csBuilder = new(_connection.ConnectionString)
        {
            PersistSecurityInfo = true
        };

        List<string> parts = new()
        {
            "PG:host=" + csBuilder.Host,
            $"port={csBuilder.Port}",
            "dbname=" + csBuilder.Database,
            "user=" + csBuilder.Username,
            "password=" + csBuilder.Password
        };
        return string.Join(" ", parts.ToArray());
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Maps lowercased system attribute names to built-in ids. The English and Swedish metadata
    /// template names map to the same id, so either one is recognised in UpdateSystDefs.
    /// </summary>
    private SortedList<string, int> GetDefaultSystemAttributes()
    {
        return new SortedList<string, int>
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
            { SystemDefinitions.AttributeFileName.ToLower(), SystemDefinitions.AttributeFileNameMetaId }
        };
    }

    /// <summary>
    /// Returns false only when the session is null, has no facade or is Closed. It returns true
    /// when every check passes, and throws NotSupportedException at the first mismatch, after
    /// logging.
    /// </summary>
    private static bool ValidateDatabase(IDbSession session)
    {
        try
        {
            if (session?.DbFacade == null || session.SessionState == SessionState.Closed)
            {
                return false;
            }

            IObject globalTar = session.DbFacade.GetSiteObject();
            if (globalTar == null)
            {
                throw new NotSupportedException("Database does not contain an Object with PublicId 0 (database).");
            }

            // Either of the two class names is accepted for the site object.
            if (globalTar.Class.Name != "Undersökning" && globalTar.Class.Name != "Site")
            {
                throw new NotSupportedException("Database site object is not of the class Site.");
            }

            // Exactly one event with EventId 1 must exist, with the description Create Database,
            // and its ObjectId must resolve to an object.
            var lstEvents = session.DbFacade.ListEntitiesOfTypeByValue<Event>("EventId", 1);
            if (lstEvents.Count != 1 || lstEvents[0].Description != "Create Database")
            {
                throw new NotSupportedException("Database does not contain an event for when the database was created.");
            }

            int eh = lstEvents[0].ObjectId;
            if (session.DbFacade.GetObjectByObjectId(eh) == null)
            {
                throw new NotSupportedException("Database does not have the staff object that created the database.");
            }

            // Required system definition names paired with the kind each must be. The RelationDef
            // entry is checked only for existence by name.
            var def = new SortedDictionary<string, Type>
            {
                { "JobFileName", typeof(AttributeDef) },
                { "JobFileType", typeof(AttributeDef) },
                { "Responsible", typeof(AttributeDef) },
                { "Method", typeof(AttributeDef) },
                { "RMSError", typeof(AttributeDef) },
                { "Date", typeof(AttributeDef) },
                { "Time", typeof(AttributeDef) },
                { "Note", typeof(AttributeDef) },
                { "Username", typeof(AttributeDef) },
                { "Password", typeof(AttributeDef) },
                { "Group", typeof(AttributeDef) },
                { "InvalidRMS", typeof(AttributeDef) },
                { "HighestRMS", typeof(AttributeDef) },
                { "MinX", typeof(AttributeDef) },
                { "MinY", typeof(AttributeDef) },
                { "MaxX", typeof(AttributeDef) },
                { "MaxY", typeof(AttributeDef) },
                { "DefaultFileType", typeof(AttributeDef) },
                { "OffsetX", typeof(AttributeDef) },
                { "OffsetY", typeof(AttributeDef) },
                { "ReductionX", typeof(AttributeDef) },
                { "ReductionY", typeof(AttributeDef) },
                { "ReservedID", typeof(AttributeDef) },
                { "Identity", typeof(AttributeDef) },
                { "TechnologyID", typeof(AttributeDef) },
                { "SquareUnit X", typeof(AttributeDef) },
                { "SquareUnit Y", typeof(AttributeDef) },
                { "SquareSize Type", typeof(AttributeDef) },
                { "SquareUnit Type", typeof(AttributeDef) },
                { "UnitName", typeof(AttributeDef) },
                { "FileName", typeof(AttributeDef) },
                { "Image", typeof(AttributeDef) },
                { "User", typeof(AlternativeDef) },
                { "Administrator", typeof(AlternativeDef) },
                { "Digitalize", typeof(AlternativeDef) },
                { "CoordinateSystem", typeof(AttributeDef) },
                { "HeightSystem", typeof(AttributeDef) },
                { "ReservedMeasureId", typeof(AttributeDef) },
                { "SquareSize", typeof(AttributeDef) },
                { "Size 1", typeof(AlternativeDef) },
                { "Size 2", typeof(AlternativeDef) },
                { "Size 4", typeof(AlternativeDef) },
                { "Size 0,5", typeof(AlternativeDef) },
                { "Size 0,25", typeof(AlternativeDef) },
                { "Totalstation", typeof(AlternativeDef) },
                { "Gps", typeof(AlternativeDef) },
                { "Dgps", typeof(AlternativeDef) },
                { "Other", typeof(AlternativeDef) },
                { "Create/Created by", typeof(RelationDef) },
                { "System", typeof(InfoGroupDef) },
                { "Object", typeof(InfoGroupDef) },
                { "Observation", typeof(InfoGroupDef) },
                { "Description", typeof(InfoGroupDef) },
                { "Path", typeof(AttributeDef) }
            };

            var mdef = new List<int>();
            var mdad = new List<int>();
            var mdig = new List<int>();
            // Loads the definitions whose IsSystemDefinition column equals -1 as a short; names
            // are then matched exactly, including case.
            var lstSysDef = session.DbFacade.ListEntitiesOfTypeByValue<Definition>("IsSystemDefinition", (short)-1);
            foreach (KeyValuePair<string, Type> valueTuple in def)
            {
                try
                {
                    // Single throws both when the name is absent and when it occurs more than
                    // once, and the catch reports either case as a missing definition.
                    var objDef = lstSysDef.Single(x => x.Name == valueTuple.Key);
                    if (valueTuple.Value == typeof(AttributeDef))
                    {
                        mdef.Add(objDef.MetaId);
                    }
                    else if (valueTuple.Value == typeof(AlternativeDef))
                    {
                        mdad.Add(objDef.MetaId);
                    }
                    else if (valueTuple.Value == typeof(InfoGroupDef))
                    {
                        mdig.Add(objDef.MetaId);
                    }
                }
                catch
                {
                    throw new NotSupportedException("Database does not contain a definition for ''" + valueTuple.Key + "''");
                }
            }

            // Each collected MetaId must have exactly one entity of the matching kind; zero or
            // several both fail.
            foreach (int metaId in mdef)
            {
                if (session.DbFacade.ListEntitiesOfTypeByValue<AttributeDef>("MetaId", metaId).Count != 1)
                {
                    throw new NotSupportedException("Database Definition with MetaId ''" + metaId.ToString() + "'' does not define an Attribute.");
                }
            }
            foreach (int metaId in mdad)
            {
                if (session.DbFacade.ListEntitiesOfTypeByValue<AlternativeDef>("MetaId", metaId).Count != 1)
                {
                    throw new NotSupportedException("Database Definition with MetaId ''" + metaId.ToString() + "'' does not define an Alternative.");
                }
            }
            foreach (int metaId in mdig)
            {
                if (session.DbFacade.ListEntitiesOfTypeByValue<InfoGroupDef>("MetaId", metaId).Count != 1)
                {
                    throw new NotSupportedException("Database Definition with MetaId ''" + metaId.ToString() + "'' does not define an InfoGroup.");
                }
            }

            return true;
        }
        catch (Exception e)
        {
            // Logged before rethrowing, so the caller still gets the original
            // NotSupportedException.
            Kernel32.DebugLog(e.ToString());
            throw;
        }
    }
    #endregion

    /// <summary>
    /// The explicit interface member returns the same backing field as the DbUser property.
    /// </summary>
    IDbUser IDbSession.DbUser => _dbUser;

    /// <summary>
    /// Both factories return new instances from parameterless constructors, typed as the session's
    /// interface types.
    /// </summary>
    public override IClassDef MakeEmptyClassDef()
    {
        return new ClassDef();
    }

    public override ISubClassDef MakeEmptySubClassDef()
    {
        return new SubClassDef();
    }
}
