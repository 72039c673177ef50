using System.IO;
using Npgsql;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.Db.Common.Entities;
using Zentafen.SystemUtils;

namespace Zentafen.Common
{
    /// <summary>
    /// The static members of 012 DbSession (Common/DbSession.cs) that db_delete and db_restore
    /// call, copied from that file, while the session class does not build yet (NHibernate
    /// stack). Compiled into the two programs only, not the library: once the library's DbSession
    /// builds, this copy is redundant (CS0436, and the programs use this one); delete it then.
    /// </summary>
    internal class DbSession
    {
        public static void CreateEmptyDatabase(string targetDirectory, string dbName, string host, int? port, string username, string password, bool remoteDb)
        {
            try
            {
                NpgsqlConnectionStringBuilder csBuilder = new NpgsqlConnectionStringBuilder();
                csBuilder.Pooling = false;
                csBuilder.Add("HOST", host);
                if (port.HasValue)
                    csBuilder.Add("Port", port.Value);
                csBuilder.Add("Username", username);
                csBuilder.Add("Password", password);
                csBuilder.PersistSecurityInfo = true;

                MetadataTemplate mdTemplate = null;
                (new DbManager(csBuilder.ConnectionString)).CreateEmptyDatabase(targetDirectory, dbName, mdTemplate, remoteDb);
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
                throw;
            }
        }

        public static bool DeleteDatabaseAndFiles(IdfFile idfFile, string pgUser, string pgPassword, bool deleteFiles, out bool dbDeleted, out bool tablespaceDeleted, out string errorMessage)
        {
            Kernel32.DebugLog($"DbSession.DeleteDatabaseAndFiles(\"{idfFile.Database}\", \"{pgUser}\", pwd, {deleteFiles})");

            return DeleteDatabaseAndFiles(idfFile.BuildConnectionString(pgUser, pgPassword), idfFile.Database, Directory.GetParent(idfFile.SitePath).FullName, deleteFiles, out dbDeleted, out tablespaceDeleted, out errorMessage);
        }

        public static bool DeleteDatabaseAndFiles(string connectionString, string dbName, string targetDirectory, bool deleteFiles, out bool dbDeleted, out bool tablespaceDeleted, out string errorMessage)
        {
            dbDeleted = false;
            tablespaceDeleted = false;
            errorMessage = null;

            DbManager dbManager = new DbManager(connectionString);

            // Deal with the horrible mistake of using the Database name to define the folder name.
            string absoluteFullDbFileName = UtilFunctions.MakeValidDirectoryName(dbName);

            DirectoryInfo dbDir = new DirectoryInfo(Path.Combine(targetDirectory, absoluteFullDbFileName));
            if (!dbDir.Exists)
            {
                Kernel32.DebugLog("DeleteDatabaseAndFiles() The targetDirectory " + dbDir.FullName + " does not exist!");

                dbDir = new DirectoryInfo(Path.Combine(targetDirectory, dbName));
                if (!dbDir.Exists)
                {
                    errorMessage = "DeleteDatabaseAndFiles() The targetDirectory " + dbDir.FullName + " does not exist!";
                    return false; // tried with and without sanitizing
                }

                absoluteFullDbFileName = dbName; // so database name in QUOTES is unchanged after failed drop attempt
            }

            return dbManager.DeleteDatabaseAndFiles(absoluteFullDbFileName, dbDir.FullName, deleteFiles, out dbDeleted, out tablespaceDeleted, out errorMessage);
        }
    }
}
