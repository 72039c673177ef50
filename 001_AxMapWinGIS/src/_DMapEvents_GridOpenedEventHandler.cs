/*
 * Delegate for GridOpened subscribers, taking the sender and grid details.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_GridOpenedEventHandler(object sender, _DMapEvents_GridOpenedEvent e);
}
