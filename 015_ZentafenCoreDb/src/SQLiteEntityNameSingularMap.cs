/*
 * SQLite name-map methods: IsCatalog always returns false and ConvertAppTypeNameBackToRealAppType
 * always returns null, whatever the input.
 */
using Zentafen.Core.Db;

namespace Zentafen.Core.Db
{
    public static class SQLiteEntityNameSingularMap
    {

        public static bool IsCatalog(string? singular)
        {
            return false;
        }
        public static string? ConvertAppTypeNameBackToRealAppType(string? appTypeName)
        {
            return null;
        }
    }
}
