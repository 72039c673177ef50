/*
 * Chooses between two session implementations, DataAccess.DbaSession and DbSession, for creating
 * sessions, opening an IDF file for database initialization and creating databases. One instance
 * is held in a static property. Each GetInstance call sets the flag that every factory method
 * reads later. The choice therefore lasts until the next GetInstance call, and it also changes
 * behaviour for callers that still hold an earlier reference.
 */
using System.Data.Common;
using Npgsql;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;

namespace Zentafen.UIComponents
{
    public class DbSessionFactory : IDbSessionFactory
    {
        private static DbSessionFactory Instance { get; set; }
        private bool _useDataAccess;

        private DbSessionFactory()
        {
            // Matches GetInstance's default; GetInstance overwrites it right after construction
            // anyway.
            _useDataAccess = true;
        }

        public static DbSessionFactory GetInstance(bool useDataAccess = true)
        {
            if (Instance == null)
            {
                Instance = new DbSessionFactory();
            }

            // Runs on every call, not only on creation. For example, GetInstance(false) followed
            // by GetInstance() switches back to the DataAccess path.
            Instance.OnNextUse(useDataAccess);
            
            return Instance;
        }

        private void OnNextUse(bool useDataAccess)
        {
            _useDataAccess = useDataAccess;
        }

        public SessionBase CreateNewSession(IMessageService messageBoxService, IdfFile idfFile, string applicationName = null, bool importSession = false)
        {
            return _useDataAccess
                ? DataAccess.DbaSession.CreateNewSession(messageBoxService, idfFile, applicationName, importSession)
                : DbSession.CreateNewSession(messageBoxService, idfFile, applicationName, importSession);
        }

        public SessionBase CreateNewSession(IMessageService messageBoxService, IdfFile idfFile, SessionFlushMode flushMode)
        {
            return _useDataAccess
                ? DataAccess.DbaSession.CreateNewSession(messageBoxService, idfFile, flushMode)
                : DbSession.CreateNewSession(messageBoxService, idfFile, flushMode);
        }

        public SessionBase OpenIdfFileForDbInitialization(IdfFile idfFile)
        {
            // The DataAccess path gets only the file name, while DbSession gets the whole IdfFile.
            return _useDataAccess
                ? DataAccess.DbaSession.OpenIdfFileForDbInitialization(idfFile.FileName)
                : DbSession.OpenIdfFileForDbInitialization(idfFile);
        }

        public SessionBase CreateNewDatabase(IMessageService messageBoxService, string targetDirectory, string id, string name, string dbName,
            NpgsqlConnectionStringBuilder csBuilder, string primaryUser, string signature, string password, int coordinateSystemSrid, int heightSystemSrid, object template)
        {
            // The factory passes itself along with every setting to whichever implementation the
            // flag selects.
            return _useDataAccess
                ? DataAccess.DbaSession.CreateNewDatabase(this, messageBoxService, targetDirectory, id, name, dbName, csBuilder, primaryUser, signature, password, coordinateSystemSrid, heightSystemSrid, template)
                : DbSession.CreateNewDatabase(this, messageBoxService, targetDirectory, id, name, dbName, csBuilder, primaryUser, signature, password, coordinateSystemSrid, heightSystemSrid, template);
        }
    }
}
