/*
 * Delegate for OnDrawBackBuffer subscribers, with sender then event data.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_OnDrawBackBufferEventHandler(object sender, _DMapEvents_OnDrawBackBufferEvent e);
}
