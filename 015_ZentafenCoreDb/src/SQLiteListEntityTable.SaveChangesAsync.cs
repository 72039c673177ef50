using Zentafen.Core.Db;
using NHibernate.Linq;
using System.Collections.Concurrent;

namespace Zentafen.Core.Db
{
    public partial class SQLiteListEntityTable
    {
    }
}
