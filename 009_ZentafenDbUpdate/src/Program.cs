/*
 * A console entry point that updates PostgreSQL databases, and the servers that host them,
 * described by Idf files. It parses options (user, password, port, -A, -Y, -D) and collects Idf
 * files from .idf paths or from the subfolders of a directory, dropping duplicates. It groups the
 * files by server, matching resolved address and port. The -D server/folder pair is added as its
 * own entry; with no files and no -D it falls back to localhost. Each server is updated by
 * DbServerUpdater with one password, either given or prompted. The exit code is the count of files
 * not updated, or else the last server error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Zentafen.SystemUtils;
using System.Reflection;
using Npgsql;
using System.Globalization;
using Zentafen.Db.Common;
namespace Zentafen.DbUpdate
{
    /// <summary>
    /// The exit codes: Main returns NoError for an empty command line and NoProcess for -?.
    /// Failures from DbServerUpdater.Update are returned only when no Idf files were given.
    /// </summary>
    public enum ServerUpdateError { NoError = 0, InvalidArgument = -1, NoProcess = -2, UnknownServerFailure = -3, UncFunction=-4, InvalidLogin=-5, UnknownNpgSqlError=-6}
    public class Program
    {
        static int Main(string[] args)
        {
            string user = "postgres";
            string password = null;
            string dbFolderPathFromCommandLine = null;
            string serverFromCommandLine = null;
            int port = 5432;
            bool allowOldVersions = false;
            // Files count as duplicates when FullName, Server and Id all match. This list's count
            // is the total that the exit code is measured against.
            List<IdfFile> idfFiles = new List<IdfFile>();

            // -Y clears this, and it is passed to every server's Update call.
            bool askUser = true;

            int numberOfArguments = args.Length;

            var uiculture = CultureInfo.InstalledUICulture;
            System.Console.WriteLine("Installed Language Info: {0}", uiculture.Name);

            uiculture = CultureInfo.CurrentUICulture;
            System.Console.WriteLine("Current UI Language Info: {0}", uiculture.Name);

            uiculture = CultureInfo.CurrentCulture;
            System.Console.WriteLine("Current Language Info: {0}", uiculture.Name);


            // Running with no arguments prints the usage text and exits with 0, while -? prints
            // the same text but returns NoProcess (-2).
            if (numberOfArguments == 0)
            {
                ShowUsageInformation();
                return (int)ServerUpdateError.NoError;
            }

            for (var i = 0; i < numberOfArguments; i++)
            {
                var arg = args[i];
                // Options are matched case-insensitively and as whole arguments, so "-po" selects
                // the port and never the password option.
                var argUpper = arg.ToUpper();

                if (argUpper == "-U")
                {
                    // The option is the last argument when i equals numberOfArguments - 1, so
                    // there is no value to consume with ++i.
                    if (i >= numberOfArguments - 1)
                    {
                        System.Console.WriteLine("Missing argument for parameter -U");
                        return (int)ServerUpdateError.InvalidArgument;
                    }
                    user = args[++i];
                    System.Console.WriteLine("Connecting as user '{0}'.", user);
                }
                else if (argUpper == "-P")
                {
                    if (i >= numberOfArguments - 1)
                    {
                        System.Console.WriteLine("Missing argument for parameter -P");
                        return (int)ServerUpdateError.InvalidArgument;
                    }
                    password = args[++i];
                }
                else if (argUpper == "-PO")
                {
                    if (i >= numberOfArguments - 1)
                    {
                        System.Console.WriteLine("Missing argument for parameter -PO");
                        return (int)ServerUpdateError.InvalidArgument;
                    }
                    // The port is used only for the -D server and the localhost fallback. Servers
                    // found through Idf files use each file's own Port.
                    port = Convert.ToInt32(args[++i]);
                }
                else if (argUpper == "-A")
                {
                    allowOldVersions = true;
                }
                else if (argUpper == "-Y")
                {
                    askUser = false;
                }
                else if (argUpper == "-D")
                {
                    if (i >= numberOfArguments - 1)
                    {
                        System.Console.WriteLine("Missing argument for parameter -D");
                        return (int)ServerUpdateError.InvalidArgument;
                    }
                    // The value must be "server|folder", for example "myhost|/data/db1". A value
                    // that splits into any other number of parts is ignored without a message.
                    var sa = args[++i].Split('|');
                    if (sa.Length == 2)
                    {
                        serverFromCommandLine = sa[0];
                        dbFolderPathFromCommandLine = sa[1];
                    }
                }
                else if (argUpper == "-?")
                {
                    ShowUsageInformation();
                    return (int)ServerUpdateError.NoProcess;
                }
                else
                {
                    // A directory argument is searched one level down, through
                    // FetchDatabasesFromPath. Continue skips the "not recognized" message at the
                    // end of the loop body.
                    if (Directory.Exists(arg))
                    {
                        foreach (var idfFile in FetchDatabasesFromPath(arg).Where(idfFile => !idfFiles.Any(i => i.FullName == idfFile.FullName && i.Server == idfFile.Server && i.Id == idfFile.Id)))
                        {
                            idfFiles.Add(idfFile);
                        }
                        continue;
                    }

                    if (arg.EndsWith(".idf"))
                    {
                        var newIdf = IdfFile.Load(arg);
                        // A null load and a file that is already in the list both take the else
                        // branch.
                        if (newIdf != null && !idfFiles.Any(i => i.FullName == newIdf.FullName && i.Server == newIdf.Server && i.Id == newIdf.Id))
                        {
                            idfFiles.Add(newIdf);
                        }
                        else
                        {
                            System.Console.WriteLine("Unable to load '{0}'.", arg);
                        }

                        continue;
                    }
                    System.Console.WriteLine("The argument '{0}' could not be recognized as an Idf file or a database folder.", arg);
                }
            }

            var idfList = new Dictionary<DbServer, List<IdfFile>>();

            foreach (var idfFile in idfFiles)
            {
                var found = false;
                // Servers are matched by resolved address, so different host names for one machine
                // share one entry. Files on the same address but a different port get their own
                // entry.
                IPAddress[] ips;
                try
                {
                    // An unresolvable server skips the file. The file still stays in idfFiles, so
                    // it counts as not updated in the exit code.
                    ips = Dns.GetHostAddresses(idfFile.Server);
                }
                catch (SocketException)
                {
                    System.Console.WriteLine("Unable to resolve server '{0}' for '{1}'.", idfFile.Server, idfFile.FullName);
                    continue;
                }
                foreach (var server in idfList)
                {
                    // Every list here holds at least one file, since the -D and localhost entries
                    // are added only after this loop. That makes Value[0] always readable, and it
                    // gives the port shared by the group.
                    if (server.Value[0].Port != idfFile.Port)
                    {
                        continue;
                    }
                    foreach (var ip in ips)
                    {
                        if (server.Key.IPs.Contains(ip))
                        {
                            server.Value.Add(idfFile);
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }
                if (!found)
                {
                    // The key is built from the first file seen for that address and port, so its
                    // Name is that file's server text. Later files that use other host names join
                    // it.
                    var dbServer = new DbServer(idfFile.Server, idfFile.Port, user);
                    idfList[dbServer] = new List<IdfFile> { idfFile };
                }
            }

            // Both halves of -D must be non-blank. The file built here is not added to idfFiles,
            // so a run with only -D ends on the local-server messages and exit codes.
            if (!string.IsNullOrWhiteSpace(serverFromCommandLine) && !string.IsNullOrWhiteSpace(dbFolderPathFromCommandLine))
            {
                var idfFile = new IdfFile();

                idfFile.Database = dbFolderPathFromCommandLine;
                idfFile.Name = dbFolderPathFromCommandLine;
                idfFile.Server = serverFromCommandLine;
                var dbServer = new DbServer(serverFromCommandLine, port, user);
                idfList.Add(dbServer, new List<IdfFile> { idfFile });
            }
            else if (idfList.Count == 0)
            {
                // The localhost entry has no files, so its update covers only server-level work.
                idfList[new DbServer("localhost", port, user)] = new List<IdfFile>();
                System.Console.WriteLine();
                System.Console.WriteLine("Found no valid Idf files, will try to update local server.");
            }
            else
            {
                System.Console.WriteLine();
                // The database count is idfFiles.Count, which includes any file whose server could
                // not be resolved and so appears under no server.
                System.Console.WriteLine("Found {0} database(s) on {1} server(s):", idfFiles.Count, idfList.Count);
                foreach (var server in idfList)
                {
                    System.Console.WriteLine(server.Key.Name);
                    foreach (var idfFile in server.Value)
                    {
                        System.Console.WriteLine("   {0}", idfFile.FullName);
                    }
                }
            }



            var updated = 0;
            var finalResult = ServerUpdateError.NoError;
            foreach (var serverWithDatabases in idfList)
            {
                var server = serverWithDatabases.Key;
                System.Console.WriteLine();
                System.Console.WriteLine("---------------------------------------");
                System.Console.WriteLine("Updating {0}", server.Name);
                // Without -P the password is prompted once for each server, since localPassword
                // resets from the shared value on every pass.
                var localPassword = password;
                if (string.IsNullOrWhiteSpace(localPassword))
                {
                    System.Console.Write(" -  Enter PostgreSQL password: ");
                    localPassword = SystemUtils.Functions.ReadPassword();
                }
                else
                {
                    System.Console.WriteLine();
                }

                var updater = new DbServerUpdater(server, serverWithDatabases.Value, localPassword);
                var result = updater.Update(askUser, allowOldVersions);
                if (result != ServerUpdateError.NoError)
                {
                    // Only the last failing server's error survives. It affects the exit code only
                    // when no Idf files were given.
                    finalResult = result;
                }

                updated += updater.NumberOfUpdatedDatabases;
            }

            if (idfFiles.Count != 0)
            {
                System.Console.WriteLine("Done updating database(s) ({0}/{1} successfully updated)", updated, idfFiles.Count);
                System.Console.WriteLine();
                // The exit code is the number of files not updated. For example, 5 files with 3
                // updated returns 2, and server errors do not change this value.
                return idfFiles.Count - updated;
            }

            // Reached only when idfFiles is empty: a localhost-only run or a -D run.
            if (finalResult == ServerUpdateError.NoError)
            {
                System.Console.WriteLine("Done updating local server");
                System.Console.WriteLine();
                return (int)ServerUpdateError.NoError;
            }

            System.Console.WriteLine("Tried updating local server, errors were encountered.");
            System.Console.WriteLine();
            return (int)finalResult;
        }

        /// <summary>
        /// Only .idf files inside the immediate subfolders of path are loaded; files directly in
        /// path or deeper down are not. Files that fail to load (null) are dropped, and ToList
        /// builds the whole list before it returns.
        /// </summary>
        static IEnumerable<IdfFile> FetchDatabasesFromPath(string path)
        {
            var di = new DirectoryInfo(path);
            return (from dir in di.GetDirectories()
                    from file in dir.GetFiles() where file.FullName.EndsWith(".idf") 
                    select IdfFile.Load(file.FullName) into idf where idf != null 
                    select idf).ToList();
        }

        static void ShowUsageInformation()
        {
            System.Console.WriteLine("db_update updates an existing Zentafen 3.0.x database into the latest model.");
            System.Console.WriteLine("It also makes neccessary updates to the DB servers.");
            System.Console.WriteLine("Usage 1:");
            System.Console.WriteLine("   db_update [-U POSTGRESUSERNAME] [-A] IDF_PATH_0 IDF_PATH_1 IDF_PATH_2 ...");
            System.Console.WriteLine("   Updates the databases associated with the specified Idf files.");
            System.Console.WriteLine("Usage 2:");
            System.Console.WriteLine("   db_update [-U POSTGRESUSERNAME] [-A] DB_FOLDER");
            System.Console.WriteLine("   Updates all databases present in the specified database storage folder.");
            System.Console.WriteLine("Usage 3:");
            System.Console.WriteLine("   db_update [-U POSTGRESUSERNAME]");
            System.Console.WriteLine("   Updates the local server (only global settings).");
            System.Console.WriteLine("The two first usage models can be combined in any way.");
            System.Console.WriteLine("If no username is specified, the user 'postgres' is assumed.");
            System.Console.WriteLine("Use -A if databases without version information should be updated.");
            System.Console.WriteLine("Add -Y to do update without asking.");
        }
    }
}
