/*
 * Carries the device context handle and the bounds given to BeforeDrawing; every field except
 * handled is input only.
 */
using MapWinGIS;

namespace AxMapWinGIS
{
    public class _DMapEvents_BeforeDrawingEvent
    {
        public int hDC;

        public int xMin;

        public int xMax;

        public int yMin;

        public int yMax;

        /// <summary>
        /// Read back by the multicaster after the event is raised and returned to the control.
        /// </summary>
        public tkMwBoolean handled;

        public _DMapEvents_BeforeDrawingEvent(int hDC, int xMin, int xMax, int yMin, int yMax, tkMwBoolean handled)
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
