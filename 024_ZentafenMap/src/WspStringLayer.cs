/*
 * Pairs a workspace string with an untyped GIS layer object.
 */
namespace Zentafen.Map;

public class WspStringLayer(WorkspaceString workspaceString, object gisLayer)
{
	public WorkspaceString WorkspaceString { get; set; } = workspaceString;

	public object GisLayer { get; set; } = gisLayer;
}
