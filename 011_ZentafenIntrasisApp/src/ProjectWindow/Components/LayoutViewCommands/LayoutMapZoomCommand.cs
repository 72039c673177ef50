/*
 * Tracks a drag rectangle on the layout's map control and, on an applied release, zooms the map to
 * extents computed from it for the given map tool. The rectangle handling matches the pan command;
 * only the extent calculation differs.
 */
using System.Windows;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Map.Commands;

namespace Zentafen.IntrasisApp.ProjectWindow.Components.LayoutViewCommands;

public class LayoutMapZoomCommand(LayoutMapControlViewModel vm, MapTool mapTool)
{
    public void GetMouseSelectionArea(Point mouseSelectionOrigin, Point mouseSelectionCurrent)
    {
        // Width and height are absolute differences, so a drag from (50, 80) to (20, 100) gives 30
        // by 20, with left set to 20 and top unchanged.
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
            var selectionArea = vm.CalculateNewExtents(mapTool);
            vm.IgnoreMapScaleChange = true; //Lock out change in scale to avoid infinite loop in ZoomToExtents
            vm.ZoomToExtents(selectionArea);
            vm.IgnoreMapScaleChange = false;
        }
    }
}
