/*
 * Direction of a relation in a graph: child, parent, or equal.
 */
namespace Zentafen.IntrasisApp.GraphWindow.ViewModels
{
    public enum RelationDirection
    {
        Child,
        Parent,
        Equal
    }
}
