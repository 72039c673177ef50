namespace Zentafen.ProjectConversion.Tables;

/// <summary>
/// Values are implicit, 0 to 2 in declaration order, so new members should be added at the end.
/// </summary>
public enum ValueHandlingType
{
	/// <summary>
	/// The values should be inserted in the fields handled 1:1 with the layers and tables
	/// </summary>
	SingleLayersTables,
	/// <summary>
	/// The values should be inserted in the fields handled 1:1 with the fields
	/// </summary>
	SeveralFields,
	/// <summary>
	/// The values should be inserted in a single field
	/// </summary>
	SingleField
}
