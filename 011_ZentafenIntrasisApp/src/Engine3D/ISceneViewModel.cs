/*
 * Contract for a 3D scene view model. It exposes the scene tools, the view mode and sync flags,
 * and whether features are selected. It gets and sets the active tool and the perspective or
 * orthographic mode, and runs scene actions and predefined views.
 */
using Zentafen.IntrasisApp.Components.ViewModels;

namespace Zentafen.IntrasisApp.Engine3D
{
    public interface ISceneViewModel
    {
        IntrasisApp.Engine3D.SceneToolsContainer SceneToolsContainer { get; }
        bool ViewModeChecked { get; set; }
        bool Syncronize3DScene { get; set; }
        bool HaveSelectedFeatures { get; }

        SceneTool ActiveSceneTool { get; }

        SceneTool GetTool();
        SceneViewMode GetSceneViewMode();

        void SetTool(SceneTool sceneTool);

        void ExecuteSceneAction(SceneAction sceneAction);
        void SetPredefinedView(Predefined3DView predefined3DView);

        void SetSceneViewMode(SceneViewMode sceneViewMode);
    }
}
