using Npgsql;
using NpgsqlTypes;


namespace Zentafen.Core.Db
{
    /// <summary>
    /// Represents a data table used for bulk insert.
    /// </summary>
    class BulkInsert
    {

    }
}
