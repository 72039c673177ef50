using Zentafen.Db.Common.Data;

namespace Zentafen.Db.Common.Entities
{
    /// <summary>
    /// Db entity class for GeoObjectRule in a metadata template: a geometry type allowed for an
    /// object definition.
    /// </summary>
    public class GeoObjectRule
    {
        public int GeoObjDefId { get; set; }		//	no 	Column Name: GeoObjDefId
        public int ObjectDefId { get; set; }		//	no 	Column Name: ObjectDefId

        /// <summary>
        /// GeoObjDefId 4 and ObjectDefId 17 give "4_17".
        /// </summary>
        public string Key => $"{GeoObjDefId}_{ObjectDefId}";

        public GeoObjectDef GeoObjectDef => DbCache.GetGeoObjectDef(GeoObjDefId);
        public ObjectDef ObjectDef => DbCache.GetObjectDef(ObjectDefId);
    }
}
