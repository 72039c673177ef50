namespace Zentafen.ProjectConversion.Tables;

/// <summary>
/// Zero maps to the old format, so a value that was never set means old keys.
/// </summary>
public enum TableFieldKeyType
{
	/// <summary>
	/// Keys in table fields are stored using the Version 2.6.7 and earlier key representation (8 bytes storage, tree node type first)
	/// </summary>
	OldFormat = 0,
	/// <summary>
	/// Keys in table fields are stored using the new key representation (16 bytes storage, object guid first)
	/// </summary>
	NewFormat
}
