using System;

using Zentafen.Map;

namespace MapWinGIS;

public static class TableExtensions
{
    public static IFields Fields(this ITable table)
    {
        // A new wrapper is built on each call.
        return new Fields(table);
    }

    /// <summary>
    /// Finds a field by name (case-insensitive, checks both Name and Alias).
    /// Mimics ESRI GP <c>ITable.FindField</c>.
    /// </summary>
    /// <returns>Zero-based field index, or -1 if not found.</returns>
    public static int FindField(this ITable table, string fieldName)
    {
        for (int a = 0; a < table.NumFields; a++)
        {
            // Name and Alias are tested together for each field, so the lowest index wins. A field
            // whose alias matches at index 1 is returned before one whose name matches at index 3.
            // Matching follows the current culture.
            if (string.Compare(table.get_Field(a).Name, fieldName, StringComparison.CurrentCultureIgnoreCase) == 0 ||
                string.Compare(table.get_Field(a).Alias, fieldName, StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                return a;
            }
        }

        // -1 also results when the table has no fields.
        return -1;
    }

    /// <summary>
    /// Finds a field in a Shapefile by name (case-insensitive, checks both Name and Alias).
    /// Convenience overload so callers that still hold a typed <see cref="Shapefile"/> don't
    /// need to cast to <see cref="IShapefile"/> at each site.
    /// </summary>
    /// <returns>Zero-based field index, or -1 if not found.</returns>
    public static int FindField(this Shapefile shapefile, string fieldName)
    {
        // The first-match rule is the same as in the ITable version: Name and Alias are checked in
        // the same pass.
        for (int a = 0; a < shapefile.NumFields; a++)
        {
            if (string.Compare(shapefile.get_Field(a).Name, fieldName, StringComparison.CurrentCultureIgnoreCase) == 0 ||
                string.Compare(shapefile.get_Field(a).Alias, fieldName, StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                return a;
            }
        }

        return -1;
    }

    /// <summary>
    /// Finds a field in a Shapefile whose Name matches either of two names (case-insensitive).
    /// Convenience overload so callers that still hold a typed <see cref="Shapefile"/> don't
    /// need to cast to <see cref="IShapefile"/> at each site.
    /// </summary>
    /// <returns>Zero-based field index, or -1 if not found.</returns>
    public static int FindField(this Shapefile shapefile, string fieldName1, string fieldName2)
    {
        for (int a = 0; a < shapefile.NumFields; a++)
        {
            // Unlike the single-name overload, Alias is never checked here. Either name may match,
            // and the first such field wins.
            if (string.Compare(shapefile.get_Field(a).Name, fieldName1, StringComparison.CurrentCultureIgnoreCase) == 0 ||
                string.Compare(shapefile.get_Field(a).Name, fieldName2, StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                return a;
            }
        }

        return -1;
    }

    /// <summary>
    /// Maps a <see cref="FieldType"/> to the ESRI <c>esriFieldType</c> equivalent.
    /// </summary>
    public static esriFieldType ToEsriFieldType(this FieldType fieldType)
    {
        // Booleans map to small integers and any unrecognised type maps to String, so this switch
        // never throws.
        return fieldType switch
        {
            FieldType.INTEGER_FIELD => esriFieldType.esriFieldTypeInteger,
            FieldType.DOUBLE_FIELD  => esriFieldType.esriFieldTypeDouble,
            FieldType.DATE_FIELD    => esriFieldType.esriFieldTypeDate,
            FieldType.BOOLEAN_FIELD => esriFieldType.esriFieldTypeSmallInteger,
            FieldType.STRING_FIELD  => esriFieldType.esriFieldTypeString,
            _                       => esriFieldType.esriFieldTypeString,
        };
    }

    /// <summary>
    /// Maps a <see cref="FieldType"/> to the closest column data type.
    /// </summary>
    /// <param name="booleanAsString">
    /// If <c>true</c>, Boolean fields are treated as String (some data sources
    /// do not support BOOLEAN columns).
    /// </param>
    public static ColumnDataType ToColumnDataType(this FieldType fieldType, bool booleanAsString = false)
    {
        // Unrecognised types become String, matching the fallback in ToEsriFieldType.
        return fieldType switch
        {
            FieldType.INTEGER_FIELD => ColumnDataType.Int32,
            FieldType.DOUBLE_FIELD  => ColumnDataType.Double,
            FieldType.DATE_FIELD    => ColumnDataType.DateTime,
            FieldType.BOOLEAN_FIELD => booleanAsString ? ColumnDataType.String : ColumnDataType.Boolean,
            FieldType.STRING_FIELD  => ColumnDataType.String,
            _                       => ColumnDataType.String,
        };
    }

    /// <summary>
    /// Returns the numeric precision (decimal places) for the field.
    /// Only meaningful for <see cref="FieldType.DOUBLE_FIELD"/>; all other types return 0.
    /// </summary>
    public static int ToPrecision(this Field field) => field.Type.ToPrecision();

    /// <summary>
    /// Returns the field width.
    /// When the field width is not explicitly set, a sensible default is derived
    /// from the <see cref="FieldType"/>.
    /// </summary>
    public static int ToWidth(this Field field) => field.Width <= 0 ? field.Type.ToWidth() : field.Width;

    /// <summary>
    /// Returns the default numeric precision for the given <see cref="FieldType"/>.
    /// </summary>
    public static int ToPrecision(this FieldType fieldType)
    {
        if (fieldType == FieldType.DOUBLE_FIELD)
        {
            // Only DOUBLE_FIELD gets decimal places; every other type, including unrecognised
            // values, yields 0.
            return 12;
        }

        return 0;
    }

    /// <summary>
    /// Returns the default display width for the given <see cref="FieldType"/>.
    /// </summary>
    public static int ToWidth(this FieldType fieldType)
    {
        // Unrecognised types fall back to width 10 rather than throwing.
        return fieldType switch
        {
            FieldType.STRING_FIELD  => 50,
            FieldType.INTEGER_FIELD => 12,
            FieldType.BOOLEAN_FIELD => 5,
            FieldType.DATE_FIELD    => 12,
            FieldType.DOUBLE_FIELD  => 18,
            _                       => 10,
        };
    }
}
