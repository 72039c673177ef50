/*
 * Reports a finished background load for one task and layer. numFeatures and numLoaded are stored
 * as given, with no check between them, and nothing is read back.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_BackgroundLoadingFinishedEvent
    {
        public int taskId;

        public int layerHandle;

        public int numFeatures;

        public int numLoaded;

        public _DMapEvents_BackgroundLoadingFinishedEvent(int taskId, int layerHandle, int numFeatures, int numLoaded)
        {
            this.taskId = taskId;
            this.layerHandle = layerHandle;
            this.numFeatures = numFeatures;
            this.numLoaded = numLoaded;
        }
    }
}
