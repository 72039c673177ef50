/*
 * Declares how pending edits on an object are committed or cancelled.
 */
namespace Zentafen.Db.Common.DynamicCollection
{
    public interface IEditable
    {
        void CommitChanges();
        void CancelEdit();
    }
}
