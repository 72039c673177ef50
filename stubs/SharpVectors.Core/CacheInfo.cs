// Stand-in for SharpVectors.Net.CacheInfo (SharpVectors.Wpf): named only so the library's version
// can be shown.
namespace SharpVectors.Net
{
    public class CacheInfo { }
}
