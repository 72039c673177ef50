// Stand-in for NetTopologySuite.IO.GaiaGeoReader (NetTopologySuite.IO.SpatiaLite): named only so the
// library's version can be shown.
namespace NetTopologySuite.IO
{
    public class GaiaGeoReader { }
}
