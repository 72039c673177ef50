namespace Zentafen.Project.Scene.Style
{
    /// <summary>
    /// Kind of style
    /// </summary>
    public enum StyleType
    {
        /// <summary>
        /// Explicit zero start keeps stored values stable; add new kinds at the end only.
        /// </summary>
        Point = 0,
        Polyline,
        Polygon,
        UniqueValue,
        GraduateColor,
        GraduateSymbol
    }
}
