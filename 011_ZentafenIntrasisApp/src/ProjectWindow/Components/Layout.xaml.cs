/*
 * Turns mouse input on a page-layout canvas into view-model actions according to the active map
 * tool. SetViewModel subscribes to the toolbar's tool-change event so that SetCursor can swap the
 * override cursor. The mouse handlers then route each press to selection, rotation, pan,
 * zoom-to-area or text placement. Pan and zoom-to-area work in two steps: button-down records an
 * origin and attaches an extra MouseMove handler, and StopMouseMoveEvents detaches it on button-up
 * or when the mouse leaves. Rotation and text points are converted to layout coordinates by
 * subtracting the canvas offset (CanvasPosXCurrent/YCurrent) and dividing by Scale. Handlers use
 * _vm without a null check, so DataContext must already be a LayoutViewModel when input arrives.
 */
using Zentafen.IntrasisApp.ProjectWindow.Components.LayoutViewCommands;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;
using Zentafen.Map.Commands;
using Zentafen.SystemUtils;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Interfaces;
using SysForms = System.Windows.Forms;

namespace Zentafen.IntrasisApp.ProjectWindow.Components
{
    public partial class Layout : UserControl
    {
        /// <summary>
        /// Resolved by name in Initialize; every mouse position in this class is read relative to
        /// it, and it stays null if LayoutCanvas is missing or is not a Canvas.
        /// </summary>
        public Canvas Canvas { get; private set; }
        private LayoutViewModel _vm;
        /// <summary>
        /// Anchor of the current drag: the last pointer point during a pan, or the fixed corner of
        /// a zoom selection box.
        /// </summary>
        private Point _originMouseDownPoint;
        private Point _currentMousePoint;
        /// <summary>
        /// True while the pointer is over ZoomViewbox; it decides which element the context-menu
        /// position is measured from.
        /// </summary>
        private bool _zoomViewBoxGotFocus;
        /// <summary>
        /// True while the pointer is over the toolbar; it stops cursor updates so the toolbar keeps
        /// the default cursor.
        /// </summary>
        private bool _layoutToolbarGotFocus;
        /// <summary>
        /// Cursors are loaded once in Initialize and assigned to Mouse.OverrideCursor, which
        /// overrides the cursor for the whole application until it is set back to null.
        /// </summary>
        private Cursor _zoomInCursor;
        private Cursor _panCursor;
        private Cursor _panDownCursor;
        private Cursor _crossCursor;
        private Cursor _rotateCursor;

        public Layout()
        {
            InitializeComponent();
            
            // Must come after InitializeComponent, because it looks up LayoutCanvas and
            // LayToolbar, which the XAML creates.
            Initialize();

            // _vm is set only through this event, so the handlers attached below rely on it having
            // fired first.
            DataContextChanged += SetViewModel;
            MouseLeftButtonDown += MouseLeftButtonDownAction;
            MouseLeftButtonUp += Layout_MouseLeftButtonUp;
            MouseMove += Layout_MouseMove;
            MouseEnter += Layout_MouseEnter;
            MouseLeave += Layout_MouseLeave;
            MouseRightButtonDown += Layout_MouseRightButtonDown;
            MouseRightButtonUp += Layout_MouseRightButtonUp;
        }

        /// <summary>
        /// MouseLeave clears the override, so re-entering reapplies the tool's cursor, except while
        /// the pointer is over the toolbar.
        /// </summary>
        private void Layout_MouseEnter(object sender, MouseEventArgs e)
        {
            if (_layoutToolbarGotFocus)
            {
                return;
            }
            SetCursor(_vm.LayoutToolbarViewModel.CurrentMapTool);
        }

        private void Layout_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving ends any pan or zoom drag but passes zoomToArea false, so a half-drawn
            // selection box is discarded instead of being zoomed to.
            StopMouseMoveEvents(zoomToArea: false);
            Mouse.OverrideCursor = null;
        }

