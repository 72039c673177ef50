using System.Collections.Generic;
using System.Linq;
using MapWinGIS;
using Zentafen.Map.Enums;

namespace Zentafen.Map.Entities
{
    /// <summary>
    /// The colour scheme of a raster (a MapWinGIS GridColorScheme): the colouring and gradient of
    /// all its breaks at once.
    /// </summary>
    public partial class RasterColorScheme
    {
        private GridColorScheme Scheme => (GridColorScheme)InternalObject;

        private IEnumerable<GridColorBreak> Breaks => Enumerable.Range(0, Scheme.NumBreaks).Select(Scheme.get_Break);

        public void ApplyGradientModel(GridGradientModel gradientModel) => Scheme.ApplyGradientModel((GradientModel)gradientModel);

        public void ApplyColoringType(GridColoringType coloringType) => Scheme.ApplyColoringType((ColoringType)coloringType);

        /// <summary>The colouring of the breaks; Mixed when they differ.</summary>
        public GridColoringType ColoringType
        {
            get
            {
                var types = Breaks.Select(b => b.ColoringType).Distinct().ToList();
                return types.Count == 1 ? (GridColoringType)types[0] : GridColoringType.Mixed;
            }
        }

        /// <summary>True when a break runs from one colour to another.</summary>
        public bool ColorGradientWithinCategory => Breaks.Any(b => b.LowColor != b.HighColor);
    }
}
