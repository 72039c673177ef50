/*
 * Reports an opened grid. The layer handle, file name, band index and proxy flag are stored as
 * received, and no field is read back after raising.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_GridOpenedEvent
    {
        public int layerHandle;

        public string gridFilename;

        public int bandIndex;

        public bool isUsingProxy;

        public _DMapEvents_GridOpenedEvent(int layerHandle, string gridFilename, int bandIndex, bool isUsingProxy)
        {
            this.layerHandle = layerHandle;
            this.gridFilename = gridFilename;
            this.bandIndex = bandIndex;
            this.isUsingProxy = isUsingProxy;
        }
    }
}
