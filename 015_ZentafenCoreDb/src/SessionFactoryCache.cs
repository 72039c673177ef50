using Microsoft.Extensions.DependencyInjection;
using NHibernate;
using NHibernate.Cache;
using NHibernate.Cfg;
using NHibernate.Driver;
using NHibernate.Engine;
using NHibernate.Linq;
using System.Collections.Concurrent;
using System.Linq;

namespace Zentafen.Core.Db
{
    /// <summary>
    /// Container class for NHibernate's <see cref="ISessionFactory"/> objects. Ensures that
    /// only one <see cref="ISessionFactory"/> exists per database.
    /// </summary>
    public partial class SessionFactoryCache
    {
        public static ConcurrentDictionary<string, ISessionFactory>? SessionFactoriesProperty { get; set; }
        private static ConcurrentDictionary<string, ISessionFactory> SessionFactories
        {
            get
            {
                return SessionFactoriesProperty ??= new ConcurrentDictionary<string, ISessionFactory>();
            }
        }

        /// <summary>
        /// Obtains an <see cref="ISessionFactory"/> object from cache or constructs one from an
        /// existing <see cref="Configuration"/> object.
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        public static ISessionFactory BuildSessionFactory(Configuration config)
        {
#if DEBUG
            string id = $"{config.Properties["connection.connection_string"]} ({config.Properties.ConnectionDriverType().Name})";
            _ = config.Properties.TryGetValue("databaseLabel", out var databaseLabel);
            if (databaseLabel != null)
                id = $"{databaseLabel} @ {id}";
#else
            string id = config.Properties.GetConnectionString();
#endif
            return BuildSessionFactory(id, config);
        }

        /// <summary>
        /// Builds, caches, and returns the session factory. Calls construction method 
        /// if a new factory is being built. Allows caller to call <see cref="Configuration.BuildSession" />.
        /// </summary>
        /// <param name="id">
        /// A unique id/connection string that will be used to key the session factory cache.
        /// </param>
        /// <param name="config">
        /// Contains metadata and the settings used to apply to the resulting session factory. 
        /// It is ignored when a session already exists and it is being read from cache
        /// </param>
        public static ISessionFactory BuildSessionFactory(string id, Configuration config)
        {
            if (!SessionFactories.TryGetValue(id, out ISessionFactory? sessionFactory))
            {
                sessionFactory = config.BuildSessionFactory();
                SessionFactories[id] = sessionFactory;
            }

            return sessionFactory;
        }

        /// <summary>
        /// Retrieves a cached session factory using the associated <see cref="ConnectionInfo" />
        /// object, if one has already been cached. Otherwise, it constructs a
        /// new one using the supplied <paramref name="mappingAssembly">assembly</paramref> to
        /// look for mappings. Caller may then open a <see cref="ISession" />.
        /// </summary>
        /// <param name="connectionInfo"> 
        /// Contains all information necessary ot produce a valid <see cref="ISessionFactory" />
        /// </param>
        /// <param name="setupOptions"></param>
        /// <param name="mappingAssembly"> 
        /// Contains Hibernate Mapping (.HBM) XML mappings used to map each database table
        /// to a class.
        /// </param>
        /// <returns> The new session factory </returns>
        public static ISessionFactory BuildSessionFactory(SetupOptions setupOptions, ConnectionInfo connectionInfo, System.Reflection.Assembly mappingAssembly)
        {
            return BuildSessionFactory(connectionInfo.SessionFactoryEquivalenceKey(), setupOptions, connectionInfo, mappingAssembly);
        }

        /// <summary>
        /// Builds, caches, and returns the session factory. Calls construction method 
        /// if a new factory is being built. Allows caller to call <see cref="Configuration.BuildSession" />.
        /// </summary>
        /// <param name="id">
        /// A unique id/connection string that will be used to key the session factory cache.
        /// </param>
        /// <param name="setupOptions">
        /// </param>
        /// <param name="connectionInfo">
        /// Server Name, Username, and Password used to construct the connection string. Ignored
        /// except for new session factory instantiation.
        /// </param>
        /// <param name="mappingAssembly">
        /// Assembly containing all NHibernate config as embedded resources. Ignored 
        /// when a session already exists and it is being read from cache
        /// </param>
        public static ISessionFactory BuildSessionFactory(string id, SetupOptions setupOptions, ConnectionInfo connectionInfo, System.Reflection.Assembly mappingAssembly)
        {
            if (!SessionFactories.TryGetValue(id, out ISessionFactory? sessionFactory))
                sessionFactory = SessionFactories[id] = connectionInfo.BuildSessionFactory(setupOptions, mappingAssembly);

            return sessionFactory;
        }

        public static void ClearCachedSessionFactory(ConnectionInfo connectionInfo)
        {
            string id = connectionInfo.SessionFactoryEquivalenceKey();
            if (SessionFactories.TryGetValue(id, out var sessionFactory))
            {
                try
                {
                    sessionFactory.Close(); // Release connections and resources
                    sessionFactory.Dispose();
                }
                catch { }
                SessionFactories.TryRemove(id, out var _);
            }
        }
    }
}
