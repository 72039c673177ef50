/*
 * Identifies a highlighted shape by layer handle and shape index as a one-way notification.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_ShapeHighlightedEvent
    {
        public int layerHandle;

        public int shapeIndex;

        public _DMapEvents_ShapeHighlightedEvent(int layerHandle, int shapeIndex)
        {
            this.layerHandle = layerHandle;
            this.shapeIndex = shapeIndex;
        }
    }
}
