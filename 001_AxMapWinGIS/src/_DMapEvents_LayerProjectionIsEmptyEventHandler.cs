/*
 * Delegate for LayerProjectionIsEmpty handlers, which answer through e.cancelAdding.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_LayerProjectionIsEmptyEventHandler(object sender, _DMapEvents_LayerProjectionIsEmptyEvent e);
}
