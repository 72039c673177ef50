using System.Collections.Generic;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Entities;

namespace Zentafen.Map.Utils;

public static partial class RasterUtils
{
    /// <summary>
    /// Classifies band bandIndex of the image between min and max into count classes by the
    /// engine's band classifier; null when the band is missing or cannot be classified.
    /// </summary>
    public static MapWinGIS.GridColorScheme Classify(MapWinGIS.IImage image, RasterClassifications classification, int count, int bandIndex, double min, double max) =>
        image.get_Band(bandIndex)?.Classify(min, max, System.Enum.Parse<MapWinGIS.tkClassificationType>("ct" + classification), count);

    /// <summary>
    /// The legend of a raster layer: one entry per break of its colour scheme ("low - high" when a
    /// break has no caption), or the layer's name when it has no scheme.
    /// </summary>
    public static List<SymbolInfo> MakeSymbolInfos(RasterLayer rasterLayer)
    {
        var list = new List<SymbolInfo>();
        var scheme = rasterLayer.Image?.CustomColorScheme;
        for (var i = 0; i < (scheme?.NumBreaks ?? 0); i++)
        {
            var colorBreak = scheme.get_Break(i);
            list.Add(new SymbolInfo(null, string.IsNullOrEmpty(colorBreak.Caption) ? $"{colorBreak.LowValue} - {colorBreak.HighValue}" : colorBreak.Caption));
        }
        if (list.Count == 0)
            list.Add(new SymbolInfo(null, rasterLayer.Name));
        return list;
    }
}
