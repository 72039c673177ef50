/*
 * Distinguishes a group item from vector and raster layer items.
 */
namespace Zentafen.LibSymbol.Data;

public enum ItemType
{
    Group,
    VectorLayer,
    RasterLayer
}
