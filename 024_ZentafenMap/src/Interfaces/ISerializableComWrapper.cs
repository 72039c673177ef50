/*
 * Adds string round-tripping to a COM wrapper, and Deserialize reports success as a bool.
 */
namespace Zentafen.Map.Interfaces
{
    public interface ISerializableComWrapper : IComWrapper
    {
        string Serialize();
        bool Deserialize(string state);
    }
}
