/*
 * Describes a MapWinGIS table field by name, alias and type, built either from plain values or
 * from an IField. Width and precision fall back to defaults based on the field type.
 */
using System.Diagnostics;
using MapWinGIS;

namespace Zentafen.Project.Tables
{
	[DebuggerDisplay("Name = {Name}, Alias = {Alias}, FieldType = {FieldType}")]
	public class GisTableField
	{
		public GisTableField(string name, string alias, FieldType fieldType)
		{
			Name = name;
			Alias = alias;
			FieldType = fieldType;
		}

		public GisTableField(IField field)
		{
			Name = field.Name;
			Alias = field.Alias;
			FieldType = field.Type;
			Precision = field.Precision;
			Width = field.Width;
		}

		public string Name { get; set; }

		public string Alias { get; set; }
		
		public int? Precision { get; set; }

		public int? Width { get; set; }
		
		public FieldType FieldType { get; set; }

		/// <summary>
		/// A null or non-positive Width, such as 0, falls back to the width for the type, and a
		/// null result becomes 0.
		/// </summary>
		public int ToWidth() => (Width > 0 ? Width : TableExtensions.ToWidth(FieldType)) ?? 0;

		public int ToPrecision() => (Precision > 0 ? Precision : TableExtensions.ToPrecision(FieldType)) ?? 0;
	}
}
