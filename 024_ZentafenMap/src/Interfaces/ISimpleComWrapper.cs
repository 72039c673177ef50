/*
 * Exposes the inner object as an untyped object, so callers cast it to use it.
 */
namespace Zentafen.Map.Interfaces
{
    public interface ISimpleComWrapper
    {
        object InternalObject { get; }
    }
}
