/*
 * Builds an ITable by wrapping the given DataTable, not a copy, in a new MemTable.
 */
using Zentafen.Db.Common.Interfaces;
using MapWinGIS;

namespace Zentafen.Map.Entities
{
    public class MemTableMaker : ITableMaker
    {
        public ITable MaKeTable(System.Data.DataTable dt)
        {
            return new MemTable(dt);
        }
    }
}
