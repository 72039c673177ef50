/*
 * Carries a vertex position and selected index. pointX and pointY are returned to the control, so
 * handlers may adjust them, while selectedVertex is not.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_BeforeVertexDigitizedEvent
    {
        public double pointX;

        public double pointY;

        public int selectedVertex;

        public _DMapEvents_BeforeVertexDigitizedEvent(double pointX, double pointY, int selectedVertex)
        {
            this.pointX = pointX;
            this.pointY = pointY;
            this.selectedVertex = selectedVertex;
        }
    }
}
