/*
 * Preset 3D camera views: default, six axis-aligned sides, or zoom to extent.
 */
namespace Zentafen.IntrasisApp.Components.ViewModels
{
    public enum Predefined3DView
    {
        Default,
        Top,
        Bottom,
        Right,
        Left,
        Front,
        Back,
        ZoomToExtent
    }
}
