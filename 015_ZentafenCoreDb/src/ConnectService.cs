using Zentafen.Core.Db;
using Zentafen.Core.Enums;
using Microsoft.Extensions.DependencyInjection;
using NHibernate;
using NHibernate.Linq;
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace Zentafen.Core.Db
{
    /// <summary>
    /// The primary factory class for obtaining an <see cref="ISession"/> from a <see cref="ISessionFactory"/>.
    /// The application's configuration needs to be built with a call to Config(...) prior to obtaining an instance of Standard DB Library.
    /// </summary>
    /// <remarks>SetupDB.ThrowIfReadOnly should be called between Config and GetConnectService.</remarks>
    public partial class ConnectService(UserContext subject, IServiceProvider provider, int maxCachedConnections = 2) : IConnectService
    {
        /// <summary>
        /// This is static, so every ConnectService shares one SetupOptions instance.
        /// </summary>
        static SetupOptions setupOptions { get; set; } = new SetupOptions();
        public event Action? ConnectionClosed;

        public UserContext Subject { get; protected set; } = subject ?? throw new ArgumentNullException(nameof(subject));

        /// <summary>
        /// Construction throws when the subject has no ConnectionInfo.
        /// </summary>
        private ConnectionInfo info = subject.ConnectionInfo ?? throw new ArgumentNullException(nameof(subject.ConnectionInfo));
		public ConnectionInfo Info { get => info; }
        public int MaxCachedConnections { get; } = maxCachedConnections;

        public IServiceProvider ServiceProvider { get; } = provider ?? throw new ArgumentNullException(nameof(provider));

        /// <summary>
        /// Executes an action within a transaction.
        /// Simplifies transaction handling by automatically committing/rolling back.
        /// </summary>
        public void ExecuteWithTransaction(Action<ISession> operation)
        {
            // The transaction is disposed before the session, since it was declared after it.
            using var session = GetSessionForTables(TableCategories.Standard);
            using var transaction = session.BeginTransaction();
            
            try
            {
                // A Commit that throws is also caught below, so a failed commit is rolled back.
                operation(session);
                transaction.Commit();
            }
            catch
            {
                // Roll back, then rethrow with the original stack so the caller still sees the
                // failure.
                transaction.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Executes an action with a specific session provided.
        /// Usage: service.ExecuteWithSession(s => { ... });
        /// </summary>
        public void ExecuteWithSession(Func<ISession, object?> operation)
        {
            // No transaction is opened here, and the operation's result is discarded.
            using var session = GetSessionForTables(TableCategories.Standard);
            operation(session);
        }

        /// <summary>
        /// Executes an action with the session WITHOUT opening a transaction.
        /// Use this for methods that manage their own transactions or call ExecuteWithSession internally.
        /// Usage: service.ExecuteWithSessionNoTransaction(s => { ... });
        /// </summary>
        public void ExecuteWithSessionNoTransaction(Func<ISession, object?> operation)
        {
            // Callers that manage their own transactions use this path.
            using var session = GetSessionForTables(TableCategories.Standard);
            operation(session);
        }

        /// <summary>
        /// Executes a query while a session from the cached session factory is open.
        /// </summary>
        public void ExecuteQueryWithFactory<T>(Func< T?> operation)
        {
            // The operation gets no session argument. It runs while a session from the cached
            // factory is open, and its result is discarded.
            var factory = CreateSessionFactory();
            using var session = factory.OpenSession();
            operation();
        }
    
        /// <summary>
        /// Executes an action with a transaction against the external database.
        /// Usage: service.ExecuteWithExternalSession(s => { ... });
        /// </summary>
        public void ExecuteWithExternalSession(Action<ISession> operation)
        {
            // External tables use their own session. Commit and rollback follow the same rule as
            // ExecuteWithTransaction.
            using var session = GetSessionForTables(TableCategories.External);
            using var transaction = session.BeginTransaction();
            
            try
            {
                operation(session);
                transaction.Commit();
            }
            catch
            {
                transaction.Rollback();
                throw;
            }
        }

        public void ClearCache()
        {
            // The cached factory is closed and removed first; then managed connections and cached
            // definitions are cleared.
            SessionFactoryCache.ClearCachedSessionFactory(Info);
            ClearManagedConnections();
            ClearCachedDefinitions();
        }


    }
}
