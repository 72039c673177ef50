/*
 * Zooms and pans a layout's page canvas by changing the view model's Scale, canvas top-left
 * position, zoomed paper size and Zoom ratio. Area, click and scroll zooms go through
 * ZoomAroundPoint, which keeps one point fixed and needs _oldScale to hold the scale before the
 * change; ZoomToArea and ScrollZoom set that value first. Page zooms instead centre the scaled
 * paper in the layout. ScrollZoom and ZoomPage use GetScale to respect the 0.1 minimum.
 */
using System.Windows;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.SystemUtils;

namespace Zentafen.IntrasisApp.ProjectWindow.Components.LayoutViewCommands;

public class LayoutZoomCommand
{
    private readonly LayoutViewModel _vm;

    public LayoutZoomCommand(LayoutViewModel vm)
    {
        _vm = vm ?? throw new ArgumentNullException(nameof(vm));
    }

    public void ZoomToArea()
    {
        _oldScale = _vm.Scale;

        var diff = _vm.MouseSelectionCurrent - _vm.MouseSelectionOrigin;

        // A drag shorter than 10 units on both axes counts as a click and zooms in by one 0.2 step
        // around the press point.
        if (Math.Abs(diff.X) < 10 && Math.Abs(diff.Y) < 10) //Zoom in once
        {
            _vm.Scale += _zoomIncrement;
            ZoomAroundPoint(_vm.MouseSelectionOrigin, _vm.Scale);
            return;
        }

        // Scales so the selection height fills the layout height. For example, a layout of 600 and
        // a selection of 150 at scale 1 give scale 4. A selection with zero height is fitted by
        // its width to the layout width instead.
        _vm.Scale = _vm.MouseSelectionHeight > 0
            ? _vm.LayoutActualHeight / (_vm.MouseSelectionHeight / _oldScale)
            : _vm.LayoutActualWidth / (_vm.MouseSelectionWidth / _oldScale);
        // The selection centre is shifted onto the layout centre, and the zoom then happens around
        // that centre, so the selected area ends up centred.
        var mouseSelectionCenter = _vm.MouseSelectionOrigin + diff * 0.5;
        var offsets = GetOffsetToCenterOfLayout(mouseSelectionCenter);
        _vm.CanvasPosXCurrent += offsets.Offset.X;
        _vm.CanvasPosYCurrent += offsets.Offset.Y;
        ZoomAroundPoint(offsets.Center, _vm.Scale);

        // Resets the stored drag rectangle to zero size at 0, 0.
        _vm.MouseSelectionPosX = 0;
        _vm.MouseSelectionPosY = 0;
        _vm.MouseSelectionWidth = 0;
        _vm.MouseSelectionHeight = 0;
    }

    private (Point Center, Vector Offset) GetOffsetToCenterOfLayout(Point point)
    {
        var center = new Point(_vm.LayoutActualWidth * 0.5, _vm.LayoutActualHeight * 0.5);
        return (center, center - point);
    }

    public void GetMouseSelectionArea(Point mouseSelectionOrigin, Point mouseSelectionCurrent)
    {
        var diff = mouseSelectionOrigin - mouseSelectionCurrent;
        if (mouseSelectionCurrent.Y < mouseSelectionOrigin.Y)
        {
            _vm.MouseSelectionPosY = mouseSelectionCurrent.Y;
        }

        if (mouseSelectionCurrent.X < mouseSelectionOrigin.X)
        {
            _vm.MouseSelectionPosX = mouseSelectionCurrent.X;
        }

        _vm.MouseSelectionWidth = Math.Abs(diff.X);
        _vm.MouseSelectionHeight = Math.Abs(diff.Y);
        _vm.MouseSelectionOrigin = mouseSelectionOrigin;
        _vm.MouseSelectionCurrent = mouseSelectionCurrent;
    }

