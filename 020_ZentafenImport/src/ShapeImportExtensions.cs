using MapWinGIS;
using Zentafen.Geometry;
using Zentafen.Map.Interfaces;

namespace Zentafen.Import
{
    /// <summary>
    /// What the shape import (ImportUtils.ParseIcshape) asks of a feature and its shape.
    /// </summary>
    public static class ShapeImportExtensions
    {
        /// <summary>Index of the first field whose alias is the given one, or -1.</summary>
        public static int FindFieldByAliasName(this IFeature feature, string aliasName)
        {
            for (int i = 0; i < feature.NumFields; i++)
            {
                if (feature.GetField(i).Alias == aliasName)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>Gives every point of the shape the height z.</summary>
        public static void ApplyZValues(this IShape shape, double z)
        {
            for (int i = 0; i < shape.NumPoints; i++)
            {
                var point = shape.get_Point(i);
                point.Z = z;
                shape.set_Point(i, point);
            }
        }

        /// <summary>Sets the missing M values of the shape as for a geometry (GeometryMValues).</summary>
        public static void ApplyMValues(this IShape shape)
        {
            var geometry = shape.ToGeometry(0, true);
            geometry.ApplyMValues();
            shape.ImportFromGeometry(geometry, true, true);
        }
    }
}
