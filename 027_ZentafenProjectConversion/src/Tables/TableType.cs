namespace Zentafen.ProjectConversion.Tables;

/// <summary>
/// No explicit values are given, so adding or reordering members shifts the numbers of any stored
/// values.
/// </summary>
public enum TableType
{
	/// <summary>
	/// Table is an Intrasis Database table, distinguish between 'Intrasis Database tables' and 'Non-Intrasis Database tables'.
	/// </summary>
	IntrasisDBTable,
	/// <summary>
	/// Table is a GIS layer table.
	/// </summary>
	ZentafenGISLayerTable,
	/// <summary>
	/// Table is GIS table.
	/// </summary>
	ZentafenGISTable,
	/// <summary>
	/// Table is a GIS layer table.
	/// </summary>
	LayerTable,
	/// <summary>
	/// Table is an Intrasis Database table.
	/// </summary>
	Table,
	SnLst,
	Cache
}
