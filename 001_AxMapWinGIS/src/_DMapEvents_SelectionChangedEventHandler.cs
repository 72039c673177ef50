/*
 * Delegate for SelectionChanged subscribers, with sender then event data.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_SelectionChangedEventHandler(object sender, _DMapEvents_SelectionChangedEvent e);
}
