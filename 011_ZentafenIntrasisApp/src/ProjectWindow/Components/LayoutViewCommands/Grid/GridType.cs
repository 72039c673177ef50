/*
 * Grid styles for layouts: full lines or edge ticks.
 */
namespace Zentafen.IntrasisApp.ProjectWindow.Components.LayoutViewCommands.Grid
{

    public enum GridType
    {
        GridLines,
        GridTicks
    }
}
