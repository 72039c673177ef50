/*
 * Holds shared names and a size for map plugin communication. The name templates take a value in
 * their {0} placeholder.
 */
namespace Zentafen.Map
{
	public class EnumsAndConstants
	{
		public static string MapPluginEventName = "MapPluginEventName_{0}";

		public static string MapPluginResultEventName = "MapPluginEventName_{0}";

		public static string MapPluginMemName = "MapPluginMemName_{0}";

		public static string ZentafenDataSourceType = "Zentafen PostGIS Feature Class";

		public static long MapPluginMemSize = 2048;
	}
}
