/*
 * Node kinds in the edit view's object tree, including coordinates and import entries.
 */
namespace Zentafen.IntrasisApp.EditView.ViewModels
{
    public enum EditObjectTreeItemNodeType
    {
        SessionNode,
        ObjectNode,
        GeoObjectNode,
        PointNode,
        MultipointNode,
        LineNode,
        PolygonNode, 
        SquareNode, 
        RasterNode,
        CoordinateNode,
        ImportFileObject,
        ImportFile, 
        ImportRaster,
        FeatureLayerNode,
        ImportObject
    }
}
