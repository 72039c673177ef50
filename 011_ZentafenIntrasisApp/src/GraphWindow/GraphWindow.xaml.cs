/*
 * Drives a graph view's mouse tools (zoom in, zoom out, pan, select) as a small state machine
 * spread over MouseDown, MouseMove and MouseUp on the zoom-and-pan control. _mouseMode holds the
 * tool picked from the toggle buttons. _currentMouseAction holds what the current left-button
 * gesture has become: a press can turn into a rectangle zoom, a rubber-band selection or a node
 * move once the pointer travels more than 10 units. Selection lives in each
 * GraphNodeViewModel.IsSelected and is read back through GraphWindowViewModel.SelectedNodes. The
 * viewport is centred on the root node once on load and again whenever the view model raises
 * RequestViewportReset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Zentafen.IntrasisApp.GraphWindow.ViewModels;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using Zentafen.UIBase.Components;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Vector = System.Windows.Vector;
using Cursor = System.Windows.Input.Cursor;

namespace Zentafen.IntrasisApp.GraphWindow
{
    /// <summary>
    /// Interaction logic for GraphWindow.xaml
    /// </summary>
    public partial class GraphWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Gesture in progress for the held left button; MouseUp and Escape during a node move put
        /// it back to None.
        /// </summary>
        private MouseActionMode _currentMouseAction = MouseActionMode.None;
        /// <summary>
        /// Tool chosen through the toggle buttons; only SetCurrentTool changes it, and it decides
        /// which gesture a left press starts.
        /// </summary>
        private MouseMode _mouseMode = MouseMode.None;
        /// <summary>
        /// Set when an already-selected node is pressed in Select mode; MouseUp deselects it if the
        /// press never became a drag, and its presence makes a drag a move rather than a rubber
        /// band.
        /// </summary>
        private GraphNodeViewModel _nodeToDeselectIfNotMoving;
        /// <summary>
        /// Press position in content coordinates, used as the fixed origin for panning, drag
        /// rectangles and node moves.
        /// </summary>
        private Point _origContentMouseDownPoint;
        /// <summary>
        /// Press position in the control's own coordinates, used only for the 10-unit drag
        /// threshold.
        /// </summary>
        private Point _origZoomAndPanControlMouseDownPoint;
        /// <summary>
        /// Part of the current move already added to the selected nodes; MouseMove measures total
        /// displacement from the press, and subtracting this leaves only the new step.
        /// </summary>
        private Vector _appliedVector;

        public GraphWindow()
        {
            // OnLoaded detaches itself, so this subscription fires once.
            Loaded += OnLoaded;
            InitializeComponent();
        }

        #region Mouse Logic

        private void FrameworkElement_OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // A right click on an unselected node makes it the only selection, or adds it when
            // Shift is held; a node that is already selected leaves the selection untouched.
            if (e.OriginalSource is FrameworkElement)
            {
                // if exiting node is not in current selection, set it up so it is the only node
                GraphNodeViewModel node = VisualSearch.FindFirstParentWithModelOfType<GraphNodeViewModel>(
                    Mouse.DirectlyOver as UIElement);
                if (node != null)
                {
                    // The Shift test is an equality check, so Shift combined with Ctrl or Alt
                    // counts as no Shift and clears the selection.
                    if (!node.IsSelected && Keyboard.Modifiers != ModifierKeys.Shift)
                    {
                        foreach (GraphNodeViewModel selectedNode in ((GraphWindowViewModel) DataContext).SelectedNodes)
                        {
                            selectedNode.IsSelected = false;
                        }
                    }

                    node.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// The DataContext cast assumes each node border is bound to a GraphNodeViewModel.
        /// </summary>
        private void NodeBorder_OnMouseEnter(object sender, MouseEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element == null)
            {
                return;
            }

            ((GraphNodeViewModel) element.DataContext).IsMouseOver = true;
        }

        private void NodeBorder_OnMouseLeave(object sender, MouseEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element == null)
            {
                return;
            }

            ((GraphNodeViewModel) element.DataContext).IsMouseOver = false;
        }

        /// <summary>
        /// Focus moves to the content before the button check, so any mouse button takes keyboard
        /// focus.
        /// </summary>
        private void zoomAndPanControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            content.Focus();
            Keyboard.Focus(content);

            // Only the left button starts a gesture; other buttons fall through unhandled.
            if (e.ChangedButton != MouseButton.Left)
            {
                return;
            }

            _origContentMouseDownPoint = e.GetPosition(content);
            _origZoomAndPanControlMouseDownPoint = e.GetPosition(_zoomAndPanControl);

            // Maps the tool to the gesture it starts. ZoomRect, DragSelect and SelectMove are
            // never set here; only MouseMove reaches them, after the pointer passes the drag
            // threshold.
            switch (_mouseMode)
            {
                case MouseMode.None:
                    _currentMouseAction = MouseActionMode.None;
                    break;

                case MouseMode.Pan:
                    _currentMouseAction = MouseActionMode.Pan;
                    SetCursor(MouseMode.Pan, true);
                    break;
                case MouseMode.ZoomIn:
                    _currentMouseAction = MouseActionMode.ZoomIn;
                    break;
                case MouseMode.ZoomOut:
                    _currentMouseAction = MouseActionMode.ZoomOut;
                    break;
                case MouseMode.Select:
                    _currentMouseAction = MouseActionMode.Select;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Cleared on every press so a node remembered by an earlier gesture is never
            // deselected by this one.
            _nodeToDeselectIfNotMoving = null;
            if (_currentMouseAction == MouseActionMode.Select)
            {
                // handle select target
                GraphNodeViewModel node = VisualSearch.FindFirstParentWithModelOfType<GraphNodeViewModel>(
                    Mouse.DirectlyOver as UIElement);
                if (node != null)
                {
                    // Without Shift, pressing an unselected node replaces the selection; with
                    // Shift, the node is added to it.
                    if (!node.IsSelected)
                    {
                        if (Keyboard.Modifiers != ModifierKeys.Shift)
                        {
                            foreach (GraphNodeViewModel selectedNode in ((GraphWindowViewModel) DataContext).SelectedNodes)
                            {
                                selectedNode.IsSelected = false;
                            }
                            
                        }
                        node.IsSelected = true;
                    }
                    else
                    {
                        // A selected node is not changed yet. A plain click deselects it on
                        // release, while a drag moves the whole selection.
                        _nodeToDeselectIfNotMoving = node;
                    }
                }
                else if (Keyboard.Modifiers != ModifierKeys.Shift)
                {
                    // Pressing empty space without Shift clears the selection; with Shift, it is
                    // kept as it is.
                    foreach (GraphNodeViewModel selectedNode1 in ((GraphWindowViewModel) DataContext).SelectedNodes)
                    {
                        selectedNode1.IsSelected = false;
                    }
                }
            }

            // Capture keeps MouseMove and MouseUp coming while the pointer leaves the control. A
            // None gesture is left unhandled so the event keeps routing.
            if (_currentMouseAction != MouseActionMode.None)
            {
                _zoomAndPanControl.CaptureMouse();
                e.Handled = true;
            }
        }

        private void zoomAndPanControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Releases with no gesture, or from another button, are ignored and keep any capture
            // as it was.
            if (e.ChangedButton != MouseButton.Left || _currentMouseAction == MouseActionMode.None)
            {
                return;
            }

            if (_currentMouseAction == MouseActionMode.ZoomIn)
            {
                // A press released without passing the drag threshold zooms by one fixed step.
                ZoomIn();
            }
            else if (_currentMouseAction == MouseActionMode.ZoomOut)
            {
                ZoomOut();
            }
            else if (_currentMouseAction == MouseActionMode.ZoomRect)
            {
                ApplyDragZoomRect();
            }
            else if (_currentMouseAction == MouseActionMode.Pan)
            {
                // Swaps the pressed pan cursor back to the idle one.
                SetCursor(MouseMode.Pan);
            }
            else if (_currentMouseAction == MouseActionMode.DragSelect)
            {
                ApplyDragSelectionRect();
            }
            else if (_currentMouseAction == MouseActionMode.Select)
            {
                if (_nodeToDeselectIfNotMoving != null)
                {
                    _nodeToDeselectIfNotMoving.IsSelected = false;
                    _nodeToDeselectIfNotMoving = null;
                }
            }
            else if (_currentMouseAction == MouseActionMode.SelectMove)
            {
                // The move is finished, so the applied amount resets for the next move and the
                // view model snaps the moved nodes.
                _appliedVector = new Vector(0, 0);
                var dataContext = DataContext as GraphWindowViewModel;
                dataContext.SnapSelectedNodes();
            }

            // Ends the capture taken in MouseDown, whatever the gesture was.
            _zoomAndPanControl.ReleaseMouseCapture();
            _currentMouseAction = MouseActionMode.None;

            e.Handled = true;
        }

        private void zoomAndPanControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves with the left button up never change a gesture.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            if (_currentMouseAction == MouseActionMode.Pan)
            {
                // The pan origin is never updated. Once the offset shifts, the content point under
                // the pointer comes back to the press point, so each move applies only the new
                // displacement.
                Vector contentOffset = e.GetPosition(content) - _origContentMouseDownPoint;
                _zoomAndPanControl.ContentOffsetX -= contentOffset.X;
                _zoomAndPanControl.ContentOffsetY -= contentOffset.Y;

                e.Handled = true;
            }
            else if (_currentMouseAction == MouseActionMode.ZoomIn || _currentMouseAction == MouseActionMode.ZoomOut 
                                                                   || _currentMouseAction == MouseActionMode.Select)
            {
                Vector dragDistance = e.GetPosition(_zoomAndPanControl) - _origZoomAndPanControlMouseDownPoint;
                // The threshold is more than 10 on either axis. For example, a drag of (6, 11)
                // crosses it and a drag of (10, 10) does not.
                if (Math.Abs(dragDistance.X) > 10 || Math.Abs(dragDistance.Y) > 10)
                {
                    // Select becomes SelectMove only if an already-selected node was pressed.
                    // Pressing an unselected node selects it, and dragging from it then starts a
                    // rubber band rather than a move. Either zoom tool becomes ZoomRect.
                    _currentMouseAction = _currentMouseAction == MouseActionMode.Select 
                        ? _nodeToDeselectIfNotMoving != null ? MouseActionMode.SelectMove : MouseActionMode.DragSelect
                        : MouseActionMode.ZoomRect;
                    Point curContentMousePoint = e.GetPosition(content);
                    if (_currentMouseAction != MouseActionMode.SelectMove)
                    {
                        // The rectangle is anchored at the press point, so a drag that starts
                        // after the threshold still covers the full area.
                        InitDragRect(_origContentMouseDownPoint, curContentMousePoint);
                    }
                }

                e.Handled = true;
            }
            else if (_currentMouseAction == MouseActionMode.ZoomRect || _currentMouseAction == MouseActionMode.DragSelect)
            {
                Point curContentMousePoint = e.GetPosition(content);
                SetDragRect(_origContentMouseDownPoint, curContentMousePoint);

                e.Handled = true;
            } else if (_currentMouseAction == MouseActionMode.SelectMove)
            {
                // Total displacement since the press, in content coordinates.
                Vector dragDistance = e.GetPosition(content) - _origContentMouseDownPoint;
                // Ctrl held on its own keeps the move on its dominant axis. A tie, such as (15,
                // 15), keeps the vertical part.
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    if (Math.Abs(dragDistance.X) > Math.Abs(dragDistance.Y))
                    {
                        dragDistance.Y = 0;
                    }
                    else
                    {
                        dragDistance.X = 0;
                    }
                }
                // Turns the total into a step. With a total of (30, 0) and (20, 0) already
                // applied, the nodes move (10, 0) and the applied amount becomes (30, 0). If Ctrl
                // then locks to (0, 40), the step is (-30, 40), which pulls the nodes back onto
                // the vertical axis.
                dragDistance -= _appliedVector;
                _appliedVector += dragDistance;
                var dataContext = (GraphWindowViewModel) DataContext;
                foreach (GraphNodeViewModel node in dataContext.SelectedNodes)
                {
                    node.Location.Value += dragDistance;
                }

                // Called after every step so the content area grows as nodes move.
                dataContext.AdjustContentSize();

                // Keyboard focus goes to the control so its KeyDown handler receives Escape during
                // the move.
                Keyboard.Focus(_zoomAndPanControl);
                e.Handled = true;
            }
        }

        private void zoomAndPanControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
            // Each wheel event zooms one fixed step, whatever the size of the delta. A zero delta
            // is still marked handled.
            if (e.Delta > 0)
            {
                ZoomIn();
            }
            else if (e.Delta < 0)
            {
                ZoomOut();
            }
        }

        #endregion

        #region Ribbon Event Handlers

        private void ZoomOut()
        {
            // A fixed step of 0.1 per call, for example 1.0 to 0.9; no bound is applied in this
            // method.
            _zoomAndPanControl.ContentScale -= 0.1;
        }

        private void ZoomIn()
        {
            _zoomAndPanControl.ContentScale += 0.1;
        }

        private void ZoomInButton_OnClick(object sender, RoutedEventArgs e)
        {
            SetCurrentTool(sender as ToggleButton, MouseMode.ZoomIn);
        }

        private void ZoomOutButton_OnClick(object sender, RoutedEventArgs e)
        {
            SetCurrentTool(sender as ToggleButton, MouseMode.ZoomOut);
        }

        private void PanButton_OnClick(object sender, RoutedEventArgs e)
        {
            SetCurrentTool(sender as ToggleButton, MouseMode.Pan);
        }

        private void SelectButton_OnClick(object sender, RoutedEventArgs e)
        {
            SetCurrentTool(sender as ToggleButton, MouseMode.Select);
        }

        /// <summary>
        /// Makes the four tool toggles behave like a radio group. Checking one unchecks the others
        /// and selects its mode; unchecking the active one goes back to None.
        /// </summary>
        private void SetCurrentTool(ToggleButton sender, MouseMode mode)
        {
            if (sender.IsChecked.GetValueOrDefault(false))
            {
                _zoomInButton.IsChecked = _zoomInButton.Equals(sender);
                _zoomOuButton.IsChecked = _zoomOuButton.Equals(sender);
                _panButton.IsChecked = _panButton.Equals(sender);
                _selectButton.IsChecked = _selectButton.Equals(sender);
                _mouseMode = mode;
            }
            else
            {
                _mouseMode = MouseMode.None;
            }

            SetCursor(_mouseMode);
        }

        private void FullExtentButton_OnClick(object sender, RoutedEventArgs e)
        {
            _zoomAndPanControl.ScaleToFit();
        }

        private void ResetZoomAndPanButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The reset button uses the same handler as the view model's reset request.
            OnRequestViewportReset(null, null);
        }

        #endregion

        #region Drag Rect Functions

        /// <summary>
        /// The rectangle is read back from the drag border's canvas position. The zoom direction
        /// comes from the tool, because the gesture is already ZoomRect by this point.
        /// </summary>
        private void ApplyDragZoomRect()
        {
            //Record the location and size of the rect for zoom
            double x = Canvas.GetLeft(_dragRectBorder);
            double y = Canvas.GetTop(_dragRectBorder);
            double width = _dragRectBorder.Width;
            double height = _dragRectBorder.Height;

            //When zooming in or out, focus the view on this rect.
            if (_mouseMode == MouseMode.ZoomIn)
            {
                _zoomAndPanControl.ZoomInTo(new Rect(x, y, width, height));
            }
            else if (_mouseMode == MouseMode.ZoomOut)
            {
                _zoomAndPanControl.ZoomOutTo(new Rect(x, y, width, height));
            }

            // Hides the rectangle shown by InitDragRect.
            _dragRectCanvas.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Selects the visible nodes that lie fully inside the drag rectangle. The rectangle is
        /// shifted by the view model's content offsets so it can be compared with node locations.
        /// Each node's box is MaxNodeWidth wide and NodeHeight tall, so a node that is only partly
        /// covered is not taken.
        /// </summary>
        private void ApplyDragSelectionRect()
        {
            GraphWindowViewModel graphCtrl = (GraphWindowViewModel) DataContext;
            double rectLeft = Canvas.GetLeft(_dragRectBorder) - graphCtrl.ContentOffsetX;
            double rectTop = Canvas.GetTop(_dragRectBorder) - graphCtrl.ContentOffsetY;
            double rectRight = rectLeft + _dragRectBorder.Width;
            double rectBottom = rectTop + _dragRectBorder.Height;

            List<GraphNodeViewModel> nodes = new List<GraphNodeViewModel>();
            foreach (object obj in _graphItemsControl.Items)
            {
                var node = obj as GraphNodeViewModel;
                if (node != null && node.IsVisible)
                {
                    if (node.Location.X >= rectLeft &&
                        (node.Location.X + GraphNodeViewModel.MaxNodeWidth) <= rectRight &&
                        node.Location.Y >= rectTop && (node.Location.Y + GraphConstants.NodeHeight) <= rectBottom)
                    {
                        nodes.Add(node);
                    }
                }
            }

            // Without Shift, the enclosed nodes replace the selection. With Shift, each enclosed
            // node is toggled, so already-selected ones become deselected.
            if (Keyboard.Modifiers != ModifierKeys.Shift)
            {
                foreach (GraphNodeViewModel node1 in ((GraphWindowViewModel) DataContext).SelectedNodes)
                {
                    if (!nodes.Contains(node1))
                    {
                        node1.IsSelected = false;
                    }
                }

                foreach (GraphNodeViewModel node in nodes)
                {
                    node.IsSelected = true;
                }
            }
            else
            {
                foreach (GraphNodeViewModel node in nodes)
                {
                    node.IsSelected = !node.IsSelected;
                }
            }

            _dragRectCanvas.Visibility = Visibility.Collapsed;
        }

        private void InitDragRect(Point pt1, Point pt2)
        {
            SetDragRect(pt1, pt2);
            // Positions the rectangle before showing it, so no stale rectangle flashes.
            _dragRectCanvas.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Turns two corners into a top-left corner and a size, whichever way the drag went. For
        /// pt1 (100, 50) and pt2 (40, 80), the result is x 40, width 60, y 50, height 30.
        /// </summary>
        private void SetDragRect(Point pt1, Point pt2)
        {
            double x, y, width, height;
            if (pt2.X < pt1.X)
            {
                x = pt2.X;
                width = pt1.X - pt2.X;
            }
            else
            {
                x = pt1.X;
                width = pt2.X - pt1.X;
            }

            if (pt2.Y < pt1.Y)
            {
                y = pt2.Y;
                height = pt1.Y - pt2.Y;
            }
            else
            {
                y = pt1.Y;
                height = pt2.Y - pt1.Y;
            }

            Canvas.SetLeft(_dragRectBorder, x);
            Canvas.SetTop(_dragRectBorder, y);
            _dragRectBorder.Width = width;
            _dragRectBorder.Height = height;
        }

        #endregion

        /// <summary>
        /// Loads a .cur file from the shared-resources pack for the tool; Pan has a separate cursor
        /// while the button is held. None and Select use the default cursor. A missing resource
        /// also gives the default cursor. An exception is passed to Kernel32.DebugLog, and the
        /// current cursor is kept.
        /// </summary>
        private void SetCursor(MouseMode mode, bool active = false)
        {
            string filename;
            switch (mode)
            {
                case MouseMode.None:
                case MouseMode.Select:
                    _zoomAndPanControl.Cursor = null;
                    return;
                case MouseMode.Pan:
                    filename = active ? "pan_down.cur" : "pan.cur";
                    break;
                case MouseMode.ZoomIn:
                    filename = "zoomin.cur";
                    break;
                case MouseMode.ZoomOut:
                    filename = "zoomout.cur";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("mode");
            }

            try
            {
                var resourceInfo =
                    Application.GetResourceStream(
                        new Uri("pack://application:,,,/Zentafen.SharedResources;component/Cursors/" + filename));
                if (resourceInfo == null)
                {
                    _zoomAndPanControl.Cursor = null;
                }
                else
                {
                    using (var sr = resourceInfo.Stream)
                    {
                        _zoomAndPanControl.Cursor = new Cursor(sr);
                    }
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        private void _zoomAndPanControl_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Escape ends a move and releases capture, but nodes stay where they were dragged and
            // are not snapped. A later MouseUp finds the gesture None and is ignored.
            if (_currentMouseAction == MouseActionMode.SelectMove)
            {
                if (e.Key == Key.Escape)
                {
                    this._currentMouseAction = MouseActionMode.None;
                    _appliedVector = new Vector(0, 0);
                    _zoomAndPanControl.ReleaseMouseCapture();
                }
            }
        }

        private void GraphWindow_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext == null)
            {
                return;
            }

            ((GraphWindowViewModel) DataContext).RequestViewportReset += OnRequestViewportReset;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            Loaded -= OnLoaded;
            var ctrl = DataContext as GraphWindowViewModel;
            if (ctrl != null)
            {

                // The view model receives the scroll viewer before the first centring.
                ctrl.Loaded(_scrollViewer);
            }

            OnRequestViewportReset(null, null);
        }

        /// <summary>
        /// Sets the scale to 1, then centres the root node. The offset is the root location plus
        /// the view model's content offset plus half a node, minus half the viewport. For a root at
        /// (500, 300), offsets (100, 100) and an 800x600 viewport: X = 500+100+40-400 = 240 and Y =
        /// 300+100+20-300 = 120.
        /// </summary>
        private void OnRequestViewportReset(object sender, EventArgs e)
        {
            _zoomAndPanControl.ContentScale = 1;
            _zoomAndPanControl.ContentOffsetX = 0;
            _zoomAndPanControl.ContentOffsetY = 0;

            var dc = DataContext as GraphWindowViewModel;

            if (dc != null)
            {
                Point p = dc.RootNode.Location.Value;
                _zoomAndPanControl.ContentOffsetX = p.X + dc.ContentOffsetX + (GraphConstants.MinNodeWidth / 2d) - _zoomAndPanControl.ContentViewportWidth/2;
                _zoomAndPanControl.ContentOffsetY = p.Y + dc.ContentOffsetY +
                                                    (GraphConstants.NodeHeight / 2) -
                                                    _zoomAndPanControl.ContentViewportHeight/2;
                
            }
            else
            {
                // With no view model, the whole extent is centred instead.
                _zoomAndPanControl.ContentOffsetX = (_zoomAndPanControl.ExtentWidth - (_zoomAndPanControl.ContentViewportWidth))/2;
                _zoomAndPanControl.ContentOffsetY = (_zoomAndPanControl.ExtentHeight - (_zoomAndPanControl.ContentViewportHeight))/2;
            }
        }
    }
}
