namespace Zentafen.Import.FileImport;

/// <summary>
/// Enum ImportErrorLevel
/// </summary>
public enum ImportErrorLevel
{
	/// <summary>
	/// None
	/// </summary>
	None = 0,

	/// <summary>
	/// Warning
	/// </summary>
	Warning = 1,

	/// <summary>
	/// Error
	/// </summary>
	Error = 2,

	/// <summary>
	/// The import program's name for Error: the object cannot be imported
	/// </summary>
	CriticalError = Error
};
