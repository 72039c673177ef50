/*
 * Node kinds in a map TOC tree. NotSet comes first, so it is the default value 0, followed by
 * layer, WMS, symbol and group-set nodes.
 */
namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    public enum TocTreeItemNodeType
    {
        NotSet,
        Layers,
        GroupLayer,
        VectorLayer,
        RasterLayer,
        WmsLayer,
        WmsChildLayer,
        Symbol,
        SymbolField,
        RasterGroupLayer,
        WmsStyle,
        Indexed,
        GroupSet,
        SubGroupSet
    }
}
