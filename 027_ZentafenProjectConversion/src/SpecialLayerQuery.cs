/*
 * Special layer query kinds, with NotSet as the zero default.
 */
namespace Zentafen.ProjectConversion;

public enum SpecialLayerQuery
{
	NotSet = 0,
	AllGeoObjectsInDb = 1,
	LayoutQuery = 2,
}
