/*
 * Carries a layer handle and a success flag as a one-way notification.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_LayerReprojectedEvent
    {
        public int layerHandle;

        public bool success;

        public _DMapEvents_LayerReprojectedEvent(int layerHandle, bool success)
        {
            this.layerHandle = layerHandle;
            this.success = success;
        }
    }
}
