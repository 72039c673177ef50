/*
 * Carries AfterDrawing arguments to .NET handlers. The multicaster reads handled back after
 * raising the event, so it is the only field whose changes reach the control.
 */
using MapWinGIS;

namespace AxMapWinGIS
{
    public class _DMapEvents_AfterDrawingEvent
    {
        public int hDC;

        public int xMin;

        public int xMax;

        public int yMin;

        public int yMax;

        public tkMwBoolean handled;

        public _DMapEvents_AfterDrawingEvent(int hDC, int xMin, int xMax, int yMin, int yMax, tkMwBoolean handled)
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
