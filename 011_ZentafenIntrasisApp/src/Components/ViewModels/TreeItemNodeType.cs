/*
 * Node kinds in an object tree; members before BackgroundLayerNode take values 0 to 7.
 */
namespace Zentafen.IntrasisApp.Components.ViewModels
{
    public enum TreeItemNodeType
    {
        DatabaseNode,
        ObjectsNode,
        SelectionNode,
        InfoGroupNode,
        ClassNode,
        GroupNode,
        ObjectNode,
        DummyChildObjectNode,
        /// <summary>
        /// Set explicitly to 10, so the values 8 and 9 are unassigned.
        /// </summary>
        BackgroundLayerNode = 10,
    }
}
