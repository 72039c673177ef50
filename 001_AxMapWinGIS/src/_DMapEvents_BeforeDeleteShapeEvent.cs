/*
 * Offers the delete target to subscribers; cancel is the answer field copied back to the control.
 */
using MapWinGIS;

namespace AxMapWinGIS
{
    public class _DMapEvents_BeforeDeleteShapeEvent
    {
        public tkDeleteTarget target;

        public tkMwBoolean cancel;

        public _DMapEvents_BeforeDeleteShapeEvent(tkDeleteTarget target, tkMwBoolean cancel)
        {
            this.target = target;
            this.cancel = cancel;
        }
    }
}
