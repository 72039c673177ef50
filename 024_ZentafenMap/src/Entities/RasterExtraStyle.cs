/*
 * Holds per-band minimum and maximum values for a raster and converts them to and from JSON with
 * System.Text.Json. RasterLayer fills this from an image's bands and applies it back to an image.
 */
using System;
using System.Diagnostics;
using System.Text.Json;

namespace Zentafen.Map.Entities;

public class RasterExtraStyle
{
    public MinMax[] BandMinMax { get; set; } = Array.Empty<MinMax>();
    
    public static RasterExtraStyle FromJson(string extraStyleJson)
    {
        try
        {
            // Any parse failure returns an empty style instead of throwing.
            return JsonSerializer.Deserialize<RasterExtraStyle>(extraStyleJson);
        }
        catch
        {
            return new RasterExtraStyle();
        }
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(this);
    }
}

[DebuggerDisplay("Min = {Min},  Max = {Max}")]
public class MinMax
{
    public MinMax()
    {
    }

    public MinMax(double min, double max)
    {
        Min = min;
        Max = max;
    }

    public double Min { get; set; }
    public double Max { get; set; }
}
