/*
 * Delegate for SnapPointFound handlers, which may adjust the snapped coordinates.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_SnapPointFoundEventHandler(object sender, _DMapEvents_SnapPointFoundEvent e);
}
