using System.Collections.Generic;
using System.Linq;
using Zentafen.Map.Utils;

namespace MapWinGIS
{
    /// <summary>Shapefile helpers the main program calls.</summary>
    public static class MapWinGISAppExtensions
    {
        /// <summary>A copy of every shape with its field names adjusted and the listed boolean columns as Yes/No text.</summary>
        public static IShapefile DeepCloneExt(this IShapefile sf, FieldNameAdjustment fieldNameAdjustment, List<string> booleanColumns) =>
            sf.DeepClone(false, fieldNameAdjustment, booleanColumns);

        /// <summary>A copy holding only the shapes at the indices (with their attributes); sf's selection becomes those shapes.</summary>
        public static IShapefile SelectShapes(this IShapefile sf, int[] shapeIndices)
        {
            sf.SelectNone();
            foreach (var index in shapeIndices) sf.set_ShapeSelected(index, true);
            return sf.DeepClone(true);
        }
    }
}

namespace MapWinGIS
{
    public static partial class MapWinGISExtensions
    {
        /// <summary>The rectangle of the extents as a polygon shape.</summary>
        public static Shape ToShape(Extents extents) => extents.ToShape();

        /// <summary>The PublicIds of the selected features of the map's layers that have a PublicId field.</summary>
        public static List<int> GetSelectedFeatures(this AxMapWinGIS.AxMap map)
        {
            var result = new List<int>();
            for (int pos = 0; pos < map.NumLayers; pos++)
            {
                var sf = map.get_Shapefile(map.get_LayerHandle(pos));
                int field = sf?.NumSelected > 0 ? sf.get_FieldIndexByName("PublicId") : -1;
                if (field >= 0)
                    result.AddRange(sf.GetSelected(field));
            }
            return result;
        }
    }
}

namespace Zentafen.Map.Utils
{
    public static partial class MapUtils
    {
        /// <summary>
        /// Renames the shapefile's fields to what a dBase file takes (special characters and dots out,
        /// 10 characters at most, unique); a renamed field keeps its former name as alias.
        /// </summary>
        public static void AdjustFieldNames(MapWinGIS.IShapefile shapefile)
        {
            var used = new HashSet<string>();
            for (int i = 0; i < shapefile.NumFields; i++)
            {
                var field = shapefile.get_Field(i);
                var name = field.Name.Trim().ReplaceSpecialChars().Replace(".", "").TrimName(used, 10);
                used.Add(name);
                if (name == field.Name) continue;
                if (string.IsNullOrEmpty(field.Alias) || field.Alias == field.Name)
                    field.Alias = field.Name;
                field.Name = name;
            }
        }
    }
}
