/*
 * Right mouse presses and touches select and focus the row under them, as in the other trees. A
 * double-click on the selected row of an object node runs the view model's browse command for that
 * node's source object.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Zentafen.UIBase;
using Zentafen.IntrasisApp.Components.ViewModels;

namespace Zentafen.IntrasisApp.Components
{
    public partial class ObjectTree
    {
        public ObjectTree()
        {
            InitializeComponent();
        }

        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseEventArgs e)
        {
            var item = VisualSearch.FindFirstParentOfType<System.Windows.Controls.TreeViewItem>(e.OriginalSource as DependencyObject);
            if (item == null)
                return;
            item.IsSelected = true;
            item.Focus();
            e.Handled = true;
        }

        private void OnItemMouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only a double-click on a row that is already selected goes on, so the row and
            // SelectedItem agree.
            if (!(sender is TreeViewItem) || !((TreeViewItem)sender).IsSelected)
                return;
            if (SelectedItem == null)
                return;
            // This compares the runtime type's simple name, so a view model derived from
            // ObjectTreeItemViewModel stops here.
            if (SelectedItem.GetType().Name != "ObjectTreeItemViewModel")
                return;
            var item = (ObjectTreeItemViewModel)SelectedItem;
            // Nodes of any other node type are ignored, and the command receives the item's source
            // object, not the view model.
            if (item.NodeType == TreeItemNodeType.ObjectNode)
            {
                ((ObjectTreeViewModel)DataContext).BrowseObjectCommand.Execute(item.GetSourceObject());
            }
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
