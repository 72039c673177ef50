/*
 * Commands a 3D scene can run: view resets, snapshots, zooms, clearing selection and debug
 * actions.
 */
namespace Zentafen.IntrasisApp.Engine3D
{
    public enum SceneAction
    {
        ResetView,
        Snapshot,
        CustomSnapshot,
        ZoomFullExtent,
        ZoomToSelection,
        FixedZoomIn,
        FixedZoomOut,
        ClearSelectedFeatures,
        DebugLog,
        DebugPlus,
        DebugMinus
    }
}
