//------------------------------------------------------------------------------
// The SQL that Zentafen.Common reads, from Resources.resx (manifest name
// Zentafen.Common.Properties.Resources.resources).
//------------------------------------------------------------------------------

namespace Zentafen.Common.Properties
{
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("Zentafen.Common.Properties.Resources", typeof(Resources).Assembly);

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string Select_Distinct_Creators => ResourceManager.GetString("Select_Distinct_Creators", Culture);
        internal static string Select_Distinct_Created_Times => ResourceManager.GetString("Select_Distinct_Created_Times", Culture);
        internal static string Select_CreateObjectInfo => ResourceManager.GetString("Select_CreateObjectInfo", Culture);
        internal static string Select_LastEditObjectInfo => ResourceManager.GetString("Select_LastEditObjectInfo", Culture);
        internal static string Select_ObjectsWithBlobAttributes => ResourceManager.GetString("Select_ObjectsWithBlobAttributes", Culture);
        internal static string Select_ObjectsWithFreeTextAttributes => ResourceManager.GetString("Select_ObjectsWithFreeTextAttributes", Culture);
        internal static string Select_ObjectsParentRelationCounts => ResourceManager.GetString("Select_ObjectsParentRelationCounts", Culture);
        internal static string Select_ObjectsChildRelationCounts => ResourceManager.GetString("Select_ObjectsChildRelationCounts", Culture);
        internal static string Select_GeoObjectIdToObjectIdMappings => ResourceManager.GetString("Select_GeoObjectIdToObjectIdMappings", Culture);
        internal static string Select_RasterObjectInfos => ResourceManager.GetString("Select_RasterObjectInfos", Culture);
        internal static string Select_GeoObjectFieldForObjects => ResourceManager.GetString("Select_GeoObjectFieldForObjects", Culture);
    }
}
