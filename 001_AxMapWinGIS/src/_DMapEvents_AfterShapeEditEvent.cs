/*
 * Plain data for AfterShapeEdit: the operation, layer handle and shape index go one way to
 * subscribers, and none of them is read back.
 */
using MapWinGIS;

namespace AxMapWinGIS
{
    public class _DMapEvents_AfterShapeEditEvent
    {
        public tkUndoOperation operation;

        public int layerHandle;

        public int shapeIndex;

        public _DMapEvents_AfterShapeEditEvent(tkUndoOperation operation, int layerHandle, int shapeIndex)
        {
            this.operation = operation;
            this.layerHandle = layerHandle;
            this.shapeIndex = shapeIndex;
        }
    }
}
