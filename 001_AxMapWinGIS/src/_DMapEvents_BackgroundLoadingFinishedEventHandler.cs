/*
 * Subscriber signature for BackgroundLoadingFinished, with sender first and event data second.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_BackgroundLoadingFinishedEventHandler(object sender, _DMapEvents_BackgroundLoadingFinishedEvent e);
}
