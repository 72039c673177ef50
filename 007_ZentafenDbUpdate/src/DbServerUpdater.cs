/*
 * Brings the databases on one PostgreSQL server up to date in two phases. Working against the
 * postgres database, it installs shared functions and grants user access, and under a Norwegian
 * culture it repairs the collation. For each selected user database it then drops a constraint on
 * HistoricGeoObject and rewrites character-marker symbols through a font mapping table. Next it
 * applies each import file to its own database, updating the model and functions and counting each
 * successful step in NumberOfUpdatedDatabases. Connection or login failures end the call early
 * with a ServerUpdateError, while failures on single databases are logged and skipped.
 */
using Zentafen.Core;
using Zentafen.Core.Db;
using Zentafen.Core.Db.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Npgsql;

namespace Zentafen.DbUpdate
{
	public class DbServerUpdater
	{
		private readonly DbServer _dbServer;
		private readonly List<IdfFile> _idfFiles;
		/// <summary>
		/// Used for every connection this class opens, together with the server's user name.
		/// </summary>
		private readonly string _password;

		public DbServerUpdater(DbServer server, List<IdfFile> idfFiles, string password)
		{
			_dbServer = server;
			_idfFiles = idfFiles;
			_password = password;
		}

		/// <summary>
		///  Captures the number of updates made during the server update session. Is zero (0) when starting.
		/// </summary>
		public int NumberOfUpdatedDatabases { get; private set; }

