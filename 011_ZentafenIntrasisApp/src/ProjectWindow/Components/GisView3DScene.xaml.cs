using System.Windows;
using System.Windows.Controls;
using Zentafen.IntrasisApp.Engine3D;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.Components;

/// <summary>
/// The 3D scene of a GIS view: the browser that runs the scene, tied to the view's scene view
/// model once it is shown.
/// </summary>
public partial class GisView3DScene : UserControl
{
    private readonly BoundApp _boundApp = new();

    public GisView3DScene()
    {
        // The browser's set-up runs before InitializeComponent creates the browser.
        App.Initialize3D(Dispatcher);
        InitializeComponent();
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        // Loaded comes again when the document is shown again; the scene keeps its first app.
        if (DataContext is not GisView3DSceneViewModel sceneViewModel || sceneViewModel.BoundApp != null)
        {
            return;
        }

        _boundApp.Init(this, ChromiumBrowser, sceneViewModel.GisViewContent);
        sceneViewModel.Init(_boundApp, sceneViewModel.Id, ChromiumBrowser);
    }
}
