/*
 * Delegate for BeforeDrawing; its handlers answer through e.handled, not a return value.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_BeforeDrawingEventHandler(object sender, _DMapEvents_BeforeDrawingEvent e);
}
