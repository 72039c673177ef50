namespace Zentafen.Map.Interfaces
{
    /// <summary>A layer that can sit in a group layer; null parent: top level.</summary>
    public interface IChildLayer
    {
        IGroupLayer ParentGroupLayer { get; }
    }
}
