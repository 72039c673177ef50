/*
 * Carries the added vertex's coordinates to subscribers; nothing flows back.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_VertexAddedEvent
    {
        public double pointX;

        public double pointY;

        public _DMapEvents_VertexAddedEvent(double pointX, double pointY)
        {
            this.pointX = pointX;
            this.pointY = pointY;
        }
    }
}
