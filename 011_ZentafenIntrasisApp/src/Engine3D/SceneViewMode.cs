/*
 * 3D projection: perspective or orthographic.
 */
namespace Zentafen.IntrasisApp.Engine3D
{
    public enum SceneViewMode
    {
        Perspective, 
        Orthographic, 
    }
}
