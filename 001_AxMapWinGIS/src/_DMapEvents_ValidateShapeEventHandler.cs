/*
 * Delegate for ValidateShape handlers, which answer through e.cancel.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_ValidateShapeEventHandler(object sender, _DMapEvents_ValidateShapeEvent e);
}
