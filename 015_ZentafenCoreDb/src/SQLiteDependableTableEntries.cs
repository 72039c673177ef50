using Zentafen.Core.Db;
using NHibernate;
using NHibernate.Dialect.Schema;
using NHibernate.Tool.hbm2ddl;

namespace Zentafen.Core.Db
{
	public partial class SQLiteDependableTableEntries
	{

	}
}
