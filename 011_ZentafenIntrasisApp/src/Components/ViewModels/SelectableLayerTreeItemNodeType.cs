/*
 * Node kinds in a selectable-layer tree. NotSet comes first, so it is the default value 0, and an
 * invalid-layer node is included.
 */
namespace Zentafen.IntrasisApp.Components.ViewModels
{
    public enum SelectableLayerTreeItemNodeType
    {
        NotSet,
        MapLayersNode,
        _3DSceneLayersNode,
        DatabaseNode,
        ClassNode,
        SubClassNode,
        PointNode,
        MultipointNode,
        LineNode,
        PolygonNode,
        SquareNode,
        RasterNode,
        GroupLayerNode,
        BackgroundLayersNode,
        BackgroundLayerNode,
        CadNode,
        MultiPatchNode,
        AnnotationNode, 
        ExternalNode, 
        InvalidLayerNode,

    }
}
