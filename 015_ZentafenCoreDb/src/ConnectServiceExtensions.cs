/*
 * Gives any IConnectService a CreateSessionFactory extension that asks SessionFactoryCache for a
 * factory using only the service's ConnectionInfo.
 */
using Zentafen.Core.Db;
using NHibernate;
using System.Collections.Concurrent;

namespace Zentafen.Core.Db
{
    public static class ConnectServiceExtensions
    {
  

        public static ISessionFactory CreateSessionFactory(this IConnectService connectService)
        {
            return SessionFactoryCache.BuildSessionFactory(connectService.Info);
        }
    }
}
