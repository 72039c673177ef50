/*
 * Map TOC node kinds; the twelve names match MapLayerTreeItemNodeType's first twelve, in order and
 * value.
 */
namespace Zentafen.IntrasisApp.Components.ViewModels
{
    public enum MapTocTreeItemNodeType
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



    }
}
