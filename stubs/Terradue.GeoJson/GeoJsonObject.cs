// Stand-in for Terradue.GeoJson (no registry serves it): the code names only this type, to show
// the library's version in its third-party list.
namespace Terradue.GeoJson
{
    public abstract class GeoJsonObject
    {
    }
}
