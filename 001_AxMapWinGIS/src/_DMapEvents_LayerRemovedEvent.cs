/*
 * Carries the removed layer's handle and the fromRemoveAllLayers flag exactly as the control
 * passed them; nothing flows back.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_LayerRemovedEvent
    {
        public int layerHandle;

        public bool fromRemoveAllLayers;

        public _DMapEvents_LayerRemovedEvent(int layerHandle, bool fromRemoveAllLayers)
        {
            this.layerHandle = layerHandle;
            this.fromRemoveAllLayers = fromRemoveAllLayers;
        }
    }
}