        private void Layout_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            _vm.MouseRightButtonIsDown = true;
        }

        private void Layout_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            _vm.MouseRightButtonIsDown = false;
        }

        private void Layout_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_vm == null)
            {
                throw new ApplicationException("Failed to cast DataContext to LayoutViewModel!");
            }
            //Directional keypress events does not work anymore
            this.Focus();

            // Loaded can fire again when the control is re-added to the visual tree, and the view
            // model's Initialized flag keeps the setup below from repeating.
            if (_vm.Initialized)
            {
                return;
            }
            
            _vm.ZoomToWholePageCommand.Execute(null);

            // Initialize content
            _vm.InitializeContent();

            // Set map to map composer
            _vm.SetGisMap();

            // Fill the legends from the map, as a loaded template does
            _vm.LoadAllLegends();
        }

        private void Initialize()
        {
            Canvas = FindName("LayoutCanvas") as Canvas;

            // Each .cur resource is loaded as a WinForms cursor and converted, because
            // Mouse.OverrideCursor takes a WPF Cursor.
            SysForms.Cursor zoominCursor = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/zoomIn.cur");
            _zoomInCursor = ImageUtils.ToWpfCursor(zoominCursor);

            SysForms.Cursor panCursor = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/pan.cur");
            _panCursor = ImageUtils.ToWpfCursor(panCursor);

            SysForms.Cursor panDownCursor = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/pan_down.cur");
            _panDownCursor = ImageUtils.ToWpfCursor(panDownCursor);

            SysForms.Cursor rotateCursor = ImageUtils.LoadCursorFromResource("pack://application:,,,/Zentafen.SharedResources;component/Cursors/RotateCursor32.cur");
            _rotateCursor = ImageUtils.ToWpfCursor(rotateCursor);

            _crossCursor = Cursors.Cross;

            // Toolbar enter and leave only toggle _layoutToolbarGotFocus and clear the override,
            // so the toolbar shows the default cursor even while Pan or ZoomIn is active.
            LayToolbar.MouseEnter += LayToolbar_MouseEnter;
            LayToolbar.MouseLeave += LayToolbar_MouseLeave;
        }

        private void LayToolbar_MouseEnter(object sender, MouseEventArgs e)
        {
            _layoutToolbarGotFocus = true;
            Mouse.OverrideCursor = null;
        }

        private void LayToolbar_MouseLeave(object sender, MouseEventArgs e)
        {
            _layoutToolbarGotFocus = false;
            Mouse.OverrideCursor = null;
        }

        private void SetViewModel(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext is LayoutViewModel viewModel)
            {
                if (_vm != null)
                {
                    _vm.LayoutToolbarViewModel.MapToolChanged -= MapToolsContainer_MapToolChanged;
                }
                _vm = viewModel;

                // Subscribes to the new view model after removing the subscription on the previous one;
                // a DataContext that is not a LayoutViewModel leaves the current _vm in place.
                _vm.LayoutToolbarViewModel.MapToolChanged += MapToolsContainer_MapToolChanged;
            }
        }

        /// <summary>
        /// Updates the cursor as soon as the toolbar switches tools, without waiting for the next
        /// mouse move.
        /// </summary>
        private void MapToolsContainer_MapToolChanged(object? sender, MapTool e)
        {
            SetCursor(e);
        }

        /// <summary>
        /// Tools from NewMarker through NewText in the container own the cursor, so nothing
        /// is set for them. Tools not listed in the switch leave the current override unchanged.
        /// </summary>
        private void SetCursor(MapTool mapTool)
        {
            // The guard reads MapToolsContainer's current tool, not the mapTool argument, so an
            // active element-creation tool there blocks every cursor change whatever tool is
            // passed in.
            if (_vm.MapToolsContainer.CurrentMapTool is >= MapTool.NewMarker and <= MapTool.NewText)
            {
                return;
            }
            // For example, Pan gives _panCursor. The cross cursor is never set here; only
            // ZoomLayout sets it during a zoom drag.
            switch (mapTool)
            {
                case MapTool.None:
                case MapTool.SelectElements:
                    Mouse.OverrideCursor = null;
                    break;
                case MapTool.ZoomIn:
                    Mouse.OverrideCursor = _zoomInCursor;
                    break;
                case MapTool.Pan:
                    Mouse.OverrideCursor = _panCursor;
                    break;
                case MapTool.RotateElement:
                    Mouse.OverrideCursor = _rotateCursor;
                    break;
            }
        }

        /// <summary>
        /// Routes a left-button press by the active tool. The tool checks are separate ifs that
        /// each re-read CurrentMapTool. Only a ClickCount of exactly 2 is ignored, so a third click
        /// in quick succession is handled like a single one.
        /// </summary>
        private void MouseLeftButtonDownAction(object sender, MouseButtonEventArgs e)
        {
            var clickCount = e.ClickCount;
            if (clickCount.Equals(2))
            {
                return;
            }

            if (!_vm.LayoutMapControlViewModel.UseImage)
            {
                var mapTool = _vm.LayoutToolbarViewModel.CurrentMapTool;
                _vm.LayoutToolbarViewModel.CurrentMapTool = mapTool;
            }

            // Element-creation tools return here, so selection, rotation, pan and zoom never start
            // while one is active in MapToolsContainer.
            if (_vm.MapToolsContainer.CurrentMapTool is >= MapTool.NewMarker and <= MapTool.NewText)
            {
                return;
            }
            
            if (_vm.LayoutToolbarViewModel.CurrentMapTool == MapTool.SelectElements)
            {
                // With left Ctrl held, a press over an element that has mouse focus returns early.
                // A press elsewhere falls through without clearing the current selection.
                if (Keyboard.IsKeyDown(Key.LeftCtrl))
                {
                    if (_vm.LayoutElements.Any(vm => vm.ControlHaveMouseFocus.Equals(true)))
                    {
                        return;
                    }
                }
                else
                {
                    // Without Ctrl, the selection becomes only the element under the mouse. If A
                    // and B are selected and B is clicked, A is deselected and B stays selected; a
                    // click on empty canvas deselects everything and returns.
                    BaseLayoutElementModel controlWithFocus = _vm.LayoutElements.FirstOrDefault(le => le.ControlHaveMouseFocus);
                    foreach (BaseLayoutElementModel overlay in _vm.LayoutElements.Where(li => controlWithFocus == null || li != controlWithFocus))
                    {
                        overlay.ControlIsSelected = false;
                    }

                    if (controlWithFocus == null)
                    {
                        return;
                    }

                    controlWithFocus.ControlIsSelected = true;
                }
            }

            if (_vm.LayoutToolbarViewModel.CurrentMapTool == MapTool.RotateElement)
            {
                // Rotation acts on the first selected element, and nothing starts if no element is
                // selected or that element is not IRotatable.
                BaseLayoutElementModel baseLayoutElementModel = _vm.LayoutElements.FirstOrDefault(le => le.ControlIsSelected);
                if (baseLayoutElementModel == null)
                {
                    return;
                }

                if (baseLayoutElementModel is IRotatable rotatable)
                {
                    var position = Mouse.GetPosition(Canvas);
                    // For example, pointer X 300, CanvasPosXCurrent 100 and Scale 2 give x = 100
                    // in layout units.
                    var x = (position.X - _vm.CanvasPosXCurrent) / _vm.Scale;
                    var y = (position.Y - _vm.CanvasPosYCurrent) / _vm.Scale;
                    _vm.RotateElementTool.InitializeRotation(rotatable, new Point(x, y));
                }
            }

            // Pan and zoom each attach a MouseMove handler here, and StopMouseMoveEvents removes
            // it on release.
            var currentMapToolPan = _vm.LayoutToolbarViewModel.CurrentMapTool;
            if (currentMapToolPan.Equals(MapTool.Pan))
            {
                PanLayout(sender, e);
            }

            var currentMapToolZoom = _vm.LayoutToolbarViewModel.CurrentMapTool;
            if (currentMapToolZoom.Equals(MapTool.ZoomIn))
            {
                ZoomLayout(sender, e);
            }

            var currentMapToolNone = _vm.LayoutToolbarViewModel.CurrentMapTool;
            if (currentMapToolNone.Equals(MapTool.None) && _vm.MapToolsContainer.IsCurrentTool(MapTool.NewText))
            {
                var text = new TextElementViewModel(_vm, _vm.LayoutToolbarViewModel);

                var mousePosition = e.GetPosition(Canvas);
                // The text location subtracts the pan offset and is divided by Scale, like
                // the rotation point.
                text.Location.Value = new Point((mousePosition.X - _vm.CanvasPosXCurrent) / _vm.Scale, (mousePosition.Y - _vm.CanvasPosYCurrent) / _vm.Scale);

                _vm.LayoutElements.Add(text);
            }
        }

        private void Layout_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // An active rotation is ended only if one is in progress. If the rotate tool has no
            // element, the method returns before the drag cleanup below.
            if (_vm.LayoutToolbarViewModel.CurrentMapTool == MapTool.RotateElement)
            {
                if (_vm.RotateElementTool.LayoutElement == null)
                {
                    return;
                }
                if (_vm.RotateElementTool.LayoutElement.IsRotating)
                {
                    _vm.RotateElementTool.EndRotation();
                }
            }
            StopMouseMoveEvents(sender, e);
        }

        private void Layout_MouseMove(object sender, MouseEventArgs e)
        {
            // Only the rotate tool is handled here; pan and zoom drags are driven by the handlers
            // attached at button-down.
            if (_vm.LayoutToolbarViewModel.CurrentMapTool == MapTool.RotateElement)
            {
                if (_vm.RotateElementTool.LayoutElement == null)
                {
                    return;
                }

                // If both buttons are already released, for instance because this control never
                // saw the release, the rotation ends here instead of following the pointer.
                if (_vm.RotateElementTool.LayoutElement.IsRotating
                    && e.LeftButton == MouseButtonState.Released
                    && e.RightButton == MouseButtonState.Released)
                {
                    _vm.RotateElementTool.EndRotation();
                    return;
                }
                // Uses the same canvas-to-layout conversion as InitializeRotation, so Rotate
                // receives points in the same space.
                Point position = Mouse.GetPosition(Canvas);
                var x = (position.X - _vm.CanvasPosXCurrent) / _vm.Scale;
                var y = (position.Y - _vm.CanvasPosYCurrent) / _vm.Scale;

                _vm.RotateElementTool.Rotate(new Point(x, y));
            }
        }

        /// <summary>
        /// Mouse-up under a NewMarker through NewText tool skips the drag cleanup.
        /// </summary>
        private void StopMouseMoveEvents(object sender, MouseButtonEventArgs e)
        {
            if (_vm.MapToolsContainer.CurrentMapTool is >= MapTool.NewMarker and <= MapTool.NewText)
            {
                    return;
            }
            StopMouseMoveEvents();
        }

        /// <summary>
        /// Ends the drag that the current toolbar tool started and restores that tool's idle
        /// cursor. Under SelectElements, it leaves the cursor alone while an element still has
        /// mouse focus.
        /// </summary>
        private void StopMouseMoveEvents(bool zoomToArea = true)
        {
            if (_vm.LayoutToolbarViewModel.CurrentMapTool.Equals(MapTool.SelectElements))
            {
                if (_vm.LayoutElements.Any(vm => vm.ControlHaveMouseFocus.Equals(true)))
                {
                    return;
                }
                Mouse.OverrideCursor = null;
            }

            if (_vm.LayoutToolbarViewModel.CurrentMapTool.Equals(MapTool.Pan))
            {
                Mouse.OverrideCursor = _panCursor;

                // Removing a handler that was never attached does nothing, so this is harmless
                // when no pan drag is active.
                MouseMove -= PanLayout;
            }

            if (_vm.LayoutToolbarViewModel.CurrentMapTool.Equals(MapTool.ZoomIn))
            {
                Mouse.OverrideCursor = _zoomInCursor;
                MouseMove -= GetMouseSelectionArea;
                if (zoomToArea)
                {
                    var layoutZoomCommand = new LayoutZoomCommand(_vm);
                    layoutZoomCommand.ZoomToArea();
                }

                // Resetting the selection size to zero means the next zoom drag starts from an
                // empty box.
                _vm.MouseSelectionWidth = 0;
                _vm.MouseSelectionHeight = 0;
            }
        }

        /// <summary>
        /// Starts a pan. The += below binds the MouseEventArgs overload, since a MouseEventHandler
        /// cannot take this MouseButtonEventArgs overload.
        /// </summary>
        private void PanLayout(object sender, MouseButtonEventArgs e)
        {
            Mouse.OverrideCursor = _panDownCursor;
            _originMouseDownPoint = e.GetPosition(Canvas);

            MouseMove += PanLayout;
        }

        /// <summary>
        /// Applies only the movement since the last event and then moves the origin forward. For
        /// example, origin (10,10) and pointer (15,8) add 5 to X and -2 to Y, and the origin
        /// becomes (15,8).
        /// </summary>
        private void PanLayout(object sender, MouseEventArgs e)
        {
            _currentMousePoint = e.GetPosition(Canvas);
            var diff = _currentMousePoint - _originMouseDownPoint;

            _vm.CanvasPosXCurrent += diff.X;
            _vm.CanvasPosYCurrent += diff.Y;
            _originMouseDownPoint = _currentMousePoint;
        }

        /// <summary>
        /// The anchor corner is stored in raw canvas coordinates, without the offset or Scale
        /// conversion used for rotation.
        /// </summary>
        private void ZoomLayout(object sender, MouseEventArgs e)
        {
            Mouse.OverrideCursor = _crossCursor;
            _originMouseDownPoint = e.GetPosition(Canvas);
            _vm.MouseSelectionPosX = _originMouseDownPoint.X;
            _vm.MouseSelectionPosY = _originMouseDownPoint.Y;

            MouseMove += GetMouseSelectionArea;
        }

        /// <summary>
        /// A new LayoutZoomCommand is built on each move and given the anchor and the current
        /// canvas point.
        /// </summary>
        private void GetMouseSelectionArea(object sender, MouseEventArgs e)
        {
            var currentMousePoint = e.GetPosition(Canvas);
            var layoutZoomCommand = new LayoutZoomCommand(_vm);
            layoutZoomCommand.GetMouseSelectionArea(_originMouseDownPoint, currentMousePoint);
        }

        private void Layout_OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var eventArgs = e.GetPosition(Canvas);
            // A positive Delta zooms in, and zero or negative zooms out; the command gets the
            // pointer position on the canvas.
            var zoomIn = e.Delta > 0;
            var layoutZoomCommand = new LayoutZoomCommand(_vm);
            layoutZoomCommand.ScrollZoom(eventArgs, zoomIn);
        }

        private void LayoutContextMenu_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Over ZoomViewbox the position is taken relative to it. Otherwise it is the canvas
            // position minus the pan offset, not divided by Scale, so pointer 300 with offset 100
            // gives 200 at any zoom.
            if (_zoomViewBoxGotFocus)
            {
                _vm.ContextMenuPosition = Mouse.GetPosition(ZoomViewbox);
                return;
            }

            var position = Mouse.GetPosition(Canvas);
            _vm.ContextMenuPosition =
                new Point(position.X - _vm.CanvasPosXCurrent, position.Y - _vm.CanvasPosYCurrent);
        }

        private void ZoomViewBox_OnMouseEnter(object sender, MouseEventArgs e)
        {
            _zoomViewBoxGotFocus = true;
        }

        private void ZoomViewBox_OnMouseLeave(object sender, MouseEventArgs e)
        {
            _zoomViewBoxGotFocus = false;
        }

        /// <summary>
        /// Reapplies the tool cursor whenever the override has been cleared, unless the pointer is
        /// over the toolbar, then forwards every move to MouseMoveCommand.
        /// </summary>
        private void Layout_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.OverrideCursor is null)
            {
                if (!_layoutToolbarGotFocus)
                {
                    SetCursor(_vm.LayoutToolbarViewModel.CurrentMapTool);
                }
            }
            
            _vm.MouseMoveCommand.Execute(e);
        }
    }
}
