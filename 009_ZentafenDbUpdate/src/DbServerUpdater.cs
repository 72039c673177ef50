/*
 * Brings the databases on one PostgreSQL server up to date. Update first connects to the postgres
 * maintenance database, installs the server functions and grants access, and under an nb-NO
 * culture rewrites every database's collation if reading the catalog fails to decode. It then
 * walks the server's databases, dropping the constraint found on HistoricGeoObject.ObjectId and
 * remapping character-marker symbols through ListSymbols, ListFontMapping and
 * FontReplacement.NewSize. Finally it applies each IDF file's model to the database that file
 * names, counting changes in NumberOfUpdatedDatabases. One DbManager serves every step, and
 * setting its Database property moves it between databases.
 */
using System;
using System.Collections.Generic;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Npgsql;
using Zentafen.SystemUtils;
using System.Globalization;
using System.Linq;

namespace Zentafen.DbUpdate
{
    public class DbServerUpdater
    {
        private readonly DbServer _dbServer;
        /// <summary>
        /// The model files to apply. When updateAllDbs is false, they also limit which databases
        /// get the per-database fixes, matched by Database name.
        /// </summary>
        private readonly List<IdfFile> _idfFiles;
        /// <summary>
        /// Password for the server user; it goes into the connection string built in Update.
        /// </summary>
        private readonly string _password;

        public DbServerUpdater(DbServer server, List<IdfFile> idfFiles, string password)
        {
            _dbServer = server;
            _idfFiles = idfFiles;
            _password = password;
        }

        /// <summary>
        /// Number of IDF files for which the final loop of Update reported a change; it is reset to
        /// zero on each call.
        /// </summary>
        public int NumberOfUpdatedDatabases { get; private set; }


