/*
 * Declares the conversion of a System.Data DataTable into an ITable.
 */
using System.Data;
using MapWinGIS;

namespace Zentafen.Db.Common.Interfaces
{
    public interface ITableMaker
    {
        ITable MaKeTable(DataTable dt);
    }
}
