/*
 * Delegate signature for MouseMove subscribers, with sender then event data.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_MouseMoveEventHandler(object sender, _DMapEvents_MouseMoveEvent e);
}
