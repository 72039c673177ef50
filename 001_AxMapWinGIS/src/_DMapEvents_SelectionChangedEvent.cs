/*
 * Carries the handle of the layer whose selection changed; nothing is returned.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_SelectionChangedEvent
    {
        public int layerHandle;

        public _DMapEvents_SelectionChangedEvent(int layerHandle)
        {
            this.layerHandle = layerHandle;
        }
    }
}