		/// <summary>
		///  Updates the server with the database import files.
		///  Updates all other databases than the ones in the import files if updateAllDbs is true.
		///  Returns an enum with the result of the update process.
		/// </summary>
		public ServerUpdateError Update(bool askBeforeUpdate, bool updateAllDbs = false)
		{
			Utils.DebugLog($"DbServerUpdater.Update({updateAllDbs})");

			DbManager dbMgr = null;
			// Reset on each call, so the count covers only this run.
			NumberOfUpdatedDatabases = 0;
			PgFunctionInstaller functionInstaller;
			try
			{
				var connStrB = new NpgsqlConnectionStringBuilder
				{
					Host = Utils.GetServerNameForConnection(_dbServer.Host),
					Port = _dbServer.Port,
					Database = "postgres",
					Username = _dbServer.Username,
					Password = _password,
					PersistSecurityInfo = true
				};

				var connection = new NpgsqlConnection(connStrB.ConnectionString);
				// Opening here makes connection and login errors surface as a PostgresException,
				// which the outer catch maps to InvalidLogin or UnknownNpgSqlError.
				connection.Open();

				functionInstaller = new PgFunctionInstaller(connection);
				// The installer is kept for the import-file phase, where it checks and creates
				// functions per database; a failed install stops the whole server update.
				if (!functionInstaller.Install())
				{
					Console.WriteLine("Error when installing and setting up functions:\\n{0}", functionInstaller.ErrorMessage);
					return ServerUpdateError.UncFunction;
				}

				dbMgr = new DbManager(connStrB.ConnectionString);
				dbMgr.CreateUserAndGrantDatabaseAccess();

				// Either the UI culture or the formatting culture being nb-NO is enough to run the
				// collation check.
				var isNorwegian = CultureInfo.CurrentUICulture.Name == "nb-NO" || CultureInfo.CurrentCulture.Name == "nb-NO";
				Console.WriteLine("isNorwegian: {0}", isNorwegian);
				if (isNorwegian)
				{
					try
					{
						// Reading every pg_database row serves as a probe: if text cannot be
						// decoded, a DecoderFallbackException is thrown and the catch rewrites the
						// collation.
						var norwegianDbs = DbManagerBase.ReadDatabases(dbMgr.ExecuteReader("SELECT db.oid as \"db_oid\", db.datname, db.datcollate, db.datctype, db.datistemplate, 0 as \"ts_oid\", 'pg_default' as spcname, '' as spclocation FROM pg_database db;"), dbMgr, true);
						Console.WriteLine("Norwegian language in PostgreSQL OK  ({0} database)", norwegianDbs.Count);
					}
					catch (System.Text.DecoderFallbackException e)
					{
						Utils.DebugLog($"Update() Exception: {e}");
						Console.WriteLine("Updating collate for all databases to \"Norwegian-Nynorsk_Norway.1252\"");
						dbMgr.VerifyConnection();
						// Changes datcollate and datctype on every pg_database row in one
						// statement, then lists the databases again to show they can now be read.
						dbMgr.ExecuteNonQuery("update pg_database set datcollate='Norwegian-Nynorsk_Norway.1252', datctype='Norwegian-Nynorsk_Norway.1252';");
						var dbList = dbMgr.ListAllDatabases();
						Console.WriteLine("Databases listed {0} (after update)", dbList.Count);
						Console.WriteLine("Norwegian language in PostgreSQL OK");
					}
				}

				// This catch takes any exception from the per-database pass, prints it and falls
				// through to the import-file phase, so only failures before this point end the
				// call with an error code.
				try
				{
					var dbList = dbMgr.ListAllDatabases();
					Utils.DebugLog($"Found {dbList.Count} databases to process");

					// With user tablespaces, only databases whose tablespace has a location are
					// chosen; otherwise every non-template database except postgres is chosen.
					var dbsToProcess = Utils.UseUserTablespaces() ?
						dbList.Values.Where(pgd => !string.IsNullOrWhiteSpace(pgd.TableSpace?.Location)).ToList() :
						dbList.Values.Where(pgd => !pgd.IsTemplate && pgd.Name != "postgres").ToList();

					// Unless all databases are requested, the set is narrowed to databases named
					// by some import file; with files for A and B, a server holding A, C and D
					// processes only A.
					if (!updateAllDbs)
						dbsToProcess = dbsToProcess.Where(pgd => _idfFiles.Any(idf => idf.Database == pgd.Name)).ToList();

					// Returns the name of the constraint on HistoricGeoObject that uses ObjectId;
					// a null result means there is none, and the drop is skipped.
					var sql = "SELECT tc.CONSTRAINT_NAME FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS AS tc JOIN INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE AS ccu ON ccu.CONSTRAINT_NAME = tc.CONSTRAINT_NAME WHERE tc.TABLE_NAME = 'HistoricGeoObject' AND ccu.COLUMN_NAME = 'ObjectId';";

					foreach (var pgd in dbsToProcess)
					{
						try
						{
							Utils.DebugLog("Checking {0}", pgd.Name);
							// Each step is guarded by a connection check for this database, and a
							// failed check skips only this database.
							if (!dbMgr.VerifyConnection(pgd.Name))
								continue;

							try
							{
								// If the switch fails, the manager is closed and the loop moves on
								// to the next database.
								dbMgr.Database = pgd.Name;
							}
							catch (Exception)
							{
								dbMgr.Close();
								continue;
							}
							
							if (!dbMgr.VerifyConnection(pgd.Name))
								continue;

							var result = dbMgr.ExecuteScalar(sql)?.ToString();
							if (result != null)
							{
								Utils.DebugLog("Updating required, updating {0}", pgd.Name);
								dbMgr.ExecuteNonQuery("ALTER TABLE \"HistoricGeoObject\" DROP CONSTRAINT IF EXISTS \"{0}\";", result);
							}

							if (!dbMgr.VerifyConnection(pgd.Name))
								continue;

							// The method returns -1 on error, so only a positive count is
							// reported.
							var replacedSymbolFonts = UpdateFontSymbolUsage(dbMgr);
							if (replacedSymbolFonts > 0)
							{
								var msg = $"Updated {replacedSymbolFonts} font symbols to use Intrasis font instead of ESRI font.";
								Console.WriteLine(msg);
								Utils.DebugLog(msg);
							}
						}
						catch (PostgresException e)
						{
							// State 55000 closes the manager before the next database; any other
							// Postgres error is only logged.
							if (e.SqlState != "55000")
							{
								Utils.DebugLog(e.ToString());
							}
							else
							{
								dbMgr.Close();
							}
						}
					}
				}
				catch (Exception e)
				{
					Console.WriteLine(e);
				}
			}
			catch (PostgresException e)
			{
				dbMgr?.Close();

				// 28000 and 28P01 are reported as a login problem; every other Postgres error
				// raised before the per-database pass maps to UnknownNpgSqlError.
				if (e.SqlState == "28000" || e.SqlState == "28P01")
				{
					Console.WriteLine("Could not connect to the server: {0}, invalid authorization error: {1}", _dbServer.Host, e.Message);
					return ServerUpdateError.InvalidLogin;
				}

				Console.WriteLine("Could not connect to the server with hostname: {0} error: {1}", _dbServer.Host, e.Message);
				return ServerUpdateError.UnknownNpgSqlError;
			}
			catch (Exception e)
			{
				dbMgr?.Close();

				var innerException = e.InnerException != null ? " InnerException: " + e.InnerException.Message : "";
				Console.WriteLine("Exception caught when updating server {0}: {1}{2}", _dbServer.Name, e.Message, innerException);
				return ServerUpdateError.UnknownServerFailure;
			}

			// dbMgr and functionInstaller are both set by now, since any failure before this point
			// returns early.
			foreach (var idfFile in _idfFiles)
			{
				string errorMessage = null;

				// Revision 0 marks a file without version information. The user is asked only when
				// files were chosen explicitly, and without askBeforeUpdate the answer defaults to
				// yes.
				if (idfFile.Version.Revision == 0 && !updateAllDbs)
				{
					Console.Write("{0} has no version information.\\nDo you still want to update it? [y/n] ", idfFile.FullName);
					var key = askBeforeUpdate ? Console.ReadKey() : new ConsoleKeyInfo('y', ConsoleKey.Y, false, false, false);
					Console.Write("\\n");

					if (Char.ToLower(key.KeyChar) == 'n')
					{
						Console.WriteLine("No version information found for {0}", idfFile.FullName);
						continue;
					}
				}

				try
				{
					// Each file selects its own target database on the shared manager before any
					// change.
					dbMgr.Database = idfFile.Database;

					dbMgr.FixMultipointGeoObjects();

					// A file at this build's revision needs work only if functions are missing. In
					// that case they are created without asking and the key stays yes, so the
					// model update and function creation below also run.
					if (idfFile.Version.Revision == VersionInfo.GitCommitRevision)
					{
						var key = new ConsoleKeyInfo('y', ConsoleKey.Y, false, false, false);

						if (!functionInstaller.FunctionMissing(dbMgr, idfFile.Database))
						{
							Console.Write("{0} already up to date. Do you still want to update it? [y/n] ", idfFile.FullName);
							key = askBeforeUpdate ? Console.ReadKey() : new ConsoleKeyInfo('y', ConsoleKey.Y, false, false, false);
						}
						else if (functionInstaller.CreateFunctions(dbMgr, idfFile.Database))
							NumberOfUpdatedDatabases++;

						Console.Write("\\n");

						// In this branch one file can add up to three to NumberOfUpdatedDatabases,
						// one for each successful function or model step.
						if (Char.ToLower(key.KeyChar) == 'y')
						{
							if (dbMgr.UpdateDatabaseModel(idfFile, ref errorMessage, true))
								NumberOfUpdatedDatabases++;

							if (functionInstaller.CreateFunctions(dbMgr, idfFile.Database))
								NumberOfUpdatedDatabases++;
						}
						else
						{
							Console.WriteLine("{0} already up to date, (Did not verify functions).", idfFile.FullName);
						}
					}
					else if (dbMgr.UpdateDatabaseModel(idfFile, ref errorMessage, true))
					{
						NumberOfUpdatedDatabases++;
					}
					else
					{
						Console.WriteLine("Update of {0} failed: {1}", idfFile.FullName, errorMessage);
					}
				}
				catch (Exception e)
				{
					Console.WriteLine("Exception caught when updating database {0}: {1}", idfFile.FullName, e.Message);
				}
			}

			dbMgr?.Close();
			return ServerUpdateError.NoError;
		}

