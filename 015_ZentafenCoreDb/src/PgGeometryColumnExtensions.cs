/*
 * Declares the static PgGeometryColumnExtensions class, which has no members.
 */
using Zentafen.Core.Db;
using NHibernate;
using Intrasis.HistoricalCore.Lib;

namespace Zentafen.Core.Db
{
	public static class PgGeometryColumnExtensions
    {

    }
}
