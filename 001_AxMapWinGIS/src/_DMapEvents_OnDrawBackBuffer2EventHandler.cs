/*
 * Delegate for OnDrawBackBuffer2 subscribers, receiving the buffer description.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_OnDrawBackBuffer2EventHandler(object sender, _DMapEvents_OnDrawBackBuffer2Event e);
}
