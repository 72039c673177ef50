/*
 * Right mouse presses and touches on a tree row select and focus that row. Each handler finds the
 * TreeViewItem that holds the event's original source and marks the event handled, so ordinary
 * handlers further along its route never see it.
 */
using System.Windows;
using System.Windows.Input;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.Components
{
    public partial class MapLayerTree
    {
        public MapLayerTree()
        {
            InitializeComponent();
        }

        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseEventArgs e)
        {
            var item = VisualSearch.FindFirstParentOfType<System.Windows.Controls.TreeViewItem>(e.OriginalSource as DependencyObject);
            // If the press lands outside any TreeViewItem, the event is left unhandled and routes
            // on as normal.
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
