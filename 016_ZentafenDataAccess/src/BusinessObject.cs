
namespace Zentafen.DataAccess
{
	internal delegate void ReceivedKeyEventHandler(EntitySavedEventArgs arg);

	public enum DirtyState
	{
		Unchanged = 0,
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
