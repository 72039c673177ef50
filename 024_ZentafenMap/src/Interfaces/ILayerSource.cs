namespace Zentafen.Map.Interfaces
{
    /// <summary>The data source of a map layer (wraps the MapWinGIS object, InternalObject).</summary>
    public interface ILayerSource : ISimpleComWrapper
    {
        string SizeInfo { get; }
        ISpatialReference Projection { get; }
    }
}
