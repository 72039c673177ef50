/*
 * Sizes and colours for laying out and drawing graph nodes and relations.
 */
using System.Windows;
using System.Windows.Media;

namespace Zentafen.IntrasisApp.GraphWindow.ViewModels
{
    public class GraphConstants
    {
        public const double MinNodeWidth = 80.0;
        public const double NodeHeight = 40.0;
        public const int LevelSeparation = 100;
        public const int SiblingSeparation = 10;
        public const int ChartMargin = 100;

        /// <summary>
        /// Distance between the tops of adjacent levels: 40 + 100 = 140.
        /// </summary>
        public const double LevelHeight = NodeHeight + LevelSeparation;
        public static GridLength NodeColorBarHeight = new GridLength(4);
        public static Color NodeColor = Color.FromRgb(240, 241, 244);
        public const double RelationStrokeThickness = 1;
        public static Color RootBorderColor = Color.FromRgb(107, 110, 112);
        public static Color RelationColor = Color.FromRgb(158, 173, 188);
    }
}
