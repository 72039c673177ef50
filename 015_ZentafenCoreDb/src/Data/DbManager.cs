/*
 * Creates, fills and upgrades PostgreSQL databases and copies metadata template tables between a
 * database and a template file. CreateNewDb runs the full path: it builds the directory and an
 * optional tablespace, creates the database, seeds sequence counters, imports a new- or old-format
 * template, resets the counters from the imported rows, installs server functions and writes the
 * Idf file. It then opens a session and fills in the site, primary user and database objects in
 * one transaction. New-format import runs the template's DDL scripts in a fixed order around a row
 * load that receives this manager, and the internal WriteXxxTable methods each copy one table from
 * an IDataReader. Old-format import runs pg_restore per table instead. All work uses the
 * connection, connection-string builder and Database property held by DbManagerBase.
 */
using Zentafen.SystemUtils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using Zentafen.Db.Common.Data;
using Zentafen.Db.Common.Entities;
using Zentafen.Db.Common.Properties;
using NHibernate;
using Npgsql;
using NpgsqlTypes;

namespace Zentafen.Db.Common.Data;

using DbTransaction = System.Data.Common.DbTransaction;

/// <summary>
/// Adds database creation, template import and export, model upgrade and per-table bulk inserts to
/// DbManagerBase. It uses the base members _connection, _connectionStringBuilder, Database,
/// ExecuteNonQuery, ExecuteReader and ListTables throughout.
/// </summary>
public class DbManager : DbManagerBase
{
  #region Constants
  /// <summary>
  /// These statements use Npgsql colon-prefixed named parameters. All of them except
  /// InsertAttributeMember list no target columns, so each VALUES list has to follow the column
  /// order that the template's create-tables script gives the table.
  /// </summary>
  internal const string InsertSysDefs = "INSERT INTO \"SysDefs\" VALUES(:systemId, :metaId);";

  internal const string InsertDefinition =
    "INSERT INTO \"Definition\" VALUES(:metaId, :verRefId, :name, :description, :toolTip, :help, :externalId, :isSysDef);";

  internal const string InsertAttributeDef =
    "INSERT INTO \"AttributeDef\" VALUES(:metaId, :label, :multipleAllowed, :freeValueAllowed, :notNull, :dataType, :unit, :length);";

  internal const string InsertClassDef =
    "INSERT INTO \"ClassDef\" VALUES(:metaId, :canAddSubclass, :specRegIsActive, :infoGroupDefId, :isUserEditable, :getHighId, :showAsObjInfo, :subClassDesignatorId, :classOrder);";

  internal const string InsertSubClassDef = "INSERT INTO \"SubClassDef\" VALUES(:metaId, :classId);";

  internal const string InsertObjectDef =
    "INSERT INTO \"ObjectDef\" VALUES(:metaId, :code, :publicId, :color, :canAddAttribute, :isVisible);";

  /// <summary>
  /// This is the only insert that names its columns, so the physical column order of
  /// AttributeMember does not have to match this parameter order.
  /// </summary>
  internal const string InsertAttributeMember =
    "INSERT INTO \"AttributeMember\" (\"AttributeMemberId\", \"ObjectDefId\", \"AttributeDefId\", \"AttributeOrder\", \"IsVisible\", \"DefaultValue\", \"ControlAttributeId\") VALUES(:attributeMemberId, :objectDefId, :attributeDefId, :attributeOrder, :isVisible, :defaultValue, :controlAttributeId);";

  internal const string InsertInfoGroupDef = "INSERT INTO \"InfoGroupDef\" VALUES(:metaId, :isVisible, :infoGroupOrder);";

  /// <summary>
  /// SymbolId comes before MetaId here, so SymbolDef's own key is its first column, unlike the
  /// MetaId-first definition tables.
  /// </summary>
  internal const string InsertSymbolDef =
    "INSERT INTO \"SymbolDef\" VALUES(:symbolId, :metaId, :classId, :geoDefId, :code, :font, :iconReference, :symbolSize, :symbolIndex, :color, :type, :borderWidth, :borderColor, :offsetX, :offsetY);";

  internal const string InsertAlternativeDef = "INSERT INTO \"AlternativeDef\" VALUES(:metaId, :attributeDefId, :value);";

  /// <summary>
  /// The member's own id sits fourth and the two reference ids sit first and last, which follows
  /// AlternativeMember's column order rather than a key-first layout.
  /// </summary>
  internal const string InsertAlternativeMember =
    "INSERT INTO \"AlternativeMember\" VALUES(:alternativeDefId, :selectionId, :isVisible, :alternativeMemberId, :attributeMemberId);";

  internal const string InsertVersionReference =
    "INSERT INTO \"VersionReference\" VALUES(:versionReferenceId, :name, :description, :type);";

  internal const string InsertGeoObjectRule = "INSERT INTO \"GeoObjectRule\" VALUES(:geoObjDefId, :objectDefId);";

  internal const string InsertGeoObjectDef = "INSERT INTO \"GeoObjectDef\" VALUES(:metaId, :code, :type, :isVisible);";

  internal const string InsertRelationDef = "INSERT INTO \"RelationDef\" VALUES(:metaId, :parentText, :childText, :equal, :relationTypeDefId);";

  internal const string InsertRelationRule = "INSERT INTO \"RelationRule\" VALUES(:metaId, :parentId, :childId, :isVisible, :relCode);";

  internal const string InsertRelationTypeDef = "INSERT INTO \"RelationTypeDef\" VALUES(:metaId, :label);";

  #endregion

  #region Constructor

  /// <summary>
  /// Both constructors only hand the connection string or an existing connection to DbManagerBase.
  /// </summary>
  public DbManager(string connectionString) : base(connectionString)
  {
  }

  public DbManager(ReliableNpgsqlConnection connection) : base(connection)
  {
  }

  #endregion

  #region Public methods

  /// <summary>
  /// Getting the connection string to the database that is okay for OGR access.
  /// Some notes gathered from the debugging. The host part seem to never be used.
  /// The dbname part is mandatory.
  /// The user and password is taken from the environment if not part of the opening connection string.
  /// </summary>
  public string OgrConnectionString()
  {
    // The builder is a local copy parsed from the live connection's string, and the flag is set
    // only on this copy.
    NpgsqlConnectionStringBuilder b = new(_connection.ConnectionString);
    b.PersistSecurityInfo = true;
    List<string> l = [];
    // The parts are joined with single spaces into OGR's "PG:" form. For example, host db1, port
    // 5432 and database site give "PG:host=db1 port=5432 dbname=site user=… password=…". Values go
    // in unquoted exactly as the builder returns them.
    l.Add("PG:host=" + b.Host);
    l.Add($"port={b.Port}");
    l.Add("dbname=" + b.Database);
    l.Add("user=" + b.Username);
    l.Add("password=" + b.Password);
    return string.Join(" ", l.ToArray());
  }

