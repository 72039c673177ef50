/*
 * Carries a layer handle, shape index and point coordinates for an identified shape. All four are
 * stored as received, and none is read back.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_ShapeIdentifiedEvent
    {
        public int layerHandle;

        public int shapeIndex;

        public double pointX;

        public double pointY;

        public _DMapEvents_ShapeIdentifiedEvent(int layerHandle, int shapeIndex, double pointX, double pointY)
        {
            this.layerHandle = layerHandle;
            this.shapeIndex = shapeIndex;
            this.pointX = pointX;
            this.pointY = pointY;
        }
    }
}
