using MapWinGIS;

namespace Zentafen.Map.Interfaces
{
    /// <summary>
    /// One shape of a shapefile together with its attribute row (field values by field index).
    /// </summary>
    public interface IFeature
    {
        int Index { get; }
        IShape Shape { get; set; }
        NetTopologySuite.Geometries.Geometry Geometry { get; }
        IFeatureLayer FeatureLayer { get; }
        int NumFields { get; }
        ShpfileType ShapefileType { get; }

        /// <summary>The value of the ClassName field, or "" when there is none.</summary>
        string ClassName { get; }

        object GetValue(int fieldIndex);
        void SetValue(int fieldIndex, object value);
        int GetInt32(int fieldIndex);
        void SetInt32(int fieldIndex, int value);

        /// <summary>Null for a null or empty cell.</summary>
        int? GetNullableInt32(int fieldIndex);

        Field GetField(int fieldIndex);
        IShapefile GetShapefile();

        /// <summary>Removes the shape and its row from the shapefile.</summary>
        bool Delete();

        /// <summary>A feature for the same shape that no cursor moves on.</summary>
        IFeature Clone();

        /// <summary>Writes the field values to the debug log.</summary>
        void DumpFeatureValues(string caption);
        bool Selected { get; }
        /// <summary>The shapefile category the shape is drawn with (null for none) and its index (-1).</summary>
        ShapefileCategory Category { get; }
        int CategoryIndex { get; }
        /// <summary>A line telling the shape's category (index, name, expression); categoryIndex is its index or -1.</summary>
        string GetCategoryInfo(out int categoryIndex);
    }
}
