/*
 * Handler signature for AfterDrawing; the multicaster passes its AxMap as sender.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_AfterDrawingEventHandler(object sender, _DMapEvents_AfterDrawingEvent e);
}
