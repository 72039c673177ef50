/*
 * Converts a 3D scene tool into the map command tool of the same name, so scene and map tool
 * choices can be compared or shared. Six tools have a counterpart, and any other SceneTool value
 * becomes MapTool.Undefined rather than throwing.
 */
using Zentafen.Map.Commands;

namespace Zentafen.IntrasisApp.Engine3D
{
    public static class SceneToolExtension
    {

        public static MapTool ToMapTool(this SceneTool sceneTool)
        {
            switch (sceneTool)
            {
                case SceneTool.Identify:
                    return MapTool.Identify;
                case SceneTool.MeasureCoordinates:
                    return MapTool.MeasureCoordinates;
                case SceneTool.Navigation:
                    return MapTool.Navigation;
                case SceneTool.SelectFeatures:
                    return MapTool.SelectFeatures;
                case SceneTool.SetPivot:
                    return MapTool.SetPivot;
                case SceneTool.SetObserver:
                    return MapTool.SetObserver;
                default:
                    return MapTool.Undefined;
            }
        }
    }
}
