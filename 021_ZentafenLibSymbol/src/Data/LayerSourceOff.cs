/*
 * Reads a MapWinGIS shapefile's attribute table one column at a time. The constructor sets the OGC
 * geometry type and a default LibSymbolType from the shapefile type. Fields and cells are read
 * from the shapefile on each call, and nothing is cached. Each Read method checks the field's
 * declared type, walks every row, skips null cells and returns a list; on any exception, a type
 * mismatch included, it logs and returns null instead.
 */
using Zentafen.Db.Common;
using Zentafen.LibSymbol.Symbol;
using MapWinGIS;
using NetTopologySuite.Geometries;

namespace Zentafen.LibSymbol.Data;

public class LayerSourceOff : ILayerDataSourceOff
{
    /// <summary>
    /// shp must be non-null, because its ShapefileType is read at once; the geometry type and
    /// symbol type are set only here.
    /// </summary>
    public LayerSourceOff(IShapefile shp)
    {
        Shapefile = shp;
        // Maps in two steps through GeoObjectType: SHP_POLYLINEZ gives GeoObjectType.Polyline, and
        // an extension on GeoObjectType then gives the OGC type.
        GeometryType = shp.ShapefileType.ToGeoObjectType().ToOgcGeometryType();
        // M and Z variants get the same symbol as their plain type, and multipoints share the
        // marker symbol with points. Any other type also falls back to SimpleMarkerSymbol.
        switch (shp.ShapefileType)
        {
            case ShpfileType.SHP_POINT or ShpfileType.SHP_POINTM or ShpfileType.SHP_POINTZ:
            case ShpfileType.SHP_MULTIPOINT or ShpfileType.SHP_MULTIPOINTM or ShpfileType.SHP_MULTIPOINTZ:
                SymbolType = LibSymbolType.SimpleMarkerSymbol;
                break;
            case ShpfileType.SHP_POLYLINE or ShpfileType.SHP_POLYLINEM or ShpfileType.SHP_POLYLINEZ:
                SymbolType = LibSymbolType.SimpleLineSymbol;
                break;
            case ShpfileType.SHP_POLYGON or ShpfileType.SHP_POLYGONM or ShpfileType.SHP_POLYGONZ:
                SymbolType = LibSymbolType.SimpleFillSymbol;
                break;
            default:
                SymbolType = LibSymbolType.SimpleMarkerSymbol;
                break;
        }
    }

    public IShapefile Shapefile { get; }
    public LibSymbolType SymbolType { get; private set; }
    public OgcGeometryType GeometryType { get; private set; }
    public int FieldCount => Shapefile.NumFields;

    /// <summary>
    /// Copies the name and type into a new LayerSourceField on each call, so later changes to the
    /// field are not reflected, and AliasName equals the name.
    /// </summary>
    public ILayerSourceField GetField(int index)
    {
        Field field = Shapefile.get_Field(index);
        return new LayerSourceField(field.Name, field.Type);
    }

    public string GetFieldName(int index)
    {
        Field field = Shapefile.get_Field(index);
        // The null-conditional gives null here, rather than an exception, when get_Field returns
        // no field.
        return field?.Name;
    }

    public FieldType GetFieldType(int index)
    {
        Field field = Shapefile.get_Field(index);
        return field.Type;
    }

    /// <summary>
    /// Returns every non-null cell of a DOUBLE_FIELD column in row order, duplicates kept: rows
    /// 1.5, null, 1.5 give [1.5, 1.5]. An empty table gives an empty list.
    /// </summary>
    public List<double> ReadAllDoubleValues(int index)
    {
        var values = new List<double>();
        try
        {
            // The exception is thrown inside the try, so a type mismatch ends in the catch and
            // returns null. An INTEGER_FIELD column is refused, not widened to double.
            if (Shapefile.get_Field(index).Type != FieldType.DOUBLE_FIELD)
            {
                throw new ApplicationException("field is not Double!");
            }

            for (int i = 0; i < Shapefile.Table.NumRows; i++)
            {
                object? cell = Shapefile.Table.get_CellValue(index, i);
                double? value = cell is null ? null : Convert.ToDouble(cell);

                if (value.HasValue)
                {
                    values.Add(value.Value);
                }
            }

            return values;
        }
        catch (Exception ex)
        {
            SystemUtils.Kernel32.DebugLog(ex.ToString());
            return null;
        }
    }

