/*
 * Turns an esriFieldType value into a short, readable label.
 */
using System;

namespace Zentafen.Map
{
	public static class esriFieldTypeExtensions
	{
		/// <summary>
		/// Each listed type has a fixed label, and OID and GlobalID get longer descriptive text. An
		/// unlisted value throws ApplicationException instead of returning a default.
		/// </summary>
		public static string ToDataType(this esriFieldType val)
		{
			switch (val)
			{
				// These labels differ from Column's database names: small integers read "Short"
				// and single-precision values read "Float".
				case esriFieldType.esriFieldTypeSmallInteger:
					return "Short";
				case esriFieldType.esriFieldTypeInteger:
					return "Integer";
				case esriFieldType.esriFieldTypeSingle:
					return "Float";
				case esriFieldType.esriFieldTypeDouble:
					return "Double";
				case esriFieldType.esriFieldTypeString:
					return "String";
				case esriFieldType.esriFieldTypeDate:
					return "Date";
				case esriFieldType.esriFieldTypeOID:
					return "OID (Object identifier)";
				case esriFieldType.esriFieldTypeGeometry:
					return "Geometry";
				case esriFieldType.esriFieldTypeBlob:
					return "Blob";
				case esriFieldType.esriFieldTypeRaster:
					return "Raster";
				case esriFieldType.esriFieldTypeGUID:
					return "Guid";
				case esriFieldType.esriFieldTypeGlobalID:
					return "ESRI Global Id";
				case esriFieldType.esriFieldTypeXML:
					return "XML";
				default:
					throw new ApplicationException("Unknown esriFieldType: " + val.ToString());
			}
		}
	}
}
