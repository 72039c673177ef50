/*
 * Wraps the validation error message string; subscribers only read it.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_ShapeValidationFailedEvent
    {
        public string errorMessage;

        public _DMapEvents_ShapeValidationFailedEvent(string errorMessage)
        {
            this.errorMessage = errorMessage;
        }
    }
}
