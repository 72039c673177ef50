/*
 * Installs a native plugin library into the PostgreSQL server's lib directory and registers a SQL
 * function from an embedded script, over a connection the caller supplies. Install skips all work
 * on a Linux host. Otherwise it accepts only major 11 or 16–18 on a 64-bit server, then picks the
 * bundled plugin by major version and bitness. It copies that plugin through WriteFile only when
 * the installed one is missing or differs, then runs the create script. Failures return false and
 * leave text in ErrorMessage. The connection must already be open, because Is64Bit and the script
 * run on it.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Zentafen.Db.Common.Data;
using Zentafen.SystemUtils;
using Npgsql;

namespace Zentafen.DbUpdate
{
    /// <summary>
    /// One instance works on one connection. ErrorMessage is written only on failure paths and is
    /// never cleared, so read it only after a false result.
    /// </summary>
    public class PgFunctionInstaller
    {
        readonly NpgsqlConnection _connection;

        public PgFunctionInstaller(NpgsqlConnection connection)
        {
            _connection = connection;
        }

        public string ErrorMessage { get; private set; }


        public bool Install()
        {
            try
            {
                Kernel32.DebugLog("Install() connection.Database: {0}", _connection.Database);
                // A separate DbManager is built from the same connection string just to ask where
                // the server is hosted. On a Linux host the method reports success without copying
                // files or running the script.
                var dbMgr = new DbManager(_connection.ConnectionString);
                if (dbMgr.IsHostedOnLinux == true)
                {
                    System.Console.WriteLine("Hosted on Linux, skipping installation of plugin and registration of function unc_to_local_path");
                    return true;
                }

                dbMgr.Close();

                var libDir = Zentafen.SystemUtils.RegistryUtils.GetPostgreSQLLibDir(_connection.PostgreSqlVersion);
                var pluginFileName = Path.Combine(libDir, "unc_decoder.dll");
                var IsVersion11 = _connection.PostgreSqlVersion.Major == 11;


                // Major 11 and majors 16, 17 and 18 pass the check below. Any other major, for
                // example 15, returns false with ErrorMessage naming the version.
                bool IsCurrentSupported = _connection.PostgreSqlVersion.Major switch
                {
                    16 or 17 or 18 => true,
                    _ => false
                };

                if (!IsVersion11 && !IsCurrentSupported)
                {
                    ErrorMessage = $"Unsupported PostgreSQL version {_connection.PostgreSqlVersion} supported version 16.x, 17.x and 18.x";
                    return false;
                }


                // This runs a query on the open connection. A failed query also returns false, so
                // it is reported the same way as a 32-bit server.
                var is64Bit = Is64Bit();
                Kernel32.DebugLog("Verify (copy) file: {0}", pluginFileName);

                if (is64Bit == false)
                {
                    System.Console.WriteLine("We don't support 32-bit version of PostgreSQL");
                    return false;
                }

                var basedir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

                Kernel32.DebugLog("DbUpdate PostgreSqlVersion: {0}", _connection.PostgreSqlVersion.ToString());
                // Every version that reaches this line has major 11 or higher, so the folder is
                // just the major number. For server 16.4 the source is
                // basedir/PgPlugins/16/x64/unc_decoder.dll.
                var match = _connection.PostgreSqlVersion.Major >= 11 ? _connection.PostgreSqlVersion.Major.ToString() : _connection.PostgreSqlVersion.ToString(2);
                string bitness = is64Bit == true ? "x64" : "x86";
                string pluginInputFilename = Path.Combine(basedir, "PgPlugins", match, bitness, "unc_decoder.dll");

                var replace = false;
                // The installed and bundled plugins are compared first by length, then byte by
                // byte. If the bundled file is absent, ReadAllBytes throws and the outer catch
                // reports it.
                if (File.Exists(pluginFileName))
                {
                    var pluginFile = File.ReadAllBytes(pluginFileName);
                    var pluginNewFile = File.ReadAllBytes(pluginInputFilename);
                    if (pluginFile.Length != pluginNewFile.Length)
                        replace = true;
                    else
                    {
                        if (pluginFile.Where((t, i) => t != pluginNewFile[i]).Any())
                        {
                            replace = true;
                        }
                    }
                }

                if (!File.Exists(pluginFileName) || replace)
                {
                    if (!WriteFile(pluginFileName, pluginInputFilename))
                    {
                        ErrorMessage =
                            $"The file: '{pluginFileName}' needs to be replaced before db_update can proceed.\nFor unknown reasons it cannot be copied automatically.\nPlease stop the PostgreSQL service, replace '{pluginFileName}'\nwith the new file '{pluginInputFilename}' and restart the service.\nWhen this is corrected, please run db_update once again.";
                        return false;
                    }

                    System.Console.WriteLine("File: {0} copied OK.", pluginFileName);
                }
                else
                {
                    Kernel32.DebugLog("Plugin file already exist, no need to copy it.");
                }


                // The script runs only after the plugin is in place. A database error here gets
                // its own message, while any other exception falls through to the outer catch.
                var sql = Properties.Resources.CreateFunction;
                using var command = new NpgsqlCommand(sql, _connection);
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (NpgsqlException ex)
                {
                    ErrorMessage = "Error creating function: " + ex.Message;
                    Kernel32.DebugLog(ErrorMessage);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                ErrorMessage = $"Exception: {ex}";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the three functions in order and returns true at the first one that does not
        /// exist. It returns false only when all three are present.
        /// </summary>
        public bool FunctionMissing(DbManager dbMgr, string database)
        {
            if (!dbMgr.PgFunctionExist("convert_rtf", database))
                return true;
            if (!dbMgr.PgFunctionExist("make_raster", database))
                return true;
            if (!dbMgr.PgFunctionExist("reservepublicid", database))
                return true;
            return false;
        }

        /// <summary>
        /// Creates only the functions that are absent. res is false if any creation attempted
        /// failed, and also when nothing needed creating (callers count true as an update).
        /// </summary>
        public bool CreateFunctions(DbManager dbMgr, string database)
        {
            bool? res = null;
            if (!dbMgr.PgFunctionExist("convert_rtf", database))
            {
                System.Console.WriteLine("Creating function: convert_rtf");
                // Each Create call runs before the && test, so every missing function is attempted
                // even after an earlier failure. Trace: start null; a success gives true && (null
                // != false) = true; a later failure gives false; any success after that gives true
                // && (false != false) = false.
                res = dbMgr.CreateConvertRtfFunctions() && res != false;
            }

            if (!dbMgr.PgFunctionExist("make_raster", database))
            {
                System.Console.WriteLine("Creating function: make_raster");
                res = dbMgr.CreateMakeRasterFunction() && res != false;
            }

            if (!dbMgr.PgFunctionExist("reservepublicid", database))
            {
                System.Console.WriteLine("Creating function: reservepublicid");
                res = dbMgr.CreatePublicIdFunctions() && res != false;
            }

            // A null res means no function was missing, and it maps to false like a failure.
            return res == true;
        }


        bool WriteFile(string fileName, string pluginInputFilename)
        {
            Kernel32.DebugLog("Writing file: {0}", fileName);

            // Any major of 11 or higher always copies. Lower majors copy only for minor 2, 3, 4 or
            // 6, so 10.5 would be rejected with "Unsupported version".
            bool IsVersion17With10 = _connection.PostgreSqlVersion.Major switch
            {
                >= 11 => true,
                _ => _connection.PostgreSqlVersion.Minor is 2 or 3 or 4 or 6
            };

            try
            {
                if (IsVersion17With10)
                {
                    var rawData = File.ReadAllBytes(pluginInputFilename);
                    // WriteAllBytes overwrites the installed plugin in place. If the server holds
                    // the file open, this throws, and the catch below returns false so Install can
                    // show its manual-replace message.
                    File.WriteAllBytes(fileName, rawData);
                }
                else
                {
                    ErrorMessage = $"Unsupported version: {_connection.PostgreSqlVersion}";
                    Kernel32.DebugLog(ErrorMessage);
                    return false;
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = $"Failed to write dll to pluginfolder: {ex}";
                Kernel32.DebugLog(ErrorMessage);
                return false;
            }

            // This confirms after the write that the target path actually exists before success is
            // reported.
            if (!File.Exists(fileName))
            {
                ErrorMessage = "Failed to write the plugin file to the PostgreSQL lib directory.";
                return false;
            }

            return true;
        }

        bool Is64Bit()
        {
            NpgsqlCommand command = null;
            try
            {
                command = new NpgsqlCommand("select version();", _connection);
                // The server's version() text is checked for the substring "64-bit". A null result
                // converts to an empty string and counts as not 64-bit.
                return Convert.ToString(command.ExecuteScalar()).Contains("64-bit");
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
                return false;
            }
            finally
            {
                command?.Dispose();
            }
        }
    }
}
