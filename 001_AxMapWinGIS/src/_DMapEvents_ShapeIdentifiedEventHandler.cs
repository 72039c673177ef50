/*
 * Delegate for ShapeIdentified subscribers, with sender then event data.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_ShapeIdentifiedEventHandler(object sender, _DMapEvents_ShapeIdentifiedEvent e);
}
