/*
 * How a relation's object is chosen: none, selection node or specified id.
 */
namespace Zentafen.IntrasisApp.Components.Attributes
{
    public enum RelationObjectSelectionType
    {
        None,
        SelectionNode,
        SpecifiedId,

    }
}