        /// <summary>
        /// Update the GeoSpatial DbModel on the specified server.
        /// </summary>
        public ServerUpdateError Update(bool askBeforeUpdate, bool updateAllDbs = false)
        {
            // Returns early with a specific error for a function-install failure, a login failure
            // or another connection failure. Failures inside the per-database loops are only
            // logged and leave the result at NoError.
            Kernel32.DebugLog($"DbServerUpdater.Update({updateAllDbs})");
            DbManager dbMgr = null;
            NumberOfUpdatedDatabases = 0;
            // Every catch of the outer try below returns, so reaching the IDF loop means both this
            // and dbMgr were assigned.
            PgFunctionInstaller pgFunctionInstaller;

            try
            {
                // Targets the postgres maintenance database, so the server-wide steps run before
                // any particular database is chosen; the host name passes through
                // GetServerNameForConnection first.
                var connectionStringBuilder = new NpgsqlConnectionStringBuilder()
                {
                    Host = SystemUtils.Functions.GetServerNameForConnection(_dbServer.Host),
                    Port = _dbServer.Port,
                    Database = "postgres",
                    Username = _dbServer.Username,
                    Password = _password,
                    PersistSecurityInfo = true
                };
                var npgSqlConnection =
                    new NpgsqlConnection(connectionStringBuilder.ConnectionString);
                // An authorization failure here raises PostgresException, which the outer catch
                // turns into InvalidLogin or UnknownNpgSqlError by SqlState.
                npgSqlConnection.Open();

                // install/update/verify the unc-functions
                pgFunctionInstaller = new PgFunctionInstaller(npgSqlConnection);
                // Function installation must succeed before anything else; on failure the method
                // returns UncFunction without touching any database.
                if (pgFunctionInstaller.Install() == false)
                {
                    Console.WriteLine("Error when installing and setting up functions:\n{0}",
                        pgFunctionInstaller.ErrorMessage);
                    return ServerUpdateError.UncFunction;
                }

                // DbManager is built from the same connection string as the installer's
                // connection, including the postgres database.
                dbMgr = new DbManager(connectionStringBuilder.ConnectionString);
                dbMgr.CreateUserAndGrantDatabaseAccess();

                // True only when the UI culture or the formatting culture is exactly nb-NO; other
                // cultures, such as nn-NO, do not match.
                bool isNorwegian =
                    CultureInfo.CurrentUICulture.Name == "nb-NO" ||
                    CultureInfo.CurrentCulture.Name == "nb-NO";
                Console.WriteLine("isNorwegian: {0}", isNorwegian);

                // Test the server "Norwegian" collate for all databases on the device
                // if the test fails, update the database collate
                if (isNorwegian)
                {
                    try
                    {
                        // Reads every pg_database row, with the tablespace columns given as
                        // constants so no pg_tablespace join is made. A DecoderFallbackException
                        // while reading sends control to the collation rewrite below.
                        var pg_databases = DbManager.ReadDatabases(dbMgr.ExecuteReader(
                            "SELECT db.oid as \"db_oid\", db.datname, db.datcollate, db.datctype, db.datistemplate, " +
                            "0 as \"ts_oid\", 'pg_default' as spcname, '' as spclocation FROM pg_database db;", []), dbMgr);

                        Console.WriteLine("Norwegian language in PostgreSQL OK  ({0} database)", pg_databases.Count);
                    }
                    catch (System.Text.DecoderFallbackException dfe)
                    {
                        Kernel32.DebugLog($"Update() Exception: {dfe}");
                        Console.WriteLine(@"Updating collate for all databases to ""Norwegian-Nynorsk_Norway.1252""");
                        // Rewrites datcollate and datctype in every pg_database row, then lists
                        // the databases again and reports the count.
                        dbMgr.VerifyConnection();
                        dbMgr.ExecuteNonQuery(
                            "update pg_database set datcollate='Norwegian-Nynorsk_Norway.1252', " +
                            "datctype='Norwegian-Nynorsk_Norway.1252';");

                        var pgDatabases = dbMgr.ListAllDatabases();
                        Console.WriteLine("Databases listed {0} (after update)", pgDatabases.Count);
                        Console.WriteLine("Norwegian language in PostgreSQL OK");
                    }
                }

                try
                {
                    // A failure anywhere in this block, even before the loop, is printed, and the
                    // IDF loop still runs afterwards.
                    var pgDatabases = dbMgr.ListAllDatabases();
                    Kernel32.DebugLog($"Found {pgDatabases.Count} databases to process");
                    // With user tablespaces on, only databases whose tablespace has a non-blank
                    // location are processed, and templates and postgres are not excluded by name.
                    // Otherwise every non-template database except postgres is processed.
                    var processList = SystemUtils.Functions.UseUserTablespaces()
                        ? pgDatabases.Values.Where(pgd => !string.IsNullOrWhiteSpace(pgd.TableSpace?.Location)).ToList()
                        : pgDatabases.Values.Where(pgd => !pgd.IsTemplate && pgd.Name != "postgres").ToList();
                    if (!updateAllDbs)
                    {
                        // Unless updateAllDbs is set, this keeps only databases that some IDF file
                        // names. For example, files for A and B keep databases A and B and drop a
                        // database C on the same server.
                        processList = processList.Where(pgd => _idfFiles.Any(idf => idf.Database == pgd.Name)).ToList();
                    }

                    // Finds the name of any constraint on HistoricGeoObject that uses the ObjectId
                    // column; ExecuteScalar below takes only the first name returned.
                    const string getPrimaryKeyConstraintsSql = "SELECT tc.CONSTRAINT_NAME " +
                                                    "FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS AS tc " +
                                                    "JOIN INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE AS ccu " +
                                                      "ON ccu.CONSTRAINT_NAME = tc.CONSTRAINT_NAME " +
                                                    "WHERE tc.TABLE_NAME = 'HistoricGeoObject' AND ccu.COLUMN_NAME = 'ObjectId';";

                    foreach (var db in processList)
                    {
                        try
                        {
                            Kernel32.DebugLog("Checking {0}", db.Name);
                            // The connection is checked three times per database: before
                            // switching, after switching and before the font step. Any failed
                            // check skips the rest of that database.
                            if (!dbMgr.VerifyConnection(db.Name, false))
                            {
                                continue;
                            }

                            try
                            {
                                // Switches the shared manager to this database; if the switch
                                // throws, the manager is closed and the loop moves on.
                                dbMgr.Database = db.Name;
                            }
                            catch (Exception)
                            {
                                dbMgr.Close();
                                continue;
                            }
                            if (!dbMgr.VerifyConnection(db.Name, false))
                            {
                                continue;
                            }

                            // HistoricGeoObject_pkey no longer exists. Drop the constraint if it exists
                            var constraintName = dbMgr.ExecuteScalar(getPrimaryKeyConstraintsSql)?.ToString();
                            // A null result means no matching constraint was found, so nothing is
                            // dropped; IF EXISTS makes the statement a no-op when the constraint
                            // is already gone.
                            if (constraintName != null)
                            {
                                Kernel32.DebugLog("Updating required, updating {0}", db.Name);
                                dbMgr.ExecuteNonQuery("ALTER TABLE \"HistoricGeoObject\" DROP CONSTRAINT IF EXISTS \"{0}\";", constraintName);
                            }

                            // Update all SymbolDefs with 'ESRI' fonts to use 'Zentafen' font.
                            if (!dbMgr.VerifyConnection(db.Name, false))
                            {
                                continue;
                            }
                            // Returns the number of symbols rewritten, or -1 when the step failed,
                            // so only positive counts are reported.
                            var updateCount = UpdateFontSymbolUsage(dbMgr);
                            if (updateCount > 0)
                            {
                                var msg = $"Updated {updateCount} font symbols to use Zentafen font instead of ESRI font.";
                                Console.WriteLine(msg);
                                Kernel32.DebugLog(msg);
                            }
                        }
                        catch (PostgresException pgex)
                        
                        {
                            //if admin shut down
                            if (pgex.SqlState != "55000")
                            {
                                // Any state other than 55000 (object_not_in_prerequisite_state) is
                                // only logged. In either case, the loop goes on with the next
                                // database.
                                Kernel32.DebugLog(pgex.ToString());                                     
                            }
                            else
                            {
                                dbMgr.Close();
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Prints the error and falls through to the IDF loop instead of returning a
                    // failure.
                    Console.WriteLine(ex.ToString());
                }
            }
            catch (PostgresException pgex)
            {
                // dbMgr is still null when the first connection or the function install fails,
                // hence the null-conditional close.
                dbMgr?.Close();
                // invalid_password	28P01
                // invalid_authorization_specification	28000
                if (pgex.SqlState is "28000" or "28P01")
                {
                    // Only these two codes map to InvalidLogin; every other PostgreSQL error
                    // returns UnknownNpgSqlError.
                    Console.WriteLine("Could not connect to the server: {0}, invalid authorization error: {1}",
                        _dbServer.Host, pgex.Message);
                    return ServerUpdateError.InvalidLogin;
                }

                Console.WriteLine("Could not connect to the server with hostname: {0} error: {1}", _dbServer.Host,
                    pgex.Message);
                return ServerUpdateError.UnknownNpgSqlError;
            }
            catch (Exception ex)
            {
                dbMgr?.Close();
                // Empty when there is no inner exception, so the printed message then ends right
                // after ex.Message.
                var innerMsg = ex.InnerException != null ? " InnerException: " + ex.InnerException.Message : "";
                Console.WriteLine("Exception caught when updating server {0}: {1}{2}", _dbServer.Name, ex.Message,
                    innerMsg);
                return ServerUpdateError.UnknownServerFailure;
            }

            // spin through and update the individual databases
            foreach (var idfFile in _idfFiles)
            {
                // A Revision of 0 is treated as missing version information. With updateAllDbs
                // set, no question is asked; with askBeforeUpdate false, the answer defaults to
                // yes.
                if (idfFile.Version.Revision == 0 && !updateAllDbs )
                {
                    // Ask the user if he wants to continue with a already updated
                    // database model. If the user does not want to continue, ignore it
                    Console.Write("{0} has no version information.\nDo you still want to update it? [y/n] ", idfFile.FullName);
                    var keyInfo = askBeforeUpdate
                        ? Console.ReadKey()
                        : new ConsoleKeyInfo('y', ConsoleKey.Y, false, false, false);
                    Console.Write("\n");
                    // Only n or N declines; any other key, including Enter, goes on to the update.
                    if (keyInfo.KeyChar == 'N' || keyInfo.KeyChar == 'n')
                    {
                        Console.WriteLine("No version information found for {0}", idfFile.FullName);
                        continue;
                    }
                }

                try
                {
                    // ReSharper disable once PossibleNullReferenceException
                    dbMgr.Database = idfFile.Database;

                    // Runs for every IDF database before the version check. An exception here or
                    // later skips only this file, not the remaining ones.
                    dbMgr.FixMultipointGeoObjects();

                    // When the file's revision equals VersionInfo.GitCommitRevision, the model is
                    // updated only on a yes answer; any other revision is always updated, with no
                    // prompt.
                    if (idfFile.Version.Revision == VersionInfo.GitCommitRevision)
                    {
                        // Check if the functions are already up to date
                        // and if not, just update the functions
                        var keyInfo = new ConsoleKeyInfo('y', ConsoleKey.Y, false, false, false);
                        var updated = false;
                        // The user is asked only when no function is missing; without
                        // askBeforeUpdate, the answer is yes.
                        if (!pgFunctionInstaller.FunctionMissing(dbMgr, idfFile.Database))
                        {
                            // Ask the user if he wants to continue with a already updated
                            // database model. If the user does not want to continue, ignore it
                            Console.Write("{0} already up to date. Do you still want to update it? [y/n] ", idfFile.FullName);
                            keyInfo = askBeforeUpdate
                                ? Console.ReadKey()
                                : new ConsoleKeyInfo('y', ConsoleKey.Y, false, false, false);
                        }
                        else
                            // Do not ask the user.It's not possible to use a updated database without updated functions
                            // Recreate the function by default, because it's always possible to get here when a new
                            // database is created from Unc
                            if (pgFunctionInstaller.CreateFunctions(dbMgr, idfFile.Database))
                            {
                                updated = true;
                            }

                        Console.Write("\n");
                        // Each successful step marks the database updated; it counts once, so the exit
                        // code stays the number of databases not updated.
                        if (keyInfo.KeyChar == 'Y' || keyInfo.KeyChar == 'y')
                        {
                            // Example: functions were missing, CreateFunctions succeeded and this
                            // model update fails. updated is already true, so the count still
                            // rises by one.
                            if (dbMgr.UpdateDatabaseModel(idfFile, out _, true))
                            {
                                updated = true;
                            }

                            if (pgFunctionInstaller.CreateFunctions(dbMgr, idfFile.Database))
                            {
                                updated = true;
                            }
                        }
                        else
                        {
                            // The user chose not to update the functions
                            Console.WriteLine("{0} already up to date, (Did not verify functions).", idfFile.FullName);
                        }
                        if (updated)
                        {
                            NumberOfUpdatedDatabases++;
                        }
                    }
                    else
                    {
                        // Files at another revision go straight to the model update. On failure
                        // the error text is printed and the count stays unchanged.
                        if (dbMgr.UpdateDatabaseModel(idfFile, out var error, true))
                        {
                            NumberOfUpdatedDatabases++;
                        }
                        else
                        {
                            Console.WriteLine(@"Update of {0} failed: {1}", idfFile.FullName, error);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only this file is skipped; the remaining IDF files are still tried.
                    Console.WriteLine("Exception caught when updating database {0}: {1}", idfFile.FullName, ex.Message);
                    continue;
                }
            }

            // Closed here on the normal path; the result is NoError even if individual databases
            // failed.
            dbMgr?.Close();


            return ServerUpdateError.NoError;
        }

        /// <summary>
        /// Rewrites the current database's character-marker symbols whose font is a mapped source
        /// font. Symbols are read first, and each one with a mapping for its exact font and index
        /// is updated by its id; a source font without an entry for that index is only reported.
        /// Returns the number of updates, or -1 if any step throws.
        /// </summary>
        private static int UpdateFontSymbolUsage(DbManager dbMgr)
        {
            try
            {
                var symbols = ListSymbols(dbMgr);
                var replacements = ListFontMapping();

                // Distinct source font names, used to narrow the symbols to those worth a lookup;
                // symbols in any other font are skipped without a message.
                var esriFontsToReplace = replacements.Select(fr => fr.EsriFont).Distinct().ToList();
                var updateCount = 0;

                var fontSymbols = symbols.Where(sd => esriFontsToReplace.Contains(sd.Font)); // Limit to only "ESRI XYZ" font usages
                foreach (var fontSymbol in fontSymbols)
                {
                    // A match needs both font and index. For example, a symbol at index 40 of a
                    // listed font with no entry for 40 is reported and left unchanged.
                    var replacement = replacements.FirstOrDefault(fr => fr.EsriFont == fontSymbol.Font && fr.EsriIndex == fontSymbol.SymbolIndex);
                    if (replacement == null)
                    {
                        Console.WriteLine(
                            $@"No font mappnig found for font: ""{fontSymbol.Font}"" and SymbolIndex: {fontSymbol.SymbolIndex} in database: {dbMgr.Database}");
                    }
                    else
                    {
                        // Worked case: size 10 with scale 0.65 becomes 6.5; entries without a
                        // scale keep the size.
                        var newSize = replacement.NewSize(fontSymbol.SymbolSize);
                        // The size is written with the invariant culture, so its decimal separator
                        // is a dot. The WHERE clause also requires the old font and index, so a
                        // row that has already been rewritten is not changed again.
                        string updateSql = $"UPDATE \"SymbolDef\" SET \"Font\" = '{replacement.NewFont}', \"SymbolIndex\" = {replacement.NewIndex}, " +
                                           $"\"SymbolSize\" = {newSize.ToString(CultureInfo.InvariantCulture).Replace(",", ".")} " +
                                           $"WHERE \"SymbolId\" = {fontSymbol.SymbolId} AND \"Font\" = '{replacement.EsriFont}' AND \"SymbolIndex\" = {replacement.EsriIndex}";
                        dbMgr.ExecuteNonQuery(updateSql);
                        // Counts each executed statement, whether or not its UPDATE matched a row.
                        updateCount++;
                    }
                }

                return updateCount;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Fixed table of glyph mappings, all targeting the same replacement font. Entries without
        /// a scale keep the symbol size, and only the ESRI Surveyor 87 entry changes the index, to
        /// 88.
        /// </summary>
        private static List<FontReplacement> ListFontMapping()
        {
            // All font mappings are done with help of https://symfonts.com/
            List<FontReplacement> replacements = [
                new FontReplacement("ESRI Default Marker", 35, 0.65),
                new FontReplacement("ESRI Default Marker", 36, 0.7),
                new FontReplacement("ESRI Default Marker", 49, 0.65),
                new FontReplacement("ESRI Default Marker", 75, 0.65),
                new FontReplacement("ESRI Default Marker", 87, 0.65),
                new FontReplacement("ESRI Default Marker", 89, 0.65),

                new FontReplacement("ESRI Surveyor", 33),
                new FontReplacement("ESRI Surveyor", 42, 0.65),
                new FontReplacement("ESRI Surveyor", 46),
                new FontReplacement("ESRI Surveyor", 78, 0.65),
                new FontReplacement("ESRI Surveyor", 87, "Zentafen", 88, 0.8),

                new FontReplacement("ESRI AMFM Electric", 48, 0.6),

                new FontReplacement("ESRI AMFM Water", 66),

                new FontReplacement("ESRI IGL Font20", 76),
            ];

            return replacements;
        }

        /// <summary>
        /// Loads the id, font, size and index of every CharacterMarkerSymbol row that has a font.
        /// Returns an empty list when there are no rows or when reading fails, which leads
        /// UpdateFontSymbolUsage to report zero updates; the reader is closed on every path.
        /// </summary>
        private static List<SymbolDef> ListSymbols(DbManager dbMgr)
        {
            List<SymbolDef> symbols = [];
            NpgsqlDataReader reader = null;
            try
            {
                reader = dbMgr.ExecuteReader(@"SELECT * from ""SymbolDef"" WHERE ""Font"" is not NULL AND ""Type"" = 'CharacterMarkerSymbol'");
                if (!reader.HasRows)
                {
                    return symbols;
                }
                // Ordinals are looked up once by column name, so the column order of SELECT * does
                // not matter.
                var idxSymbolId = reader.GetOrdinal("SymbolId");
                var idxFont = reader.GetOrdinal("Font");
                var idxSymbolSize = reader.GetOrdinal("SymbolSize");
                var idxSymbolIndex = reader.GetOrdinal("SymbolIndex");
                while (reader.Read())
                {
                    var symbolId = reader.GetInt32(idxSymbolId);
                    var font = reader.GetString(idxFont);
                    var symbolSize = reader.GetDouble(idxSymbolSize);
                    var symbolIndex = reader.GetInt32(idxSymbolIndex);
                    symbols.Add(new SymbolDef(symbolId, font, symbolSize, symbolIndex));
                }
                return symbols;
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return [];
            }
            finally
            {
                reader?.Close();
            }
        }
    }

    /// <summary>
    /// Maps one old font glyph to the Zentafen font, keeping the same index unless the longer
    /// constructor gives another one.
    /// </summary>
    class FontReplacement(string esriFont, int esriIndex, double? scale = null)
    {
        /// <summary>
        /// The font to map from
        /// </summary>
        public string EsriFont { get; } = esriFont;

        /// <summary>
        /// The symbol index to map from
        /// </summary>
        public int EsriIndex { get; } = esriIndex;

        /// <summary>
        /// The font to map to
        /// </summary>
        public string NewFont { get; } = "Zentafen";

        /// <summary>
        /// The symbol index to map to
        /// </summary>
        public int NewIndex { get; } = esriIndex;

        /// <summary>
        /// Size compensation scale
        /// </summary>
        public double? Scale { get; } = scale;

        /// <summary>
        /// Used when the glyph moves to another font or another index, such as ESRI Surveyor 87 to
        /// Zentafen 88.
        /// </summary>
        public FontReplacement(string esriFont, int esriIndex, string newFont, int newIndex, double ? scale = null) : this(esriFont, esriIndex, scale)
        {
            // Overrides the defaults set by the primary constructor: the fixed target font and the
            // source index.
            NewFont = newFont;
            NewIndex = newIndex;
        }

        /// <summary>
        /// Scales the size and rounds it to the nearest half unit, with ties away from zero.
        /// Example: 9 × 0.65 = 5.85, doubled to 11.7, rounded to 12, halved to 6. A null Scale
        /// returns the size unchanged.
        /// </summary>
        public double NewSize(double size)
        {
            if (Scale == null)
            {
                return size;
            }

            return System.Math.Round(size * Scale.Value * 2, MidpointRounding.AwayFromZero) / 2;
        }
}

    /// <summary>
    /// One SymbolDef row as read by ListSymbols. UpdateFontSymbolUsage uses its id to target the
    /// update and its font and index to pick a mapping.
    /// </summary>
    class SymbolDef(int symbolId, string font, double symbolSize, int symbolIndex)
    {
        public int SymbolId { get; } = symbolId;

        public string Font { get; set; } = font;

        public double SymbolSize { get; set; } = symbolSize;

        public int SymbolIndex { get; set; } = symbolIndex;

        public override string ToString() =>
            $"#{SymbolId} Font: {Font} Size: {SymbolSize} Index: {SymbolIndex}";
    }
}
