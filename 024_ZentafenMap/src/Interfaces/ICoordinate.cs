namespace Zentafen.Map.Interfaces
{
    /// <summary>A point of the map (wraps a MapWinGIS Point, InternalObject).</summary>
    public interface ICoordinate : IComWrapper
    {
        double X { get; }
        double Y { get; }
    }
}
