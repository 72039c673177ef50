/*
 * Delegate signature for MapState notifications from the multicaster.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_MapStateEventHandler(object sender, _DMapEvents_MapStateEvent e);
}
