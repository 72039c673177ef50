/*
 * Node kinds in the edit view TOC, covering map, scene, 3D, historic and existing geo-object
 * nodes. Members before LayerBroken take values 0 to 24.
 */
namespace Zentafen.IntrasisApp.EditView.ViewModels
{
    public enum EditTocTreeItemNodeType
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
        MeshNode,
        MapLayers,
        SceneLayers,
        _3DLayers,
        _3DModels,
        SceneModel,
        HistoricGeoObjectsNode,
        ExistingGeoObjectsNode,
        HistoricSceneGeoObjectsNode,
        ExistingSceneGeoObjectsNode,
        BackgroundLayersNode,
        BackgroundLayerNode,
        GroupLayerNode,
        MultiPatchNode,
        AnnotationNode,
        /// <summary>
        /// Fixed at 99, apart from the sequential run before it.
        /// </summary>
        LayerBroken = 99,
    }
}
