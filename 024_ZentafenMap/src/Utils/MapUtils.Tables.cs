using System.Data;
using MapWinGIS;
using Zentafen.Map.Entities;

namespace Zentafen.Map.Utils
{
    /// <summary>MapUtils members over the in-memory table (MemTable).</summary>
    public static partial class MapUtils
    {
        public static ITable ToTable(DataTable dataTable)
        {
            return dataTable == null ? null : new MemTable(dataTable);
        }
    }
}
