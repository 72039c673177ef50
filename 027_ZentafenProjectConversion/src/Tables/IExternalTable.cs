namespace Zentafen.ProjectConversion.Tables;

/// <summary>
/// An interface for external tables
/// </summary>
public interface IExternalTable
{
	/// <summary>
	/// Gets a value indicating if external tables are editable.
	/// </summary>
	bool IsEditable { get; }
}
