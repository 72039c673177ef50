/*
 * Selects and focuses the TreeViewItem under a right-click or touch-down in the selectable-layers
 * tree, so that it is the selected item before any later handling. Neither handler reads or
 * changes the DataContext.
 */
using Zentafen.UIBase;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.ProjectWindow.Components
{
    /// <summary>
    /// Interaction logic for GisViewSelectableLayersControl.xaml
    /// </summary>
    public partial class GisViewSelectableLayersControl : System.Windows.Controls.UserControl
    {
        public GisViewSelectableLayersControl()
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
        /// Touch is handled the same way as right-click. If the touched element has no TreeViewItem
        /// found above it, the event stays unhandled.
        /// </summary>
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
