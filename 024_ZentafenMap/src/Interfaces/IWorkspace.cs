/*
 * A workspace by path and kind, with a check that it exists.
 */
namespace Zentafen.Map.Interfaces
{
    public interface IWorkspace
    {
        string PathName { get; }
        WorkspaceType Type { get; }
        bool Exists();
    }

    public enum WorkspaceType
    {
        FileSystem,
        LocalDatabase,
        RemoteDatabase
    }
}
