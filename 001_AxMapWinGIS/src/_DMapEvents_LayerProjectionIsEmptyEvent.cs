/*
 * Names the layer being added; cancelAdding is copied back to the control after subscribers run,
 * so they can change it.
 */
using MapWinGIS;

namespace AxMapWinGIS
{
    public class _DMapEvents_LayerProjectionIsEmptyEvent
    {
        public int layerHandle;

        public tkMwBoolean cancelAdding;

        public _DMapEvents_LayerProjectionIsEmptyEvent(int layerHandle, tkMwBoolean cancelAdding)
        {
            this.layerHandle = layerHandle;
            this.cancelAdding = cancelAdding;
        }
    }
}
