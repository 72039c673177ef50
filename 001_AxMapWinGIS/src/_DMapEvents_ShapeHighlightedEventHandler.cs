/*
 * Delegate for ShapeHighlighted subscribers, with sender then event data.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_ShapeHighlightedEventHandler(object sender, _DMapEvents_ShapeHighlightedEvent e);
}
