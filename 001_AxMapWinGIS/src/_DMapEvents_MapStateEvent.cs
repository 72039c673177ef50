/*
 * Passes one layer handle to MapState subscribers; nothing is returned.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_MapStateEvent
    {
        public int layerHandle;

        public _DMapEvents_MapStateEvent(int layerHandle)
        {
            this.layerHandle = layerHandle;
        }
    }
}