		/// <summary>
		/// Opens its own connection to the postgres database and returns PostGIS's default_version
		/// from pg_available_extensions. It returns an empty string when the extension is not
		/// listed or anything throws.
		/// </summary>
		public string CheckPostGisVersion()
		{
			try
			{
				var connStrB = new NpgsqlConnectionStringBuilder
				{
					Host = Utils.GetServerNameForConnection(_dbServer.Host),
					Port = _dbServer.Port,
					Database = "postgres",
					Username = _dbServer.Username,
					Password = _password,
					PersistSecurityInfo = true
				};

				var connection = new NpgsqlConnection(connStrB.ConnectionString);
				connection.Open();

				const string sql = "SELECT name, default_version, installed_version FROM pg_available_extensions WHERE name = 'postgis';";
				var dbManager = new DbManager(connStrB.ConnectionString);
				using var reader = dbManager.ExecuteReader(sql);

				if (!reader.Read())
					return "";

				// The default_version column is returned; a non-string value yields null.
				return reader["default_version"] as string;
			}
			catch (Exception ex)
			{
				Utils.DebugLog(ex.ToString());
				return "";
			}
		}

		/// <summary>
		/// Rewrites character-marker symbols in the current database whose font and glyph index
		/// appear in the mapping table. It returns how many rows were updated, or -1 if any step
		/// throws.
		/// </summary>
		private static int UpdateFontSymbolUsage(DbManager dbMgr)
		{
			try
			{
				var replacedSymbolFont = 0;

				var symbolDefs = ListSymbols(dbMgr);
				var symbolMappings = ListFontMapping();

				// Symbols in fonts absent from the table are skipped silently; symbols in a listed
				// font but with an unlisted index are reported and skipped.
				var esriFontsToReplace = symbolMappings.Select(fr => fr.EsriFont).Distinct().ToList();

				foreach (var fontSymbol in symbolDefs.Where(sd => esriFontsToReplace.Contains(sd.Font)))
				{
					var fontMapping = symbolMappings.FirstOrDefault(fr => fr.EsriFont == fontSymbol.Font && fr.EsriIndex == fontSymbol.SymbolIndex);

					if (fontMapping == null)
					{
						Console.WriteLine($"No font mappnig found for font: \"{fontSymbol.Font}\" and SymbolIndex: {fontSymbol.SymbolIndex} in database: {dbMgr.Database}");
						continue;
					}

					var newSize = fontMapping.NewSize(fontSymbol.SymbolSize);
					// The size is written with the invariant culture, so the decimal separator is
					// a dot under nb-NO as well. The WHERE clause repeats the old font and index,
					// so a row that is already converted no longer matches.
					var sql = $"UPDATE \"SymbolDef\" SET \"Font\" = '{fontMapping.NewFont}', \"SymbolIndex\" = {fontMapping.NewIndex}, \"SymbolSize\" = {newSize.ToString(CultureInfo.InvariantCulture).Replace(",", ".")} WHERE \"SymbolId\" = {fontSymbol.SymbolId} AND \"Font\" = '{fontMapping.EsriFont}' AND \"SymbolIndex\" = {fontMapping.EsriIndex}";
					dbMgr.ExecuteNonQuery(sql);
					replacedSymbolFont++;
				}
				return replacedSymbolFont;
			}
			catch (Exception ex)
			{
				Utils.DebugLog(ex.ToString());
				return -1;
			}
		}

