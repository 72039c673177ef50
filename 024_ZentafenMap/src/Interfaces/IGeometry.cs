namespace Zentafen.Map.Interfaces
{
    /// <summary>A geometry of the map engine (wraps a MapWinGIS Shape, InternalObject).</summary>
    public interface IGeometry : IComWrapper
    {
    }
}
