using Zentafen.Core.Db;
using NHibernate;
using System;
using System.Linq;

namespace Zentafen.Core.Db
{
    /// <summary>
    /// The primary factory class for obtaining an <see cref="ISession"/> from a <see cref="ISessionFactory"/>.
    /// The application's configuration needs to be built with a call to Config(...) prior to obtaining an instance of Intrasis DB.
    /// </summary>
    /// <remarks>SetupDB.ThrowIfReadOnly should be called between Config and GetConnectService.</remarks>
    public class DevConnectService(UserContext subject) : IConnectService
    {
        public event Action ConnectionClosed;

        public UserContext Subject { get; protected set; } = subject;

        public ConnectionInfo Info { get; } = subject.ConnectionInfo;
		/// <summary>
		/// Always throws, whatever the state.
		/// </summary>
		public void ValidateConnectionAvailable()
        {
            throw new Exception("Connection invalid.");
        }

        public void ClearCache()
        {
            // Removes and closes the shared factory for Info's key, so every service with the same
            // key builds a new one on next use.
            SessionFactoryCache.ClearCachedSessionFactory(Info);
        }


    }
}
