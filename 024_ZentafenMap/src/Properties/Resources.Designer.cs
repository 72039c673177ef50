namespace Zentafen.Map.Properties {

    /// <summary>
    ///   The SQL texts GisDb reads (PostGIS, over the schema of 017 Properties/Sql), listed in Resources.resx.
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Zentafen.Map.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string SelectGeometry => ResourceManager.GetString("SelectGeometry", Culture);

        internal static string SelectGeometryFid => ResourceManager.GetString("SelectGeometryFid", Culture);

        internal static string SelectTableColumns => ResourceManager.GetString("SelectTableColumns", Culture);

        internal static string SelectObjectAttributes => ResourceManager.GetString("SelectObjectAttributes", Culture);

        internal static string SelectGeometryTypes => ResourceManager.GetString("SelectGeometryTypes", Culture);

        internal static string SelectRasterClassSubClasses => ResourceManager.GetString("SelectRasterClassSubClasses", Culture);
    }
}
