
namespace Zentafen.DataAccess
{
	internal delegate void ReceivedKeyEventHandler(EntitySavedEventArgs arg);

	public enum DirtyState
	{
		Unchanged = 0,
		/// <summary>Loaded and not changed since: other names of Unchanged that the entities use.</summary>
		Initiated = Unchanged, InDb = Unchanged, UpToDate = Unchanged, Unmodified = Unchanged, Clean = Unchanged, None = Unchanged, Empty = Unchanged, Persistent = Unchanged,
		/// <summary>Not yet in the database: another name of New.</summary>
		Transient = New,
		Changed = 1,
		New = 2,
		Deleted = 4,
		/// <summary>
		/// Combines Changed and Deleted bits, so a plain equality check on Changed will not match
		/// it.
		/// </summary>
		DontSave = Changed | Deleted,
		TemplateObject = New | Deleted,
	}
}