		/// <summary>
		/// Each entry maps a source font and glyph index to a replacement. Entries without a new
		/// font keep the index and use the default replacement font, and entries without a scale
		/// keep the size.
		/// </summary>
		private static List<FontReplacement> ListFontMapping()
		{
			return new List<FontReplacement>
			{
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
				new FontReplacement("ESRI Surveyor", 87, "Intrasis", 88, 0.8),
				new FontReplacement("ESRI AMFM Electric", 48, 0.6),
				new FontReplacement("ESRI AMFM Water", 66),
				new FontReplacement("ESRI IGL Font20", 76)
			};
		}

		/// <summary>
		/// Loads every SymbolDef row of type CharacterMarkerSymbol that has a font set. An empty
		/// list comes back when there are no rows or any read fails, and the finally block closes
		/// the reader on every path.
		/// </summary>
		private static List<SymbolDef> ListSymbols(DbManager dbMgr)
		{
			var symbolDefs = new List<SymbolDef>();

			NpgsqlDataReader dr = null;
			try
			{
				dr = dbMgr.ExecuteReader("SELECT * from \"SymbolDef\" WHERE \"Font\" is not NULL AND \"Type\" = 'CharacterMarkerSymbol'");
				if (!dr.HasRows)
					return symbolDefs;

				// Column ordinals are resolved once, before the loop, rather than for each row.
				var symbolIdIndex = dr.GetOrdinal("SymbolId");
				var fontIndex = dr.GetOrdinal("Font");
				var symbolSizeIndex = dr.GetOrdinal("SymbolSize");
				var symbolIndex = dr.GetOrdinal("SymbolIndex");
				while (dr.Read())
				{
					var sid = dr.GetInt32(symbolIdIndex);
					var font = dr.GetString(fontIndex);
					var symbolSize = dr.GetDouble(symbolSizeIndex);
					var symbolIndx = dr.GetInt32(symbolIndex);
					symbolDefs.Add(new SymbolDef(sid, font, symbolSize, symbolIndx));
				}

				return symbolDefs;
			}
			catch (Exception ex)
			{
				Utils.DebugLog(ex.ToString());
				return new List<SymbolDef>();
			}
			finally
			{
				dr?.Close();
			}
		}
	}

