/*
 * Where a dragged layer lands relative to a layer or group.
 */
namespace Zentafen.IntrasisApp.ProjectWindow.Components
{
    public enum DropPosition
    {
        BeforeLayer,
        AfterLayer,
        FirstInGroup,
        LastInGroup,
        InsideGroup
    }
}
