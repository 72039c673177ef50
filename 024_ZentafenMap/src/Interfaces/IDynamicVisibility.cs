namespace Zentafen.Map.Interfaces
{
    /// <summary>
    /// A layer or style shown only between two map scales (or zoom levels) when DynamicVisibility
    /// is on.
    /// </summary>
    public interface IDynamicVisibility
    {
        bool DynamicVisibility { get; set; }
        double MinVisibleScale { get; set; }
        double MaxVisibleScale { get; set; }
        int MinVisibleZoom { get; set; }
        int MaxVisibleZoom { get; set; }
    }
}
