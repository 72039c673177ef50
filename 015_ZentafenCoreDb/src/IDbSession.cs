/*
 * Declares the contract for a database session. It exposes the installation path, state, facade,
 * file, user, connection and connection string. It also offers login, cloning, closing and
 * metadata export.
 */
using Zentafen.Db.Common.Data;
using NHibernate;
using Zentafen.SystemUtils;
using System;

namespace Zentafen.Db.Common
{
    public interface IDbSession
    {
        string InstallationDirectory { get; }

        SessionState SessionState { get; }

        IDbFacade DbFacade { get; }

        IdfFile IdfFile { get; }

        IDbUser DbUser { get; }
        ReliableNpgsqlConnection Connection { get; }
        string ConnectionString { get; }

        string OgrConnectionString();
        /// <summary>
        /// Callers that omit clearPool pass false.
        /// </summary>
        void Close(bool clearPool = false);

        /// <summary>
        /// This overload takes an IDbSession, so it is separate from object.Equals.
        /// </summary>
        bool Equals(IDbSession otherDbSession);

        void SetAsMainSession();

        Version GetPostgreSQLVersion();
        bool ZentafenGuestLogin();
        bool ZentafenLogin(string username, string password);
        IDbSession CloneSession(IMessageService messageBoxService);
        /// <summary>
        /// Same as the overload above, but the caller also chooses a SessionFlushMode.
        /// </summary>
        IDbSession CloneSession(IMessageService messageBoxService, SessionFlushMode flushMode);

        IDbSession CloneToImportSession(IMessageService messageBoxService);

        string ExportMetadata(string targetDirectory, string fileName, string pgUser, string pgPassword);
    }
}
