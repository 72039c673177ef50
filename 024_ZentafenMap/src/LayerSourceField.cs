/*
 * Wraps a field from either a MapWinGIS field or a database column as an ILayerDataField, giving
 * its name, display alias and data type; the column constructor leaves FieldType at its default.
 */
using Zentafen.Db.Common;
using Zentafen.LibSymbol.Data;
using MapWinGIS;

namespace Zentafen.Map;

public class LayerSourceField : ILayerDataField
{
	public LayerSourceField(MapWinGIS.IField field)
	{
		Name = field.Name;
		// With no alias, a name like "_code" shows as "code"; a name without a leading underscore
		// is used unchanged.
		AliasName = string.IsNullOrWhiteSpace(field.Alias)
			? field.Name.StartsWith('_') ? field.Name[1..] : field.Name
			: field.Alias;
		FieldType = field.Type;
		DataType = field.Type.ToDataType();
	}

	public LayerSourceField(Column column)
	{
		Name = column.InternalName;
		AliasName = column.Name;
		DataType = column.DataType;
	}

	public string Name { get; }

	public string AliasName { get; }

	public FieldType FieldType { get; }

	public string DataType { get; }

	public override string ToString() => Name;
}
