/*
 * Wraps the dropped file name string for subscribers without changing it.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_FileDroppedEvent
    {
        public string filename;

        public _DMapEvents_FileDroppedEvent(string filename)
        {
            this.filename = filename;
        }
    }
}
