/*
 * Carries an input point plus four answer fields for a snap request. The multicaster returns
 * snappedX, snappedY, isFound and isFinal to the control.
 */
using MapWinGIS;

namespace AxMapWinGIS
{
    public class _DMapEvents_SnapPointRequestedEvent
    {
        public double pointX;

        public double pointY;

        /// <summary>
        /// Starts as the control's incoming value, so an untouched field is returned as it came in.
        /// </summary>
        public double snappedX;

        public double snappedY;

        public tkMwBoolean isFound;

        public tkMwBoolean isFinal;

        public _DMapEvents_SnapPointRequestedEvent(double pointX, double pointY, double snappedX, double snappedY, tkMwBoolean isFound, tkMwBoolean isFinal)
        {
            this.pointX = pointX;
            this.pointY = pointY;
            this.snappedX = snappedX;
            this.snappedY = snappedY;
            this.isFound = isFound;
            this.isFinal = isFinal;
        }
    }
}
