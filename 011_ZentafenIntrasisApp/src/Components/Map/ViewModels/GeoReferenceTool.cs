/*
 * Georeferencing tools: none, adding control points, rotate, shift, or scale.
 */
namespace Zentafen.IntrasisApp.Components.Map.ViewModels
{
    public enum GeoReferenceTool
    {
        None,
        AddControlPoints,
        Rotate,
        Shift,
        Scale
    }
}
