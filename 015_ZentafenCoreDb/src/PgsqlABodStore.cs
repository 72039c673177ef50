namespace Zentafen.Core.Db
{
    /// <summary>
    /// Represents a PostgreSQL database connection for Intrasis system body storage and querying.
    /// </summary>
    public partial class PgsqlABodStore
    {

    }
}
