/*
 * Reads and edits one shape and its attribute row in a MapWinGIS shapefile, addressed by Index.
 * Every accessor goes to the shapefile at the current Index, so a cursor can move one instance
 * from shape to shape with SetShapeIndex. Delete tells that cursor which index was removed. The
 * insertion constructors create an empty shape of the shapefile's type and keep the index the
 * shapefile reports after inserting it.
 */
using System;
using System.Text;
using MapWinGIS;
using Zentafen.Geometry;
using Zentafen.Map.Interfaces;
using Zentafen.SystemUtils;

namespace Zentafen.Map.Entities;

/// <summary>
/// IFeature over a shapefile: the shape at Index and its row. Cursors move one instance from shape
/// to shape with SetShapeIndex.
/// </summary>
public class Feature : IFeature
{
    private readonly IShapefile _shapefile;
    private readonly IFeatureCursor _cursor;

    public Feature(IFeatureLayer featureLayer, IShapefile shapefile, IFeatureCursor cursor, int shapeIndex)
    {
        FeatureLayer = featureLayer;
        _shapefile = shapefile;
        _cursor = cursor;
        Index = shapeIndex;
    }

    /// <summary>A new, empty shape of the shapefile's type, inserted at insertIndex (null: at the end).</summary>
    public Feature(int? insertIndex, IFeatureLayer featureLayer, IShapefile shapefile)
        : this(featureLayer, shapefile, null, -1)
    {
        var shape = new Shape();
        shape.Create(shapefile.ShapefileType);
        int index = insertIndex ?? shapefile.NumShapes;
        // index is passed by ref and returns the position the shapefile actually used. If the
        // insertion fails, Index stays -1.
        if (shapefile.EditInsertShape(shape, ref index))
            Index = index;
    }

    /// <summary>A new, empty shape appended to the shapefile.</summary>
    public Feature(IShapefile shapefile)
        : this(null, null, shapefile)
    {
    }

    public int Index { get; private set; }

    public IFeatureLayer FeatureLayer { get; }

    public IShape Shape
    {
        get => _shapefile.get_Shape(Index);
        set => _shapefile.EditUpdateShape(Index, (Shape)value);
    }

    /// <summary>
    /// A negative EPSG code from GetEpsgCode is clamped to 0 before the geometry is built.
    /// </summary>
    public NetTopologySuite.Geometries.Geometry Geometry =>
        Shape.ToGeometry(Math.Max(0, new SpatialReference(_shapefile.GeoProjection).GetEpsgCode()));

    public int NumFields => _shapefile.NumFields;

    public ShpfileType ShapefileType => _shapefile.ShapefileType;

    public string ClassName
    {
        get
        {
            int idx = _shapefile.Table.get_FieldIndexByName("ClassName");
            // A missing ClassName field, or a null value in it, gives an empty string.
            return idx < 0 ? "" : GetValue(idx)?.ToString() ?? "";
        }
    }

    internal void SetShapeIndex(int shapeIndex) => Index = shapeIndex;

    public object GetValue(int fieldIndex) => _shapefile.get_CellValue(fieldIndex, Index);

    public void SetValue(int fieldIndex, object value) => _shapefile.EditCellValue(fieldIndex, Index, value);

    public int GetInt32(int fieldIndex) => Convert.ToInt32(GetValue(fieldIndex));

    public void SetInt32(int fieldIndex, int value) => SetValue(fieldIndex, value);

    public int? GetNullableInt32(int fieldIndex)
    {
        var value = GetValue(fieldIndex);
        // Null, DBNull and blank strings count as no value. Other values go through
        // Convert.ToInt32, which throws on text that is not a number.
        return value == null || value is DBNull || (value is string s && string.IsNullOrWhiteSpace(s)) ? null : Convert.ToInt32(value);
    }

    public Field GetField(int fieldIndex) => _shapefile.get_Field(fieldIndex);

    public IShapefile GetShapefile() => _shapefile;

    public bool Delete()
    {
        if (!_shapefile.EditDeleteShape(Index))
            return false;
        (_cursor as FeatureCursor)?.FeatureDeleted(Index);
        return true;
    }

    /// <summary>
    /// The clone has no cursor, so deleting through the clone notifies no cursor.
    /// </summary>
    public IFeature Clone() => new Feature(FeatureLayer, _shapefile, null, Index);

    public bool Selected => _shapefile.get_ShapeSelected(Index);

    /// <summary>
    /// A negative category index means the shape has no category, which gives null.
    /// </summary>
    public ShapefileCategory Category => CategoryIndex >= 0 ? _shapefile.Categories.get_Item(CategoryIndex) : null;

    public int CategoryIndex => _shapefile.get_ShapeCategory(Index);

    public string GetCategoryInfo(out int categoryIndex)
    {
        categoryIndex = CategoryIndex;
        var category = Category;
        return category == null ? $"Shape {Index}: no category" : $"Shape {Index}: category {categoryIndex} \"{category.Name}\" {category.Expression}";
    }

    public void DumpFeatureValues(string caption)
    {
        var sb = new StringBuilder($"{caption} Feature {Index}:");
        for (int i = 0; i < NumFields; i++)
            sb.Append($" {GetField(i)?.Name}={GetValue(i)}");
        Kernel32.DebugLog(sb.ToString());
    }
}
