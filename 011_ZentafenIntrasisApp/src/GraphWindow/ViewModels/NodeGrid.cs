/*
 * Set of occupied grid cells that relies on Coordinate's value equality, so cells built from plain
 * x and y match stored ones. TopLevel, BottomLevel and NumLevels throw on an empty grid; NumLevels
 * counts only rows that hold a cell.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zentafen.IntrasisApp.GraphWindow.ViewModels
{
    public class NodeGrid : HashSet<Coordinate>
    {
        public bool IsOccupied(int x, int y)
        {
            return Contains(new Coordinate(x, y));
        }

        public int TopLevel => this.Min(c => c.Y);

        public int BottomLevel => this.Max(c => c.Y);

        public void Add(int x, int y)
        {
            Add(new Coordinate(x, y));
        }

        public void Remove(int x, int y)
        {
            Remove(new Coordinate(x, y));
        }

        public int NumLevels
        {
            get
            {
                var top = TopLevel;
                var x = BottomLevel - top + 1;
                var numLevels = x;
                // Example: cells on rows 1, 2 and 4 span 4 rows, and row 3 is empty, so the result
                // is 3.
                for (var y = 0; y < x; y++)
                    if (this.FirstOrDefault(c => c.Y == top + y) == null)
                        numLevels--;
                return numLevels;
            }
        }
    }
}
