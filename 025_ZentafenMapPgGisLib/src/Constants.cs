/*
 * Declares an empty Constants class that has only a parameterless constructor.
 */
namespace Zentafen.Map.PgGis.Lib
{
    public class Constants
    {
        public Constants()
        {
        }
    }

}
