/*
 * Extends ToolBase with static helpers that give one shapefile shape its own symbol category and
 * compute the planar direction and length between two points.
 */
using Zentafen.Map.Commands;
using Zentafen.Map.Enums;
using Zentafen.Map.Map;
using Zentafen.UIComponents.Dialogs;
using MapWinGIS;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
    public class DrawToolBase:ToolBase
    {
        

        public const int PointSearchDistance = 8;
        protected readonly DrawLayerType[] DrawLayerTypes = { DrawLayerType.Point, DrawLayerType.Correction, DrawLayerType.DrawTemp, DrawLayerType.DrawSnap};

        #region Constructor

        public DrawToolBase(WpfMapControl mapControl) : base(mapControl)
        {
            
        }
       
        #endregion

        #region Draw Symbol
        public static void AddCategorySymbol(int shpIdx, IShapefile shp, ISymbol symbol)
        {
            // The count is read before Add, so it equals the new category's index. With 3
            // categories, the shape gets CatId 3 and is assigned to the new category "3", which
            // matches [CatId] = 3. Each call adds a new category, even for a symbol already in
            // use.
            var categoryCount = shp.Categories.Count;
            shp.EditCellValue(WpfMapControl.NonLabelIdxCatId, shpIdx, categoryCount);
            var category = shp.Categories.Add(shp.Categories.Count.ToString());
            category.ValueType = tkCategoryValue.cvExpression;
            category.Expression = $"[CatId] = {categoryCount}";
            category.MinValue = categoryCount;
            category.MaxValue = categoryCount;

            SymbolsUtils.SetSymbol(category.DrawingOptions, symbol);
            shp.set_ShapeCategory(shpIdx, categoryCount);
        }

       

        /// <summary>
        /// Coincident points give 180. Results are not folded into one range: (0,0) to (1,-1) gives
        /// -45, to (-1,1) gives 135, to (-1,-1) gives 225.
        /// </summary>
        public static double Angle(double x1, double y1, double x2, double y2)
        {
            var adjacent = Math.Abs(x2 - x1);
            var opposite = Math.Abs(y2 - y1);
            // Absolute deltas keep atan2 between 0 and 90 degrees, and the branches below place
            // the result by quadrant. Equal x takes the left-hand branches, so (0,0) to (0,-1)
            // gives 180 + 90 = 270, not -90.
            var angle = Math.Atan2(opposite, adjacent) * 180 / Math.PI;
            if (x1 < x2)
            {
                if (y1 < y2)
                {
                    return angle;
                }
                else
                {
                    return -angle;
                }
            }

            if (y1 < y2)
            {
                return 180 - angle;
            }
            return 180 + angle;
        }

        public static double Distance(double x1, double y1, double x2, double y2)
        {
            // Plain Euclidean length of the segment, in the units of the given coordinates.
            var xt = Math.Pow(x2 - x1, 2);
            var yt = Math.Pow(y2 - y1, 2);
            return Math.Sqrt(xt + yt);
        }
        #endregion
    }
}
