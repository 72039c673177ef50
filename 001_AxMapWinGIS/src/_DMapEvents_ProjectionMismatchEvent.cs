/*
 * Carries a layer handle plus two answer fields, cancelAdding and reproject, each copied back to
 * the control after the event is raised.
 */
using MapWinGIS;

namespace AxMapWinGIS
{
    public class _DMapEvents_ProjectionMismatchEvent
    {
        public int layerHandle;

        public tkMwBoolean cancelAdding;

        public tkMwBoolean reproject;

        public _DMapEvents_ProjectionMismatchEvent(int layerHandle, tkMwBoolean cancelAdding, tkMwBoolean reproject)
        {
            this.layerHandle = layerHandle;
            this.cancelAdding = cancelAdding;
            this.reproject = reproject;
        }
    }
}
