/*
 * Converts between the ColumnDataType enum and the MapWinGIS field types.
 */
using MapWinGIS;
using System;

namespace Zentafen.Map
{
	public static class ColumnDataTypeExtensions
	{
		/// <summary>
		/// The data type name of a MapWinGIS field type, as Column.DataType holds it.
		/// </summary>
		public static string ToDataType(this FieldType fieldType) => Column.ColumnDataTypeToDataType(fieldType.ToColumnDataType());

		/// <summary>
		/// Narrows to the MapWinGIS field kinds: Int16 and Int32 both give INTEGER_FIELD, Single
		/// and Double give DOUBLE_FIELD, and Geometry becomes STRING_FIELD. The size distinction is
		/// lost on the way.
		/// </summary>
		public static FieldType ToFieldType(this ColumnDataType columnDataType)
		{
			switch (columnDataType)
			{
				case ColumnDataType.Int16:
				case ColumnDataType.Int32:
					return FieldType.INTEGER_FIELD;

				case ColumnDataType.Single:
				case ColumnDataType.Double:
					return FieldType.DOUBLE_FIELD;

				case ColumnDataType.String:
					return FieldType.STRING_FIELD;

				case ColumnDataType.DateTime:
					return FieldType.DATE_FIELD;

				case ColumnDataType.Boolean:
					return FieldType.BOOLEAN_FIELD;

				case ColumnDataType.Geometry:
					return FieldType.STRING_FIELD;

				default:
					throw new ApplicationException($"Unsupported ColumnDataType: {columnDataType}");
			}
		}
	}
}
