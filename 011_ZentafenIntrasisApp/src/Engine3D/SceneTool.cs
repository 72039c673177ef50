/*
 * Interactive tools for the 3D scene; None comes first, so it is the default value 0.
 */
namespace Zentafen.IntrasisApp.Engine3D
{
    public enum SceneTool
    {
        None,
        Navigation,
        Identify,
        SelectFeatures,
        MeasureLength,
        MeasureCoordinates,
        SetPivot,
        SetObserver,
        Digitize,
    }
}
