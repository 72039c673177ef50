/*
 * Delegate for LayerReprojectedIncomplete handlers, with sender first, then counts.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_LayerReprojectedIncompleteEventHandler(object sender, _DMapEvents_LayerReprojectedIncompleteEvent e);
}
