/*
 * Deletes one Zentafen PostgreSQL database and its storage folder, as described by an Idf file
 * named on the command line, and drops that site from the remembered databases. Main parses the
 * flags through GetArg, then opens the optional log file, then calls
 * DbSession.DeleteDatabaseAndFiles. It maps the result or the PostgreSQL error state to a
 * DbDeleteError, whose integer becomes the exit code. WriteLog writes to the console and to the
 * shared log writer, and Exit closes that writer.
 */
using System;
using System.IO;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using Zentafen.Common;
using Zentafen.Translations;
using Npgsql;


namespace Zentafen.DbDelete
{
    /// <summary>
    /// Main returns these values as the process exit code, so 0 is success and each failure has its
    /// own negative number.
    /// </summary>
    public enum DbDeleteError
    {
        NoError = 0,
        InvalidArgument = -1,
        InvalidParameter = -2,
        NoProcess = -3,
        PostgreSQLError = -4,
        NoDatabase = -5
    }

    public static class DbRestoreErrorExtensions
    {
        /// <summary>
        /// InvalidParameter only means the current argument is not this flag, so parsing goes on.
        /// NoProcess also lets it go on, while InvalidArgument, PostgreSQLError and NoDatabase stop
        /// it.
        /// </summary>
        public static bool ThrowError (this DbDeleteError error)
        {
            return error != DbDeleteError.NoError && error != DbDeleteError.InvalidParameter && error != DbDeleteError.NoProcess;
        }
    }

    class Program
    {
        /// <summary>
        /// These stay null until Main opens the file named by -L, which is why WriteLog and Exit
        /// test them for null.
        /// </summary>
        static Stream _outputStream;
        static StreamWriter _streamWriter;

        static int Main (string[] args)
        {
            string outPostgresUser = "postgres";
            string outPostgresPass = null;
            string outLogfile = string.Empty;
            string outIdfFile = string.Empty;

            int numArgs = args.Length;

            // With no arguments at all, only the usage text is shown and the exit code is 0.
            if (args.Length == 0) {
                ShowUsageInformation ();
                return 0;
            }

            // Each argument is tried against -U, -P, -L and -I in turn, and each nested branch
            // runs only when the previous GetArg found no match. GetArg moves n past a consumed
            // value: for "-U admin -I a.idf", n goes from 0 to 1, and the loop step then brings it
            // to the -I at 2.
            for (int n = 0; n < numArgs; n++) {
                DbDeleteError error = GetArg (ref n, numArgs, args, "U", ref outPostgresUser);
                if (error.ThrowError ()) {
                    return (int)error;
                }
                if (error == DbDeleteError.InvalidParameter) {
                    error = GetArg (ref n, numArgs, args, "P", ref outPostgresPass);
                    if (error.ThrowError ()) {
                        return (int)error;
                    }
                    if (error == DbDeleteError.InvalidParameter) {
                        error = GetArg (ref n, numArgs, args, "L", ref outLogfile);
                        if (error.ThrowError ()) {
                            return (int)error;
                        }
                        if (error == DbDeleteError.InvalidParameter) {
                            error = GetArg (ref n, numArgs, args, "I", ref outIdfFile);
                            if (error.ThrowError ()) {
                                return (int)error;
                            }

                            // This is reached after -I and its value were read, and a path that is
                            // not an existing file ends with -2.
                            if (error != DbDeleteError.InvalidParameter && !File.Exists (outIdfFile)) {
                                WriteLog ("IdfFile: \"{0}\" does not exist!", outIdfFile);
                                return Exit (DbDeleteError.InvalidParameter);
                            }

                            // When no flag matched, -? prints the usage text and returns -3, and
                            // anything else returns -1. These returns skip Exit, but no log file
                            // is open yet.
                            if (error == DbDeleteError.InvalidParameter) {
                                string param = args[n];
                                if (param == "-?") {
                                    ShowUsageInformation ();
                                    return -3;
                                }
                                else {
                                    WriteLog ("The argument '" + param + "' could not be recognized.");
                                    return -1;
                                }
                            }
                        }
                    }
                }
            }

            // The log file opens only after parsing, so parse messages go to the console alone. If
            // the open fails, this is reported on the console and the run goes on without a file
            // log.
            if (!string.IsNullOrEmpty (outLogfile)) {
                try {
                    _outputStream = new FileStream (outLogfile, FileMode.Append);
                }
                catch (Exception e) {
                    WriteLog ("Could not open file for logging: " + e);
                    _outputStream = null;
                }

                if (_outputStream != null) {
                    _streamWriter = new StreamWriter (_outputStream);
                }
            }

            RememberedDatabases sites = new RememberedDatabases ();
            IdfFile idfFile = IdfFile.Load (outIdfFile);
            try {
                WriteLog ("Deleting database and files for: \"{0}\"", outIdfFile);
                // A false result ends with NoProcess (-3) and leaves the remembered list
                // unchanged.
                if (!DbSession.DeleteDatabaseAndFiles (idfFile, outPostgresUser, outPostgresPass,
                    true, out _, out bool invalidLogin, out string errorCode)) {
                    WriteLog (Strings.ErrorDeletingDbFilesAtFolder_0, idfFile.SitePath);
                    return Exit (DbDeleteError.NoProcess);
                }
                sites.Remove (idfFile);
                WriteLog ("Deleting complete!");
            }
            catch (PostgresException exception) {
                // 55006 is PostgreSQL's object-in-use state, which means the database still has
                // users.
                if (exception.SqlState == "55006") {
                    WriteLog (Strings.TheZentafenDatabaseOraFileIsInUse_TheDatabaseCanNotBeDeleted);
                    return Exit (DbDeleteError.PostgreSQLError);
                }
                else {
                    bool invalidLogin;
                    switch (exception.SqlState) {
                        // 28000 and 28P01 are PostgreSQL's authorization and password failures,
                        // and both end with PostgreSQLError (-4).
                        case "28000":
                        case "28P01":
                            invalidLogin = true;
                            break;
                        default:
                            invalidLogin = false;
                            break;
                    }

                    if (invalidLogin) {
                        WriteLog (Strings.InvalidUsernameOrPassword);
                        return Exit (DbDeleteError.PostgreSQLError);
                    }
                    else {
                        // 3D000 means the database does not exist, so the run counts as a success
                        // and the site is still removed from the remembered databases.
                        if (exception.SqlState == "3D000") {
                            WriteLog (Strings.DatabaseNotFound);
                            sites.Remove (idfFile);
                            WriteLog ("Deleting complete (database did not exist)!");
                            return Exit (DbDeleteError.NoError);
                        }
                        else {
                            WriteLog (Strings.ErrorDeletingTheDababase_Message1, idfFile.Database, exception.Message + " " + exception.Detail);
                            return Exit (DbDeleteError.NoProcess);
                        }
                    }
                }
            }
            catch (Exception e) {
                // Any other exception is written only to the debug log and ends the tool as a
                // failed delete.
                Kernel32.DebugLog (e.ToString ());
                return Exit (DbDeleteError.NoProcess);
            }
            return Exit (DbDeleteError.NoError);
        }

