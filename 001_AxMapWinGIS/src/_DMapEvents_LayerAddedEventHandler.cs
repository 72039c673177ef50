/*
 * Delegate signature for LayerAdded notifications from the multicaster.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_LayerAddedEventHandler(object sender, _DMapEvents_LayerAddedEvent e);
}
