/*
 * Hosts the import wizard's 3D scene inside a Chromium browser control. The constructor prepares
 * 3D on this control's dispatcher, builds the XAML and binds a BoundApp to the browser. On load,
 * that binding is handed to the scene view model.
 */
using Zentafen.IntrasisApp.Engine3D;
using Zentafen.IntrasisApp.Wizards.Import.ViewModels.EditView;
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Import.Components.EditView
{
    public partial class ImportEditViewScene : UserControl
    {
        private readonly BoundApp _boundApp;

        public ImportEditViewScene() {
            App.Initialize3D(Dispatcher);
            InitializeComponent();
            _boundApp = new BoundApp();
            _boundApp.Init(this, ChromiumBrowser);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            // If the data context is not a scene view model, dc is null and Init is skipped;
            // otherwise the view model's own Id is passed back to it.
            var dc = DataContext as ImportEditViewSceneViewModel;
            dc?.Init(_boundApp, dc.Id, ChromiumBrowser);
        }
    }
}
