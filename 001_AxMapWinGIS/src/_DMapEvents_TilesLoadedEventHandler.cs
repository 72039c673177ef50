/*
 * Delegate for TilesLoaded subscribers, with sender then event data.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_TilesLoadedEventHandler(object sender, _DMapEvents_TilesLoadedEvent e);
}
