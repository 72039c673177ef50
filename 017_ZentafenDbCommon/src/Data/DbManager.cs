/*
 * Creates, fills and upgrades the application's PostgreSQL databases over the one connection held
 * by the base class. CreateNewDb is the main path: folders and an optional tablespace, the
 * database, seeded sequence counters, a metadata template load, counters recalibrated from the
 * loaded tables, server functions, an Idf file, and finally site, user and version objects written
 * through a new session. New-format templates get this manager handed to template.ReadMetaTables,
 * and its internal Write...Table methods each copy one metadata table from an IDataReader; older
 * templates are restored from dump files with pg_restore. ExportMetadataTemplate goes the other
 * way, and UpdateDatabaseModel upgrades an existing database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Linq;
using NpgsqlTypes;
using Npgsql;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.SystemUtils;
using Zentafen.Db.Common.Properties;

namespace Zentafen.Db.Common.Data
{
    /// <summary>
    /// Adds database creation, template import and export, and schema upgrade to DbManagerBase. The
    /// connection, its string builder and the Database property come from the base class, so all
    /// statements issued here share that one connection.
    /// </summary>
    public class DbManager : DbManagerBase
    {
        /// <summary>
        /// Insert statements for the Write...Table methods. All but InsertAttributeMember omit a
        /// column list, so their placeholder order must match the column order of the table as
        /// created by the template's CreateTables script; reordering either side puts values into
        /// the wrong columns or fails on type. The :name placeholders bind by name to the
        /// parameters made in CreateParameter, whose names carry no colon.
        /// </summary>
        internal const string InsertSysDefs = "INSERT INTO \"SysDefs\" VALUES(:systemId, :metaId);";
        internal const string InsertDefinition = "INSERT INTO \"Definition\" VALUES(:metaId, :verRefId, :name, :description, :toolTip, :help, :externalId, :isSysDef);";
        internal const string InsertAttributeDef = "INSERT INTO \"AttributeDef\" VALUES(:metaId, :label, :multipleAllowed, :freeValueAllowed, :notNull, :dataType, :unit, :length);";
        internal const string InsertClassDef = "INSERT INTO \"ClassDef\" VALUES(:metaId, :canAddSubclass, :specRegIsActive, :infoGroupDefId, :isUserEditable, :getHighId, :showAsObjInfo, :subClassDesignatorId, :classOrder);";
        internal const string InsertSubClassDef = "INSERT INTO \"SubClassDef\" VALUES(:metaId, :classId);";
        internal const string InsertObjectDef = "INSERT INTO \"ObjectDef\" VALUES(:metaId, :code, :publicId, :color, :canAddAttribute, :isVisible);";
        /// <summary>
        /// Names its columns, so this insert does not depend on the column order of
        /// AttributeMember, and any column not listed takes its default.
        /// </summary>
        internal const string InsertAttributeMember = "INSERT INTO \"AttributeMember\" (\"AttributeMemberId\", \"ObjectDefId\", \"AttributeDefId\", \"AttributeOrder\", \"IsVisible\", \"DefaultValue\", \"ControlAttributeId\") VALUES(:attributeMemberId, :objectDefId, :attributeDefId, :attributeOrder, :isVisible, :defaultValue, :controlAttributeId);";
        internal const string InsertInfoGroupDef = "INSERT INTO \"InfoGroupDef\" VALUES(:metaId, :isVisible, :infoGroupOrder);";
        /// <summary>
        /// Positional insert of fifteen values; SymbolId comes first and is supplied from the
        /// source rows rather than drawn from a sequence.
        /// </summary>
        internal const string InsertSymbolDef = "INSERT INTO \"SymbolDef\" VALUES(:symbolId, :metaId, :classId, :geoDefId, :code, :font, :iconReference, :symbolSize, :symbolIndex, :color, :type, :borderWidth, :borderColor, :offsetX, :offsetY);";
        internal const string InsertAlternativeDef = "INSERT INTO \"AlternativeDef\" VALUES(:metaId, :attributeDefId, :value);";
        /// <summary>
        /// The two ids sit after selectionId and isVisible here, so for this positional insert to
        /// line up the AlternativeMember table must have alternativeMemberId fourth and
        /// attributeMemberId fifth.
        /// </summary>
        internal const string InsertAlternativeMember = "INSERT INTO \"AlternativeMember\" VALUES(:alternativeDefId, :selectionId, :isVisible, :alternativeMemberId, :attributeMemberId);";
        internal const string InsertVersionReference = "INSERT INTO \"VersionReference\" VALUES(:versionReferenceId, :name, :description, :type);";
        internal const string InsertGeoObjectRule = "INSERT INTO \"GeoObjectRule\" VALUES(:geoObjDefId, :objectDefId);";
        internal const string InsertGeoObjectDef = "INSERT INTO \"GeoObjectDef\" VALUES(:metaId, :code, :type, :isVisible);";
        internal const string InsertRelationDef = "INSERT INTO \"RelationDef\" VALUES(:metaId, :parentText, :childText, :equal, :relationTypeDefId);";
        internal const string InsertRelationRule = "INSERT INTO \"RelationRule\" VALUES(:metaId, :parentId, :childId, :isVisible, :relCode);";
        internal const string InsertRelationTypeDef = "INSERT INTO \"RelationTypeDef\" VALUES(:metaId, :label);";

        public DbManager(string connectionString)
            : base(connectionString)
        {
        }
        public DbManager(ReliableNpgsqlConnection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Builds the "PG:" connection string form used by OGR from the current connection string,
        /// joining key=value pairs with single spaces. Example: host db1, port 5432, database
        /// Site1, user admin and password pw give "PG:host=db1 port=5432 dbname=Site1 user=admin
        /// password=pw". Values are inserted as they stand, without quoting, and the password is
        /// part of the result.
        /// </summary>
        public string OgrConnectionString()
        {
            NpgsqlConnectionStringBuilder builder = new(_connection.ConnectionString);
            builder.PersistSecurityInfo = true;
            List<string> parts = new List<string>();
            parts.Add("PG:host=" + builder.Host);
            parts.Add("port=" + builder.Port.ToString());
            parts.Add("dbname=" + builder.Database);
            parts.Add("user=" + builder.Username);
            parts.Add("password=" + builder.Password);

            return String.Join(" ", parts.ToArray());
        }

        /// <summary>
        /// Creates a new database from a template and returns the Idf file that opens it;
        /// objTemplate must be a MetadataTemplate or an OldMetadataTemplate. On any failure the
        /// initialization session, if it was opened, is closed, this manager is closed and the
        /// exception is rethrown to the caller.
        /// </summary>
        public IdfFile CreateNewDb(IDbSessionFactory sessionFactory, string targetDirectory, string id, string name,
            string dbName, string primaryUser, string signature, string password, int coordinateSystemSrid, int heightSystemSrid, object objTemplate)
        {
            var template = objTemplate as MetadataTemplate;
            var oldTemplate = objTemplate as OldMetadataTemplate;
            // Both casts give null for any other type or for a null argument, so an unknown
            // template object stops here before any folder or database is created.
            if (template == null && oldTemplate == null)
            {
                throw new ApplicationException("Unsupported template format!");
            }

            // The sanitized name is used from here on for the folder, the tablespace and the
            // database, so all three carry the same name.
            dbName = UtilFunctions.MakeValidDirectoryName(dbName);

            // The database folder is targetDirectory plus the database name and is created when
            // missing; the Idf file later goes into targetDirectory itself, one level above.
            DirectoryInfo targetDir = new DirectoryInfo(Path.Combine(targetDirectory, dbName));
            if (!targetDir.Exists)
                targetDir.Create();

            IdfFile idfFile;
            IDbSession newDbSession = null;

            try
            {
                DirectoryInfo tablespaceRoot;
                CreateFolderTree(targetDir.FullName, out tablespaceRoot);

                string tablespaceDirectory = targetDir.FullName;
                string tablespaceName = dbName;
                // With user tablespaces on, the tablespace is named after the database and placed
                // in System\Database below the database folder; with them off, a null tablespace
                // name is passed to CreateDatabase.
                if (Functions.UseUserTablespaces())
                {
                    // A path starting with two backslashes is a UNC share such as
                    // \\server\share\Sites\Db1; only such paths are translated, while a local path
                    // like D:\Sites\Db1 is used as it is.
                    if (tablespaceDirectory.StartsWith("\\\\"))
                    {
                        try
                        {
                            // Tablespaces require a physical path on the actual server, not just a network path.
                            // Therefore we have to run this at server side to be able to translate a network path into a physical path.
                            string localDatabaseDirectory = GetLocalDatabaseDirectoryFromUnc(tablespaceDirectory);
                            // An empty translation result counts as failure just like an exception
                            // does; both end in the catch below.
                            if (String.IsNullOrEmpty(localDatabaseDirectory))
                            {
                                throw new Exception("Could not translate directory '" + targetDirectory + "' into a local path. Databases can only be stored on physical disks on the actual server.");
                            }
                            tablespaceDirectory = localDatabaseDirectory;
                        }
                        catch (Exception ex)
                        {
                            // Every failure inside, including the one thrown just above, is
                            // rewrapped here with only its message, so the caller sees a single
                            // plain Exception whose text contains the inner message.
                            throw new Exception("Could not translate directory '" + targetDirectory + "' into a local pathwith error: " + ex.Message);
                        }
                    }
                    // When a translation happened the tablespace path is built from the
                    // server-side directory, while the folder tree above was created through the
                    // share.
                    CreateTableSpace(dbName, Path.Combine(tablespaceDirectory, @"System\Database"));
                }
                else
                {
                    tablespaceName = null;
                }
                CreateDatabase(dbName, tablespaceName, true/*DatabaseAdministrator*/);
                // From here on Database names the new database; the counters, template import,
                // functions and Idf file below all come after this assignment.
                this.Database = dbName;

                // Sequence names mapped to counter values, each starting at 1. AddCounters
                // receives these nine before any template table exists; the values are replaced
                // after the import.
                SortedList<string, int> slMaxValues = new SortedList<string, int>();
                slMaxValues.Add("definition_metaid_seq", 1);
                slMaxValues.Add("attribute_attributeid_seq", 1);
                slMaxValues.Add("attributevalue_attributevalueid_seq", 1);
                slMaxValues.Add("event_eventid_seq", 1);
                slMaxValues.Add("historicgeoobject_id_seq", 1);
                slMaxValues.Add("object_objectid_seq", 1);
                slMaxValues.Add("symbolid_seq", 1);
                slMaxValues.Add("versionreference_id_seq", 1);
                slMaxValues.Add("graduatesymboldef_id_seq", 1);

                AddCounters(slMaxValues);

                // The type check at the top guarantees one of the two is non-null, so exactly one
                // import runs.
                if (template != null)
                    ImportMetadataTemplate(template);
                else if (oldTemplate != null)
                    ImportOldMetadataTemplate(oldTemplate);

                // Retrieve all counters that need to be commonly updated from here on
                slMaxValues["definition_metaid_seq"] = GetCounterStartValue("Definition", "MetaId");
                slMaxValues["attribute_attributeid_seq"] = GetCounterStartValue("Attribute", "AttributeId");
                // These two sequences were not in the first list, so they are added rather than
                // assigned and AddCounters never saw them. SortedList.Add throws on a key already
                // present, so moving either name into the list above would make these lines fail.
                slMaxValues.Add("attributememberid_seq", GetCounterStartValue("AttributeMember", "AttributeMemberId"));
                slMaxValues.Add("alternativememberid_seq", GetCounterStartValue("AlternativeMember", "AlternativeMemberId"));
                slMaxValues["attributevalue_attributevalueid_seq"] = GetCounterStartValue("AttributeValue", "AttributeValueId");
                slMaxValues["event_eventid_seq"] = GetCounterStartValue("Event", "EventId");
                slMaxValues["historicgeoobject_id_seq"] = GetCounterStartValue("HistoricGeoObject", "Id");
                slMaxValues["object_objectid_seq"] = GetCounterStartValue("Object", "ObjectId");
                slMaxValues["symbolid_seq"] = GetCounterStartValue("SymbolDef", "SymbolId");
                slMaxValues["versionreference_id_seq"] = GetCounterStartValue("VersionReference", "VersionReferenceId");
                slMaxValues["graduatesymboldef_id_seq"] = GetCounterStartValue("GraduateSymbolDef", "Id");

                // UpdateCounters now receives eleven entries, each taken from the table and column
                // named next to it after the template rows were loaded.
                UpdateCounters(slMaxValues);

                // The three function scripts run after the template import; UpdateDatabaseModel
                // calls the same three in the same order.
                CreatePublicIdFunctions();
                CreateConvertRtfFunctions();
                CreateMakeRasterFunction();

                // Create Idf file to acces database
                idfFile = IdfFile.CreateAndSave(targetDirectory, name, dbName, id, this._connectionStringBuilder, this._connection.PostgreSqlVersion);

                // Given the new database name here, while UpdateDatabaseModel passes null instead.
                CreateUserAndGrantDatabaseAccess(dbName);

                // The initial objects are written through a separate session opened on the freshly
                // saved Idf file, not through this manager's own connection.
                newDbSession = sessionFactory.OpenIdfFileForDbInitialization(idfFile);

                // All seeding below is committed together or rolled back together; after a
                // rollback the exception still travels on to the outer catch, which closes this
                // session.
                using (IDbTransaction transaction = newDbSession.DbFacade.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
                {
                    try
                    {
                        IDataDAO dataDao = newDbSession.DbFacade.DataDAO;

                        IObject siteObject;
                        IObject userObject;
                        IObject versionInfo;
                        // Supplies the site, user and version-info objects that the attribute
                        // writes below fill in.
                        dataDao.CreateNewDatabaseObjects(out siteObject, out userObject, out versionInfo);

                        IObject so = siteObject;
                        IObject uo = userObject;
                        IObject vo = versionInfo;

                        so.Name = name;
                        // The site id and all version-info attributes use CreateIfNotExisting,
                        // while the three user attributes use ReturnNull; the handling value is
                        // handed to SetAttributeValue unchanged.
                        dataDao.SetAttributeValue(so, SystemDefinitions.AttributeSiteIdMetaId, id, AttributeHandling.CreateIfNotExisting);

                        // The admin group is looked up through its system meta id; if Get returns
                        // null, reading adminGroup.Value throws, the general catch rolls back and
                        // the whole creation fails.
                        IAlternativeDef adminGroup = newDbSession.DbFacade.Get<IAlternativeDef>(newDbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AlternativeAdminMetaId));
                        uo.Name = primaryUser;
                        dataDao.SetAttributeValue(uo, SystemDefinitions.AttributeUsernameMetaId, signature, AttributeHandling.ReturnNull);
                        dataDao.SetAttributeValue(uo, SystemDefinitions.AttributePasswordMetaId, password, AttributeHandling.ReturnNull);
                        dataDao.SetAttributeValue(uo, SystemDefinitions.AttributeGroupMetaId, adminGroup.Value, AttributeHandling.ReturnNull);
                        dataDao.SetAttributeValue(vo, SystemDefinitions.AttributeCoordinateSystemMetaId, coordinateSystemSrid, AttributeHandling.CreateIfNotExisting);
                        dataDao.SetAttributeValue(vo, SystemDefinitions.AttributeHeightSystemMetaId, heightSystemSrid, AttributeHandling.CreateIfNotExisting);
                        dataDao.SetAttributeValue(vo, SystemDefinitions.AttributeInvalidRMSMetaId, 0.05, AttributeHandling.CreateIfNotExisting);
                        dataDao.SetAttributeValue(vo, SystemDefinitions.AttributeHighestRMSMetaId, 0.03, AttributeHandling.CreateIfNotExisting);
                        dataDao.SetAttributeValue(vo, SystemDefinitions.AttributeOffsetXMetaId, 0.0, AttributeHandling.CreateIfNotExisting);
                        dataDao.SetAttributeValue(vo, SystemDefinitions.AttributeOffsetYMetaId, 0.0, AttributeHandling.CreateIfNotExisting);

                        dataDao.SetAttributeValue(vo, SystemDefinitions.AttributeReservedMeasureIdMetaId, PublicIdManager.DefaultLowerLimit, AttributeHandling.CreateIfNotExisting);
                        dataDao.SetAttributeValue(vo, SystemDefinitions.AttributeReservedIdMetaId, PublicIdManager.DefaultUpperLimit, AttributeHandling.CreateIfNotExisting);
                        transaction.Commit();
                    }
                    catch (MissingAttributeException ex)
                    {
                        // Logged with its own prefix but otherwise handled like the general case
                        // below: roll back, then rethrow to the outer catch, which logs the same
                        // exception a second time.
                        Kernel32.DebugLog("MissingAttributeException: {0}", ex.ToString());
                        transaction.Rollback();
                        throw;
                    }
                    catch (Exception ex)
                    {
                        Kernel32.DebugLog(ex.ToString());
                        transaction.Rollback();
                        throw;
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure after the folder was created ends here: log, close the
                // initialization session if it was opened, close this manager and rethrow.
                Kernel32.DebugLog(ex.ToString());

                if (newDbSession != null)
                    newDbSession.Close(false);

                Close();
                throw;
            }

            return idfFile;
        }

        // This is a copy from the above, without idfFile.
        public void CreateEmptyDatabase(string targetDirectory, string dbName, MetadataTemplate template, bool remoteDb)
        {
            // Unlike CreateNewDb, targetDirectory is itself the database folder and tablespace
            // location, dbName is not sanitized, and the remoteDb flag rather than a leading
            // double backslash decides whether the path is translated to a server path.
            DirectoryInfo targetDir = new DirectoryInfo(targetDirectory);
            if (!targetDir.Exists)
                targetDir.Create();

            string tablespaceName = null;
            if (Functions.UseUserTablespaces())
            {
                string tablespaceDirectory;
                if (remoteDb)
                {
                    try
                    {
                        // Tablespaces require a physical path on the actual server, not just a network path.
                        // Therefore we have to run this at server side to be able to translate a network path into a physical path.
                        string localDatabaseDirectory = GetLocalDatabaseDirectoryFromUnc(targetDirectory);
                        if (String.IsNullOrEmpty(localDatabaseDirectory))
                        {
                            throw new Exception("Could not translate directory '" + targetDirectory + "' into a local path. Databases can only be stored on physical disks on the actual server.");
                        }
                        tablespaceDirectory = localDatabaseDirectory;
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Could not translate directory '" + targetDirectory + "' into a local path with error: " + ex.Message);
                    }
                }
                else
                {
                    tablespaceDirectory = targetDirectory;
                }
                // The tablespace sits directly in the given or translated folder, without the
                // System\Database subfolder that CreateNewDb uses.
                CreateTableSpace(dbName, tablespaceDirectory);
                tablespaceName = dbName;
            }
            // Only the database itself is created here; no counters, functions, Idf file or
            // session follow.
            CreateDatabase(dbName, tablespaceName, true/*DatabaseAdministrator*/);
        }

        /// <summary>
        /// Rewrites a constraint script so that selected ALTER TABLE statements are commented out.
        /// Statements are expected in two lines: one starting exactly with ALTER TABLE and holding
        /// a quoted table name, then an ADD CONSTRAINT line naming the constraint. When the
        /// lowercased constraint name is a key of slConstraintsToFilter, both lines get a leading
        /// "--". Comment lines and blank lines are copied; any other line that does not follow an
        /// ALTER TABLE line is dropped. Parse errors are logged and rethrown.
        /// </summary>
        static string FilterPrimaryKeyConstraints(string primaryKeyConstraintsSql, SortedList<string, int> slConstraintsToFilter)
        {
            int lineNo = -1;

            StringBuilder sb = new StringBuilder();
            StringReader sr = new StringReader(primaryKeyConstraintsSql);

            try
            {
                string previousAlterStatement = null;

                while (true)
                {
                    string s = sr.ReadLine();
                    if (s == null)
                        break;

                    lineNo++;

                    // Comment lines pass through at once, even between an ALTER TABLE line and its
                    // ADD line, in which case the comment lands before the pair in the output.
                    if (s.StartsWith("--"))
                    {
                        sb.AppendLine(s);
                        continue;
                    }
                    if (s.StartsWith("ALTER TABLE"))
                    {
                        // The ALTER line must hold a double-quoted name, as in ALTER TABLE ONLY
                        // "AttributeMember"; without a pair of quotes the whole filter throws. The
                        // line is held back until its ADD line has been seen.
                        int ind1 = s.IndexOf("\"");
                        int ind2 = s.IndexOf("\"", ind1 + 1);
                        if (ind1 == -1 || ind2 == -1)
                            throw new ApplicationException("Failed to find the table name in PrimaryKeyConstraint");

                        ind1++;

                        string tableName = s.Substring(ind1, ind2 - ind1);

                        previousAlterStatement = s;

                        continue;
                    }
                    if (previousAlterStatement != null)
                    {
                        // The line right after ALTER TABLE must read ADD CONSTRAINT name, in any
                        // letter case and separated by single spaces. Example: '    ADD CONSTRAINT
                        // "AttributeMember_pkey" PRIMARY KEY (...)' trims to the parts ADD,
                        // CONSTRAINT and "AttributeMember_pkey"; the quotes are stripped and
                        // attributemember_pkey is looked up. A line with fewer than three parts
                        // throws IndexOutOfRangeException.
                        string[] parts = s.TrimStart(' ').Split(' ');
                        if (parts[0].ToUpper() != "ADD" || parts[1].ToUpper() != "CONSTRAINT")
                            throw new ApplicationException("Invalid ADD CONSTRAINT: " + s);
                        string ConstraintName = parts[2];
                        if (ConstraintName[0] == '"')
                            ConstraintName = ConstraintName.Substring(1, ConstraintName.Length - 2);

                        if (slConstraintsToFilter.ContainsKey(ConstraintName.ToLower()))
                        {
                            // Prefixing both lines turns the whole statement into SQL comments, so
                            // it does not run when the script is executed, while its text stays in
                            // the output.
                            previousAlterStatement = "--" + previousAlterStatement;
                            s = "--" + s;
                        }

                        sb.AppendLine(previousAlterStatement);
                        sb.AppendLine(s);
                        previousAlterStatement = null;
                        continue;
                    }
                    // Only blank lines survive here; a statement that is neither a comment nor
                    // part of an ALTER TABLE pair is left out of the result.
                    if (s == "")
                        sb.AppendLine(s);
                }

                return sb.ToString();
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                throw;
            }
        }
        /// <summary>
        /// Writes this database's metadata into a template file in targetDirectory and returns null
        /// on success or the logged error text on failure; no exception reaches the caller. The
        /// file receives the metadata tables, the schema scripts with two primary keys and one
        /// foreign key commented out, and four descriptive values.
        /// </summary>
        public string ExportMetadataTemplate(string targetDirectory, string fileName)
        {
            try
            {
                DirectoryInfo targetDir = new DirectoryInfo(targetDirectory);
                if (!targetDir.Exists)
                    targetDir.Create();

                string fullName = Path.Combine(targetDirectory, fileName);
                // An existing file of the same name is deleted first.
                if (File.Exists(fullName))
                    File.Delete(fullName);

                MetadataDataAccess dataAccess = new MetadataDataAccess(Path.Combine(targetDirectory, (fileName == null) ? "MetadataTemplate.db3" : fileName)) { Encoding = "\"UTF-8\"" };

                // CreateTables runs before ExportMetadataTables, which is handed this manager as
                // its source of rows.
                dataAccess.CreateTables();

                dataAccess.ExportMetadataTables(this);

                SortedList<string, string> sql = new SortedList<string, string>();
                // SortedList orders by key, so the scripts reach AddSqlCommands sorted
                // alphabetically (CreateConstraints, CreateFunctions, CreateIndexes,
                // CreatePrimaryKeys, CreateTables) rather than in the order they are added here.
                sql.Add("CreateTables", Resources.CreateTables);

                // Keys are lowercase because FilterPrimaryKeyConstraints lowercases each
                // constraint name before the lookup; the int values are never read.
                SortedList<string, int> slPrimaryKeyConstraints = new SortedList<string, int>();
                slPrimaryKeyConstraints.Add("alternativemember_pkey", 0);
                slPrimaryKeyConstraints.Add("attributemember_pkey", 0);

                sql.Add("CreatePrimaryKeys", DbManager.FilterPrimaryKeyConstraints(Resources.AddPrimaryKeyConstraints, slPrimaryKeyConstraints));
                sql.Add("CreateIndexes", Resources.CreateIndexes);

                SortedList<string, int> slConstraints = new SortedList<string, int>();
                // The same filter is applied to the constraint script, commenting out the foreign
                // key between AlternativeMember and AttributeMember alongside the two primary keys
                // above.
                slConstraints.Add("fk_alternativemember_attributemember", 0);
                sql.Add("CreateConstraints", DbManager.FilterPrimaryKeyConstraints(Resources.AddConstraints, slConstraints));
                sql.Add("CreateFunctions", Resources.CreateFunctions);

                dataAccess.AddSqlCommands(sql);

                // Four key-value entries are stored: model version 2, the detected template
                // language, the local creation time in yyyy-MM-dd HH:mm:ss form, and the database
                // name taken from the connection.
                dataAccess.SetValue("ModelVersion", 2);
                dataAccess.SetValue("Language", DetectTemplateLanguage().ToString());
                dataAccess.SetValue("Created", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                dataAccess.SetValue("Name", this._connection.Database);

                // null signals success to callers; the catch below returns the error text instead.
                return null;
            }
            catch (Exception ex)
            {
                string errorDescription = string.Format("Exception in ExportMetadataTemplate(): {0}", ex.ToString());

                Kernel32.DebugLog(errorDescription);
                return errorDescription;
            }
        }

        /// <summary>
        /// Loads a new-format template into the current database in a fixed order: table creation,
        /// the SurrogateKeyAsPrimary script, the row load through template.ReadMetaTables,
        /// SurrogateKeyAsPrimary2, then primary keys, constraints, indexes and functions. Keys,
        /// constraints and indexes are applied only after all rows are in. Any exception is logged
        /// and rethrown, which makes CreateNewDb fail.
        /// </summary>
        public void ImportMetadataTemplate(MetadataTemplate template)
        {
            try
            {
                ExecuteNonQuery(template.ReadCreateTablesSql());

                ExecuteNonQuery(Zentafen.Db.Common.Properties.Resources.SurrogateKeyAsPrimary);

                // The Write...Table methods report a failed table by returning 0 rather than
                // throwing, so such a failure shows up here only if ReadMetaTables itself acts on
                // that count.
                template.ReadMetaTables(this);

                ExecuteNonQuery(Zentafen.Db.Common.Properties.Resources.SurrogateKeyAsPrimary2);

                ExecuteNonQuery(template.ReadCreatePrimaryKeysSql());
                ExecuteNonQuery(template.ReadConstraintsSql());
                ExecuteNonQuery(template.ReadCreateIndexesSql());
                ExecuteNonQuery(template.ReadCreateFunctionsSql());
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog("Exception in ImportMetadataTemplate(): {0}", ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Loads an older template whose rows come as one pg_restore dump per entry of
        /// template.ImportFiles, with the same order of scripts as ImportMetadataTemplate. A failed
        /// restore is only logged inside ImportMetadataTable, so the loop goes on with the next
        /// file and the later scripts still run.
        /// </summary>
        public void ImportOldMetadataTemplate(OldMetadataTemplate template)
        {
            bool envPasswordSet = false;

            try
            {
                ExecuteNonQuery(template.ReadCreateTablesSql());

                ExecuteNonQuery(Zentafen.Db.Common.Properties.Resources.SurrogateKeyAsPrimary);
                
                // Dump file names in ImportFiles are taken relative to the folder of the template
                // file; for a template at C:\T\old.tpl an entry Definition.dump resolves to
                // C:\T\Definition.dump.
                string dir = Path.GetDirectoryName(template.FileName);

                // envPasswordSet is true exactly between setting and clearing the variable, so the
                // catch clears it only when the exception came from inside the restore loop, not
                // from a script run after the normal clear.
                SetEnvironmentPgPassword();
                envPasswordSet = true;

                foreach (string importFile in template.ImportFiles)
                {
                    // Each restore runs inside an AutoLogSession labelled with the dump file name.
                    using (new AutoLogSession("ImportMetadataTable({0})", importFile))
                    {
                        
                        ImportMetadataTable(Path.Combine(dir, importFile));
                    }
                }

                ClearEnvironmentPgPassword();
                envPasswordSet = false;

                ExecuteNonQuery(Zentafen.Db.Common.Properties.Resources.SurrogateKeyAsPrimary2);

                ExecuteNonQuery(template.ReadCreatePrimaryKeysSql());
                ExecuteNonQuery(template.ReadConstraintsSql());
                ExecuteNonQuery(template.ReadCreateIndexesSql());
                ExecuteNonQuery(template.ReadCreateFunctionsSql());
            }
            catch (Exception ex)
            {
                if (envPasswordSet)
                {
                    ClearEnvironmentPgPassword();
                }
                Kernel32.DebugLog("Exception in ImportMetadataTemplate(): {0}", ex.ToString());
                throw;
            }
        }



        /// <summary>
        /// Dumps the rows of one table, without schema, to &lt;table&gt;.dump in targetDirectory
        /// using the local pg_dump.exe that matches the server version, and returns null or the
        /// error text. The method waits up to 10000 ms and reports an error only when pg_dump has
        /// exited by then with a non-zero code and its standard error is available. Exceptions are
        /// logged and returned as text.
        /// </summary>
        private string ExportMetadataTable(string tableName, string targetDirectory, MetadataTemplateExportFormat exportFormat)
        {
            try
            {
                Process process = new Process();

                string fileName = Path.Combine(targetDirectory, tableName + ".dump");

                // Format:
                // p = Plain SQL text format
                // c = compressed custom format
                // d = directory format
                // t = tar format

                string formatString = "c";
                // Custom format "c" is preset, so any enum value not listed below also produces a
                // custom-format dump.
                switch (exportFormat)
                {
                    case MetadataTemplateExportFormat.Plain:
                        formatString = "p";
                        break;
                    case MetadataTemplateExportFormat.Custom:
                        formatString = "c";
                        break;
                    case MetadataTemplateExportFormat.Directory:
                        formatString = "d";
                        break;
                    case MetadataTemplateExportFormat.Tar:
                        formatString = "t";
                        break;
                }

                // With -w pg_dump never prompts for a password, -a dumps data only, and -t takes
                // the table in the public schema, double-quoted with inner quotes doubled:
                // Definition becomes public."Definition" and a name a"b becomes public."a""b".
                string username = this._connectionStringBuilder.Username;

                // Do NOT use "%PGPASSWORD%" to pass the password as an argument through the environment variable PGPASSWORD (available since postgres 9.4) !
                // Doing that makes everything work when run from the command line, but FAILS when executed from the application and here we do not want that.
                // So we use the stored password in the pg_pass.conf configuration file.
                List<string> arguments = new List<string>
                {
                    "-h", this._connection.Host,
                    "-U", username,
                    "-w",
                    "-a",
                    "-F", formatString,
                    "-t", "public.\"" + tableName.Replace("\"", "\"\"") + "\"",
                    "-f", fileName,
                    "-d", this.Database
                };

                // A second manager on the same connection string serves only to ask the server for
                // its version, which GetLocalPgBinDir maps to the folder pg_dump.exe is started
                // from; the working directory is set to that same folder.
                DbManager tempDbManager = new DbManager(this._connectionStringBuilder.ConnectionString);

                var version = tempDbManager.GetPostgreSQLVersion();

                string pgBinDir = GetLocalPgBinDir(version);

                ProcessStartInfo processInfo = new ProcessStartInfo(Path.Combine(pgBinDir, "pg_dump.exe"));
                // ArgumentList quotes each entry separately, so file paths with spaces and the
                // quoted table name reach pg_dump as single arguments without hand-written
                // quoting.
                foreach (string argument in arguments)
                    processInfo.ArgumentList.Add(argument);
                processInfo.UseShellExecute = false;
                processInfo.CreateNoWindow = true;

                processInfo.WorkingDirectory = pgBinDir;

                // Only standard error is redirected, so its text can become the error result;
                // standard output is not captured.
                processInfo.RedirectStandardError = true;
                process.StartInfo = processInfo;

                process.Start();
                process.WaitForExit(10000);
                // HasExited is false when the 10000 ms wait ran out, in which case no error is
                // reported and null is returned.
                if (process.HasExited && process.ExitCode != 0)
                {
                    // There was an error
                    if (process.StandardError != null)
                    {
                        string errorDecription = process.StandardError.ReadToEnd();

                        Kernel32.DebugLog(errorDecription);
                        return errorDecription;
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                string errorDescription = "Exception in ExportMetadataTable(): " + ex.ToString();

                Kernel32.DebugLog(errorDescription);
                return errorDescription;
            }
        }

        /// <summary>
        /// Restores one custom-format dump, data only, into the current database. Errors are logged
        /// and swallowed, and the method waits until the restore has finished.
        /// </summary>
        private void ImportMetadataTable(string importFile)
        {
            try
            {
                // With -a the restore writes data only, into tables that must already exist; -F c
                // expects the custom format, and the dump path goes last as the positional input
                // file.
                string username = this._connectionStringBuilder.Username;
                Process process = new Process();

                // Do NOT use "%PGPASSWORD%" to pass the password as an argument through the environment variable PGPASSWORD (available since postgres 9.4) !
                // Doing that makes everything work when run from the command line, but FAILS when executed from the application and here we do not want that.
                // So we use the stored password in the pg_pass.conf configuration file.
                List<string> arguments = new List<string>
                {
                    "-h", this._connection.Host,
                    "-U", username,
                    "-w",
                    "-a",
                    "-F", "c",
                    "-d", this.Database,
                    importFile
                };

                // As in ExportMetadataTable, a second manager only fetches the server version to
                // choose the folder of pg_restore.exe.
                DbManager tempDbManager = new DbManager(this._connectionStringBuilder.ConnectionString);
                var version = tempDbManager.GetPostgreSQLVersion();

                string pgBinDir = GetLocalPgBinDir(version);

                ProcessStartInfo processInfo = new ProcessStartInfo(Path.Combine(pgBinDir, "pg_restore.exe"));
                foreach (string argument in arguments)
                    processInfo.ArgumentList.Add(argument);
                processInfo.UseShellExecute = false;
                processInfo.CreateNoWindow = true;

                processInfo.WorkingDirectory = pgBinDir;

                processInfo.RedirectStandardError = true;
                process.StartInfo = processInfo;

                process.Start();
                // Standard error is read to the end before waiting, so the pipe keeps draining
                // while pg_restore runs; WaitForExit then waits with no time limit.
                string errorText = process.StandardError.ReadToEnd();
                process.WaitForExit();
                // A non-zero exit code is only logged with the collected error text; the method
                // returns normally either way.
                if (process.HasExited && process.ExitCode != 0)
                {
                    // There was an error
                    if (process.StandardError != null)
                    {
                        Kernel32.DebugLog(errorText);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions, such as a pg_restore.exe that cannot be started, are logged and not
                // rethrown.
                Kernel32.DebugLog("Exception in ImportMetadataTable(): {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Removes at most one double quote from each end, independently: "abc" gives abc, and "abc
        /// gives abc. An empty string, or a lone double quote that becomes empty after the first
        /// step, throws IndexOutOfRangeException on the index check.
        /// </summary>
        static string Trim(string value)
        {
            if (value[0] == '"')
                value = value.Substring(1);
            if (value[value.Length - 1] == '"')
                return value.Substring(0, value.Length - 1);
            return value;
        }

        /// <summary>
        /// Splits a line on commas that lie outside double quotes and drops the quote characters
        /// themselves. Example: a,"b,c",d gives a, b,c and d; a doubled quote inside a quoted value
        /// toggles twice and vanishes, so "x""y" gives xy. An empty line gives one empty part, and
        /// a trailing comma adds an empty last part.
        /// </summary>
        static string[] SplitLineWithComma(string line)
        {
            List<string> parts = new List<string>();
            StringBuilder value = new StringBuilder();
            bool inApostrophe = false;
            foreach (char ch in line)
            {
                if (ch == '"' || (ch == ',' && !inApostrophe))
                {
                    if (ch == '"' && !inApostrophe)
                        inApostrophe = true;
                    else if (ch == '"' && inApostrophe)
                        inApostrophe = false;
                    else
                    {
                        parts.Add(value.ToString());
                        value.Clear();
                    }
                }
                else
                    value.Append(ch);
            }
            parts.Add(value.ToString());
            return parts.ToArray();
        }

        /// <summary>
        /// Reads the whole file as text and runs it as one command; errors are logged and rethrown.
        /// </summary>
        private void ImportFromSqlfile(string sqlFile)
        {
            try
            {
                string sql = File.ReadAllText(sqlFile);

                ExecuteNonQuery(sql);
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                throw;
            }

        }

        private void ImportDataFile(string fileName, string tableName)
        {
            try
            {
                // Create a SQL statement with Parameters
                ReliableNpgsqlCommand command;
                StreamReader reader = new StreamReader(File.OpenRead(fileName), Encoding.GetEncoding(1252));
                // An empty file makes ReadLine return null and this line throw; the catch logs and
                // rethrows.
                string[] fields = reader.ReadLine().Split(',');
                StringBuilder sql = new StringBuilder();
                StringBuilder placeholder = new StringBuilder();
                sql.AppendFormat("INSERT INTO \"{0}\" (", tableName.Replace("\"", "\"\""));
                // The first data row is read only to infer types. The reader then starts again
                // from the top, its buffer dropped, and skips the header line.
                string line = reader.ReadLine();
                reader.BaseStream.Position = 0;
                reader.DiscardBufferedData();
                reader.ReadLine();
                // The first data row is split on every comma, quoted or not, and serves only the
                // type guess; a file with a header but no data rows throws here on the null line.
                string[] values = line.Split(',');

                List<string> sqlColumns = new List<string>();
                List<DbType> sqlTypes = new List<DbType>();

                for (int i = 0; i < fields.Length; i++)
                {
                    string field = fields[i];
                    string value = values[i];
                    string paramName = string.Format("@n{0}", i);
                    sqlColumns.Add(paramName);
                    // An empty first value throws on value[0], and a first row with fewer parts
                    // than the header throws when values[i] is read.
                    if (value[0] == '"')
                        sqlTypes.Add(DbType.String);
                    else
                        sqlTypes.Add(DbType.Int32);
                    // The first column is written without a leading comma; names are unquoted with
                    // Trim and re-quoted with any inner quotes doubled.
                    if (i == 0)
                    {
                        sql.AppendFormat("\"{0}\"", Trim(field).Replace("\"", "\"\""));
                        placeholder.Append(paramName);
                    }
                    else
                    {
                        sql.AppendFormat(", \"{0}\"", Trim(field).Replace("\"", "\"\""));
                        placeholder.AppendFormat(", {0}", paramName);
                    }
                }
                sql.AppendFormat(") VALUES({0});", placeholder);

                // One command serves all rows; only the parameter values change per row.
                command = _connection.CreateDbCommand(sql.ToString());

                for (int i = 0; i < sqlColumns.Count; i++)
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.DbType = sqlTypes[i];
                    parameter.ParameterName = sqlColumns[i];
                    parameter.Direction = ParameterDirection.Input;

                    command.Parameters.Add(parameter);
                }

                // Loop through all values and execute command for each row
                while ((line = reader.ReadLine()) != null)
                {
                    // The plain split only feeds a log line when its part count differs from the
                    // header; the quote-aware split below supplies the values.
                    values = line.Split(',');
                    if (values.Length != fields.Length)
                        Kernel32.DebugLog("parts.Length: " + values.Length);
                    values = SplitLineWithComma(line);
                    // The loop runs over the header count, so a row with fewer quote-aware parts
                    // than header fields throws IndexOutOfRangeException and stops the import,
                    // while extra parts are ignored.
                    for (int i = 0; i < fields.Length; i++)
                    {
                        string value = values[i];

                        // Values are bound as strings even for parameters typed Int32, and an
                        // empty field reaches Trim and throws.
                        command.Parameters[i].Value = Trim(value);
                    }
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Factory the Write...Table methods use to get a command on this manager's connection.
        /// </summary>
        internal ReliableNpgsqlCommand CreateCommand(string commandText)
        {
            return this._connection.CreateDbCommand(commandText);
        }

        /// <summary>
        /// Names carry no colon; they bind to the :name placeholders in the insert statements
        /// above.
        /// </summary>
        internal NpgsqlParameter CreateParameter(string parameterName, NpgsqlTypes.NpgsqlDbType parameterType)
        {
            return new NpgsqlParameter(parameterName, parameterType);
        }

#region ReadData

        /// <summary>
        /// Reader helpers for the Write...Table methods. The nullable variants return DBNull.Value
        /// for SQL NULL so the bound parameter sends NULL, and otherwise the value boxed as int,
        /// string, bool or double.
        /// </summary>
        static object ReadNullableInt(IDataReader reader, int index)
        {
            if (reader.IsDBNull(index))
                return DBNull.Value;

            return (int)reader.GetInt32(index);
        }

        static object ReadNullableString(IDataReader reader, int index)
        {
            if (reader.IsDBNull(index))
                return DBNull.Value;

            return reader.GetString(index);
        }

        /// <summary>
        /// Booleans are stored as integers in the source: 1 gives true, and any other value, such
        /// as 0 or -1, gives false. There is no null check here.
        /// </summary>
        static bool ReadBoolean(IDataReader reader, int index)
        {
            return (reader.GetInt32(index) == 1);
        }

        static object ReadNullableBoolean(IDataReader reader, int index)
        {
            if (reader.IsDBNull(index))
                return DBNull.Value;

            return (reader.GetInt32(index) == 1);
        }

        /// <summary>
        /// Widens a 16-bit source value to int before it is bound to a Smallint parameter; NULL is
        /// not handled here.
        /// </summary>
        static object ReadSmallInt(IDataReader reader, int index)
        {
            return (int)reader.GetInt16(index);
        }

        static object ReadNullableSmallInt(IDataReader reader, int index)
        {
            if (reader.IsDBNull(index))
                return DBNull.Value;

            return (int)reader.GetInt16(index);
        }

        static object ReadNullableDouble(IDataReader reader, int index)
        {
            if (reader.IsDBNull(index))
                return DBNull.Value;

            return (double)reader.GetDouble(index);
        }

#endregion  ReadData

#region MetadataTable-Handling

        /// <summary>
        /// Copies every row of the reader into SysDefs and returns how many inserts ran. Columns
        /// are found by name, so their position in the reader does not matter. The same pattern
        /// holds for each Write...Table method below: parameters set up once, one insert per row,
        /// commit, close the reader, return the count. Any exception is logged in the catch, and
        /// the reader is closed only on the success path.
        /// </summary>
        internal int WriteSysDefsTable(IDataReader reader)
        {
            try
            {
                ReliableNpgsqlCommand command = CreateCommand(InsertSysDefs);

                // Every insert runs inside this transaction. An exception skips Commit, and
                // disposing the transaction rolls it back before the method returns 0.
                using var cmd = command.Connection.BeginTransaction();
                NpgsqlParameter p1 = command.Parameters.Add(CreateParameter("systemId", NpgsqlDbType.Integer));
                NpgsqlParameter p2 = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));

                // GetOrdinal throws when the reader lacks a column, which leads to the catch and a
                // return of 0 with nothing inserted.
                int ordinalSystemId = reader.GetOrdinal("SystemId");
                int ordinalMetaId = reader.GetOrdinal("MetaId");

                int recordsAffected = 0;

                while (reader.Read())
                {
                    p1.Value = reader.GetInt32(ordinalSystemId);
                    p2.Value = reader.GetInt32(ordinalMetaId);

                    command.ExecuteNonQuery();
                    // Counts executed inserts, not rows reported by the server.
                    recordsAffected++;
                }
                cmd.Commit();

                reader.Close();
                return recordsAffected;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Copies Definition rows. Reader columns and placeholders differ in name where
        /// VersionReferenceId feeds verRefId and IsSystemDefinition feeds isSysDef, an integer flag
        /// turned into a boolean by ReadBoolean. VersionReferenceId, Description, ToolTip, Help and
        /// ExternalId may be NULL; MetaId, Name and IsSystemDefinition are read without a null
        /// check.
        /// </summary>
        internal int WriteDefinitionTable(IDataReader reader)
        {
            try
            {
                ReliableNpgsqlCommand command = CreateCommand(InsertDefinition);

                using var cmd = command.Connection.BeginTransaction();

                NpgsqlParameter metaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
                NpgsqlParameter verRefId = command.Parameters.Add(CreateParameter("verRefId", NpgsqlDbType.Integer));
                NpgsqlParameter name = command.Parameters.Add(CreateParameter("name", NpgsqlDbType.Varchar));
                NpgsqlParameter description = command.Parameters.Add(CreateParameter("description", NpgsqlDbType.Varchar));
                NpgsqlParameter toolTip = command.Parameters.Add(CreateParameter("toolTip", NpgsqlDbType.Varchar));
                NpgsqlParameter help = command.Parameters.Add(CreateParameter("help", NpgsqlDbType.Varchar));
                NpgsqlParameter externalId = command.Parameters.Add(CreateParameter("externalId", NpgsqlDbType.Integer));
                NpgsqlParameter isSysDef = command.Parameters.Add(CreateParameter("isSysDef", NpgsqlDbType.Boolean));
                
                int metaIdOrdinal = reader.GetOrdinal("MetaId");
                int verRefIdOrdinal = reader.GetOrdinal("VersionReferenceId");
                int nameOrdinal = reader.GetOrdinal("Name");
                int descriptionOrdinal = reader.GetOrdinal("Description");
                int toolTipOrdinal = reader.GetOrdinal("ToolTip");
                int helpOrdinal = reader.GetOrdinal("Help");
                int externalIdOrdinal = reader.GetOrdinal("ExternalId");
                int isSysDefOrdinal = reader.GetOrdinal("IsSystemDefinition");

                int recordsAffected = 0;

                while (reader.Read())
                {
                    metaId.Value = reader.GetInt32(metaIdOrdinal);
                    verRefId.Value = ReadNullableInt(reader, verRefIdOrdinal);
                    name.Value = reader.GetString(nameOrdinal);
                    description.Value = ReadNullableString(reader, descriptionOrdinal);
                    toolTip.Value = ReadNullableString(reader, toolTipOrdinal);
                    help.Value = ReadNullableString(reader, helpOrdinal);
                    externalId.Value = ReadNullableInt(reader, externalIdOrdinal);
                    isSysDef.Value = ReadBoolean(reader, isSysDefOrdinal);

                    command.ExecuteNonQuery();
                    recordsAffected++;
                }
                cmd.Commit();

                reader.Close();
                return recordsAffected;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Copies AttributeDef rows. The three flags are integer columns in the source turned into
        /// booleans; Unit and Length may be NULL, and Length is read as a 16-bit value for the
        /// Smallint parameter. Label and DataType are read as required strings.
        /// </summary>
        internal int WriteAttributeDefTable(IDataReader reader)
        {
            try
            {
                ReliableNpgsqlCommand command = CreateCommand(InsertAttributeDef);

                using var cmd = command.Connection.BeginTransaction();

                NpgsqlParameter metaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
                NpgsqlParameter label = command.Parameters.Add(CreateParameter("label", NpgsqlDbType.Varchar));
                NpgsqlParameter multipleAllowed = command.Parameters.Add(CreateParameter("multipleAllowed", NpgsqlDbType.Boolean));
                NpgsqlParameter freeValueAllowed = command.Parameters.Add(CreateParameter("freeValueAllowed", NpgsqlDbType.Boolean));
                NpgsqlParameter notNull = command.Parameters.Add(CreateParameter("notNull", NpgsqlDbType.Boolean));
                NpgsqlParameter dataType = command.Parameters.Add(CreateParameter("dataType", NpgsqlDbType.Varchar));
                NpgsqlParameter unit = command.Parameters.Add(CreateParameter("unit", NpgsqlDbType.Varchar));
                NpgsqlParameter length = command.Parameters.Add(CreateParameter("length", NpgsqlDbType.Smallint));

                int metaIdOrdinal = reader.GetOrdinal("MetaId");
                int labelOrdinal = reader.GetOrdinal("Label");
                int multipleAllowedOrdinal = reader.GetOrdinal("MultipleAllowed");
                int freeValueAllowedOrdinal = reader.GetOrdinal("FreeValueAllowed");
                int notNullOrdinal = reader.GetOrdinal("NotNull");
                int dataTypeOrdinal = reader.GetOrdinal("DataType");
                int unitOrdinal = reader.GetOrdinal("Unit");
                int lengthOrdinal = reader.GetOrdinal("Length");

                int recordsAffected = 0;

                while (reader.Read())
                {
                    metaId.Value = reader.GetInt32(metaIdOrdinal);
                    label.Value = reader.GetString(labelOrdinal);
                    multipleAllowed.Value = ReadBoolean(reader, multipleAllowedOrdinal);
                    freeValueAllowed.Value = ReadBoolean(reader, freeValueAllowedOrdinal);
                    notNull.Value = ReadBoolean(reader, notNullOrdinal);
                    dataType.Value = reader.GetString(dataTypeOrdinal);
                    unit.Value = ReadNullableString(reader, unitOrdinal);
                    length.Value = ReadNullableSmallInt(reader, lengthOrdinal);

                    command.ExecuteNonQuery();
                    recordsAffected++;
                }
                cmd.Commit();

                reader.Close();
                return recordsAffected;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Copies ClassDef rows. InfoGroupDefId is read as a required integer, while
        /// ShowAsObjectInfo, SubClassDesignatorId and ClassOrder may be NULL. The four flags are
        /// integer columns converted by ReadBoolean.
        /// </summary>
        internal int WriteClassDefTable(IDataReader reader)
        {
            try
            {
                ReliableNpgsqlCommand command = CreateCommand(InsertClassDef);

                using var cmd = command.Connection.BeginTransaction();
                NpgsqlParameter metaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
                NpgsqlParameter canAddSubclass = command.Parameters.Add(CreateParameter("canAddSubclass", NpgsqlDbType.Boolean));
                // Variable names here differ from the bound names: the text passed to
                // CreateParameter, such as specRegIsActive or infoGroupDefId, is what must match
                // the insert statement.
                NpgsqlParameter specialRegIsActive = command.Parameters.Add(CreateParameter("specRegIsActive", NpgsqlDbType.Boolean));
                NpgsqlParameter infoGroupId = command.Parameters.Add(CreateParameter("infoGroupDefId", NpgsqlDbType.Integer));
                NpgsqlParameter isUserEditable = command.Parameters.Add(CreateParameter("isUserEditable", NpgsqlDbType.Boolean));
                NpgsqlParameter getHighId = command.Parameters.Add(CreateParameter("getHighId", NpgsqlDbType.Boolean));
                NpgsqlParameter showAsObjectInfo = command.Parameters.Add(CreateParameter("showAsObjInfo", NpgsqlDbType.Integer));
                NpgsqlParameter subClassDesignatorId = command.Parameters.Add(CreateParameter("subClassDesignatorId", NpgsqlDbType.Integer));
                NpgsqlParameter classOrder = command.Parameters.Add(CreateParameter("classOrder", NpgsqlDbType.Smallint));

                int metaIdOrdinal = reader.GetOrdinal("MetaId");
                int canAddSubclassOrdinal = reader.GetOrdinal("CanAddSubclass");
                int specialRegIsActiveOrdinal = reader.GetOrdinal("SpecialRegIsActive");
                int infoGroupDefIdOrdinal = reader.GetOrdinal("InfoGroupDefId");
                int isUserEditableOrdinal = reader.GetOrdinal("IsUserEditable");
                int getHighIdOrdinal = reader.GetOrdinal("GetHighId");
                int showAsObjectInfoOrdinal = reader.GetOrdinal("ShowAsObjectInfo");
                int subClassDesignatorIdOrdinal = reader.GetOrdinal("SubClassDesignatorId");
                int classOrderOrdinal = reader.GetOrdinal("ClassOrder");

                int recordsAffected = 0;

                while (reader.Read())
                {
                    metaId.Value = reader.GetInt32(metaIdOrdinal);
                    canAddSubclass.Value = ReadBoolean(reader, canAddSubclassOrdinal);
                    specialRegIsActive.Value = ReadBoolean(reader, specialRegIsActiveOrdinal);
                    infoGroupId.Value = reader.GetInt32(infoGroupDefIdOrdinal);
                    isUserEditable.Value = ReadBoolean(reader, isUserEditableOrdinal);
                    getHighId.Value = ReadBoolean(reader, getHighIdOrdinal);
                    showAsObjectInfo.Value = ReadNullableInt(reader, showAsObjectInfoOrdinal);
                    subClassDesignatorId.Value = ReadNullableInt(reader, subClassDesignatorIdOrdinal);
                    classOrder.Value = ReadNullableSmallInt(reader, classOrderOrdinal);

                    command.ExecuteNonQuery();
                    recordsAffected++;
                }

                cmd.Commit();

                reader.Close();
                return recordsAffected;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Copies SubClassDef rows, each a pair of required integers, MetaId and ClassId.
        /// </summary>
        internal int WriteSubClassDefTable(IDataReader reader)
        {
            try
            {
                ReliableNpgsqlCommand command = CreateCommand(InsertSubClassDef);

                using var cmd = command.Connection.BeginTransaction();

                NpgsqlParameter metaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
                NpgsqlParameter classId = command.Parameters.Add(CreateParameter("classId", NpgsqlDbType.Integer));

                int ordinalMetaId = reader.GetOrdinal("MetaId");
                int ordinalClassId = reader.GetOrdinal("ClassId");

                int recordsAffected = 0;

                while (reader.Read())
                {
                    metaId.Value = reader.GetInt32(ordinalMetaId);
                    classId.Value = reader.GetInt32(ordinalClassId);

                    command.ExecuteNonQuery();
                    recordsAffected++;
                }

                cmd.Commit();

                reader.Close();
                return recordsAffected;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Copies ObjectDef rows with every column required: Code as a string, PublicId and Color
        /// as integers, and two integer flags converted to booleans.
        /// </summary>
        internal int WriteObjectDefTable(IDataReader reader)
        {
            try
            {
                ReliableNpgsqlCommand command = CreateCommand(InsertObjectDef);

                using var cmd = command.Connection.BeginTransaction();

                NpgsqlParameter metaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
                NpgsqlParameter code = command.Parameters.Add(CreateParameter("code", NpgsqlDbType.Varchar));
                NpgsqlParameter publicId = command.Parameters.Add(CreateParameter("publicId", NpgsqlDbType.Integer));
                NpgsqlParameter color = command.Parameters.Add(CreateParameter("color", NpgsqlDbType.Integer));
                NpgsqlParameter canAddAttribute = command.Parameters.Add(CreateParameter("canAddAttribute", NpgsqlDbType.Boolean));
                NpgsqlParameter isVisible = command.Parameters.Add(CreateParameter("isVisible", NpgsqlDbType.Boolean));

                int metaIdOrdinal = reader.GetOrdinal("MetaId");
                int codeOrdinal = reader.GetOrdinal("Code");
                int publicIdOrdinal = reader.GetOrdinal("PublicId");
                int colorOrdinal = reader.GetOrdinal("Color");
                int canAddAttributeOrdinal = reader.GetOrdinal("CanAddAttribute");
                int isVisibleOrdinal = reader.GetOrdinal("IsVisible");

                int recordsAffected = 0;

                while (reader.Read())
                {
                    metaId.Value = reader.GetInt32(metaIdOrdinal);
                    code.Value = reader.GetString(codeOrdinal);
                    publicId.Value = reader.GetInt32(publicIdOrdinal);
                    color.Value = reader.GetInt32(colorOrdinal);
                    canAddAttribute.Value = ReadBoolean(reader, canAddAttributeOrdinal);
                    isVisible.Value = ReadBoolean(reader, isVisibleOrdinal);

                    command.ExecuteNonQuery();
                    recordsAffected++;
                }
                cmd.Commit();

                reader.Close();
                return recordsAffected;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Copies AttributeMember rows with their own AttributeMemberId values, using the one
        /// insert that names its columns. AttributeOrder, DefaultValue and ControlAttributeId may
        /// be NULL.
        /// </summary>
        internal int WriteAttributeMemberTable(IDataReader reader)
        {
            try
            {
                ReliableNpgsqlCommand command = CreateCommand(InsertAttributeMember);

                using var cmd = command.Connection.BeginTransaction();

                NpgsqlParameter attributeMemberId = command.Parameters.Add(CreateParameter("attributeMemberId", NpgsqlDbType.Integer));
                NpgsqlParameter objectDefId = command.Parameters.Add(CreateParameter("objectDefId", NpgsqlDbType.Integer));
                NpgsqlParameter attributeDefId = command.Parameters.Add(CreateParameter("attributeDefId", NpgsqlDbType.Integer));
                NpgsqlParameter attributeOrder = command.Parameters.Add(CreateParameter("attributeOrder", NpgsqlDbType.Smallint));
                NpgsqlParameter isVisible = command.Parameters.Add(CreateParameter("isVisible", NpgsqlDbType.Boolean));
                NpgsqlParameter defaultValue = command.Parameters.Add(CreateParameter("defaultValue", NpgsqlDbType.Varchar));
                NpgsqlParameter controlAttributeId = command.Parameters.Add(CreateParameter("controlAttributeId", NpgsqlDbType.Integer));

                int attributeMemberIdOrdinal = reader.GetOrdinal("AttributeMemberId");
                int objectDefIdOrdinal = reader.GetOrdinal("ObjectDefId");
                int attributeDefIdOrdinal = reader.GetOrdinal("AttributeDefId");
                int attributeOrderOrdinal = reader.GetOrdinal("AttributeOrder");
                int isVisibleOrdinal = reader.GetOrdinal("IsVisible");
                int defaultValueOrdinal = reader.GetOrdinal("DefaultValue");
                int controlAttributeIdOrdinal = reader.GetOrdinal("ControlAttributeId");

                int recordsAffected = 0;

                while (reader.Read())
                {
                    // Ids are copied as they are; CreateNewDb afterwards reads the
                    // attributememberid_seq start value from this table and column.
                    attributeMemberId.Value = reader.GetInt32(attributeMemberIdOrdinal);
                    objectDefId.Value = reader.GetInt32(objectDefIdOrdinal);
                    attributeDefId.Value = reader.GetInt32(attributeDefIdOrdinal);
                    attributeOrder.Value = ReadNullableSmallInt(reader, attributeOrderOrdinal);
                    isVisible.Value = ReadBoolean(reader, isVisibleOrdinal); 
                    defaultValue.Value = ReadNullableString(reader, defaultValueOrdinal);
                    controlAttributeId.Value = ReadNullableInt(reader, controlAttributeIdOrdinal);

                    command.ExecuteNonQuery();
                    recordsAffected++;
                }
                cmd.Commit();

                reader.Close();
                return recordsAffected;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Copies InfoGroupDef rows; InfoGroupOrder is a required 16-bit value, unlike the nullable
        /// order columns of ClassDef and AttributeMember.
        /// </summary>
        internal int WriteInfoGroupDefTable(IDataReader reader)
        {
            try
            {
                ReliableNpgsqlCommand command = CreateCommand(InsertInfoGroupDef);

                using var cmd = command.Connection.BeginTransaction();

                NpgsqlParameter metaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
                NpgsqlParameter isVisible = command.Parameters.Add(CreateParameter("isVisible", NpgsqlDbType.Boolean));
                NpgsqlParameter infoGroupOrder = command.Parameters.Add(CreateParameter("infoGroupOrder", NpgsqlDbType.Smallint));

                int metaIdOrdinal = reader.GetOrdinal("MetaId");
                int isVisibleOrdinal = reader.GetOrdinal("IsVisible");
                int infoGroupOrderOrdinal = reader.GetOrdinal("InfoGroupOrder");

                int recordsAffected = 0;

                while (reader.Read())
                {
                    metaId.Value = reader.GetInt32(metaIdOrdinal);
                    isVisible.Value = ReadBoolean(reader, isVisibleOrdinal);
                    infoGroupOrder.Value = ReadSmallInt(reader, infoGroupOrderOrdinal);

                    command.ExecuteNonQuery();
                    recordsAffected++;
                }
                cmd.Commit();

                reader.Close();
                return recordsAffected;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Copies SymbolDef rows of fifteen columns each. Code, Font, IconReference, BorderWidth
        /// and BorderColor may be NULL; the other ten are read without a null check. SymbolIndex is
        /// a 16-bit source value, while SymbolSize, BorderWidth and both offsets are doubles.
        /// </summary>
        internal int WriteSymbolDefTable(IDataReader reader)
        {
            try
            {
                ReliableNpgsqlCommand command = CreateCommand(InsertSymbolDef);

                using var cmd = command.Connection.BeginTransaction();

                NpgsqlParameter symbolId = command.Parameters.Add(CreateParameter("symbolId", NpgsqlDbType.Integer));
                NpgsqlParameter metaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
                NpgsqlParameter classId = command.Parameters.Add(CreateParameter("classId", NpgsqlDbType.Integer));
                NpgsqlParameter geoDefId = command.Parameters.Add(CreateParameter("geoDefId", NpgsqlDbType.Integer));
                NpgsqlParameter code = command.Parameters.Add(CreateParameter("code", NpgsqlDbType.Varchar));
                NpgsqlParameter font = command.Parameters.Add(CreateParameter("font", NpgsqlDbType.Varchar));
                NpgsqlParameter iconReference = command.Parameters.Add(CreateParameter("iconReference", NpgsqlDbType.Varchar));
                NpgsqlParameter symbolSize = command.Parameters.Add(CreateParameter("symbolSize", NpgsqlDbType.Double));
                NpgsqlParameter symbolIndex = command.Parameters.Add(CreateParameter("symbolIndex", NpgsqlDbType.Smallint));
                NpgsqlParameter color = command.Parameters.Add(CreateParameter("color", NpgsqlDbType.Integer));
                NpgsqlParameter type = command.Parameters.Add(CreateParameter("type", NpgsqlDbType.Varchar));
                NpgsqlParameter borderWidth = command.Parameters.Add(CreateParameter("borderWidth", NpgsqlDbType.Double));
                NpgsqlParameter borderColor = command.Parameters.Add(CreateParameter("borderColor", NpgsqlDbType.Integer));
                NpgsqlParameter offsetX = command.Parameters.Add(CreateParameter("offsetX", NpgsqlDbType.Double));
                NpgsqlParameter offsetY = command.Parameters.Add(CreateParameter("offsetY", NpgsqlDbType.Double));

                int symbolIdOrdinal = reader.GetOrdinal("SymbolId");
                int metaIdOrdinal = reader.GetOrdinal("MetaId");
                int classIdOrdinal = reader.GetOrdinal("ClassId");
                int geoDefIdOrdinal = reader.GetOrdinal("GeoDefId");
                int codeOrdinal = reader.GetOrdinal("Code");
                int fontOrdinal = reader.GetOrdinal("Font");
                int iconReferenceOrdinal = reader.GetOrdinal("IconReference");
                int symbolSizeOrdinal = reader.GetOrdinal("SymbolSize");
                int symbolIndexOrdinal = reader.GetOrdinal("SymbolIndex");
                int colorOrdinal = reader.GetOrdinal("Color");
                int typeOrdinal = reader.GetOrdinal("Type");
                int borderWidthOrdinal = reader.GetOrdinal("BorderWidth");
                int borderColorOrdinal = reader.GetOrdinal("BorderColor");
                int offsetXOrdinal = reader.GetOrdinal("OffsetX");
                int offsetYOrdinal = reader.GetOrdinal("OffsetY");

                int recordsAffected = 0;

                while (reader.Read())
                {
                    symbolId.Value = reader.GetInt32(symbolIdOrdinal);
                    metaId.Value = reader.GetInt32(metaIdOrdinal);
                    classId.Value = reader.GetInt32(classIdOrdinal);
                    geoDefId.Value = reader.GetInt32(geoDefIdOrdinal);
                    code.Value = ReadNullableString(reader, codeOrdinal);
                    font.Value = ReadNullableString(reader, fontOrdinal);
                    iconReference.Value = ReadNullableString(reader, iconReferenceOrdinal);
                    symbolSize.Value = (double)reader.GetDouble(symbolSizeOrdinal);
                    symbolIndex.Value = ReadSmallInt(reader, symbolIndexOrdinal);
                    color.Value = reader.GetInt32(colorOrdinal);
                    type.Value = reader.GetString(typeOrdinal);
                    borderWidth.Value = ReadNullableDouble(reader, borderWidthOrdinal);
                    borderColor.Value = ReadNullableInt(reader, borderColorOrdinal);
                    offsetX.Value = reader.GetDouble(offsetXOrdinal);
                    offsetY.Value = reader.GetDouble(offsetYOrdinal);
                    
                    command.ExecuteNonQuery();
                    recordsAffected++;
                }
                cmd.Commit();

                reader.Close();
                return recordsAffected;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Copies AlternativeDef rows: the meta id, the attribute definition id and a required
        /// string Value.
        /// </summary>
        internal int WriteAlternativeDefTable(IDataReader reader)
        {
            try
            {
                ReliableNpgsqlCommand command = CreateCommand(InsertAlternativeDef);

                using var cmd = command.Connection.BeginTransaction();

                NpgsqlParameter metaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
                NpgsqlParameter attributeDefId = command.Parameters.Add(CreateParameter("attributeDefId", NpgsqlDbType.Integer));
                NpgsqlParameter value = command.Parameters.Add(CreateParameter("value", NpgsqlDbType.Varchar));

                int metaIdOrdinal = reader.GetOrdinal("MetaId");
                int attributeDefIdOrdinal = reader.GetOrdinal("AttributeDefId");
                int valueOrdinal = reader.GetOrdinal("Value");

                int recordsAffected = 0;

                while (reader.Read())
                {
                    metaId.Value = reader.GetInt32(metaIdOrdinal);
                    attributeDefId.Value = reader.GetInt32(attributeDefIdOrdinal);
                    value.Value = reader.GetString(valueOrdinal);

                    command.ExecuteNonQuery();
                    recordsAffected++;
                }
                cmd.Commit();

                reader.Close();
                return recordsAffected;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Copies AlternativeMember rows. SelectionId and AttributeMemberId may be NULL;
        /// AlternativeMemberId is copied as is, and CreateNewDb reads the alternativememberid_seq
        /// start value from this table after the import.
        /// </summary>
        internal int WriteAlternativeMemberTable(IDataReader reader)
        {
            try
            {
                ReliableNpgsqlCommand command = CreateCommand(InsertAlternativeMember);

                using var cmd = command.Connection.BeginTransaction();

                NpgsqlParameter alternativeDefId = command.Parameters.Add(CreateParameter("alternativeDefId", NpgsqlDbType.Integer));
                NpgsqlParameter selectionId = command.Parameters.Add(CreateParameter("selectionId", NpgsqlDbType.Integer));
                NpgsqlParameter isVisible = command.Parameters.Add(CreateParameter("isVisible", NpgsqlDbType.Boolean));
                NpgsqlParameter alternativeMemberId = command.Parameters.Add(CreateParameter("alternativeMemberId", NpgsqlDbType.Integer));
                NpgsqlParameter attributeMemberId = command.Parameters.Add(CreateParameter("attributeMemberId", NpgsqlDbType.Integer));

                int alternativeDefIdOrdinal = reader.GetOrdinal("AlternativeDefId");
                int selectionIdOrdinal = reader.GetOrdinal("SelectionId");
                int isVisibleOrdinal = reader.GetOrdinal("IsVisible");
                int alternativeMemberIdOrdinal = reader.GetOrdinal("AlternativeMemberId");
                int attributeMemberIdOrdinal = reader.GetOrdinal("AttributeMemberId");

                int recordsAffected = 0;

                while (reader.Read())
                {
                    alternativeDefId.Value = reader.GetInt32(alternativeDefIdOrdinal);
                    selectionId.Value = ReadNullableInt(reader, selectionIdOrdinal);
                    isVisible.Value = ReadBoolean(reader, isVisibleOrdinal);
                    alternativeMemberId.Value = reader.GetInt32(alternativeMemberIdOrdinal);
                    attributeMemberId.Value = ReadNullableInt(reader, attributeMemberIdOrdinal);

                    command.ExecuteNonQuery();
                    recordsAffected++;
                }
                cmd.Commit();

                reader.Close();
                return recordsAffected;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Copies VersionReference rows with their source ids; Name is required, while Description
        /// and Type may be NULL.
        /// </summary>
        internal int WriteVersionReferenceTable(IDataReader reader)
        {
            try
            {
                ReliableNpgsqlCommand command = CreateCommand(InsertVersionReference);

                using var cmd = command.Connection.BeginTransaction();

                NpgsqlParameter versionReferenceId = command.Parameters.Add(CreateParameter("versionReferenceId", NpgsqlDbType.Integer));
                NpgsqlParameter name = command.Parameters.Add(CreateParameter("name", NpgsqlDbType.Varchar));
                NpgsqlParameter description = command.Parameters.Add(CreateParameter("description", NpgsqlDbType.Varchar));
                NpgsqlParameter type = command.Parameters.Add(CreateParameter("type", NpgsqlDbType.Varchar));

                int versionReferenceIdOrdinal = reader.GetOrdinal("VersionReferenceId");
                int nameOrdinal = reader.GetOrdinal("Name");
                int descriptionOrdinal = reader.GetOrdinal("Description");
                int typeOrdinal = reader.GetOrdinal("Type");

                int recordsAffected = 0;

                while (reader.Read())
                {
                    versionReferenceId.Value = reader.GetInt32(versionReferenceIdOrdinal);
                    name.Value = reader.GetString(nameOrdinal);
                    description.Value = ReadNullableString(reader, descriptionOrdinal);
                    type.Value = ReadNullableString(reader, typeOrdinal);

                    command.ExecuteNonQuery();
                    recordsAffected++;
                }
                cmd.Commit();

                reader.Close();
                return recordsAffected;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Copies GeoObjectRule rows, each a required pair of integer ids, GeoObjDefId and
        /// ObjectDefId.
        /// </summary>
        internal int WriteGeoObjectRuleTable(IDataReader reader)
        {
            try
            {
                ReliableNpgsqlCommand command = CreateCommand(InsertGeoObjectRule);

                using var cmd = command.Connection.BeginTransaction();

                NpgsqlParameter geoObjDefId = command.Parameters.Add(CreateParameter("geoObjDefId", NpgsqlDbType.Integer));
                NpgsqlParameter objectDefId = command.Parameters.Add(CreateParameter("objectDefId", NpgsqlDbType.Integer));

                int geoObjDefIdOrdinal = reader.GetOrdinal("GeoObjDefId");
                int objectDefIdOrdinal = reader.GetOrdinal("ObjectDefId");

                int recordsAffected = 0;

                while (reader.Read())
                {
                    geoObjDefId.Value = reader.GetInt32(geoObjDefIdOrdinal);
                    objectDefId.Value = reader.GetInt32(objectDefIdOrdinal);

                    command.ExecuteNonQuery();
                    recordsAffected++;
                }
                cmd.Commit();

                reader.Close();
                return recordsAffected;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Copies GeoObjectDef rows; Code and Type are required strings and IsVisible an integer
        /// flag.
        /// </summary>
        internal int WriteGeoObjectDefTable(IDataReader reader)
        {
            try
            {
                ReliableNpgsqlCommand command = CreateCommand(InsertGeoObjectDef);

                using var cmd = command.Connection.BeginTransaction();

                NpgsqlParameter metaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
                NpgsqlParameter code = command.Parameters.Add(CreateParameter("code", NpgsqlDbType.Varchar));
                NpgsqlParameter type = command.Parameters.Add(CreateParameter("type", NpgsqlDbType.Varchar));
                NpgsqlParameter isVisible = command.Parameters.Add(CreateParameter("isVisible", NpgsqlDbType.Boolean));

                int metaIdOrdinal = reader.GetOrdinal("MetaId");
                int codeOrdinal = reader.GetOrdinal("Code");
                int typeOrdinal = reader.GetOrdinal("Type");
                int isVisibleOrdinal = reader.GetOrdinal("IsVisible");

                int recordsAffected = 0;

                while (reader.Read())
                {
                    metaId.Value = reader.GetInt32(metaIdOrdinal);
                    code.Value = reader.GetString(codeOrdinal);
                    type.Value = reader.GetString(typeOrdinal);
                    isVisible.Value = ReadBoolean(reader, isVisibleOrdinal);

                    command.ExecuteNonQuery();
                    recordsAffected++;
                }
                cmd.Commit();

                reader.Close();
                return recordsAffected;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Copies RelationDef rows; ParentText and ChildText are required strings, Equal is an
        /// integer flag and RelationTypeDefId may be NULL.
        /// </summary>
        internal int WriteRelationDefTable(IDataReader reader)
        {
            try
            {
                ReliableNpgsqlCommand command = CreateCommand(InsertRelationDef);

                using var cmd = command.Connection.BeginTransaction();

                NpgsqlParameter metaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
                NpgsqlParameter parentText = command.Parameters.Add(CreateParameter("parentText", NpgsqlDbType.Varchar));
                NpgsqlParameter childText = command.Parameters.Add(CreateParameter("childText", NpgsqlDbType.Varchar));
                NpgsqlParameter equal = command.Parameters.Add(CreateParameter("equal", NpgsqlDbType.Boolean));
                NpgsqlParameter relationTypeDefId = command.Parameters.Add(CreateParameter("relationTypeDefId", NpgsqlDbType.Integer));

                int metaIdOrdinal = reader.GetOrdinal("MetaId");
                int parentTextOrdinal = reader.GetOrdinal("ParentText");
                int childTextOrdinal = reader.GetOrdinal("ChildText");
                int equalOrdinal = reader.GetOrdinal("Equal");
                int relationTypeDefIdOrdinal = reader.GetOrdinal("RelationTypeDefId");

                int recordsAffected = 0;

                while (reader.Read())
                {
                    metaId.Value = reader.GetInt32(metaIdOrdinal);
                    parentText.Value = reader.GetString(parentTextOrdinal);
                    childText.Value = reader.GetString(childTextOrdinal);
                    equal.Value = ReadBoolean(reader, equalOrdinal);
                    relationTypeDefId.Value = ReadNullableInt(reader, relationTypeDefIdOrdinal);

                    command.ExecuteNonQuery();
                    recordsAffected++;
                }
                cmd.Commit();

                reader.Close();
                return recordsAffected;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Copies RelationRule rows; ParentId and ChildId are required, RelCode may be NULL.
        /// </summary>
        internal int WriteRelationRuleTable(IDataReader reader)
        {
            try
            {
                ReliableNpgsqlCommand command = CreateCommand(InsertRelationRule);

                using var cmd = command.Connection.BeginTransaction();

                NpgsqlParameter metaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
                NpgsqlParameter parentId = command.Parameters.Add(CreateParameter("parentId", NpgsqlDbType.Integer));
                NpgsqlParameter childId = command.Parameters.Add(CreateParameter("childId", NpgsqlDbType.Integer));
                NpgsqlParameter isVisible = command.Parameters.Add(CreateParameter("isVisible", NpgsqlDbType.Boolean));
                NpgsqlParameter relCode = command.Parameters.Add(CreateParameter("relCode", NpgsqlDbType.Varchar));

                int metaIdOrdinal = reader.GetOrdinal("MetaId");
                int parentIdOrdinal = reader.GetOrdinal("ParentId");
                int childIdOrdinal = reader.GetOrdinal("ChildId");
                int isVisibleOrdinal = reader.GetOrdinal("IsVisible");
                int relCodeOrdinal = reader.GetOrdinal("RelCode");

                int recordsAffected = 0;

                while (reader.Read())
                {
                    metaId.Value = reader.GetInt32(metaIdOrdinal);
                    parentId.Value = reader.GetInt32(parentIdOrdinal);
                    childId.Value = reader.GetInt32(childIdOrdinal);
                    isVisible.Value = ReadBoolean(reader, isVisibleOrdinal);
                    relCode.Value = ReadNullableString(reader, relCodeOrdinal);

                    command.ExecuteNonQuery();
                    recordsAffected++;
                }
                cmd.Commit();

                reader.Close();
                return recordsAffected;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Copies RelationTypeDef rows, each a meta id and a required Label.
        /// </summary>
        internal int WriteRelationTypeDefTable(IDataReader reader)
        {
            try
            {
                ReliableNpgsqlCommand command = CreateCommand(InsertRelationTypeDef);

                using var cmd = command.Connection.BeginTransaction();
                NpgsqlParameter metaId = command.Parameters.Add(CreateParameter("metaId", NpgsqlDbType.Integer));
                NpgsqlParameter label = command.Parameters.Add(CreateParameter("label", NpgsqlDbType.Varchar));

                int metaIdOrdinal = reader.GetOrdinal("MetaId");
                int labelOrdinal = reader.GetOrdinal("Label");

                int recordsAffected = 0;

                while (reader.Read())
                {
                    metaId.Value = reader.GetInt32(metaIdOrdinal);
                    label.Value = reader.GetString(labelOrdinal);

                    command.ExecuteNonQuery();
                    recordsAffected++;
                }
                cmd.Commit();

                reader.Close();
                return recordsAffected;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return 0;
            }
        }

#endregion MetadataTable-Handling

        /// <summary>
        /// Updating the database model will also recreate the database functions
        /// </summary>
        public bool UpdateDatabaseModel(IdfFile idfFile, out string errorMessage, bool allowUnknownRevision)
        {
            if (idfFile != null)
            {
                // && binds tighter than ||, so two cases are rejected: a known revision below
                // MinSupportedRevision, and revision 0 unless allowUnknownRevision is set.
                // Example: with a minimum of 10, revision 7 fails, revision 12 passes and revision
                // 0 passes only when allowed. With a null idfFile no check is made and Database
                // stays as it is.
                if (idfFile.Version.Revision != 0 && idfFile.Version.Revision < VersionInfo.MinSupportedRevision ||
                    idfFile.Version.Revision == 0 && !allowUnknownRevision)
                {
                    errorMessage = "Database version is not supported (" + idfFile.Version.Revision + " < " +
                        VersionInfo.MinSupportedRevision + ").";
                    return false;
                }
            }

            try
            {
                if (idfFile != null)
                    this.Database = idfFile.Database;

                // The upgrade steps run in this order; the first exception stops them, its message
                // is returned as the error, and the Idf file is neither changed nor saved.
                UpdateLegacyDatabase();

                CreatePublicIdFunctions();
                CreateConvertRtfFunctions();
                CreateMakeRasterFunction();

                CreateUserAndGrantDatabaseAccess(null);

                UpdateForRaster();
            }
            catch (Exception ex)
            {
                errorMessage = "Update failed: " + ex.Message;
                return false;
            }

            if (idfFile != null)
            {
                // After a successful update the server version is recorded in the Idf as
                // Major.Minor.Build, for example 14.5.0; then the Idf version is updated and the
                // file is saved in its own folder.
                Version postgreSQLVersion = GetPostgreSQLVersion();
                idfFile.PostgreSQLVersion = postgreSQLVersion.Major + "." + postgreSQLVersion.Minor + "." + postgreSQLVersion.Build;

                idfFile.UpdateVersion();
                try
                {
                    idfFile.Save(Path.GetDirectoryName(idfFile.FileName));
                }
                catch (Exception ex)
                {
                    // A save failure returns false even though the database changes above are
                    // already in place.
                    errorMessage = "Error when saving Idf: " + ex.Message;
                    return false;
                }
            }

            // errorMessage is assigned on every return path; success leaves it empty.
            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Collects the first column of every remaining row as int; duplicates collapse into one
        /// entry, and a reader without rows yields an empty set. The reader is left open for the
        /// caller to close.
        /// </summary>
        public HashSet<int> ReadIdsToHashSet(NpgsqlDataReader reader)
        {
            HashSet<int> hs = new HashSet<int>();

            if (!reader.HasRows)
                return hs;

            while (reader.Read())
            {
                int id = reader.GetInt32(0);
                hs.Add(id);
            }

            return hs;
        }

        /// <summary>
        /// Makes sure GeoObject and HistoricGeoObject each have a the_raster column of the PostGIS
        /// raster type and that HistoricGeoObject.the_geom accepts NULL, creating HistoricGeoObject
        /// from a resource script when it does not exist. The lookups query
        /// information_schema.columns, whose table_name must match the mixed-case names exactly as
        /// stored.
        /// </summary>
        private void UpdateForRaster()
        {
            bool found = false;
            NpgsqlDataReader reader = null;
            try
            {
                reader = ExecuteReader(@"SELECT column_name FROM information_schema.columns WHERE table_name='GeoObject' and column_name='the_raster';");
                // A lookup that throws leaves found false: an IndexOutOfRangeException is ignored,
                // any other exception is logged, and in both cases the ADD COLUMN below is
                // attempted.
                if (reader != null)
                    found = reader.HasRows;
            }
            catch (System.IndexOutOfRangeException)
            {
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog($"UpdateForRaster() Exception: {ex}");
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }

            if (!found)
            {
                ExecuteNonQuery(@"ALTER TABLE ""GeoObject"" ADD COLUMN the_raster raster;");
            }

            SortedList<string, int> slTables = ListTables();
            bool historicFound = slTables.ContainsKey("HistoricGeoObject");
            // An existing HistoricGeoObject is altered in place; otherwise the whole table comes
            // from the Create_HistoricGeoObject_Table script, and no raster check follows it.
            if (historicFound)
            {
                // Runs on every update; dropping NOT NULL from a column that already allows NULL
                // succeeds in PostgreSQL.
                ExecuteNonQuery(@"ALTER TABLE ""HistoricGeoObject"" ALTER COLUMN the_geom DROP NOT NULL;");

                try
                {
                    // found is reset so the GeoObject result does not carry over, and the first
                    // reader was already closed in its finally block. Only
                    // IndexOutOfRangeException is caught here, so any other error leaves this
                    // method.
                    found = false;
                    reader = ExecuteReader(@"SELECT column_name FROM information_schema.columns WHERE table_name='HistoricGeoObject' and column_name='the_raster';");
                    if (reader != null)
                        found = reader.HasRows;
                }
                catch (System.IndexOutOfRangeException)
                {
                }
                finally
                {
                    if (reader != null)
                        reader.Close();
                }

                if (!found)
                {
                    ExecuteNonQuery(@"ALTER TABLE ""HistoricGeoObject"" ADD COLUMN the_raster raster;");
                }
            }
            else
            {
                ExecuteNonQuery(Resources.Create_HistoricGeoObject_Table);
            }
        }
    }
}
