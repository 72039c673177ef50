/*
 * Describes one attribute column of a map layer and converts its type between the database type
 * name in DataType, the ColumnDataType enum, the .NET Type, the MapWinGIS FieldType and
 * esriFieldType. The enum form sits in a private cache. SetColumnDataType fills that cache
 * directly, or ColumnType fills it lazily by parsing DataType the first time it is read.
 * DataTypeFromResultType turns raw type names from a query result into the names that
 * DataTypeToColumnDataType and Type accept. ToField then builds a MapWinGIS field from the name,
 * the alias and the cached type.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using MapWinGIS;
using System;
using System.Diagnostics;

namespace Zentafen.Map
{
	[DebuggerDisplay("Name = {Name}, DataType = {DataType}, ColumnType = {ColumnType}")]
	public class Column
	{
		/// <summary>
		/// Null until it is set or first derived. Once it is filled, ColumnType no longer follows
		/// later changes to DataType.
		/// </summary>
		private ColumnDataType? _columnDataType;

		public Column()
		{
		}

		public Column(string name, int dbColumnIndex, AttributeType attributeType)
		{
			Name = name;
			DbColumnIndex = dbColumnIndex;
			AttributeType = attributeType;
		}

		public string Name { get; set; }

		public string AliasName { get; set; }

		public string DataType { get; set; }

		public int DbColumnIndex { get; set; } = 0;

		public int FeatureColumnIndex { get; set; } = 0;

		/// <summary>
		/// When set, ToField uses it in place of Name for the field name.
		/// </summary>
		public string InternalName { get; set; } = null;

		public AttributeType AttributeType { get; set; }

		public int MetaId { get; set; } = 0;

		public bool IsExtra { get; set; } = false;

		public int? Length { get; set; }

		/// <summary>
		/// Keeps the cache and DataType in step: for example, Double stores the enum and sets
		/// DataType to "double precision".
		/// </summary>
		public void SetColumnDataType(ColumnDataType columnDataType)
		{
			_columnDataType = columnDataType;
			DataType = ColumnDataTypeToDataType(columnDataType);
		}

		/// <summary>
		/// Goes through ToColumnDataType, so every Zentafen type that method does not list ends up
		/// as String.
		/// </summary>
		public void SetColumnDataType(ZentafenDataType zentafenDataType)
		{
			SetColumnDataType(ToColumnDataType(zentafenDataType));
		}

		/// <summary>
		/// Sets only the cached enum and leaves DataType as it was. It returns this so calls can be
		/// chained. byte[] is taken as Geometry, and any other type throws.
		/// </summary>
		public Column SetColumnDataType(Type dataType)
		{
			if (dataType == typeof(int))
			{
				_columnDataType = ColumnDataType.Int32;
			}
			else if (dataType == typeof(short))
			{
				_columnDataType = ColumnDataType.Int16;
			}
			else if (dataType == typeof(string))
			{
				_columnDataType = ColumnDataType.String;
			}
			else if (dataType == typeof(double))
			{
				_columnDataType = ColumnDataType.Double;
			}
			else if (dataType == typeof(bool))
			{
				_columnDataType = ColumnDataType.Boolean;
			}
			else if (dataType == typeof(DateTime))
			{
				_columnDataType = ColumnDataType.DateTime;
			}
			else if (dataType == typeof(byte[]))
			{
				_columnDataType = ColumnDataType.Geometry;
			}
			else
			{
				throw new ApplicationException($"Unsupported DataType: {dataType}");
			}
			return this;
		}

		public ColumnDataType ColumnType
		{
			get
			{
				// The first read parses DataType, which throws for an unknown or null name. Later
				// reads return the cached value.
				if (_columnDataType == null)
				{
					_columnDataType = DataTypeToColumnDataType(DataType);
				}
				return (ColumnDataType)_columnDataType;
			}
		}

		/// <summary>
		/// Matches on the lowercased name, exactly for "integer" and by prefix for the rest, so
		/// lengths and qualifiers pass: "character varying(50)" gives String, "numeric(10,2)" gives
		/// Double and "timestamp with time zone" gives DateTime. A null name throws
		/// NullReferenceException.
		/// </summary>
		public static ColumnDataType DataTypeToColumnDataType(string dataType)
		{
			if (dataType.ToLower() == "integer")
			{
				return ColumnDataType.Int32;
			}
			else if (dataType.ToLower().StartsWith("smallint"))
			{
				return ColumnDataType.Int16;
			}
			else if (dataType.ToLower().StartsWith("character varying"))
			{
				return ColumnDataType.String;
			}
			else if (dataType.ToLower().StartsWith("single precision"))
			{
				return ColumnDataType.Single;
			}
			else if (dataType.ToLower().StartsWith("numeric") || dataType.ToLower().StartsWith("double precision"))
			{
				return ColumnDataType.Double;
			}
			else if (dataType.ToLower().StartsWith("bool"))
			{
				return ColumnDataType.Boolean;
			}
			else if (dataType.ToLower().StartsWith("text"))
			{
				return ColumnDataType.String;
			}
			else if (dataType.ToLower().StartsWith("timestamp"))
			{
				return ColumnDataType.DateTime;
			}
			else if (dataType.ToLower().StartsWith("geometry"))
			{
				return ColumnDataType.Geometry;
			}
			else
			{
				throw new ApplicationException("Unsupported DataType: " + dataType);
			}
		}

		/// <summary>
		/// Maps DataType to the matching .NET type. Unrecognised values throw here.
		/// </summary>
		public Type Type
		{
			get
			{
				// Uses the same prefixes as DataTypeToColumnDataType, so "single precision" gives
				// float and numeric gives double. It reads DataType directly and ignores the
				// cached enum.
				if (DataType.ToLower() == "integer")
				{
					return typeof(int);
				}
				else if (DataType.ToLower().StartsWith("smallint"))
				{
					return typeof(short);
				}
				else if (DataType.ToLower().StartsWith("character varying"))
				{
					return typeof(string);
				}
				else if (DataType.ToLower().StartsWith("numeric") || DataType.ToLower().StartsWith("double precision"))
				{
					return typeof(double);
				}
				else if (DataType.ToLower().StartsWith("bool"))
				{
					return typeof(bool);
				}
				else if (DataType.ToLower().StartsWith("text"))
				{
					return typeof(string);
				}
				else if (DataType.ToLower().StartsWith("single precision"))
				{
					return typeof(float);
				}
				else if (DataType.ToLower().StartsWith("timestamp"))
				{
					return typeof(DateTime);
				}
				else if (DataType.ToLower().StartsWith("geometry"))
				{
					return typeof(byte[]);
				}
				else
				{
					throw new ApplicationException("Unsupported DataType: " + DataType);
				}
			}
		}

		public esriFieldType FieldType
		{
			get
			{
				// Reads ColumnType, so a DataType not yet parsed is parsed here. Boolean is
				// reported as esriFieldTypeSmallInteger, the same as Int16.
				switch (ColumnType)
				{
					case ColumnDataType.Int16:
						return esriFieldType.esriFieldTypeSmallInteger;

					case ColumnDataType.Int32:
						return esriFieldType.esriFieldTypeInteger;

					case ColumnDataType.Single:
						return esriFieldType.esriFieldTypeSingle;

					case ColumnDataType.Double:
						return esriFieldType.esriFieldTypeDouble;

					case ColumnDataType.String:
						return esriFieldType.esriFieldTypeString;

					case ColumnDataType.DateTime:
						return esriFieldType.esriFieldTypeDate;

					case ColumnDataType.Boolean:
						return esriFieldType.esriFieldTypeSmallInteger;

					case ColumnDataType.Geometry:
						return esriFieldType.esriFieldTypeGeometry;

					default:
						throw new ApplicationException("Unsupported ColumnType: " + ColumnType.ToString());
				}
			}
		}

		/// <summary>
		/// Produces names that DataTypeToColumnDataType parses back to the same value; Single gives
		/// "single precision". Any value not listed falls back to "text".
		/// </summary>
		public static String ColumnDataTypeToDataType(ColumnDataType columnDataType)
		{
			switch (columnDataType)
			{
				case ColumnDataType.Boolean:
					return "bool";

				case ColumnDataType.DateTime:
					return "timestamp";

				case ColumnDataType.Double:
					return "double precision";

				case ColumnDataType.Geometry:
					return "geometry";

				case ColumnDataType.Int16:
					return "smallint";

				case ColumnDataType.Int32:
					return "integer";

				case ColumnDataType.Single:
					return "single precision";

				case ColumnDataType.String:
					return "text";

				default:
					return "text";
			}
		}

		/// <summary>
		/// Several source types collapse into one: CharacterVarying, Text and String give String;
		/// Integer and BigInt give Int32; Decimal gives Double; any type not listed gives String.
		/// </summary>
		public static ColumnDataType ToColumnDataType(ZentafenDataType zentafenDataType)
		{
			switch (zentafenDataType)
			{
				case ZentafenDataType.CharacterVarying:
				case ZentafenDataType.Text:
				case ZentafenDataType.String:
					return ColumnDataType.String;

				case ZentafenDataType.Boolean:
					return ColumnDataType.Boolean;

				case ZentafenDataType.Integer:
				case ZentafenDataType.BigInt:
					return ColumnDataType.Int32;

				case ZentafenDataType.Decimal:
					return ColumnDataType.Double;

				case ZentafenDataType.Timestamp:
					return ColumnDataType.DateTime;

				default:
					return ColumnDataType.String;
			}
		}

		/// <summary>
		/// Normalises a result type name into one of the names parsed above: "int2" gives
		/// "smallint", "int4" and "bigint" give "integer", "float8" gives "double precision" and
		/// "timestamptz" gives "timestamp". The exact checks ignore case, but the "character
		/// varying" containment test does not. The .NET type is consulted only after every name
		/// test fails, and there byte[] counts as geometry.
		/// </summary>
		public static string DataTypeFromResultType(string dataType, Type type)
		{
			if (string.Compare(dataType, "int2", StringComparison.OrdinalIgnoreCase) == 0)
			{
				return "smallint";
			}
			else if (string.Compare(dataType, "smallint", StringComparison.OrdinalIgnoreCase) == 0)
			{
				return "smallint";
			}
			else if (string.Compare(dataType, "int4", StringComparison.OrdinalIgnoreCase) == 0)
			{
				return "integer";
			}
			else if (string.Compare(dataType, "integer", StringComparison.OrdinalIgnoreCase) == 0)
			{
				return "integer";
			}
			else if (string.Compare(dataType, "bigint", StringComparison.OrdinalIgnoreCase) == 0)
			{
				return "integer";
			}
			else if (string.Compare(dataType, "varchar", StringComparison.OrdinalIgnoreCase) == 0 || dataType.Contains("character varying"))
			{
				return "character varying";
			}
			else if (string.Compare(dataType, "float8", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(dataType, "double precision", StringComparison.OrdinalIgnoreCase) == 0)
			{
				return "double precision";
			}
			else if (string.Compare(dataType, "boolean", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(dataType, "bool", StringComparison.OrdinalIgnoreCase) == 0)
			{
				return "boolean";
			}
			else if (string.Compare(dataType, "bytea", StringComparison.OrdinalIgnoreCase) == 0)
			{
				return "geometry";
			}
			else if (string.Compare(dataType, "text", StringComparison.OrdinalIgnoreCase) == 0)
			{
				return "text";
			}
			else if (dataType.StartsWith("timestamp", StringComparison.OrdinalIgnoreCase))
			{
				return "timestamp";
			}
			else if (dataType.StartsWith("numeric", StringComparison.OrdinalIgnoreCase))
			{
				return "numeric";
			}
			else if (type == typeof(byte[]) || string.Compare(dataType, "public.geometry", true) == 0)
			{
				return "geometry";
			}
			else
			{
				throw new ApplicationException("Unsupported DataType: " + dataType);
			}
		}

		/// <summary>
		/// Trims and lowercases the name, so " ST_Polygon " gives Polygon. An unknown name returns
		/// None instead of throwing.
		/// </summary>
		public static Db.Common.Entities.GeometryType FromPostgisGeometryType(string geometryType)
		{
			switch (geometryType.Trim().ToLower())
			{
				case "st_point":
					return Db.Common.Entities.GeometryType.Point;
				case "st_multipoint":
					return Db.Common.Entities.GeometryType.MultiPoint;
				case "st_linestring":
					return Db.Common.Entities.GeometryType.LineString;
				case "st_multilinestring":
					return Db.Common.Entities.GeometryType.MultiLineString;
				case "st_polygon":
					return Db.Common.Entities.GeometryType.Polygon;
				case "st_multipolygon":
					return Db.Common.Entities.GeometryType.MultiPolygon;
				case "st_geomcollection":
					return Db.Common.Entities.GeometryType.GeometryCollection;
			}
			return Db.Common.Entities.GeometryType.None;
		}

		/// <summary>
		/// Reading ColumnType here throws if DataType is unsupported and no type was set.
		/// </summary>
		public Field ToField()
		{
			var field = new FieldClass();
			field.Name = InternalName ?? Name;
			field.Alias = AliasName;
			field.Type = ColumnType.ToFieldType();
			return field;
		}
	}
}
