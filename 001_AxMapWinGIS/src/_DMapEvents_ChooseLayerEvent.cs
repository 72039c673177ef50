/*
 * Carries a projected point and a layer handle; the multicaster returns layerHandle to the control
 * as the handler's answer.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_ChooseLayerEvent
    {
        public double xProj;

        public double yProj;

        public int layerHandle;

        public _DMapEvents_ChooseLayerEvent(double xProj, double yProj, int layerHandle)
        {
            this.xProj = xProj;
            this.yProj = yProj;
            this.layerHandle = layerHandle;
        }
    }
}
