/*
 * Maps a ConnectionInfo's ConnectionType to a database family and builds an integrated-security
 * connection string for that family.
 */
using Zentafen.Core.Enums;
using Zentafen.Core.Db;

namespace Zentafen.Core
{
    public static class ConnectionInfoExtensions
    {
        public static string TrustedConnectString(this ConnectionInfo connectionInfo)
        {
            if (connectionInfo.DbOption() == DbOptionType.Postgres)
            {
                // Postgres connects as the postgres user to the configured database with
                // integrated security.
                return $"Host={connectionInfo.Server};Username=postgres;Database={connectionInfo.Database};Integrated Security=true;";
            }
            else if (connectionInfo.DbOption() == DbOptionType.SQLite)
            {
                // SQLite doesn't have a "trusted" connection string in the same way, return standard file connection
                return connectionInfo.ConnectString;
            }

            // SQL Server, used for any family not matched above, targets the Master catalog rather
            // than the configured database.
            return $"Data Source={connectionInfo.Server};initial catalog=Master;Integrated Security=True";
        }

        public static DbOptionType DbOption(this ConnectionInfo connectionInfo)
        {
            if (connectionInfo.ConnectionType == ConnectionType.Postgres)
            {
                return DbOptionType.Postgres;
            }
            else if (connectionInfo.ConnectionType == ConnectionType.Cdr)
            {
                // Cdr connections count as SQL Server.
                return DbOptionType.SQLServer;
            }
            else if (connectionInfo.ConnectionType == ConnectionType.SQLite)
            {
                return DbOptionType.SQLite;
            }
            // Any other connection type also falls back to SQL Server.
            return DbOptionType.SQLServer;
        }

        public static bool UsesPostgres(this ConnectionInfo connectionInfo)
        {
            // Checks ConnectionType directly, which gives the same answer as DbOption() ==
            // DbOptionType.Postgres.
            return connectionInfo.ConnectionType == ConnectionType.Postgres;
        }
    }
}
