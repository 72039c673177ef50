/*
 * Delegate through which AfterShapeEdit notifications reach subscribers, returning nothing.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_AfterShapeEditEventHandler(object sender, _DMapEvents_AfterShapeEditEvent e);
}
