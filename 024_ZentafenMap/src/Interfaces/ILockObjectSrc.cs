namespace Zentafen.Map.Interfaces;

/// <summary>A source of the object to lock on while its content is read or changed.</summary>
public interface ILockObjectSrc
{
    object GetLockObject();
    void Released();
}
