using System.Collections.Generic;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Entities;

namespace Zentafen.Map.Utils;

public static partial class RasterUtils
{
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
