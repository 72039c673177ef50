/*
 * Delegate for BackgroundLoadingStarted subscribers, with sender first and event data second.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_BackgroundLoadingStartedEventHandler(object sender, _DMapEvents_BackgroundLoadingStartedEvent e);
}
