/*
 * Node kinds in a 3D scene layer tree, from layers down to symbol values.
 */
namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    public enum SceneLayerTreeItemNodeType
    {
        Layers,
        GroupLayer,
        Layer,
        Symbol,
        SymbolField, 
        Models,
        Model,
        UniqueValue,
    }
}
