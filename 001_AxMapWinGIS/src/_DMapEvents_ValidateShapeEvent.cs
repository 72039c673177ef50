/*
 * Carries a layer handle and the Shape reference to validate; only cancel is returned to the
 * control afterwards.
 */
using MapWinGIS;

namespace AxMapWinGIS
{
    public class _DMapEvents_ValidateShapeEvent
    {
        public int layerHandle;

        public Shape shape;

        public tkMwBoolean cancel;

        public _DMapEvents_ValidateShapeEvent(int layerHandle, Shape shape, tkMwBoolean cancel)
        {
            this.layerHandle = layerHandle;
            this.shape = shape;
            this.cancel = cancel;
        }
    }
}
