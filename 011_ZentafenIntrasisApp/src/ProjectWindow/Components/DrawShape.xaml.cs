/*
 * Turns mouse input on a drawing canvas into shape-drawing calls on a view model, chosen by the
 * map tool currently selected. A left press records the starting point and, for drag-based tools,
 * subscribes a MouseMove handler that streams positions to the view model. For freehand lines,
 * rectangles, circles and ellipses, a left release sends a synthetic mouse-up, opens the context
 * menu and unsubscribes that handler. Lines and polygons are ended by a right press instead. Every
 * handler reads the view model, so DataContext must supply it before any mouse input arrives.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.Components;

using Map = Zentafen.Map;

public partial class DrawShape : UserControl
{
    /// <summary>
    /// Set only when DataContext becomes a DrawShapeViewModel. Any other DataContext value leaves
    /// the previous view model in place.
    /// </summary>
    private DrawShapeViewModel _vm;
    private Cursor _crossCursor;
    public Canvas? Canvas { get; private set; }

    #region Constructor and helper methods

    public DrawShape()
    {
        InitializeComponent();
        Initialize();
        DataContextChanged += SetViewModel;
        MouseEnter += DrawShape_MouseEnter;
        MouseLeave += DrawShape_MouseLeave;
    }

    private void SetViewModel(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (DataContext is DrawShapeViewModel viewmodel)
        {
            _vm = viewmodel;
        }
    }

    private void DrawShape_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
    {
        switch (_vm.LayoutViewModel.MapToolsContainer.CurrentMapTool)
        {
            // The range pattern relies on the enum order: every tool value from NewMarker through
            // NewText shows the cross cursor, and other tools keep the current cursor.
            case >= Map.Commands.MapTool.NewMarker and <= Map.Commands.MapTool.NewText:
                Mouse.OverrideCursor = _crossCursor;
                break;
        }
    }

    private void DrawShape_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
    {
        // Clearing the override restores the normal per-element cursor.
        Mouse.OverrideCursor = null;
    }

    private void Initialize()
    {
        // Looked up by name from the XAML. If no such element is found, Canvas stays null.
        Canvas = this.FindName("DrawShapeCanvas") as Canvas;
        _crossCursor = Cursors.Cross;
    }

    #endregion

    #region Valid draw events

    private void DrawShape_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        switch (_vm.LayoutViewModel.MapToolsContainer.CurrentMapTool)
        {
            case Map.Commands.MapTool.NewMarker:
                AddMarker(sender, e);
                break;
            case Map.Commands.MapTool.NewLine:
                _vm.PolylineIsVisible = true;
                DrawPolygonAndPolyline(sender, e);
                break;
            case Map.Commands.MapTool.NewFreehandLine:
                _vm.FreehandLineIsVisible = true;
                DrawFreehandLine(sender, e);
                break;
            case Map.Commands.MapTool.NewPolygon:
                _vm.PolygonIsVisible = true;
                DrawPolygonAndPolyline(sender, e);
                break;
            case Map.Commands.MapTool.NewCircle:
                _vm.CircleIsVisible = true;
                DrawCircle(sender, e);
                break;
            case Map.Commands.MapTool.NewEllipse:
                _vm.EllipseIsVisible = true;
                DrawEllipse(sender, e);
                break;
            case Map.Commands.MapTool.NewRectangle:
                _vm.RectangleIsVisible = true;
                DrawRectangle(sender, e);
                break;
            case Map.Commands.MapTool.NewText:
                AddText(sender, e);
                break;
        }
    }

    private void DrawShape_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        // Click-based tools finish on the press itself, and lines and polygons finish on a right
        // press, so a left release has nothing to end for these tools.
        if (_vm.LayoutViewModel.MapToolsContainer.CurrentMapTool is Map.Commands.MapTool.NewLine
            or Map.Commands.MapTool.NewPolygon or Map.Commands.MapTool.NewText
            or Map.Commands.MapTool.NewMarker)
        {
            return;
        }

        // Forzamos el cierre del trazo actual
        MouseButtonEventArgs forceMouseUp =
            new MouseButtonEventArgs(Mouse.PrimaryDevice, Environment.TickCount, MouseButton.Right)
                { RoutedEvent = Mouse.MouseUpEvent, Source = Canvas };
        // Raises a right-button mouse-up through the input system, with the canvas as its source,
        // so canvas listeners see the stroke end before the context menu opens.
        InputManager.Current.ProcessInput(forceMouseUp);
        _vm.ContextMenuIsOpen = true;

        switch (_vm.LayoutViewModel.MapToolsContainer.CurrentMapTool)
        {
            case Map.Commands.MapTool.NewFreehandLine:
                // Each -= picks the MouseEventArgs overload that MouseMove accepts, undoing the +=
                // made by the matching left-press handler.
                MouseMove -= DrawFreehandLine;
                break;
            case Map.Commands.MapTool.NewRectangle:
                MouseMove -= DrawRectangle;
                break;
            case Map.Commands.MapTool.NewCircle:
                MouseMove -= DrawCircle;
                break;
            case Map.Commands.MapTool.NewEllipse:
                MouseMove -= DrawEllipse;
                break;
        }
    }

    private void DrawShape_OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
        switch (_vm.LayoutViewModel.MapToolsContainer.CurrentMapTool)
        {
            case Map.Commands.MapTool.NewLine:
            case Map.Commands.MapTool.NewPolygon:
                // A right press ends a line or polygon: the view model flag is set and the move
                // updates stop.
                _vm.StopMouseMoveEvent = true;
                MouseMove -= DrawPolygonAndPolyline;
                break;
        }

        // The context menu opens on any right press except while the marker tool is active.
        _vm.ContextMenuIsOpen =
            _vm.LayoutViewModel.MapToolsContainer.CurrentMapTool != Map.Commands.MapTool.NewMarker;
    }

    #endregion

    #region DrawTools Logic

    private void AddMarker(object sender, MouseButtonEventArgs e)
    {
        var newPosition = e.GetPosition(Canvas);
        _vm.AddMarker(newPosition);
    }

    private void AddText(object sender, MouseButtonEventArgs e)
    {
        var newPointLocation = e.GetPosition(Canvas);
        _vm.AddText(newPointLocation);
    }

    private void DrawFreehandLine(object sender, MouseButtonEventArgs e)
    {
        _vm.ShapePoints.Add(e.GetPosition(Canvas));
        // MouseMove takes a MouseEventHandler, so this subscribes the MouseEventArgs overload
        // below rather than this method.
        MouseMove += DrawFreehandLine;
    }

    private void DrawFreehandLine(object sender, System.Windows.Input.MouseEventArgs e)
    {
        _vm.DrawFreehandLine(e.GetPosition(Canvas));
    }

    private void DrawPolygonAndPolyline(object sender, MouseButtonEventArgs e)
    {
        _vm.ShapePoints.Add(e.GetPosition(Canvas));
        // The clicked point is added twice, so each left click adds two entries; for example, two
        // clicks give four points before any move. Each click also adds another MouseMove
        // subscription.
        _vm.ShapePoints.Add(e.GetPosition(Canvas));
        MouseMove += DrawPolygonAndPolyline;
    }

    private void DrawPolygonAndPolyline(object sender, System.Windows.Input.MouseEventArgs e)
    {
        _vm.DrawPolygonAndPolyline(e.GetPosition(Canvas));
    }

    private void DrawRectangle(object sender, MouseButtonEventArgs e)
    {
        _vm.MouseDownOrigin = e.GetPosition(Canvas);
        // Setting the current corner to the origin gives a zero-size shape until the first move.
        // The circle handler sets only the origin.
        _vm.MousePositionCurrentX = _vm.MouseDownOrigin.X;
        _vm.MousePositionCurrentY = _vm.MouseDownOrigin.Y;
        MouseMove += DrawRectangle;
    }

    private void DrawRectangle(object sender, System.Windows.Input.MouseEventArgs e)
    {
        _vm.DrawRectangle(e.GetPosition(Canvas));
    }

    private void DrawCircle(object sender, MouseButtonEventArgs e)
    {
        _vm.MouseDownOrigin = e.GetPosition(Canvas);
        MouseMove += DrawCircle;
    }

    private void DrawCircle(object sender, System.Windows.Input.MouseEventArgs e)
    {
        _vm.DrawCircle(e.GetPosition(Canvas));
    }

    private void DrawEllipse(object sender, MouseButtonEventArgs e)
    {
        _vm.MouseDownOrigin = e.GetPosition(Canvas);
        _vm.MousePositionCurrentX = _vm.MouseDownOrigin.X;
        _vm.MousePositionCurrentY = _vm.MouseDownOrigin.Y;
        MouseMove += DrawEllipse;
    }

    private void DrawEllipse(object sender, System.Windows.Input.MouseEventArgs e)
    {
        _vm.DrawEllipse(e.GetPosition(Canvas));
    }

    #endregion
}