    /// <summary>
    /// Works like ReadAllDoubleValues, but for INTEGER_FIELD columns, converting each cell with
    /// Convert.ToInt32; a DOUBLE_FIELD column returns null.
    /// </summary>
    public List<int> ReadAllIntValues(int index)
    {
        var values = new List<int>();
        try
        {
            if (Shapefile.get_Field(index).Type != FieldType.INTEGER_FIELD)
            {
                throw new ApplicationException("field is not Integer!");
            }

            for (int i = 0; i < Shapefile.Table.NumRows; i++)
            {
                object? cell = Shapefile.Table.get_CellValue(index, i);
                int? value = cell is null ? null : Convert.ToInt32(cell);

                if (value.HasValue)
                {
                    values.Add(value.Value);
                }
            }

            return values;
        }
        catch (Exception ex)
        {
            SystemUtils.Kernel32.DebugLog(ex.ToString());
            return null;
        }
    }

    /// <summary>
    /// Collects the distinct non-null values of an INTEGER_FIELD column through a HashSet: rows 3,
    /// 1, 3, null give the two values 3 and 1. The list order follows HashSet enumeration, which is
    /// not guaranteed to match first-seen order.
    /// </summary>
    public List<int> ReadUniqueIntValues(int index)
    {
        var values = new HashSet<int>();
        try
        {
            if (Shapefile.get_Field(index).Type != FieldType.INTEGER_FIELD)
            {
                throw new ApplicationException("field is not Integer!");
            }

            var count = Shapefile.Table.NumRows;
            for (int i = 0; i < count; i++)
            {
                object? cell = Shapefile.Table.get_CellValue(index, i);
                int? value = cell is null ? null : Convert.ToInt32(cell);

                // Null cells are dropped, so an all-null column gives an empty list, not null.
                if (value.HasValue && !values.Contains(value.Value))
                {
                    values.Add(value.Value);
                }
            }

            return values.ToList();
        }
        catch (Exception ex)
        {
            SystemUtils.Kernel32.DebugLog(ex.ToString());
            return null;
        }
    }

    /// <summary>
    /// Collects the distinct non-null doubles of a DOUBLE_FIELD column. Equality is exact, so
    /// values that differ only in the last bit stay separate entries.
    /// </summary>
    public List<double> ReadUniqueDoubleValues(int index)
    {
        var values = new HashSet<double>();
        try
        {
            if (Shapefile.get_Field(index).Type != FieldType.DOUBLE_FIELD)
            {
                throw new ApplicationException("field is not Double!");
            }

            var count = Shapefile.Table.NumRows;
            for (int i = 0; i < count; i++)
            {
                object? cell = Shapefile.Table.get_CellValue(index, i);
                double? value = cell is null ? null : Convert.ToDouble(cell);

                if (value.HasValue && !values.Contains(value.Value))
                {
                    values.Add(value.Value);
                }
            }

            return values.ToList();
        }
        catch (Exception ex)
        {
            SystemUtils.Kernel32.DebugLog(ex.ToString());
            return null;
        }
    }

    /// <summary>
    /// Collects the distinct non-null strings of a STRING_FIELD column under default case-sensitive
    /// ordinal equality, so "A" and "a" are both kept. Unlike ILayerDataSource's version, it has no
    /// null flag or row limit.
    /// </summary>
    public List<string> ReadUniqueStringValues(int index)
    {
        var values = new HashSet<string>();
        try
        {
            if (Shapefile.get_Field(index).Type != FieldType.STRING_FIELD)
            {
                throw new ApplicationException("field is not string!");
            }

            for (int i = 0; i < Shapefile.Table.NumRows; i++)
            {
                object? cell = Shapefile.Table.get_CellValue(index, i);
                string? value = cell is null ? null : Convert.ToString(cell);

                if (value is not null)
                {
                    if (!values.Contains(value))
                    {
                        values.Add(value);
                    }
                }
            }

            return values.ToList();
        }
        catch (Exception ex)
        {
            SystemUtils.Kernel32.DebugLog(ex.ToString());
            return null;
        }
    }
}
