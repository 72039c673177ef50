/*
 * Declares an Npgsql connection, a transaction value and a rollback flag on CdrConnectService;
 * other code can read them, but only the class itself can set them.
 */
using Zentafen.Core.Enums;
using NHibernate;
using NHibernate.Linq;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;
using Zentafen.Core.Db;


namespace Zentafen.Core.Db
{
    public partial class CdrConnectService
    {

        public NpgsqlConnection? NpgsqlConnection { get; private set; } = null;
        public string? NpgsqlTransaction { get; private set; } = null;
        public bool? IsPrevTransactionRolledBack { get; private set; } = false;

    }


}
