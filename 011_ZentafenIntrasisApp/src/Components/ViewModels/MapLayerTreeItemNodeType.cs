/*
 * Node kinds in a map layer tree, covering database, class, geometry, raster, background, WMS,
 * group, multipatch and annotation nodes.
 */
namespace Zentafen.IntrasisApp.Components.ViewModels
{
    public enum MapLayerTreeItemNodeType
    {
        DatabaseLayersNode,
        ObjectsNode,
        SelectionNode,
        ClassNode,
        PointNode,
        MultipointNode,
        LineNode,
        PolygonNode,
        SquareNode,
        RasterNode,
        BackgroundLayersNode,
        BackgroundLayerNode,
        RootWmsBackgroundLayerNode,
        WmsBackgroundLayerNode,
        GroupLayerNode,
        MultiPatchNode,
        AnnotationNode

    }
}
