/*
 * Exposes an ISceneViewModel to the tool UI as a bindable view model. Tool, view mode, predefined
 * view and scene action calls, and the two toggle properties, pass straight to the wrapped scene
 * view model and keep no state of their own. Only HaveSelectedFeatures has its change notification
 * relayed, and only when the scene view model is itself a BaseViewModel whose PropertyChanged can
 * be subscribed to.
 */
using Zentafen.UIBase;
using System.ComponentModel;
using Zentafen.IntrasisApp.Components.ViewModels;

namespace Zentafen.IntrasisApp.Engine3D
{
    public class SceneToolsContainer : BaseViewModel
    {
        public SceneToolsContainer(ISceneViewModel sceneViewModel)
        {
            SceneViewModel = sceneViewModel;
            // For any other ISceneViewModel no relay is set up, so bindings to
            // HaveSelectedFeatures are never told to refresh.
            if (sceneViewModel is BaseViewModel baseSceneViewModel) baseSceneViewModel.PropertyChanged += SceneViewModel_OnPropertyChanged;
        }

        private void SceneViewModel_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == HaveSelectedFeaturesProperty)
            {
                OnPropertyChanged(HaveSelectedFeaturesProperty);
            }
        }

        public ISceneViewModel SceneViewModel { get; }

        public bool HaveSelectedFeatures => SceneViewModel.HaveSelectedFeatures;
        public bool ViewModeChecked { get => SceneViewModel.ViewModeChecked; set => SceneViewModel.ViewModeChecked = value; }
        public bool Syncronize3DScene { get => SceneViewModel.Syncronize3DScene; set => SceneViewModel.Syncronize3DScene = value; }

        public void SetSceneTool(SceneTool sceneTool)
        {
            SceneViewModel.SetTool(sceneTool);
        }

        public SceneTool GetSceneTool()
        {
            return SceneViewModel.GetTool();
        }

        public SceneViewMode GetSceneViewMode()
        {
            return SceneViewModel.GetSceneViewMode();
        }

        public void Execute(SceneAction sceneAction)
        {
            SceneViewModel.ExecuteSceneAction(sceneAction);
        }

        public void SetPredefinedView(Predefined3DView predefined3DView)
        {
            SceneViewModel.SetPredefinedView(predefined3DView);
        }

        public void SetSceneViewMode(SceneViewMode sceneViewMode)
        {
            SceneViewModel.SetSceneViewMode(sceneViewMode);
        }

        /// <summary>
        /// Compared with the property names the scene view model raises, so the wrapped model must
        /// name its property HaveSelectedFeatures as well.
        /// </summary>
        public static string HaveSelectedFeaturesProperty => nameof(HaveSelectedFeatures);
    }
}
