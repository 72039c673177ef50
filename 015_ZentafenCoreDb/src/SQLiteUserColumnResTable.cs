using Zentafen.Core.Db;
using NHibernate;
using NHibernate.SqlCommand;

namespace Zentafen.Core.Db
{
    /// <summary>
    /// Custom overrides for SQLite user column handling
    /// </summary>
    public partial class SQLiteUserColumnResTable
    {
    }
}
