/*
 * Notifies subscribers of an added layer by its handle alone.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_LayerAddedEvent
    {
        public int layerHandle;

        public _DMapEvents_LayerAddedEvent(int layerHandle)
        {
            this.layerHandle = layerHandle;
        }
    }
}
