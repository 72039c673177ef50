/*
 * Exposes the feature layer that holds a raster group's extents.
 */
namespace Zentafen.Map.Interfaces
{
    public interface IRasterGroupLayer
    {
        IFeatureLayer RasterExtentFeatureLayer { get; }
    }
}
