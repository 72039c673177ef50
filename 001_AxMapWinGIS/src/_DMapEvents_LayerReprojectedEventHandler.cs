/*
 * Delegate signature for LayerReprojected subscribers, sender then event data.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_LayerReprojectedEventHandler(object sender, _DMapEvents_LayerReprojectedEvent e);
}
