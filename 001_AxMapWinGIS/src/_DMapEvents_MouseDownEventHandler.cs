/*
 * Delegate signature for MouseDown subscribers, with sender then event data.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_MouseDownEventHandler(object sender, _DMapEvents_MouseDownEvent e);
}
