/*
 * Gives the scene-layer tree the same right-click and touch select-and-focus behaviour, finding
 * the item with VisualSearch.FindFirstParentOfType, and passes a double-clicked node to the view
 * model's LayerNodeDoubleClick. For that call to happen, the control's DataContext must be a
 * GisViewSceneLayersViewModel and the item's must be a SceneLayerTreeItemViewModel; otherwise a
 * double-click does nothing.
 */
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.UIBase;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.ProjectWindow.Components
{
    /// <summary>
    /// Interaction logic for GisViewSceneLayers.xaml
    /// </summary>
    public partial class GisViewSceneLayers : System.Windows.Controls.UserControl
    {
        public GisViewSceneLayers()
        {
            this.InitializeComponent();
        }
        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseEventArgs e)
        {
            TreeViewItem? item = VisualSearch.FindFirstParentOfType<TreeViewItem>(e.OriginalSource as System.Windows.DependencyObject);
            if (item is null)
                return;

            item.IsSelected = true;

            item.Focus();
            e.Handled = true;
        }

        /// <summary>
        /// The IsSelected test means that if several TreeViewItems receive the same double-click,
        /// only the one that is selected goes on.
        /// </summary>
        private void TreeViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is not TreeViewItem item || !item.IsSelected)
                return;

            //double-click=execute the node
            SceneLayerTreeItemViewModel? node = VisualSearch.FindFirstParentOfType<TreeViewItem>(e.OriginalSource as System.Windows.DependencyObject)?.DataContext as SceneLayerTreeItemViewModel;
            GisViewSceneLayersViewModel? viewModel = base.DataContext as GisViewSceneLayersViewModel;
            // The node is taken from the item found from the original source, not from sender. If
            // either cast failed, LayerNodeDoubleClick is not called.
            if (node is not null && viewModel is not null)
                viewModel.LayerNodeDoubleClick(node);
        }
        private void TreeViewItem_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            TreeViewItem? item = VisualSearch.FindFirstParentOfType<TreeViewItem>(e.OriginalSource as System.Windows.DependencyObject);
            if (item is null)
                return;

            item.IsSelected = true;

            item.Focus();
            e.Handled = true;
        }
    }
}
