using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GongSolutions.Wpf.DragDrop;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.ProjectWindow.Components
{
    /// <summary>
    /// The table of contents of a GIS view: the layer tree of its GISViewTocViewModel, with each
    /// node's context menu. Layers are moved by drag and drop: the view model is the drag source
    /// and the drop target, and takes the drag and drop infos built here from the mouse.
    /// </summary>
    public partial class GISViewTocControl : TreeView
    {
        private Point _dragStart;
        private DragInfo _dragInfo;

        public GISViewTocControl()
        {
            InitializeComponent();
        }

        private GISViewTocViewModel TocViewModel => DataContext as GISViewTocViewModel;

        /// <summary>
        /// Right-click selects the node under the pointer first, so its menu acts on that node.
        /// </summary>
        private void TreeViewItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var item = VisualSearch.FindFirstParentOfType<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (item == null)
                return;
            item.IsSelected = true;
            item.Focus();
            e.Handled = true;
        }

        private void TreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _dragStart = e.GetPosition(this);
        }

        /// <summary>
        /// A press on a node that moves farther than the system's drag distance starts a drag of
        /// that node, when the GIS view lets the table of contents drag and the view model takes it.
        /// </summary>
        private void TreeView_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed || _dragInfo != null || TocViewModel?.GISViewViewModel.IsIsDragSourceEnabled != true)
                return;
            var distance = e.GetPosition(this) - _dragStart;
            if (Math.Abs(distance.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(distance.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;
            var item = VisualSearch.FindFirstParentOfType<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (item == null)
                return;

            var toc = TocViewModel;
            _dragInfo = new DragInfo(item.DataContext);
            try
            {
                if (!toc.CanStartDrag(_dragInfo))
                    return;
                toc.StartDrag(_dragInfo);
                if (_dragInfo.Data == null)
                    return;
                var effects = System.Windows.DragDrop.DoDragDrop(item, _dragInfo.Data, _dragInfo.Effects);
                toc.DragDropOperationFinished(effects, _dragInfo);
            }
            catch (Exception exception) when (toc.TryCatchOccurredException(exception))
            {
            }
            finally
            {
                _dragInfo = null;
            }
        }

        private void TreeView_DragEnter(object sender, DragEventArgs e)
        {
            var dropInfo = MakeDropInfo(e);
            TocViewModel?.DragEnter(dropInfo);
            e.Effects = dropInfo.Effects;
            e.Handled = true;
        }

        private void TreeView_DragOver(object sender, DragEventArgs e)
        {
            var dropInfo = MakeDropInfo(e);
            TocViewModel?.DragOver(dropInfo);
            e.Effects = dropInfo.Effects;
            e.Handled = true;
        }

        /// <summary>
        /// The drop goes where the view model's drag-over put it (it may move the target to a
        /// group or after the last layer); a place it refused takes nothing.
        /// </summary>
        private void TreeView_Drop(object sender, DragEventArgs e)
        {
            var toc = TocViewModel;
            e.Handled = true;
            if (toc == null)
                return;
            var dropInfo = MakeDropInfo(e);
            toc.DragOver(dropInfo);
            if (dropInfo.Effects != DragDropEffects.None)
                toc.Drop(dropInfo);
        }

        /// <summary>
        /// The node under the pointer is the target: its upper quarter drops before it, its lower
        /// quarter after it and the rest into it.
        /// </summary>
        private DropInfo MakeDropInfo(DragEventArgs e)
        {
            var dropInfo = new DropInfo(this, e, _dragInfo, EventType.Bubbled);
            var item = VisualSearch.FindFirstParentOfType<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (item == null)
                return dropInfo;

            dropInfo.SetTargetItem(item.DataContext, item);
            var header = item.Template.FindName("PART_Header", item) as FrameworkElement ?? item;
            var y = header.ActualHeight > 0 ? e.GetPosition(header).Y / header.ActualHeight : 0.5;
            dropInfo.InsertPosition = y < 0.25 ? RelativeInsertPosition.BeforeTargetItem
                : y > 0.75 ? RelativeInsertPosition.AfterTargetItem
                : RelativeInsertPosition.TargetItemCenter;
            var parent = ItemsControl.ItemsControlFromItemContainer(item);
            var index = parent?.ItemContainerGenerator.IndexFromContainer(item) ?? -1;
            dropInfo.InsertIndex = dropInfo.InsertPosition == RelativeInsertPosition.AfterTargetItem ? index + 1 : index;
            return dropInfo;
        }
    }
}
