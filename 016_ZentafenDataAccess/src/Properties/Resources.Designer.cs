namespace Zentafen.DataAccess.Properties {

    /// <summary>
    ///   The SQL texts of the data access layer (Sql/*.sql, listed in Resources.resx).
    /// </summary>
    public class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Zentafen.DataAccess.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string FindRow_AttributeSearch => ResourceManager.GetString("FindRow_AttributeSearch", Culture);

        internal static string FindRow_FreeTextSearch => ResourceManager.GetString("FindRow_FreeTextSearch", Culture);

        internal static string FindRow_ObjectClassSearch => ResourceManager.GetString("FindRow_ObjectClassSearch", Culture);

        internal static string InsertIntoAttribute => ResourceManager.GetString("InsertIntoAttribute", Culture);

        internal static string InsertIntoAttributeDef => ResourceManager.GetString("InsertIntoAttributeDef", Culture);

        internal static string InsertIntoAttributeMember => ResourceManager.GetString("InsertIntoAttributeMember", Culture);

        internal static string InsertIntoAttributeValue => ResourceManager.GetString("InsertIntoAttributeValue", Culture);

        internal static string InsertIntoBinaryAttributeValue => ResourceManager.GetString("InsertIntoBinaryAttributeValue", Culture);

        internal static string InsertIntoDefinition => ResourceManager.GetString("InsertIntoDefinition", Culture);

        internal static string InsertIntoDefinitionEventRel => ResourceManager.GetString("InsertIntoDefinitionEventRel", Culture);

        internal static string InsertIntoDeletedObject => ResourceManager.GetString("InsertIntoDeletedObject", Culture);

        internal static string InsertIntoEvent => ResourceManager.GetString("InsertIntoEvent", Culture);

        internal static string InsertIntoFreeText => ResourceManager.GetString("InsertIntoFreeText", Culture);

        internal static string InsertIntoGeoObject => ResourceManager.GetString("InsertIntoGeoObject", Culture);

        internal static string InsertIntoGeoRel => ResourceManager.GetString("InsertIntoGeoRel", Culture);

        internal static string InsertIntoHistoricGeoObject => ResourceManager.GetString("InsertIntoHistoricGeoObject", Culture);

        internal static string InsertIntoObject => ResourceManager.GetString("InsertIntoObject", Culture);

        internal static string InsertIntoObjectEventRel => ResourceManager.GetString("InsertIntoObjectEventRel", Culture);

        internal static string InsertSymbolDef => ResourceManager.GetString("InsertSymbolDef", Culture);

        internal static string SelectAttributValues => ResourceManager.GetString("SelectAttributValues", Culture);

        internal static string SelectAttributValuesByClass => ResourceManager.GetString("SelectAttributValuesByClass", Culture);

        internal static string SelectThumbnailAttributeInfos => ResourceManager.GetString("SelectThumbnailAttributeInfos", Culture);

        internal static string Select_CreateObjectInfo => ResourceManager.GetString("Select_CreateObjectInfo", Culture);

        internal static string Select_Distinct_Created_Times => ResourceManager.GetString("Select_Distinct_Created_Times", Culture);

        internal static string Select_Distinct_Creators => ResourceManager.GetString("Select_Distinct_Creators", Culture);

        internal static string Select_GeoObjectFieldForObjects => ResourceManager.GetString("Select_GeoObjectFieldForObjects", Culture);

        internal static string Select_GeoObjectIdToObjectIdMappings => ResourceManager.GetString("Select_GeoObjectIdToObjectIdMappings", Culture);

        internal static string Select_LastEditObjectInfo => ResourceManager.GetString("Select_LastEditObjectInfo", Culture);

        public static string Select_ObjectAttributes => ResourceManager.GetString("Select_ObjectAttributes", Culture);

        internal static string Select_ObjectsChildRelationCounts => ResourceManager.GetString("Select_ObjectsChildRelationCounts", Culture);

        internal static string Select_ObjectsParentRelationCounts => ResourceManager.GetString("Select_ObjectsParentRelationCounts", Culture);

        internal static string Select_ObjectsWithBlobAttributes => ResourceManager.GetString("Select_ObjectsWithBlobAttributes", Culture);

        internal static string Select_ObjectsWithFreeTextAttributes => ResourceManager.GetString("Select_ObjectsWithFreeTextAttributes", Culture);

        internal static string Select_RasterObjectInfos => ResourceManager.GetString("Select_RasterObjectInfos", Culture);

        internal static string UpdateAttribute => ResourceManager.GetString("UpdateAttribute", Culture);

        internal static string UpdateAttributeDef => ResourceManager.GetString("UpdateAttributeDef", Culture);

        internal static string UpdateAttributeValue => ResourceManager.GetString("UpdateAttributeValue", Culture);

        internal static string UpdateBinaryAttributeValue => ResourceManager.GetString("UpdateBinaryAttributeValue", Culture);

        internal static string UpdateDefinition => ResourceManager.GetString("UpdateDefinition", Culture);

        internal static string UpdateEvent => ResourceManager.GetString("UpdateEvent", Culture);

        internal static string UpdateFreeText => ResourceManager.GetString("UpdateFreeText", Culture);

        internal static string UpdateGeoObject => ResourceManager.GetString("UpdateGeoObject", Culture);

        internal static string UpdateObject => ResourceManager.GetString("UpdateObject", Culture);

        internal static string UpdateObjectDef => ResourceManager.GetString("UpdateObjectDef", Culture);

        internal static string UpdateSymbolDef => ResourceManager.GetString("UpdateSymbolDef", Culture);
    }
}
