/*
 * Delegate for SnapPointRequested handlers, which answer through four fields.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_SnapPointRequestedEventHandler(object sender, _DMapEvents_SnapPointRequestedEvent e);
}
