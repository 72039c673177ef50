/*
 * Delegate for VertexAdded subscribers, with sender then coordinates.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_VertexAddedEventHandler(object sender, _DMapEvents_VertexAddedEvent e);
}