  /// <summary>
  /// Returns the saved IdfFile. The session, if one was opened, and this manager's connection are
  /// closed both on success and before any exception is rethrown, so callers get a finished file or
  /// an exception and never a half-open manager.
  /// </summary>
  public IdfFile CreateNewDb(IDbSessionFactory sessionFactory, string targetDirectory, string id,
                             string name, string dbName, string primaryUser, string signature, string password,
                             int coordinateSystemSrid, int heightSystemSrid, object objTemplate)
  {
    // The template arrives untyped, and the two casts choose the import format. Any other type,
    // including null, makes both casts null and stops the method before anything is created on
    // disk or on the server.
    MetadataTemplate template = objTemplate as MetadataTemplate;
    OldMetadataTemplate oldTemplate = objTemplate as OldMetadataTemplate;
    if (template == null && oldTemplate == null)
    {
      throw new ApplicationException("Unsupported template format!");
    }
    // The sanitized name is used for the directory, the tablespace and the database alike, so all
    // three share one name even when the caller's name contained characters a directory cannot
    // hold.
    dbName = UtilFunctions.MakeValidDirectoryName(dbName);
    // The database gets its own folder under targetDirectory. It is created only when missing, so
    // an existing folder with the same name is reused as is.
    DirectoryInfo d = new(Path.Combine(targetDirectory, dbName));
    if (!d.Exists)
    {
      d.Create();
    }
    IdfFile idfFile;
    IDbSession session = null;
    try
    {
      DirectoryInfo fixedDirectory;
      CreateFolderTree(d.FullName, out fixedDirectory);
      string tablespaceDir = d.FullName;
      string tablespace = dbName;
      // Without user tablespaces the database goes to the server default. With them, the
      // tablespace sits inside the database folder, which must be reachable as a local path on the
      // server.
      if (Functions.UseUserTablespaces())
      {
        // A path starting with two backslashes is a UNC share, and the server needs its own local
        // path for the tablespace. If the translation returns empty, the exception thrown inside
        // the try is caught by the catch below and wrapped again. The final message therefore
        // reads "Could not translate … with error: Could not translate …".
        if (tablespaceDir.StartsWith("\\\\"))
        {
          // Database is on a remote system so we need the local path for the database tablespace
          try
          {
            string localDir = GetLocalDatabaseDirectoryFromUnc(tablespaceDir);
            if (String.IsNullOrEmpty(localDir))
            {
              throw new Exception("Could not translate directory '" + targetDirectory + "' into a local path. Databases can only be stored on physical disks on the actual server.");
            }
            tablespaceDir = localDir;
          }
          catch (Exception e)
          {
            throw new Exception("Could not translate directory '" + targetDirectory +
                                "' into a local pathwith error: " + e.Message);
          }
        }
        // The tablespace is named after the database and placed in System\Database under the
        // database folder. For example, D:\Data with dbName Site1 gives
        // D:\Data\Site1\System\Database.
        CreateTableSpace(dbName, Path.Combine(tablespaceDir, "System", "Database"));
      }
      else
      {
        // A null tablespace tells CreateDatabase to use the server default location.
        tablespace = null;
      }
      CreateDatabase(dbName, tablespace, true);
      // From here on Database names the new database. The old-format import's pg_restore call
      // reads this property as its -d target.
      Database = dbName;
      // Every sequence starts at 1 so it exists while the template loads. After the load each
      // value is replaced from the imported rows. SortedList.Add throws on a duplicate key, so the
      // two sequences added after the import must not also be seeded here.
      SortedList<string, int> counters = new();
      counters.Add("definition_metaid_seq", 1);
      counters.Add("attribute_attributeid_seq", 1);
      counters.Add("attributevalue_attributevalueid_seq", 1);
      counters.Add("event_eventid_seq", 1);
      counters.Add("historicgeoobject_id_seq", 1);
      counters.Add("object_objectid_seq", 1);
      counters.Add("symbolid_seq", 1);
      counters.Add("versionreference_id_seq", 1);
      counters.Add("graduatesymboldef_id_seq", 1);
      // The sequences are created before the template runs, and the counter dictionary is reused
      // after the import to move them past the ids the template brought in.
      AddCounters(counters);
      if (template != null)
      {
        ImportMetadataTemplate(template);
      }
      else if (oldTemplate != null)
      {
        ImportOldMetadataTemplate(oldTemplate);
      }
      // Get last counter values
      counters["definition_metaid_seq"] = GetCounterStartValue("Definition", "MetaId");
      counters["attribute_attributeid_seq"] = GetCounterStartValue("Attribute", "AttributeId");
      // These two sequences are only created now, at their final start values, instead of being
      // seeded at 1 first.
      counters.Add("attributememberid_seq", GetCounterStartValue("AttributeMember", "AttributeMemberId"));
      counters.Add("alternativememberid_seq", GetCounterStartValue("AlternativeMember", "AlternativeMemberId"));
      counters["attributevalue_attributevalueid_seq"] = GetCounterStartValue("AttributeValue", "AttributeValueId");
      counters["event_eventid_seq"] = GetCounterStartValue("Event", "EventId");
      counters["historicgeoobject_id_seq"] = GetCounterStartValue("HistoricGeoObject", "Id");
      counters["object_objectid_seq"] = GetCounterStartValue("Object", "ObjectId");
      counters["symbolid_seq"] = GetCounterStartValue("SymbolDef", "SymbolId");
      counters["versionreference_id_seq"] = GetCounterStartValue("VersionReference", "VersionReferenceId");
      counters["graduatesymboldef_id_seq"] = GetCounterStartValue("GraduateSymbolDef", "Id");
      // Update to correct counters
      UpdateCounters(counters);
      // Server functions are installed only after the template's own functions script has run
      // during the import.
      CreatePublicIdFunctions();
      CreateConvertRtfFunctions();
      CreateMakeRasterFunction();
      // The Idf file is written before the session opens, because the session is opened from that
      // file.
      idfFile = IdfFile.CreateAndSave(targetDirectory, name, dbName, id, _connectionStringBuilder,
                                      _connection.PostgreSqlVersion);
      // The database name is passed here, whereas UpdateDatabaseModel passes null for an existing
      // database.
      CreateUserAndGrantDatabaseAccess(dbName);
      session = sessionFactory.OpenIdfFileForDbInitialization(idfFile);
      // The system definitions are loaded before the transaction because GetMetaId below resolves
      // the admin alternative through them.
      session.DbFacade.SysDefs.Load();
      // All site, user and database attribute writes share one ReadCommitted transaction. A
      // failure in any of them rolls back every write, and the outer catch then closes the session
      // and connection before rethrowing.
      using (IDbTransaction tx = session.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted))
      {
        try
        {
          IDataDAO dataDAO = session.DbFacade.DataDAO;
          // The three objects that the attribute values below are written onto are returned
          // through out parameters.
          dataDAO.CreateNewDatabaseObjects(out IObject objSite, out IObject objUser, out IObject objDatabase);
          IObject site = objSite;
          IObject user = objUser;
          IObject database = objDatabase;
          // Site information
          site.Name = name;
          dataDAO.SetAttributeValue(site, SystemDefinitions.AttributeSiteIdMetaId, id, AttributeHandling.Replace);
          // Primary user
          IAlternativeDef altDef =
            session.DbFacade.Get<IAlternativeDef>(session.DbFacade.SysDefs.GetMetaId(SystemDefinitions
                                                                                        .AlternativeAdminMetaId));
          user.Name = primaryUser;
          // The username, password and group use AttributeHandling.Secure, while every other value
          // in this transaction uses Replace.
          dataDAO.SetAttributeValue(user,
                                    SystemDefinitions
                                      .AttributeUsernameMetaId,
                                    signature,
                                    AttributeHandling.
                                      Secure);
          dataDAO.SetAttributeValue(user,
                                    SystemDefinitions.
                                      AttributePasswordMetaId, password,
                                    AttributeHandling.
                                      Secure);
          dataDAO.SetAttributeValue(user,
                                    SystemDefinitions.
                                      AttributeGroupMetaId,
                                    altDef.Value,
                                    AttributeHandling.
                                      Secure);
          // The caller's SRIDs are stored unchanged as the database's coordinate and height
          // systems.
          dataDAO.SetAttributeValue(database,
                                    SystemDefinitions.AttributeCoordinateSystemMetaId, coordinateSystemSrid,
                                    AttributeHandling.Replace);
          dataDAO.SetAttributeValue(database,
                                    SystemDefinitions.AttributeHeightSystemMetaId, heightSystemSrid,
                                    AttributeHandling.Replace);
          // The two RMS limits and the two offsets are fixed literals that every new database
          // starts with, whatever template was imported.
          dataDAO.SetAttributeValue(database,
                                    SystemDefinitions.AttributeInvalidRMSMetaId, 0.05,
                                    AttributeHandling.Replace);
          dataDAO.SetAttributeValue(database,
                                    SystemDefinitions.AttributeHighestRMSMetaId, 0.03,
                                    AttributeHandling.Replace);
          dataDAO.SetAttributeValue(database,
                                    SystemDefinitions.AttributeOffsetXMetaId, 0.0,
                                    AttributeHandling.Replace);
          dataDAO.SetAttributeValue(database,
                                    SystemDefinitions.AttributeOffsetYMetaId, 0.0,
                                    AttributeHandling.Replace);
          // The reserved id range is seeded from PublicIdManager's default lower and upper limits.
          dataDAO.SetAttributeValue(database,
                                    SystemDefinitions.AttributeReservedMeasureIdMetaId, PublicIdManager.DefaultLowerLimit,
                                    AttributeHandling.Replace);
          dataDAO.SetAttributeValue(database,
                                    SystemDefinitions.AttributeReservedIdMetaId, PublicIdManager.DefaultUpperLimit,
                                    AttributeHandling.Replace);
          tx.Commit();
        }
        catch (MissingAttributeException ex)
        {
          Kernel32.DebugLog("MissingAttributeException: {0}", ex);
          tx.Rollback();
          throw;
        }
        catch (Exception ex)
        {
          Kernel32.DebugLog(ex.ToString());
          tx.Rollback();
          throw;
        }
      }
    }
    catch (Exception ex)
    {
      Kernel32.DebugLog(ex.ToString());
      // The session is still null when the failure happens before OpenIdfFileForDbInitialization,
      // for example during directory, tablespace or template work.
      if (session != null)
      {
        session.Close(false);
      }
      Close();
      throw;
    }
    // Cleanup on success mirrors the failure path: the session is closed first, then this
    // manager's connection.
    session.Close(false);
    Close();
    return idfFile;
  }

  /// <summary>
  /// Creates only the directory, the optional tablespace and the database. It imports no template,
  /// creates no counters or functions and writes no Idf file.
  /// </summary>
  public void CreateEmptyDatabase(string targetDirectory, string dbName, MetadataTemplate template,
                                  bool remoteDb)
  {
    DirectoryInfo d = new(targetDirectory);
    if (!d.Exists)
    {
      d.Create();
    }
    string tablespace = null;
    if (Functions.UseUserTablespaces())
    {
      // Check for user profile directories being used
      string tablespaceDir;
      // The caller's remoteDb flag decides whether translation is needed, rather than the UNC
      // prefix check that CreateNewDb uses. An empty translation result is wrapped again by the
      // catch below.
      if (remoteDb)
      {
        // Database is on a remote system so we need the local path for the database tablespace
        try
        {
          string localDir = GetLocalDatabaseDirectoryFromUnc(targetDirectory);
          if (String.IsNullOrEmpty(localDir))
          {
            throw new Exception("Could not translate directory '" + targetDirectory + "' into a local path. Databases can only be stored on physical disks on the actual server.");
          }
          tablespaceDir = localDir;
        }
        catch (Exception e)
        {
          throw new Exception("Could not translate directory '" + targetDirectory +
                              "' into a local path with error: " + e.Message);
        }
      }
      else
      {
        // Local server
        tablespaceDir = targetDirectory;
      }
      // Here the tablespace goes directly in targetDirectory, not in a System\Database subfolder,
      // and it is named after the database.
      CreateTableSpace(dbName, tablespaceDir);
      tablespace = dbName;
    }
    CreateDatabase(dbName, tablespace, true);
  }

  /// <summary>
  /// Returns null on success and the logged exception text on failure, so callers must check the
  /// return value instead of catching.
  /// </summary>
  public string ExportMetadataTemplate(string targetDirectory, string fileName)
  {
    try
    {
      DirectoryInfo d = new(targetDirectory);
      if (!d.Exists)
      {
        d.Create();
      }
      string targetFile = Path.Combine(targetDirectory, fileName);
      // Any earlier template with this name is deleted, so the export always builds a new file
      // instead of adding to an old one.
      if (File.Exists(targetFile))
      {
        File.Delete(targetFile);
      }
      MetadataDataAccess dataAccess =
        new(Path.Combine(targetDirectory, fileName ?? "MetadataTemplate.db3"))
        { Encoding = "\"UTF-8\"" };
      // Tables are created first, then filled from this database, and then the SQL scripts and
      // key/value settings that ImportMetadataTemplate reads back later are stored.
      dataAccess.CreateTables();
      dataAccess.ExportMetadataTables(this);
      // The scripts are stored under fixed keys. SortedList enumerates them in key order
      // (CreateConstraints, CreateFunctions, CreateIndexes, CreatePrimaryKeys, CreateTables), so
      // the order they are run in has to come from the reader, not from this list.
      SortedList<string, string> allMetadataTableSql = new();
      allMetadataTableSql.Add("CreateTables", Resources.CreateTables);
      // Filter out One-to-Many relationship constraints and make primary key
      SortedList<string, int> nameFilter = new();
      nameFilter.Add("alternativemember_pkey", 0);
      nameFilter.Add("attributemember_pkey", 0);
      // The primary-key script is stored with the two matched ALTER TABLE pairs commented out, not
      // removed, so the template keeps the original text.
      allMetadataTableSql.Add("CreatePrimaryKeys",
                              FilterPrimaryKeyConstraints(Resources.AddPrimaryKeyConstraints, nameFilter));
      allMetadataTableSql.Add("CreateIndexes", Resources.CreateIndexes);
      // Filter out One-to-Many relationship constraints
      nameFilter = new SortedList<string, int>();
      // A new filter replaces the first one, so the constraints script drops only this foreign key
      // and keeps the two primary-key names.
      nameFilter.Add("fk_alternativemember_attributemember", 0);
      allMetadataTableSql.Add("CreateConstraints", FilterPrimaryKeyConstraints(Resources.AddConstraints, nameFilter));
      allMetadataTableSql.Add("CreateFunctions", Resources.CreateFunctions);
      dataAccess.AddSqlCommands(allMetadataTableSql);
      // The model version is 2, and the creation time is local time in a sortable year-first
      // format. The template takes its name from the database the connection currently points at.
      dataAccess.SetValue("ModelVersion", 2);
      dataAccess.SetValue("Language", DetectTemplateLanguage().ToString());
      dataAccess.SetValue("Created", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
      dataAccess.SetValue("Name", _connection.Database);
      return null;
    }
    catch (Exception e)
    {
      string retVal = $"Exception in ExportMetadataTemplate(): {e}";
      Kernel32.DebugLog(retVal);
      return retVal;
    }
  }

  /// <summary>
  /// The steps run in a fixed order. Tables are created, the first surrogate-key script runs, the
  /// rows are loaded through ReadMetaTables, then the second surrogate-key script, primary keys,
  /// constraints, indexes and functions follow. Keys and constraints come after the rows, so the
  /// load is not held to them. Any failure is logged and rethrown without undoing the statements
  /// that already ran.
  /// </summary>
  public void ImportMetadataTemplate(MetadataTemplate template)
  {
    try
    {
      ExecuteNonQuery(template.ReadCreateTablesSql());
      ExecuteNonQuery(Resources.SurrogateKeyAsPrimary);
      string templateDirectory = Path.GetDirectoryName(template.FileName);
      // The template receives this manager so it can write its rows into the current database.
      template.ReadMetaTables(this);
      ExecuteNonQuery(Resources.SurrogateKeyAsPrimary2);
      ExecuteNonQuery(template.ReadCreatePrimaryKeysSql());
      ExecuteNonQuery(template.ReadConstraintsSql());
      ExecuteNonQuery(template.ReadCreateIndexesSql());
      ExecuteNonQuery(template.ReadCreateFunctionsSql());
    }
    catch (Exception e)
    {
      Kernel32.DebugLog("Exception in ImportMetadataTemplate(): {0}", e);
      throw;
    }
  }

  /// <summary>
  /// The old format ships one pg_restore dump file per table, listed in ImportFiles relative to the
  /// template file's directory.
  /// </summary>
  [Obsolete]
  public void ImportOldMetadataTemplate(OldMetadataTemplate template)
  {
    // This flag records whether the server password is in the environment, so the catch clears it
    // only when it was actually set.
    bool penvVariableSet = false;
    try
    {
      ExecuteNonQuery(template.ReadCreateTablesSql());
      ExecuteNonQuery(Resources.SurrogateKeyAsPrimary);
      string templateDirectory = Path.GetDirectoryName(template.FileName);
      // pg_restore is started with -w and so never prompts. The password set here is how it
      // authenticates for the whole loop.
      SetEnvironmentPgPassword();
      penvVariableSet = true;
      foreach (string fn in template.ImportFiles)
      {
        using AutoLogSession logSession = new("ImportMetadataTable({0})", fn);
        ImportMetadataTable(Path.Combine(templateDirectory, fn));
      }
      // The password is cleared as soon as the restores finish, before the remaining DDL scripts,
      // which run over the normal connection.
      ClearEnvironmentPgPassword();
      penvVariableSet = false;
      ExecuteNonQuery(Resources.SurrogateKeyAsPrimary2);
      ExecuteNonQuery(template.ReadCreatePrimaryKeysSql());
      ExecuteNonQuery(template.ReadConstraintsSql());
      ExecuteNonQuery(template.ReadCreateIndexesSql());
      ExecuteNonQuery(template.ReadCreateFunctionsSql());
    }
    catch (Exception e)
    {
      if (penvVariableSet)
      {
        ClearEnvironmentPgPassword();
      }
      Kernel32.DebugLog("Exception in ImportMetadataTemplate(): {0}", e);
      throw;
    }
  }

  /// <summary>
  /// Returns false with a message when the Idf's revision is rejected, when any upgrade step throws
  /// or when saving the Idf fails, and returns true with an empty message otherwise. A null idfFile
  /// skips the revision check and the Idf update and upgrades whatever database the manager already
  /// points at.
  /// </summary>
  public bool UpdateDatabaseModel(IdfFile idfFile, out string errorMessage, bool allowUnknownRevision)
  {
    if (idfFile != null)
    {
      // A revision of 0 counts as unknown and passes only with allowUnknownRevision. Any other
      // revision passes when it is at least MinSupportedRevision. With a hypothetical minimum of
      // 500, revision 480 is rejected, 520 passes and 0 passes only when allowed.
      if (((idfFile.Version.Revision != 0) && (idfFile.Version.Revision < VersionInfo.MinSupportedRevision)) ||
          ((idfFile.Version.Revision == 0) && !allowUnknownRevision))
      {
        errorMessage = "Database version is not supported (" + idfFile.Version.Revision + " < " +
                       VersionInfo.MinSupportedRevision + ").";
        return false;
      }
    }
    try
    {
      if (idfFile != null)
      {
        // The manager is pointed at the database named in the Idf before any upgrade statement
        // runs.
        Database = idfFile.Database;
      }
      // The legacy upgrade runs first, then functions are installed again. Grants are given with a
      // null name, unlike the database name that CreateNewDb passes, and the raster columns are
      // checked last.
      UpdateLegacyDatabase();
      CreatePublicIdFunctions();
      CreateConvertRtfFunctions();
      CreateMakeRasterFunction();
      CreateUserAndGrantDatabaseAccess(null);
      UpdateForRaster();
    }
    catch (Exception ex)
    {
      // Steps that already ran are not undone, and only the exception message reaches the caller.
      errorMessage = "Update failed: " + ex.Message;
      return false;
    }
    if (idfFile != null)
    {
      // The Idf records the server version the upgrade ran against. For example, Version 15.4.0 is
      // stored as "15.4.0", because the Revision part is left out.
      Version ver = GetPostgreSQLVersion();
      idfFile.PostgreSQLVersion = $"{ver.Major}.{ver.Minor}.{ver.Build}";
      idfFile.UpdateVersion();
      try
      {
        // The file is saved back into the directory it was loaded from.
        idfFile.Save(Path.GetDirectoryName(idfFile.FileName));
      }
      catch (Exception ex)
      {
        errorMessage = "Error when saving Idf: " + ex.Message;
        return false;
      }
    }
    errorMessage = String.Empty;
    return true;
  }

  /// <summary>
  /// Collects column 0 of every remaining row as an int, so duplicate ids collapse into one entry.
  /// A reader without rows gives an empty set. The reader is left open for the caller to close.
  /// </summary>
  public HashSet<int> ReadIdsToHashSet(NpgsqlDataReader reader)
  {
    HashSet<int> hashSet = new();
    if (!reader.HasRows)
    {
      return hashSet;
    }
    if (reader.Read())
    {
      do
      {
        hashSet.Add(reader.GetInt32(0));
      } while (reader.Read());
    }
    return hashSet;
  }

  #endregion

  #region private methods

  /// <summary>
  /// Makes sure GeoObject and HistoricGeoObject both have a the_raster column and that
  /// HistoricGeoObject rows may lack a geometry. It creates HistoricGeoObject from a resource
  /// script when the table is missing.
  /// </summary>
  private void UpdateForRaster()
  {
    bool columnFound = false;
    NpgsqlDataReader r = null;
    try
    {
      // information_schema compares table_name exactly, so this matches the mixed-case quoted
      // table "GeoObject" and not a lower-case geoobject.
      r = ExecuteReader("SELECT column_name FROM information_schema.columns WHERE table_name='GeoObject' and column_name='the_raster';");
      if (r != null)
      {
        // HasRows is enough, since the query returns a row only when the column exists.
        columnFound = r.HasRows;
      }
    }
    catch (IndexOutOfRangeException)
    {
      // Do nothing
    }
    catch (Exception e)
    {
      Kernel32.DebugLog($"UpdateForRaster() Exception: {e}");
    }
    finally
    {
      r?.Close();
    }
    if (!columnFound)
    {
      ExecuteNonQuery("ALTER TABLE \"GeoObject\" ADD COLUMN the_raster raster;");
    }
    // ListTables is looked up by the exact quoted name. When the table exists, the NOT NULL on
    // the_geom is dropped every time this runs, whether the raster column is new or not.
    if (ListTables().ContainsKey("HistoricGeoObject"))
    {
      ExecuteNonQuery("ALTER TABLE \"HistoricGeoObject\" ALTER COLUMN the_geom DROP NOT NULL;");
      try
      {
        columnFound = false;
        // This second check catches only IndexOutOfRangeException. Any other error from the query
        // goes up to UpdateDatabaseModel, which reports the update as failed.
        r = ExecuteReader("SELECT column_name FROM information_schema.columns WHERE table_name='HistoricGeoObject' and column_name='the_raster';");
        if (r != null)
        {
          columnFound = r.HasRows;
        }
      }
      catch (IndexOutOfRangeException)
      {
        // Do nothing
      }
      finally
      {
        r?.Close();
      }
      if (!columnFound)
      {
        ExecuteNonQuery("ALTER TABLE \"HistoricGeoObject\" ADD COLUMN the_raster raster;");
      }
    }
    else
    {
      // A missing HistoricGeoObject table is created from the resource script. The script has to
      // bring its own the_raster column, because no raster check follows this branch.
      ExecuteNonQuery(Resources.Create_HistoricGeoObject_Table);
    }
  }

  /// <summary>
  /// Rewrites a script made of two-line statements, an ALTER TABLE line followed by an ADD
  /// CONSTRAINT line, commenting out each pair whose constraint name is in the filter. Comment
  /// lines and empty lines are copied. Every other line that is not part of a pair is dropped from
  /// the output.
  /// </summary>
  private static string FilterPrimaryKeyConstraints(string primaryKeyConstraintsSql,
                                                    SortedList<string, int> slConstraintsToFilter)
  {
    int lineNo = -1;
    StringBuilder builder = new();
    StringReader reader = new(primaryKeyConstraintsSql);
    try
    {
      string prevLine = null;
      while (true)
      {
        string line = reader.ReadLine();
        if (line == null)
        {
          break;
        }
        lineNo++;
        // Comments are checked first, so a pair that is already commented out is copied unchanged
        // and never parsed again.
        if (line.StartsWith("--"))
        {
          // Copy comments
          builder.AppendLine(line);
          continue;
        }
        // An ALTER TABLE line is held back until its ADD CONSTRAINT line is seen. It must contain
        // a quoted table name, or the whole script is rejected.
        if (line.StartsWith("ALTER TABLE"))
        {
          int i = line.IndexOf("\"");
          int j = line.IndexOf("\"", i + 1);
          if (i == -1 || j == -1)
          {
            throw new ApplicationException("Failed to find the table name in PrimaryKeyConstraint");
          }
          i += 1;
          string tableName = line.Substring(i, (j - i));
          prevLine = line;
          continue;
        }
        // The line after a held ALTER TABLE must start with ADD CONSTRAINT in any letter case, and
        // anything else throws. Words are split on single spaces after the leading spaces are
        // removed, so the constraint name is the third word.
        if (prevLine != null)
        {
          string[] parts = line.TrimStart(' ').Split(' ');
          {
            if (parts[0].ToUpper() == "ADD" && parts[1].ToUpper() == "CONSTRAINT")
            {
              string name = parts[2];
              // A quoted name loses its first and last characters: "\"AttributeMember_pkey\""
              // becomes AttributeMember_pkey, which is then lower-cased for the lookup.
              if (name[0] == '"')
              {
                name = name.Substring(1, name.Length - 2);
              }
              // When the name matches, both lines get a leading "--". For example, ALTER TABLE
              // ONLY "AlternativeMember" followed by ADD CONSTRAINT "alternativemember_pkey" …
              // comes out as two SQL comment lines, and every other pair is written back
              // unchanged.
              if (slConstraintsToFilter.ContainsKey(name.ToLower()))
              {
                prevLine = "--" + prevLine;
                line = "--" + line;
              }
              builder.AppendLine(prevLine);
              builder.AppendLine(line);
              prevLine = null;
            }
            else
            {
              throw new ApplicationException("Invalid ADD CONSTRAINT: " + line);
            }
          }
          continue;
        }
        if (line == "")
        {
          builder.AppendLine(line);
        }
      }
      return builder.ToString();
    }
    catch (Exception ex)
    {
      Kernel32.DebugLog(ex.ToString());
      throw;
    }
  }

  /// <summary>
  /// Dumps the data of one public table with pg_dump into &lt;table&gt;.dump in targetDirectory.
  /// Returns null on success or after a 10-second wait that leaves the process running, returns
  /// stderr when the process exits with a non-zero code, and returns the exception text on any
  /// exception.
  /// </summary>
  private string ExportMetadataTable(string tableName, string targetDirectory, MetadataTemplateExportFormat exportFormat)
  {
    try
    {
      Process restoreProcess = new();
      string outputFileName = Path.Combine(targetDirectory, tableName + ".dump");
      string formatFlag = "c";
      // The format enum is mapped to pg_dump's -F letter, and any value not listed keeps the
      // custom format "c".
      switch (exportFormat)
      {
        case MetadataTemplateExportFormat.Plain:
          formatFlag = "p";
          break;
        case MetadataTemplateExportFormat.Custom:
          formatFlag = "c";
          break;
        case MetadataTemplateExportFormat.Directory:
          formatFlag = "d";
          break;
        case MetadataTemplateExportFormat.Tar:
          formatFlag = "t";
          break;
      }
      string user = _connectionStringBuilder.Username;
      // A second manager on the same connection string reads the server version, which decides
      // which local PostgreSQL bin directory is used.
      DbManager dbMgr = new(_connectionStringBuilder.ConnectionString);
      var pgVersion = dbMgr.GetPostgreSQLVersion();
      string binDir = GetLocalPgBinDir(pgVersion);
      ProcessStartInfo info = new(Path.Combine(binDir ?? string.Empty, "pg_dump.exe"));
      // The arguments are passed one by one through ArgumentList, so no manual quoting is needed.
      // Null values become empty strings. The table is given as public."Name" so its mixed case is
      // kept.
      foreach (string argument in new[]
               {
                 "-h", _connection.Host, "-U", user, "-w", "-a", "-F", formatFlag,
                 "-t", $"public.\"{tableName}\"", "-f", outputFileName, Database
               })
      {
        info.ArgumentList.Add(argument ?? string.Empty);
      }
      info.UseShellExecute = false;
      info.CreateNoWindow = true;
      info.WorkingDirectory = binDir;
      info.RedirectStandardError = true;
      restoreProcess.StartInfo = info;
      restoreProcess.Start();
      // If the process is still running after 10 seconds, HasExited is false and the method falls
      // through to return null.
      restoreProcess.WaitForExit(10000);
      if (restoreProcess.HasExited && restoreProcess.ExitCode != 0)
      {
        // Handle error
        if (restoreProcess.StandardError != null)
        {
          string stdError = restoreProcess.StandardError.ReadToEnd();
          Kernel32.DebugLog(stdError);
          return stdError;
        }
      }
      return null;
    }
    catch (Exception e)
    {
      string retVal = "Exception in ExportMetadataTable(): " + e;
      Kernel32.DebugLog(retVal);
      return retVal;
    }
  }

  /// <summary>
  /// Restores the data of one custom-format (-F c) dump into the current database. Errors are
  /// logged and rethrown, so a failed table stops the import.
  /// </summary>
  private void ImportMetadataTable(string importFile)
  {
    try
    {
      string user = _connectionStringBuilder.Username;
      Process restoreProcess = new();
      // The same version lookup as the export picks the local bin directory that holds
      // pg_restore.exe.
      DbManager dbMgr = new(_connectionStringBuilder.ConnectionString);
      var pgVersion = dbMgr.GetPostgreSQLVersion();
      string binDir = GetLocalPgBinDir(pgVersion);
      ProcessStartInfo info = new(Path.Combine(binDir ?? string.Empty, "pg_restore.exe"));
      // -a restores data only into tables that must already exist. -w never prompts, because the
      // password comes from the environment set by ImportOldMetadataTemplate. -F c expects the
      // custom dump format.
      foreach (string argument in new[]
               {
                 "-h", _connection.Host, "-U", user, "-w", "-a", "-F", "c", "-d", Database, importFile
               })
      {
        info.ArgumentList.Add(argument ?? string.Empty);
      }
      info.UseShellExecute = false;
      info.CreateNoWindow = true;
      info.WorkingDirectory = binDir;
      info.RedirectStandardError = true;
      restoreProcess.StartInfo = info;
      restoreProcess.Start();
      // Unlike the export, the restore is awaited to the end, so the following key and constraint
      // scripts run only after all data has arrived. Stderr is read before the wait so a full pipe
      // cannot block the process.
      string stdError = restoreProcess.StandardError.ReadToEnd();
      restoreProcess.WaitForExit();
      if (restoreProcess.HasExited && restoreProcess.ExitCode != 0)
      {
        // Handle error
        Kernel32.DebugLog(stdError);
        throw new ApplicationException("Restore of '" + importFile + "' failed: " + stdError);
      }
    }
    catch (Exception e)
    {
      Kernel32.DebugLog("Exception in ImportMetadataTable(): {0}", e);
      throw;
    }
  }

  /// <summary>
  /// Removes at most one leading and one trailing double quote, each checked on its own. "\"abc\""
  /// and "\"abc" both give abc, and abc stays abc. The value must not be empty.
  /// </summary>
  private static string Trim(string value)
  {
    if (value[0] == '"')
    {
      value = value.Substring(1);
    }
    if (value[value.Length - 1] == '"')
    {
      return value.Substring(0, value.Length - 1);
    }
    return value;
  }

  /// <summary>
  /// Splits a CSV line on commas outside double quotes. Quote characters only toggle the quoted
  /// state and are dropped. For example, 1,"a,b",3 gives 1, a,b and 3, and a doubled quote toggles
  /// twice and leaves nothing. At least one field is always returned, and a trailing comma gives an
  /// empty last field.
  /// </summary>
  private static string[] SplitLineWithComma(string line)
  {
    List<string> retVal = new();
    StringBuilder compiler = new();
    bool hasEnteredQuotes = false;
    foreach (char c in line)
    {
      if ((c == ',' && !hasEnteredQuotes) || (c == '"'))
      {
        if (c == '"')
        {
          if (hasEnteredQuotes)
          {
            hasEnteredQuotes = false;
          }
          else
          {
            hasEnteredQuotes = true;
          }
        }
        else
        {
          retVal.Add(compiler.ToString());
          compiler.Clear();
        }
      }
      else
      {
        compiler.Append(c);
      }
    }
    retVal.Add(compiler.ToString());
    return retVal.ToArray();
  }

  /// <summary>
  /// The whole file is sent as one command text, so every statement in it runs through a single
  /// ExecuteNonQuery. Errors are logged and rethrown.
  /// </summary>
  private void ImportFromSqlfile(string sqlFile)
  {
    try
    {
      string sql = File.ReadAllText(sqlFile);
      ExecuteNonQuery(sql);
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
      throw;
    }
  }

  /// <summary>
  /// Inserts the rows of a comma-separated file whose first line holds the column names into
  /// tableName. The file is read with code page 1252. Each column's parameter type is taken from
  /// the first data row: a field that starts with a double quote is String, and any other field is
  /// Int32.
  /// </summary>
  private void ImportDataFile(string fileName, string tableName)
  {
    try
    {
      StreamReader reader = new(File.OpenRead(fileName), Encoding.GetEncoding(1252));
      string[] columns = reader.ReadLine().Split(',');
      StringBuilder builder = new();
      StringBuilder builder2 = new();
      // Embedded double quotes in the table name are doubled so it stays one quoted identifier.
      builder.AppendFormat("INSERT INTO \"{0}\" (", tableName?.Replace("\"", "\"\""));
      // Find the types of the data, then read on again from the line after the header
      string dataLine = reader.ReadLine();
      reader.BaseStream.Position = 0;
      reader.DiscardBufferedData();
      reader.ReadLine();
      string[] dataTypes = dataLine.Split(',');
      List<string> paramNames = new();
      List<DbType> paramTypes = new();
      for (int i = 0; i < columns.Length; i++)
      {
        string col = columns[i];
        string type = dataTypes[i];
        // Parameters are named @n0, @n1 … in column order. For a header "Id","Name" and first row
        // 1,"Foo" the command becomes INSERT INTO "T" ("Id", "Name") VALUES(@n0, @n1); with types
        // Int32 and String.
        string val = string.Format("@n{0}", i);
        paramNames.Add(val);
        if (type[0] == '"')
        {
          // String data type
          paramTypes.Add(DbType.String);
        }
        else
        {
          // Number data type
          paramTypes.Add(DbType.Int32);
        }
        if (i == 0)
        {
          builder.AppendFormat("\"{0}\"", Trim(col).Replace("\"", "\"\""));
          builder2.Append(val);
        }
        else
        {
          builder.AppendFormat(", \"{0}\"", Trim(col).Replace("\"", "\"\""));
          builder2.AppendFormat(", {0}", val);
        }
      }
      builder.AppendFormat(") VALUES({0});", builder2);
      // One command with its parameters is built once and executed for each row, with only the
      // parameter values changing.
      ReliableNpgsqlCommand command = _connection.CreateDbCommand(builder.ToString());
      for (int i = 0; i < paramNames.Count; i++)
      {
        DbParameter parameter = command.CreateParameter();
        parameter.DbType = paramTypes[i];
        parameter.ParameterName = paramNames[i];
        parameter.Direction = ParameterDirection.Input;
        command.Parameters.Add(parameter);
      }
      string dataLine1;
      while ((dataLine1 = reader.ReadLine()) != null)
      {
        // A comma count that differs from the header is only logged, because quoted fields may
        // contain commas. The quote-aware split that follows supplies the values, and a row with
        // fewer fields than columns throws at the index.
        string[] dataParts = dataLine1.Split(',');
        if (dataParts.Length != columns.Length)
        {
          Kernel32.DebugLog("parts.Length: " + dataParts.Length);
        }
        dataParts = SplitLineWithComma(dataLine1);
        for (int j = 0; j < columns.Length; j++)
        {
          string dataPart = dataParts[j];
          // Each value is assigned as the quote-stripped string, including for Int32 parameters.
          command.Parameters[j].Value = Trim(dataPart);
        }
        command.ExecuteNonQuery();
      }
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
      throw;
    }
  }

  /// <summary>
  /// This helper and CreateParameter build the command and typed parameters used by the
  /// WriteXxxTable methods.
  /// </summary>
  internal ReliableNpgsqlCommand CreateCommand(string commandText)
  {
    return _connection.CreateDbCommand(commandText);
  }

  internal NpgsqlParameter CreateParameter(string parameterName, NpgsqlDbType parameterType)
  {
    return new(parameterName, parameterType);
  }

  /// <summary>
  /// The nullable readers return object so that a SQL NULL reaches the parameter as DBNull.Value
  /// instead of a default such as 0 or false.
  /// </summary>
  private static object ReadNullableInt(IDataReader reader, int index)
  {
    if (!reader.IsDBNull(index))
    {
      return reader.GetInt32(index);
    }
    return DBNull.Value;
  }

  private static object ReadNullableString(IDataReader reader, int index)
  {
    if (!reader.IsDBNull(index))
    {
      return reader.GetString(index);
    }
    return DBNull.Value;
  }

  /// <summary>
  /// The flag column is read as an integer, and only exactly 1 gives true, so 0, 2 and -1 all give
  /// false.
  /// </summary>
  private static bool ReadBoolean(IDataReader reader, int index)
  {
    return reader.GetInt32(index) == 1;
  }

  private static object ReadNullableBoolean(IDataReader reader, int index)
  {
    if (!reader.IsDBNull(index))
    {
      return reader.GetInt32(index) == 1;
    }
    return DBNull.Value;
  }

  /// <summary>
  /// The 16-bit value is widened to int before it is boxed, and the Smallint parameters receive it
  /// in that form.
  /// </summary>
  private static object ReadSmallInt(IDataReader reader, int index)
  {
    return (int)reader.GetInt16(index);
  }

  private static object ReadNullableSmallInt(IDataReader reader, int index)
  {
    if (!reader.IsDBNull(index))
    {
      return (int)reader.GetInt16(index);
    }
    return DBNull.Value;
  }

  private static object ReadNullableDouble(IDataReader reader, int index)
  {
    if (!reader.IsDBNull(index))
    {
      return reader.GetDouble(index);
    }
    return DBNull.Value;
  }

  /// <summary>
  /// Each WriteXxxTable method copies every row of one template table with a single prepared insert
  /// inside one transaction, closes the reader and returns the row count. On error it logs, rolls
  /// back the transaction, closes the reader and rethrows. The
  /// INSERT lists no column names, so the parameter order has to match the column order of the
  /// target table.
  /// </summary>
  internal int WriteSysDefsTable(IDataReader reader)
  {
    try
    {
      ReliableNpgsqlCommand command = CreateCommand(InsertSysDefs);
      using DbTransaction t = command.Connection.BeginTransaction();
      // Parameters are added in the INSERT's VALUES order, and column ordinals are looked up by
      // name once, so the source reader's column order does not matter.
      NpgsqlParameter paramSystemId = command.Parameters.Add(CreateParameter("systemId", NpgsqlDbType.Integer));
      NpgsqlParameter paramMetaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
      int fieldSystemId = reader.GetOrdinal("SystemId");
      int fieldMetaId = reader.GetOrdinal("MetaId");
      int retVal = 0;
      while (reader.Read())
      {
        paramSystemId.Value = reader.GetInt32(fieldSystemId);
        paramMetaId.Value = reader.GetInt32(fieldMetaId);
        command.ExecuteNonQuery();
        retVal++;
      }
      t.Commit();
      reader.Close();
      return retVal;
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
      reader.Close();
      throw;
    }
  }

  internal int WriteDefinitionTable(IDataReader reader)
  {
    try
    {
      // Only Name is read as a required string. Description, ToolTip, Help, VersionReferenceId and
      // ExternalId may be NULL, while the IsSystemDefinition flag must be present.
      ReliableNpgsqlCommand command = CreateCommand(InsertDefinition);
      using DbTransaction t = command.Connection.BeginTransaction();
      NpgsqlParameter paramMetaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
      NpgsqlParameter paramVerRefId = command.Parameters.Add(CreateParameter("verRefId", NpgsqlDbType.Integer));
      NpgsqlParameter paramName = command.Parameters.Add(CreateParameter("name", NpgsqlDbType.Varchar));
      NpgsqlParameter paramDescription = command.Parameters.Add(CreateParameter("description", NpgsqlDbType.Varchar));
      NpgsqlParameter paramToolTip = command.Parameters.Add(CreateParameter("toolTip", NpgsqlDbType.Varchar));
      NpgsqlParameter paramHelp = command.Parameters.Add(CreateParameter("help", NpgsqlDbType.Varchar));
      NpgsqlParameter paramExternalId = command.Parameters.Add(CreateParameter("externalId", NpgsqlDbType.Integer));
      NpgsqlParameter paramIsSysDef = command.Parameters.Add(CreateParameter("isSysDef", NpgsqlDbType.Boolean));
      int fieldMetaId = reader.GetOrdinal("MetaId");
      int fieldVersionReferenceId = reader.GetOrdinal("VersionReferenceId");
      int fieldName = reader.GetOrdinal("Name");
      int fieldDescription = reader.GetOrdinal("Description");
      int fieldToolTip = reader.GetOrdinal("ToolTip");
      int fieldHelp = reader.GetOrdinal("Help");
      int fieldExternalId = reader.GetOrdinal("ExternalId");
      int fieldIsSysDef = reader.GetOrdinal("IsSystemDefinition");
      int retVal = 0;
      while (reader.Read())
      {
        paramMetaId.Value = reader.GetInt32(fieldMetaId);
        paramVerRefId.Value = ReadNullableInt(reader, fieldVersionReferenceId);
        paramName.Value = reader.GetString(fieldName);
        paramDescription.Value = ReadNullableString(reader, fieldDescription);
        paramToolTip.Value = ReadNullableString(reader, fieldToolTip);
        paramHelp.Value = ReadNullableString(reader, fieldHelp);
        paramExternalId.Value = ReadNullableInt(reader, fieldExternalId);
        paramIsSysDef.Value = ReadBoolean(reader, fieldIsSysDef);
        command.ExecuteNonQuery();
        retVal++;
      }
      t.Commit();
      reader.Close();
      return retVal;
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
      reader.Close();
      throw;
    }
  }

  internal int WriteAttributeDefTable(IDataReader reader)
  {
    try
    {
      // Label and DataType are required strings, and the three flags must be present. Unit and
      // Length may be NULL, and Length is widened from 16 bits before the insert.
      ReliableNpgsqlCommand command = CreateCommand(InsertAttributeDef);
      using DbTransaction t = command.Connection.BeginTransaction();
      NpgsqlParameter paramMetaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
      NpgsqlParameter paramLabel = command.Parameters.Add(CreateParameter("label", NpgsqlDbType.Varchar));
      NpgsqlParameter paramMultipleAllowed = command.Parameters.Add(CreateParameter("multipleAllowed", NpgsqlDbType.Boolean));
      NpgsqlParameter paramFreeValueAllowed = command.Parameters.Add(CreateParameter("freeValueAllowed", NpgsqlDbType.Boolean));
      NpgsqlParameter paramNotNull = command.Parameters.Add(CreateParameter("notNull", NpgsqlDbType.Boolean));
      NpgsqlParameter paramDataType = command.Parameters.Add(CreateParameter("dataType", NpgsqlDbType.Varchar));
      NpgsqlParameter paramUnit = command.Parameters.Add(CreateParameter("unit", NpgsqlDbType.Varchar));
      NpgsqlParameter paramLength = command.Parameters.Add(CreateParameter("length", NpgsqlDbType.Smallint));
      int fieldMetaId = reader.GetOrdinal("MetaId");
      int fieldLabel = reader.GetOrdinal("Label");
      int fieldMultipleAllowed = reader.GetOrdinal("MultipleAllowed");
      int fieldFreeValueAllowed = reader.GetOrdinal("FreeValueAllowed");
      int fieldNotNull = reader.GetOrdinal("NotNull");
      int fieldDataType = reader.GetOrdinal("DataType");
      int fieldUnit = reader.GetOrdinal("Unit");
      int fieldLength = reader.GetOrdinal("Length");
      int retVal = 0;
      while (reader.Read())
      {
        paramMetaId.Value = reader.GetInt32(fieldMetaId);
        paramLabel.Value = reader.GetString(fieldLabel);
        paramMultipleAllowed.Value = ReadBoolean(reader, fieldMultipleAllowed);
        paramFreeValueAllowed.Value = ReadBoolean(reader, fieldFreeValueAllowed);
        paramNotNull.Value = ReadBoolean(reader, fieldNotNull);
        paramDataType.Value = reader.GetString(fieldDataType);
        paramUnit.Value = ReadNullableString(reader, fieldUnit);
        paramLength.Value = ReadNullableSmallInt(reader, fieldLength);
        command.ExecuteNonQuery();
        retVal++;
      }
      t.Commit();
      reader.Close();
      return retVal;
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
      reader.Close();
      throw;
    }
  }

  internal int WriteClassDefTable(IDataReader reader)
  {
    try
    {
      // InfoGroupDefId is required. ShowAsObjectInfo goes to an Integer parameter, not a Boolean
      // one, and may be NULL like SubClassDesignatorId and ClassOrder.
      ReliableNpgsqlCommand command = CreateCommand(InsertClassDef);
      using DbTransaction t = command.Connection.BeginTransaction();
      NpgsqlParameter paramMetaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
      NpgsqlParameter paramCanAddSubclass = command.Parameters.Add(CreateParameter("canAddSubclass", NpgsqlDbType.Boolean));
      NpgsqlParameter paramSpecRegIsActive = command.Parameters.Add(CreateParameter("specRegIsActive", NpgsqlDbType.Boolean));
      NpgsqlParameter paramInfoGroupDefId = command.Parameters.Add(CreateParameter("infoGroupDefId", NpgsqlDbType.Integer));
      NpgsqlParameter paramIsUserEditable = command.Parameters.Add(CreateParameter("isUserEditable", NpgsqlDbType.Boolean));
      NpgsqlParameter paramGetHighId = command.Parameters.Add(CreateParameter("getHighId", NpgsqlDbType.Boolean));
      NpgsqlParameter paramShowAsObjInfo = command.Parameters.Add(CreateParameter("showAsObjInfo", NpgsqlDbType.Integer));
      NpgsqlParameter paramSubClassDesignatorId = command.Parameters.Add(CreateParameter("subClassDesignatorId", NpgsqlDbType.Integer));
      NpgsqlParameter paramClassOrder = command.Parameters.Add(CreateParameter("classOrder", NpgsqlDbType.Smallint));
      int fieldMetaId = reader.GetOrdinal("MetaId");
      int fieldCanAddSubclass = reader.GetOrdinal("CanAddSubclass");
      int fieldSpecRegIsActive = reader.GetOrdinal("SpecialRegIsActive");
      int fieldInfoGroupDefId = reader.GetOrdinal("InfoGroupDefId");
      int fieldIsUserEditable = reader.GetOrdinal("IsUserEditable");
      int fieldGetHighId = reader.GetOrdinal("GetHighId");
      int fieldShowAsObjInfo = reader.GetOrdinal("ShowAsObjectInfo");
      int fieldSubClassDesignatorId = reader.GetOrdinal("SubClassDesignatorId");
      int fieldClassOrder = reader.GetOrdinal("ClassOrder");
      int retVal = 0;
      while (reader.Read())
      {
        paramMetaId.Value = reader.GetInt32(fieldMetaId);
        paramCanAddSubclass.Value = ReadBoolean(reader, fieldCanAddSubclass);
        paramSpecRegIsActive.Value = ReadBoolean(reader, fieldSpecRegIsActive);
        paramInfoGroupDefId.Value = reader.GetInt32(fieldInfoGroupDefId);
        paramIsUserEditable.Value = ReadBoolean(reader, fieldIsUserEditable);
        paramGetHighId.Value = ReadBoolean(reader, fieldGetHighId);
        paramShowAsObjInfo.Value = ReadNullableInt(reader, fieldShowAsObjInfo);
        paramSubClassDesignatorId.Value = ReadNullableInt(reader, fieldSubClassDesignatorId);
        paramClassOrder.Value = ReadNullableSmallInt(reader, fieldClassOrder);
        command.ExecuteNonQuery();
        retVal++;
      }
      t.Commit();
      reader.Close();
      return retVal;
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
      reader.Close();
      throw;
    }
  }

  internal int WriteSubClassDefTable(IDataReader reader)
  {
    try
    {
      // Each row links a subclass meta id to its class id, and both must be non-NULL.
      ReliableNpgsqlCommand command = CreateCommand(InsertSubClassDef);
      using DbTransaction t = command.Connection.BeginTransaction();
      NpgsqlParameter paramMetaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
      NpgsqlParameter paramClassId = command.Parameters.Add(CreateParameter("classId", NpgsqlDbType.Integer));
      int fieldMetaId = reader.GetOrdinal("MetaId");
      int fieldClassId = reader.GetOrdinal("ClassId");
      int retVal = 0;
      while (reader.Read())
      {
        paramMetaId.Value = reader.GetInt32(fieldMetaId);
        paramClassId.Value = reader.GetInt32(fieldClassId);
        command.ExecuteNonQuery();
        retVal++;
      }
      t.Commit();
      reader.Close();
      return retVal;
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
      reader.Close();
      throw;
    }
  }

  internal int WriteObjectDefTable(IDataReader reader)
  {
    try
    {
      // Code, PublicId and Color are all required, and the two flags are read from integer columns
      // where only 1 means true.
      ReliableNpgsqlCommand command = CreateCommand(InsertObjectDef);
      using DbTransaction t = command.Connection.BeginTransaction();
      NpgsqlParameter paramMetaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
      NpgsqlParameter paramCode = command.Parameters.Add(CreateParameter("code", NpgsqlDbType.Varchar));
      NpgsqlParameter paramPublicId = command.Parameters.Add(CreateParameter("publicId", NpgsqlDbType.Integer));
      NpgsqlParameter paramColor = command.Parameters.Add(CreateParameter("color", NpgsqlDbType.Integer));
      NpgsqlParameter paramCanAddAttribute = command.Parameters.Add(CreateParameter("canAddAttribute", NpgsqlDbType.Boolean));
      NpgsqlParameter paramIsVisible = command.Parameters.Add(CreateParameter("isVisible", NpgsqlDbType.Boolean));
      int fieldMetaId = reader.GetOrdinal("MetaId");
      int fieldCode = reader.GetOrdinal("Code");
      int fieldPublicId = reader.GetOrdinal("PublicId");
      int fieldColor = reader.GetOrdinal("Color");
      int fieldCanAddAttribute = reader.GetOrdinal("CanAddAttribute");
      int fieldIsVisible = reader.GetOrdinal("IsVisible");
      int retVal = 0;
      while (reader.Read())
      {
        paramMetaId.Value = reader.GetInt32(fieldMetaId);
        paramCode.Value = reader.GetString(fieldCode);
        paramPublicId.Value = reader.GetInt32(fieldPublicId);
        paramColor.Value = reader.GetInt32(fieldColor);
        paramCanAddAttribute.Value = ReadBoolean(reader, fieldCanAddAttribute);
        paramIsVisible.Value = ReadBoolean(reader, fieldIsVisible);
        command.ExecuteNonQuery();
        retVal++;
      }
      t.Commit();
      reader.Close();
      return retVal;
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
      reader.Close();
      throw;
    }
  }

  internal int WriteAttributeMemberTable(IDataReader reader)
  {
    try
    {
      // This insert names its columns, so unlike the other WriteXxxTable methods the parameter
      // order only has to match its own column list. AttributeOrder, DefaultValue and
      // ControlAttributeId may be NULL.
      ReliableNpgsqlCommand command = CreateCommand(InsertAttributeMember);
      using DbTransaction t = command.Connection.BeginTransaction();
      NpgsqlParameter paramAttributeMemberId = command.Parameters.Add(CreateParameter("attributeMemberId", NpgsqlDbType.Integer));
      NpgsqlParameter paramObjectDefId = command.Parameters.Add(CreateParameter("objectDefId", NpgsqlDbType.Integer));
      NpgsqlParameter paramAttributeDefId = command.Parameters.Add(CreateParameter("attributeDefId", NpgsqlDbType.Integer));
      NpgsqlParameter paramAttributeOrder = command.Parameters.Add(CreateParameter("attributeOrder", NpgsqlDbType.Smallint));
      NpgsqlParameter paramIsVisible = command.Parameters.Add(CreateParameter("isVisible", NpgsqlDbType.Boolean));
      NpgsqlParameter paramDefaultValue = command.Parameters.Add(CreateParameter("defaultValue", NpgsqlDbType.Varchar));
      NpgsqlParameter paramControlAttributeId = command.Parameters.Add(CreateParameter("controlAttributeId", NpgsqlDbType.Integer));
      int fieldAttributeMemberId = reader.GetOrdinal("AttributeMemberId");
      int fieldObjectDefId = reader.GetOrdinal("ObjectDefId");
      int fieldAttributeDefId = reader.GetOrdinal("AttributeDefId");
      int fieldAttributeOrder = reader.GetOrdinal("AttributeOrder");
      int fieldIsVisible = reader.GetOrdinal("IsVisible");
      int fieldDefaultValue = reader.GetOrdinal("DefaultValue");
      int fieldControlAttributeId = reader.GetOrdinal("ControlAttributeId");
      int retVal = 0;
      while (reader.Read())
      {
        paramAttributeMemberId.Value = reader.GetInt32(fieldAttributeMemberId);
        paramObjectDefId.Value = reader.GetInt32(fieldObjectDefId);
        paramAttributeDefId.Value = reader.GetInt32(fieldAttributeDefId);
        paramAttributeOrder.Value = ReadNullableSmallInt(reader, fieldAttributeOrder);
        paramIsVisible.Value = ReadBoolean(reader, fieldIsVisible);
        paramDefaultValue.Value = ReadNullableString(reader, fieldDefaultValue);
        paramControlAttributeId.Value = ReadNullableInt(reader, fieldControlAttributeId);
        command.ExecuteNonQuery();
        retVal++;
      }
      t.Commit();
      reader.Close();
      return retVal;
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
      reader.Close();
      throw;
    }
  }

  internal int WriteInfoGroupDefTable(IDataReader reader)
  {
    try
    {
      // InfoGroupOrder is read with the non-nullable 16-bit reader, so every row must carry an
      // order value.
      ReliableNpgsqlCommand command = CreateCommand(InsertInfoGroupDef);
      using DbTransaction t = command.Connection.BeginTransaction();
      NpgsqlParameter paramMetaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
      NpgsqlParameter paramIsVisible = command.Parameters.Add(CreateParameter("isVisible", NpgsqlDbType.Boolean));
      NpgsqlParameter paramInfoGroupOrder = command.Parameters.Add(CreateParameter("infoGroupOrder", NpgsqlDbType.Smallint));
      int fieldMetaId = reader.GetOrdinal("MetaId");
      int fieldIsVisible = reader.GetOrdinal("IsVisible");
      int fieldInfoGroupOrder = reader.GetOrdinal("InfoGroupOrder");
      int retVal = 0;
      while (reader.Read())
      {
        paramMetaId.Value = reader.GetInt32(fieldMetaId);
        paramIsVisible.Value = ReadBoolean(reader, fieldIsVisible);
        paramInfoGroupOrder.Value = ReadSmallInt(reader, fieldInfoGroupOrder);
        command.ExecuteNonQuery();
        retVal++;
      }
      t.Commit();
      reader.Close();
      return retVal;
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
      reader.Close();
      throw;
    }
  }

  internal int WriteSymbolDefTable(IDataReader reader)
  {
    try
    {
      // Fifteen parameters in table order, with SymbolId first. SymbolSize, OffsetX and OffsetY
      // are required doubles, BorderWidth and BorderColor may be NULL, and SymbolIndex is a
      // required 16-bit value.
      ReliableNpgsqlCommand command = CreateCommand(InsertSymbolDef);
      using DbTransaction t = command.Connection.BeginTransaction();
      NpgsqlParameter paramSymbolId = command.Parameters.Add(CreateParameter("symbolId", NpgsqlDbType.Integer));
      NpgsqlParameter paramMetaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
      NpgsqlParameter paramClassId = command.Parameters.Add(CreateParameter("classId", NpgsqlDbType.Integer));
      NpgsqlParameter paramGeoDefId = command.Parameters.Add(CreateParameter("geoDefId", NpgsqlDbType.Integer));
      NpgsqlParameter paramCode = command.Parameters.Add(CreateParameter("code", NpgsqlDbType.Varchar));
      NpgsqlParameter paramFont = command.Parameters.Add(CreateParameter("font", NpgsqlDbType.Varchar));
      NpgsqlParameter paramIconReference = command.Parameters.Add(CreateParameter("iconReference", NpgsqlDbType.Varchar));
      NpgsqlParameter paramSymbolSize = command.Parameters.Add(CreateParameter("symbolSize", NpgsqlDbType.Double));
      NpgsqlParameter paramSymbolIndex = command.Parameters.Add(CreateParameter("symbolIndex", NpgsqlDbType.Smallint));
      NpgsqlParameter paramColor = command.Parameters.Add(CreateParameter("color", NpgsqlDbType.Integer));
      NpgsqlParameter paramType = command.Parameters.Add(CreateParameter("type", NpgsqlDbType.Varchar));
      NpgsqlParameter paramBorderWidth = command.Parameters.Add(CreateParameter("borderWidth", NpgsqlDbType.Double));
      NpgsqlParameter paramBorderColor = command.Parameters.Add(CreateParameter("borderColor", NpgsqlDbType.Integer));
      NpgsqlParameter paramOffsetX = command.Parameters.Add(CreateParameter("offsetX", NpgsqlDbType.Double));
      NpgsqlParameter paramOffsetY = command.Parameters.Add(CreateParameter("offsetY", NpgsqlDbType.Double));
      int fieldSymbolId = reader.GetOrdinal("SymbolId");
      int fieldMetaId = reader.GetOrdinal("MetaId");
      int fieldClassId = reader.GetOrdinal("ClassId");
      int fieldGeoDefId = reader.GetOrdinal("GeoDefId");
      int fieldCode = reader.GetOrdinal("Code");
      int fieldFont = reader.GetOrdinal("Font");
      int fieldIconReference = reader.GetOrdinal("IconReference");
      int fieldSymbolSize = reader.GetOrdinal("SymbolSize");
      int fieldSymbolIndex = reader.GetOrdinal("SymbolIndex");
      int fieldColor = reader.GetOrdinal("Color");
      int fieldType = reader.GetOrdinal("Type");
      int fieldBorderWidth = reader.GetOrdinal("BorderWidth");
      int fieldBorderColor = reader.GetOrdinal("BorderColor");
      int fieldOffsetX = reader.GetOrdinal("OffsetX");
      int fieldOffsetY = reader.GetOrdinal("OffsetY");
      int retVal = 0;
      while (reader.Read())
      {
        paramSymbolId.Value = reader.GetInt32(fieldSymbolId);
        paramMetaId.Value = reader.GetInt32(fieldMetaId);
        paramClassId.Value = reader.GetInt32(fieldClassId);
        paramGeoDefId.Value = reader.GetInt32(fieldGeoDefId);
        paramCode.Value = ReadNullableString(reader, fieldCode);
        paramFont.Value = ReadNullableString(reader, fieldFont);
        paramIconReference.Value = ReadNullableString(reader, fieldIconReference);
        paramSymbolSize.Value = reader.GetDouble(fieldSymbolSize);
        paramSymbolIndex.Value = ReadSmallInt(reader, fieldSymbolIndex);
        paramColor.Value = reader.GetInt32(fieldColor);
        paramType.Value = reader.GetString(fieldType);
        paramBorderWidth.Value = ReadNullableDouble(reader, fieldBorderWidth);
        paramBorderColor.Value = ReadNullableInt(reader, fieldBorderColor);
        paramOffsetX.Value = reader.GetDouble(fieldOffsetX);
        paramOffsetY.Value = reader.GetDouble(fieldOffsetY);
        command.ExecuteNonQuery();
        retVal++;
      }
      t.Commit();
      reader.Close();
      return retVal;
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
      reader.Close();
      throw;
    }
  }

  internal int WriteAlternativeDefTable(IDataReader reader)
  {
    try
    {
      // Every alternative value is a required string tied to its attribute definition.
      ReliableNpgsqlCommand command = CreateCommand(InsertAlternativeDef);
      using DbTransaction t = command.Connection.BeginTransaction();
      NpgsqlParameter paramMetaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
      NpgsqlParameter paramAttributeDefId = command.Parameters.Add(CreateParameter("attributeDefId", NpgsqlDbType.Integer));
      NpgsqlParameter paramValue = command.Parameters.Add(CreateParameter("value", NpgsqlDbType.Varchar));
      int fieldMetaId = reader.GetOrdinal("MetaId");
      int fieldAttributeDefId = reader.GetOrdinal("AttributeDefId");
      int fieldValue = reader.GetOrdinal("Value");
      int retVal = 0;
      while (reader.Read())
      {
        paramMetaId.Value = reader.GetInt32(fieldMetaId);
        paramAttributeDefId.Value = reader.GetInt32(fieldAttributeDefId);
        paramValue.Value = reader.GetString(fieldValue);
        command.ExecuteNonQuery();
        retVal++;
      }
      t.Commit();
      reader.Close();
      return retVal;
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
      reader.Close();
      throw;
    }
  }

  internal int WriteAlternativeMemberTable(IDataReader reader)
  {
    try
    {
      // The parameters follow the constant's VALUES order, not the reader's. SelectionId and
      // AttributeMemberId may be NULL, while AlternativeMemberId is required.
      ReliableNpgsqlCommand command = CreateCommand(InsertAlternativeMember);
      using DbTransaction t = command.Connection.BeginTransaction();
      NpgsqlParameter paramAlternativeDefId = command.Parameters.Add(CreateParameter("alternativeDefId", NpgsqlDbType.Integer));
      NpgsqlParameter paramSelectionId = command.Parameters.Add(CreateParameter("selectionId", NpgsqlDbType.Integer));
      NpgsqlParameter paramIsVisible = command.Parameters.Add(CreateParameter("isVisible", NpgsqlDbType.Boolean));
      NpgsqlParameter paramAlternativeMemberId = command.Parameters.Add(CreateParameter("alternativeMemberId", NpgsqlDbType.Integer));
      NpgsqlParameter paramAttributeMemberId = command.Parameters.Add(CreateParameter("attributeMemberId", NpgsqlDbType.Integer));
      int fieldAlternativeDefId = reader.GetOrdinal("AlternativeDefId");
      int fieldSelectionId = reader.GetOrdinal("SelectionId");
      int fieldIsVisible = reader.GetOrdinal("IsVisible");
      int fieldAlternativeMemberId = reader.GetOrdinal("AlternativeMemberId");
      int fieldAttributeMemberId = reader.GetOrdinal("AttributeMemberId");
      int retVal = 0;
      while (reader.Read())
      {
        paramAlternativeDefId.Value = reader.GetInt32(fieldAlternativeDefId);
        paramSelectionId.Value = ReadNullableInt(reader, fieldSelectionId);
        paramIsVisible.Value = ReadBoolean(reader, fieldIsVisible);
        paramAlternativeMemberId.Value = reader.GetInt32(fieldAlternativeMemberId);
        paramAttributeMemberId.Value = ReadNullableInt(reader, fieldAttributeMemberId);
        command.ExecuteNonQuery();
        retVal++;
      }
      t.Commit();
      reader.Close();
      return retVal;
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
      reader.Close();
      throw;
    }
  }

  internal int WriteVersionReferenceTable(IDataReader reader)
  {
    try
    {
      // Name is required, and Description and Type may be NULL.
      ReliableNpgsqlCommand command = CreateCommand(InsertVersionReference);
      using DbTransaction t = command.Connection.BeginTransaction();
      NpgsqlParameter paramVersionReferenceId = command.Parameters.Add(CreateParameter("versionReferenceId", NpgsqlDbType.Integer));
      NpgsqlParameter paramName = command.Parameters.Add(CreateParameter("name", NpgsqlDbType.Varchar));
      NpgsqlParameter paramDescription = command.Parameters.Add(CreateParameter("description", NpgsqlDbType.Varchar));
      NpgsqlParameter paramType = command.Parameters.Add(CreateParameter("type", NpgsqlDbType.Varchar));
      int fieldVersionReferenceId = reader.GetOrdinal("VersionReferenceId");
      int fieldName = reader.GetOrdinal("Name");
      int fieldDescription = reader.GetOrdinal("Description");
      int fieldType = reader.GetOrdinal("Type");
      int retVal = 0;
      while (reader.Read())
      {
        paramVersionReferenceId.Value = reader.GetInt32(fieldVersionReferenceId);
        paramName.Value = reader.GetString(fieldName);
        paramDescription.Value = ReadNullableString(reader, fieldDescription);
        paramType.Value = ReadNullableString(reader, fieldType);
        command.ExecuteNonQuery();
        retVal++;
      }
      t.Commit();
      reader.Close();
      return retVal;
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
      reader.Close();
      throw;
    }
  }

  internal int WriteGeoObjectRuleTable(IDataReader reader)
  {
    try
    {
      // Each row pairs a geo object definition with an object definition, and both ids are
      // required.
      ReliableNpgsqlCommand command = CreateCommand(InsertGeoObjectRule);
      using DbTransaction t = command.Connection.BeginTransaction();
      NpgsqlParameter paramGeoObjDefId = command.Parameters.Add(CreateParameter("geoObjDefId", NpgsqlDbType.Integer));
      NpgsqlParameter paramObjectDefId = command.Parameters.Add(CreateParameter("objectDefId", NpgsqlDbType.Integer));
      int fieldGeoObjDefId = reader.GetOrdinal("GeoObjDefId");
      int fieldObjectDefId = reader.GetOrdinal("ObjectDefId");
      int retVal = 0;
      while (reader.Read())
      {
        paramGeoObjDefId.Value = reader.GetInt32(fieldGeoObjDefId);
        paramObjectDefId.Value = reader.GetInt32(fieldObjectDefId);
        command.ExecuteNonQuery();
        retVal++;
      }
      t.Commit();
      reader.Close();
      return retVal;
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
      reader.Close();
      throw;
    }
  }

  internal int WriteGeoObjectDefTable(IDataReader reader)
  {
    try
    {
      // Code and Type are required strings, and the visibility flag comes from an integer column
      // where only 1 means true.
      ReliableNpgsqlCommand command = CreateCommand(InsertGeoObjectDef);
      using DbTransaction t = command.Connection.BeginTransaction();
      NpgsqlParameter paramMetaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
      NpgsqlParameter paramCode = command.Parameters.Add(CreateParameter("code", NpgsqlDbType.Varchar));
      NpgsqlParameter paramType = command.Parameters.Add(CreateParameter("type", NpgsqlDbType.Varchar));
      NpgsqlParameter paramIsVisible = command.Parameters.Add(CreateParameter("isVisible", NpgsqlDbType.Boolean));
      int fieldMetaId = reader.GetOrdinal("MetaId");
      int fieldCode = reader.GetOrdinal("Code");
      int fieldType = reader.GetOrdinal("Type");
      int fieldIsVisible = reader.GetOrdinal("IsVisible");
      int retVal = 0;
      while (reader.Read())
      {
        paramMetaId.Value = reader.GetInt32(fieldMetaId);
        paramCode.Value = reader.GetString(fieldCode);
        paramType.Value = reader.GetString(fieldType);
        paramIsVisible.Value = ReadBoolean(reader, fieldIsVisible);
        command.ExecuteNonQuery();
        retVal++;
      }
      t.Commit();
      reader.Close();
      return retVal;
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
      reader.Close();
      throw;
    }
  }

  internal int WriteRelationDefTable(IDataReader reader)
  {
    try
    {
      // ParentText and ChildText are required, and RelationTypeDefId may be NULL. The Equal flag
      // is read with the non-nullable reader.
      ReliableNpgsqlCommand command = CreateCommand(InsertRelationDef);
      using DbTransaction t = command.Connection.BeginTransaction();
      NpgsqlParameter paramMetaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
      NpgsqlParameter paramParentText = command.Parameters.Add(CreateParameter("parentText", NpgsqlDbType.Varchar));
      NpgsqlParameter paramChildText = command.Parameters.Add(CreateParameter("childText", NpgsqlDbType.Varchar));
      NpgsqlParameter paramEqual = command.Parameters.Add(CreateParameter("equal", NpgsqlDbType.Boolean));
      NpgsqlParameter paramRelationTypeDefId = command.Parameters.Add(CreateParameter("relationTypeDefId", NpgsqlDbType.Integer));
      int fieldMetaId = reader.GetOrdinal("MetaId");
      int fieldParentText = reader.GetOrdinal("ParentText");
      int fieldChildText = reader.GetOrdinal("ChildText");
      int fieldEqual = reader.GetOrdinal("Equal");
      int fieldRelationTypeDefId = reader.GetOrdinal("RelationTypeDefId");
      int retVal = 0;
      while (reader.Read())
      {
        paramMetaId.Value = reader.GetInt32(fieldMetaId);
        paramParentText.Value = reader.GetString(fieldParentText);
        paramChildText.Value = reader.GetString(fieldChildText);
        paramEqual.Value = ReadBoolean(reader, fieldEqual);
        paramRelationTypeDefId.Value = ReadNullableInt(reader, fieldRelationTypeDefId);
        command.ExecuteNonQuery();
        retVal++;
      }
      t.Commit();
      reader.Close();
      return retVal;
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
      reader.Close();
      throw;
    }
  }

  internal int WriteRelationRuleTable(IDataReader reader)
  {
    try
    {
      // ParentId and ChildId are required, and RelCode may be NULL.
      ReliableNpgsqlCommand command = CreateCommand(InsertRelationRule);
      using DbTransaction t = command.Connection.BeginTransaction();
      NpgsqlParameter paramMetaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
      NpgsqlParameter paramParentId = command.Parameters.Add(CreateParameter("parentId", NpgsqlDbType.Integer));
      NpgsqlParameter paramChildId = command.Parameters.Add(CreateParameter("childId", NpgsqlDbType.Integer));
      NpgsqlParameter paramIsVisible = command.Parameters.Add(CreateParameter("isVisible", NpgsqlDbType.Boolean));
      NpgsqlParameter paramRelCode = command.Parameters.Add(CreateParameter("relCode", NpgsqlDbType.Varchar));
      int fieldMetaId = reader.GetOrdinal("MetaId");
      int fieldParentId = reader.GetOrdinal("ParentId");
      int fieldChildId = reader.GetOrdinal("ChildId");
      int fieldIsVisible = reader.GetOrdinal("IsVisible");
      int fieldRelCode = reader.GetOrdinal("RelCode");
      int retVal = 0;
      while (reader.Read())
      {
        paramMetaId.Value = reader.GetInt32(fieldMetaId);
        paramParentId.Value = reader.GetInt32(fieldParentId);
        paramChildId.Value = reader.GetInt32(fieldChildId);
        paramIsVisible.Value = ReadBoolean(reader, fieldIsVisible);
        paramRelCode.Value = ReadNullableString(reader, fieldRelCode);
        command.ExecuteNonQuery();
        retVal++;
      }
      t.Commit();
      reader.Close();
      return retVal;
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
      reader.Close();
      throw;
    }
  }

  internal int WriteRelationTypeDefTable(IDataReader reader)
  {
    try
    {
      // Each relation type is a required meta id and label pair.
      ReliableNpgsqlCommand command = CreateCommand(InsertRelationTypeDef);
      using DbTransaction t = command.Connection.BeginTransaction();
      NpgsqlParameter paramMetaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
      NpgsqlParameter paramLabel = command.Parameters.Add(CreateParameter("label", NpgsqlDbType.Varchar));
      int fieldMetaId = reader.GetOrdinal("MetaId");
      int fieldLabel = reader.GetOrdinal("Label");
      int retVal = 0;
      while (reader.Read())
      {
        paramMetaId.Value = reader.GetInt32(fieldMetaId);
        paramLabel.Value = reader.GetString(fieldLabel);
        command.ExecuteNonQuery();
        retVal++;
      }
      t.Commit();
      reader.Close();
      return retVal;
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
      reader.Close();
      throw;
    }
  }
  #endregion
}
