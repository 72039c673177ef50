using System.Diagnostics.CodeAnalysis;

namespace MapWinGIS
{
    [SuppressMessage("ReSharper", "InconsistentNaming"), SuppressMessage("ReSharper", "UnusedMember.Global")]
    public enum FieldNameAdjustment
    {
        None = 0,     // no adjustments to field name will be done during export
        Shapefile = 1,  // names will be adjusted to conform dbf format (10 chars max long, unique, starting with letter)
        Truncate = Shapefile
    }
}
