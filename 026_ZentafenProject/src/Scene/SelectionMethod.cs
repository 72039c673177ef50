namespace Zentafen.Project.Scene
{
    /// <summary>How SceneLayer.SelectObjects combines the given objects with the selection.</summary>
    public enum SelectionMethod
    {
        Replace,
        Add,
        Subtract,
        Intersect,
        /// <summary>SelectionLinkObject's names for Add and Subtract.</summary>
        Extend = Add,
        Unselect = Subtract
    }
}
