/*
 * Rotates a layout element by mouse drag. InitializeRotation records the element, the press point
 * and an angle offset. Each Rotate call turns the element to follow the pointer's direction from
 * the rotation centre, and EndRotation finishes the element's rotation and notifies the layout.
 */
using System.Windows;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Interfaces;
using Zentafen.SystemUtils;

namespace Zentafen.IntrasisApp.ProjectWindow.Components.LayoutViewCommands;

/// <summary>
/// This class represents an ObjectTool for Rotating LayoutElementViewModels
/// </summary>
public class RotateElementTool
{
    private Point? _mouseStartPoint;
    private double _initialAngle;

    public RotateElementTool(LayoutViewModel layoutViewModel)
    {
        LayoutViewModel = layoutViewModel;
    }

    public IRotatable? LayoutElement { get; set; }
    public LayoutViewModel LayoutViewModel { get; set; }

    public void InitializeRotation(IRotatable layoutElement, Point mouseStartPoint)
    {
       _mouseStartPoint = mouseStartPoint;
        LayoutElement = layoutElement;
        LayoutElement.InitializeRotation();
        // The offset is the pointer angle minus the element angle, so Rotate later passes the
        // element's start angle plus the pointer's turn: an element at 30 with the pointer at 90
        // gives an offset of 60, and a pointer at 100 then rotates the element to 40.
        _initialAngle = layoutElement.Angle * -1 + Angle(LayoutElement.RotationCenter.X, LayoutElement.RotationCenter.Y, mouseStartPoint.X, mouseStartPoint.Y);
        Kernel32.DebugLog($"InitialAngle: {_initialAngle:00} mouseX: {mouseStartPoint.X:00} mouseY: {mouseStartPoint.Y:00}");
    }

    public void Rotate(Point currentMousePosition)
    {
        if (!_mouseStartPoint.HasValue)
        {
            return;
        }

        var angle = Angle(LayoutElement!.RotationCenter.X, LayoutElement.RotationCenter.Y, currentMousePosition.X, currentMousePosition.Y) - _initialAngle;
        // Target angles within 0.1 of zero are not applied.
        if (Math.Abs(angle) <= 0.1)
        {
            return;
        }

        LayoutElement.Rotate(angle);
    }

    public void EndRotation()
    {
        LayoutElement!.EndRotation();
        LayoutViewModel?.OnEndRotation(LayoutElement);
        LayoutElement = null;
    }

    /// <summary>
    /// Returns the direction from the first point to the second in degrees, from 0 up to below 360,
    /// growing as y increases; from (0, 0), the point (10, 10) gives 45 and (10, -10) gives 315.
    /// </summary>
    private static double Angle(double x1, double y1, double x2, double y2)
    {
        var dx = Math.Abs(x2 - x1);
        var angle = Math.Atan2(Math.Abs(y2 - y1), dx) * 180.0 / Math.PI;
        if (x1 <= x2)
        {
            if (y1 > y2)
            {
                return 360 - angle;
            }

            return angle;

        }

        if (y1 > y2)
        {
            return 180 + angle;
        }

        return 180 - angle;
    }
}
