/*
 * Declares the static PgTableExtensions class, which has no members.
 */
using NHibernate;
using NHibernate.Linq;
using Zentafen.Core.Db;
using Zentafen.DbModel;

namespace Zentafen.Core.Db
{
	public static class PgTableExtensions
	{
	}
}
