/*
 * Two kinds of tiled model source; the enum is internal by default.
 */
namespace Zentafen.IntrasisApp.Engine3D
{
    enum TiledType
    {
        IntrasisTiledModel, 
        TiledArchiveDir,
    }
}
