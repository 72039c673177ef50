/*
 * Holds the button code, shift code and int coordinates of a mouse move. Both codes stay raw short
 * values.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_MouseMoveEvent
    {
        public short button;

        public short shift;

        public int x;

        public int y;

        public _DMapEvents_MouseMoveEvent(short button, short shift, int x, int y)
        {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }
}
