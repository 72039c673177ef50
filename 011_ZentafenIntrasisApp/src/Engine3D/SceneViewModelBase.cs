/*
 * Keeps the scene's tool and view mode here and forwards each change to the browser scene through
 * the bound app, as an object with eventType and data. Property changes are raised so the bound UI
 * updates, and EditViewViewModel passes ActiveSceneTool changes on as its own. Until Init supplies
 * a BoundApp, Send does nothing, and the base Init does not resend earlier state. Enum values are
 * sent as their names.
 */
using System;
using System.Windows.Input;
using CefSharp.Wpf;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.IntrasisApp.Docking;
using Zentafen.Translations;

namespace Zentafen.IntrasisApp.Engine3D
{
    /// <summary>
    /// What the 3D scene documents share: their bound app, the active tool, the view mode and the
    /// scene actions, all passed on to the scene as messages.
    /// </summary>
    public abstract class SceneViewModelBase : DocumentViewModel, ISceneViewModel
    {
        private SceneViewMode _sceneViewMode;
        private bool _haveSelectedFeatures;

        protected SceneViewModelBase(ICommand closeCommand)
            : base(Strings._3DScene, closeCommand, ImageCacheMgr.GetImage("Color3DCube16"))
        {
            // A fresh Id for each instance; GisView3DScene passes it back into Init.
            Id = Guid.NewGuid();
            SceneToolsContainer = new SceneToolsContainer(this);
        }

        public static string ActiveSceneToolProperty => nameof(ActiveSceneTool);

        public Guid Id { get; }
        public BoundApp BoundApp { get; private set; }
        public SceneToolsContainer SceneToolsContainer { get; }
        public SceneTool ActiveSceneTool { get; private set; }
        public bool Syncronize3DScene { get; set; }

        public bool ViewModeChecked
        {
            get => _sceneViewMode == SceneViewMode.Orthographic;
            // Checked means Orthographic and unchecked means Perspective; both go through
            // SetSceneViewMode, so the scene is told too.
            set => SetSceneViewMode(value ? SceneViewMode.Orthographic : SceneViewMode.Perspective);
        }

        public bool HaveSelectedFeatures
        {
            get => _haveSelectedFeatures;
            protected set
            {
                _haveSelectedFeatures = value;
                // Raises the change under SceneToolsContainer's property name, not this property's
                // own, and does so even when the value is the same.
                OnPropertyChanged(SceneToolsContainer.HaveSelectedFeaturesProperty);
            }
        }

        /// <summary>Takes the bound app of the scene's view once its browser is there.</summary>
        public virtual void Init(BoundApp boundApp, Guid id, ChromiumWebBrowser browser)
        {
            BoundApp = boundApp;
        }

        protected void Send(string eventType, object data = null)
        {
            BoundApp?.Send(new { eventType, data });
        }

        public SceneTool GetTool() => ActiveSceneTool;

        public SceneViewMode GetSceneViewMode() => _sceneViewMode;

        public void SetTool(SceneTool sceneTool)
        {
            // The tool is stored and the change raised even when the message is dropped because no
            // BoundApp is set yet.
            ActiveSceneTool = sceneTool;
            Send("setTool", sceneTool.ToString());
            OnPropertyChanged(ActiveSceneToolProperty);
        }

        public void ExecuteSceneAction(SceneAction sceneAction)
        {
            // Clearing resets the flag here before the message is sent, without waiting for the
            // scene to report it.
            if (sceneAction == SceneAction.ClearSelectedFeatures)
            {
                HaveSelectedFeatures = false;
            }
            Send("sceneAction", sceneAction.ToString());
        }

        public void SetPredefinedView(Predefined3DView predefined3DView)
        {
            Send("setView", predefined3DView.ToString());
        }

        public void SetSceneViewMode(SceneViewMode sceneViewMode)
        {
            _sceneViewMode = sceneViewMode;
            Send("setViewMode", sceneViewMode.ToString());
            OnPropertyChanged(nameof(ViewModeChecked));
        }
    }
}
