using MapWinGIS;

namespace Zentafen.Map.Entities;

/// <summary>
/// One band of a raster (or one overview of a band): the GDAL band and its index.
/// </summary>
public class RasterBand
{
    public RasterBand(GdalRasterBand band, int index)
    {
        Band = band;
        Index = index;
    }

    public GdalRasterBand Band { get; }

    public int Index { get; }
}