	/// <summary>
	/// Describes one glyph replacement and how to rescale its size.
	/// </summary>
	class FontReplacement
	{
		/// <summary>
		/// Keeps the glyph index and switches to the fixed default replacement font.
		/// </summary>
		public FontReplacement(string esriFont, int esriIndex, double? scale = null)
		{
			EsriFont = esriFont;
			EsriIndex = esriIndex;
			NewFont = "Intrasis";
			NewIndex = esriIndex;
			Scale = scale;
		}

		public FontReplacement(string esriFont, int esriIndex, string newFont, int newIndex, double? scale = null)
		{
			EsriFont = esriFont;
			EsriIndex = esriIndex;
			NewFont = newFont;
			NewIndex = newIndex;
			Scale = scale;
		}

		public string EsriFont { get; }
		public int EsriIndex { get; }
		public string NewFont { get; }
		public int NewIndex { get; }
		public double? Scale { get; }

		public double NewSize(double size)
		{
			if (Scale == null)
				return size;

			// Rounds the scaled size to the nearest 0.5, with halves going away from zero. With
			// scale 0.65 and size 11, 7.15 doubles to 14.3, rounds to 14 and halves to 7; a null
			// scale returns the size unchanged.
			return Math.Round(size * Scale.Value * 2, MidpointRounding.AwayFromZero) / 2;
		}
	}

	/// <summary>
	/// Holds one row read from SymbolDef; ToString gives a one-line form with id, font, size and
	/// index.
	/// </summary>
	class SymbolDef
	{
		public SymbolDef(int symbolId, string font, double symbolSize, int symbolIndex)
		{
			SymbolId = symbolId;
			Font = font;
			SymbolSize = symbolSize;
			SymbolIndex = symbolIndex;
		}

		public int SymbolId { get; }
		public string Font { get; set; }
		public double SymbolSize { get; set; }
		public int SymbolIndex { get; set; }

		public override string ToString()
		{
			return $"#{SymbolId} Font: {Font} Size: {SymbolSize} Index: {SymbolIndex}";
		}
	}
}
