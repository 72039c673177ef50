/*
 * Pairs a background task id with its layer handle for a one-way notification.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_BackgroundLoadingStartedEvent
    {
        public int taskId;

        public int layerHandle;

        public _DMapEvents_BackgroundLoadingStartedEvent(int taskId, int layerHandle)
        {
            this.taskId = taskId;
            this.layerHandle = layerHandle;
        }
    }
}
