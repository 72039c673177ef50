namespace Zentafen.Db.Common.Properties {
    using System;

    /// <summary>
    ///   The SQL texts of the site schema (Sql/*.sql, listed in Resources.resx).
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Zentafen.Db.Common.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string AddConstraints {
            get { return ResourceManager.GetString("AddConstraints", resourceCulture); }
        }

        internal static string AddPrimaryKeyConstraints {
            get { return ResourceManager.GetString("AddPrimaryKeyConstraints", resourceCulture); }
        }

        internal static string CreateFunctions {
            get { return ResourceManager.GetString("CreateFunctions", resourceCulture); }
        }

        internal static string CreateIndexes {
            get { return ResourceManager.GetString("CreateIndexes", resourceCulture); }
        }

        internal static string CreateTables {
            get { return ResourceManager.GetString("CreateTables", resourceCulture); }
        }

        internal static string CreateUser {
            get { return ResourceManager.GetString("CreateUser", resourceCulture); }
        }

        internal static string Create_ConvertRtfFunctions {
            get { return ResourceManager.GetString("Create_ConvertRtfFunctions", resourceCulture); }
        }

        internal static string Create_HistoricGeoObject_Table {
            get { return ResourceManager.GetString("Create_HistoricGeoObject_Table", resourceCulture); }
        }

        internal static string Create_MakeRasterFunction {
            get { return ResourceManager.GetString("Create_MakeRasterFunction", resourceCulture); }
        }

        internal static string SelectObjectAttributes {
            get { return ResourceManager.GetString("SelectObjectAttributes", resourceCulture); }
        }

        internal static string Select_PgDatabases {
            get { return ResourceManager.GetString("Select_PgDatabases", resourceCulture); }
        }

        internal static string Select_PgDatabases_9_2 {
            get { return ResourceManager.GetString("Select_PgDatabases_9_2", resourceCulture); }
        }

        internal static string SurrogateKeyAsPrimary {
            get { return ResourceManager.GetString("SurrogateKeyAsPrimary", resourceCulture); }
        }

        internal static string SurrogateKeyAsPrimary2 {
            get { return ResourceManager.GetString("SurrogateKeyAsPrimary2", resourceCulture); }
        }

        internal static string UpdateLegacyDatabase {
            get { return ResourceManager.GetString("UpdateLegacyDatabase", resourceCulture); }
        }

        internal static string CreateJsonTables {
            get { return ResourceManager.GetString("CreateJsonTables", resourceCulture); }
        }
    }
}
