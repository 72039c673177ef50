using MapWinGIS;
using Zentafen.Map.Entities;
using Zentafen.Map.Enums;
using Xunit;

namespace Zentafen.Tests.UIComponents
{
    /// <summary>
    /// The raster rendering dialog reads the colouring of a band's scheme from its breaks: one
    /// colouring for all, or Mixed; a gradient when a break runs from one colour to another.
    /// </summary>
    public class RasterColorSchemeTests
    {
        [Fact]
        public void ReadsTheColouringAndGradientOfTheBreaks()
        {
            var grid = new GridColorScheme();
            grid.InsertBreak(new GridColorBreak { LowValue = 0, HighValue = 10, LowColor = 0xFF, HighColor = 0xFF });
            grid.InsertBreak(new GridColorBreak { LowValue = 10, HighValue = 20, LowColor = 0xFF00, HighColor = 0xFF00 });
            var scheme = new RasterColorScheme(grid);

            scheme.ApplyColoringType(GridColoringType.Hillshade);
            Assert.Equal(GridColoringType.Hillshade, scheme.ColoringType);
            Assert.False(scheme.ColorGradientWithinCategory);

            grid.get_Break(1).ColoringType = ColoringType.RandomColoring;
            grid.get_Break(1).HighColor = 0xFF0000;
            Assert.Equal(GridColoringType.Mixed, scheme.ColoringType);
            Assert.True(scheme.ColorGradientWithinCategory);
        }
    }
}
