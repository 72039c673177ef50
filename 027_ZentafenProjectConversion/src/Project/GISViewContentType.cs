/*
 * Says whether a GIS view holds tables, layers or both.
 */
namespace Zentafen.ProjectConversion.Project;

public enum GISViewContentType
{
	Table = 0,
	Layer = 1,
	TableAndLayer = 2,
}
