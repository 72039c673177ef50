/*
 * Delegate for MeasuringChanged subscribers, with sender and action data.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_MeasuringChangedEventHandler(object sender, _DMapEvents_MeasuringChangedEvent e);
}
