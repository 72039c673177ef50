/*
 * Delegate for ProjectionMismatch handlers, which answer through both flags.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_ProjectionMismatchEventHandler(object sender, _DMapEvents_ProjectionMismatchEvent e);
}
