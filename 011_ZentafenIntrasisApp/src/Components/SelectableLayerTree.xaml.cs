/*
 * Touch or right-click a layer row to select and focus it first, so the row under the pointer is
 * the selected one. The handled flag keeps the press from reaching ordinary handlers further along
 * the route.
 */
using System.Windows;
using System.Windows.Input;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.Components
{
    public partial class SelectableLayerTree
    {
        public SelectableLayerTree()
        {
            InitializeComponent();
        }

        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseEventArgs e)
        {
            var item = VisualSearch.FindFirstParentOfType<System.Windows.Controls.TreeViewItem>(e.OriginalSource as DependencyObject);
            // No enclosing TreeViewItem means the press passes through unhandled.
            if (item == null)
                return;
            item.IsSelected = true;
            item.Focus();
            e.Handled = true;
        }

        private void TreeViewItem_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            var item = VisualSearch.FindFirstParentOfType<System.Windows.Controls.TreeViewItem>(e.OriginalSource as DependencyObject);
            if (item == null)
                return;
            item.IsSelected = true;
            item.Focus();
            e.Handled = true;
        }
    }
}
