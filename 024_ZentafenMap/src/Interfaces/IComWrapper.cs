namespace Zentafen.Map.Interfaces
{
    /// <summary>A program-level wrapper of a MapWinGIS COM object (InternalObject).</summary>
    public interface IComWrapper : ISimpleComWrapper
    {
    }
}
