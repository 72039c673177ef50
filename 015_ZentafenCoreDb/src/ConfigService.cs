/*
 * Holds a service provider and a CachedConfig, and reads the ConnectionInfo section from that
 * config when the service is constructed; the database state it exposes is always null.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using System;
using System.Data.Common;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Zentafen.Core.Db
{
    public class ConfigService(IServiceProvider serviceProvider, CachedConfig cachedConfig)
    {
        public static string AppConfigPath { set; get; } = "connection.xml";
        private ConnectionInfo settings = cachedConfig.Get<ConnectionInfo>();

        internal CachedConfig Config = cachedConfig;
        /// <summary>
        /// A null provider throws ArgumentNullException during construction.
        /// </summary>
        public IServiceProvider ServiceProvider { get; } = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));


        /// <summary>
        /// Database state; not available from this service.
        /// </summary>
        internal DatabaseState? DatabaseState => null;
    }
}
