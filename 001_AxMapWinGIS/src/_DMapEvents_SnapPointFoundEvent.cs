/*
 * Carries an input point and a snapped point. Only snappedX and snappedY are copied back to the
 * control after subscribers run.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_SnapPointFoundEvent
    {
        public double pointX;

        public double pointY;

        public double snappedX;

        public double snappedY;

        public _DMapEvents_SnapPointFoundEvent(double pointX, double pointY, double snappedX, double snappedY)
        {
            this.pointX = pointX;
            this.pointY = pointY;
            this.snappedX = snappedX;
            this.snappedY = snappedY;
        }
    }
}
