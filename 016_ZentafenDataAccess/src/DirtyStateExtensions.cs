/*
 * Tells whether a dirty state is New, Changed or Deleted, meaning the entity needs saving.
 */
namespace Zentafen.DataAccess;

public static class DirtyStateExtensions
{
    public static bool NeedSaving(this DirtyState dirtyState)
    {
        return dirtyState is DirtyState.New or DirtyState.Changed or DirtyState.Deleted;
    }
}
