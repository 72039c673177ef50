/*
 * Geographic summation kinds with fixed numeric values from zero.
 */
namespace Zentafen.ProjectConversion.Tables;

public enum GeographicSummationType
{
	PointCentroid = 0,
	Polygon = 1,
	GeoObject = 2,
}
