/*
 * Delegate for ShapeValidationFailed subscribers, with sender then message data.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_ShapeValidationFailedEventHandler(object sender, _DMapEvents_ShapeValidationFailedEvent e);
}