        static DbDeleteError GetArg (ref int n, int numArgs, string[] args, string paramName, ref string outArg)
        {
            // The match ignores case under the current culture, so -u matches -U. A mismatch
            // returns InvalidParameter, and Main then tries the next flag.
            if (string.Compare (args[n], "-" + paramName, StringComparison.CurrentCultureIgnoreCase) != 0) {
                return DbDeleteError.InvalidParameter;
            }

            // A flag given as the last argument has no value to read, so this returns
            // InvalidArgument and Main returns -1.
            if (n >= numArgs - 1) {
                WriteLog ("Missing argument for parameter -{0}", paramName);
                return DbDeleteError.InvalidArgument;
            }

            outArg = args[++n];
            return DbDeleteError.NoError;
        }

        static void WriteLog (string format, params object[] args)
        {
            Console.WriteLine (format, args);
            // Only the file copy of the message gets a local date and time prefix.
            _streamWriter?.WriteLine ("[" + DateTime.Now.ToShortDateString () + " " + DateTime.Now.ToLongTimeString () + "] " + string.Format (format, args));
        }

        static void ShowUsageInformation ()
        {
            WriteLog ("\ndb_delete deletes one Zentafen PostgreSQL databases and its storage directory.");
            WriteLog ("Usage:");
            WriteLog ("   ndb_delete [-U POSTGRESUSER] [-P POSTGREPWD] [-L LOGFILE] [-I Idf-file]");
            WriteLog ("\n   Use -U to specify the PostgreSQL user name, default 'postgres'.");
            WriteLog ("   Use -S to specify a PostgreSQL server other than default.");
            WriteLog ("   Use -P to specify the PostgreSQL password.");
            WriteLog ("   Use -L to specify a file for logging.");
            WriteLog ("   Use -I to specify a specific Idf file of site/database to delete.");
            WriteLog ("   (local folder, i.e. c:\\dir, when using default server, \\\\SERVER\\dir otherwise).");
            WriteLog ("   -? to display this text.");
        }

        static int Exit (DbDeleteError error)
        {
            // Closing the writer flushes its buffered log lines before the code is returned, so
            // the run's ending paths go through Exit.
            _streamWriter?.Close ();
            _outputStream?.Close ();
            return (int)error;
        }
    }
}
