/*
 * GIS layer kinds with fixed numeric values starting at zero.
 */
namespace Zentafen.ProjectConversion.Tables;

public enum GisLayerType
{
	IntrasisGisLayer = 0,
	ExternalLayer = 1,
	ChildRelationsLayer = 2,
	SummationLayer = 3,
}
