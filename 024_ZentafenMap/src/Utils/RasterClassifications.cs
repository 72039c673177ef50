/*
 * Raster classification kinds; EqualIntervals is 0 and so is the default.
 */
namespace Zentafen.Map.Utils;
public enum RasterClassifications
{
    EqualIntervals,
    EqualCount,
    UniqueValues
}
