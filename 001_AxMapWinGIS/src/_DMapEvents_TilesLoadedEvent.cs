/*
 * Carries the snapShot flag, key string and fromCache flag for loaded tiles as a one-way
 * notification.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_TilesLoadedEvent
    {
        public bool snapShot;

        public string key;

        public bool fromCache;

        public _DMapEvents_TilesLoadedEvent(bool snapShot, string key, bool fromCache)
        {
            this.snapShot = snapShot;
            this.key = key;
            this.fromCache = fromCache;
        }
    }
}
