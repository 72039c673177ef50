/*
 * Stores numReprojected beside numShapes so handlers can derive the remainder, for example 100 -
 * 90 = 10; nothing is returned.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_LayerReprojectedIncompleteEvent
    {
        public int layerHandle;

        public int numReprojected;

        public int numShapes;

        public _DMapEvents_LayerReprojectedIncompleteEvent(int layerHandle, int numReprojected, int numShapes)
        {
            this.layerHandle = layerHandle;
            this.numReprojected = numReprojected;
            this.numShapes = numShapes;
        }
    }
}
