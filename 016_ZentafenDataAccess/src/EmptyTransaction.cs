using Zentafen.Db.Common;
using Npgsql;

namespace Zentafen.DataAccess;

/// <summary>
/// Placeholder transaction for code paths that run without a database transaction; every call does
/// nothing.
/// </summary>
public class EmptyTransaction : IDbTransaction
{
    public void Commit()
    {
    }

    public void Rollback()
    {
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// Callers must allow for null here.
    /// </summary>
    public NpgsqlTransaction NHibernateTransaction => null;
}
