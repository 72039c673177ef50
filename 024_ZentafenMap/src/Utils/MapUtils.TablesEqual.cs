using MapWinGIS;

namespace Zentafen.Map.Utils
{
    public static partial class MapUtils
    {
        /// <summary>
        /// Two table references are the same table when they are one object.
        /// </summary>
        public static bool IsTablesEqual(ITable table1, ITable table2) => ReferenceEquals(table1, table2);
    }
}
