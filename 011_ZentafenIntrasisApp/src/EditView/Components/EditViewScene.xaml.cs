/*
 * Hosts a Chromium browser for a 3D scene. Construction sets up 3D support on the control's
 * dispatcher, builds the markup and binds a BoundApp to this control and the browser. On load, the
 * scene view model receives that BoundApp, its own Id and the browser.
 */
using System.Windows;
using System.Windows.Controls;
using CefSharp.Wpf.Experimental;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.IntrasisApp.Engine3D;


namespace Zentafen.IntrasisApp.EditView.Components;

/// <summary>
/// Interaction logic for EditViewScene.xaml
/// </summary>
public partial class EditViewScene : UserControl
{
    #region Constructors

    public EditViewScene()
    {
        App.Initialize3D(Dispatcher);
        InitializeComponent();
        _boundApp = new BoundApp();
        _boundApp.Init(this, ChromiumBrowser, null);
    }

    #endregion

    #region Data

    private readonly BoundApp _boundApp;

    #endregion

    #region Events

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        var sceneViewModel = DataContext as EditViewSceneViewModel;
        // A DataContext of any other type leaves the scene view model uninitialized.
        sceneViewModel?.Init(_boundApp, sceneViewModel.Id, ChromiumBrowser);
    }

    #endregion

}
