/*
 * Delegate for LayerRemoved subscribers, receiving the handle and the flag.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_LayerRemovedEventHandler(object sender, _DMapEvents_LayerRemovedEvent e);
}
