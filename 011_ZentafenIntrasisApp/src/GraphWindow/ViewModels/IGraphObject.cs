namespace Zentafen.IntrasisApp.GraphWindow.ViewModels
{
    /// <summary>An item drawn in the graph window: a node or a relation.</summary>
    public interface IGraphObject
    {
    }
}
