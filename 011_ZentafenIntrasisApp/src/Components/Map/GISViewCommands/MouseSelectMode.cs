/*
 * Selection modes for mouse picks: replace, toggle, or add to selection.
 */
namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
    public enum MouseSelectMode
    {
        SetSelected,
        ToggleSelected,
        AddSelected
    }
}