    /// <summary>
    /// The ratio fits the paper height to the layout height: a layout 800 high and paper 1600
    /// pixels high give 0.5, so ZoomHeight becomes 800 and the canvas top is set to 0.
    /// </summary>
    public void ZoomToWholePage()
    {
        _vm.MonitorLayoutSize = true;
        var zoomRatio = _vm.LayoutActualHeight / _vm.PaperPixelHeight;
        Kernel32.DebugLog($"zoomRatio: {zoomRatio}");
        ZoomPage(zoomRatio);
    }

    public void ZoomPage(double zoomRatio)
    {
        _vm.MonitorLayoutSize = true; //Make sure CanvasRadio is having an effect on Canvas
        _vm.Scale = GetScale(zoomRatio);
        _vm.ZoomWidth = _vm.PaperPixelWidth * _vm.Scale;
        _vm.ZoomHeight = _vm.PaperPixelHeight * _vm.Scale;

        // Centring is skipped when either size is not positive, which leaves the previous canvas
        // position.
        if (_vm.LayoutActualWidth > 0 && _vm.ZoomWidth > 0)
        {
            _vm.CanvasPosXCurrent = (_vm.LayoutActualWidth - _vm.ZoomWidth) * 0.5;
        }

        if (_vm.LayoutActualHeight > 0 && _vm.ZoomHeight > 0)
        {
            _vm.CanvasPosYCurrent = (_vm.LayoutActualHeight - _vm.ZoomHeight) * 0.5;
        }

        _vm.MonitorLayoutSize = false;
        SetZoom();
    }

    public void ScrollZoom(Point zoomCenter, bool zoomIn)
    {
        var sign = zoomIn ? 1 : -1;
        _oldScale = _vm.Scale;

        // Steps are 0.2. When the clamped result would equal the 0.1 minimum, the step becomes 0,
        // so at scale 0.3 or 0.25 zooming out leaves the scale unchanged.
        var newScaleIncrement = GetScale(_oldScale + sign * _zoomIncrement) == _minContentScale ? 0 : sign * _zoomIncrement;
        _vm.Scale += newScaleIncrement;
        ZoomAroundPoint(zoomCenter, _vm.Scale);
    }

    /// <summary>
    /// Keeps zoomCenter in place by scaling the vector from it to the canvas top-left by scale /
    /// _oldScale. For example, top-left (100, 100), centre (300, 300) and a change from 1 to 1.2
    /// turn (-200, -200) into (-240, -240), which moves the top-left to (60, 60).
    /// </summary>
    public void ZoomAroundPoint(Point zoomCenter, double scale)
    {
        var topLeft = new Point(_vm.CanvasPosXCurrent, _vm.CanvasPosYCurrent);
        var oM = topLeft - zoomCenter;
        var oMNewScale = oM * (scale / _oldScale);
        var offsetNewScale = oMNewScale - oM;
        var topLeftNewScale = topLeft + offsetNewScale;
        _vm.CanvasPosXCurrent = topLeftNewScale.X;
        _vm.CanvasPosYCurrent = topLeftNewScale.Y;
        _vm.ZoomWidth = _vm.PaperPixelWidth * scale;
        _vm.ZoomHeight = _vm.PaperPixelHeight * scale;
        SetZoom();
    }

    /// <summary>
    /// Zoom is the zoomed paper height relative to the layout's actual height.
    /// </summary>
    private void SetZoom()
    {
        _vm.Zoom = _vm.ZoomHeight / _vm.LayoutActualHeight;
    }

    private static double GetScale(double newScale)
    {
        return newScale > _minContentScale ? newScale : _minContentScale;
    }

    private const double _zoomIncrement = 0.2;
    private const double _minContentScale = 0.1;

    /// <summary>
    /// Scale before the current zoom step. It starts at 1 and is updated only by ZoomToArea and
    /// ScrollZoom, so a direct ZoomAroundPoint call uses the last value they stored.
    /// </summary>
    private double _oldScale = 1;
}
