/*
 * Identifies the shape about to be edited by layer handle and index; cancel is the only field
 * returned to the control.
 */
using MapWinGIS;

namespace AxMapWinGIS
{
    public class _DMapEvents_BeforeShapeEditEvent
    {
        public int layerHandle;

        public int shapeIndex;

        public tkMwBoolean cancel;

        public _DMapEvents_BeforeShapeEditEvent(int layerHandle, int shapeIndex, tkMwBoolean cancel)
        {
            this.layerHandle = layerHandle;
            this.shapeIndex = shapeIndex;
            this.cancel = cancel;
        }
    }
}
