/*
 * Declares the static SQLiteResourceExtensions class, which has no members.
 */
using Zentafen.Core.Db;

namespace Zentafen.Core.Db
{
	public static class SQLiteResourceExtensions
    {
    }
}
