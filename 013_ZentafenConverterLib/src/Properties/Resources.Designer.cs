namespace Zentafen.Converter.Lib.Properties {
    using System;

    /// <summary>
    ///   The texts of the conversion (Sql/*, listed in Resources.resx): SQL Server queries on the
    ///   old site, PostgreSQL statements on the new one, the table list and the reserved words.
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Zentafen.Converter.Lib.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string IntrasisTables {
            get { return ResourceManager.GetString("IntrasisTables", resourceCulture); }
        }

        internal static string Remove_Duplicate_GeoObjectRules {
            get { return ResourceManager.GetString("Remove_Duplicate_GeoObjectRules", resourceCulture); }
        }

        internal static string Reserved_Words {
            get { return ResourceManager.GetString("Reserved_Words", resourceCulture); }
        }

        internal static string SelectForDefaultSymbolCopy {
            get { return ResourceManager.GetString("SelectForDefaultSymbolCopy", resourceCulture); }
        }

        internal static string SelectForSymbolCopy {
            get { return ResourceManager.GetString("SelectForSymbolCopy", resourceCulture); }
        }

        internal static string Select_ObjectDef2GeoObjectDef {
            get { return ResourceManager.GetString("Select_ObjectDef2GeoObjectDef", resourceCulture); }
        }

        internal static string Select_SubClassDesignators {
            get { return ResourceManager.GetString("Select_SubClassDesignators", resourceCulture); }
        }

        internal static string UpdateMetaIdForHistoricGeoObjects {
            get { return ResourceManager.GetString("UpdateMetaIdForHistoricGeoObjects", resourceCulture); }
        }
    }
}
