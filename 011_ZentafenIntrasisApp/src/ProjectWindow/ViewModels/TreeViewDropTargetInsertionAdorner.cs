/*
 * Draws the drag-and-drop insertion marker for the GIS table-of-contents tree: a line along the
 * target row with a filled triangle at each end, both pointing inward. OnRender finds the GISView
 * around the drop target and its GISViewTocControl. It then resolves the TreeViewItem containers
 * for the hovered and target GisTocItemViewModels and places the line from their layout, moving it
 * below a row when the drop goes after or into that row. It also rewrites dropInfo.InsertPosition
 * for group layers, so later readers of the drop info see the adjusted position.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using GongSolutions.Wpf.DragDrop;
using GongSolutions.Wpf.DragDrop.Utilities;
using Zentafen.IntrasisApp.ProjectWindow.Components;
using Zentafen.Map.Interfaces;
using Zentafen.SystemUtils;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    public class TreeViewDropTargetInsertionAdorner : DropTargetAdorner
    {
        /// <summary>
        /// Attached flag, false by default, read from the items control; when true, the items
        /// control itself is used when no container is found for the hovered item.
        /// </summary>
        public static readonly DependencyProperty ShowAlwaysDropTargetAdornerProperty =
            DependencyProperty.RegisterAttached("ShowAlwaysDropTargetAdorner",
                typeof(bool), typeof(System.Windows.DragDrop),
                new PropertyMetadata(false));

        private static readonly PathGeometry _triangle;

        /// <summary>
        /// The figure runs from its tip at (5,0) to (0,-5) and (0,5). DrawTriangle fills it with no
        /// pen, so it renders as a solid triangle pointing along +X, and freezing lets the single
        /// static instance be reused on every render.
        /// </summary>
        static TreeViewDropTargetInsertionAdorner()
        {
            var upperSegment = new LineSegment(new Point(0, -5), false);
            upperSegment.Freeze();
            var lowerSegment = new LineSegment(new Point(0, 5), false);
            lowerSegment.Freeze();

            var figure = new PathFigure { StartPoint = new Point(5, 0) };
            figure.Segments.Add(upperSegment);
            figure.Segments.Add(lowerSegment);
            figure.Freeze();

            _triangle = new PathGeometry();
            _triangle.Figures.Add(figure);
            _triangle.Freeze();
        }

        public TreeViewDropTargetInsertionAdorner(UIElement adornedElement, IDropInfo dropInfo)
            : base(adornedElement, dropInfo)
        {
        }

        [AttachedPropertyBrowsableForType(typeof(UIElement))]
        public static bool GetShowAlwaysDropTargetAdorner(DependencyObject element)
        {
            return (bool)element.GetValue(ShowAlwaysDropTargetAdornerProperty);
        }

		protected override void OnRender(DrawingContext drawingContext)
		{
		    var dropInfo = base.DropInfo;
		    
		    // Nothing is drawn unless the drop target sits inside a GISView that contains a
		    // GISViewTocControl.
		    var drawingHost = VisualSearch.FindFirstParentOfType<GISView>(dropInfo.VisualTarget);
		    var treeView = drawingHost != null ? VisualSearch.FindFirstChildOfType<GISViewTocControl>(drawingHost) : null;

		    if (treeView == null)
		    {
		        return;
		    }

		    ItemsControl itemsControl = treeView;

		    // If this is an Editor ancestor or the parent itself (i.e. for GridView) that's our items control
		    itemsControl = ItemsControl.ItemsControlFromItemContainer(dropInfo.VisualTargetItem)
		                   ?? itemsControl;

		    // The DataContext of VisualTargetItem must be a toc item; a null VisualTargetItem
		    // yields null here and stops rendering.
		    var tocItem = ((FrameworkElement) dropInfo.VisualTargetItem)?.DataContext as GisTocItemViewModel;
		    if (tocItem == null)
		    {
		        return;
		    }

		    // targetCount is 1 if the dragging item is the only node in the controller, and 2 if there are more.
		    // We can consider that it is dragging the last item, in case targetCount is 1.
		    var targetCount = itemsControl.Items.Count;

		    var targetIsLast = false;

		    var collection = dropInfo.TargetGroup;
		    var container = VisualSearch.FindFirstChildWithModel(treeView, tocItem);

		    var targetChildIndex = tocItem.Parent?.Children.IndexOf(tocItem) ?? -1;

		    // targetIsLast is true when the hovered item is the last child of its parent, e.g.
		    // index 2 in a group with ItemCount 3; an item without a parent has index -1, which
		    // matches only an empty group.
		    if (collection != null)
		    {
		        targetIsLast = targetChildIndex == collection.ItemCount - 1;
		    }

		    // toc items are always rendered, even if the ItemsControl is empty so we should render an Adorner
		    // on the last item in order to drag items at the beginning of the empty ItemsControl.
		    if (container == null && GetShowAlwaysDropTargetAdorner(itemsControl))
		    {
		        container = itemsControl;

		        Kernel32.DebugLog("showAlwaysDropTargetAdorner is True");
		    }

		    // Rendering needs a TreeViewItem whose DataContext is a toc item; anything else ends
		    // here.
		    var targetItem = container as TreeViewItem;
		    if (targetItem == null)
		    {
		        return;
		    }

		    var tocItem2 = targetItem.DataContext as GisTocItemViewModel;
		    if (tocItem2 == null)
		    {
		        return;
		    }

		    // update the dropInfo.InsertPosition because we have custom rendering for layers
		    var allowMoveToTopLayer = tocItem2.Name == "Layers" && (dropInfo.InsertPosition.HasFlag(RelativeInsertPosition.BeforeTargetItem) || dropInfo.InsertPosition == (RelativeInsertPosition.AfterTargetItem | RelativeInsertPosition.TargetItemCenter));

		    var targetItemTarget = (GisTocItemViewModel) dropInfo.TargetItem;
		    if (targetItemTarget == null)
		    {
		        Kernel32.DebugLog("OnRender() TargetItem is null");
		        return;
		    }
		    // A drop on the lower part of a group layer row (after plus center) becomes a drop
		    // into the group, and this is written back into the shared drop info.
		    if (targetItemTarget.NodeType == TocTreeItemNodeType.GroupLayer && dropInfo.InsertPosition == (RelativeInsertPosition.AfterTargetItem | RelativeInsertPosition.TargetItemCenter))
		    {
		        dropInfo.InsertPosition = RelativeInsertPosition.TargetItemCenter;
		    }
		    // The line is placed against the container of dropInfo.TargetItem, which can differ
		    // from the hovered container found above.
		    container = VisualSearch.FindFirstChildWithModel(treeView, targetItemTarget);

		    // allowMoveToTopLayer moves the line below the row instead of leaving it at the row
		    // top. It is already true for the Layers node when the position includes
		    // BeforeTargetItem or is after plus center, and it becomes true here for any plain
		    // after or center drop.
		    if (dropInfo.InsertPosition == RelativeInsertPosition.AfterTargetItem ||
		        dropInfo.InsertPosition == RelativeInsertPosition.TargetItemCenter)
		    {
		        allowMoveToTopLayer = true;
		    }

		    // rect starts as the target row's bounds in adorner coordinates; a drop into a group
		    // layer adds another 22 to indent past its checkbox and stack icon.
		    var rect = new Rect(container.TranslatePoint(new Point(), AdornedElement), container.RenderSize);

		    // don't forget the toggle button square
		    rect.X += 17;
		    if (targetItemTarget.NodeType == TocTreeItemNodeType.GroupLayer &&
		        dropInfo.InsertPosition == RelativeInsertPosition.TargetItemCenter)
		    {
		        // the visibility checkbox and group stack
		        rect.X += 22;
            }

            if (allowMoveToTopLayer)
            {
                // For the Layers node, unless the drop is after it, the Y offset is the height of
                // its last child's container rather than the Layers row's own height; if that
                // container is not found, the line stays at the row top.
                if (targetItemTarget.NodeType == TocTreeItemNodeType.Layers && dropInfo.InsertPosition != RelativeInsertPosition.AfterTargetItem)
                {
                    // because we want to render the line after the last child node
                    var lastChild = targetItemTarget.GetLastChildNode();

                    var lastChildContainer = VisualSearch.FindFirstChildWithModel(treeView, lastChild);
                    if (lastChildContainer != null)
                    {
                        rect.Y += lastChildContainer.RenderSize.Height;
                    }
                }
                else
                {
                    rect.Y += container.RenderSize.Height;
                }
            }
            var triangleRotation = 0d; // the line triangle by default is [|, to change this set to 90d gives [_

            // Maximum drawing positions parellel and perpendicular to the drawing surface; no not draw beyond this
            var cutoffRectParallelDrawing = 0d;
            var cutoffRectHorizontalDrawing = double.MaxValue;
            double cutoffRectVerticalDrawing = double.MaxValue;

            // Limit the drawing to the visible viewport of the scroll viewer
            if (dropInfo.TargetScrollViewer != null)
            {
                // A non-zero scrollable extent means the content overflows, so the line is capped
                // to the viewport in that direction; otherwise the caps stay at double.MaxValue.
                if (dropInfo.TargetScrollViewer.ScrollableWidth != 0)
                {
                    cutoffRectHorizontalDrawing = dropInfo.TargetScrollViewer.ViewportWidth;
                }

                if (dropInfo.TargetScrollViewer.ScrollableHeight != 0)
                {
                    cutoffRectVerticalDrawing = dropInfo.TargetScrollViewer.ViewportHeight;
                }
            }

            Point lineStart;
            Point lineEnd;

            // Vertical lists get a horizontal line at rect.Y; with rotation 0 the start triangle
            // points right and the end one, turned 180 degrees, points left.
            if (dropInfo.VisualTargetOrientation == Orientation.Vertical)
            {
                //Correct for full row multi-column lists horizontal line segment
                if (dropInfo.InsertIndex == targetCount || targetIsLast)
                {
                    if ((itemsControl as ListView)?.View is GridView)
                    {
                        var header =
                            itemsControl.GetVisualDescendent<GridViewHeaderRowPresenter>();
                        if (header != null)
                        {
                            rect.Y += header.RenderSize.Height;
                        }
                    }
                    else if (itemsControl is DataGrid)
                    {
                        var header =
                            itemsControl.GetVisualDescendent<DataGridColumnHeadersPresenter>();
                        if (header != null)
                        {
                            rect.Y += header.RenderSize.Height;
                        }
                    }
                }

                // Cap line width
                var lineWidth = System.Math.Min(rect.Right, cutoffRectHorizontalDrawing);
                // Example: a row at X 0 and width 200 becomes rect X 17 and Right 217; with a
                // 150-wide viewport the line runs from X 17 to X 150, and a negative X is clamped
                // to 0.
                var lineStartX = rect.X < 0 ? 0 : rect.X;

                lineStart = new Point(lineStartX, rect.Y);
                lineEnd = new Point(lineWidth, rect.Y);
            }
            else
            {
                // Horizontal lists get a vertical line at rect.X; at the end index it moves to the
                // container's right edge, or by just the pen thickness when the list is empty.
                if (dropInfo.InsertIndex == targetCount)
                {
                    if (targetCount > 0)
                    {
                        rect.X += container.RenderSize.Width;
                    }
                    else
                    {
                        rect.X += Pen.Thickness;
                    }
                }

                // Cap line height
                var yStart = rect.Y < 0 ? 0 : rect.Y;
                var yEnd = System.Math.Min(rect.Bottom, cutoffRectVerticalDrawing);

                lineStart = new Point(rect.X, yStart);
                lineEnd = new Point(rect.X, yEnd);

                // With 90 degrees the start triangle points down and the end one, at 270, points
                // up, both toward the line.
                triangleRotation = 90d;
            }

            var pen = Pen;
            drawingContext.DrawLine(pen, lineStart, lineEnd);

            DrawTriangle(drawingContext, lineStart, triangleRotation);
            DrawTriangle(drawingContext, lineEnd, 180d + triangleRotation);
        }

        /// <summary>
        /// Walks up the Parent chain and returns the first non-null Layer, or null if no ancestor
        /// has one.
        /// </summary>
        private static ILayer GetParentLayer(GisTocItemViewModel tocItem)
        {
            if (tocItem.Layer != null)
            {
                return tocItem.Layer;
            }
            return tocItem.Parent != null ? GetParentLayer(tocItem.Parent) : null;
        }

        /// <summary>
        /// Translates to the line end and then rotates, so the tip at (5,0) points along the
        /// rotated axis from that point; the two Pops undo both transforms in reverse order.
        /// </summary>
        private void DrawTriangle(DrawingContext drawingContext, Point origin, double rotation)
        {
            drawingContext.PushTransform(new TranslateTransform(origin.X, origin.Y));
            drawingContext.PushTransform(new RotateTransform(rotation));

            drawingContext.DrawGeometry(Pen.Brush, null, _triangle);

            drawingContext.Pop();
            drawingContext.Pop();
        }
    }
}
