/*
 * Restores Zentafen PostgreSQL backup zip archives into a PostgreSQL server from the command line.
 * Main parses dash-prefixed options and a source path, checks the destination against the server
 * location and the operating system, opens an optional append log, and then walks each source
 * file: a folder's top-level files or a single file. Archives with more than one entry go through
 * RestoreFullBackup, which extracts them and builds the database through
 * CreateTablespaceAndDatabase. Single-entry archives go through RestoreDb, which reads the zip
 * comment, prepares the tablespace and database and runs pg_restore. Per-file failures are
 * collected, cleaned up with CleanUp, and turned into the exit code by Exit, which also closes the
 * shared log stream.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Npgsql;
using System.ComponentModel;

using ICSharpCode.SharpZipLib.Zip;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using Zentafen.Common;
using Zentafen.Db.Common.Data;
using Zentafen.Translations;

namespace Zentafen.DbRestore
{
	/// <summary>
	/// Decides when argument parsing must stop: the result is true for every error except NoError,
	/// InvalidParameter (the flag did not match, so the next flag is tried) and NoProcess.
	/// </summary>
	public static class DbRestoreErrorExtensions
	{
		public static bool ThrowError(this DbRestoreError error)
		{
			return error != DbRestoreError.NoError &&
				   error != DbRestoreError.InvalidParameter &&
				   error != DbRestoreError.NoProcess;
		}
	}
	internal class Program
	{
		/// <summary>
		/// The log stream and its writer are set in Main only when -L opens a file. WriteLog writes
		/// through the writer while it is non-null, and Exit closes both.
		/// </summary>
		private static Stream _outputStream;
		private static StreamWriter _streamWriter;

		/// <summary>
		/// Compares args[n] with "-" + paramName, ignoring case. On no match it returns
		/// InvalidParameter and leaves n alone. A matched flag with no following token logs and
		/// returns InvalidArgument. Otherwise n is moved onto the value, so the caller's loop skips
		/// it. Example: {"-U","admin","dir"} with n=0 gives outArg "admin" and n=1, and the loop
		/// continues at 2.
		/// </summary>
		private static DbRestoreError GetArg(ref int n, int numArgs, string[] args, string paramName, ref string outArg)
		{
			if (String.Compare(args[n], "-" + paramName, StringComparison.CurrentCultureIgnoreCase) != 0)
				return DbRestoreError.InvalidParameter;

			if (n >= numArgs - 1)
			{
				WriteLog("Missing argument for parameter -{0}", paramName);
				return DbRestoreError.InvalidArgument;
			}

			outArg = args[++n];

			return DbRestoreError.NoError;
		}

		/// <summary>
		/// Returns 0 when run without arguments (usage shown) and -3 for help or a -T value. Every
		/// other path returns the DbRestoreError value cast to int.
		/// </summary>
		static int Main(string[] args)
		{
			// Default values
			string postgresUser = "postgres";
			// A null password causes an interactive prompt once the arguments have been checked.
			string postgresPwd = null;
			string logFile = "";
			string dataDir = "";
			string secureDbDir = "";
			bool isSecureDbDir = true;
			string tablespaceLocation = "";
			string postgresServer = "127.0.0.1";
			string cryptoKey = "";

			int numArgs = args.Length;

			// Registers the code-page encodings so they are available to the text and zip handling
			// later in the run.
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
			
			if (args.Length == 0)
			{
				ShowUsageInformation();
				return 0;
			}
			// Each token is tested against the flags in the fixed order U, P, L, D, S, T,
			// insecure_db_dir. Only when all of them report InvalidParameter is the token treated
			// as help or as the source path.
			for (int n = 0; n < numArgs; n++)
			{
				DbRestoreError argError = GetArg(ref n, args.Length, args, "U", ref postgresUser);
				if (argError.ThrowError())
					return (int)argError;
				if (argError == DbRestoreError.InvalidParameter)
				{
					argError = GetArg(ref n, args.Length, args, "P", ref postgresPwd);
					if (argError.ThrowError())
						return (int)argError;
					if (argError == DbRestoreError.InvalidParameter)
					{
						argError = GetArg(ref n, args.Length, args, "L", ref logFile);
						if (argError.ThrowError())
							return (int)argError;
						if (argError == DbRestoreError.InvalidParameter)
						{
						
							argError = GetArg(ref n, args.Length, args, "D", ref tablespaceLocation);
							if (argError.ThrowError())
								return (int)argError;
							if (argError == DbRestoreError.InvalidParameter)
							{
						
								argError = GetArg(ref n, args.Length, args, "S", ref postgresServer);
								if (argError.ThrowError())
									return (int)argError;
								if (argError == DbRestoreError.InvalidParameter)
								{
									argError = GetArg(ref n, args.Length, args, "T", ref cryptoKey);
									if (argError.ThrowError())
										return (int)argError;
									if (argError == DbRestoreError.InvalidParameter)
									{
										argError = GetArg(ref n, args.Length, args, "insecure_db_dir", ref secureDbDir);
										// The secure default is turned off only when the value
										// after -insecure_db_dir is exactly "insecure" and
										// argError equals the enum's zero value.
										if (argError == 0 && secureDbDir == "insecure") isSecureDbDir = false;
										if (argError == DbRestoreError.InvalidParameter)
										{
											string argument = args[n];
											if (argument == "-?" || argument == "-h" || argument == "-H")
											{
												ShowUsageInformation();
												return -3;
											}
											// Set name of database/files
											else if (Directory.Exists(argument) || File.Exists(argument))
											{
												dataDir = argument;
											}
											else if (string.IsNullOrWhiteSpace(argument))
											{
												WriteLog("The argument '{0}' could not be recognized.", argument);
											}
											else if(!File.Exists(argument) && argument.EndsWith(".zip"))
											{
												WriteLog("The argument(File) '{0}' does not exist.", argument);
											}else
											{
												WriteLog("The argument() '{0}' does not exist.", argument);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			if (args.Length == 0)
			{
				ShowUsageInformation();
				return -3;
			}
			// A non-empty -T value ends the run with -3 after the bin directory lookup, and no
			// restore takes place.
			if (!string.IsNullOrWhiteSpace(cryptoKey))
			{
				DbManager.GetLocalPgBinDir(new Version(18, 0));
				return -3;
			}
			// Any server other than the loopback literal counts as remote, unless IsLocalComputer
			// identifies it as this machine. In that case it is set back to loopback.
			var specificServer = postgresServer != "127.0.0.1";
			if (specificServer)
			{
				if (Functions.IsLocalComputer(postgresServer))
				{
					postgresServer = "127.0.0.1";
					specificServer = false;
				}
				if (specificServer)
				{
					// For a remote server, -D must name a directory that exists from here and must
					// begin with \\ plus the server name. For example, server "db01" needs a path
					// like \\db01\Restore.
					if (!Directory.Exists(tablespaceLocation))
					{
						WriteLog((Functions.UseUserTablespaces() ? "Tablespace " : "") + "location ({0}) must exist on server prior to restore when not using local server.", tablespaceLocation);
						return Exit(DbRestoreError.InvalidArgument);
					}

					if (!String.IsNullOrEmpty(tablespaceLocation) && !tablespaceLocation.StartsWith(@"\\" + postgresServer))
					{
						WriteLog(@"Destination folder should be specified on server (i.e. \\{0}\Destination).", postgresServer);
						return Exit(DbRestoreError.InvalidArgument);
					}
				}
			}

			if(OperatingSystem.IsWindows())
			{
				// With a local server on Windows, the destination must be a drive path. A UNC
				// path, or text without a colon such as "Restore", is rejected.
				if (!specificServer)
				{
					if (!String.IsNullOrEmpty(tablespaceLocation) && (tablespaceLocation.StartsWith(@"\\") || !tablespaceLocation.Contains(":")))
					{
						WriteLog(@"Destination folder should be specified as a local path (i.e. C:\Destination).");
						return Exit(DbRestoreError.InvalidArgument);
					}
				}
			}
			else if (OperatingSystem.IsLinux() && String.IsNullOrEmpty(tablespaceLocation) && !Directory.Exists(tablespaceLocation))
			{
				WriteLog("postgresServer: " + postgresServer);
				WriteLog($"specificServer: {specificServer}");
				WriteLog("outputDestination: " + tablespaceLocation);
				WriteLog(@"Destination folder should be specified as a local path (i.e. /mnt/Destination).");
				return Exit(DbRestoreError.InvalidArgument);
			}

			// The log file is opened only after validation, so earlier messages reach the console
			// only. If opening fails, the error goes to the console and the run continues without
			// a file.
			if (!String.IsNullOrEmpty(logFile))
			{
				try
				{
					_outputStream = new FileStream(logFile, FileMode.Append);
				}
				catch (Exception excep)
				{
					WriteLog("Could not open file for logging: " + excep);
					_outputStream = null;
				}
				if (_outputStream != null)
					_streamWriter = new System.IO.StreamWriter(_outputStream);
			}
			if (String.IsNullOrWhiteSpace(dataDir))
			{
				WriteLog("No valid backup input specified");
				return Exit(DbRestoreError.NoDatabase);
			}

			// For a directory source, each top-level file is a candidate, and its file name
			// without extension becomes the database name.
			List<string> dataFiles = new List<string>();
			if (Directory.Exists(dataDir))
				dataFiles = Directory.GetFiles(dataDir).ToList();
			else
				dataFiles.Add(dataDir);

			// PGPASSWORD is set after the prompt so that the pg_restore processes started later
			// inherit it. It is cleared once all files are processed.
			if (String.IsNullOrWhiteSpace(postgresPwd))
			{
				Console.Write("Enter PostgreSQL password: ");
				postgresPwd = Functions.ReadPassword();
			}

			Environment.SetEnvironmentVariable("PGPASSWORD", postgresPwd);

			SortedDictionary<string, string> dbErrors = new SortedDictionary<string, string>();

			string postgresConnectServer = Functions.GetServerNameForConnection(postgresServer);

			// This manager lists the existing databases and reads the server version. A null
			// connect server falls back to "localhost".
			DbManager dbMgr = new DbManager(new NpgsqlConnectionStringBuilder() { Host = postgresConnectServer ?? "localhost", Username = postgresUser, Password = postgresPwd, Port = 5432, PersistSecurityInfo = true }.ConnectionString);
			var existingDatabases = dbMgr.ListDatabases();

			// The bin directory is chosen from the server version, with a registry lookup as
			// fallback. If neither gives an existing directory, the run stops.
			string pgBin = DbManager.GetLocalPgBinDir(dbMgr.GetPostgreSQLVersion());

			if (pgBin == null)
				pgBin = RegistryUtils.GetPostgreSQLBinDir(null);

			if(!Directory.Exists(pgBin))
			{
				WriteLog("Could not locate PostgreSQL installation location.");
				return Exit(DbRestoreError.PostgreSQLError);
			}
			foreach (string file in dataFiles)
			{
				string currentDbName = Path.GetFileNameWithoutExtension(file);

				// A file whose stem matches an existing database is skipped. For example,
				// Sites.zip is skipped when database "Sites" exists.
				if (existingDatabases.ContainsKey(currentDbName))
				{
					WriteLog("Skipping \"{0}\" database already exist!", currentDbName);
					continue;
				}
				// These are declared outside the try so the catch can pass what RestoreDb had
				// already set to CleanUp. Out parameters are written by reference, so values
				// assigned before a throw remain visible here. idfFile receives the database name
				// and databaseFolder the tablespace location, matching CleanUp's parameter order.
				bool deleteDb = false;
				string idfFile = string.Empty;
				string databaseFolder = string.Empty;
				string restoreFile = string.Empty;
				try
				{
					WriteLog("Restoring from '{0}'", file);



					ZipFile zip = new ZipFile(file, StringCodec.WithStrictSpecEncoding());
					// The entry count selects the format: more than one entry means a full backup
					// archive, otherwise a single dump.
					if (zip.Count > 1)
					{
						RestoreFullBackup(tablespaceLocation, postgresServer, 5432, postgresUser, postgresPwd, zip, out deleteDb, isSecureDbDir);
					}
					else
					{
						RestoreDb(file, postgresServer, postgresConnectServer, specificServer, postgresUser, postgresPwd, tablespaceLocation, out deleteDb, out idfFile, out databaseFolder, out restoreFile, ref dbErrors);
					}
				}
				catch (Exception excep)
				{
					// The exception is stored under the file path. A failure during cleanup is
					// appended to the same entry instead of replacing it.
					dbErrors[file] = excep.ToString();
					try
					{
						CleanUp(deleteDb, postgresConnectServer, postgresUser, postgresPwd, idfFile, databaseFolder, restoreFile);
					}
					catch (Exception dbCleanexException)
					{
						dbErrors[file] = dbErrors[file] + "\nError caught when trying to remove failing restore data: " + dbCleanexException.Message;
					}
					WriteLog("Failed restoring '{0}'", file);
				}
			}
			Environment.SetEnvironmentVariable("PGPASSWORD", string.Empty);
			// Errors are sorted by file path. The loop logs the first one and exits with
			// PostgreSQLError.
			foreach (KeyValuePair<string, string> pair in dbErrors)
			{
				WriteLog("Error during restore of '{0}': {1}", pair.Key, pair.Value);
				return Exit(DbRestoreError.PostgreSQLError);
			}

			return Exit(DbRestoreError.NoError);
		}

		/// <summary>
		/// Forwards each line pg_restore writes to standard output to WriteLog.
		/// </summary>
		private static void proc_OutputDataReceived(object sender, DataReceivedEventArgs e)
		{
			WriteLog(e.Data);
		}

		/// <summary>
		/// Expects exactly one zip entry and a comment holding database name, tablespace location
		/// and tablespace name separated by newlines, or a comment ending with ", using default
		/// tablespace" split on commas. Example: "Sites\nD:\Data\nts_sites" gives database "Sites",
		/// location "D:\Data" and tablespace "ts_sites".
		/// </summary>
		private static void RestoreDb(string backupFileName, string postgresServer, string hostName, bool specificServer, string postgresUser, string postgresPwd, string outputDestination, out bool deleteDb, out string databaseName, out string tablespaceLocation, out string restoreFile, ref SortedDictionary<string, string> dbErrors)
		{
			deleteDb = false;
			ZipFile zip = new ZipFile(backupFileName);

			if (zip.ZipFileComment == null)
				throw new Exception("Input file is not on correct format (missing tablespace).");

			String[] comments = zip.ZipFileComment.Split('\n');

			// In the default-tablespace form, the three-part count check is skipped and the parts
			// come from the comma split.
			bool useDefaultTablespace = zip.ZipFileComment.EndsWith(", using default tablespace");
			if (useDefaultTablespace)
			{
				comments = zip.ZipFileComment.Split(',');
			}

			if (comments.Count() != 3 && !useDefaultTablespace)
				throw new Exception("Input file is not on correct format (tablespace format).");

			databaseName = comments[0];
			// With user tablespaces on, a -D destination gives
			// destination\database\System\Database, for example D:\Restore plus Sites gives
			// D:\Restore\Sites\System\Database. Without -D the location comes from the comment.
			// With user tablespaces off it is null.
			tablespaceLocation = Functions.UseUserTablespaces() ? !String.IsNullOrEmpty(outputDestination) ? Path.Combine(outputDestination, databaseName, "System\\Database") : comments[1] : null;
			string tablespaceName = Functions.UseUserTablespaces() ? comments[2] : null;
			if (zip.Count != 1)
				throw new Exception("Input file is not on correct format (wrong number of entries).");
			DbManager dbMgr = new DbManager(new NpgsqlConnectionStringBuilder() { Host = hostName, Username = postgresUser, Password = postgresPwd, Port = 5432, PersistSecurityInfo = true }.ConnectionString);

			string localDbLocation = null;
			// For a remote server the UNC location is mapped to the server's local path, because
			// PostgreSQL resolves a tablespace location on the server. A tablespace with the same
			// name is dropped first, and any error reported aborts the restore.
			if (Functions.UseUserTablespaces())
			{
				localDbLocation = tablespaceLocation;
				if (specificServer && !string.IsNullOrEmpty(outputDestination))
				{
					localDbLocation = dbMgr.GetLocalDatabaseDirectoryFromUnc(tablespaceLocation);
				}

				dbMgr.DropTableSpace(tablespaceName, out string strErr, true);
				if (!String.IsNullOrEmpty(strErr))
					throw new Exception(strErr);
			}

			var pgVersion = dbMgr.GetPostgreSQLVersion();
			string pgBinDir = DbManager.GetLocalPgBinDir(pgVersion);

			if (Functions.UseUserTablespaces())
			{
				// The tablespace directory is prepared from this machine: created when missing,
				// otherwise emptied of its files and subdirectories.
				if (tablespaceLocation != null)
					if (!Directory.Exists(tablespaceLocation))
						Directory.CreateDirectory(tablespaceLocation);
					else
						EmptyDirectory(tablespaceLocation);
			}
			// The single entry is extracted next to the backup file, and restoreFile records that
			// path so it can be deleted afterwards.
			string fileName = Path.GetDirectoryName(backupFileName);
			var backupFileEntry = zip[0];
			restoreFile = Path.Combine(fileName, backupFileEntry.Name);
			backupFileEntry.Extract(zip, fileName);




			if (Functions.UseUserTablespaces())
				dbMgr.CreateTableSpace(tablespaceName, localDbLocation);
			// deleteDb becomes true right after creation, so cleanup after any later failure drops
			// the new database.
			dbMgr.CreateDatabase(databaseName, tablespaceName, true);
			deleteDb = true;

			// Passing arguments through ArgumentList avoids manual quoting. The password is not
			// passed here; pg_restore takes it from PGPASSWORD.
			ProcessStartInfo cmdsi = new ProcessStartInfo();
			cmdsi.FileName = Path.Combine(pgBinDir, OperatingSystem.IsWindows() ? "pg_restore.exe" : "pg_restore");
            cmdsi.WorkingDirectory = pgBinDir;
            cmdsi.ArgumentList.Add("-h");
            cmdsi.ArgumentList.Add(hostName);
            cmdsi.ArgumentList.Add("-p");
            cmdsi.ArgumentList.Add("5432");
            cmdsi.ArgumentList.Add("-U");
            cmdsi.ArgumentList.Add(postgresUser);
            cmdsi.ArgumentList.Add("-d");
            cmdsi.ArgumentList.Add(databaseName);
            cmdsi.ArgumentList.Add(restoreFile);
			cmdsi.CreateNoWindow = true;
			cmdsi.UseShellExecute = false;
			cmdsi.RedirectStandardError = true;
            cmdsi.RedirectStandardOutput = true;
            Process proc = new Process();
            
            proc.OutputDataReceived += proc_OutputDataReceived;
            proc.StartInfo = cmdsi;

			proc.Start();
			// Standard error is read to the end before WaitForExit, so the child cannot stall on a
			// full error pipe while this process waits.
			string error = proc.StandardError.ReadToEnd();
			error = DbManager.FilterPgRestoreMessages(error);
			proc.WaitForExit();
            proc.OutputDataReceived -= proc_OutputDataReceived;

			// A restore counts as failed only when the exit code is non-zero and the filtered
			// error text is non-empty. In that case the error is recorded, the database and files
			// are cleaned up, and the method returns without throwing, so Main's catch does not
			// run.
			if (proc.ExitCode != 0)
			{
				if (!String.IsNullOrEmpty(error))
				{
					dbErrors[backupFileName] = error;
					dbMgr.Close();
					try
					{
						CleanUp(deleteDb, hostName, postgresUser, postgresPwd, databaseName, tablespaceLocation, restoreFile);
					}
					catch (Exception dbCleanexException)
					{
						dbErrors[backupFileName] = dbErrors[backupFileName] + "\nError caught when trying to remove failing restore data: " + dbCleanexException;
					}
					WriteLog("Failed restoring '{0}'", backupFileName);
					WriteLog("Error message: {0}", error);
					if (Path.GetExtension(restoreFile).ToLower() == ".backup")
					{
						File.Delete(restoreFile);
					}
					return;
				}
			}

			if (File.Exists(restoreFile))
			{
				File.Delete(restoreFile);
			}
			// For a remote server, the .idf file under destination\database gets the storage
			// server name and the version "major.minor.build". If the file is missing, the user is
			// told which values it must contain.
			if (specificServer)
			{
				string serverVersion = string.Concat(pgVersion.Major, ".", pgVersion.Minor, ".", pgVersion.Build);
				string idfPath = Path.Combine(outputDestination, databaseName, databaseName + ".idf");
				if (!File.Exists(idfPath))
				{
					WriteLog($"Please note that the contents of the database-file ({databaseName}.idf) must contain the following information:\n<PostgreSQLVersion>{serverVersion}</PostgreSQLVersion>\n<Server>{Functions.GetServerNameForStorage(postgresServer)}</Server>", backupFileName);
				}
				else
				{
					var idfFile = IdfFile.Load(idfPath);
					idfFile.Server = Functions.GetServerNameForStorage(postgresServer);
					idfFile.PostgreSQLVersion = serverVersion;
					idfFile.Save(Path.GetDirectoryName(idfPath));
				}
			}

			// The manager is switched to the restored database before the model update and the
			// function checks, which run inside it.
			dbMgr.Database = databaseName;
			dbMgr.UpdateDatabaseModel(null, out error, true);

			CreateMissingFunctions(dbMgr, databaseName);

			WriteLog("Restored '{0}' successfully.", backupFileName);

			dbMgr.Close();
		}

		/// <summary>
		/// targetDir is the -D location. deleteDb is never set to true here, so Main's CleanUp does
		/// not drop a database for a full backup.
		/// </summary>
		private static void RestoreFullBackup(string targetDir, string hostName, int port, string username, string password, ZipFile zip, out bool deleteDb, bool secureDbDir = true)
		{
			deleteDb = false;
			DirectoryInfo dirinfo = new DirectoryInfo(targetDir);
			var idfFile = ExtractBackupFile(hostName, dirinfo, zip, out string database, out DirectoryInfo targetFolder);

			CreateTablespaceAndDatabase(targetFolder, idfFile, database, hostName, port, username, password, false, secureDbDir);

			Console.WriteLine("Full backup restored for database '" + database + "'.");
		}

		/// <summary>
		/// The archive comment must start with "Zentafen 3." or "Zentafen 4.". The archive needs a
		/// top-level .idf entry (no '/') and a .backup entry whose path contains system/backup/
		/// with exactly two slashes, such as System/Backup/Sites.backup.
		/// </summary>
		private static IdfFile ExtractBackupFile(string hostName, DirectoryInfo targetDir, ZipFile zip, out string database, out DirectoryInfo targetFolder)
		{
			if (zip.ZipFileComment == null || (!zip.ZipFileComment.StartsWith("Zentafen 3.") && !zip.ZipFileComment.StartsWith("Zentafen 4.")))
			{
				throw new Exception(string.Format(Strings.NotAnZentafenBackupFile, zip.Name));
			}
			var idfFileEntry = zip.Entries().FirstOrDefault(ze => !ze.IsDirectory
				&& ze.Name.EndsWith(".idf", true, null)
				&& !ze.Name.Contains('/'));
			if (idfFileEntry == null)
				throw new Exception(string.Format(Strings.BackupDoesNotContainIdf, zip.Name));
			var backupDirEntry = zip.Entries().FirstOrDefault(ze => !ze.IsDirectory
				&& ze.Name.EndsWith(".backup", true, null)
				&& ze.Name.ToLower().Contains("system/backup/")
				&& ze.Name.Count(c => c.Equals('/')) == 2);

			if (backupDirEntry == null)
				throw new Exception(string.Format(Strings.BackupDoesNotContainBackup, zip.Name));

			// The .idf file is first extracted to a random temporary subfolder to learn the
			// database name before the target folder is chosen. The temporary folder is deleted
			// once the file is saved.
			string tempFolder = Path.GetRandomFileName();
			var tempDirInfo = targetDir.CreateSubdirectory(tempFolder);
			idfFileEntry.Extract(zip, tempDirInfo.FullName);

			IdfFile idfFile = new IdfFile(tempDirInfo.GetFiles("*.idf")[0].FullName);
			database = idfFile.Database;
			// The restore is refused if the destination already holds a folder with the database's
			// name.
			if (targetDir.GetDirectories().FirstOrDefault(di => di.Name == idfFile.Database) != null)
				throw new Exception(string.Format(Strings.TargetDirectoryContainsDatabase_0, idfFile.Database));

			targetFolder = targetDir.CreateSubdirectory(idfFile.Database);
			// Before saving into the new folder, the .idf is rewritten with a fixed user, a fixed
			// password string and port 5432. The server is written as the local computer name when
			// hostName is "localhost".
			idfFile.Username = "zentafen";
			idfFile.Password = "<password>";
			idfFile.Server = hostName == "localhost" ? Functions.GetLocalComputerName() : hostName;
			idfFile.Port = 5432;

			idfFile.Save(targetFolder.FullName);

			tempDirInfo.Delete(true);

			// Every entry except the .idf already saved is extracted into the target folder.
			foreach (ZipEntry ze in zip.Entries().Where(e => e != idfFileEntry))
			{
				if (ze.Name.StartsWith("File data/Document/Dokument/Erfarenh"))
					Kernel32.DebugLog(ze.Name);
				ze.Extract(zip, targetFolder.FullName);
			}
			// Adds the restored database to RememberedDatabases.
			var remDbs = new RememberedDatabases();
			remDbs.Add(idfFile);

			return idfFile;
		}

		/// <summary>
		/// Connects to the postgres database without pooling and takes the first .backup file under
		/// System/Backup. It creates the database folder and an empty database, preferring the UNC
		/// form of the path when MountedDrivePathToUnc returns one, then runs pg_restore and
		/// updates the model from the .idf. A Win32Exception is logged and printed but not
		/// rethrown; any other exception is rethrown to Main.
		/// </summary>
		private static void CreateTablespaceAndDatabase(DirectoryInfo targetFolder, IdfFile idfFile, string database, string hostName, int port, string username, string password, bool remoteDb, bool secureDbDir = true)
		{
			try
			{
				var cs = new NpgsqlConnectionStringBuilder();
				cs.Pooling = false;
				cs.Add("HOST", hostName);
				cs.Add("Port", port);
				cs.Add("Username", username);
				cs.Add("Password", password);
				cs.Add("Database", "postgres");
				cs.PersistSecurityInfo = true;
				DbManager dbMgr = new DbManager(cs.ConnectionString);

				string pgBinDir = DbManager.GetLocalPgBinDir(dbMgr.GetPostgreSQLVersion());
				Kernel32.DebugLog("RestoreDb using pgBinDir: {0}", pgBinDir);
				Environment.SetEnvironmentVariable("PGPASSWORD", password);
				var backupDir = new DirectoryInfo(System.IO.Path.Combine(targetFolder.FullName, "System", "Backup"));
				// Indexing [0] throws when System/Backup holds no .backup file.
				string restoreFile = backupDir.GetFiles("*.backup")[0].FullName;


				//Create db folder if needed
				Functions.CreateSecureDatabaseFolder(new DirectoryInfo(Path.Combine(targetFolder.FullName, "System", "Database")), secureDbDir);
				var translatedFolder = UtilFunctions.MountedDrivePathToUnc(targetFolder.FullName);

				DbSession.CreateEmptyDatabase(translatedFolder != null
					? System.IO.Path.Combine(translatedFolder, "System", "Database") + Path.DirectorySeparatorChar
					: System.IO.Path.Combine(targetFolder.FullName, "System", "Database") + Path.DirectorySeparatorChar, database, hostName, Convert.ToInt32(port), username, password, remoteDb);
				dbMgr.Database = database;

				// Extension creation is best effort. postgis_raster is added only when PostGIS
				// major version 3 is reported.
				try
				{
					dbMgr.ExecuteNonQuery("CREATE EXTENSION IF NOT EXISTS postgis;");
					dbMgr.ExecuteNonQuery("CREATE EXTENSION IF NOT EXISTS postgis_topology;");
					var pgisVersion = dbMgr.GetPostGisVersion();
					if (pgisVersion != null && pgisVersion.Major == 3)
						dbMgr.ExecuteNonQuery("CREATE EXTENSION IF NOT EXISTS postgis_raster;");
					Kernel32.DebugLog("CREATE EXTENSION run on db: {0}", dbMgr.Database);
				}
				catch (Exception)
				{
					// ignore - not important if we don't create the tables
				}

				ProcessStartInfo cmdsi = new ProcessStartInfo();

				var pgRestoreName = OperatingSystem.IsWindows() ? "pg_restore.exe" : "pg_restore";

				cmdsi.FileName = Path.Combine(pgBinDir, pgRestoreName);
				cmdsi.ArgumentList.Add("-h");
				cmdsi.ArgumentList.Add(hostName);
				cmdsi.ArgumentList.Add("-p");
				cmdsi.ArgumentList.Add("5432");
				cmdsi.ArgumentList.Add("-U");
				cmdsi.ArgumentList.Add(username);
				cmdsi.ArgumentList.Add("-d");
				cmdsi.ArgumentList.Add(database);
				cmdsi.ArgumentList.Add(restoreFile);
				cmdsi.CreateNoWindow = true;
				cmdsi.UseShellExecute = false;
				cmdsi.RedirectStandardError = true;

				Process proc = new Process();
				proc.StartInfo = cmdsi;

				proc.Start();
				string error = proc.StandardError.ReadToEnd();
				error = DbManager.FilterPgRestoreMessages(error);
				proc.WaitForExit();

				// Uses the same failure rule as RestoreDb, but throws the filtered error text
				// instead of cleaning up itself.
				if (proc.ExitCode != 0)
				{
					if (!string.IsNullOrEmpty(error))
					{
						throw new Exception(error);
					}
				}

				dbMgr.Database = database;
				dbMgr.UpdateDatabaseModel(idfFile, out string strErr, true);
			}
			catch (Win32Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				Console.WriteLine("Fatal error: {0}", ex);
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The existence check only chooses the log word ("Verifying" or "Creating"). Each Create
		/// call runs in both cases.
		/// </summary>
		private static void CreateMissingFunctions(DbManagerBase dbMgr, string database)
		{
			var helper = dbMgr.PgFunctionExist("convert_rtf", database) ? "Verifying" : "Creating";
			WriteLog("{0} function: convert_rtf", helper);
			dbMgr.CreateConvertRtfFunctions();

			helper = dbMgr.PgFunctionExist("make_raster", database) ? "Verifying" : "Creating";
			WriteLog("{0} function: make_raster", helper);
			dbMgr.CreateMakeRasterFunction();

			helper = dbMgr.PgFunctionExist("reservepublicid", database) ? "Verifying" : "Creating";
			WriteLog("{0} function: reservepublicid", helper);
			dbMgr.CreatePublicIdFunctions();
		}

		/// <summary>
		/// The database and its tablespace files are deleted only when deleteDb is set, and the
		/// success flags and error text are ignored. The extracted dump file is removed whenever it
		/// exists.
		/// </summary>
		private static void CleanUp(bool deleteDb, string postgresConnectServer, string postgresUser, string postgresPwd, string databaseName, string tableSpaceLocation, string extractedFileName)
		{
			if (deleteDb)
			{
				new DbManager(new NpgsqlConnectionStringBuilder() { Host = postgresConnectServer, Username = postgresUser, Password = postgresPwd, Port = 5432, PersistSecurityInfo = true }.ConnectionString).DeleteDatabaseAndFiles(
					databaseName, tableSpaceLocation, false, out bool deleteDbSuccess, out bool deleteFilesSuccess, out string strErr);
			}
			if(File.Exists(extractedFileName))
				File.Delete(extractedFileName);

		}

		/// <summary>
		/// Deletes every file and subdirectory in the folder but keeps the folder itself.
		/// </summary>
		static void EmptyDirectory(string path)
		{
			DirectoryInfo directory = new DirectoryInfo(path);
			foreach (FileInfo file in directory.GetFiles()) file.Delete();
			foreach (DirectoryInfo subDirectory in directory.GetDirectories()) subDirectory.Delete(true);
		}

		private static void ShowUsageInformation()
		{
			WriteLog("\ndb_restore restores one or several Zentafen PostgreSQL databases.");
			WriteLog("Usage 1:");
			WriteLog("   db_restore [-S POSTGRESERVER] [-U POSTGRESUSER] [-P POSTGREPWD] [-L LOGFILE] [-D DESTINATIONFOLDER] SOURCEFOLDER");
			WriteLog("Usage 2:");
			WriteLog("   db_restore [-S POSTGRESERVER] [-U POSTGRESUSER] [-P POSTGREPWD] [-L LOGFILE] [-D DESTINATIONFOLDER] SOURCEFILE");
			WriteLog("\n   Use -U to specify the PostgreSQL user name, default 'postgres'.");
			WriteLog("   Use -S to specify a PostgreSQL server other than default.");
			WriteLog("   Use -P to specify the PostgreSQL password.");
			WriteLog("   Use -L to specify a file for logging.");
			WriteLog("   Use -D to specify a specific destination folder."); 
			WriteLog("   (local folder, i.e. c:\\dir, when using default server, \\\\SERVER\\dir otherwise).");
			WriteLog("   -? to display this text.");  
		}

		/// <summary>
		/// Writes the message to the console and, when a log file is open, writes the same
		/// formatted text with a date and time prefix.
		/// </summary>
		private static void WriteLog(string format, params object[] args)
		{
			Console.WriteLine(format, args);

			if (_streamWriter != null)
				_streamWriter.WriteLine(@"[{0} {1}] {2}", DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString(), string.Format(format, args));
		}

		/// <summary>
		/// Closes the log writer and stream if they were opened, then returns the error value as
		/// the process exit code.
		/// </summary>
		private static int Exit(DbRestoreError error)
		{
			if (_streamWriter != null)
				_streamWriter.Close();
			if (_outputStream != null)
				_outputStream.Close();
			return (int)error;
		}
	}
}
