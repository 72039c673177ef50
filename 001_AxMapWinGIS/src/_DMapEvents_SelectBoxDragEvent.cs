/*
 * Holds the box edges of a drag in left, right, bottom, top order, matching the constructor; the
 * multicaster reads nothing back.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_SelectBoxDragEvent
    {
        public int left;

        public int right;

        public int bottom;

        public int top;

        public _DMapEvents_SelectBoxDragEvent(int left, int right, int bottom, int top)
        {
            this.left = left;
            this.right = right;
            this.bottom = bottom;
            this.top = top;
        }
    }
}
