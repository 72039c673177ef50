/*
 * Names the kinds of change an item can report, from renderer and name through moves, additions
 * and deletions.
 */
namespace Zentafen.Project
{
    public enum ChangeType
    {
        Renderer,
        Name,
        Visibility,
        Expanded,
        Moved,
        Added,
        Deleted,
        SymbolName
    }
}
