/*
 * Exposes a MapWinGIS table's cells through a read-only indexer that takes the field index first
 * and the row index second, passing both unchanged to get_CellValue.
 */
namespace Zentafen.Map.Entities
{
    public class CellValue
    {
        private MapWinGIS.ITable _table;
        public CellValue(MapWinGIS.ITable table)
        {
            _table = table;
        }
        public object this[int fieldIndex, int rowIndex]
        {
            get
            {
                return _table.get_CellValue(fieldIndex, rowIndex);
            }
        }
    }
}
