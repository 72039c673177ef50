/*
 * Has the same fields as the drawing event types but serves BeforeLayers. The multicaster writes
 * handled back into the control's ref argument and ignores the other fields on return.
 */
using MapWinGIS;

namespace AxMapWinGIS
{
    public class _DMapEvents_BeforeLayersEvent
    {
        public int hDC;

        public int xMin;

        public int xMax;

        public int yMin;

        public int yMax;

        public tkMwBoolean handled;

        public _DMapEvents_BeforeLayersEvent(int hDC, int xMin, int xMax, int yMin, int yMax, tkMwBoolean handled)
        {
            this.hDC = hDC;
            this.xMin = xMin;
            this.xMax = xMax;
            this.yMin = yMin;
            this.yMax = yMax;
            this.handled = handled;
        }
    }
}
