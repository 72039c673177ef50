/*
 * Wraps the tkMeasuringAction value supplied with MeasuringChanged; subscribers only read it.
 */
using MapWinGIS;

namespace AxMapWinGIS
{
    public class _DMapEvents_MeasuringChangedEvent
    {
        public tkMeasuringAction action;

        public _DMapEvents_MeasuringChangedEvent(tkMeasuringAction action)
        {
            this.action = action;
        }
    }
}
