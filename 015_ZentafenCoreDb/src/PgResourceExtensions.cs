/*
 * Declares the static PgResourceExtensions class, which has no members.
 */
using Zentafen.Core.Db;

namespace Zentafen.Core.Db
{
	public static class PgResourceExtensions
	{
	}
}
