/*
 * Delegate for BeforeShapeEdit handlers, which answer by setting e.cancel.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_BeforeShapeEditEventHandler(object sender, _DMapEvents_BeforeShapeEditEvent e);
}
