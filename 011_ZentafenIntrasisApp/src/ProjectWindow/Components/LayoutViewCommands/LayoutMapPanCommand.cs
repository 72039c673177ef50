/*
 * Tracks a drag rectangle on the layout's map control. When the drag is applied, it pans the map
 * to extents the view model derives from that rectangle. GetMouseSelectionArea is called while
 * dragging, and End is called once at release.
 */
using System.Windows;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.Components.LayoutViewCommands;

public class LayoutMapPanCommand(LayoutMapControlViewModel vm)
{
    /// <summary>
    /// Left and top move to the current point only when dragging left or up; otherwise they keep
    /// their earlier values.
    /// </summary>
    public void GetMouseSelectionArea(Point mouseSelectionOrigin, Point mouseSelectionCurrent)
    {
        var diff = mouseSelectionOrigin - mouseSelectionCurrent;
        if (mouseSelectionCurrent.Y < mouseSelectionOrigin.Y)
        {
            vm.MouseSelectionPosY = mouseSelectionCurrent.Y;
        }

        if (mouseSelectionCurrent.X < mouseSelectionOrigin.X)
        {
            vm.MouseSelectionPosX = mouseSelectionCurrent.X;
        }

        vm.MouseSelectionWidth = Math.Abs(diff.X);
        vm.MouseSelectionHeight = Math.Abs(diff.Y);
        vm.MouseSelectionOrigin = mouseSelectionOrigin;
        vm.MouseSelectionCurrent = mouseSelectionCurrent;
    }

    public void End(bool apply)
    {
        if (apply)
        {
            var selectionArea = vm.CalculatePanExtents();
            vm.IgnoreMapScaleChange = true;
            vm.ZoomToExtents(selectionArea);
            vm.IgnoreMapScaleChange = false;
        }
    }
}
