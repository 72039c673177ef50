/*
 * Delegate signature subscribers use to receive FileDropped notifications.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_FileDroppedEventHandler(object sender, _DMapEvents_FileDroppedEvent e);
}
