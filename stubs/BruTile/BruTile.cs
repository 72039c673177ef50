// Stand-in for BruTile: TileInfo is named only so the library's version can be shown, and
// BruTile.Web is imported by 011's main window view model, which uses nothing from it.
namespace BruTile
{
    public class TileInfo { }
}

namespace BruTile.Web
{
    public class HttpTileSource { }
}
