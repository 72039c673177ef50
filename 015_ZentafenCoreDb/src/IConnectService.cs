/*
 * Contract for connect services: a user context, connection info, a close event and cache
 * clearing.
 */
using NHibernate;
using System;


namespace Zentafen.Core.Db
{
    public interface IConnectService
    {
        event Action ConnectionClosed;
        UserContext Subject { get; }
        ConnectionInfo Info { get; }

        void ClearCache();
    }
}
