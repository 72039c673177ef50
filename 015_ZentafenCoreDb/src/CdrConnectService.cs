using Zentafen.Core.Enums;
using NHibernate;
using NHibernate.Linq;
using System;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;
using Zentafen.Core.Db;
using Zentafen.DbModel;


namespace Zentafen.Core.Db
{
    /// <summary>
    /// The primary factory class for obtaining an <see cref="ISession"/> from a <see cref="ISessionFactory"/>.
    /// The application's configuration needs to be built with a call to Config(...) prior to obtaining an instance of Intrasis DB.
    /// </summary>
    /// <remarks>SetupDB.ThrowIfReadOnly should be called between Config and GetConnectService.</remarks>
    public partial class CdrConnectService(UserContext subject, IServiceProvider provider, int maxCachedConnections = 2) : IConnectService
    {
        /// <summary>
        /// This is static, so one SetupOptions instance is shared by every CdrConnectService.
        /// </summary>
        static SetupOptions setupOptions { get; set; } = new SetupOptions();


        public event Action? ConnectionClosed;

        public UserContext Subject { get; protected set; } = subject ?? throw new ArgumentNullException(nameof(subject));

        /// <summary>
        /// Construction fails fast when the subject carries no ConnectionInfo.
        /// </summary>
        private ConnectionInfo info = subject.ConnectionInfo ?? throw new ArgumentNullException(nameof(subject.ConnectionInfo));
        public ConnectionInfo Info { get => info; }
        public int MaxCachedConnections { get; } = maxCachedConnections;

        public IServiceProvider ServiceProvider { get; } = provider ?? throw new ArgumentNullException(nameof(provider));

        /// <summary>
        /// Execute an action with a database session, wrapped in a transaction.
        /// </summary>
        public void ExecuteWithSession(Func<ISession, object?> action)
        {
            // The factory comes from the shared cache. Only the session and the transaction belong
            // to this call.
            var factory = this.CreateSessionFactory();
            using var session = factory.OpenSession();
            using var transaction = session.BeginTransaction();
            // The action's return value is discarded. If the action throws, Commit is skipped and
            // the transaction is disposed without committing.
            action(session);
            transaction.Commit();
        }

        /// <summary>
        /// Execute an action with a database session without transaction.
        /// </summary>
        public void ExecuteWithSessionNoTransaction(Func<ISession, object?> action)
        {
            var factory = this.CreateSessionFactory();
            using var session = factory.OpenSession();
            action(session);
        }

        /// <summary>
        /// Removes the cached factory for this connection, so the next call builds a new one.
        /// </summary>
        public void ClearCache()
        {
            SessionFactoryCache.ClearCachedSessionFactory(Info);
        }


    }

}
