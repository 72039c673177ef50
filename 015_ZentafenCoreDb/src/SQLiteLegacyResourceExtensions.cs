using Zentafen.Core.Db;

namespace Zentafen.Core.Db
{
    /// <summary>
    /// Extensions for working with SQLite LegacyResource entities
    /// </summary>
    public static class SQLiteLegacyResourceExtensions
    {
    }
}
