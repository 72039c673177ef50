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
        GraduateSymbol,
        /// <summary>
        /// The names the layer properties symbol tab uses: the other single styles (line and
        /// polygon), unique values and the graduated colours and symbols.
        /// </summary>
        Simple = Polyline,
        Generic = Polygon,
        Unique = UniqueValue,
        Colors = GraduateColor,
        Symbols = GraduateSymbol
    }
}
