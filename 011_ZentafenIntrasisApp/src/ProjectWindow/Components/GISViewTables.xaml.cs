/*
 * Makes a right-click or touch-down in the tree select and focus the TreeViewItem under the
 * pointer. It finds that item by walking up the visual tree from the event's original source, and
 * never touches the view model.
 */
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.UIBase;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.ProjectWindow.Components
{
    /// <summary>
    /// Interaction logic for GISViewTables.xaml
    /// </summary>
    public partial class GISViewTables : System.Windows.Controls.UserControl
    {
        public GISViewTables()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Runs in the tunnelling phase, before the item sees the press. The event is marked
        /// handled only once an item has been selected; a hit outside every item leaves the event
        /// untouched.
        /// </summary>
        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseEventArgs e)
        {
            TreeViewItem? item = VisualUpwardSearch(e.OriginalSource as System.Windows.DependencyObject);
            if (item is null)
                return;

            item.IsSelected = true; 

            item.Focus();
            e.Handled = true;
        }
        private void TreeViewItem_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            TreeViewItem? item = VisualUpwardSearch(e.OriginalSource as System.Windows.DependencyObject);
            if (item is null)
                return;

            item.IsSelected = true;

            item.Focus();
            e.Handled = true;
        }
        /// <summary>
        /// Returns source itself if it is a TreeViewItem, otherwise its nearest TreeViewItem
        /// ancestor. It returns null when source is null or the top of the tree is reached without
        /// finding one.
        /// </summary>
        static TreeViewItem? VisualUpwardSearch(System.Windows.DependencyObject? source)
        {
            while (source != null && source is not TreeViewItem)
                source = System.Windows.Media.VisualTreeHelper.GetParent(source);

            return source as TreeViewItem;
        }
    }
}
