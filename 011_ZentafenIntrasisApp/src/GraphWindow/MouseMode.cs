namespace Zentafen.IntrasisApp.GraphWindow
{
    /// <summary>The tool chosen on the graph window's toolbar.</summary>
    public enum MouseMode
    {
        None,
        Pan,
        ZoomIn,
        ZoomOut,
        Select
    }

    /// <summary>
    /// What the current left-button drag does: the chosen tool, or what it turned into once the
    /// mouse moved (a zoom rectangle, a box selection, moving the selected nodes).
    /// </summary>
    public enum MouseActionMode
    {
        None,
        Pan,
        ZoomIn,
        ZoomOut,
        ZoomRect,
        Select,
        DragSelect,
        SelectMove
    }
}
